/*
 * Holds one mixer's set-point and actual readings (temperature, ram pressure, rotor speed, time,
 * current and power) as decimals that raise PropertyChanged on every assignment, so a bound view
 * refreshes as new values arrive. Dispose zeroes those ten readings through their setters rather
 * than releasing anything, which also pushes the zeros out to listeners. The two batch-ordering
 * values carry no notification and are left untouched by Dispose.
 */
using System;
using System.ComponentModel;

namespace ScreenMonitor.MModule.cControl
{
    public class MixerRealTimeParameterNotify : INotifyPropertyChanged, IDisposable
    {
        //批次排序时间差
        public TimeSpan OrderRankTimeSpan
        {
            // OrderRankTimeSpan and OrderRank below are plain auto-properties: assigning them
            // raises no PropertyChanged, so a bound view is not told of the change, and Dispose
            // does not reset them.
            get;
            set;
        }
        //批次排序
        public int OrderRank
        {
            get;
            set;
        }

        //温度设定
        private decimal _SetTemp;
        public decimal SetTemp
        {
            get { return _SetTemp; }
            // This setter, like every setter below, raises PropertyChanged even when the new value
            // equals the old one, so each incoming reading triggers a binding refresh.
            set { _SetTemp = value; OnPropertyChanged("SetTemp"); }
        }

        //温度实际
        private decimal _ActTemp = 0;
        public decimal ActTemp
        {
            get { return _ActTemp; }
            set { _ActTemp = value; OnPropertyChanged("ActTemp"); }
        }

        //顶栓压力设定
        private decimal _SetPressure = 0;
        public decimal SetPressure
        {
            get { return _SetPressure; }
            set { _SetPressure = value; OnPropertyChanged("SetPressure"); }
        }

        //顶栓压力实际
        private decimal _ActPressure = 0;
        public decimal ActPressure
        {
            get { return _ActPressure; }
            set { _ActPressure = value; OnPropertyChanged("ActPressure"); }
        }

        //转速设定
        private decimal _SetSpeed = 0;
        public decimal SetSpeed
        {
            get { return _SetSpeed; }
            set { _SetSpeed = value; OnPropertyChanged("SetSpeed"); }
        }

        //转速实际
        private decimal _ActSpeed = 0;
        public decimal ActSpeed
        {
            get { return _ActSpeed; }
            set { _ActSpeed = value; OnPropertyChanged("ActSpeed"); }
        }

        //时间预定
        private decimal _SetTime = 0;
        public decimal SetTime
        {
            get { return _SetTime; }
            set { _SetTime = value; OnPropertyChanged("SetTime"); }
        }

        //时间实际
        private decimal _ActTime = 0;
        public decimal ActTime
        {
            get { return _ActTime; }
            set { _ActTime = value; OnPropertyChanged("ActTime"); }
        }

        //电流实际
        private decimal _ActCurrent = 0;
        public decimal ActCurrent
        {
            get { return _ActCurrent; }
            set { _ActCurrent = value; OnPropertyChanged("ActCurrent"); }
        }

        //电机实际
        private decimal _ActPower = 0;
        public decimal ActPower
        {
            get { return _ActPower; }
            set { _ActPower = value; OnPropertyChanged("ActPower"); }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the event field is null and the notification is skipped instead
            // of throwing.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }


        public void Dispose()
        {
            // Each assignment goes through its setter, so listeners receive ten PropertyChanged
            // events and a bound display shows 0 for every reading.
            SetTemp = 0;
            ActTemp = 0;
            SetPressure = 0;
            ActPressure = 0;
            SetSpeed = 0;
            ActSpeed = 0;
            SetTime = 0;
            ActTime = 0;
            ActCurrent = 0;
            ActPower = 0;
        }
    }
}
