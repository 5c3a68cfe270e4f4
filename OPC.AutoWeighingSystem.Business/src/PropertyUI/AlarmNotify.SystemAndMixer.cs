/*
 * Turns signal flags from the automatic weighing system, the mixer and the fans into entries of a
 * shared active-alarm table and into alarm events. Each boolean property acts only when its value
 * flips. On true it adds its own name as key and a fixed alarm code as value to ImportantAlarm,
 * and on false it removes that key. It then calls AlarmChange, raises ScaleAlarmEvent if anyone is
 * subscribed, and only then stores the new value. OPCConnectionState is the one integer property:
 * it leaves the table alone and reports through ScaleStateEvent instead.
 */
namespace OPC.AutoWeighingSystem.Business.PropertyUI
{
    using OPC.AutoWeighingSystem.Business.Common.SystemManage;
    using OPC.AutoWeighingSystem.Business;
    using System.Collections.Generic;
    using System.ComponentModel;
    using AlarmEnum = OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.AlarmEnum;
    using AlarmMessageEnum = OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.AlarmMessageEnum;

    public partial class AlarmNotify : INotifyPropertyChanged
    {
        #region 报警--自动称量系统消息
        /// <summary>
        /// 调试开关切换成本地
        /// </summary>
        public bool HostCallLocal
        {

			// HostCallLocal only updates the ImportantAlarm table (key "HostCallLocal", code A228)
			// and calls AlarmChange. It raises no ScaleAlarmEvent, so event subscribers are not
			// told when this switch changes.
			get 
			{ 
				return _HostCallLocal;
			}
			set 
			{ 
				// Edge check: only a change from the stored value touches the table. Setting true
				// twice in a row adds the entry once and calls AlarmChange once, so a poller can
				// write every sample without repeated work.
				if (_HostCallLocal!=value)
				{
                    if (value)
                    {
                        // The ContainsKey guard means Add runs only for a key that is not yet
                        // present. If the entry already exists, it and its code are left as they
                        // are.
                        if (!ImportantAlarm.ContainsKey("HostCallLocal"))
                        {
                            ImportantAlarm.Add("HostCallLocal", "A228");
                        }
                    }
                    else
                    {
                        // Removal is guarded the same way. When the key is already absent, nothing
                        // is removed, but AlarmChange below still runs because the stored value
                        // did change.
                        if (ImportantAlarm.ContainsKey("HostCallLocal"))
                        {
                            ImportantAlarm.Remove("HostCallLocal");
                        }
                    }
                    // AlarmChange runs after the table is updated but before the field is written.
                    // Anything it reads back through HostCallLocal still sees the old value, while
                    // ImportantAlarm already shows the new state.
                    AlarmChange();
                    // The backing field is written last. If AlarmChange throws, the field keeps
                    // its old value, so writing the same value again re-enters this branch. The
                    // ContainsKey guards stop a second Add or Remove of the key.
                    _HostCallLocal = value;
				}
			}
           
        }
        
       
        /// <summary>
        /// Code A219. This flag and every Rubber flag after it follow the same order: table update,
        /// AlarmChange, then ScaleAlarmEvent with AlarmEnum.OtherAlarm, 0, 0, the new value and the
        /// code, and last the backing field.
        /// </summary>
        public bool RubberEmergencyStop
        {
            get
            {
                return _RubberEmergencyStop;
            }
            set
            {
                // Example: false to true adds ("RubberEmergencyStop", "A219"), calls AlarmChange
                // and raises ScaleAlarmEvent(OtherAlarm, 0, 0, true, "A219", null). A later true
                // to false removes the key and raises the same event with false, so subscribers
                // receive both the set and the clear.
                if (_RubberEmergencyStop != value)
                {
                    if (value)
                    {
                        // The key is the property name as a string literal. It must match exactly
                        // in the ContainsKey, Add and Remove calls, or a raised entry would never
                        // be taken out again.
                        if (!ImportantAlarm.ContainsKey("RubberEmergencyStop"))
                        {
                            ImportantAlarm.Add("RubberEmergencyStop", "A219");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("RubberEmergencyStop"))
                        {
                            ImportantAlarm.Remove("RubberEmergencyStop");
                        }
                    }
                    AlarmChange();
                    // The null check skips the raise when no handler is attached. The table entry
                    // and AlarmChange have already been handled by then, so the alarm is still
                    // recorded.
                    if (ScaleAlarmEvent != null)
                    {
                        // In every ScaleAlarmEvent call in this class the last argument is null.
                        // The code string passed here equals the value stored in ImportantAlarm,
                        // so a handler can pair the event with its table entry.
                        ScaleAlarmEvent(AlarmEnum.OtherAlarm, 0, 0, value, "A219", null);
                    }
                    // Stored after the event, so a handler that reads RubberEmergencyStop during
                    // the raise gets the previous value, not the one it is being told about.
                    _RubberEmergencyStop = value;
                }
            }
        }

