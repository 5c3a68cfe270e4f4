/*
 * Observable state for one bucket: a boolean flag plus the PLC bucket number and area number it
 * belongs to, each raising PropertyChanged under its own property name when set.
 */
using System;
using System.ComponentModel;

namespace OPC.AutoWeighingSystem.Business.SystemConfig
{
    public class BucketNotify : INotifyPropertyChanged, IDisposable
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        bool _Value = false;

        public bool Value
        {
            get { return _Value; }
            set
            {
                if (_Value != value)
                {
                    _Value = value;
                }
                // Raised on every set, even when the new value equals the old one, so listeners
                // hear again about a write of the same state.
                OnPropertyChanged("Value");
            }
        }
        int _PLCBucketNo = 0;

        public int PLCBucketNo
        {
            get { return _PLCBucketNo; }
            set
            {
                if (_PLCBucketNo != value)
                {
                    _PLCBucketNo = value;
                }
                OnPropertyChanged("PLCBucketNo");
            }
        }
        int _AreaNo = 0;

        public int AreaNo
        {
            get { return _AreaNo; }
            set
            {
                if (_AreaNo != value)
                {
                    _AreaNo = value;
                }
                OnPropertyChanged("AreaNo");
            }
        }


        public void Dispose()
        {
            // Disposing only clears the flag, and because it goes through the Value setter,
            // listeners are told Value is now false.
            Value = false;
        }
    }
}
