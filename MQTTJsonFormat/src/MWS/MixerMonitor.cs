/*
 * Holds the set and actual values for temperature, pressure, speed and time, plus the actual
 * current and power, for live mixer monitoring. Each public property reads and writes its own
 * private backing field with no check or conversion. Any decimal, including a negative one, is
 * stored exactly as given. Every value is zero until it is assigned.
 */
namespace MQTTJsonFormat.MWS
{
    /// <summary>
    /// 密炼实时监控
    /// </summary>
    public class MixerMonitor
    {
        /// <summary>
        /// Each backing field is used only by its paired property, so any range or unit check
        /// belongs in that property's setter.
        /// </summary>
        private decimal _SetTemp;
        public decimal SetTemp
        {
            get { return _SetTemp; }
            set
            {
                // The value is stored as is; nothing limits its range or scale.
                _SetTemp = value;
            }
        }
        private decimal _ActTemp;
        public decimal ActTemp
        {
            get { return _ActTemp; }
            set
            {
                _ActTemp = value;
            }
        }
        private decimal _SetPressure;
        public decimal SetPressure
        {
            get { return _SetPressure; }
            set
            {
                _SetPressure = value;
            }
        }
        private decimal _ActPressure;
        public decimal ActPressure
        {
            get { return _ActPressure; }
            set
            {
                _ActPressure = value;
            }
        }
        private decimal _SetSpeed;
        public decimal SetSpeed
        {
            get { return _SetSpeed; }
            set
            {
                _SetSpeed = value;
            }
        }
        private decimal _ActSpeed;
        public decimal ActSpeed
        {
            get { return _ActSpeed; }
            set
            {
                _ActSpeed = value;
            }
        }
        private decimal _SetTime;
        public decimal SetTime
        {
            get { return _SetTime; }
            set
            {
                _SetTime = value;
            }
        }
        private decimal _ActTime;
        public decimal ActTime
        {
            get { return _ActTime; }
            set
            {
                _ActTime = value;
            }
        }
        /// <summary>
        /// Current and power have only actual values here, with no set counterpart like the other
        /// four measurements.
        /// </summary>
        private decimal _ActCurrent;
        public decimal ActCurrent
        {
            get { return _ActCurrent; }
            set
            {
                _ActCurrent = value;
            }
        }
        private decimal _ActPower;
        public decimal ActPower
        {
            get { return _ActPower; }
            set
            {
                _ActPower = value;
            }
        }
    }
}
