/*
 * Bindable real-time view of one scale: bucket and material identifiers with their previous
 * values, weights held as text, set and totalled values, suction and discharge flags, scale
 * readings, alarms and check values. Every setter raises PropertyChanged only when the new value
 * differs from the stored one. Dispose releases nothing. It resets the identifiers, text weights,
 * flags, alarms, SetValue and TotalMeteringValue, and leaves ScaleValue, MiddleScaleValue,
 * ReweighingValue, Zero_AQ, Check_AQ and Check_Value as they were.
 */
using System;
using System.ComponentModel;

namespace OPC.AutoWeighingSystem.Business.PropertyUI
{
    public class ScaleRealTimeNotify : INotifyPropertyChanged, IDisposable
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged with this instance as sender; with no subscribers it does
        /// nothing.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #region 主称
        #region set/get
        /// <summary>
        /// Starts null rather than empty, so the first assignment of "" still counts as a change
        /// and notifies, because null != "".
        /// </summary>
        private string _oldBucketNo = null;
        public string oldBucketNo
        {
            set
            {
                if (_oldBucketNo != value)
                {
                    _oldBucketNo = value;
                    this.OnPropertyChanged("oldBucketNo");
                }
                
            }
            get { return _oldBucketNo; }
        }

        /// <summary>
        /// Also starts null, so resetting it to "" in Dispose raises a notification the first time.
        /// </summary>
        private string _oldMaterialNo = null;
        public string oldMaterialNo
        {
            set
            {
                if (_oldMaterialNo != value)
                {
                    _oldMaterialNo = value;
                    this.OnPropertyChanged("oldMaterialNo");
                }
                
            }
            get { return _oldMaterialNo; }
        }

        /// <summary>
        /// Starts as "", so Dispose assigning "" raises nothing unless the value was changed in
        /// between.
        /// </summary>
        private string _oldMaterialWeight = "";
        public string oldMaterialWeight {
            set { if (_oldMaterialWeight != value) { _oldMaterialWeight = value; this.OnPropertyChanged("oldMaterialWeight"); } }
            get { return _oldMaterialWeight; }
        }

        /// <summary>
        /// BucketNo, MaterialNo, MaterialName and MaterialBarcode default to null; the string !=
        /// comparison is by content, not by reference.
        /// </summary>
        private string _BucketNo;
        public string BucketNo {
            set { if (_BucketNo != value) { _BucketNo = value; this.OnPropertyChanged("BucketNo"); } }
            get { return _BucketNo; }
        }
       
        private string _MaterialNo;
        public string MaterialNo {
            set { if (_MaterialNo != value) { _MaterialNo = value; this.OnPropertyChanged("MaterialNo"); } }
            get { return _MaterialNo; }
        }

        private string _MaterialName;
        public string MaterialName {
            set { if (_MaterialName != value) { _MaterialName = value; this.OnPropertyChanged("MaterialName"); } }
            get { return _MaterialName; }
        }

        /// <summary>
        /// The weight is held as text, so a pure formatting difference, for example "1.0" to
        /// "1.00", counts as a change.
        /// </summary>
        private string _MaterialWeight = "";
        public string MaterialWeight {
            set { if (_MaterialWeight != value) { _MaterialWeight = value; this.OnPropertyChanged("MaterialWeight"); } }
            get { return _MaterialWeight; }
        }

        private string _MaterialBarcode;
        public string MaterialBarcode {
            set { if (_MaterialBarcode != value) { _MaterialBarcode = value; this.OnPropertyChanged("MaterialBarcode"); } }
            get { return _MaterialBarcode; }
        }

        /// <summary>
        /// Decimal comparison is by value, so assigning 1.00m over 1.0m raises nothing.
        /// </summary>
        private decimal _SetValue = 0;
        public decimal SetValue {
            set { if (_SetValue != value) { _SetValue = value; this.OnPropertyChanged("SetValue"); } }
            get { return _SetValue; }
        }

        private decimal _TotalMeteringValue = 0;
        public decimal TotalMeteringValue {
            set { if (_TotalMeteringValue != value) { _TotalMeteringValue = value; this.OnPropertyChanged("TotalMeteringValue"); } }
            get { return _TotalMeteringValue; }
        }

