/*
 * Keeps thirty-one boolean alarm flags and mirrors each raised flag into the shared ImportantAlarm
 * collection. The entry's key is the property's own name and its value is an alarm code such as
 * "A103". Every setter acts only when the value actually changes. On a change it adds the entry
 * for true or removes it for false, calls AlarmChange, raises ScaleAlarmEvent if anything is
 * subscribed, and stores the new value last. Twenty-eight flags report AlarmEnum.MeasuringSurplus
 * with a third argument of 1, 2 or 3 by group; the three bin flags report AlarmEnum.OtherAlarm
 * with 100.
 */
using static OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum;
using OPC.AutoWeighingSystem.Business.PropertyUI;
using System.Collections.Generic;
using System.ComponentModel;

namespace OPC.AutoWeighingSystem.Business.PropertyUI
{
    /// <summary>
    /// 报警通知
    /// </summary>
    public partial class AlarmNotify : INotifyPropertyChanged
    {
        #region 报警属性
        #region 粉料计量
        /// <summary>
        /// 主称10计量超量（A103）
        /// </summary>
        public bool HostMeteringOverproof_NO_9
        { 
            // The backing field is assigned only after AlarmChange and the event have run. So an
            // event handler that reads this property back during the notification still gets the
            // previous value, while ImportantAlarm already shows the new one.
            get { return _HostMeteringOverproof_NO_9; }
            set 
            {
                // This inequality check makes repeated writes harmless. Writing true three times
                // in a row adds "A103" once, calls AlarmChange once and raises one event. Nothing
                // happens again until a write of false arrives.
                if (_HostMeteringOverproof_NO_9 != value)
                {
                    // True raises the alarm by adding its entry and false clears it by removing
                    // the entry. Both branches then fall through to the same notification steps,
                    // so AlarmChange and the event run for clears as well as raises.
                    if (value)
                    {
                        //如果已经存在则不添加
                        if (!ImportantAlarm.ContainsKey("HostMeteringOverproof_NO_9"))
                        {
                            // The key is the property name typed as a string literal, and it must
                            // stay identical to the literal in the removal branch. If the two
                            // drifted apart, clearing the flag would leave the "A103" entry in
                            // ImportantAlarm.
                            ImportantAlarm.Add("HostMeteringOverproof_NO_9", "A103");
                        }
                    }
                    else
                    {
                        // Remove is reached only when the key is present. If the entry has already
                        // gone, clearing the flag still goes on to call AlarmChange, raise the
                        // event and store false.
                        if (ImportantAlarm.ContainsKey("HostMeteringOverproof_NO_9"))
                        {
                            ImportantAlarm.Remove("HostMeteringOverproof_NO_9");
                        }
                    }
                    // AlarmChange runs after ImportantAlarm has been changed, so it sees this
                    // alarm already added or already removed. The event raised next carries the
                    // new value together with the same code string that was stored in the
                    // collection.
                    AlarmChange();
                    //接口：报警信息事件
                    if (ScaleAlarmEvent != null) ScaleAlarmEvent(AlarmEnum.MeasuringSurplus, 0, 1, value, "A103", null);
                    // The value is stored last. If AlarmChange or an event handler throws, the
                    // field keeps its old value, so the next identical write passes the change
                    // check again and repeats every step. The ContainsKey guards stop that retry
                    // from adding a second entry.
                    _HostMeteringOverproof_NO_9 = value;
                }
            }
        }
        /// <summary>
        /// 主称11计量超量（A104）
        /// </summary>
        public bool HostMeteringOverproof_NO_10
        { 
            // Host codes rise by one per property, with code number = 94 + suffix. NO_9 gives
            // A103, this NO_10 gives A104, NO_11 gives A105 and NO_12 gives A106.
            get { return _HostMeteringOverproof_NO_10; }
            set 
            {
                // Writing false to a flag that is already false does nothing at all. No clear
                // event is sent, so a listener cannot rely on receiving a clear for an alarm it
                // never saw raised.
                if (_HostMeteringOverproof_NO_10 != value)
                {
                    if (value)
                    {
                        //如果已经存在则不添加
                        if (!ImportantAlarm.ContainsKey("HostMeteringOverproof_NO_10"))
                        {
                            // "A104" is written here and again in the event call two lines below.
                            // Changing the code means editing both places, or ImportantAlarm and
                            // the event listeners will name different alarms for the same flag.
                            ImportantAlarm.Add("HostMeteringOverproof_NO_10", "A104");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("HostMeteringOverproof_NO_10"))
                        {
                            ImportantAlarm.Remove("HostMeteringOverproof_NO_10");
                        }
                    }
                    // If no handler is attached to ScaleAlarmEvent, the null check skips only the
                    // event. The collection update and the AlarmChange call still happen, so the
                    // alarm state is kept even with no listener.
                    AlarmChange();
                    //接口：报警信息事件
                    if (ScaleAlarmEvent != null) ScaleAlarmEvent(AlarmEnum.MeasuringSurplus, 0, 1, value, "A104", null);
                    // Storing the field only after notification means a second write from inside a
                    // handler sees the old value. A handler that writes the opposite value
                    // therefore starts a nested, complete change before this one stores its own
                    // value.
                    _HostMeteringOverproof_NO_10 = value;
                }
            }
        }
        /// <summary>
        /// 主称12计量超量（A105）
        /// </summary>
        public bool HostMeteringOverproof_NO_11
        { 
            get { return _HostMeteringOverproof_NO_11; }
            set 
            {
                // The guard compares against the stored field, not against ImportantAlarm. An
                // entry that other code adds or removes does not make this setter act; only a
                // change of the boolean itself does.
                if (_HostMeteringOverproof_NO_11 != value)
                {
                    if (value)
                    {
                        //如果已经存在则不添加
                        if (!ImportantAlarm.ContainsKey("HostMeteringOverproof_NO_11"))
                        {
                            // The entry for NO_11 carries "A105", which is 94 + 11 in the host
                            // numbering.
                            ImportantAlarm.Add("HostMeteringOverproof_NO_11", "A105");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("HostMeteringOverproof_NO_11"))
                        {
                            ImportantAlarm.Remove("HostMeteringOverproof_NO_11");
                        }
                    }
                    // Every host flag passes 0 as the second event argument and 1 as the third.
                    // Both values are fixed for the whole group, so listeners can tell NO_9
                    // through NO_12 apart only by the code string, here "A105".
                    AlarmChange();
                    //接口：报警信息事件
                    if (ScaleAlarmEvent != null) ScaleAlarmEvent(AlarmEnum.MeasuringSurplus, 0, 1, value, "A105", null);
                    // Stored after the event, following the same order as every other flag in this
                    // class.
                    _HostMeteringOverproof_NO_11 = value;
                }
            }
        }
        /// <summary>
        /// 主称13计量超量（A106）
        /// </summary>
        public bool HostMeteringOverproof_NO_12
        { 
            // NO_12 is the last host flag and maps to A106 (94 + 12).
            get { return _HostMeteringOverproof_NO_12; }
            set 
            {
                if (_HostMeteringOverproof_NO_12 != value)
                {
                    if (value)
                    {
                        //如果已经存在则不添加
                        if (!ImportantAlarm.ContainsKey("HostMeteringOverproof_NO_12"))
                        {
                            // The guard keeps an existing NO_12 entry as it is, so the code
                            // already stored is kept rather than replaced by "A106".
                            ImportantAlarm.Add("HostMeteringOverproof_NO_12", "A106");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("HostMeteringOverproof_NO_12"))
                        {
                            ImportantAlarm.Remove("HostMeteringOverproof_NO_12");
                        }
                    }
                    // As in the other host setters, AlarmChange runs whether the flag rose or
                    // fell. Code that reacts to it has to inspect ImportantAlarm to learn which
                    // way the change went.
                    AlarmChange();
                    //接口：报警信息事件
                    if (ScaleAlarmEvent != null) ScaleAlarmEvent(AlarmEnum.MeasuringSurplus, 0, 1, value, "A106", null);
                    _HostMeteringOverproof_NO_12 = value;
                }
            }
        }

