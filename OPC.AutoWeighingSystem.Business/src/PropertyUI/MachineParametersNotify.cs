/*
 * Holds the machine's mode and status flags, three feature-list strings and an enable flag for
 * data binding. It raises PropertyChanged with the property name whenever a setter receives a
 * different value. Each setter compares first, so assigning the current value raises nothing,
 * unlike the unconditional notify in LightsNotify. Initially Auto, PLCError and rEnable are true,
 * every other flag is false and every string is empty.
 */
using System;
using System.ComponentModel;

namespace OPC.AutoWeighingSystem.Business.PropertyUI
{
    public class MachineParametersNotify : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Auto and Manual, like Loacl and Remote, are separate fields with nothing linking them;
        /// setting one of a pair leaves the other as it was, so keeping them opposite is up to the
        /// caller.
        /// </summary>
        private bool _Auto = true;
        private bool _Manual = false;
        private bool _Loacl = false;
        private bool _Remote = false;
        private bool _Ready = false;
        private bool _Pause = false;
        private bool _Measurement = false;
        /// <summary>
        /// Starts true, so a bound view shows a PLC error until something sets this to false.
        /// </summary>
        private bool _PLCError = true;
        private bool _PCError = false;
        public event PropertyChangedEventHandler PropertyChanged; //属性字段改变事件。

        /// <summary>
        /// Listeners receive this instance as sender along with the property name, which must match
        /// the property's spelling for bindings to pick it up.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            //判断是否为空。
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        public bool Auto 
        {
            get
            {
                return this._Auto;
            }
            set
            {
                // The equality check suppresses repeat notifications. For example, Auto starts
                // true, so assigning true first raises nothing, while assigning false raises
                // "Auto".
                if (this._Auto != value)
                {
                    this._Auto = value;
                    this.OnPropertyChanged("Auto");
                }
            }
        }
        public bool Manual
        {
            get
            {
                return this._Manual;
            }
            set
            {
                if (this._Manual != value)
                {
                    this._Manual = value;
                    this.OnPropertyChanged("Manual");
                }
            }
        }
        public bool Loacl
        {
            get
            {
                return this._Loacl;
            }
            set
            {
                if (this._Loacl != value)
                {
                    this._Loacl = value;
                    // Notifies with "Loacl" exactly as spelled, so bindings must use that
                    // spelling.
                    this.OnPropertyChanged("Loacl");
                }
            }
        }
        public bool Remote
        {
            get
            {
                return this._Remote;
            }
            set
            {
                if (this._Remote != value)
                {
                    this._Remote = value;
                    this.OnPropertyChanged("Remote");
                }
            }
        }
        public bool Ready
        {
            get
            {
                return this._Ready;
            }
            set
            {
                if (this._Ready != value)
                {
                    this._Ready = value;
                    this.OnPropertyChanged("Ready");
                }
            }
        }
        public bool Pause
        {
            get
            {
                return this._Pause;
            }
            set
            {
                if (this._Pause != value)
                {
                    this._Pause = value;
                    this.OnPropertyChanged("Pause");
                }
            }
        }
        public bool Measurement
        {
            get
            {
                return this._Measurement;
            }
            set
            {
                if (this._Measurement != value)
                {
                    this._Measurement = value;
                    this.OnPropertyChanged("Measurement");
                }
            }
        }
        public bool PLCError
        {
            get
            {
                return this._PLCError;
            }
            set
            {
                if (this._PLCError != value)
                {
                    this._PLCError = value;
                    this.OnPropertyChanged("PLCError");
                }
            }
        }
        public bool PCError
        {
            get
            {
                return this._PCError;
            }
            set
            {
                if (this._PCError != value)
                {
                    this._PCError = value;
                    this.OnPropertyChanged("PCError");
                }
            }
        }

        /// <summary>
        /// The feature strings start empty. The != operator on strings compares contents, so
        /// assigning an equal string built elsewhere raises nothing, while assigning null over an
        /// empty string counts as a change and notifies.
        /// </summary>
        private string _LicensedFeatures = "";
        private string _ExpiredFeatures = "";
        private string _TimeLimitedFeatures = "";
        public string LicensedFeatures
        {
            get
            {
                return this._LicensedFeatures;
            }
            set
            {
                if (this._LicensedFeatures != value)
                {
                    this._LicensedFeatures = value;
                    this.OnPropertyChanged("LicensedFeatures");
                }
            }
        }
        public string ExpiredFeatures
        {
            get
            {
                return this._ExpiredFeatures;
            }
            set
            {
                if (this._ExpiredFeatures != value)
                {
                    this._ExpiredFeatures = value;
                    this.OnPropertyChanged("ExpiredFeatures");
                }
            }
        }

        public string TimeLimitedFeatures
        {
            get
            {
                return this._TimeLimitedFeatures;
            }
            set
            {
                if (this._TimeLimitedFeatures != value)
                {
                    this._TimeLimitedFeatures = value;
                    this.OnPropertyChanged("TimeLimitedFeatures");
                }
            }
        }



        /// <summary>
        /// Starts true, like Auto and PLCError, and uses the same compare-then-notify setter.
        /// </summary>
        private bool _rEnable = true;

        public bool rEnable
        {
            get { return _rEnable; }
            set 
            {
                if (_rEnable != value)
                {
                    _rEnable = value;
                    this.OnPropertyChanged("rEnable");
                }
            }
        }
        /// <summary>
        /// The body is empty, so disposing changes no state and detaches no PropertyChanged
        /// listeners; the instance keeps working after Dispose.
        /// </summary>
        public void Dispose()
        {
           
        }
    }
}
