/*
 * Holds change-notifying state for the manual-mode screens. BucketRealValueNotify builds twelve
 * per-bucket objects, numbered 1 to 12, and exposes them as fixed properties. Each
 * BucketRealTimeValueNotify carries speed, vibration and valve flags plus a PLC bucket number and
 * an area number, and raises PropertyChanged so bound controls refresh; Dispose clears four of
 * those flags. FlagStateNotify wraps a single bool flag in the same way.
 */
using System;
using System.ComponentModel;

namespace OPC.AutoWeighingSystem.Business.SystemConfig
{
    /// <summary>
    /// 通知实时变量数值
    /// </summary>
    public class BucketRealValueNotify
    {
        /// <summary>
        /// None of the bucket properties raise this event; bindings see changes through each bucket
        /// object's own PropertyChanged.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Each property holds a distinct object built in the constructor, and a binding path
        /// reaches a bucket through the property name, e.g.
        /// BucketRealTimeValueNotify_NO_03.HighSpeed.
        /// </summary>
        public BucketRealTimeValueNotify BucketRealTimeValueNotify_NO_01 { get; set; }

        public BucketRealTimeValueNotify BucketRealTimeValueNotify_NO_02 { get; set; }

        public BucketRealTimeValueNotify BucketRealTimeValueNotify_NO_03 { get; set; }

        public BucketRealTimeValueNotify BucketRealTimeValueNotify_NO_04 { get; set; }

        public BucketRealTimeValueNotify BucketRealTimeValueNotify_NO_05 { get; set; }

        public BucketRealTimeValueNotify BucketRealTimeValueNotify_NO_06 { get; set; }

        public BucketRealTimeValueNotify BucketRealTimeValueNotify_NO_07 { get; set; }

        public BucketRealTimeValueNotify BucketRealTimeValueNotify_NO_08 { get; set; }

        public BucketRealTimeValueNotify BucketRealTimeValueNotify_NO_09 { get; set; }

        public BucketRealTimeValueNotify BucketRealTimeValueNotify_NO_10 { get; set; }

        public BucketRealTimeValueNotify BucketRealTimeValueNotify_NO_11 { get; set; }

        public BucketRealTimeValueNotify BucketRealTimeValueNotify_NO_12 { get; set; }

        /// <summary>
        /// Bucket numbers match the property suffix, e.g. BucketRealTimeValueNotify_NO_07 gets
        /// BucketNo 7.
        /// </summary>
        public BucketRealValueNotify()
        {
            BucketRealTimeValueNotify_NO_01 = new BucketRealTimeValueNotify(1);
            BucketRealTimeValueNotify_NO_02 = new BucketRealTimeValueNotify(2);
            BucketRealTimeValueNotify_NO_03 = new BucketRealTimeValueNotify(3);
            BucketRealTimeValueNotify_NO_04 = new BucketRealTimeValueNotify(4);
            BucketRealTimeValueNotify_NO_05 = new BucketRealTimeValueNotify(5);
            BucketRealTimeValueNotify_NO_06 = new BucketRealTimeValueNotify(6);
            BucketRealTimeValueNotify_NO_07 = new BucketRealTimeValueNotify(7);
            BucketRealTimeValueNotify_NO_08 = new BucketRealTimeValueNotify(8);
            BucketRealTimeValueNotify_NO_09 = new BucketRealTimeValueNotify(9);
            BucketRealTimeValueNotify_NO_10 = new BucketRealTimeValueNotify(10);
            BucketRealTimeValueNotify_NO_11 = new BucketRealTimeValueNotify(11);
            BucketRealTimeValueNotify_NO_12 = new BucketRealTimeValueNotify(12);
        }
    }

    /// <summary>
    /// 通知每个料斗的实时变量
    /// </summary>
    public class BucketRealTimeValueNotify : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// The container fixes BucketNo here; all flags start false and both PLC numbers start at
        /// 0.
        /// </summary>
        public BucketRealTimeValueNotify(int BucketNo)
        {
            this.BucketNo = BucketNo;
        }
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Passes this object and the property name to subscribers; the name string must match the
        /// property name exactly, or WPF bindings will not refresh.
        /// </summary>
        private void OnPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// BucketNo raises no notification, so a later change to it does not reach bindings.
        /// </summary>
        public int BucketNo { get; set; }

