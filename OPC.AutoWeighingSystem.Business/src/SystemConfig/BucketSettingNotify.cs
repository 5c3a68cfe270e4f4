/*
 * One bucket's notifier. Each setter stores its value and raises PropertyChanged under the
 * property's own name, even if the value has not changed. The defaults are 0 for the integers,
 * empty strings for TankNo and MaterialNo, true for ShowBucket and false for the other flags.
 */
using System.ComponentModel;

namespace OPC.AutoWeighingSystem.Business.SystemConfig
{
    /// <summary>
    /// 吸料器的一个料斗：料斗号、对应的料仓与物料、设置、吸料与料位状态。
    /// </summary>
    public class BucketSettingNotify : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The name strings in the setters must match the property names, or bindings will not
        /// refresh.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Stays 0 until assigned; nothing here keeps it unique across buckets.
        /// </summary>
        int _ClientHandle;

        public int ClientHandle
        {
            get { return _ClientHandle; }
            set
            {
                _ClientHandle = value;
                OnPropertyChanged("ClientHandle");
            }
        }

        int _BucketNo;

        public int BucketNo
        {
            get { return _BucketNo; }
            set
            {
                _BucketNo = value;
                OnPropertyChanged("BucketNo");
            }
        }

        /// <summary>
        /// ShowBucket is the only flag that starts true, so a new bucket is shown before any data
        /// arrives.
        /// </summary>
        bool _ShowBucket = true;

        public bool ShowBucket
        {
            get { return _ShowBucket; }
            set
            {
                _ShowBucket = value;
                OnPropertyChanged("ShowBucket");
            }
        }

        /// <summary>
        /// BucketSetting, BucketDraw, HighLevel and LowLevel are independent flags; nothing stops
        /// HighLevel and LowLevel from both being true.
        /// </summary>
        bool _BucketSetting;

        public bool BucketSetting
        {
            get { return _BucketSetting; }
            set
            {
                _BucketSetting = value;
                OnPropertyChanged("BucketSetting");
            }
        }

        bool _BucketDraw;

        public bool BucketDraw
        {
            get { return _BucketDraw; }
            set
            {
                _BucketDraw = value;
                OnPropertyChanged("BucketDraw");
            }
        }

        bool _HighLevel;

        public bool HighLevel
        {
            get { return _HighLevel; }
            set
            {
                _HighLevel = value;
                OnPropertyChanged("HighLevel");
            }
        }

        bool _LowLevel;

        public bool LowLevel
        {
            get { return _LowLevel; }
            set
            {
                _LowLevel = value;
                OnPropertyChanged("LowLevel");
            }
        }

        /// <summary>
        /// Starts as an empty string rather than null, as MaterialNo does, so text bindings show
        /// blank.
        /// </summary>
        string _TankNo = "";

        public string TankNo
        {
            get { return _TankNo; }
            set
            {
                _TankNo = value;
                OnPropertyChanged("TankNo");
            }
        }

        string _MaterialNo = "";

        public string MaterialNo
        {
            get { return _MaterialNo; }
            set
            {
                _MaterialNo = value;
                OnPropertyChanged("MaterialNo");
            }
        }

        /// <summary>
        /// A separate number from BucketNo; the two are set independently, and both are 0 until
        /// assigned.
        /// </summary>
        int _PLCBucketNo;

        public int PLCBucketNo
        {
            get { return _PLCBucketNo; }
            set
            {
                _PLCBucketNo = value;
                OnPropertyChanged("PLCBucketNo");
            }
        }

        int _AreaNo;

        public int AreaNo
        {
            get { return _AreaNo; }
            set
            {
                _AreaNo = value;
                OnPropertyChanged("AreaNo");
            }
        }
    }
}