        /// <summary>
        /// Code A220. This is the first of three numbered motor-overload flags that differ only in
        /// key and code (A220, A221, A222).
        /// </summary>
        public bool RubberMotorOverload1
        {
            get
            {
                return _RubberMotorOverload1;
            }
            set
            {
                if (_RubberMotorOverload1 != value)
                {
                    // True means add, false means remove. Because each flag owns one key, several
                    // overloads can be active at once as separate entries.
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("RubberMotorOverload1"))
                        {
                            ImportantAlarm.Add("RubberMotorOverload1", "A220");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("RubberMotorOverload1"))
                        {
                            ImportantAlarm.Remove("RubberMotorOverload1");
                        }
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        // Same event shape as the emergency stop: OtherAlarm with 0 and 0 as the
                        // second and third arguments, the new value, and code A220.
                        ScaleAlarmEvent(AlarmEnum.OtherAlarm, 0, 0, value, "A220", null);
                    }
                    _RubberMotorOverload1 = value;
                }
            }
        }
        /// <summary>
        /// Code A221. Its key differs from the other two overload flags, so it can be active
        /// alongside them without clashing in ImportantAlarm.
        /// </summary>
        public bool RubberMotorOverload2
        {
            get
            {
                return _RubberMotorOverload2;
            }
            set
            {
                if (_RubberMotorOverload2 != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("RubberMotorOverload2"))
                        {
                            ImportantAlarm.Add("RubberMotorOverload2", "A221");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("RubberMotorOverload2"))
                        {
                            ImportantAlarm.Remove("RubberMotorOverload2");
                        }
                    }
                    // AlarmChange sees the table already containing or lacking
                    // "RubberMotorOverload2" at this point, but the field still holds the previous
                    // value.
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        ScaleAlarmEvent(AlarmEnum.OtherAlarm, 0, 0, value, "A221", null);
                    }
                    _RubberMotorOverload2 = value;
                }
            }
        }

        /// <summary>
        /// Code A222. It has the same edge-only behaviour and the same 0, 0 event arguments as the
        /// two overload flags before it.
        /// </summary>
        public bool RubberMotorOverload3
        {
            get
            {
                return _RubberMotorOverload3;
            }
            set
            {
                if (_RubberMotorOverload3 != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("RubberMotorOverload3"))
                        {
                            ImportantAlarm.Add("RubberMotorOverload3", "A222");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("RubberMotorOverload3"))
                        {
                            ImportantAlarm.Remove("RubberMotorOverload3");
                        }
                    }
                    // Example: with only overload 1 active, setting this flag to true leaves two
                    // entries, A220 and A222. Clearing it later removes only the A222 entry.
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        ScaleAlarmEvent(AlarmEnum.OtherAlarm, 0, 0, value, "A222", null);
                    }
                    _RubberMotorOverload3 = value;
                }
            }
        }


        /// <summary>
        /// Code A223. Clearing the flag removes only its own key and leaves the other Rubber
        /// entries in place.
        /// </summary>
        public bool RubberScrap
        {

            get
            {
                return _RubberScrap;
            }
            set
            {
                if (_RubberScrap != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("RubberScrap"))
                        {
                            ImportantAlarm.Add("RubberScrap", "A223");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("RubberScrap"))
                        {
                            ImportantAlarm.Remove("RubberScrap");
                        }
                    }
                    // Called on both the set and the clear, so whatever AlarmChange rebuilds from
                    // ImportantAlarm is refreshed in both directions.
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        ScaleAlarmEvent(AlarmEnum.OtherAlarm, 0, 0, value, "A223", null);
                    }
                    _RubberScrap = value;
                }
            }
        }

        /// <summary>
        /// Code A224. It uses a separate key from RubberScrap, so both scrap flags can be active
        /// together as two entries with codes A223 and A224.
        /// </summary>
        public bool RubberDeliveryScrap
        {
            get
            {
                return _RubberDeliveryScrap;
            }
            set
            {
                if (_RubberDeliveryScrap != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("RubberDeliveryScrap"))
                        {
                            ImportantAlarm.Add("RubberDeliveryScrap", "A224");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("RubberDeliveryScrap"))
                        {
                            ImportantAlarm.Remove("RubberDeliveryScrap");
                        }
                    }
                    // Every path through the changed branch reaches AlarmChange, whether a key was
                    // added, removed, or already in the wanted state.
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        ScaleAlarmEvent(AlarmEnum.OtherAlarm, 0, 0, value, "A224", null);
                    }
                    _RubberDeliveryScrap = value;
                }
            }
        }

        /// <summary>
        /// Code A225. It has the same 0, 0 OtherAlarm event arguments as the Rubber flags above.
        /// </summary>
        public bool RubberMeasurementTimeout
        {
            get
            {
                return _RubberMeasurementTimeout;
            }
            set
            {
                if (_RubberMeasurementTimeout != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("RubberMeasurementTimeout"))
                        {
                            ImportantAlarm.Add("RubberMeasurementTimeout", "A225");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("RubberMeasurementTimeout"))
                        {
                            ImportantAlarm.Remove("RubberMeasurementTimeout");
                        }
                    }
                    // The event carries the new value, so a false here tells subscribers that the
                    // alarm with code A225 has cleared.
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        ScaleAlarmEvent(AlarmEnum.OtherAlarm, 0, 0, value, "A225", null);
                    }
                    _RubberMeasurementTimeout = value;
                }
            }
        }

        /// <summary>
        /// Code A206. The code is outside the A219–A225 run used by the neighbouring Rubber flags
        /// and is passed as written in both the table and the event.
        /// </summary>
        public bool RubberCommunicationError
        {
            get
            {

                return _RubberCommunicationError;
            }
            set
            {
                if (_RubberCommunicationError != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("RubberCommunicationError"))
                        {
                            ImportantAlarm.Add("RubberCommunicationError", "A206");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("RubberCommunicationError"))
                        {
                            ImportantAlarm.Remove("RubberCommunicationError");
                        }
                    }
                    // The table and the event use the same code string, A206. Changing one without
                    // the other would break the pairing of events to table entries.
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        ScaleAlarmEvent(AlarmEnum.OtherAlarm, 0, 0, value, "A206", null);
                    }
                    _RubberCommunicationError = value;
                }
            }
        }

        /// <summary>
        /// Code A633. This is the only flag here that raises ScaleAlarmEvent with
        /// AlarmEnum.Abnormal instead of OtherAlarm, and with 100 rather than 0 as the third
        /// argument. Handlers that branch on the alarm kind will treat it separately from the other
        /// Rubber flags.
        /// </summary>
        public bool RubberScaleMeterCommunicationAbnormal
        {
            get
            {
                return _RubberScaleMeterCommunicationAbnormal;
            }
            set
            {
                if (_RubberScaleMeterCommunicationAbnormal != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("RubberScaleMeterCommunicationAbnormal"))
                        {
                            ImportantAlarm.Add("RubberScaleMeterCommunicationAbnormal", "A633");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("RubberScaleMeterCommunicationAbnormal"))
                        {
                            ImportantAlarm.Remove("RubberScaleMeterCommunicationAbnormal");
                        }
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        // Example: true raises ScaleAlarmEvent(Abnormal, 0, 100, true, "A633",
                        // null). Clearing it raises the same call with false.
                        ScaleAlarmEvent(AlarmEnum.Abnormal, 0, 100, value, "A633", null);
                    }
                    _RubberScaleMeterCommunicationAbnormal = value;
                }
            }
        }

        /// <summary>
        /// Code A555. Like HostCallLocal, this flag raises no ScaleAlarmEvent and only updates
        /// ImportantAlarm and calls AlarmChange.
        /// </summary>
        public bool DataBaseError
        {
            

            get
            {
                return _DataBaseError;
            }
            set
            {
                if (_DataBaseError != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("DataBaseError"))
                        {
                            ImportantAlarm.Add("DataBaseError", "A555");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("DataBaseError"))
                        {
                            ImportantAlarm.Remove("DataBaseError");
                        }
                    }
                   
                    // No event follows AlarmChange here, so a database fault can be seen only
                    // through ImportantAlarm and whatever AlarmChange does with it.
                    AlarmChange();
                    _DataBaseError = value;
                }
            }
        }
        #endregion

        #region 报警--密炼机消息
        /// <summary>
        /// Code A300. The flags from here to MixerControlMode raise ScaleAlarmEvent with OtherAlarm
        /// and 0, 10 as the second and third arguments, and their codes are in the A300 range.
        /// </summary>
        public bool MixerRubberFeedingGateAbnormal
        {
            get
            {
                return _MixerRubberFeedingGateAbnormal;
            }
            set
            {
                if (_MixerRubberFeedingGateAbnormal != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("MixerRubberFeedingGateAbnormal"))
                        {
                            ImportantAlarm.Add("MixerRubberFeedingGateAbnormal", "A300");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("MixerRubberFeedingGateAbnormal"))
                        {
                            ImportantAlarm.Remove("MixerRubberFeedingGateAbnormal");
                        }
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        // The third argument is 10 for mixer flags, against 0 for the Rubber flags
                        // and 100 for the fan flags further down.
                        ScaleAlarmEvent(AlarmEnum.OtherAlarm, 0, 10, value, "A300", null);
                    }
                    _MixerRubberFeedingGateAbnormal = value;
                }
            }
        }

        /// <summary>
        /// Code A301. It has the same edge-only add/remove, AlarmChange and 0, 10 event sequence as
        /// the feeding-gate flag.
        /// </summary>
        public bool MixerTopRamAbnormal
        {
            get
            {
                return _MixerTopRamAbnormal;
            }
            set
            {
                if (_MixerTopRamAbnormal != value)
                {
                   
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("MixerTopRamAbnormal"))
                        {
                            ImportantAlarm.Add("MixerTopRamAbnormal", "A301");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("MixerTopRamAbnormal"))
                        {
                            ImportantAlarm.Remove("MixerTopRamAbnormal");
                        }
                    }
                    // As in the other setters, the event fires before the field is written, so
                    // handlers reading MixerTopRamAbnormal see the old value.
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        ScaleAlarmEvent(AlarmEnum.OtherAlarm, 0, 10, value, "A301", null);
                    }
                    _MixerTopRamAbnormal = value;
                }
            }
        }

        /// <summary>
        /// Code A302. This discharge-gate flag has its own key, separate from the bolt flag below.
        /// </summary>
        public bool MixerDischargeGateAbnormal
        {

            get
            {
                return _MixerDischargeGateAbnormal;
            }
            set
            {
                if (_MixerDischargeGateAbnormal != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("MixerDischargeGateAbnormal"))
                        {
                            ImportantAlarm.Add("MixerDischargeGateAbnormal", "A302");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("MixerDischargeGateAbnormal"))
                        {
                            ImportantAlarm.Remove("MixerDischargeGateAbnormal");
                        }
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        ScaleAlarmEvent(AlarmEnum.OtherAlarm, 0, 10, value, "A302", null);
                    }
                    _MixerDischargeGateAbnormal = value;
                }
            }
        }

        /// <summary>
        /// Code A303. Because the key differs from MixerDischargeGateAbnormal, a gate fault and a
        /// bolt fault are listed as two entries and cleared independently.
        /// </summary>
        public bool MixerDischargeGateBoltAbnormal
        {
            get
            {
                return _MixerDischargeGateBoltAbnormal;
            }
            set
            {
                if (_MixerDischargeGateBoltAbnormal != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("MixerDischargeGateBoltAbnormal"))
                        {
                            ImportantAlarm.Add("MixerDischargeGateBoltAbnormal", "A303");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("MixerDischargeGateBoltAbnormal"))
                        {
                            ImportantAlarm.Remove("MixerDischargeGateBoltAbnormal");
                        }
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        ScaleAlarmEvent(AlarmEnum.OtherAlarm, 0, 10, value, "A303", null);
                    }
                    _MixerDischargeGateBoltAbnormal = value;
                }
            }
        }

        /// <summary>
        /// Code A304. The setter reacts only to a change, so a temperature signal that stays true
        /// produces one entry and one event, not one per write.
        /// </summary>
        public bool MixerTemperatureTooHigh
        {
            get
            {
                return _MixerTemperatureTooHigh;
            }
            set
            {
                if (_MixerTemperatureTooHigh != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("MixerTemperatureTooHigh"))
                        {
                            ImportantAlarm.Add("MixerTemperatureTooHigh", "A304");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("MixerTemperatureTooHigh"))
                        {
                            ImportantAlarm.Remove("MixerTemperatureTooHigh");
                        }
                    }
                    // Example: true, true, false in a row gives one Add, two AlarmChange calls and
                    // two events (true, then false). The second true does nothing.
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        ScaleAlarmEvent(AlarmEnum.OtherAlarm, 0, 10, value, "A304", null);
                    }
                    _MixerTemperatureTooHigh = value;
                }
            }
        }

        /// <summary>
        /// Code A305. It has the same mixer event arguments, OtherAlarm with 0 and 10.
        /// </summary>
        public bool MixerCurrentTooHigh
        {
            get
            {
                return _MixerCurrentTooHigh;
            }
            set
            {
                if (_MixerCurrentTooHigh != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("MixerCurrentTooHigh"))
                        {
                            ImportantAlarm.Add("MixerCurrentTooHigh", "A305");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("MixerCurrentTooHigh"))
                        {
                            ImportantAlarm.Remove("MixerCurrentTooHigh");
                        }
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        ScaleAlarmEvent(AlarmEnum.OtherAlarm, 0, 10, value, "A305", null);
                    }
                    _MixerCurrentTooHigh = value;
                }
            }
        }

        /// <summary>
        /// Code A306. This key is distinct from MixerHighCommunicationAbnormal (A309), so both
        /// communication flags can be active at once.
        /// </summary>
        public bool MixerCommunicationAbnormal
        {
            get
            {
                return _MixerCommunicationAbnormal;
            }
            set
            {
                if (_MixerCommunicationAbnormal != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("MixerCommunicationAbnormal"))
                        {
                            ImportantAlarm.Add("MixerCommunicationAbnormal", "A306");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("MixerCommunicationAbnormal"))
                        {
                            ImportantAlarm.Remove("MixerCommunicationAbnormal");
                        }
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        ScaleAlarmEvent(AlarmEnum.OtherAlarm, 0, 10, value, "A306", null);
                    }
                    _MixerCommunicationAbnormal = value;
                }
            }
        }

        /// <summary>
        /// Code A307. It has the same sequence as the other mixer flags: table, AlarmChange, event,
        /// field.
        /// </summary>
        public bool MixerPowerTooHigh
        {
            get
            {
                return _MixerPowerTooHigh;
            }
            set
            {
                if (_MixerPowerTooHigh != value)
                {
                   
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("MixerPowerTooHigh"))
                        {
                            ImportantAlarm.Add("MixerPowerTooHigh", "A307");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("MixerPowerTooHigh"))
                        {
                            ImportantAlarm.Remove("MixerPowerTooHigh");
                        }
                    }
                    // Runs for both directions of the change. Only the edge check above keeps it
                    // from running when the value is unchanged.
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        ScaleAlarmEvent(AlarmEnum.OtherAlarm, 0, 10, value, "A307", null);
                    }
                    _MixerPowerTooHigh = value;
                }
               
            }

        }

        /// <summary>
        /// Code A308. The key has no Mixer prefix, but the flag uses the same 0, 10 event arguments
        /// as the mixer flags around it.
        /// </summary>
        public bool ConditionsNotSatisfied
        {

            get
            {
                return _ConditionsNotSatisfied;
            }
            set
            {
                if (_ConditionsNotSatisfied != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("ConditionsNotSatisfied"))
                        {
                            ImportantAlarm.Add("ConditionsNotSatisfied", "A308");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("ConditionsNotSatisfied"))
                        {
                            ImportantAlarm.Remove("ConditionsNotSatisfied");
                        }
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        // The stored code and the event code are both A308, kept as literals in
                        // two places.
                        ScaleAlarmEvent(AlarmEnum.OtherAlarm, 0, 10, value, "A308", null);
                    }
                    _ConditionsNotSatisfied = value;
                }
            }
           
        }



        /// <summary>
        /// Code A309. It is tracked under its own key and is independent of
        /// MixerCommunicationAbnormal.
        /// </summary>
        public bool MixerHighCommunicationAbnormal
        {
            get
            {
                return _MixerHighCommunicationAbnormal;
            }
            set
            {
                if (_MixerHighCommunicationAbnormal != value)
                {
                   
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("MixerHighCommunicationAbnormal"))
                        {
                            ImportantAlarm.Add("MixerHighCommunicationAbnormal", "A309");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("MixerHighCommunicationAbnormal"))
                        {
                            ImportantAlarm.Remove("MixerHighCommunicationAbnormal");
                        }
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        ScaleAlarmEvent(AlarmEnum.OtherAlarm, 0, 10, value, "A309", null);
                    }
                    _MixerHighCommunicationAbnormal = value;
                }
            }
        }

        /// <summary>
        /// Code A315. The codes of this and the next few flags are not in declaration order (A315,
        /// A312, A311, A313, A314, A310). Each one is simply the literal paired with its own key.
        /// </summary>
        public bool MixerHostMotorStop
        {
            get
            {
                return _MixerHostMotorStop;
            }
            set
            {
                if (_MixerHostMotorStop != value)
                {
                   
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("MixerHostMotorStop"))
                        {
                            ImportantAlarm.Add("MixerHostMotorStop", "A315");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("MixerHostMotorStop"))
                        {
                            ImportantAlarm.Remove("MixerHostMotorStop");
                        }
                    }
                    // The table is already updated when AlarmChange runs, so it sees this stop
                    // entry added or removed.
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        ScaleAlarmEvent(AlarmEnum.OtherAlarm, 0, 10, value, "A315", null);
                    }
                    _MixerHostMotorStop = value;
                }
            }
        }

        /// <summary>
        /// Code A312. It has the same edge-only behaviour and the same OtherAlarm, 0, 10 event.
        /// </summary>
        public bool MixerTopRamUpNoEnough
        {
            get
            {
                return _MixerTopRamUpNoEnough;
            }
            set
            {
                if (_MixerTopRamUpNoEnough != value)
                {
                   
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("MixerTopRamUpNoEnough"))
                        {
                            ImportantAlarm.Add("MixerTopRamUpNoEnough", "A312");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("MixerTopRamUpNoEnough"))
                        {
                            ImportantAlarm.Remove("MixerTopRamUpNoEnough");
                        }
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        ScaleAlarmEvent(AlarmEnum.OtherAlarm, 0, 10, value, "A312", null);
                    }
                    _MixerTopRamUpNoEnough = value;
                }
            }
        }

        /// <summary>
        /// Code A311. Clearing it removes only "MixerFeedingDoorNoOpenEnough" and leaves any other
        /// mixer entries in place.
        /// </summary>
        public bool MixerFeedingDoorNoOpenEnough
        {

            get
            {
                return _MixerFeedingDoorNoOpenEnough;
            }
            set
            {
                if (_MixerFeedingDoorNoOpenEnough != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("MixerFeedingDoorNoOpenEnough"))
                        {
                            ImportantAlarm.Add("MixerFeedingDoorNoOpenEnough", "A311");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("MixerFeedingDoorNoOpenEnough"))
                        {
                            ImportantAlarm.Remove("MixerFeedingDoorNoOpenEnough");
                        }
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        ScaleAlarmEvent(AlarmEnum.OtherAlarm, 0, 10, value, "A311", null);
                    }
                    _MixerFeedingDoorNoOpenEnough = value;
                }
            }
           
        }

        /// <summary>
        /// Code A313. The key keeps the capital P of the property name and must be spelled
        /// identically in all three table calls.
        /// </summary>
        public bool MixerDischargeDoorNoOPenEnough
        {
            get
            {
                return _MixerDischargeDoorNoOPenEnough;
            }
            set
            {
                if (_MixerDischargeDoorNoOPenEnough != value)
                {
                   
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("MixerDischargeDoorNoOPenEnough"))
                        {
                            ImportantAlarm.Add("MixerDischargeDoorNoOPenEnough", "A313");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("MixerDischargeDoorNoOPenEnough"))
                        {
                            ImportantAlarm.Remove("MixerDischargeDoorNoOPenEnough");
                        }
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        ScaleAlarmEvent(AlarmEnum.OtherAlarm, 0, 10, value, "A313", null);
                    }
                    _MixerDischargeDoorNoOPenEnough = value;
                }
            }
        }


        /// <summary>
        /// Code A314. It follows the same sequence: table, AlarmChange, event with 0, 10, then
        /// field.
        /// </summary>
        public bool MixerAdvanceNotPlace
        {
            get
            {
                return _MixerAdvanceNotPlace;
            }
            set
            {
                if (_MixerAdvanceNotPlace != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("MixerAdvanceNotPlace"))
                        {
                            ImportantAlarm.Add("MixerAdvanceNotPlace", "A314");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("MixerAdvanceNotPlace"))
                        {
                            ImportantAlarm.Remove("MixerAdvanceNotPlace");
                        }
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        ScaleAlarmEvent(AlarmEnum.OtherAlarm, 0, 10, value, "A314", null);
                    }
                    _MixerAdvanceNotPlace = value;
                }
            }
        }        
       



        /// <summary>
        /// Code A310. A true value here is recorded in ImportantAlarm and reported by
        /// ScaleAlarmEvent exactly like the fault flags above.
        /// </summary>
        public bool MixerControlMode
        {
            get
            {
                return _MixerControlMode;
            }
            set
            {
                if (_MixerControlMode != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("MixerControlMode"))
                        {
                            ImportantAlarm.Add("MixerControlMode", "A310");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("MixerControlMode"))
                        {
                            ImportantAlarm.Remove("MixerControlMode");
                        }
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        // The last of the mixer-group raises, with OtherAlarm, 0, 10, the new
                        // value and A310.
                        ScaleAlarmEvent(AlarmEnum.OtherAlarm, 0, 10, value, "A310", null);
                    }
                    _MixerControlMode = value;
                }
            }
            
        }

        /// <summary>
        /// Integer state with no table entry and no AlarmChange. Any change of value raises
        /// ScaleStateEvent with AlarmEnum.None, AlarmMessageEnum.OPCConnectionState, 0, 100, the
        /// new integer and the code "000". Example: 0 to 1 raises with 1, 1 to 2 raises again with
        /// 2, and writing 2 again raises nothing.
        /// </summary>
        public int OPCConnectionState
        {
            get
            {
                return _OPCConnectionState;
                
            }
            set
            {
                if (_OPCConnectionState != value)
                {
                    if (ScaleStateEvent != null)
                    {
                        // Raised before the field is written, so a handler reading
                        // OPCConnectionState during the call still gets the previous state. The
                        // new state arrives only as the argument.
                        ScaleStateEvent(AlarmEnum.None, AlarmMessageEnum.OPCConnectionState, 0, 100, value, "000", null);
                    }
                    _OPCConnectionState = value;
                }
            }
        }
        /// <summary>
        /// Code A400. The fan flags use OtherAlarm with 0, 100 as the second and third arguments,
        /// unlike the 0, 10 of the mixer flags.
        /// </summary>
        public bool TheMainFanMotorOverload_01
        {
            get { return _TheMainFanMotorOverload_01; }
            set
            {
                if (_TheMainFanMotorOverload_01 != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("TheMainFanMotorOverload_01"))
                        {
                            ImportantAlarm.Add("TheMainFanMotorOverload_01", "A400");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("TheMainFanMotorOverload_01"))
                        {
                            ImportantAlarm.Remove("TheMainFanMotorOverload_01");
                        }
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        // Example: true raises ScaleAlarmEvent(OtherAlarm, 0, 100, true, "A400",
                        // null) after the key has been added and AlarmChange has run.
                        ScaleAlarmEvent(AlarmEnum.OtherAlarm, 0, 100, value, "A400", null);
                    }
                    _TheMainFanMotorOverload_01 = value;
                }
            }
        }
        /// <summary>
        /// Code A401. It has its own key, so the second main fan can alarm alongside the first.
        /// </summary>
        public bool TheMainFanMotorOverload_02
        {
            get { return _TheMainFanMotorOverload_02; }
            set
            {
                if (_TheMainFanMotorOverload_02 != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("TheMainFanMotorOverload_02"))
                        {
                            ImportantAlarm.Add("TheMainFanMotorOverload_02", "A401");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("TheMainFanMotorOverload_02"))
                        {
                            ImportantAlarm.Remove("TheMainFanMotorOverload_02");
                        }
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        ScaleAlarmEvent(AlarmEnum.OtherAlarm, 0, 100, value, "A401", null);
                    }
                    _TheMainFanMotorOverload_02 = value;
                }
            }
        }
        /// <summary>
        /// Code A402. Same edge-only behaviour and 0, 100 event arguments as the other main fan
        /// flags.
        /// </summary>
        public bool TheMainFanMotorOverload_03
        {
            get
            {
                return _TheMainFanMotorOverload_03;
            }
            set
            {
                if (_TheMainFanMotorOverload_03 != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("TheMainFanMotorOverload_03"))
                        {
                            ImportantAlarm.Add("TheMainFanMotorOverload_03", "A402");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("TheMainFanMotorOverload_03"))
                        {
                            ImportantAlarm.Remove("TheMainFanMotorOverload_03");
                        }
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        ScaleAlarmEvent(AlarmEnum.OtherAlarm, 0, 100, value, "A402", null);
                    }
                    _TheMainFanMotorOverload_03 = value;
                }
            }
        }

        /// <summary>
        /// Code A403. The deputy fan flags repeat the main fan pattern with codes A403 to A405.
        /// </summary>
        public bool TheDeputyFanMotorOverload_01
        {
            get { return _TheDeputyFanMotorOverload_01; }
            set
            {
                if (_TheDeputyFanMotorOverload_01 != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("TheDeputyFanMotorOverload_01"))
                        {
                            ImportantAlarm.Add("TheDeputyFanMotorOverload_01", "A403");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("TheDeputyFanMotorOverload_01"))
                        {
                            ImportantAlarm.Remove("TheDeputyFanMotorOverload_01");
                        }
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        ScaleAlarmEvent(AlarmEnum.OtherAlarm, 0, 100, value, "A403", null);
                    }
                    _TheDeputyFanMotorOverload_01 = value;
                }
            }
        }
        /// <summary>
        /// Code A404. The entry is added on true and removed on false, and nothing happens on a
        /// repeated value.
        /// </summary>
        public bool TheDeputyFanMotorOverload_02
        {
            get { return _TheDeputyFanMotorOverload_02; }
            set
            {
                if (_TheDeputyFanMotorOverload_02 != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("TheDeputyFanMotorOverload_02"))
                        {
                            ImportantAlarm.Add("TheDeputyFanMotorOverload_02", "A404");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("TheDeputyFanMotorOverload_02"))
                        {
                            ImportantAlarm.Remove("TheDeputyFanMotorOverload_02");
                        }
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        ScaleAlarmEvent(AlarmEnum.OtherAlarm, 0, 100, value, "A404", null);
                    }
                    _TheDeputyFanMotorOverload_02 = value;
                }
            }
        }
        /// <summary>
        /// Code A405. It has the same sequence as the other fan flags: table, AlarmChange, event,
        /// field.
        /// </summary>
        public bool TheDeputyFanMotorOverload_03
        {
            get
            {
                return _TheDeputyFanMotorOverload_03;
            }
            set
            {
                if (_TheDeputyFanMotorOverload_03 != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("TheDeputyFanMotorOverload_03"))
                        {
                            ImportantAlarm.Add("TheDeputyFanMotorOverload_03", "A405");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("TheDeputyFanMotorOverload_03"))
                        {
                            ImportantAlarm.Remove("TheDeputyFanMotorOverload_03");
                        }
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        ScaleAlarmEvent(AlarmEnum.OtherAlarm, 0, 100, value, "A405", null);
                    }
                    _TheDeputyFanMotorOverload_03 = value;
                }
            }
        }

        /// <summary>
        /// Code A406. The pressure flag uses the same 0, 100 event arguments as the fan motor flags
        /// and is stored under its own key.
        /// </summary>
        public bool TheMainFanPressureOverload_01
        {
            get { return _TheMainFanPressureOverload_01; }
            set
            {
                if (_TheMainFanPressureOverload_01 != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("TheMainFanPressureOverload_01"))
                        {
                            ImportantAlarm.Add("TheMainFanPressureOverload_01", "A406");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("TheMainFanPressureOverload_01"))
                        {
                            ImportantAlarm.Remove("TheMainFanPressureOverload_01");
                        }
                    }
                    // As everywhere in this class, AlarmChange runs after the table changes and
                    // before the backing field is updated.
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        ScaleAlarmEvent(AlarmEnum.OtherAlarm, 0, 100, value, "A406", null);
                    }
                    _TheMainFanPressureOverload_01 = value;
                }
            }
        }
        #endregion
    }
}