        bool _HighSpeed = false;
        /// <summary>
        /// Every set raises PropertyChanged, even when the value is unchanged. The comparison only
        /// decides whether the field is written, so writing the same value again still refreshes
        /// bound controls.
        /// </summary>
        public bool HighSpeed
        {
            set
            {
                if (this._HighSpeed != value)
                    this._HighSpeed = value;
                OnPropertyChanged("HighSpeed");
            }
            get { return _HighSpeed; }
        }

        bool _LowSpeed = false;
        public bool LowSpeed
        {
            set
            {
                if (this._LowSpeed != value)
                    this._LowSpeed = value;
                OnPropertyChanged("LowSpeed");
            }
            get { return _LowSpeed; }
        }

        bool _Vibration = false;
        public bool Vibration
        {
            set
            {
                if (this._Vibration != value)
                    this._Vibration = value;
                OnPropertyChanged("Vibration");
            }
            get { return _Vibration; }
        }

        bool _AbsorbingMaterialValve = false;
        public bool AbsorbingMaterialValve
        {
            set
            {
                if (this._AbsorbingMaterialValve != value)
                    this._AbsorbingMaterialValve = value;
                OnPropertyChanged("AbsorbingMaterialValve");
            }
            get { return _AbsorbingMaterialValve; }
        }

        bool _AbsorbingMaterialValveSetting_01 = false;
        public bool AbsorbingMaterialValveSetting_01
        {
            set
            {
                if (this._AbsorbingMaterialValveSetting_01 != value)
                    this._AbsorbingMaterialValveSetting_01 = value;
                OnPropertyChanged("AbsorbingMaterialValveSetting_01");
            }
            get { return _AbsorbingMaterialValveSetting_01; }
        }

        bool _AbsorbingMaterialValveSetting_02 = false;
        public bool AbsorbingMaterialValveSetting_02
        {
            set
            {
                if (this._AbsorbingMaterialValveSetting_02 != value)
                    this._AbsorbingMaterialValveSetting_02 = value;
                OnPropertyChanged("AbsorbingMaterialValveSetting_02");
            }
            get { return _AbsorbingMaterialValveSetting_02; }
        }

        bool _AbsorbingMaterialValveSetting_03 = false;
        public bool AbsorbingMaterialValveSetting_03
        {
            set
            {
                if (this._AbsorbingMaterialValveSetting_03 != value)
                    this._AbsorbingMaterialValveSetting_03 = value;
                OnPropertyChanged("AbsorbingMaterialValveSetting_03");
            }
            get { return _AbsorbingMaterialValveSetting_03; }
        }

        /// <summary>
        /// PLCBucketNo and AreaNo default to 0 and follow the same notify-on-every-set rule as the
        /// flags.
        /// </summary>
        private int _PLCBucketNo = 0;

        public int PLCBucketNo
        {
            set
            {
                if (this._PLCBucketNo != value)
                    this._PLCBucketNo = value;
                OnPropertyChanged("PLCBucketNo");
            }
            get { return _PLCBucketNo; }
        }
        private int _AreaNo = 0;

        public int AreaNo
        {
            set
            {
                if (this._AreaNo != value)
                    this._AreaNo = value;
                OnPropertyChanged("AreaNo");
            }
            get { return _AreaNo; }
        }


        /// <summary>
        /// Resets only the two speed flags, Vibration and AbsorbingMaterialValve, and each reset
        /// raises PropertyChanged. The three valve settings, PLCBucketNo, AreaNo and BucketNo keep
        /// their values, and subscribers stay attached.
        /// </summary>
        public void Dispose()
        {
            this.HighSpeed = false;
            this.LowSpeed = false;
            this.Vibration = false;
            this.AbsorbingMaterialValve = false;
        }
    }

    /// <summary>
    /// 标志位值
    /// </summary>
    public class FlagStateNotify : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// A single notifying bool. As with the bucket flags, every set of Value notifies even if
        /// unchanged, and Dispose sets it back to false with a notification.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private bool _Value = false;
        public bool Value
        {
            set
            {
                if (this._Value != value)
                    this._Value = value;
                OnPropertyChanged("Value");
            }
            get { return _Value; }
        }

        public void Dispose()
        {
            this.Value = false; ;
        }
    }
}