        /// <summary>
        /// isSuction, isDischarge and isMiddleDischarge are cleared to false by Dispose.
        /// </summary>
        private bool _isSuction = false;
        public bool isSuction {
            set { if (_isSuction != value) { _isSuction = value; this.OnPropertyChanged("isSuction"); } }
            get { return _isSuction; }
        }

        private bool _isDischarge = false;
        public bool isDischarge {
            set { if (_isDischarge != value) { _isDischarge = value; this.OnPropertyChanged("isDischarge"); } }
            get { return _isDischarge; }
        }

        private bool _isMiddleDischarge = false;
        public bool isMiddleDischarge {
            set { if (_isMiddleDischarge != value) { _isMiddleDischarge = value; this.OnPropertyChanged("isMiddleDischarge"); } }
            get { return _isMiddleDischarge; }
        }

        /// <summary>
        /// Not touched by Dispose, so the last reading stays visible after a reset.
        /// </summary>
        private decimal _ScaleValue = 0;
        public decimal ScaleValue 
        {
            set
            {
                if (_ScaleValue != value) { 
                    _ScaleValue = value; 
                    this.OnPropertyChanged("ScaleValue"); 
                }
            }
            get { return _ScaleValue; }
        }

        private decimal _MiddleScaleValue = 0;
        public decimal MiddleScaleValue 
        {
            set
            {
                if (_MiddleScaleValue != value) { 
                    _MiddleScaleValue = value; 
                    this.OnPropertyChanged("MiddleScaleValue"); 
                }
            }
            get { return _MiddleScaleValue; }
        }

        /// <summary>
        /// Also left unchanged by Dispose.
        /// </summary>
        private decimal _ReweighingValue = 0;
        public decimal ReweighingValue {
            set
            {
                if (_ReweighingValue != value)
                {
                    _ReweighingValue = value;
                    this.OnPropertyChanged("ReweighingValue");
                }
            }
            get { return _ReweighingValue; }
        }

        /// <summary>
        /// ScaleAlarm and MiddleScaleAlarm are cleared to false by Dispose.
        /// </summary>
        private bool _ScaleAlarm = false;
        public bool ScaleAlarm {
            set { if (_ScaleAlarm != value) { _ScaleAlarm = value; this.OnPropertyChanged("ScaleAlarm"); } }
            get { return _ScaleAlarm; }
        }

        private bool _MiddleScaleAlarm = false;
        public bool MiddleScaleAlarm {
            set { if (_MiddleScaleAlarm != value) { _MiddleScaleAlarm = value; this.OnPropertyChanged("MiddleScaleAlarm"); } }
            get { return _MiddleScaleAlarm; }
        }

        /// <summary>
        /// Zero_AQ, Check_AQ and Check_Value keep their values across Dispose.
        /// </summary>
        private decimal _Zero_AQ = 0;
        public decimal Zero_AQ
        {
            set { if (_Zero_AQ != value) { _Zero_AQ = value; this.OnPropertyChanged("Zero_AQ"); } }
            get { return _Zero_AQ; }
        }

        private decimal _Check_AQ = 0;
        public decimal Check_AQ
        {
            set { if (_Check_AQ != value) { _Check_AQ = value; this.OnPropertyChanged("Check_AQ"); } }
            get { return _Check_AQ; }
        }

        private decimal _Check_Value = 0;
        public decimal Check_Value
        {
            set { if (_Check_Value != value) { _Check_Value = value; this.OnPropertyChanged("Check_Value"); } }
            get { return _Check_Value; }
        }
        #endregion

        /// <summary>
        /// Assigns through the property setters, so each field that actually changes raises
        /// PropertyChanged and bound views clear. The object stays usable afterwards.
        /// </summary>
        public void Dispose()
        {
            oldBucketNo = "";
            oldMaterialNo = "";
            oldMaterialWeight = "";
            BucketNo = "";
            isDischarge = false;
            isMiddleDischarge = false;
            isSuction = false;
            MaterialBarcode = "";
            MaterialNo = "";
            MaterialName = "";
            MaterialWeight = "";
            MiddleScaleAlarm = false;
            ScaleAlarm = false;
            SetValue = 0;
            TotalMeteringValue = 0;
        }
        #endregion
       
    }
}
