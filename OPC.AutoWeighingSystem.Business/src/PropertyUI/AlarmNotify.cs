/*
 * Tracks on/off alarm flags for the Host, Deputy and Liquid groups and reports each change. Every
 * boolean setter acts only when the value actually flips. It then adds or removes an entry in the
 * shared ImportantAlarm collection, keyed by the property's own name and holding that property's
 * alarm code. Next it calls AlarmChange, raises ScaleAlarmEvent, and only then writes the backing
 * field. Because the field is written last, AlarmChange and the event handlers still read the old
 * value through the getter. ErrorMassage is the only property here that raises PropertyChanged.
 */
using System.Collections.Generic;
using System.ComponentModel;
using static OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum;

namespace OPC.AutoWeighingSystem.Business.PropertyUI
{
    public partial class AlarmNotify : INotifyPropertyChanged
    {
        /// <summary>
        /// Raised by every boolean alarm setter below, after ImportantAlarm has been updated and
        /// AlarmChange has run. The arguments are (AlarmEnum category, 0, group number, new state,
        /// alarm code, null). The group number is 1 for all Host properties, 2 for all Deputy
        /// properties, 3 for the Liquid properties, and 100 for StressShortage and EmergencyStop.
        /// </summary>
        public event AlarmNotify.ScaleAlarmEventArgs ScaleAlarmEvent;
        /// <summary>
        /// Declared next to ScaleAlarmEvent, but none of the setters in this region raise it.
        /// </summary>
        public event AlarmNotify.ScaleStateEventArgs ScaleStateEvent;

        /// <summary>
        /// Standard INotifyPropertyChanged event. Here only the ErrorMassage setter raises it, so
        /// bindings on the boolean alarm properties get no change notice through this event.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with the given name as the changed property. With no subscribers
        /// the null check makes the call a no-op. Callers must pass the exact property name,
        /// because listeners match on that string.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        #region 正斗的报警信息

        /// <summary>
        /// 报警信息
        /// </summary>
        public string ErrorMassage
        {
            // Returns the stored message text unchanged; nothing in this class builds it from the
            // active alarms.
            get { return _ErrorMassage; }
            set
            {
                // Every assignment stores the value and notifies, even when the new text equals
                // the old. There is no null or empty check, so null is stored and reported like
                // any other text.
                _ErrorMassage = value;
                OnPropertyChanged("ErrorMassage");
            }
        }

        /// <summary>
        ///定超时报警
        /// </summary>
        public bool HostTimeout
        {
            // HostTimeout is true while ImportantAlarm holds the key "HostTimeout" with code
            // "A085". Once it is cleared through this setter, the key is gone.
            get { return _HostTimeout; }
            set
            {
                // The setter does anything only on a real change. Writing the current value again
                // touches no collection, calls nothing and raises no event, so a poller can write
                // the same state every cycle without repeated notifications.
                if (_HostTimeout != value)
                {
                    if(value)
                    {
                        // The ContainsKey guard keeps Add from running for a key that is already
                        // present. A Dictionary would throw ArgumentException on such a duplicate.
                        if (!ImportantAlarm.ContainsKey("HostTimeout"))
                        {
                            ImportantAlarm.Add("HostTimeout", "A085");                         
                        }
                    }
                    else
                    {
                        // The entry is removed only if it exists, so writing false while the key
                        // is absent leaves the collection as it was.
                        if (ImportantAlarm.ContainsKey("HostTimeout"))
                        {
                            ImportantAlarm.Remove("HostTimeout");
                        }
                    }
                    // AlarmChange runs after the collection update but before the field is set. It
                    // therefore sees the new ImportantAlarm contents while HostTimeout still
                    // returns the previous value.
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        // Example: going from false to true adds ("HostTimeout", "A085"), runs
                        // AlarmChange, then raises (TimeOut, 0, 1, true, "A085", null). Going back
                        // to false removes the key and raises the same call with false.
                        ScaleAlarmEvent(AlarmEnum.TimeOut, 0, 1, value, "A085", null);
                    }
                    // The field is stored last. Moving this line above the collection update or
                    // the event would change what AlarmChange and the handlers read through the
                    // getter.
                    _HostTimeout = value;
                }
            }
        }