        /// <summary>
        /// 副称1计量超量（A129）
        /// </summary>
        public bool DeputyMeteringOverproof_NO_1
        { 
            // Deputy codes follow 128 + suffix, a contiguous run of twelve: NO_1 gives A129 and
            // NO_12 gives A140.
            get { return _DeputyMeteringOverproof_NO_1; }
            set 
            {
                if (_DeputyMeteringOverproof_NO_1 != value)
                {
                    if (value)
                    {
                        //如果已经存在则不添加
                        if (!ImportantAlarm.ContainsKey("DeputyMeteringOverproof_NO_1"))
                        {
                            // A129 is stored under the key "DeputyMeteringOverproof_NO_1". Raising
                            // and clearing look up that same literal, so the two must match.
                            ImportantAlarm.Add("DeputyMeteringOverproof_NO_1", "A129");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("DeputyMeteringOverproof_NO_1"))
                        {
                            ImportantAlarm.Remove("DeputyMeteringOverproof_NO_1");
                        }
                    }
                    // The deputy flags pass 2 as the third event argument. That separates them
                    // from the host flags (1) and the liquid flags (3) for a listener that
                    // switches on this argument; the event kind stays MeasuringSurplus.
                    AlarmChange();
                    //接口：报警信息事件
                    if (ScaleAlarmEvent != null) ScaleAlarmEvent(AlarmEnum.MeasuringSurplus, 0, 2, value, "A129", null);
                    // Assigned after the event, so a handler that reads
                    // DeputyMeteringOverproof_NO_1 still sees the value from before this change.
                    _DeputyMeteringOverproof_NO_1 = value;
                }
            }
        }
        /// <summary>
        /// 副称2计量超量（A130）
        /// </summary>
        public bool DeputyMeteringOverproof_NO_2
        { 
            get { return _DeputyMeteringOverproof_NO_2; }
            set 
            {
                // A write equal to the stored value returns at once, so polling the same state
                // repeatedly is cheap and sends no events.
                if (_DeputyMeteringOverproof_NO_2 != value)
                {
                    if (value)
                    {
                        //如果已经存在则不添加
                        if (!ImportantAlarm.ContainsKey("DeputyMeteringOverproof_NO_2"))
                        {
                            // A130 = 128 + 2 in the deputy numbering.
                            ImportantAlarm.Add("DeputyMeteringOverproof_NO_2", "A130");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("DeputyMeteringOverproof_NO_2"))
                        {
                            ImportantAlarm.Remove("DeputyMeteringOverproof_NO_2");
                        }
                    }
                    AlarmChange();
                    //接口：报警信息事件
                    if (ScaleAlarmEvent != null) ScaleAlarmEvent(AlarmEnum.MeasuringSurplus, 0, 2, value, "A130", null);
                    // If a handler throws, the field stays at the old value and the next equal
                    // write runs the whole sequence again; the dictionary guards make that repeat
                    // idempotent for the entry itself.
                    _DeputyMeteringOverproof_NO_2 = value;
                }
            }
        }
        /// <summary>
        /// 副称3计量超量（A131）
        /// </summary>
        public bool DeputyMeteringOverproof_NO_3
        { 
            get { return _DeputyMeteringOverproof_NO_3; }
            set 
            {
                if (_DeputyMeteringOverproof_NO_3 != value)
                {
                    if (value)
                    {
                        //如果已经存在则不添加
                        if (!ImportantAlarm.ContainsKey("DeputyMeteringOverproof_NO_3"))
                        {
                            // Stores A131 for NO_3, one past NO_2's A130.
                            ImportantAlarm.Add("DeputyMeteringOverproof_NO_3", "A131");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("DeputyMeteringOverproof_NO_3"))
                        {
                            ImportantAlarm.Remove("DeputyMeteringOverproof_NO_3");
                        }
                    }
                    AlarmChange();
                    //接口：报警信息事件
                    if (ScaleAlarmEvent != null) ScaleAlarmEvent(AlarmEnum.MeasuringSurplus, 0, 2, value, "A131", null);
                    // Stored last, keeping the same order as the other deputy flags.
                    _DeputyMeteringOverproof_NO_3 = value;
                }
            }
        }
        /// <summary>
        /// 副称4计量超量（A132）
        /// </summary>
        public bool DeputyMeteringOverproof_NO_4
        { 
            get { return _DeputyMeteringOverproof_NO_4; }
            set 
            {
                if (_DeputyMeteringOverproof_NO_4 != value)
                {
                    if (value)
                    {
                        //如果已经存在则不添加
                        if (!ImportantAlarm.ContainsKey("DeputyMeteringOverproof_NO_4"))
                        {
                            // A132 = 128 + 4.
                            ImportantAlarm.Add("DeputyMeteringOverproof_NO_4", "A132");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("DeputyMeteringOverproof_NO_4"))
                        {
                            ImportantAlarm.Remove("DeputyMeteringOverproof_NO_4");
                        }
                    }
                    // AlarmChange is called once per actual transition of this flag, never on a
                    // write that repeats the stored value.
                    AlarmChange();
                    //接口：报警信息事件
                    if (ScaleAlarmEvent != null) ScaleAlarmEvent(AlarmEnum.MeasuringSurplus, 0, 2, value, "A132", null);
                    _DeputyMeteringOverproof_NO_4 = value;
                }
            }
        }
        /// <summary>
        /// 副称5计量超量（A133）
        /// </summary>
        public bool DeputyMeteringOverproof_NO_5
        { 
            get { return _DeputyMeteringOverproof_NO_5; }
            set 
            {
                if (_DeputyMeteringOverproof_NO_5 != value)
                {
                    if (value)
                    {
                        //如果已经存在则不添加
                        if (!ImportantAlarm.ContainsKey("DeputyMeteringOverproof_NO_5"))
                        {
                            // A133 for NO_5. The Add is skipped, not overwritten, when the key
                            // already exists.
                            ImportantAlarm.Add("DeputyMeteringOverproof_NO_5", "A133");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("DeputyMeteringOverproof_NO_5"))
                        {
                            ImportantAlarm.Remove("DeputyMeteringOverproof_NO_5");
                        }
                    }
                    // The collection is updated before AlarmChange here too, so AlarmChange sees
                    // NO_5's entry already present or already gone.
                    AlarmChange();
                    //接口：报警信息事件
                    if (ScaleAlarmEvent != null) ScaleAlarmEvent(AlarmEnum.MeasuringSurplus, 0, 2, value, "A133", null);
                    _DeputyMeteringOverproof_NO_5 = value;
                }
            }
        }
        /// <summary>
        /// 副称6计量超量（A134）
        /// </summary>
        public bool DeputyMeteringOverproof_NO_6
        { 
            get { return _DeputyMeteringOverproof_NO_6; }
            set 
            {
                if (_DeputyMeteringOverproof_NO_6 != value)
                {
                    if (value)
                    {
                        //如果已经存在则不添加
                        if (!ImportantAlarm.ContainsKey("DeputyMeteringOverproof_NO_6"))
                        {
                            // A134 = 128 + 6.
                            ImportantAlarm.Add("DeputyMeteringOverproof_NO_6", "A134");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("DeputyMeteringOverproof_NO_6"))
                        {
                            ImportantAlarm.Remove("DeputyMeteringOverproof_NO_6");
                        }
                    }
                    AlarmChange();
                    //接口：报警信息事件
                    if (ScaleAlarmEvent != null) ScaleAlarmEvent(AlarmEnum.MeasuringSurplus, 0, 2, value, "A134", null);
                    // Field written after the event, as in every setter in this class.
                    _DeputyMeteringOverproof_NO_6 = value;
                }
            }
        }
        /// <summary>
        /// 副称7计量超量（A135）
        /// </summary>
        public bool DeputyMeteringOverproof_NO_7
        { 
            get { return _DeputyMeteringOverproof_NO_7; }
            set 
            {
                if (_DeputyMeteringOverproof_NO_7 != value)
                {
                    if (value)
                    {
                        //如果已经存在则不添加
                        if (!ImportantAlarm.ContainsKey("DeputyMeteringOverproof_NO_7"))
                        {
                            // A135 for NO_7.
                            ImportantAlarm.Add("DeputyMeteringOverproof_NO_7", "A135");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("DeputyMeteringOverproof_NO_7"))
                        {
                            ImportantAlarm.Remove("DeputyMeteringOverproof_NO_7");
                        }
                    }
                    AlarmChange();
                    //接口：报警信息事件
                    if (ScaleAlarmEvent != null) ScaleAlarmEvent(AlarmEnum.MeasuringSurplus, 0, 2, value, "A135", null);
                    // Until this assignment runs, the getter returns the previous state of NO_7.
                    _DeputyMeteringOverproof_NO_7 = value;
                }
            }
        }
        /// <summary>
        /// 副称8计量超量（A136）
        /// </summary>
        public bool DeputyMeteringOverproof_NO_8
        { 
            get { return _DeputyMeteringOverproof_NO_8; }
            set 
            {
                if (_DeputyMeteringOverproof_NO_8 != value)
                {
                    if (value)
                    {
                        //如果已经存在则不添加
                        if (!ImportantAlarm.ContainsKey("DeputyMeteringOverproof_NO_8"))
                        {
                            // A136 = 128 + 8.
                            ImportantAlarm.Add("DeputyMeteringOverproof_NO_8", "A136");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("DeputyMeteringOverproof_NO_8"))
                        {
                            ImportantAlarm.Remove("DeputyMeteringOverproof_NO_8");
                        }
                    }
                    // Raise and clear both reach this call, so AlarmChange runs twice over one
                    // full raise-then-clear cycle of NO_8.
                    AlarmChange();
                    //接口：报警信息事件
                    if (ScaleAlarmEvent != null) ScaleAlarmEvent(AlarmEnum.MeasuringSurplus, 0, 2, value, "A136", null);
                    _DeputyMeteringOverproof_NO_8 = value;
                }
            }
        }
        /// <summary>
        /// 副称9计量超量（A137）
        /// </summary>
        public bool DeputyMeteringOverproof_NO_9
        { 
            get { return _DeputyMeteringOverproof_NO_9; }
            set 
            {
                if (_DeputyMeteringOverproof_NO_9 != value)
                {
                    if (value)
                    {
                        //如果已经存在则不添加
                        if (!ImportantAlarm.ContainsKey("DeputyMeteringOverproof_NO_9"))
                        {
                            // A137 for NO_9. It shares its suffix with the host flag
                            // HostMeteringOverproof_NO_9, but the two keys differ, so both can be
                            // active in ImportantAlarm at once.
                            ImportantAlarm.Add("DeputyMeteringOverproof_NO_9", "A137");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("DeputyMeteringOverproof_NO_9"))
                        {
                            ImportantAlarm.Remove("DeputyMeteringOverproof_NO_9");
                        }
                    }
                    AlarmChange();
                    //接口：报警信息事件
                    if (ScaleAlarmEvent != null) ScaleAlarmEvent(AlarmEnum.MeasuringSurplus, 0, 2, value, "A137", null);
                    // Stored after notification, like the other deputy flags.
                    _DeputyMeteringOverproof_NO_9 = value;
                }
            }
        }
        /// <summary>
        /// 副称10计量超量（A138）
        /// </summary>
        public bool DeputyMeteringOverproof_NO_10
        { 
            get { return _DeputyMeteringOverproof_NO_10; }
            set 
            {
                if (_DeputyMeteringOverproof_NO_10 != value)
                {
                    if (value)
                    {
                        //如果已经存在则不添加
                        if (!ImportantAlarm.ContainsKey("DeputyMeteringOverproof_NO_10"))
                        {
                            // A138 = 128 + 10.
                            ImportantAlarm.Add("DeputyMeteringOverproof_NO_10", "A138");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("DeputyMeteringOverproof_NO_10"))
                        {
                            ImportantAlarm.Remove("DeputyMeteringOverproof_NO_10");
                        }
                    }
                    // The third event argument stays 2 for every deputy flag; only the code string
                    // changes from flag to flag.
                    AlarmChange();
                    //接口：报警信息事件
                    if (ScaleAlarmEvent != null) ScaleAlarmEvent(AlarmEnum.MeasuringSurplus, 0, 2, value, "A138", null);
                    _DeputyMeteringOverproof_NO_10 = value;
                }
            }
        }
        /// <summary>
        /// 副称11计量超量（A139）
        /// </summary>
        public bool DeputyMeteringOverproof_NO_11
        { 
            get { return _DeputyMeteringOverproof_NO_11; }
            set 
            {
                if (_DeputyMeteringOverproof_NO_11 != value)
                {
                    if (value)
                    {
                        //如果已经存在则不添加
                        if (!ImportantAlarm.ContainsKey("DeputyMeteringOverproof_NO_11"))
                        {
                            // A139 for NO_11.
                            ImportantAlarm.Add("DeputyMeteringOverproof_NO_11", "A139");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("DeputyMeteringOverproof_NO_11"))
                        {
                            ImportantAlarm.Remove("DeputyMeteringOverproof_NO_11");
                        }
                    }
                    AlarmChange();
                    //接口：报警信息事件
                    if (ScaleAlarmEvent != null) ScaleAlarmEvent(AlarmEnum.MeasuringSurplus, 0, 2, value, "A139", null);
                    // Assigned last; a throwing handler leaves NO_11 at its old value.
                    _DeputyMeteringOverproof_NO_11 = value;
                }
            }
        }
        /// <summary>
        /// 副称12计量超量（A140）
        /// </summary>
        public bool DeputyMeteringOverproof_NO_12
        { 
            get { return _DeputyMeteringOverproof_NO_12; }
            set 
            {
                if (_DeputyMeteringOverproof_NO_12 != value)
                {
                    if (value)
                    {
                        //如果已经存在则不添加
                        if (!ImportantAlarm.ContainsKey("DeputyMeteringOverproof_NO_12"))
                        {
                            // NO_12 ends the deputy run at A140 (128 + 12).
                            ImportantAlarm.Add("DeputyMeteringOverproof_NO_12", "A140");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("DeputyMeteringOverproof_NO_12"))
                        {
                            ImportantAlarm.Remove("DeputyMeteringOverproof_NO_12");
                        }
                    }
                    // After this call the event again reports MeasuringSurplus with group argument
                    // 2, this time with "A140".
                    AlarmChange();
                    //接口：报警信息事件
                    if (ScaleAlarmEvent != null) ScaleAlarmEvent(AlarmEnum.MeasuringSurplus, 0, 2, value, "A140", null);
                    _DeputyMeteringOverproof_NO_12 = value;
                }
            }
        }

