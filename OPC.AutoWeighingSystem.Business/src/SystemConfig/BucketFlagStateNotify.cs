/*
 * Holds twelve BucketNotify objects, one for each numbered bucket, and creates every one of them
 * in the constructor so that code or bindings reading a bucket's flag never find null. The
 * container is only a holder: each bucket object raises its own change notifications, while the
 * twelve properties here are auto-properties that do not raise PropertyChanged when a whole bucket
 * object is replaced after construction.
 */
using System;
using System.ComponentModel;

namespace OPC.AutoWeighingSystem.Business.SystemConfig
{
    public class BucketFlagStateNotify : INotifyPropertyChanged, IDisposable
    {
        public BucketNotify BucketNO_01FlagStateNotify { get; set; }

        public BucketNotify BucketNO_02FlagStateNotify { get; set; }

        public BucketNotify BucketNO_03FlagStateNotify { get; set; }

        public BucketNotify BucketNO_04FlagStateNotify { get; set; }

        public BucketNotify BucketNO_05FlagStateNotify { get; set; }

        public BucketNotify BucketNO_06FlagStateNotify { get; set; }

        public BucketNotify BucketNO_07FlagStateNotify { get; set; }

        public BucketNotify BucketNO_08FlagStateNotify { get; set; }

        public BucketNotify BucketNO_09FlagStateNotify { get; set; }

        public BucketNotify BucketNO_10FlagStateNotify { get; set; }

        public BucketNotify BucketNO_11FlagStateNotify { get; set; }

        public BucketNotify BucketNO_12FlagStateNotify { get; set; }

        public BucketFlagStateNotify()
        {
            // Each bucket gets its own instance, starting with Value false and PLCBucketNo and
            // AreaNo 0; reusing one instance for several properties would tie those buckets' flags
            // together.
            BucketNO_01FlagStateNotify = new BucketNotify();
            BucketNO_02FlagStateNotify = new BucketNotify();
            BucketNO_03FlagStateNotify = new BucketNotify();
            BucketNO_04FlagStateNotify = new BucketNotify();
            BucketNO_05FlagStateNotify = new BucketNotify();
            BucketNO_06FlagStateNotify = new BucketNotify();
            BucketNO_07FlagStateNotify = new BucketNotify();
            BucketNO_08FlagStateNotify = new BucketNotify();
            BucketNO_09FlagStateNotify = new BucketNotify();
            BucketNO_10FlagStateNotify = new BucketNotify();
            BucketNO_11FlagStateNotify = new BucketNotify();
            BucketNO_12FlagStateNotify = new BucketNotify();

        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public void Dispose()
        {

        }
    }
}
