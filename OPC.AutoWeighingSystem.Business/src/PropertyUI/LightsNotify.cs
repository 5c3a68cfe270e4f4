/*
 * Holds eight on/off indicators for data binding: four kinds, each for line A and line B. Every
 * setter stores the value and then raises PropertyChanged with the property name. There is no
 * equality check, so assigning the same value again still notifies listeners, and every indicator
 * starts false.
 */
using System.ComponentModel;
using Common;

namespace OPC.AutoWeighingSystem.Business.PropertyUI
{
    public class LightsNotify : INotifyPropertyChanged
    {
        /// <summary>
        /// The fields come in A/B pairs, one field per line for each kind of indicator.
        /// </summary>
        private bool _ACall = false;
        private bool _BCall = false;
        private bool _AMetering = false;
        private bool _BMetering = false;
        private bool _ADischarge = false; 
        private bool _BDischarge = false;
        private bool _ADischargeReady = false;
        private bool _BDischargeReady = false;
        public event PropertyChangedEventHandler PropertyChanged; //属性字段改变事件。

        /// <summary>
        /// Builds a new PropertyChangedEventArgs on each call; the name passed must match the
        /// property exactly, because bindings match on that string.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            //判断是否为空。
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        public bool ACall
        {
            get { return _ACall; }
            set
            {
                // Stored before the notification, so a listener that reads ACall in its handler
                // already sees the new value.
                _ACall = value;
                OnPropertyChanged("ACall");
            }
        }
        public bool BCall
        {
            get { return _BCall; }
            set
            {
                _BCall = value;
                OnPropertyChanged("BCall");
            }
        }
        public bool AMetering
        {
            get { return _AMetering; }
            set
            {
                _AMetering = value;
                OnPropertyChanged("AMetering");
            }
        }
        public bool BMetering
        {
            get { return _BMetering; }
            set
            {
                _BMetering = value;
                OnPropertyChanged("BMetering");
            }
        }
        public bool ADischarge
        {
            get { return _ADischarge; }
            set
            {
                _ADischarge = value;
                OnPropertyChanged("ADischarge");
            }
        }
        public bool BDischarge
        {
            get { return _BDischarge; }
            set
            {
                _BDischarge = value;
                OnPropertyChanged("BDischarge");
            }
        }
        public bool ADischargeReady
        {
            get { return _ADischargeReady; }
            set
            {
                _ADischargeReady = value;
                OnPropertyChanged("ADischargeReady");
            }
        }
        public bool BDischargeReady
        {
            get { return _BDischargeReady; }
            set
            {
                _BDischargeReady = value;
                OnPropertyChanged("BDischargeReady");
            }
        }
    }
}