        /// <summary>
        ///定风机过载报警
        /// </summary>
        public bool HostBlowerOverload
        {
            // While true, ImportantAlarm holds "HostBlowerOverload" mapped to "A086". The same
            // flip-only pattern as HostTimeout applies.
            get { return _HostBlowerOverload; }
            set
            {
                if (_HostBlowerOverload != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("HostBlowerOverload"))
                        {
                            ImportantAlarm.Add("HostBlowerOverload", "A086");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("HostBlowerOverload"))
                        {
                            ImportantAlarm.Remove("HostBlowerOverload");
                        }
                    }

                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        // Reported under AlarmEnum.Overload with group 1. Handlers get the new
                        // value as the fourth argument, so one subscription sees both the raising
                        // (true) and the clearing (false) of this alarm.
                        ScaleAlarmEvent(AlarmEnum.Overload, 0, 1, value, "A086", null);
                    }
                    _HostBlowerOverload = value;
                }
            }
        }

        /// <summary>
        ///正斗振动电机过载报警
        /// </summary>
        public bool HostVibrationMotorOverload
        {
            // While true, ImportantAlarm holds "HostVibrationMotorOverload" mapped to "A087".
            get { return _HostVibrationMotorOverload; }
            set
            {
                if (_HostVibrationMotorOverload != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("HostVibrationMotorOverload"))
                        {
                            ImportantAlarm.Add("HostVibrationMotorOverload","A087");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("HostVibrationMotorOverload"))
                        {
                            ImportantAlarm.Remove("HostVibrationMotorOverload");
                        }
                    }

                    // AlarmChange is called on both transitions, setting and clearing, so it must
                    // not assume an alarm was added.
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        // Reported as AlarmEnum.Overload, group 1, code "A087".
                        ScaleAlarmEvent(AlarmEnum.Overload, 0, 1, value, "A087", null);
                    }
                    _HostVibrationMotorOverload = value;
                }
            }
        }

        /// <summary>
        ///定主仓值超出量程报警
        /// </summary>
        public bool HostSaidReadValueOverRange
        {
            // While true, ImportantAlarm holds "HostSaidReadValueOverRange" mapped to "A088".
            get { return _HostSaidReadValueOverRange; }
            set
            {
                if (_HostSaidReadValueOverRange != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("HostSaidReadValueOverRange"))
                        {
                            ImportantAlarm.Add("HostSaidReadValueOverRange", "A088");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("HostSaidReadValueOverRange"))
                        {
                            ImportantAlarm.Remove("HostSaidReadValueOverRange");
                        }
                    }

                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        // This out-of-range alarm is reported as AlarmEnum.OtherAlarm with group
                        // 1, the same category its Deputy counterpart uses.
                        ScaleAlarmEvent(AlarmEnum.OtherAlarm, 0, 1, value, "A088", null);
                    }
                    _HostSaidReadValueOverRange = value;
                }
            }
        }

        /// <summary>
        ///定通讯异常
        /// </summary>
        public bool HostCommunicationAnomaly
        {
            // While true, ImportantAlarm holds "HostCommunicationAnomaly" mapped to "A089".
            get { return _HostCommunicationAnomaly; }
            set
            {
                if (_HostCommunicationAnomaly != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("HostCommunicationAnomaly"))
                        {
                            ImportantAlarm.Add("HostCommunicationAnomaly", "A089");
                        }
                    }
                    else
                    {
                        if(ImportantAlarm.ContainsKey("HostCommunicationAnomaly"))
                        {
                            ImportantAlarm.Remove("HostCommunicationAnomaly");
                        }
                    }

                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        // Reported as AlarmEnum.OtherAlarm with group 1 and code "A089".
                        ScaleAlarmEvent(AlarmEnum.OtherAlarm, 0, 1, value, "A089", null);
                    }
                    _HostCommunicationAnomaly = value;
                }
            }
        }

        /// <summary>
        ///中料斗运动电机过载报警
        /// </summary>
        public bool HostMiddleBucketMotionMotorOverload
        {
            // While true, ImportantAlarm holds "HostMiddleBucketMotionMotorOverload" mapped to
            // "A090".
            get { return _HostMiddleBucketMotionMotorOverload; }
            set
            {
                if (_HostMiddleBucketMotionMotorOverload != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("HostMiddleBucketMotionMotorOverload"))
                        {
                            ImportantAlarm.Add("HostMiddleBucketMotionMotorOverload", "A090");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("HostMiddleBucketMotionMotorOverload"))
                        {
                            ImportantAlarm.Remove("HostMiddleBucketMotionMotorOverload");
                        }
                    }

                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        // Reported as AlarmEnum.Overload, group 1. The code string passed here
                        // must stay equal to the one added to ImportantAlarm above, or handlers
                        // and the collection will disagree.
                        ScaleAlarmEvent(AlarmEnum.Overload, 0, 1, value, "A090", null);
                    }
                    _HostMiddleBucketMotionMotorOverload = value;
                }
            }
        }

        /// <summary>
        ///备料电机过载报警
        /// </summary>
        public bool HostMotorOverload
        {
            // While true, ImportantAlarm holds "HostMotorOverload" mapped to "A091".
            get { return _HostMotorOverload; }
            set
            {
                if (_HostMotorOverload != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("HostMotorOverload"))
                        {
                            ImportantAlarm.Add("HostMotorOverload", "A091");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("HostMotorOverload"))
                        {
                            ImportantAlarm.Remove("HostMotorOverload");
                        }
                    }

                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        // Reported as AlarmEnum.Overload, group 1, code "A091".
                        ScaleAlarmEvent(AlarmEnum.Overload, 0, 1, value, "A091", null);
                    }
                    _HostMotorOverload = value;
                }
            }
        }

        /// <summary>
        ///正料斗废料报警
        /// </summary>
        public bool HostScrap
        {
            // While true, ImportantAlarm holds "HostScrap" mapped to "A092".
            get { return _HostScrap; }
            set
            {
                if (_HostScrap != value)
                {
                    if (value)
                    {
                        if(!ImportantAlarm.ContainsKey("HostScrap"))
                        {
                            ImportantAlarm.Add("HostScrap", "A092");
                        }
                    }
                    else
                    {
                        if(ImportantAlarm.ContainsKey("HostScrap"))
                        {
                            ImportantAlarm.Remove("HostScrap");
                        }
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        // Reported under AlarmEnum.Overload, while HostmiddleBucketScrap below
                        // uses OtherAlarm. Subscribers that filter by category will find these two
                        // scrap alarms in different groups.
                        ScaleAlarmEvent(AlarmEnum.Overload, 0, 1, value, "A092", null);
                    }
                    _HostScrap = value;
                }
            }
        }

        /// <summary>
        ///正中料斗废料报警
        /// </summary>
        public bool HostmiddleBucketScrap
        {
            // While true, ImportantAlarm holds "HostmiddleBucketScrap" mapped to "A093". The key
            // is spelled exactly like the property, lowercase "m" included, so any lookup by key
            // must use that same spelling.
            get { return _HostmiddleBucketScrap; }
            set
            {
                if (_HostmiddleBucketScrap != value)
                {
                    if (value)
                    {
                        if(!ImportantAlarm.ContainsKey("HostmiddleBucketScrap"))
                        {
                            ImportantAlarm.Add("HostmiddleBucketScrap", "A093");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("HostmiddleBucketScrap"))
                        {
                            ImportantAlarm.Remove("HostmiddleBucketScrap");
                        }
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        // Reported as AlarmEnum.OtherAlarm, group 1, code "A093".
                        ScaleAlarmEvent(AlarmEnum.OtherAlarm, 0, 1, value, "A093", null);
                    }
                    _HostmiddleBucketScrap = value;
                }
            }
        }

        /// <summary>
        ///副超时报警
        /// </summary>
        public bool DeputyTimeout
        {
            // Deputy counterpart of HostTimeout. While true, ImportantAlarm holds "DeputyTimeout"
            // mapped to "A119".
            get { return _DeputyTimeout; }
            set
            {
                if (_DeputyTimeout != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("DeputyTimeout"))
                        {
                            ImportantAlarm.Add("DeputyTimeout", "A119");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("DeputyTimeout"))
                        {
                            ImportantAlarm.Remove("DeputyTimeout");
                        }
                    }

                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        // Same TimeOut category as HostTimeout, but group 2. Handlers use the
                        // third argument, not the category, to tell the two timeouts apart.
                        ScaleAlarmEvent(AlarmEnum.TimeOut, 0, 2, value, "A119", null);
                    }
                    _DeputyTimeout = value;
                }
            }
        }

        /// <summary>
        ///副风机过载报警
        /// </summary>
        public bool DeputyBlowerOverload
        {
            // While true, ImportantAlarm holds "DeputyBlowerOverload" mapped to "A120".
            get { return _DeputyBlowerOverload; }
            set
            {
                if (_DeputyBlowerOverload != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("DeputyBlowerOverload"))
                        {
                            ImportantAlarm.Add("DeputyBlowerOverload", "A120");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("DeputyBlowerOverload"))
                        {
                            ImportantAlarm.Remove("DeputyBlowerOverload");
                        }
                    }

                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        // Reported as AlarmEnum.Overload, group 2, code "A120".
                        ScaleAlarmEvent(AlarmEnum.Overload, 0, 2, value, "A120", null);
                    }
                    _DeputyBlowerOverload = value;
                }
            }
        }

        /// <summary>
        ///副振动电机过载报警
        /// </summary>
        public bool DeputyVibrationMotorOverload
        {
            // While true, ImportantAlarm holds "DeputyVibrationMotorOverload" mapped to "A121".
            get { return _DeputyVibrationMotorOverload; }
            set
            {
                if (_DeputyVibrationMotorOverload != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("DeputyVibrationMotorOverload"))
                        {
                            ImportantAlarm.Add("DeputyVibrationMotorOverload","A121");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("DeputyVibrationMotorOverload"))
                        {
                            ImportantAlarm.Remove("DeputyVibrationMotorOverload");
                        }
                    }

                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        // Reported as AlarmEnum.Overload, group 2, code "A121".
                        ScaleAlarmEvent(AlarmEnum.Overload, 0, 2, value, "A121", null);
                    }
                    _DeputyVibrationMotorOverload = value;
                }
            }
        }

        /// <summary>
        ///副主仓值超出量程报警
        /// </summary>
        public bool DeputySaidReadValueOverRange
        {
            // While true, ImportantAlarm holds "DeputySaidReadValueOverRange" mapped to "A122".
            get { return _DeputySaidReadValueOverRange; }
            set
            {
                if (_DeputySaidReadValueOverRange != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("DeputySaidReadValueOverRange"))
                        {
                            ImportantAlarm.Add("DeputySaidReadValueOverRange", "A122");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("DeputySaidReadValueOverRange"))
                        {
                            ImportantAlarm.Remove("DeputySaidReadValueOverRange");
                        }
                    }

                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        // Reported as AlarmEnum.OtherAlarm, group 2, code "A122".
                        ScaleAlarmEvent(AlarmEnum.OtherAlarm, 0, 2, value, "A122", null);
                    }
                    _DeputySaidReadValueOverRange = value;
                }
            }
        }

        /// <summary>
        ///副通讯异常
        /// </summary>
        public bool DeputyCommunicationAnomaly
        {
            // While true, ImportantAlarm holds "DeputyCommunicationAnomaly" mapped to "A123".
            get { return _DeputyCommunicationAnomaly; }
            set
            {
                if (_DeputyCommunicationAnomaly != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("DeputyCommunicationAnomaly"))
                        {
                            ImportantAlarm.Add("DeputyCommunicationAnomaly","A123");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("DeputyCommunicationAnomaly"))
                        {
                            ImportantAlarm.Remove("DeputyCommunicationAnomaly");
                        }
                    }

                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        // Reported as AlarmEnum.OtherAlarm, group 2, code "A123".
                        ScaleAlarmEvent(AlarmEnum.OtherAlarm, 0, 2, value, "A123", null);
                    }
                    _DeputyCommunicationAnomaly = value;
                }
            }
        }

        /// <summary>
        ///副中料斗运动电机过载报警
        /// </summary>
        public bool DeputyMiddleBucketMotionMotorOverload
        {
            // While true, ImportantAlarm holds "DeputyMiddleBucketMotionMotorOverload" mapped to
            // "A124".
            get { return _DeputyMiddleBucketMotionMotorOverload; }
            set
            {
                if (_DeputyMiddleBucketMotionMotorOverload != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("DeputyMiddleBucketMotionMotorOverload"))
                        {
                            ImportantAlarm.Add("DeputyMiddleBucketMotionMotorOverload", "A124");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("DeputyMiddleBucketMotionMotorOverload"))
                        {
                            ImportantAlarm.Remove("DeputyMiddleBucketMotionMotorOverload");
                        }
                    }

                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        // Reported as AlarmEnum.Overload, group 2, code "A124".
                        ScaleAlarmEvent(AlarmEnum.Overload, 0, 2, value, "A124", null);
                    }
                    _DeputyMiddleBucketMotionMotorOverload = value;
                }
            }
        }


        /// <summary>
        ///副备料电机过载报警
        /// </summary>
        public bool DeputyMotorOverload
        {
            // The backing field is _DeputyHostMotorOverload, while the ImportantAlarm key below is
            // "DeputyMotorOverload", matching the property name. Renaming either one must keep the
            // key equal to what readers of ImportantAlarm expect.
            get { return _DeputyHostMotorOverload; }
            set
            {
                if (_DeputyHostMotorOverload != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("DeputyMotorOverload"))
                        {
                            // The collection entry maps "DeputyMotorOverload" to "A125".
                            ImportantAlarm.Add("DeputyMotorOverload", "A125");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("DeputyMotorOverload"))
                        {
                            ImportantAlarm.Remove("DeputyMotorOverload");
                        }
                    }

                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        // Reported as AlarmEnum.Overload, group 2, code "A125".
                        ScaleAlarmEvent(AlarmEnum.Overload, 0, 2, value, "A125", null);
                    }
                    _DeputyHostMotorOverload = value;
                }
            }
        }

        /// <summary>
        ///副正料斗废料报警
        /// </summary>
        public bool DeputyScrap
        {
            // While true, ImportantAlarm holds "DeputyScrap" mapped to "A126".
            get { return _DeputyScrap; }
            set
            {
                if (_DeputyScrap != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("DeputyScrap"))
                        {
                            ImportantAlarm.Add("DeputyScrap", "A126");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("DeputyScrap"))
                        {
                            ImportantAlarm.Remove("DeputyScrap");
                        }
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        // Reported as AlarmEnum.Overload, group 2, code "A126".
                        ScaleAlarmEvent(AlarmEnum.Overload, 0, 2, value, "A126", null);
                    }
                    _DeputyScrap = value;
                }
            }
        }

        /// <summary>
        ///副正中料斗废料报警
        /// </summary>
        public bool DeputymiddleBucketScrap
        {
            // While true, ImportantAlarm holds "DeputymiddleBucketScrap" mapped to "A127". The key
            // keeps the lowercase "m" of the property name.
            get { return _DeputymiddleBucketScrap; }
            set
            {
                if (_DeputymiddleBucketScrap != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("DeputymiddleBucketScrap"))
                        {
                            ImportantAlarm.Add("DeputymiddleBucketScrap", "A127");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("DeputymiddleBucketScrap"))
                        {
                            ImportantAlarm.Remove("DeputymiddleBucketScrap");
                        }
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        // Reported under AlarmEnum.Overload, whereas HostmiddleBucketScrap reports
                        // under OtherAlarm.
                        ScaleAlarmEvent(AlarmEnum.Overload, 0, 2, value, "A127", null);
                    }
                    _DeputymiddleBucketScrap = value;
                }
            }
        }

        /// <summary>
        ///液超时报警
        /// </summary>
        public bool LiquidTimeout
        {
            // While true, ImportantAlarm holds "LiquidTimeout" mapped to "A153".
            get { return _LiquidTimeout; }
            set
            {
                if (_LiquidTimeout != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("LiquidTimeout"))
                        {
                            ImportantAlarm.Add("LiquidTimeout","A153");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("LiquidTimeout"))
                        {
                            ImportantAlarm.Remove("LiquidTimeout");
                        }
                    }

                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        // Reported as AlarmEnum.TimeOut with group 3, which separates it from the
                        // Host (1) and Deputy (2) timeouts in the same category.
                        ScaleAlarmEvent(AlarmEnum.TimeOut, 0, 3, value, "A153", null);
                    }
                    _LiquidTimeout = value;
                }
            }
        }

        /// <summary>
        ///液过载报警
        /// </summary>
        public bool LiquidMotorOverload
        {
            // While true, ImportantAlarm holds "LiquidMotorOverload" mapped to "A154".
            get { return _LiquidMotorOverload; }
            set
            {
                if (_LiquidMotorOverload != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("LiquidMotorOverload"))
                        {
                            ImportantAlarm.Add("LiquidMotorOverload","A154");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("LiquidMotorOverload"))
                        {
                            ImportantAlarm.Remove("LiquidMotorOverload");
                        }
                    }

                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        // Reported as AlarmEnum.Overload, group 3, code "A154".
                        ScaleAlarmEvent(AlarmEnum.Overload, 0, 3, value, "A154", null);
                    }
                    _LiquidMotorOverload = value;
                }
            }
        }

        /// <summary>
        ///自动点动秤压应力不足报警
        /// </summary>
        public bool StressShortage
        {
            // While true, ImportantAlarm holds "StressShortage" mapped to "A155".
            get { return _StressShortage; }
            set
            {
                if (_StressShortage != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("StressShortage"))
                        {
                            ImportantAlarm.Add("StressShortage", "A155");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("StressShortage"))
                        {
                            ImportantAlarm.Remove("StressShortage");
                        }
                    }

                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        // Passes 100 as the third argument instead of a group value of 1, 2 or 3.
                        // Handlers that index by that argument must allow for 100.
                        ScaleAlarmEvent(AlarmEnum.Overload, 0, 100, value, "A155", null);
                    }
                    _StressShortage = value;
                }
            }
        }

        /// <summary>
        ///液主仓值超出量程报警
        /// </summary>
        public bool LiquidSaidReadValueOverRange
        {
            // While true, ImportantAlarm holds "LiquidSaidReadValueOverRange" mapped to "A156".
            get { return _LiquidSaidReadValueOverRange; }
            set
            {
                if (_LiquidSaidReadValueOverRange != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("LiquidSaidReadValueOverRange"))
                        {
                            ImportantAlarm.Add("LiquidSaidReadValueOverRange","A156");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("LiquidSaidReadValueOverRange"))
                        {
                            ImportantAlarm.Remove("LiquidSaidReadValueOverRange");
                        }
                    }

                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        // Reported under AlarmEnum.Overload, while the Host and Deputy
                        // out-of-range alarms report under OtherAlarm.
                        ScaleAlarmEvent(AlarmEnum.Overload, 0, 3, value, "A156", null);
                    }
                    _LiquidSaidReadValueOverRange = value;
                }
            }
        }

        /// <summary>
        ///液通讯异常
        /// </summary>
        public bool LiquidCommunicationAnomaly
        {
            // While true, ImportantAlarm holds "LiquidCommunicationAnomaly" mapped to "A157".
            get { return _LiquidCommunicationAnomaly; }
            set
            {
                if (_LiquidCommunicationAnomaly != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("LiquidCommunicationAnomaly"))
                        {
                            ImportantAlarm.Add("LiquidCommunicationAnomaly","A157");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("LiquidCommunicationAnomaly"))
                        {
                            ImportantAlarm.Remove("LiquidCommunicationAnomaly");
                        }
                    }

                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        // Reported as AlarmEnum.OtherAlarm, group 3, code "A157".
                        ScaleAlarmEvent(AlarmEnum.OtherAlarm, 0, 3, value, "A157", null);
                    }
                    _LiquidCommunicationAnomaly = value;
                }
            }
        }

        /// <summary>
        ///急停
        /// </summary>
        public bool EmergencyStop
        {
            // While true, ImportantAlarm holds "EmergencyStop" mapped to "A158". It follows the
            // same flip-only rule as the other flags, so holding the stop does not repeat the
            // event.
            get { return _EmergencyStop; }
            set
            {
                if (_EmergencyStop != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("EmergencyStop"))
                        {
                            ImportantAlarm.Add("EmergencyStop", "A158");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("EmergencyStop"))
                        {
                            ImportantAlarm.Remove("EmergencyStop");
                        }
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        // Reported as AlarmEnum.OtherAlarm with 100 as the third argument, the
                        // same value StressShortage uses.
                        ScaleAlarmEvent(AlarmEnum.OtherAlarm, 0, 100, value, "A158", null);
                    }
                    _EmergencyStop = value;
                }
            }
        }

        /// <summary>
        ///副液料斗废料报警
        /// </summary>
        public bool LiquidScrap
        {
            // While true, ImportantAlarm holds "LiquidScrap" mapped to "A159".
            get { return _LiquidScrap; }
            set
            {
                if (_LiquidScrap != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("LiquidScrap"))
                        {
                            ImportantAlarm.Add("LiquidScrap","A159");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("LiquidScrap"))
                        {
                            ImportantAlarm.Remove("LiquidScrap");
                        }
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        // Reported as AlarmEnum.OtherAlarm, group 3, code "A159".
                        ScaleAlarmEvent(AlarmEnum.OtherAlarm, 0, 3, value, "A159", null);
                    }
                    _LiquidScrap = value;
                }
            }
        }

        /// <summary>
        ///副液中料斗废料报警
        /// </summary>
        public bool LiquidmiddleBucketScrap
        {
            // While true, ImportantAlarm holds "LiquidmiddleBucketScrap" mapped to "A160".
            get { return _LiquidmiddleBucketScrap; }
            set
            {
                if (_LiquidmiddleBucketScrap != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("LiquidmiddleBucketScrap"))
                        {
                            ImportantAlarm.Add("LiquidmiddleBucketScrap","A160");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("LiquidmiddleBucketScrap"))
                        {
                            ImportantAlarm.Remove("LiquidmiddleBucketScrap");
                        }
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        // Reported as AlarmEnum.OtherAlarm, group 3, code "A160".
                        ScaleAlarmEvent(AlarmEnum.OtherAlarm, 0, 3, value, "A160", null);
                    }
                    _LiquidmiddleBucketScrap = value;
                }
            }
        }

        /// <summary>
        ///正1斗计量超差报警
        /// </summary>
        public bool HostMeteringOverproof_NO_1
        {
            // The eight HostMeteringOverproof properties share one layout. Hopper n uses key
            // "HostMeteringOverproof_NO_n" and code "A" followed by 94 + n as three digits, so
            // NO_1 gives "A095" and NO_8 gives "A102".
            get { return _HostMeteringOverproof_NO_1; }
            set
            {
                if (_HostMeteringOverproof_NO_1 != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("HostMeteringOverproof_NO_1"))
                        {
                            ImportantAlarm.Add("HostMeteringOverproof_NO_1","A095");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("HostMeteringOverproof_NO_1"))
                        {
                            ImportantAlarm.Remove("HostMeteringOverproof_NO_1");
                        }
                    }

                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        // All eight metering alarms report AlarmEnum.MeasuringSurplus with group
                        // 1, so only the code string tells handlers which hopper changed.
                        ScaleAlarmEvent(AlarmEnum.MeasuringSurplus, 0, 1, value, "A095", null);
                    }
                    _HostMeteringOverproof_NO_1 = value;
                }
            }
        }

        /// <summary>
        ///正2斗计量超差报警
        /// </summary>
        public bool HostMeteringOverproof_NO_2
        {
            // Hopper 2: key "HostMeteringOverproof_NO_2", code "A096" (94 + 2).
            get { return _HostMeteringOverproof_NO_2; }
            set
            {
                if (_HostMeteringOverproof_NO_2 != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("HostMeteringOverproof_NO_2"))
                        {
                            ImportantAlarm.Add("HostMeteringOverproof_NO_2","A096");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("HostMeteringOverproof_NO_2"))
                        {
                            ImportantAlarm.Remove("HostMeteringOverproof_NO_2");
                        }
                    }

                    // As in every setter, AlarmChange sees the updated collection while the getter
                    // still returns the old flag.
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        ScaleAlarmEvent(AlarmEnum.MeasuringSurplus, 0, 1, value, "A096", null);
                    }
                    _HostMeteringOverproof_NO_2 = value;
                }
            }
        }

        /// <summary>
        ///正3斗计量超差报警
        /// </summary>
        public bool HostMeteringOverproof_NO_3
        {
            // Hopper 3: key "HostMeteringOverproof_NO_3", code "A097".
            get { return _HostMeteringOverproof_NO_3; }
            set
            {
                if (_HostMeteringOverproof_NO_3 != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("HostMeteringOverproof_NO_3"))
                        {
                            ImportantAlarm.Add("HostMeteringOverproof_NO_3","A097");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("HostMeteringOverproof_NO_3"))
                        {
                            ImportantAlarm.Remove("HostMeteringOverproof_NO_3");
                        }
                    }

                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        // Reported as MeasuringSurplus, group 1, code "A097".
                        ScaleAlarmEvent(AlarmEnum.MeasuringSurplus, 0, 1, value, "A097", null);
                    }
                    _HostMeteringOverproof_NO_3 = value;
                }
            }
        }

        /// <summary>
        ///正4斗计量超差报警
        /// </summary>
        public bool HostMeteringOverproof_NO_4
        {
            // Hopper 4: key "HostMeteringOverproof_NO_4", code "A098".
            get { return _HostMeteringOverproof_NO_4; }
            set
            {
                if (_HostMeteringOverproof_NO_4 != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("HostMeteringOverproof_NO_4"))
                        {
                            ImportantAlarm.Add("HostMeteringOverproof_NO_4","A098");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("HostMeteringOverproof_NO_4"))
                        {
                            ImportantAlarm.Remove("HostMeteringOverproof_NO_4");
                        }
                    }

                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        // Reported as MeasuringSurplus, group 1, code "A098".
                        ScaleAlarmEvent(AlarmEnum.MeasuringSurplus, 0, 1, value, "A098", null);
                    }
                    _HostMeteringOverproof_NO_4 = value;
                }
            }
        }

        /// <summary>
        ///正5斗计量超差报警
        /// </summary>
        public bool HostMeteringOverproof_NO_5
        {
            // Hopper 5: key "HostMeteringOverproof_NO_5", code "A099".
            get { return _HostMeteringOverproof_NO_5; }
            set
            {
                if (_HostMeteringOverproof_NO_5 != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("HostMeteringOverproof_NO_5"))
                        {
                            ImportantAlarm.Add("HostMeteringOverproof_NO_5","A099");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("HostMeteringOverproof_NO_5"))
                        {
                            ImportantAlarm.Remove("HostMeteringOverproof_NO_5");
                        }
                    }

                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        // Reported as MeasuringSurplus, group 1, code "A099".
                        ScaleAlarmEvent(AlarmEnum.MeasuringSurplus, 0, 1, value, "A099", null);
                    }
                    _HostMeteringOverproof_NO_5 = value;
                }
            }
        }

        /// <summary>
        ///正6斗计量超差报警
        /// </summary>
        public bool HostMeteringOverproof_NO_6
        {
            // Hopper 6: key "HostMeteringOverproof_NO_6". Here 94 + 6 = 100, so the code is
            // "A100".
            get { return _HostMeteringOverproof_NO_6; }
            set
            {
                if (_HostMeteringOverproof_NO_6 != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("HostMeteringOverproof_NO_6"))
                        {
                            ImportantAlarm.Add("HostMeteringOverproof_NO_6","A100");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("HostMeteringOverproof_NO_6"))
                        {
                            ImportantAlarm.Remove("HostMeteringOverproof_NO_6");
                        }
                    }

                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        // Reported as MeasuringSurplus, group 1, code "A100".
                        ScaleAlarmEvent(AlarmEnum.MeasuringSurplus, 0, 1, value, "A100", null);
                    }
                    _HostMeteringOverproof_NO_6 = value;
                }
            }
        }

        /// <summary>
        ///正7斗计量超差报警
        /// </summary>
        public bool HostMeteringOverproof_NO_7
        {
            // Hopper 7: key "HostMeteringOverproof_NO_7", code "A101".
            get { return _HostMeteringOverproof_NO_7; }
            set
            {
                if (_HostMeteringOverproof_NO_7 != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("HostMeteringOverproof_NO_7"))
                        {
                            ImportantAlarm.Add("HostMeteringOverproof_NO_7","A101");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("HostMeteringOverproof_NO_7"))
                        {
                            ImportantAlarm.Remove("HostMeteringOverproof_NO_7");
                        }
                    }

                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        // Reported as MeasuringSurplus, group 1, code "A101".
                        ScaleAlarmEvent(AlarmEnum.MeasuringSurplus, 0, 1, value, "A101", null);
                    }
                    _HostMeteringOverproof_NO_7 = value;
                }
            }
        }

        /// <summary>
        ///正8斗计量超差报警
        /// </summary>
        public bool HostMeteringOverproof_NO_8
        {
            // Hopper 8, the last metering flag: key "HostMeteringOverproof_NO_8", code "A102".
            get { return _HostMeteringOverproof_NO_8; }
            set
            {
                if (_HostMeteringOverproof_NO_8 != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("HostMeteringOverproof_NO_8"))
                        {
                            ImportantAlarm.Add("HostMeteringOverproof_NO_8","A102");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("HostMeteringOverproof_NO_8"))
                        {
                            ImportantAlarm.Remove("HostMeteringOverproof_NO_8");
                        }
                    }

                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        // Reported as MeasuringSurplus, group 1, code "A102". The field is written
                        // on the next line, after handlers have run.
                        ScaleAlarmEvent(AlarmEnum.MeasuringSurplus, 0, 1, value, "A102", null);
                    }
                    _HostMeteringOverproof_NO_8 = value;
                }
            }
        }
        #endregion
    }
}
