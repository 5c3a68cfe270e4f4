/*
 * Notifier for one feeder machine. The first three feeders each have five properties suffixed _1
 * to _3: a client handle, a fill number, a bucket-setting flag, a pause flag and an integer
 * suction state. The notifier also carries twelve bucket notifiers. Each feeder setter raises
 * PropertyChanged under its own name. The buckets are separate notifiers, so a change inside a
 * bucket is raised by that bucket, not by this object.
 */
using System.ComponentModel;

namespace OPC.AutoWeighingSystem.Business.SystemConfig
{
    /// <summary>
    /// 螺旋吸料机（本机或辅机）的三台吸料器与十二个料斗：吸料器的点位、料斗设置、暂停与吸料状态。
    /// 画面通过反射读取全部公开属性，所以每个公开属性都有值。
    /// </summary>
    public class FeederSettingNotify : INotifyPropertyChanged
    {
        /// <summary>
        /// Raised only for the fifteen feeder properties; the twelve bucket properties are
        /// auto-properties, so replacing a bucket raises nothing here.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// With no subscriber the call does nothing; the name passed must match the property name.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The integers start at 0 and the flags at false until set.
        /// </summary>
        int _ClientHandle_1;

        public int ClientHandle_1
        {
            get { return _ClientHandle_1; }
            set
            {
                _ClientHandle_1 = value;
                OnPropertyChanged("ClientHandle_1");
            }
        }

        /// <summary>
        /// FillNo_1 is a plain integer; nothing here checks its range or ties it to a bucket.
        /// </summary>
        int _FillNo_1;

        public int FillNo_1
        {
            get { return _FillNo_1; }
            set
            {
                _FillNo_1 = value;
                OnPropertyChanged("FillNo_1");
            }
        }

        bool _BucketSetting_1;

        public bool BucketSetting_1
        {
            get { return _BucketSetting_1; }
            set
            {
                _BucketSetting_1 = value;
                OnPropertyChanged("BucketSetting_1");
            }
        }

        /// <summary>
        /// Setting Pause_1 only stores the flag and raises the event; it does not touch the other
        /// feeders or the buckets.
        /// </summary>
        bool _Pause_1;

        public bool Pause_1
        {
            get { return _Pause_1; }
            set
            {
                _Pause_1 = value;
                OnPropertyChanged("Pause_1");
            }
        }

        /// <summary>
        /// An integer, so any value is accepted; the meaning of each number is left to the code
        /// that sets it.
        /// </summary>
        int _SuctionState_1;

        public int SuctionState_1
        {
            get { return _SuctionState_1; }
            set
            {
                _SuctionState_1 = value;
                OnPropertyChanged("SuctionState_1");
            }
        }

        /// <summary>
        /// Feeder 2 repeats feeder 1's five properties with the _2 suffix, and each raises its own
        /// suffixed name.
        /// </summary>
        int _ClientHandle_2;

        public int ClientHandle_2
        {
            get { return _ClientHandle_2; }
            set
            {
                _ClientHandle_2 = value;
                OnPropertyChanged("ClientHandle_2");
            }
        }

        int _FillNo_2;

        public int FillNo_2
        {
            get { return _FillNo_2; }
            set
            {
                _FillNo_2 = value;
                OnPropertyChanged("FillNo_2");
            }
        }

        bool _BucketSetting_2;

        public bool BucketSetting_2
        {
            get { return _BucketSetting_2; }
            set
            {
                _BucketSetting_2 = value;
                OnPropertyChanged("BucketSetting_2");
            }
        }

        bool _Pause_2;

        public bool Pause_2
        {
            get { return _Pause_2; }
            set
            {
                _Pause_2 = value;
                OnPropertyChanged("Pause_2");
            }
        }

        int _SuctionState_2;

        public int SuctionState_2
        {
            get { return _SuctionState_2; }
            set
            {
                _SuctionState_2 = value;
                OnPropertyChanged("SuctionState_2");
            }
        }

        /// <summary>
        /// Feeder 3 follows the same pattern with the _3 suffix.
        /// </summary>
        int _ClientHandle_3;

        public int ClientHandle_3
        {
            get { return _ClientHandle_3; }
            set
            {
                _ClientHandle_3 = value;
                OnPropertyChanged("ClientHandle_3");
            }
        }

        int _FillNo_3;

        public int FillNo_3
        {
            get { return _FillNo_3; }
            set
            {
                _FillNo_3 = value;
                OnPropertyChanged("FillNo_3");
            }
        }

        bool _BucketSetting_3;

        public bool BucketSetting_3
        {
            get { return _BucketSetting_3; }
            set
            {
                _BucketSetting_3 = value;
                OnPropertyChanged("BucketSetting_3");
            }
        }

        bool _Pause_3;

        public bool Pause_3
        {
            get { return _Pause_3; }
            set
            {
                _Pause_3 = value;
                OnPropertyChanged("Pause_3");
            }
        }

        /// <summary>
        /// SuctionState_3 is the last feeder property; all fifteen are independent fields with no
        /// shared state.
        /// </summary>
        int _SuctionState_3;

        public int SuctionState_3
        {
            get { return _SuctionState_3; }
            set
            {
                _SuctionState_3 = value;
                OnPropertyChanged("SuctionState_3");
            }
        }

        /// <summary>
        /// Buckets 01 to 12 are separate objects, each created with its own defaults: shown, empty
        /// TankNo and MaterialNo, BucketNo 0.
        /// </summary>
        public BucketSettingNotify BucketSettingNotify_01 { get; set; }
        public BucketSettingNotify BucketSettingNotify_02 { get; set; }
        public BucketSettingNotify BucketSettingNotify_03 { get; set; }
        public BucketSettingNotify BucketSettingNotify_04 { get; set; }
        public BucketSettingNotify BucketSettingNotify_05 { get; set; }
        public BucketSettingNotify BucketSettingNotify_06 { get; set; }
        public BucketSettingNotify BucketSettingNotify_07 { get; set; }
        public BucketSettingNotify BucketSettingNotify_08 { get; set; }
        public BucketSettingNotify BucketSettingNotify_09 { get; set; }
        public BucketSettingNotify BucketSettingNotify_10 { get; set; }
        public BucketSettingNotify BucketSettingNotify_11 { get; set; }
        public BucketSettingNotify BucketSettingNotify_12 { get; set; }

        /// <summary>
        /// The constructor creates all twelve buckets so that no bucket property is null when read.
        /// </summary>
        public FeederSettingNotify()
        {
            // Each bucket is created with a BucketNo of 0; any numbering has to be assigned
            // afterward.
            BucketSettingNotify_01 = new BucketSettingNotify();
            BucketSettingNotify_02 = new BucketSettingNotify();
            BucketSettingNotify_03 = new BucketSettingNotify();
            BucketSettingNotify_04 = new BucketSettingNotify();
            BucketSettingNotify_05 = new BucketSettingNotify();
            BucketSettingNotify_06 = new BucketSettingNotify();
            BucketSettingNotify_07 = new BucketSettingNotify();
            BucketSettingNotify_08 = new BucketSettingNotify();
            BucketSettingNotify_09 = new BucketSettingNotify();
            BucketSettingNotify_10 = new BucketSettingNotify();
            BucketSettingNotify_11 = new BucketSettingNotify();
            BucketSettingNotify_12 = new BucketSettingNotify();
        }
    }
}
