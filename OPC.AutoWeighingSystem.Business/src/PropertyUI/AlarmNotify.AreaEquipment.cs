/*
 * Mirrors a set of boolean equipment fault flags into the shared ImportantAlarm collection and out
 * to ScaleAlarmEvent subscribers, one property per fault, each tied to a fixed alarm code string.
 * Every setter does nothing when the written value equals its backing field. On a change, true
 * adds an entry keyed by the property's own name with its code, and false removes that entry. Then
 * AlarmChange is called, then ScaleAlarmEvent is raised with OtherAlarm, the code and the new
 * value, and only after that is the field stored. ImportantAlarm is the state all these properties
 * share, and AlarmChange or a handler that reads one of these properties during the change still
 * sees the old value. The setters do not raise PropertyChanged directly.
 */
using OPC.AutoWeighingSystem.Business.Common.SystemManage;
using OPC.AutoWeighingSystem.Business.Common;
using System.Collections.Generic;
using System.ComponentModel;

namespace OPC.AutoWeighingSystem.Business.PropertyUI
{
    public partial class AlarmNotify : INotifyPropertyChanged
    {
        #region 正式报警属性
        #region OPC报警属性

        /// <summary>
        /// Fault flag reported under code A212. The getter just returns the stored field, so
        /// reading it has no effect on ImportantAlarm or on subscribers.
        /// </summary>
        public bool TwoAreaLiquidLowDataLevel_NO_6
        {
            get { return _TwoAreaLiquidLowDataLevel_NO_6; }
            set
            {
                // Only a transition gets past this test. Example: the field is false and true is
                // written three times in a row. The first write adds the entry, calls AlarmChange
                // and raises one event, and the next two writes stop here with nothing done.
                if (_TwoAreaLiquidLowDataLevel_NO_6 != value)
                {
                    if (value)
                    {
                        // The key is the property name written as a literal string, not derived
                        // from the property, so renaming the property keeps the old key and
                        // anything that looks the alarm up by name must change with it. The check
                        // keeps Add from running for a key that is already present.
                        if (!ImportantAlarm.ContainsKey("TwoAreaLiquidLowDataLevel_NO_6"))
                            ImportantAlarm.Add("TwoAreaLiquidLowDataLevel_NO_6", "A212");
                    }
                    else
                    {
                        // A false write removes the entry only if it is there, so clearing a flag
                        // whose key was already removed elsewhere leaves the collection as it is.
                        if (ImportantAlarm.ContainsKey("TwoAreaLiquidLowDataLevel_NO_6"))
                            ImportantAlarm.Remove("TwoAreaLiquidLowDataLevel_NO_6");
                    }
                    // Called after the collection update and before the field is stored.
                    // AlarmChange therefore sees ImportantAlarm with A212 already added or
                    // removed, while this property's getter still returns the previous value.
                    AlarmChange();
                    // The event is raised only when it has subscribers. Invoking it with none
                    // would throw NullReferenceException and skip the field assignment below.
                    if (ScaleAlarmEvent != null)
                        ScaleAlarmEvent(SystemEnum.AlarmEnum.OtherAlarm, 0, 100, value, "A212", null);
                    // Stored last. If AlarmChange or a handler throws, the collection already
                    // reflects the new value but the field does not, so a repeat write of the same
                    // value runs the whole setter again. The ContainsKey checks keep that second
                    // pass from adding a duplicate key or removing a missing one.
                    _TwoAreaLiquidLowDataLevel_NO_6 = value;
                }
            }
        }
        /// <summary>
        /// Second of three independent low-level flags with consecutive codes A212, A213 and A214.
        /// Any combination of the three can be true at once, and each true flag holds its own entry
        /// in ImportantAlarm.
        /// </summary>
        public bool TwoAreaLiquidLowDataLevel_NO_7
        {
            get { return _TwoAreaLiquidLowDataLevel_NO_7; }
            set
            {
                // Example: the field is true and false is written. The A213 entry is removed,
                // AlarmChange runs, the event carries false as its fourth argument, and then the
                // field becomes false.
                if (_TwoAreaLiquidLowDataLevel_NO_7 != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("TwoAreaLiquidLowDataLevel_NO_7"))
                            ImportantAlarm.Add("TwoAreaLiquidLowDataLevel_NO_7", "A213");
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("TwoAreaLiquidLowDataLevel_NO_7"))
                            ImportantAlarm.Remove("TwoAreaLiquidLowDataLevel_NO_7");
                    }
                    AlarmChange();
                    // Subscribers learn about both raising and clearing through this one event.
                    // The two cases are told apart only by the fourth argument, the new value,
                    // read together with the code A213.
                    if (ScaleAlarmEvent != null)
                        ScaleAlarmEvent(SystemEnum.AlarmEnum.OtherAlarm, 0, 100, value, "A213", null);
                    _TwoAreaLiquidLowDataLevel_NO_7 = value;
                }
            }
        }
        /// <summary>
        /// Code A214. The code string appears twice in the setter, once as the collection value and
        /// once as the event argument. Changing one without the other makes ImportantAlarm and
        /// subscribers disagree about which alarm this is.
        /// </summary>
        public bool TwoAreaLiquidLowDataLevel_NO_8
        {
            get { return _TwoAreaLiquidLowDataLevel_NO_8; }
            set
            {
                if (_TwoAreaLiquidLowDataLevel_NO_8 != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("TwoAreaLiquidLowDataLevel_NO_8"))
                            ImportantAlarm.Add("TwoAreaLiquidLowDataLevel_NO_8", "A214");
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("TwoAreaLiquidLowDataLevel_NO_8"))
                            ImportantAlarm.Remove("TwoAreaLiquidLowDataLevel_NO_8");
                    }
                    // When NO_6 and NO_7 are already true and this flag turns true, all three
                    // low-level keys are in ImportantAlarm by the time AlarmChange runs.
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                        ScaleAlarmEvent(SystemEnum.AlarmEnum.OtherAlarm, 0, 100, value, "A214", null);
                    _TwoAreaLiquidLowDataLevel_NO_8 = value;
                }
            }
        }
        /// <summary>
        /// Code A182. Codes do not follow declaration order: the flags above use A212 to A214,
        /// while this one and the next three use A182 to A185. Read a property's code from its
        /// setter rather than from its position.
        /// </summary>
        public bool OneAreaControlBoxError
        {
            get { return _OneAreaControlBoxError; }
            set
            {
                // A write of false on a flag that is already false stops here, so clearing an
                // alarm that was never raised neither calls AlarmChange nor raises an event.
                if (_OneAreaControlBoxError != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("OneAreaControlBoxError"))
                            ImportantAlarm.Add("OneAreaControlBoxError", "A182");
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("OneAreaControlBoxError"))
                            ImportantAlarm.Remove("OneAreaControlBoxError");
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                        ScaleAlarmEvent(SystemEnum.AlarmEnum.OtherAlarm, 0, 100, value, "A182", null);
                    _OneAreaControlBoxError = value;
                }
            }
        }
        /// <summary>
        /// Code A183. This property differs from OneAreaControlBoxError only in its key and code,
        /// so each flag changes its own entry without affecting any other flag's entry.
        /// </summary>
        public bool OneAreaVibrationMotorOverload
        {
            get { return _OneAreaVibrationMotorOverload; }
            set
            {
                if (_OneAreaVibrationMotorOverload != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("OneAreaVibrationMotorOverload"))
                            ImportantAlarm.Add("OneAreaVibrationMotorOverload", "A183");
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("OneAreaVibrationMotorOverload"))
                            ImportantAlarm.Remove("OneAreaVibrationMotorOverload");
                    }
                    // Two flags changing one after the other give two AlarmChange calls. The first
                    // call sees only the first update; the second call sees both.
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                        ScaleAlarmEvent(SystemEnum.AlarmEnum.OtherAlarm, 0, 100, value, "A183", null);
                    _OneAreaVibrationMotorOverload = value;
                }
            }
        }
        /// <summary>
        /// Code A184, the third in the A182 to A185 run for the OneArea motors and control box.
        /// </summary>
        public bool OneAreaStirMotorOverload
        {
            get { return _OneAreaStirMotorOverload; }
            set
            {
                if (_OneAreaStirMotorOverload != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("OneAreaStirMotorOverload"))
                            ImportantAlarm.Add("OneAreaStirMotorOverload", "A184");
                    }
                    else
                    {
                        // Removal uses the same literal key as the Add above. The two strings must
                        // match exactly, or the entry added on true would stay in the collection
                        // after the flag is cleared.
                        if (ImportantAlarm.ContainsKey("OneAreaStirMotorOverload"))
                            ImportantAlarm.Remove("OneAreaStirMotorOverload");
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                        ScaleAlarmEvent(SystemEnum.AlarmEnum.OtherAlarm, 0, 100, value, "A184", null);
                    _OneAreaStirMotorOverload = value;
                }
            }
        }
        /// <summary>
        /// Code A185, last of the A182 to A185 run.
        /// </summary>
        public bool OneAreaOilingMotorOverload
        {
            get { return _OneAreaOilingMotorOverload; }
            set
            {
                if (_OneAreaOilingMotorOverload != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("OneAreaOilingMotorOverload"))
                            ImportantAlarm.Add("OneAreaOilingMotorOverload", "A185");
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("OneAreaOilingMotorOverload"))
                            ImportantAlarm.Remove("OneAreaOilingMotorOverload");
                    }
                    AlarmChange();
                    // The second and third event arguments are 0 and 100, as for most flags in
                    // this class. The discharge flags further down pass 1, 2 or 3 as the third
                    // argument instead.
                    if (ScaleAlarmEvent != null)
                        ScaleAlarmEvent(SystemEnum.AlarmEnum.OtherAlarm, 0, 100, value, "A185", null);
                    _OneAreaOilingMotorOverload = value;
                }
            }
        }
        /// <summary>
        /// Code A226. This code lies outside both the A182 to A205 and the A212 to A218 runs used
        /// by the surrounding flags.
        /// </summary>
        public bool DustCollectorMotorOfZoneOneOverload
        {
            get { return _DustCollectorMotorOfZoneOneOverload; }
            set
            {
                if (_DustCollectorMotorOfZoneOneOverload != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("DustCollectorMotorOfZoneOneOverload"))
                            ImportantAlarm.Add("DustCollectorMotorOfZoneOneOverload", "A226");
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("DustCollectorMotorOfZoneOneOverload"))
                            ImportantAlarm.Remove("DustCollectorMotorOfZoneOneOverload");
                    }
                    // Like every setter here, this calls AlarmChange on each transition in either
                    // direction, not only when an alarm is raised.
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                        ScaleAlarmEvent(SystemEnum.AlarmEnum.OtherAlarm, 0, 100, value, "A226", null);
                    _DustCollectorMotorOfZoneOneOverload = value;
                }
            }
        }
        /// <summary>
        /// Code A227, next to A226 above. The two dust collector flags are separate keys, so both
        /// can be active at once.
        /// </summary>
        public bool DustCollectorMotorOfZoneTwoOverload
        {
            get { return _DustCollectorMotorOfZoneTwoOverload; }
            set
            {
                if (_DustCollectorMotorOfZoneTwoOverload != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("DustCollectorMotorOfZoneTwoOverload"))
                            ImportantAlarm.Add("DustCollectorMotorOfZoneTwoOverload", "A227");
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("DustCollectorMotorOfZoneTwoOverload"))
                            ImportantAlarm.Remove("DustCollectorMotorOfZoneTwoOverload");
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                        ScaleAlarmEvent(SystemEnum.AlarmEnum.OtherAlarm, 0, 100, value, "A227", null);
                    _DustCollectorMotorOfZoneTwoOverload = value;
                }
            }
        }
        /// <summary>
        /// Code A215. With the next three flags it forms the run A215 to A218, in the same order
        /// (control box, vibration, stir, oiling) as A182 to A185 for OneArea.
        /// </summary>
        public bool TwoAreaControlBoxError
        {
            get { return _TwoAreaControlBoxError; }
            set
            {
                // Repeated writes of the current value end here, so only a transition calls
                // AlarmChange or raises the event.
                if (_TwoAreaControlBoxError != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("TwoAreaControlBoxError"))
                            ImportantAlarm.Add("TwoAreaControlBoxError", "A215");
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("TwoAreaControlBoxError"))
                            ImportantAlarm.Remove("TwoAreaControlBoxError");
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                        ScaleAlarmEvent(SystemEnum.AlarmEnum.OtherAlarm, 0, 100, value, "A215", null);
                    _TwoAreaControlBoxError = value;
                }
            }
        }
        /// <summary>
        /// Code A216, the TwoArea counterpart of OneAreaVibrationMotorOverload with A183.
        /// </summary>
        public bool TwoAreaVibrationMotorOverload
        {
            get { return _TwoAreaVibrationMotorOverload; }
            set
            {
                if (_TwoAreaVibrationMotorOverload != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("TwoAreaVibrationMotorOverload"))
                            ImportantAlarm.Add("TwoAreaVibrationMotorOverload", "A216");
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("TwoAreaVibrationMotorOverload"))
                            ImportantAlarm.Remove("TwoAreaVibrationMotorOverload");
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                        ScaleAlarmEvent(SystemEnum.AlarmEnum.OtherAlarm, 0, 100, value, "A216", null);
                    _TwoAreaVibrationMotorOverload = value;
                }
            }
        }
        /// <summary>
        /// Code A217, matching OneAreaStirMotorOverload with A184.
        /// </summary>
        public bool TwoAreaStirMotorOverload
        {
            get { return _TwoAreaStirMotorOverload; }
            set
            {
                if (_TwoAreaStirMotorOverload != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("TwoAreaStirMotorOverload"))
                            ImportantAlarm.Add("TwoAreaStirMotorOverload", "A217");
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("TwoAreaStirMotorOverload"))
                            ImportantAlarm.Remove("TwoAreaStirMotorOverload");
                    }
                    // AlarmChange sees the collection with the A217 entry already added or
                    // removed, but this property's getter still returns the old value.
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                        ScaleAlarmEvent(SystemEnum.AlarmEnum.OtherAlarm, 0, 100, value, "A217", null);
                    _TwoAreaStirMotorOverload = value;
                }
            }
        }
        /// <summary>
        /// Code A218, last of the TwoArea motor run. It matches OneAreaOilingMotorOverload with
        /// A185.
        /// </summary>
        public bool TwoAreaOilingMotorOverload
        {
            get { return _TwoAreaOilingMotorOverload; }
            set
            {
                if (_TwoAreaOilingMotorOverload != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("TwoAreaOilingMotorOverload"))
                            ImportantAlarm.Add("TwoAreaOilingMotorOverload", "A218");
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("TwoAreaOilingMotorOverload"))
                            ImportantAlarm.Remove("TwoAreaOilingMotorOverload");
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                        ScaleAlarmEvent(SystemEnum.AlarmEnum.OtherAlarm, 0, 100, value, "A218", null);
                    _TwoAreaOilingMotorOverload = value;
                }
            }
        }
        /// <summary>
        /// Code A186. TwoAreaPrecipitronFull below takes A187.
        /// </summary>
        public bool OneAreaPrecipitronFull
        {
            get { return _OneAreaPrecipitronFull; }
            set
            {
                if (_OneAreaPrecipitronFull != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("OneAreaPrecipitronFull"))
                            ImportantAlarm.Add("OneAreaPrecipitronFull", "A186");
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("OneAreaPrecipitronFull"))
                            ImportantAlarm.Remove("OneAreaPrecipitronFull");
                    }
                    // The collection change happens before AlarmChange, whichever way the flag
                    // moved.
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                        ScaleAlarmEvent(SystemEnum.AlarmEnum.OtherAlarm, 0, 100, value, "A186", null);
                    _OneAreaPrecipitronFull = value;
                }
            }
        }
        /// <summary>
        /// Code A187. Example: OneAreaPrecipitronFull and this flag both turn true, giving two
        /// entries, A186 and A187. Clearing only this one leaves the A186 entry in place.
        /// </summary>
        public bool TwoAreaPrecipitronFull
        {
            get { return _TwoAreaPrecipitronFull; }
            set
            {
                if (_TwoAreaPrecipitronFull != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("TwoAreaPrecipitronFull"))
                            ImportantAlarm.Add("TwoAreaPrecipitronFull", "A187");
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("TwoAreaPrecipitronFull"))
                            ImportantAlarm.Remove("TwoAreaPrecipitronFull");
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                        ScaleAlarmEvent(SystemEnum.AlarmEnum.OtherAlarm, 0, 100, value, "A187", null);
                    _TwoAreaPrecipitronFull = value;
                }
            }
        }
        /// <summary>
        /// Code A188. B_LineFeedOverload below uses A189.
        /// </summary>
        public bool A_LineFeedOverload
        {
            get { return _A_LineFeedOverload; }
            set
            {
                if (_A_LineFeedOverload != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("A_LineFeedOverload"))
                            ImportantAlarm.Add("A_LineFeedOverload", "A188");
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("A_LineFeedOverload"))
                            ImportantAlarm.Remove("A_LineFeedOverload");
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                        ScaleAlarmEvent(SystemEnum.AlarmEnum.OtherAlarm, 0, 100, value, "A188", null);
                    _A_LineFeedOverload = value;
                }
            }
        }
        /// <summary>
        /// Code A189. The key and code appear twice each in this setter, and all four literals must
        /// stay consistent.
        /// </summary>
        public bool B_LineFeedOverload
        {
            get { return _B_LineFeedOverload; }
            set
            {
                if (_B_LineFeedOverload != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("B_LineFeedOverload"))
                            ImportantAlarm.Add("B_LineFeedOverload", "A189");
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("B_LineFeedOverload"))
                            ImportantAlarm.Remove("B_LineFeedOverload");
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                        ScaleAlarmEvent(SystemEnum.AlarmEnum.OtherAlarm, 0, 100, value, "A189", null);
                    _B_LineFeedOverload = value;
                }
            }
        }
        /// <summary>
        /// Code A190. The next three flags are not in code order: B_LinePowderPartialError uses
        /// A192 and A_LineLiquidPartialError uses A191, so A190 to A193 appear here as A190, A192,
        /// A191, A193.
        /// </summary>
        public bool A_LinePowderPartialError
        {
            get { return _A_LinePowderPartialError; }
            set
            {
                if (_A_LinePowderPartialError != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("A_LinePowderPartialError"))
                            ImportantAlarm.Add("A_LinePowderPartialError", "A190");
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("A_LinePowderPartialError"))
                            ImportantAlarm.Remove("A_LinePowderPartialError");
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                        ScaleAlarmEvent(SystemEnum.AlarmEnum.OtherAlarm, 0, 100, value, "A190", null);
                    _A_LinePowderPartialError = value;
                }
            }
        }
        /// <summary>
        /// Code A192, not A191. Check the literal in both the Add and the event call when editing
        /// this setter.
        /// </summary>
        public bool B_LinePowderPartialError
        {
            get { return _B_LinePowderPartialError; }
            set
            {
                if (_B_LinePowderPartialError != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("B_LinePowderPartialError"))
                            ImportantAlarm.Add("B_LinePowderPartialError", "A192");
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("B_LinePowderPartialError"))
                            ImportantAlarm.Remove("B_LinePowderPartialError");
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                        ScaleAlarmEvent(SystemEnum.AlarmEnum.OtherAlarm, 0, 100, value, "A192", null);
                    _B_LinePowderPartialError = value;
                }
            }
        }
        /// <summary>
        /// Code A191, though this setter is declared after the one using A192.
        /// </summary>
        public bool A_LineLiquidPartialError
        {
            get { return _A_LineLiquidPartialError; }
            set
            {
                if (_A_LineLiquidPartialError != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("A_LineLiquidPartialError"))
                            ImportantAlarm.Add("A_LineLiquidPartialError", "A191");
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("A_LineLiquidPartialError"))
                            ImportantAlarm.Remove("A_LineLiquidPartialError");
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                        ScaleAlarmEvent(SystemEnum.AlarmEnum.OtherAlarm, 0, 100, value, "A191", null);
                    _A_LineLiquidPartialError = value;
                }
            }
        }
        /// <summary>
        /// Code A193, which closes the A190 to A193 group of partial error flags.
        /// </summary>
        public bool B_LineLiquidPartialError
        {
            get { return _B_LineLiquidPartialError; }
            set
            {
                if (_B_LineLiquidPartialError != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("B_LineLiquidPartialError"))
                            ImportantAlarm.Add("B_LineLiquidPartialError", "A193");
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("B_LineLiquidPartialError"))
                            ImportantAlarm.Remove("B_LineLiquidPartialError");
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                        ScaleAlarmEvent(SystemEnum.AlarmEnum.OtherAlarm, 0, 100, value, "A193", null);
                    _B_LineLiquidPartialError = value;
                }
            }
        }
        /// <summary>
        /// Code A194. DeputyFanOverload below uses A195.
        /// </summary>
        public bool HostFanOverload
        {
            get { return _HostFanOverload; }
            set
            {
                if (_HostFanOverload != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("HostFanOverload"))
                            ImportantAlarm.Add("HostFanOverload", "A194");
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("HostFanOverload"))
                            ImportantAlarm.Remove("HostFanOverload");
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                        ScaleAlarmEvent(SystemEnum.AlarmEnum.OtherAlarm, 0, 100, value, "A194", null);
                    _HostFanOverload = value;
                }
            }
        }
        /// <summary>
        /// Code A195. It follows the same add, notify, raise, store order as every other setter
        /// here.
        /// </summary>
        public bool DeputyFanOverload
        {
            get { return _DeputyFanOverload; }
            set
            {
                if (_DeputyFanOverload != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("DeputyFanOverload"))
                            ImportantAlarm.Add("DeputyFanOverload", "A195");
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("DeputyFanOverload"))
                            ImportantAlarm.Remove("DeputyFanOverload");
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                        ScaleAlarmEvent(SystemEnum.AlarmEnum.OtherAlarm, 0, 100, value, "A195", null);
                    _DeputyFanOverload = value;
                }
            }
        }
        /// <summary>
        /// Code A196. Unlike the flags above, the event's third argument here is 1, shared with
        /// HostMiddleBucketDischargeError. Subscribers receive the same OtherAlarm value for these
        /// two and tell them apart by that number together with the code.
        /// </summary>
        public bool HostDischargeError
        {
            get { return _HostDischargeError; }
            set
            {
                if (_HostDischargeError != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("HostDischargeError"))
                            ImportantAlarm.Add("HostDischargeError", "A196");
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("HostDischargeError"))
                            ImportantAlarm.Remove("HostDischargeError");
                    }
                    // The third argument of the event below is the only part of this setter that
                    // differs from the pattern apart from the key and code.
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                        ScaleAlarmEvent(SystemEnum.AlarmEnum.OtherAlarm, 0, 1, value, "A196", null);
                    _HostDischargeError = value;
                }
            }
        }
        /// <summary>
        /// Code A197, with third argument 1 like HostDischargeError.
        /// </summary>
        public bool HostMiddleBucketDischargeError
        {
            get { return _HostMiddleBucketDischargeError; }
            set
            {
                if (_HostMiddleBucketDischargeError != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("HostMiddleBucketDischargeError"))
                            ImportantAlarm.Add("HostMiddleBucketDischargeError", "A197");
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("HostMiddleBucketDischargeError"))
                            ImportantAlarm.Remove("HostMiddleBucketDischargeError");
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                        ScaleAlarmEvent(SystemEnum.AlarmEnum.OtherAlarm, 0, 1, value, "A197", null);
                    _HostMiddleBucketDischargeError = value;
                }
            }
        }
        /// <summary>
        /// Code A198, with third argument 2, shared with DeputyMiddleBucketDischargeError.
        /// </summary>
        public bool DeputyDischargeError
        {
            get { return _DeputyDischargeError; }
            set
            {
                if (_DeputyDischargeError != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("DeputyDischargeError"))
                            ImportantAlarm.Add("DeputyDischargeError", "A198");
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("DeputyDischargeError"))
                            ImportantAlarm.Remove("DeputyDischargeError");
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                        ScaleAlarmEvent(SystemEnum.AlarmEnum.OtherAlarm, 0, 2, value, "A198", null);
                    _DeputyDischargeError = value;
                }
            }
        }
        /// <summary>
        /// Code A199, with third argument 2 like DeputyDischargeError.
        /// </summary>
        public bool DeputyMiddleBucketDischargeError
        {
            get { return _DeputyMiddleBucketDischargeError; }
            set
            {
                if (_DeputyMiddleBucketDischargeError != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("DeputyMiddleBucketDischargeError"))
                            ImportantAlarm.Add("DeputyMiddleBucketDischargeError", "A199");
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("DeputyMiddleBucketDischargeError"))
                            ImportantAlarm.Remove("DeputyMiddleBucketDischargeError");
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                        ScaleAlarmEvent(SystemEnum.AlarmEnum.OtherAlarm, 0, 2, value, "A199", null);
                    _DeputyMiddleBucketDischargeError = value;
                }
            }
        }
        /// <summary>
        /// Code A200, with third argument 3, shared with LiquidMiddleBucketDischargeError.
        /// </summary>
        public bool LiquidDischargeError
        {
            get { return _LiquidDischargeError; }
            set
            {
                if (_LiquidDischargeError != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("LiquidDischargeError"))
                            ImportantAlarm.Add("LiquidDischargeError", "A200");
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("LiquidDischargeError"))
                            ImportantAlarm.Remove("LiquidDischargeError");
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                        ScaleAlarmEvent(SystemEnum.AlarmEnum.OtherAlarm, 0, 3, value, "A200", null);
                    _LiquidDischargeError = value;
                }
            }
        }
        /// <summary>
        /// Code A201, with third argument 3 like LiquidDischargeError.
        /// </summary>
        public bool LiquidMiddleBucketDischargeError
        {
            get { return _LiquidMiddleBucketDischargeError; }
            set
            {
                if (_LiquidMiddleBucketDischargeError != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("LiquidMiddleBucketDischargeError"))
                            ImportantAlarm.Add("LiquidMiddleBucketDischargeError", "A201");
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("LiquidMiddleBucketDischargeError"))
                            ImportantAlarm.Remove("LiquidMiddleBucketDischargeError");
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                        ScaleAlarmEvent(SystemEnum.AlarmEnum.OtherAlarm, 0, 3, value, "A201", null);
                    _LiquidMiddleBucketDischargeError = value;
                }
            }
        }
        /// <summary>
        /// Code A202. The four communication flags do not take codes in declaration order: the
        /// material box flags use A202 and A204, and the valve box flags use A203 and A205.
        /// </summary>
        public bool OneAreaMaterialBoxCommunicationError
        {
            get { return _OneAreaMaterialBoxCommunicationError; }
            set
            {
                if (_OneAreaMaterialBoxCommunicationError != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("OneAreaMaterialBoxCommunicationError"))
                            ImportantAlarm.Add("OneAreaMaterialBoxCommunicationError", "A202");
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("OneAreaMaterialBoxCommunicationError"))
                            ImportantAlarm.Remove("OneAreaMaterialBoxCommunicationError");
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                        ScaleAlarmEvent(SystemEnum.AlarmEnum.OtherAlarm, 0, 100, value, "A202", null);
                    _OneAreaMaterialBoxCommunicationError = value;
                }
            }
        }
        /// <summary>
        /// Code A204. It is declared second among the communication flags but numbered after
        /// OneAreaValveBoxCommunicationError.
        /// </summary>
        public bool TwoAreaMaterialBoxCommunicationError
        {
            get { return _TwoAreaMaterialBoxCommunicationError; }
            set
            {
                if (_TwoAreaMaterialBoxCommunicationError != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("TwoAreaMaterialBoxCommunicationError"))
                            ImportantAlarm.Add("TwoAreaMaterialBoxCommunicationError", "A204");
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("TwoAreaMaterialBoxCommunicationError"))
                            ImportantAlarm.Remove("TwoAreaMaterialBoxCommunicationError");
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                        ScaleAlarmEvent(SystemEnum.AlarmEnum.OtherAlarm, 0, 100, value, "A204", null);
                    _TwoAreaMaterialBoxCommunicationError = value;
                }
            }
        }
        /// <summary>
        /// Code A203. The third argument returns to 100 for these communication flags.
        /// </summary>
        public bool OneAreaValveBoxCommunicationError
        {
            get { return _OneAreaValveBoxCommunicationError; }
            set
            {
                if (_OneAreaValveBoxCommunicationError != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("OneAreaValveBoxCommunicationError"))
                            ImportantAlarm.Add("OneAreaValveBoxCommunicationError", "A203");
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("OneAreaValveBoxCommunicationError"))
                            ImportantAlarm.Remove("OneAreaValveBoxCommunicationError");
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                        ScaleAlarmEvent(SystemEnum.AlarmEnum.OtherAlarm, 0, 100, value, "A203", null);
                    _OneAreaValveBoxCommunicationError = value;
                }
            }
        }
        /// <summary>
        /// Code A205, the highest code in the A182 to A205 run.
        /// </summary>
        public bool TwoAreaValveBoxCommunicationError
        {
            get { return _TwoAreaValveBoxCommunicationError; }
            set
            {
                if (_TwoAreaValveBoxCommunicationError != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("TwoAreaValveBoxCommunicationError"))
                            ImportantAlarm.Add("TwoAreaValveBoxCommunicationError", "A205");
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("TwoAreaValveBoxCommunicationError"))
                            ImportantAlarm.Remove("TwoAreaValveBoxCommunicationError");
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                        ScaleAlarmEvent(SystemEnum.AlarmEnum.OtherAlarm, 0, 100, value, "A205", null);
                    // As in every setter here, storing the field is the final step, so a handler
                    // that reads TwoAreaValveBoxCommunicationError during the event still gets the
                    // previous value.
                    _TwoAreaValveBoxCommunicationError = value;
                }
            }
        }
        #endregion
        #endregion
    }
}
