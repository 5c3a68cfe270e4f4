/*
 * Holds a work order, batch counters, a weight value and several flags so a bound view can show
 * them. Unlike the other notifying classes here, every setter compares the new value with the
 * stored one and returns early when they match, so PropertyChanged fires only on a real change.
 * Dispose resets only the order, batch and section fields plus isMiddleDischarge, and leaves the
 * weight and the other flags alone.
 */
using System;
using System.ComponentModel;

namespace OPC.AutoWeighingSystem.Business.PropertyUI
{
    public class RubberMachineParameterNotify : INotifyPropertyChanged, IDisposable
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// 炼胶机工单
        /// </summary>
        private string _WorkOrderNo;
        public string WorkOrderNo
        {
            get { return _WorkOrderNo; }
            set
            {
                // String != compares content ordinally, so assigning an equal string from another
                // source raises nothing; the field starts null, so the first assignment, even of
                // "", does raise.
                if (_WorkOrderNo != value)
                {
                    _WorkOrderNo = value;
                    OnPropertyChanged("WorkOrderNo");
                }
            }
        }

        /// <summary>
        /// 配方号
        /// </summary>
        private string _FormulaNo;
        public string FormulaNo
        {
            get { return _FormulaNo; }
            set
            {
                if (_FormulaNo != value)
                {
                    _FormulaNo = value;
                    OnPropertyChanged("FormulaNo");
                }
            }
        }

        /// <summary>
        /// 胶片条码
        /// </summary>
        private string _RubberBarcode;
        public string RubberBarcode
        {
            get { return _RubberBarcode; }
            set
            {
                if (_RubberBarcode != value)
                {
                    _RubberBarcode = value;
                    OnPropertyChanged("RubberBarcode");
                }
            }
        }

        /// <summary>
        /// 胶片打开到位
        /// </summary>
        private bool _RubberWindowOpen = false;
        public bool RubberWindowOpen
        {
            get { return _RubberWindowOpen; }
            set
            {
                // The early return keeps a stream of identical writes from firing handlers; only a
                // flip of the value is announced.
                if (_RubberWindowOpen == value) return;
                _RubberWindowOpen = value;
                OnPropertyChanged("RubberWindowOpen");
            }
        }

        /// <summary>
        /// 胶片批次
        /// </summary>
        private int _Batch;
        public int Batch
        {
            get { return _Batch; }
            set
            {
                if (_Batch == value) return;
                _Batch = value;
                OnPropertyChanged("Batch");
            }
        }

        /// <summary>
        /// 炼胶机生产工单时的实际批次
        /// </summary>
        private int _FinishBatch = 0;
        /// <summary>
        /// FinishBatch is kept apart from Batch and CurrentBatch; no setter updates one from
        /// another.
        /// </summary>
        public int FinishBatch
        {
            get { return _FinishBatch; }
            set
            {
                if (_FinishBatch == value) return;
                _FinishBatch = value;
                OnPropertyChanged("FinishBatch");
            }
        }

        /// <summary>
        /// 炼胶机生产批次集合
        /// </summary>
        private int _CurrentBatch;
        public int CurrentBatch   
        {
            get { return _CurrentBatch; }
            set
            {
                if (_CurrentBatch == value) return;
                _CurrentBatch = value;
                OnPropertyChanged("CurrentBatch");
            }
        }

        /// <summary>
        /// 里程计段次
        /// </summary>
        private int _CurrentSection;
        /// <summary>
        /// CurrentSection has no initializer; an int field starts at 0, the same value Dispose
        /// writes back.
        /// </summary>
        public int CurrentSection
        {
            get { return _CurrentSection; }
            set
            {
                if (_CurrentSection == value) return;
                _CurrentSection = value;
                OnPropertyChanged("CurrentSection");
            }
        }

        /// <summary>
        /// 炼胶机实际料胶重量
        /// </summary>
        private decimal _ScaleValue = 0;
        public decimal ScaleValue
        {
            get { return _ScaleValue; }
            set
            {
                // decimal != compares numeric value, so 2.5m followed by 2.50m counts as unchanged
                // and raises nothing, and the stored value stays 2.5m.
                if (_ScaleValue != value)
                {
                    _ScaleValue = value;
                    OnPropertyChanged("ScaleValue");
                }
            }
        }

        /// <summary>
        /// 炼胶机卧式激光有胶时为1，无胶时为0
        /// </summary>
        private bool _RubberLaser = false;
        public bool RubberLaser
        {
            get { return _RubberLaser; }
            set
            {
                if (_RubberLaser == value) return;
                _RubberLaser = value;
                OnPropertyChanged("RubberLaser");
            }
        }

        /// <summary>
        /// 传送带激光设备卧式激光有胶时为TRUE，无胶时为FALSE
        /// </summary>
        private bool _DeliverRubberLaser = false;
        public bool DeliverRubberLaser
        {
            get { return _DeliverRubberLaser; }
            set
            {
                if (_DeliverRubberLaser == value) return;
                _DeliverRubberLaser = value;
                OnPropertyChanged("DeliverRubberLaser");
            }
        }

        /// <summary>
        /// 是否为中央区域门已打开
        /// </summary>
        private bool _isMiddleDischarge = false;
        /// <summary>
        /// The lower-case name is also the string passed to OnPropertyChanged, so bindings must use
        /// isMiddleDischarge exactly.
        /// </summary>
        public bool isMiddleDischarge
        {
            get { return _isMiddleDischarge; }
            set
            {
                if (_isMiddleDischarge == value) return;
                _isMiddleDischarge = value;
                OnPropertyChanged("isMiddleDischarge");
            }
        }

        /// <summary>
        /// Resets rather than frees; the instance stays usable. FinishBatch, ScaleValue,
        /// RubberWindowOpen, RubberLaser and DeliverRubberLaser are not touched and keep their
        /// values.
        /// </summary>
        public void Dispose()
        {
            // Because the string fields start null, this assignment raises an event on a never-set
            // object, but not on a second Dispose in a row, when the value is already empty.
            WorkOrderNo = "";
            FormulaNo = "";
            RubberBarcode = "";
            // Each reset goes through the change check, so only the properties whose value
            // actually differs from zero or false fire an event.
            Batch = 0;
            CurrentBatch=0;
            CurrentSection = 0;
            isMiddleDischarge = false;
        }
    }
}
