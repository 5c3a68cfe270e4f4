/*
 * Holds twelve numbered bool flags for one scale type and reports their changes in two ways. The
 * first is MeasuringFlagChangeEvent, which carries the new value, the scale type given at
 * construction and the flag's number from 1 to 12. The second is PropertyChanged, which serves
 * bindings. The custom event fires only when a setter actually changes the stored value, while
 * PropertyChanged fires on every assignment, including one that repeats the current value.
 */
using System;
using System.ComponentModel;

namespace OPC.AutoWeighingSystem.Business.PropertyUI
{
    public class MeasuringFlagStateNotify : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Fixed at construction and passed unchanged with every MeasuringFlagChangeEvent.
        /// </summary>
        private Common.SystemManage.SystemEnum.ScaleType ScaleType;
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged with this instance as sender; with no subscribers it does
        /// nothing.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// ChannelNo is the numeric suffix of the property that changed, and obj is always null in
        /// this class.
        /// </summary>
        public delegate void MeasuringFlagChangeEventArgs(bool MeasuringFlag, Common.SystemManage.SystemEnum.ScaleType ScaleType,int ChannelNo, object obj);
        public event MeasuringFlagChangeEventArgs MeasuringFlagChangeEvent;

        /// <summary>
        /// All twelve flags start false, so only a later true assignment produces the first change
        /// event.
        /// </summary>
        public MeasuringFlagStateNotify(Common.SystemManage.SystemEnum.ScaleType ScaleType)
        {
            this.ScaleType = ScaleType;
        }

        private bool _MeasuringFlag_NO_01 = false;
        /// <summary>
        /// Example: setting this flag from false to true raises MeasuringFlagChangeEvent(true,
        /// ScaleType, 1, null) and then PropertyChanged. Setting true again raises only
        /// PropertyChanged.
        /// </summary>
        public bool MeasuringFlag_NO_01
        {
            set
            {
                // Comparing against the backing field limits the change event to real transitions.
                if (_MeasuringFlag_NO_01 != value)
                {
                    _MeasuringFlag_NO_01 = value;
                    if (MeasuringFlagChangeEvent != null)
                    {
                        // The event is raised before PropertyChanged, so subscribers to it see the
                        // new value already stored.
                        MeasuringFlagChangeEvent(value, this.ScaleType, 1,null);
                    }
                }
                // This call sits outside the if, so bindings are notified even when the value is
                // unchanged.
                this.OnPropertyChanged("MeasuringFlag_NO_01");
            }
            get
            {
                return _MeasuringFlag_NO_01;
            }
        }

        private bool _MeasuringFlag_NO_02 = false;
        /// <summary>
        /// Flag 2; a transition raises the change event with ChannelNo 2.
        /// </summary>
        public bool MeasuringFlag_NO_02
        {
            set
            {
                if (_MeasuringFlag_NO_02 != value)
                {
                    _MeasuringFlag_NO_02 = value;
                    if (MeasuringFlagChangeEvent != null)
                    {
                        MeasuringFlagChangeEvent(value, this.ScaleType, 2,null);
                    }
                }
                this.OnPropertyChanged("MeasuringFlag_NO_02");
            }
            get
            {
                return _MeasuringFlag_NO_02;
            }
        }

        private bool _MeasuringFlag_NO_03 = false;
        /// <summary>
        /// Flag 3; a transition raises the change event with ChannelNo 3.
        /// </summary>
        public bool MeasuringFlag_NO_03
        {
            set
            {
                if (_MeasuringFlag_NO_03 != value)
                {
                    _MeasuringFlag_NO_03 = value;
                    if (MeasuringFlagChangeEvent != null)
                    {
                        MeasuringFlagChangeEvent(value, this.ScaleType, 3,null);
                    }
                }
                this.OnPropertyChanged("MeasuringFlag_NO_03");
            }
            get
            {
                return _MeasuringFlag_NO_03;
            }
        }

        private bool _MeasuringFlag_NO_04 = false;
        /// <summary>
        /// Flag 4; a transition raises the change event with ChannelNo 4. The getter has no side
        /// effects.
        /// </summary>
        public bool MeasuringFlag_NO_04
        {
            set
            {
                if (_MeasuringFlag_NO_04 != value)
                {
                    _MeasuringFlag_NO_04 = value;
                    if (MeasuringFlagChangeEvent != null)
                    {
                        MeasuringFlagChangeEvent(value, this.ScaleType, 4,null);
                    }
                }
                this.OnPropertyChanged("MeasuringFlag_NO_04");
            }
            get
            {
                return _MeasuringFlag_NO_04;
            }
        }

        private bool _MeasuringFlag_NO_05 = false;
        /// <summary>
        /// Flag 5, ChannelNo 5. Assigning false while the flag is still in its initial state raises
        /// no change event, only PropertyChanged.
        /// </summary>
        public bool MeasuringFlag_NO_05
        {
            set
            {
                if (_MeasuringFlag_NO_05 != value)
                {
                    _MeasuringFlag_NO_05 = value;
                    if (MeasuringFlagChangeEvent != null)
                    {
                        MeasuringFlagChangeEvent(value, this.ScaleType, 5, null);
                    }
                }
                this.OnPropertyChanged("MeasuringFlag_NO_05");
            }
            get
            {
                return _MeasuringFlag_NO_05;
            }
        }

