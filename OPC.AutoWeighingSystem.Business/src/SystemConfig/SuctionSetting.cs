/*
 * Holds the per-bucket suction settings as twelve change-notifying objects, one per bucket,
 * numbered 1 to 12. A container class builds all twelve when it is constructed. Each bucket object
 * stores a setting flag, a client handle and a title number. Writes to these three properties
 * raise PropertyChanged so listeners can follow them.
 */
using System;
using System.ComponentModel;
using System.Windows.Threading;

namespace OPC.AutoWeighingSystem.Business.SystemConfig
{
    /// <summary>
    /// Groups exactly twelve bucket objects behind fixed, numbered properties rather than a
    /// collection.
    /// </summary>
    public class SuctionSettingNotify
    {
        public BucketValueNotify BucketValueNotify_01 { get; set; }
        public BucketValueNotify BucketValueNotify_02 { get; set; }
        public BucketValueNotify BucketValueNotify_03 { get; set; }
        public BucketValueNotify BucketValueNotify_04 { get; set; }
        public BucketValueNotify BucketValueNotify_05 { get; set; }
        public BucketValueNotify BucketValueNotify_06 { get; set; }
        public BucketValueNotify BucketValueNotify_07 { get; set; }
        public BucketValueNotify BucketValueNotify_08 { get; set; }
        public BucketValueNotify BucketValueNotify_09 { get; set; }
        public BucketValueNotify BucketValueNotify_10 { get; set; }
        public BucketValueNotify BucketValueNotify_11 { get; set; }
        public BucketValueNotify BucketValueNotify_12 { get; set; }
        /// <summary>
        /// Gives each property its own instance whose BucketNo matches the property suffix, e.g.
        /// BucketValueNotify_07 gets BucketNo 7, so none of the twelve starts out null.
        /// </summary>
        public SuctionSettingNotify()
        {
            BucketValueNotify_01 = new BucketValueNotify(1);
            BucketValueNotify_02 = new BucketValueNotify(2);
            BucketValueNotify_03 = new BucketValueNotify(3);
            BucketValueNotify_04 = new BucketValueNotify(4);
            BucketValueNotify_05 = new BucketValueNotify(5);
            BucketValueNotify_06 = new BucketValueNotify(6);
            BucketValueNotify_07 = new BucketValueNotify(7);
            BucketValueNotify_08 = new BucketValueNotify(8);
            BucketValueNotify_09 = new BucketValueNotify(9);
            BucketValueNotify_10 = new BucketValueNotify(10);
            BucketValueNotify_11 = new BucketValueNotify(11);
            BucketValueNotify_12 = new BucketValueNotify(12);
        }
    }

    /// <summary>
    /// One bucket's state. BucketSetting, ClientHandle and TitleNo report changes. BucketNo is
    /// fixed at construction and never raises a notification.
    /// </summary>
    public class BucketValueNotify : INotifyPropertyChanged, IDisposable
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(String propertyName)
        {
            // With no subscriber attached, a property write only stores the value.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Defaults until first written: false, 0 and the empty string.
        /// </summary>
        private bool _BucketSetting = false;
        private int _ClientHandle = 0;
        private string _TitleNo = "";
        public int BucketNo { get; set; }

        public BucketValueNotify(int BucketNo)
        {
            this.BucketNo = BucketNo;
        }

        public bool BucketSetting
        {
            get
            {
                return _BucketSetting;
            }
            set
            {
                if (_BucketSetting != value)
                {
                    _BucketSetting = value;
                }
                // The notification is raised on every assignment, even when the new value equals
                // the old one, so listeners also see repeated writes.
                OnPropertyChanged("BucketSetting");
            }
        }

        public int ClientHandle
        {
            get
            {
                return _ClientHandle;
            }
            set
            {
                if (_ClientHandle != value)
                {
                    _ClientHandle = value;
                }
                OnPropertyChanged("ClientHandle");
            }
        }
        public string TitleNo
        {
            get
            {
                return _TitleNo;
            }
            set
            {
                // String comparison is by value, so assigning an equal string leaves the field
                // unchanged but still notifies.
                if (_TitleNo != value)
                {
                    _TitleNo = value;
                }
                OnPropertyChanged("TitleNo");

            }
        }


        public void Dispose()
        {
        }
    }
}