        /// <summary>
        /// 液体1计量超量（A162）
        /// </summary>
        public bool LiquidMeteringOverproof_NO_1
        { 
            // Liquid codes follow 161 + suffix: NO_1 gives A162 and NO_12 gives A173.
            get { return _LiquidMeteringOverproof_NO_1; }
            set 
            {
                if (_LiquidMeteringOverproof_NO_1 != value)
                {
                    if (value)
                    {
                        //如果已经存在则不添加
                        if (!ImportantAlarm.ContainsKey("LiquidMeteringOverproof_NO_1"))
                        {
                            // Stores A162 under the key "LiquidMeteringOverproof_NO_1". This key
                            // cannot collide with the host or deputy keys because the name prefix
                            // differs.
                            ImportantAlarm.Add("LiquidMeteringOverproof_NO_1", "A162");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("LiquidMeteringOverproof_NO_1"))
                        {
                            ImportantAlarm.Remove("LiquidMeteringOverproof_NO_1");
                        }
                    }
                    // The liquid flags pass 3 as the third event argument, the last of the three
                    // MeasuringSurplus groups after host (1) and deputy (2).
                    AlarmChange();
                    //接口：报警信息事件
                    if (ScaleAlarmEvent != null) ScaleAlarmEvent(AlarmEnum.MeasuringSurplus, 0, 3, value, "A162", null);
                    // Stored after the event, so handlers still read the old liquid state.
                    _LiquidMeteringOverproof_NO_1 = value;
                }
            }
        }
        /// <summary>
        /// 液体2计量超量（A163）
        /// </summary>
        public bool LiquidMeteringOverproof_NO_2
        { 
            get { return _LiquidMeteringOverproof_NO_2; }
            set 
            {
                // Only a real transition of this flag continues past this point.
                if (_LiquidMeteringOverproof_NO_2 != value)
                {
                    if (value)
                    {
                        //如果已经存在则不添加
                        if (!ImportantAlarm.ContainsKey("LiquidMeteringOverproof_NO_2"))
                        {
                            // A163 = 161 + 2.
                            ImportantAlarm.Add("LiquidMeteringOverproof_NO_2", "A163");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("LiquidMeteringOverproof_NO_2"))
                        {
                            ImportantAlarm.Remove("LiquidMeteringOverproof_NO_2");
                        }
                    }
                    // Runs AlarmChange with A163 already added or removed from ImportantAlarm.
                    AlarmChange();
                    //接口：报警信息事件
                    if (ScaleAlarmEvent != null) ScaleAlarmEvent(AlarmEnum.MeasuringSurplus, 0, 3, value, "A163", null);
                    _LiquidMeteringOverproof_NO_2 = value;
                }
            }
        }
        /// <summary>
        /// 液体3计量超量（A164）
        /// </summary>
        public bool LiquidMeteringOverproof_NO_3
        { 
            get { return _LiquidMeteringOverproof_NO_3; }
            set 
            {
                if (_LiquidMeteringOverproof_NO_3 != value)
                {
                    if (value)
                    {
                        //如果已经存在则不添加
                        if (!ImportantAlarm.ContainsKey("LiquidMeteringOverproof_NO_3"))
                        {
                            // A164 for NO_3.
                            ImportantAlarm.Add("LiquidMeteringOverproof_NO_3", "A164");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("LiquidMeteringOverproof_NO_3"))
                        {
                            ImportantAlarm.Remove("LiquidMeteringOverproof_NO_3");
                        }
                    }
                    AlarmChange();
                    //接口：报警信息事件
                    if (ScaleAlarmEvent != null) ScaleAlarmEvent(AlarmEnum.MeasuringSurplus, 0, 3, value, "A164", null);
                    // Written after notification, as for every other flag.
                    _LiquidMeteringOverproof_NO_3 = value;
                }
            }
        }
        /// <summary>
        /// 液体4计量超量（A165）
        /// </summary>
        public bool LiquidMeteringOverproof_NO_4
        { 
            get { return _LiquidMeteringOverproof_NO_4; }
            set 
            {
                if (_LiquidMeteringOverproof_NO_4 != value)
                {
                    if (value)
                    {
                        //如果已经存在则不添加
                        if (!ImportantAlarm.ContainsKey("LiquidMeteringOverproof_NO_4"))
                        {
                            // A165 = 161 + 4.
                            ImportantAlarm.Add("LiquidMeteringOverproof_NO_4", "A165");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("LiquidMeteringOverproof_NO_4"))
                        {
                            ImportantAlarm.Remove("LiquidMeteringOverproof_NO_4");
                        }
                    }
                    // The event that follows fires only when ScaleAlarmEvent has subscribers;
                    // AlarmChange here runs regardless.
                    AlarmChange();
                    //接口：报警信息事件
                    if (ScaleAlarmEvent != null) ScaleAlarmEvent(AlarmEnum.MeasuringSurplus, 0, 3, value, "A165", null);
                    _LiquidMeteringOverproof_NO_4 = value;
                }
            }
        }
        /// <summary>
        /// 液体5计量超量（A166）
        /// </summary>
        public bool LiquidMeteringOverproof_NO_5
        { 
            get { return _LiquidMeteringOverproof_NO_5; }
            set 
            {
                if (_LiquidMeteringOverproof_NO_5 != value)
                {
                    if (value)
                    {
                        //如果已经存在则不添加
                        if (!ImportantAlarm.ContainsKey("LiquidMeteringOverproof_NO_5"))
                        {
                            // A166 for NO_5.
                            ImportantAlarm.Add("LiquidMeteringOverproof_NO_5", "A166");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("LiquidMeteringOverproof_NO_5"))
                        {
                            ImportantAlarm.Remove("LiquidMeteringOverproof_NO_5");
                        }
                    }
                    AlarmChange();
                    //接口：报警信息事件
                    if (ScaleAlarmEvent != null) ScaleAlarmEvent(AlarmEnum.MeasuringSurplus, 0, 3, value, "A166", null);
                    // Assigned last so the getter changes only once the notifications are done.
                    _LiquidMeteringOverproof_NO_5 = value;
                }
            }
        }
        /// <summary>
        /// 液体6计量超量（A167）
        /// </summary>
        public bool LiquidMeteringOverproof_NO_6
        { 
            get { return _LiquidMeteringOverproof_NO_6; }
            set 
            {
                if (_LiquidMeteringOverproof_NO_6 != value)
                {
                    if (value)
                    {
                        //如果已经存在则不添加
                        if (!ImportantAlarm.ContainsKey("LiquidMeteringOverproof_NO_6"))
                        {
                            // A167 = 161 + 6.
                            ImportantAlarm.Add("LiquidMeteringOverproof_NO_6", "A167");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("LiquidMeteringOverproof_NO_6"))
                        {
                            ImportantAlarm.Remove("LiquidMeteringOverproof_NO_6");
                        }
                    }
                    // Both directions of change reach this call for NO_6.
                    AlarmChange();
                    //接口：报警信息事件
                    if (ScaleAlarmEvent != null) ScaleAlarmEvent(AlarmEnum.MeasuringSurplus, 0, 3, value, "A167", null);
                    _LiquidMeteringOverproof_NO_6 = value;
                }
            }
        }
        /// <summary>
        /// 液体7计量超量（A168）
        /// </summary>
        public bool LiquidMeteringOverproof_NO_7
        { 
            get { return _LiquidMeteringOverproof_NO_7; }
            set 
            {
                if (_LiquidMeteringOverproof_NO_7 != value)
                {
                    if (value)
                    {
                        //如果已经存在则不添加
                        if (!ImportantAlarm.ContainsKey("LiquidMeteringOverproof_NO_7"))
                        {
                            // A168 for NO_7.
                            ImportantAlarm.Add("LiquidMeteringOverproof_NO_7", "A168");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("LiquidMeteringOverproof_NO_7"))
                        {
                            ImportantAlarm.Remove("LiquidMeteringOverproof_NO_7");
                        }
                    }
                    AlarmChange();
                    //接口：报警信息事件
                    if (ScaleAlarmEvent != null) ScaleAlarmEvent(AlarmEnum.MeasuringSurplus, 0, 3, value, "A168", null);
                    // Stored after the event for NO_7 as well.
                    _LiquidMeteringOverproof_NO_7 = value;
                }
            }
        }
        /// <summary>
        /// 液体8计量超量（A169）
        /// </summary>
        public bool LiquidMeteringOverproof_NO_8
        { 
            get { return _LiquidMeteringOverproof_NO_8; }
            set 
            {
                if (_LiquidMeteringOverproof_NO_8 != value)
                {
                    if (value)
                    {
                        //如果已经存在则不添加
                        if (!ImportantAlarm.ContainsKey("LiquidMeteringOverproof_NO_8"))
                        {
                            // A169 = 161 + 8.
                            ImportantAlarm.Add("LiquidMeteringOverproof_NO_8", "A169");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("LiquidMeteringOverproof_NO_8"))
                        {
                            ImportantAlarm.Remove("LiquidMeteringOverproof_NO_8");
                        }
                    }
                    // Called after the NO_8 entry has been updated in ImportantAlarm.
                    AlarmChange();
                    //接口：报警信息事件
                    if (ScaleAlarmEvent != null) ScaleAlarmEvent(AlarmEnum.MeasuringSurplus, 0, 3, value, "A169", null);
                    _LiquidMeteringOverproof_NO_8 = value;
                }
            }
        }
        /// <summary>
        /// 液体9计量超量（A170）
        /// </summary>
        public bool LiquidMeteringOverproof_NO_9
        { 
            get { return _LiquidMeteringOverproof_NO_9; }
            set 
            {
                if (_LiquidMeteringOverproof_NO_9 != value)
                {
                    if (value)
                    {
                        //如果已经存在则不添加
                        if (!ImportantAlarm.ContainsKey("LiquidMeteringOverproof_NO_9"))
                        {
                            // A170 for NO_9, distinct from the host and deputy NO_9 codes A103 and
                            // A137.
                            ImportantAlarm.Add("LiquidMeteringOverproof_NO_9", "A170");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("LiquidMeteringOverproof_NO_9"))
                        {
                            ImportantAlarm.Remove("LiquidMeteringOverproof_NO_9");
                        }
                    }
                    AlarmChange();
                    //接口：报警信息事件
                    if (ScaleAlarmEvent != null) ScaleAlarmEvent(AlarmEnum.MeasuringSurplus, 0, 3, value, "A170", null);
                    // Field updated after the notification, following the same order again.
                    _LiquidMeteringOverproof_NO_9 = value;
                }
            }
        }
        /// <summary>
        /// 液体10计量超量（A171）
        /// </summary>
        public bool LiquidMeteringOverproof_NO_10
        { 
            get { return _LiquidMeteringOverproof_NO_10; }
            set 
            {
                if (_LiquidMeteringOverproof_NO_10 != value)
                {
                    if (value)
                    {
                        //如果已经存在则不添加
                        if (!ImportantAlarm.ContainsKey("LiquidMeteringOverproof_NO_10"))
                        {
                            // A171 = 161 + 10.
                            ImportantAlarm.Add("LiquidMeteringOverproof_NO_10", "A171");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("LiquidMeteringOverproof_NO_10"))
                        {
                            ImportantAlarm.Remove("LiquidMeteringOverproof_NO_10");
                        }
                    }
                    // The liquid group argument stays 3 here too; only the code "A171" identifies
                    // NO_10 to a listener.
                    AlarmChange();
                    //接口：报警信息事件
                    if (ScaleAlarmEvent != null) ScaleAlarmEvent(AlarmEnum.MeasuringSurplus, 0, 3, value, "A171", null);
                    _LiquidMeteringOverproof_NO_10 = value;
                }
            }
        }
        /// <summary>
        /// 液体11计量超量（A172）
        /// </summary>
        public bool LiquidMeteringOverproof_NO_11
        { 
            get { return _LiquidMeteringOverproof_NO_11; }
            set 
            {
                if (_LiquidMeteringOverproof_NO_11 != value)
                {
                    if (value)
                    {
                        //如果已经存在则不添加
                        if (!ImportantAlarm.ContainsKey("LiquidMeteringOverproof_NO_11"))
                        {
                            // A172 for NO_11.
                            ImportantAlarm.Add("LiquidMeteringOverproof_NO_11", "A172");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("LiquidMeteringOverproof_NO_11"))
                        {
                            ImportantAlarm.Remove("LiquidMeteringOverproof_NO_11");
                        }
                    }
                    AlarmChange();
                    //接口：报警信息事件
                    if (ScaleAlarmEvent != null) ScaleAlarmEvent(AlarmEnum.MeasuringSurplus, 0, 3, value, "A172", null);
                    // Assigned last for NO_11.
                    _LiquidMeteringOverproof_NO_11 = value;
                }
            }
        }
        /// <summary>
        /// 液体12计量超量（A173）
        /// </summary>
        public bool LiquidMeteringOverproof_NO_12
        { 
            get { return _LiquidMeteringOverproof_NO_12; }
            set 
            {
                if (_LiquidMeteringOverproof_NO_12 != value)
                {
                    if (value)
                    {
                        //如果已经存在则不添加
                        if (!ImportantAlarm.ContainsKey("LiquidMeteringOverproof_NO_12"))
                        {
                            // NO_12 closes the liquid run at A173 (161 + 12).
                            ImportantAlarm.Add("LiquidMeteringOverproof_NO_12", "A173");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("LiquidMeteringOverproof_NO_12"))
                        {
                            ImportantAlarm.Remove("LiquidMeteringOverproof_NO_12");
                        }
                    }
                    // This is the last MeasuringSurplus flag in the class; the remaining three
                    // report a different event kind.
                    AlarmChange();
                    //接口：报警信息事件
                    if (ScaleAlarmEvent != null) ScaleAlarmEvent(AlarmEnum.MeasuringSurplus, 0, 3, value, "A173", null);
                    _LiquidMeteringOverproof_NO_12 = value;
                }
            }
        }

