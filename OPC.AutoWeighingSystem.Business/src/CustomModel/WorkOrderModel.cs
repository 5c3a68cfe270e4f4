/*
 * Holds one production work order: identifiers, batch counters, low-speed mixer batch slots, the
 * nested collections of scale formulas, process steps and rubber section formulas, and the step
 * currently in progress. LineNo, WorkOrderNo, FormulaNo, FormulaName, CurrentBatch, FinishBatch,
 * LowMixerProcess and LowBatch1 to LowBatch5 raise PropertyChanged; BU_Code, Batch,
 * CurrentRubberBatch, CurrentProcessBatch, StartBatch, isComplete and the lists do not. Dispose
 * frees nothing but resets every property in place, so one instance can be reused for the next
 * order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using OPC.AutoWeighingSystem.Business.Common.SystemManage;

namespace OPC.AutoWeighingSystem.Business.CustomModel
{
    /// <summary>
    /// 生产工单实体
    /// </summary>
    public class WorkOrderModel : INotifyPropertyChanged , IDisposable
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged only when a handler is attached; every notifying setter below
        /// passes its own property name here.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// BU编码
        /// </summary>
        public string BU_Code
        {
            get;
            set;
        }

        /// <summary>
        /// Defaults to an empty string, so a bound view shows blank rather than null before a line
        /// is assigned.
        /// </summary>
        private string _LineNo = "";
        /// <summary>
        /// 生产线号
        /// </summary>
        public string LineNo
        {
            get { return _LineNo; }
            set { _LineNo = value; OnPropertyChanged("LineNo"); }
        }
       
        private string _WorkOrderNo = "";
        /// <summary>
        /// 生产工单
        /// </summary>
        public string WorkOrderNo
        {
            get { return _WorkOrderNo; }
            set { _WorkOrderNo = value; OnPropertyChanged("WorkOrderNo"); }
        }

        private string _FormulaNo = "";
        /// <summary>
        /// 生产配方号
        /// </summary>
        public string FormulaNo
        {
            get { return _FormulaNo; }
            set { _FormulaNo = value; OnPropertyChanged("FormulaNo"); }
        }

        private string _FormulaName = "";
        /// <summary>
        /// 生产配方名称
        /// </summary>
        public string FormulaName
        {
            get { return _FormulaName; }
            set { _FormulaName = value; OnPropertyChanged("FormulaName"); }
        }

        /// <summary>
        /// 生产批次
        /// </summary>
        public int Batch
        {
            get;
            set;
        }

        /// <summary>
        /// Starts at 0, and Dispose sets it back to 0, which raises the notification again.
        /// </summary>
        private int _CurrentBatch = 0;
        /// <summary>
        /// 当前混炼批次
        /// </summary>
        public int CurrentBatch
        {
            get { return _CurrentBatch; }
            set { _CurrentBatch = value;OnPropertyChanged("CurrentBatch"); }
        }

        /// <summary>
        /// 当前胶料批次
        /// </summary>
        public int CurrentRubberBatch
        {
            get;
            set;
        }

        /// <summary>
        /// 当前加工批次
        /// </summary>
        public int CurrentProcessBatch
        {
            get;
            set;
        }

        /// <summary>
        /// 上一步操作的批次
        /// </summary>
        public int StartBatch
        {
            get;
            set;
        }

        /// <summary>
        /// Starts at 0, and each set notifies, so a bound counter redraws even when the value
        /// repeats.
        /// </summary>
        private int _FinishBatch = 0;
        /// <summary>
        /// 完成批次
        /// </summary>
        public int FinishBatch
        {
            get { return _FinishBatch; }
            set { _FinishBatch = value;OnPropertyChanged("FinishBatch"); }
        }
        /// <summary>
        /// 是否加工完成
        /// </summary>
        public bool isComplete
        {
            get;
            set;
        }

        /// <summary>
        /// Empty by default, and cleared by Dispose with a notification.
        /// </summary>
        private string _LowMixerProcess = "";
        /// <summary>
        /// 低速机加工工艺码

        /// </summary>
        public string LowMixerProcess
        {
            get { return _LowMixerProcess; }
            set { _LowMixerProcess = value; OnPropertyChanged("LowMixerProcess"); }
        }

        /// <summary>
        /// Starts as an empty list, so Add works without a null check until the setter or Dispose
        /// replaces it.
        /// </summary>
        private List<int> _LowBatchList = new List<int>();
        /// <summary>
        /// 低速机批次列表
        /// </summary>
        public List<int> LowBatchList
        {
            get { return _LowBatchList; }
            // Replaces the list reference without notification; code still holding the old list
            // keeps its contents after reassignment, and a null value is stored as given.
            set { _LowBatchList = value; }
        }

        /// <summary>
        /// The five LowBatch slots are separate fields from LowBatchList; nothing here keeps them
        /// in step with the list.
        /// </summary>
        private int _LowBatch1 = 0;
        /// <summary>
        /// 胶料批次1
        /// </summary>
        public int LowBatch1
        {
            get { return _LowBatch1; }
            set { _LowBatch1 = value; OnPropertyChanged("LowBatch1"); }
        }

        private int _LowBatch2 = 0;
        /// <summary>
        /// 胶料批次2
        /// </summary>
        public int LowBatch2
        {
            get { return _LowBatch2; }
            set { _LowBatch2 = value; OnPropertyChanged("LowBatch2"); }
        }

        private int _LowBatch3 = 0;
        /// <summary>
        /// 胶料批次3
        /// </summary>
        public int LowBatch3
        {
            get { return _LowBatch3; }
            set { _LowBatch3 = value; OnPropertyChanged("LowBatch3"); }
        }

        private int _LowBatch4 = 0;
        /// <summary>
        /// 胶料批次4
        /// </summary>
        public int LowBatch4
        {
            get { return _LowBatch4; }
            set { _LowBatch4 = value; OnPropertyChanged("LowBatch4"); }
        }

        private int _LowBatch5 = 0;
        /// <summary>
        /// 胶料批次5
        /// </summary>
        public int LowBatch5
        {
            get { return _LowBatch5; }
            set { _LowBatch5 = value; OnPropertyChanged("LowBatch5"); }
        }

        /// <summary>
        /// 配方集合
        /// </summary>
        public List<ScaleFormulaModel> listScaleFormulas
            = new List<ScaleFormulaModel>();

        /// <summary>
        /// 加工工艺集合
        /// </summary>
        public List<ProcessConfigModel> listProcessConfigModels
            = new List<ProcessConfigModel>();

        /// <summary>
        /// 生产配方集合
        /// </summary>
        public List<SectionFormulaModel> listRubberSectionFormulas
            = new List<SectionFormulaModel>();

        /// <summary>
        /// 当前加工工艺码
        /// </summary>
        public ProcessConfigModel CurrentProcessConfig = new ProcessConfigModel();

        /// <summary>
        /// 释放工单集合
        /// </summary>
        public void Dispose()
        {
            // WorkOrderNo, CurrentBatch, FinishBatch, FormulaNo, FormulaName, LineNo,
            // LowMixerProcess and LowBatch1 to LowBatch5 are reset through their notifying
            // setters, so bound views clear as the reset runs.
            WorkOrderNo = "";
            Batch = 0;
            BU_Code = "";
            CurrentBatch = 0;
            CurrentProcessBatch = 0;
            CurrentRubberBatch = 0;
            FinishBatch = 0;
            FormulaNo = "";
            FormulaName = "";
            isComplete = false;
            LineNo = "";
            // The three collections are replaced with new empty lists, not cleared, so any other
            // holder of the old lists keeps their items, and the ProcessConfigModel steps in the
            // old list are not disposed.
            listProcessConfigModels = new List<ProcessConfigModel>();
            listScaleFormulas = new List<ScaleFormulaModel>();
            listRubberSectionFormulas = new List<SectionFormulaModel>();
            // CurrentProcessConfig keeps the same instance and is reset through its own Dispose,
            // which raises its change events; its Batch, PID, rotating speed and discharge-scale
            // values are left as they were.
            CurrentProcessConfig.Dispose();
            StartBatch = 0;

            LowMixerProcess = "";
            // A new empty list replaces the old one, so later Add calls work and the previous
            // batch numbers stay only with whoever still holds the old list.
            LowBatchList = new List<int>();
            LowBatch1 = 0;
            LowBatch2 = 0;
            LowBatch3 = 0;
            LowBatch4 = 0;
            LowBatch5 = 0;
        }
    }
}