        private bool _MeasuringFlag_NO_06 = false;
        /// <summary>
        /// Flag 6; a transition raises the change event with ChannelNo 6.
        /// </summary>
        public bool MeasuringFlag_NO_06
        {
            set
            {
                if (_MeasuringFlag_NO_06 != value)
                {
                    _MeasuringFlag_NO_06 = value;
                    if (MeasuringFlagChangeEvent != null)
                    {
                        MeasuringFlagChangeEvent(value, this.ScaleType, 6, null);
                    }
                }
                this.OnPropertyChanged("MeasuringFlag_NO_06");
            }
            get
            {
                return _MeasuringFlag_NO_06;
            }
        }

        private bool _MeasuringFlag_NO_07 = false;
        /// <summary>
        /// Flag 7; a transition raises the change event with ChannelNo 7.
        /// </summary>
        public bool MeasuringFlag_NO_07
        {
            set
            {
                if (_MeasuringFlag_NO_07 != value)
                {
                    _MeasuringFlag_NO_07 = value;
                    if (MeasuringFlagChangeEvent != null)
                    {
                        MeasuringFlagChangeEvent(value, this.ScaleType, 7, null);
                    }
                }
                this.OnPropertyChanged("MeasuringFlag_NO_07");
            }
            get
            {
                return _MeasuringFlag_NO_07;
            }
        }

        private bool _MeasuringFlag_NO_08 = false;
        /// <summary>
        /// Flag 8; a transition raises the change event with ChannelNo 8.
        /// </summary>
        public bool MeasuringFlag_NO_08
        {
            set
            {
                if (_MeasuringFlag_NO_08 != value)
                {
                    _MeasuringFlag_NO_08 = value;
                    if (MeasuringFlagChangeEvent != null)
                    {
                        MeasuringFlagChangeEvent(value, this.ScaleType, 8, null);
                    }
                }
                this.OnPropertyChanged("MeasuringFlag_NO_08");
            }
            get
            {
                return _MeasuringFlag_NO_08;
            }
        }

        private bool _MeasuringFlag_NO_09 = false;
        /// <summary>
        /// Flag 9; a transition raises the change event with ChannelNo 9.
        /// </summary>
        public bool MeasuringFlag_NO_09
        {
            set
            {
                if (_MeasuringFlag_NO_09 != value)
                {
                    _MeasuringFlag_NO_09 = value;
                    if (MeasuringFlagChangeEvent != null)
                    {
                        MeasuringFlagChangeEvent(value, this.ScaleType, 9, null);
                    }
                }
                this.OnPropertyChanged("MeasuringFlag_NO_09");
            }
            get
            {
                return _MeasuringFlag_NO_09;
            }
        }

        private bool _MeasuringFlag_NO_10 = false;
        /// <summary>
        /// Flag 10; a transition raises the change event with ChannelNo 10.
        /// </summary>
        public bool MeasuringFlag_NO_10
        {
            set
            {
                if (_MeasuringFlag_NO_10 != value)
                {
                    _MeasuringFlag_NO_10 = value;
                    if (MeasuringFlagChangeEvent != null)
                    {
                        MeasuringFlagChangeEvent(value, this.ScaleType, 10, null);
                    }
                }
                this.OnPropertyChanged("MeasuringFlag_NO_10");
            }
            get
            {
                return _MeasuringFlag_NO_10;
            }
        }

        private bool _MeasuringFlag_NO_11 = false;
        /// <summary>
        /// Flag 11; a transition raises the change event with ChannelNo 11.
        /// </summary>
        public bool MeasuringFlag_NO_11
        {
            set
            {
                if (_MeasuringFlag_NO_11 != value)
                {
                    _MeasuringFlag_NO_11 = value;
                    if (MeasuringFlagChangeEvent != null)
                    {
                        MeasuringFlagChangeEvent(value, this.ScaleType, 11, null);
                    }
                }
                this.OnPropertyChanged("MeasuringFlag_NO_11");
            }
            get
            {
                return _MeasuringFlag_NO_11;
            }
        }

        private bool _MeasuringFlag_NO_12 = false;
        /// <summary>
        /// Flag 12, the highest ChannelNo this class reports.
        /// </summary>
        public bool MeasuringFlag_NO_12
        {
            set
            {
                if (_MeasuringFlag_NO_12 != value)
                {
                    _MeasuringFlag_NO_12 = value;
                    if (MeasuringFlagChangeEvent != null)
                    {
                        MeasuringFlagChangeEvent(value, this.ScaleType, 12, null);
                    }
                }
                this.OnPropertyChanged("MeasuringFlag_NO_12");
            }
            get
            {
                return _MeasuringFlag_NO_12;
            }
        }

        /// <summary>
        /// Empty: flags keep their values and subscribers to both events stay attached.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
