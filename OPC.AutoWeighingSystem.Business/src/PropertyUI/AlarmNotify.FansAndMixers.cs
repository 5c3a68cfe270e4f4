/*
 * Turns a set of boolean alarm and warning flags into entries in the shared ImportantAlarm
 * collection and into notifications. Each setter does work only when the incoming value differs
 * from its backing field. On a rise it adds an entry keyed by the property's own name, with an
 * alarm code as the value; on a fall it removes that entry. It then calls AlarmChange and, in all
 * but TimeLimitedFeatures and HWaitDischarge, raises ScaleAlarmEvent with an alarm kind, two
 * integers, the new state and the same code. The backing field is written last, so AlarmChange and
 * any event handler still read the previous state through the getter.
 */
using static OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum;
using System.Collections.Generic;
using System.ComponentModel;

namespace OPC.AutoWeighingSystem.Business.PropertyUI
{
    /// <summary>
    /// 报警\警告属性转换类
    /// </summary>
    public partial class AlarmNotify : INotifyPropertyChanged
    {
        #region 报警警告字段属性转化

        /// <summary>
        /// 主风机压力过高
        /// </summary>
        public bool TheMainFanPressureOverload_02
        {
            // Returns the stored flag. The setter updates it only at its very end, so a read made
            // from AlarmChange or a ScaleAlarmEvent handler during a change returns the value from
            // before that change.
            get { return _TheMainFanPressureOverload_02; }
            set
            {
                // Only a false-to-true or true-to-false edge passes this check. A caller that
                // writes the same bit on every poll adds nothing, calls nothing and raises no
                // event, so notifications come once per edge.
                if (_TheMainFanPressureOverload_02 != value)
                {
                    if (value)
                    {
                        // Guarded so that a key already present in ImportantAlarm, for instance
                        // from other code sharing the collection, is not added a second time. In
                        // that case the setter still goes on to call AlarmChange and raise the
                        // event.
                        if (!ImportantAlarm.ContainsKey("TheMainFanPressureOverload_02"))
                        {
                            // The key is the property name written as a string literal, so
                            // renaming the property does not change the key. The removal below
                            // uses the same literal, and both must be edited together to keep add
                            // and remove paired.
                            ImportantAlarm.Add("TheMainFanPressureOverload_02", "A407");
                        }
                    }
                    else
                    {
                        // Also guarded: if the entry has already been removed elsewhere, clearing
                        // the flag leaves ImportantAlarm unchanged and the setter carries on to
                        // the notifications.
                        if (ImportantAlarm.ContainsKey("TheMainFanPressureOverload_02"))
                        {
                            ImportantAlarm.Remove("TheMainFanPressureOverload_02");
                        }
                    }
                    // Called after ImportantAlarm has been updated, so it sees this flag's entry
                    // present on a rise and gone on a fall, while the backing field still holds
                    // the old state.
                    AlarmChange();
                    // Raised only when a handler is attached. Worked case: from false, setting
                    // true adds the A407 entry, calls AlarmChange, raises the event with true,
                    // then stores true. Setting true again does nothing. Setting false removes the
                    // entry, calls AlarmChange, raises the event with false and stores false. The
                    // 100 passed here is shared by every setter down to OPCServerShutDown; later
                    // flags pass 20 or 30.
                    if (ScaleAlarmEvent != null) { ScaleAlarmEvent(OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.AlarmEnum.OtherAlarm, 0, 100, value, "A407", null); };
                    // Written after the notifications. Moving it above AlarmChange would let that
                    // call and any handler read the new value through the getter instead of the
                    // old one.
                    this._TheMainFanPressureOverload_02 = value;
                }
            }
        }
        /// <summary>
        /// 主风机传动带断裂
        /// </summary>
        public bool TheMainFanPressureOverload_03
        {
            get { return _TheMainFanPressureOverload_03; }
            set
            {
                // Same edge rule: repeated writes of the current value return without touching
                // ImportantAlarm or raising anything.
                if (_TheMainFanPressureOverload_03 != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("TheMainFanPressureOverload_03"))
                        {
                            // Each property uses its own key. If two properties shared one, the
                            // second rise would be skipped by the presence check, and the first
                            // fall would remove the entry both depend on.
                            ImportantAlarm.Add("TheMainFanPressureOverload_03", "A408");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("TheMainFanPressureOverload_03"))
                        {
                            ImportantAlarm.Remove("TheMainFanPressureOverload_03");
                        }
                    }
                    AlarmChange();
                    // Same arguments as the previous setter apart from the code, which matches the
                    // value stored in ImportantAlarm just above.
                    if (ScaleAlarmEvent != null) { ScaleAlarmEvent(OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.AlarmEnum.OtherAlarm, 0, 100, value, "A408", null); };
                    this._TheMainFanPressureOverload_03 = value;
                }
            }
        }
        /// <summary>
        /// 副风机压力过高
        /// </summary>
        public bool TheDeputyFanPressureOverload_01
        {
            get { return _TheDeputyFanPressureOverload_01; }
            set
            {
                if (_TheDeputyFanPressureOverload_01 != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("TheDeputyFanPressureOverload_01"))
                        {
                            // The entry exists in ImportantAlarm exactly while this flag is true,
                            // provided no other code adds or removes the same key.
                            ImportantAlarm.Add("TheDeputyFanPressureOverload_01", "A409");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("TheDeputyFanPressureOverload_01"))
                        {
                            ImportantAlarm.Remove("TheDeputyFanPressureOverload_01");
                        }
                    }
                    // Reached on both edges, so AlarmChange is told of every insertion and removal
                    // this setter makes, not only new alarms.
                    AlarmChange();
                    if (ScaleAlarmEvent != null) { ScaleAlarmEvent(OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.AlarmEnum.OtherAlarm, 0, 100, value, "A409", null); };
                    this._TheDeputyFanPressureOverload_01 = value;
                }
            }
        }
        /// <summary>
        /// 副风机传送带过松
        /// </summary>
        public bool TheDeputyFanPressureOverload_02
        {
            get { return _TheDeputyFanPressureOverload_02; }
            set
            {
                // Returns at once for an unchanged value, so a flag that stays raised across many
                // writes produces a single event with true.
                if (_TheDeputyFanPressureOverload_02 != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("TheDeputyFanPressureOverload_02"))
                        {
                            ImportantAlarm.Add("TheDeputyFanPressureOverload_02", "A410");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("TheDeputyFanPressureOverload_02"))
                        {
                            // Removes by the same literal key the rising branch used. A mismatch
                            // between the two strings would leave a stale entry after the flag
                            // clears.
                            ImportantAlarm.Remove("TheDeputyFanPressureOverload_02");
                        }
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null) { ScaleAlarmEvent(OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.AlarmEnum.OtherAlarm, 0, 100, value, "A410", null); };
                    this._TheDeputyFanPressureOverload_02 = value;
                }
            }
        }
        /// <summary>
        /// 副风通电后无反馈
        /// </summary>
        public bool TheDeputyFanPressureOverload_03
        {
            get { return _TheDeputyFanPressureOverload_03; }
            set
            {
                if (_TheDeputyFanPressureOverload_03 != value)
                {
                    // The outer check has already excluded an unchanged value, so this branch runs
                    // only for a false-to-true change and the else branch only for true-to-false.
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("TheDeputyFanPressureOverload_03"))
                        {
                            ImportantAlarm.Add("TheDeputyFanPressureOverload_03", "A411");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("TheDeputyFanPressureOverload_03"))
                        {
                            ImportantAlarm.Remove("TheDeputyFanPressureOverload_03");
                        }
                    }
                    AlarmChange();
                    // The new state goes out as the fourth argument, letting a handler tell a
                    // raised alarm (true) from a cleared one (false) under the same code.
                    if (ScaleAlarmEvent != null) { ScaleAlarmEvent(OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.AlarmEnum.OtherAlarm, 0, 100, value, "A411", null); };
                    this._TheDeputyFanPressureOverload_03 = value;
                }
            }
        }
        /// <summary>
        /// 主涡杆电机过载
        /// </summary>
        public bool TheMainSpiralMotorOverload
        {
            get { return _TheMainSpiralMotorOverload; }
            set
            {
                if (_TheMainSpiralMotorOverload != value)
                {
                    // A true write here is always a rise from false, since equal values were
                    // filtered out one step earlier.
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("TheMainSpiralMotorOverload"))
                        {
                            ImportantAlarm.Add("TheMainSpiralMotorOverload", "A412");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("TheMainSpiralMotorOverload"))
                        {
                            ImportantAlarm.Remove("TheMainSpiralMotorOverload");
                        }
                    }
                    AlarmChange();
                    // Kind OtherAlarm with 0 and 100, like the setters above; only the code
                    // differs between them.
                    if (ScaleAlarmEvent != null) { ScaleAlarmEvent(OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.AlarmEnum.OtherAlarm, 0, 100, value, "A412", null); };
                    this._TheMainSpiralMotorOverload = value;
                }
            }
        }
        /// <summary>
        /// 主搅拌电机过载
        /// </summary>
        public bool TheMainStirMotorOverload
        {
            get { return _TheMainStirMotorOverload; }
            set
            {
                if (_TheMainStirMotorOverload != value)
                {
                    if (value)
                    {
                        // The entry's value is the code string, so ImportantAlarm maps each active
                        // flag name to its alarm code.
                        if (!ImportantAlarm.ContainsKey("TheMainStirMotorOverload"))
                        {
                            ImportantAlarm.Add("TheMainStirMotorOverload", "A413");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("TheMainStirMotorOverload"))
                        {
                            ImportantAlarm.Remove("TheMainStirMotorOverload");
                        }
                    }
                    // ImportantAlarm is already up to date when this runs. A count or scan of it
                    // inside AlarmChange therefore includes this flag after a rise and excludes it
                    // after a fall.
                    AlarmChange();
                    if (ScaleAlarmEvent != null) { ScaleAlarmEvent(OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.AlarmEnum.OtherAlarm, 0, 100, value, "A413", null); };
                    this._TheMainStirMotorOverload = value;
                }
            }
        }
        /// <summary>
        /// 副涡杆电机过载
        /// </summary>
        public bool TheDeputySpiralMotorOverload
        {
            get { return _TheDeputySpiralMotorOverload; }
            set
            {
                if (_TheDeputySpiralMotorOverload != value)
                {
                    if (value)
                    {
                        // Skipped when the key is present, so the entry keeps whatever value it
                        // already had rather than being overwritten with this code.
                        if (!ImportantAlarm.ContainsKey("TheDeputySpiralMotorOverload"))
                        {
                            ImportantAlarm.Add("TheDeputySpiralMotorOverload", "A414");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("TheDeputySpiralMotorOverload"))
                        {
                            ImportantAlarm.Remove("TheDeputySpiralMotorOverload");
                        }
                    }
                    AlarmChange();
                    // No event is raised when ScaleAlarmEvent has no handlers, but the
                    // ImportantAlarm change and the AlarmChange call above have already happened
                    // either way.
                    if (ScaleAlarmEvent != null) { ScaleAlarmEvent(OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.AlarmEnum.OtherAlarm, 0, 100, value, "A414", null); };
                    this._TheDeputySpiralMotorOverload = value;
                }
            }
        }
        /// <summary>
        /// 副搅拌电机过载
        /// </summary>
        public bool TheDeputyStirMotorOverload
        {
            get { return _TheDeputyStirMotorOverload; }
            set
            {
                if (_TheDeputyStirMotorOverload != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("TheDeputyStirMotorOverload"))
                        {
                            // Paired with the removal in the else branch. Between a rise and a
                            // fall the entry stays, whatever other flags do.
                            ImportantAlarm.Add("TheDeputyStirMotorOverload", "A415");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("TheDeputyStirMotorOverload"))
                        {
                            ImportantAlarm.Remove("TheDeputyStirMotorOverload");
                        }
                    }
                    AlarmChange();
                    // As in the other setters, the state is forwarded before it is stored. A
                    // handler comparing the argument with the getter therefore sees the two
                    // differ.
                    if (ScaleAlarmEvent != null) { ScaleAlarmEvent(OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.AlarmEnum.OtherAlarm, 0, 100, value, "A415", null); };
                    this._TheDeputyStirMotorOverload = value;
                }
            }
        }
        /// <summary>
        /// 主变频器故障
        /// </summary>
        public bool TheMainInverterOverload
        {
            get { return _TheMainInverterOverload; }
            set
            {
                // An unchanged write stops here, before any side effect, so setting this flag to
                // its current value is silent.
                if (_TheMainInverterOverload != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("TheMainInverterOverload"))
                        {
                            ImportantAlarm.Add("TheMainInverterOverload", "A416");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("TheMainInverterOverload"))
                        {
                            ImportantAlarm.Remove("TheMainInverterOverload");
                        }
                    }
                    AlarmChange();
                    // The event carries the same code the collection holds, so a handler can match
                    // it against the ImportantAlarm entry for this flag.
                    if (ScaleAlarmEvent != null) { ScaleAlarmEvent(OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.AlarmEnum.OtherAlarm, 0, 100, value, "A416", null); };
                    this._TheMainInverterOverload = value;
                }
            }
        }
        /// <summary>
        /// 副变频器故障
        /// </summary>
        public bool TheDeputyInverterOverload
        {
            get { return _TheDeputyInverterOverload; }
            set
            {
                if (_TheDeputyInverterOverload != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("TheDeputyInverterOverload"))
                        {
                            // Adds on a rise. If the key is already present, the collection is
                            // left as is and processing continues to AlarmChange.
                            ImportantAlarm.Add("TheDeputyInverterOverload", "A417");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("TheDeputyInverterOverload"))
                        {
                            ImportantAlarm.Remove("TheDeputyInverterOverload");
                        }
                    }
                    AlarmChange();
                    // Same call shape as the other OtherAlarm setters with 0 and 100; only the
                    // code and the state change.
                    if (ScaleAlarmEvent != null) { ScaleAlarmEvent(OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.AlarmEnum.OtherAlarm, 0, 100, value, "A417", null); };
                    this._TheDeputyInverterOverload = value;
                }
            }
        }
        /// <summary>
        /// 吸料系统异常
        /// </summary>
        public bool AbsorptionSystemAbnormal
        {
            get { return _AbsorptionSystemAbnormal; }
            set
            {
                if (_AbsorptionSystemAbnormal != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("AbsorptionSystemAbnormal"))
                        {
                            // Same rising-edge insertion as above. With several flags true at
                            // once, ImportantAlarm holds one entry per flag, each under its own
                            // name.
                            ImportantAlarm.Add("AbsorptionSystemAbnormal", "A418");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("AbsorptionSystemAbnormal"))
                        {
                            ImportantAlarm.Remove("AbsorptionSystemAbnormal");
                        }
                    }
                    AlarmChange();
                    // Raised after AlarmChange, so handlers run once the collection update and
                    // that call have both finished.
                    if (ScaleAlarmEvent != null) { ScaleAlarmEvent(OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.AlarmEnum.OtherAlarm, 0, 100, value, "A418", null); };
                    this._AbsorptionSystemAbnormal = value;
                }
            }
        }
        /// <summary>
        /// 变频器与上位通讯异常
        /// </summary>
        public bool Host_FrequencyConverterCommunicationAbnormal
        {
            get { return _Host_FrequencyConverterCommunicationAbnormal; }
            set
            {
                if (_Host_FrequencyConverterCommunicationAbnormal != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("Host_FrequencyConverterCommunicationAbnormal"))
                        {
                            // The code here jumps to A484. Codes are only stored and forwarded, so
                            // no setter depends on them being consecutive.
                            ImportantAlarm.Add("Host_FrequencyConverterCommunicationAbnormal", "A484");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("Host_FrequencyConverterCommunicationAbnormal"))
                        {
                            ImportantAlarm.Remove("Host_FrequencyConverterCommunicationAbnormal");
                        }
                    }
                    AlarmChange();
                    // Uses the same OtherAlarm kind and the 0, 100 pair as the setters above, with
                    // this flag's code.
                    if (ScaleAlarmEvent != null) { ScaleAlarmEvent(OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.AlarmEnum.OtherAlarm, 0, 100, value, "A484", null); };
                    this._Host_FrequencyConverterCommunicationAbnormal = value;
                }
            }
        }
        /// <summary>
        /// 变频器与副上位通讯异常
        /// </summary>
        public bool Deputy_FrequencyConverterCommunicationAbnormal
        {
            get { return _Deputy_FrequencyConverterCommunicationAbnormal; }
            set
            {
                if (_Deputy_FrequencyConverterCommunicationAbnormal != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("Deputy_FrequencyConverterCommunicationAbnormal"))
                        {
                            // Kept apart from Host_FrequencyConverterCommunicationAbnormal by its
                            // own key and code, so either can be active without affecting the
                            // other.
                            ImportantAlarm.Add("Deputy_FrequencyConverterCommunicationAbnormal", "A485");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("Deputy_FrequencyConverterCommunicationAbnormal"))
                        {
                            ImportantAlarm.Remove("Deputy_FrequencyConverterCommunicationAbnormal");
                        }
                    }
                    AlarmChange();
                    // Raised on both edges, with true when the flag rises and false when it
                    // clears.
                    if (ScaleAlarmEvent != null) { ScaleAlarmEvent(OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.AlarmEnum.OtherAlarm, 0, 100, value, "A485", null); };
                    this._Deputy_FrequencyConverterCommunicationAbnormal = value;
                }
            }
        }
        /// <summary>
        /// 加料电机过载
        /// </summary>
        public bool FeedingMotorOverload
        {
            get { return _FeedingMotorOverload; }
            set
            {
                if (_FeedingMotorOverload != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("FeedingMotorOverload"))
                        {
                            // Code A630 sits outside the A4xx run used above. As elsewhere, it is
                            // stored exactly as given.
                            ImportantAlarm.Add("FeedingMotorOverload", "A630");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("FeedingMotorOverload"))
                        {
                            ImportantAlarm.Remove("FeedingMotorOverload");
                        }
                    }
                    AlarmChange();
                    // The state argument is value, not the field, because the field still holds
                    // the old state at this point.
                    if (ScaleAlarmEvent != null) { ScaleAlarmEvent(OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.AlarmEnum.OtherAlarm, 0, 100, value, "A630", null); };
                    this._FeedingMotorOverload = value;
                }
            }
        }
        /// <summary>
        /// 电箱通讯异常
        /// </summary>
        public bool ElectricBoxCommunicationError
        {
            get { return _ElectricBoxCommunicationError; }
            set
            {
                if (_ElectricBoxCommunicationError != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("ElectricBoxCommunicationError"))
                        {
                            // Like the others, the key comes from the property name and the value
                            // from the code, so ImportantAlarm can be read for both.
                            ImportantAlarm.Add("ElectricBoxCommunicationError", "A613");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("ElectricBoxCommunicationError"))
                        {
                            ImportantAlarm.Remove("ElectricBoxCommunicationError");
                        }
                    }
                    AlarmChange();
                    // Last of the setters here that pass OtherAlarm with 0 and 100; the next one
                    // changes the kind.
                    if (ScaleAlarmEvent != null) { ScaleAlarmEvent(OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.AlarmEnum.OtherAlarm, 0, 100, value, "A613", null); };
                    this._ElectricBoxCommunicationError = value;
                }
            }
        }
        /// <summary>
        /// OPC服务器已停止
        /// </summary>
        public bool OPCServerShutDown
        {
            get { return _OPCServerShutDown; }
            set
            {
                if (_OPCServerShutDown != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("OPCServerShutDown"))
                        {
                            // This entry's code starts with W rather than A, yet it goes into the
                            // same ImportantAlarm collection as the alarm codes.
                            ImportantAlarm.Add("OPCServerShutDown", "W0752");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("OPCServerShutDown"))
                        {
                            ImportantAlarm.Remove("OPCServerShutDown");
                        }
                    }
                    AlarmChange();
                    // Unlike the setters above, the kind passed is MeasuringSurplus instead of
                    // OtherAlarm, with the W0752 code; the integers stay 0 and 100.
                    if (ScaleAlarmEvent != null) { ScaleAlarmEvent(OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.AlarmEnum.MeasuringSurplus, 0, 100, value, "W0752", null); };
                    this._OPCServerShutDown = value;
                }
            }
        }
        /// <summary>
        /// 时限功能已关闭
        /// </summary>
        public bool TimeLimitedFeatures
        {
            get { return _TimeLimitedFeatures; }
            set
            {
                if (_TimeLimitedFeatures != value)
                {
                        // Same add-or-remove step as the other setters; the extra indentation does
                        // not change the logic.
                        if (value)
                        {
                            if (!ImportantAlarm.ContainsKey("TimeLimitedFeatures"))
                            {
                                ImportantAlarm.Add("TimeLimitedFeatures", "A500");
                            }
                        }
                        else
                        {
                            if (ImportantAlarm.ContainsKey("TimeLimitedFeatures"))
                            {
                                ImportantAlarm.Remove("TimeLimitedFeatures");
                            }
                        }
                    // This setter raises no ScaleAlarmEvent. A change here reaches other code only
                    // through ImportantAlarm, AlarmChange and the getter.
                    AlarmChange();
                    // Stored after AlarmChange, as in the other setters, so that call still sees
                    // the previous value through the getter.
                    this._TimeLimitedFeatures = value;
                }
            }
        }
        /// <summary>
        /// 主机放料门超时未到位
        /// </summary>
        public bool HMixerFeedingDoorAbnormal
        {
            get { return _HMixerFeedingDoorAbnormal; }
            set
            {
                if (_HMixerFeedingDoorAbnormal != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("HMixerFeedingDoorAbnormal"))
                        {
                            // From here on, the setters pass 20 or 30 instead of 100 as the third
                            // event argument. Names beginning with H or High, and
                            // ScaleCommunicationAbnormal, pass 20; those beginning with L or Low
                            // pass 30.
                            ImportantAlarm.Add("HMixerFeedingDoorAbnormal", "A486");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("HMixerFeedingDoorAbnormal"))
                        {
                            ImportantAlarm.Remove("HMixerFeedingDoorAbnormal");
                        }
                    }
                    AlarmChange();
                    // Third argument 20, matching the other H-prefixed setters below; the rest of
                    // the call matches the earlier OtherAlarm setters.
                    if (ScaleAlarmEvent != null) { ScaleAlarmEvent(OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.AlarmEnum.OtherAlarm, 0, 20, value, "A486", null); };
                    this._HMixerFeedingDoorAbnormal = value;
                }
            }
        }
        /// <summary>
        /// 主机卸料门超时未到位
        /// </summary>
        public bool HDischargeDoorAbnormal
        {
            get { return _HDischargeDoorAbnormal; }
            set
            {
                if (_HDischargeDoorAbnormal != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("HDischargeDoorAbnormal"))
                        {
                            // Uses a separate key from HMixerFeedingDoorAbnormal, so the two
                            // entries can be present at the same time.
                            ImportantAlarm.Add("HDischargeDoorAbnormal", "A487");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("HDischargeDoorAbnormal"))
                        {
                            ImportantAlarm.Remove("HDischargeDoorAbnormal");
                        }
                    }
                    AlarmChange();
                    // 20 again, as for the preceding H-prefixed flag.
                    if (ScaleAlarmEvent != null) { ScaleAlarmEvent(OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.AlarmEnum.OtherAlarm, 0, 20, value, "A487", null); };
                    this._HDischargeDoorAbnormal = value;
                }
            }
        }
        /// <summary>
        /// 副机卸料门超时未到位
        /// </summary>
        public bool LDischargeDoorAbnormal
        {
            get { return _LDischargeDoorAbnormal; }
            set
            {
                if (_LDischargeDoorAbnormal != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("LDischargeDoorAbnormal"))
                        {
                            // The L-prefixed counterpart keeps its own key and code, independent
                            // of HDischargeDoorAbnormal.
                            ImportantAlarm.Add("LDischargeDoorAbnormal", "A488");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("LDischargeDoorAbnormal"))
                        {
                            ImportantAlarm.Remove("LDischargeDoorAbnormal");
                        }
                    }
                    AlarmChange();
                    // Third argument 30, the value used by every L- or Low-prefixed setter in this
                    // file, against 20 for the H-prefixed ones.
                    if (ScaleAlarmEvent != null) { ScaleAlarmEvent(OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.AlarmEnum.OtherAlarm, 0, 30, value, "A488", null); };
                    this._LDischargeDoorAbnormal = value;
                }
            }
        }
        /// <summary>
        /// 主机马达异常
        /// </summary>
        public bool HMotorAbnormal
        {
            get { return _HMotorAbnormal; }
            set
            {
                if (_HMotorAbnormal != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("HMotorAbnormal"))
                        {
                            // The entry is added only on the rise from false. While HMotorAbnormal
                            // stays true, further writes of true leave it alone.
                            ImportantAlarm.Add("HMotorAbnormal", "A489");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("HMotorAbnormal"))
                        {
                            ImportantAlarm.Remove("HMotorAbnormal");
                        }
                    }
                    AlarmChange();
                    // Same 0, 20 pair as the other H-prefixed setters.
                    if (ScaleAlarmEvent != null) { ScaleAlarmEvent(OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.AlarmEnum.OtherAlarm, 0, 20, value, "A489", null); };
                    this._HMotorAbnormal = value;
                }
            }
        }
        /// <summary>
        /// 副机马达异常
        /// </summary>
        public bool LMotorAbnormal
        {
            get { return _LMotorAbnormal; }
            set
            {
                if (_LMotorAbnormal != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("LMotorAbnormal"))
                        {
                            // Independent of HMotorAbnormal: each of the pair adds and removes
                            // only its own key.
                            ImportantAlarm.Add("LMotorAbnormal", "A490");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("LMotorAbnormal"))
                        {
                            ImportantAlarm.Remove("LMotorAbnormal");
                        }
                    }
                    AlarmChange();
                    // Passes 30, as the L-prefixed setters do; the state argument is the new
                    // value.
                    if (ScaleAlarmEvent != null) { ScaleAlarmEvent(OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.AlarmEnum.OtherAlarm, 0, 30, value, "A490", null); };
                    this._LMotorAbnormal = value;
                }
            }
        }
        /// <summary>
        /// 主机电流过高
        /// </summary>
        public bool HMixerCurrentTooHigh
        {
            get { return _HMixerCurrentTooHigh; }
            set
            {
                if (_HMixerCurrentTooHigh != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("HMixerCurrentTooHigh"))
                        {
                            // Removal on the later fall uses the same literal, which keeps this
                            // entry from outliving the flag.
                            ImportantAlarm.Add("HMixerCurrentTooHigh", "A491");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("HMixerCurrentTooHigh"))
                        {
                            ImportantAlarm.Remove("HMixerCurrentTooHigh");
                        }
                    }
                    AlarmChange();
                    // 20 for this H-prefixed flag. Handlers receive true on the rise and false on
                    // the clear.
                    if (ScaleAlarmEvent != null) { ScaleAlarmEvent(OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.AlarmEnum.OtherAlarm, 0, 20, value, "A491", null); };
                    this._HMixerCurrentTooHigh = value;
                }
            }
        }
        /// <summary>
        /// 副机电流过高
        /// </summary>
        public bool LMixerCurrentTooHigh
        {
            get { return _LMixerCurrentTooHigh; }
            set
            {
                if (_LMixerCurrentTooHigh != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("LMixerCurrentTooHigh"))
                        {
                            // Each flag owns one key, so the H and L current flags can be active
                            // together as two entries.
                            ImportantAlarm.Add("LMixerCurrentTooHigh", "A492");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("LMixerCurrentTooHigh"))
                        {
                            ImportantAlarm.Remove("LMixerCurrentTooHigh");
                        }
                    }
                    AlarmChange();
                    // 30, as for the other L-prefixed flags. The field below still holds the old
                    // state while this runs.
                    if (ScaleAlarmEvent != null) { ScaleAlarmEvent(OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.AlarmEnum.OtherAlarm, 0, 30, value, "A492", null); };

                    this._LMixerCurrentTooHigh = value;
                }
            }
        }
        /// <summary>
        /// 主机马达温度过高
        /// </summary>
        public bool HMixerTemperatureTooHigh
        {
            get { return _HMixerTemperatureTooHigh; }
            set
            {
                if (_HMixerTemperatureTooHigh != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("HMixerTemperatureTooHigh"))
                        {
                            // A rise always comes from false here, since the outer check has
                            // already filtered out equal writes.
                            ImportantAlarm.Add("HMixerTemperatureTooHigh", "A493");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("HMixerTemperatureTooHigh"))
                        {
                            ImportantAlarm.Remove("HMixerTemperatureTooHigh");
                        }
                    }
                    AlarmChange();
                    // Follows the H pattern of OtherAlarm with 0 and 20, raised only when handlers
                    // exist.
                    if (ScaleAlarmEvent != null) { ScaleAlarmEvent(OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.AlarmEnum.OtherAlarm, 0, 20, value, "A493", null); };
                    this._HMixerTemperatureTooHigh = value;
                }
            }
        }
        /// <summary>
        /// 副机马达温度过高
        /// </summary>
        public bool LMixerTemperatureTooHigh
        {
            get { return _LMixerTemperatureTooHigh; }
            set
            {
                if (_LMixerTemperatureTooHigh != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("LMixerTemperatureTooHigh"))
                        {
                            // If the key is already present, the code stored with it is left
                            // unchanged rather than replaced.
                            ImportantAlarm.Add("LMixerTemperatureTooHigh", "A494");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("LMixerTemperatureTooHigh"))
                        {
                            ImportantAlarm.Remove("LMixerTemperatureTooHigh");
                        }
                    }
                    AlarmChange();
                    // 30, like the other L-prefixed setters.
                    if (ScaleAlarmEvent != null) { ScaleAlarmEvent(OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.AlarmEnum.OtherAlarm, 0, 30, value, "A494", null); };
                    this._LMixerTemperatureTooHigh = value;
                }
            }
        }
        /// <summary>
        /// 高速电机检测条件不合格
        /// </summary>
        public bool HighConditionsNotSatisfied
        {
            get { return _HighConditionsNotSatisfied; }
            set
            {
                if (_HighConditionsNotSatisfied != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("HighConditionsNotSatisfied"))
                        {
                            // Keyed and coded separately from LowConditionsNotSatisfied, so either
                            // may be raised alone.
                            ImportantAlarm.Add("HighConditionsNotSatisfied", "A495");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("HighConditionsNotSatisfied"))
                        {
                            ImportantAlarm.Remove("HighConditionsNotSatisfied");
                        }
                    }
                    AlarmChange();
                    // Uses 20, grouping it with the H-prefixed setters.
                    if (ScaleAlarmEvent != null) { ScaleAlarmEvent(OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.AlarmEnum.OtherAlarm, 0, 20, value, "A495", null); };
                    this._HighConditionsNotSatisfied = value;
                }
            }
        }
        /// <summary>
        /// 低速电机检测条件不合格
        /// </summary>
        public bool LowConditionsNotSatisfied
        {
            get { return _LowConditionsNotSatisfied; }
            set
            {
                if (_LowConditionsNotSatisfied != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("LowConditionsNotSatisfied"))
                        {
                            // Code A499 is not next to the A495 of HighConditionsNotSatisfied.
                            // Codes are only stored and forwarded, so their order has no effect in
                            // these setters.
                            ImportantAlarm.Add("LowConditionsNotSatisfied", "A499");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("LowConditionsNotSatisfied"))
                        {
                            ImportantAlarm.Remove("LowConditionsNotSatisfied");
                        }
                    }
                    AlarmChange();
                    // Uses 30, grouping it with the L-prefixed setters.
                    if (ScaleAlarmEvent != null) { ScaleAlarmEvent(OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.AlarmEnum.OtherAlarm, 0, 30, value, "A499", null); };
                    this._LowConditionsNotSatisfied = value;
                }
            }
        }
        /// <summary>
        /// 秤与电控箱通信异常
        /// </summary>
        public bool ScaleCommunicationAbnormal
        {
            get { return _ScaleCommunicationAbnormal; }
            set
            {
                if (_ScaleCommunicationAbnormal != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("ScaleCommunicationAbnormal"))
                        {
                            // The entry is present only while this flag is true and is removed on
                            // the next fall.
                            ImportantAlarm.Add("ScaleCommunicationAbnormal", "A496");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("ScaleCommunicationAbnormal"))
                        {
                            ImportantAlarm.Remove("ScaleCommunicationAbnormal");
                        }
                    }
                    AlarmChange();
                    // Passes 20 although its name has no H or L prefix.
                    if (ScaleAlarmEvent != null) { ScaleAlarmEvent(OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.AlarmEnum.OtherAlarm, 0, 20, value, "A496", null); };
                    this._ScaleCommunicationAbnormal = value;
                }
            }
        }
        /// <summary>
        /// 主机通知上位机自动化称重动作未启动
        /// </summary>
        public bool HMixerCommunicationAbnormal
        {
            get { return _HMixerCommunicationAbnormal; }
            set
            {
                if (_HMixerCommunicationAbnormal != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("HMixerCommunicationAbnormal"))
                        {
                            // Guarded add: a key already present is left with its existing code.
                            ImportantAlarm.Add("HMixerCommunicationAbnormal", "A497");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("HMixerCommunicationAbnormal"))
                        {
                            ImportantAlarm.Remove("HMixerCommunicationAbnormal");
                        }
                    }
                    AlarmChange();
                    // OtherAlarm with 0 and 20, like the H-prefixed setters.
                    if (ScaleAlarmEvent != null) { ScaleAlarmEvent(OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.AlarmEnum.OtherAlarm, 0, 20, value, "A497", null); };
                    this._HMixerCommunicationAbnormal = value;
                }
            }
        }
        /// <summary>
        /// 主机提出等待卸料
        /// </summary>
        public bool HWaitDischarge
        {
            get { return _HWaitDischarge; }
            set
            {
                if (_HWaitDischarge != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("HWaitDischarge"))
                        {
                            // The entry is kept in ImportantAlarm like the alarm flags, even
                            // though this setter raises no event.
                            ImportantAlarm.Add("HWaitDischarge", "A498");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("HWaitDischarge"))
                        {
                            ImportantAlarm.Remove("HWaitDischarge");
                        }
                    }
                    // No ScaleAlarmEvent follows, so handlers of that event are not told about
                    // this flag; only AlarmChange and ImportantAlarm reflect it.
                    AlarmChange();
                    this._HWaitDischarge = value;
                }
            }
        }
        /// <summary>
        /// 检测到主机电机停止超时
        /// </summary>
        public bool HMixerHostMotorStop
        {
            get { return _HMixerHostMotorStop; }
            set
            {
                if (_HMixerHostMotorStop != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("HMixerHostMotorStop"))
                        {
                            // On a rise the entry is inserted before AlarmChange, so that call
                            // already sees it.
                            ImportantAlarm.Add("HMixerHostMotorStop", "A501");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("HMixerHostMotorStop"))
                        {
                            ImportantAlarm.Remove("HMixerHostMotorStop");
                        }
                    }
                    AlarmChange();
                    // 20, as for the other H-prefixed flags; raised only when a handler is
                    // attached.
                    if (ScaleAlarmEvent != null) { ScaleAlarmEvent(OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.AlarmEnum.OtherAlarm, 0, 20, value, "A501", null); };

                    this._HMixerHostMotorStop = value;
                }
            }
        }
        /// <summary>
        /// 检测到副机电机停止超时
        /// </summary>
        public bool LMixerHostMotorStop
        {
            get { return _LMixerHostMotorStop; }
            set
            {
                if (_LMixerHostMotorStop != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("LMixerHostMotorStop"))
                        {
                            // Mirrors HMixerHostMotorStop with its own key, so the two can be
                            // active together.
                            ImportantAlarm.Add("LMixerHostMotorStop", "A502");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("LMixerHostMotorStop"))
                        {
                            ImportantAlarm.Remove("LMixerHostMotorStop");
                        }
                    }
                    AlarmChange();
                    // 30, as for the other L-prefixed flags; the value passed is the new state.
                    if (ScaleAlarmEvent != null) { ScaleAlarmEvent(OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum.AlarmEnum.OtherAlarm, 0, 30, value, "A502", null); };
                    // Written after the event, so any handler reading LMixerHostMotorStop during
                    // the call still gets the old state.
                    this._LMixerHostMotorStop = value;
                }
            }
        }

        #endregion 报警警告字段属性转化
    }
}