        /// <summary>
        /// 主料仓螺旋底料位过低_01（A567）
        /// </summary>
        public bool HostSpiralStorageBucketLowbinlevel_01
        { 
            // The bin-level flags use two-digit suffixes and codes of 566 + suffix: _01 gives A567
            // and _03 gives A569.
            get { return _HostSpiralStorageBucketLowbinlevel_01; }
            set 
            {
                if (_HostSpiralStorageBucketLowbinlevel_01 != value)
                {
                    if (value)
                    {
                        //如果已经存在则不添加
                        if (!ImportantAlarm.ContainsKey("HostSpiralStorageBucketLowbinlevel_01"))
                        {
                            // A567 goes into the same ImportantAlarm collection as the metering
                            // codes. Anything that reads the collection sees these bin flags mixed
                            // in with the metering alarms.
                            ImportantAlarm.Add("HostSpiralStorageBucketLowbinlevel_01", "A567");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("HostSpiralStorageBucketLowbinlevel_01"))
                        {
                            ImportantAlarm.Remove("HostSpiralStorageBucketLowbinlevel_01");
                        }
                    }
                    // These three flags report AlarmEnum.OtherAlarm with 100 as the third argument
                    // instead of MeasuringSurplus. A listener that filters on MeasuringSurplus
                    // will not see them, while ImportantAlarm and AlarmChange treat them the same
                    // as the metering flags.
                    AlarmChange();
                    //接口：报警信息事件
                    if (ScaleAlarmEvent != null) ScaleAlarmEvent(AlarmEnum.OtherAlarm, 0, 100, value, "A567", null);
                    // Stored after the event, matching the metering flags' order.
                    _HostSpiralStorageBucketLowbinlevel_01 = value;
                }
            }
        }
        /// <summary>
        /// 主料仓螺旋底料位过低_02（A568）
        /// </summary>
        public bool HostSpiralStorageBucketLowbinlevel_02
        { 
            get { return _HostSpiralStorageBucketLowbinlevel_02; }
            set 
            {
                if (_HostSpiralStorageBucketLowbinlevel_02 != value)
                {
                    if (value)
                    {
                        //如果已经存在则不添加
                        if (!ImportantAlarm.ContainsKey("HostSpiralStorageBucketLowbinlevel_02"))
                        {
                            // A568 = 566 + 2.
                            ImportantAlarm.Add("HostSpiralStorageBucketLowbinlevel_02", "A568");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("HostSpiralStorageBucketLowbinlevel_02"))
                        {
                            ImportantAlarm.Remove("HostSpiralStorageBucketLowbinlevel_02");
                        }
                    }
                    // As with _01, this change is reported as OtherAlarm with group argument 100.
                    AlarmChange();
                    //接口：报警信息事件
                    if (ScaleAlarmEvent != null) ScaleAlarmEvent(AlarmEnum.OtherAlarm, 0, 100, value, "A568", null);
                    _HostSpiralStorageBucketLowbinlevel_02 = value;
                }
            }
        }
        /// <summary>
        /// 主料仓螺旋底料位过低_03（A569）
        /// </summary>
        public bool HostSpiralStorageBucketLowbinlevel_03
        { 
            get { return _HostSpiralStorageBucketLowbinlevel_03; }
            set 
            {
                if (_HostSpiralStorageBucketLowbinlevel_03 != value)
                {
                    if (value)
                    {
                        //如果已经存在则不添加
                        if (!ImportantAlarm.ContainsKey("HostSpiralStorageBucketLowbinlevel_03"))
                        {
                            // A569 for _03, the last code in this class.
                            ImportantAlarm.Add("HostSpiralStorageBucketLowbinlevel_03", "A569");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("HostSpiralStorageBucketLowbinlevel_03"))
                        {
                            ImportantAlarm.Remove("HostSpiralStorageBucketLowbinlevel_03");
                        }
                    }
                    // AlarmChange sees the _03 entry already updated. The OtherAlarm event
                    // follows, then the field is stored.
                    AlarmChange(); 
                    //接口：报警信息事件
                    if (ScaleAlarmEvent != null) ScaleAlarmEvent(AlarmEnum.OtherAlarm, 0, 100, value, "A569", null);
                    // The final assignment completes the same change-guarded sequence used by all
                    // thirty-one flags.
                    _HostSpiralStorageBucketLowbinlevel_03 = value;
                }
            }
        }
        #endregion
        #endregion
    }
}
