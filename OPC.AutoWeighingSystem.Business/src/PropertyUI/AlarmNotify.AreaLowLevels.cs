/*
 * Keeps a set of boolean level signals and turns each change of one into an alarm entry and an
 * alarm event. Every setter follows one order. A write equal to the stored value is ignored.
 * Otherwise the setter adds or removes the property's own name as a key in ImportantAlarm, with
 * that signal's alarm code as the value, then calls AlarmChange, then raises ScaleAlarmEvent when
 * it has subscribers, and only then stores the new value. ImportantAlarm is the state all the
 * setters share. As long as only these setters touch it, its keys are the names of the signals
 * currently true. Code run from AlarmChange or from event handlers still reads the previous value
 * through the getters.
 */
using System.Collections.Generic;
using System.ComponentModel;
using static OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum;

namespace OPC.AutoWeighingSystem.Business.PropertyUI
{
    public partial class AlarmNotify : INotifyPropertyChanged
    {
        /// <summary>
        /// 一区配料仓低料位料位器 NO:9 高
        /// </summary>
        public bool OneAreaLowDataLevel_NO_9
        {
            // Returns the backing field only and never looks at ImportantAlarm, so the two can
            // disagree if other code edits that collection directly.
            get
            {
                return _OneAreaLowDataLevel_NO_9;
            }
            set
            {
                // Only a real transition does any work. Writing true over true, or false over
                // false, skips the collection update, the AlarmChange call and the event entirely.
                if (_OneAreaLowDataLevel_NO_9 != value)
                {
                    if (value)
                    {
                        // The key is the property name, so each signal owns one entry at most. The
                        // check stops a second Add for the same key, for example after an earlier
                        // write threw before the field was stored.
                        if (!ImportantAlarm.ContainsKey("OneAreaLowDataLevel_NO_9"))
                        {
                            // Stores code A115 against this signal's key; the same code is sent in
                            // the event below, so the collection entry and the event agree.
                            ImportantAlarm.Add("OneAreaLowDataLevel_NO_9", "A115");
                        }
                    }
                    else
                    {
                        // Removal is guarded too. Clearing a signal whose key is already gone
                        // leaves the collection as it is but still goes on to AlarmChange and the
                        // event.
                        if (ImportantAlarm.ContainsKey("OneAreaLowDataLevel_NO_9"))
                        {
                            ImportantAlarm.Remove("OneAreaLowDataLevel_NO_9");
                        }
                    }
                    // Runs after ImportantAlarm has been updated, so AlarmChange sees the
                    // collection with this signal already added or removed.
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        // Sends the MeasuringSurplus category, the literals 0 and 100, the new
                        // state, code A115 and null. The event fires for both true and false, so
                        // subscribers must use the bool argument to tell a raised alarm from a
                        // cleared one.
                        ScaleAlarmEvent(AlarmEnum.MeasuringSurplus, 0, 100, value, "A115", null);
                    }
                    // The field is written last, so during AlarmChange and the handlers the getter
                    // still returns the old state. If either throws, the field keeps the old value
                    // and the next identical write passes the guard again.
                    _OneAreaLowDataLevel_NO_9 = value;
                }
            }
        }
        /// <summary>
        /// 一区配料仓低料位料位器 NO:10 高
        /// </summary>
        public bool OneAreaLowDataLevel_NO_10
        {
            get
            {
                return _OneAreaLowDataLevel_NO_10;
            }
            set
            {
                // Example: starting from false, setting true adds the pair
                // ("OneAreaLowDataLevel_NO_10", "A116"), calls AlarmChange, raises the event with
                // true and stores true. Setting true again then changes nothing.
                if (_OneAreaLowDataLevel_NO_10 != value)
                {
                    if (value)
                    {
                        // Guarded so the Add cannot run for a key already present; the key text
                        // matches this property's name.
                        if (!ImportantAlarm.ContainsKey("OneAreaLowDataLevel_NO_10"))
                        {
                            ImportantAlarm.Add("OneAreaLowDataLevel_NO_10", "A116");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("OneAreaLowDataLevel_NO_10"))
                        {
                            ImportantAlarm.Remove("OneAreaLowDataLevel_NO_10");
                        }
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        // Reports code A116 under MeasuringSurplus with the new state; a change to
                        // false goes out through this same call.
                        ScaleAlarmEvent(AlarmEnum.MeasuringSurplus, 0, 100, value, "A116", null);
                    }
                    _OneAreaLowDataLevel_NO_10 = value;
                }
            }
        }
        /// <summary>
        /// 一区配料仓低料位料位器 NO:11 高
        /// </summary>
        public bool OneAreaLowDataLevel_NO_11
        {
            get
            {
                return _OneAreaLowDataLevel_NO_11;
            }
            set
            {
                // Example: from true, setting false removes the key "OneAreaLowDataLevel_NO_11",
                // calls AlarmChange, raises the event with false and A117, and then stores false.
                if (_OneAreaLowDataLevel_NO_11 != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("OneAreaLowDataLevel_NO_11"))
                        {
                            // Codes in this group rise by one per number: A115 for NO_9 up to A118
                            // for NO_12.
                            ImportantAlarm.Add("OneAreaLowDataLevel_NO_11", "A117");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("OneAreaLowDataLevel_NO_11"))
                        {
                            ImportantAlarm.Remove("OneAreaLowDataLevel_NO_11");
                        }
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        ScaleAlarmEvent(AlarmEnum.MeasuringSurplus, 0, 100, value, "A117", null);
                    }
                    // Assigned after the event, as in every setter in this class, so handlers
                    // reading this property see the value before the change.
                    _OneAreaLowDataLevel_NO_11 = value;
                }
            }
        }
        /// <summary>
        /// 一区配料仓低料位料位器 NO:12 高
        /// </summary>
        public bool OneAreaLowDataLevel_NO_12
        {
            get
            {
                return _OneAreaLowDataLevel_NO_12;
            }
            set
            {
                // The guard compares with the stored field, not with ImportantAlarm, so whether
                // work is done depends only on the last stored value.
                if (_OneAreaLowDataLevel_NO_12 != value)
                {
                    if (value)
                    {
                        // The key literal is typed by hand and not tied to the property name by
                        // nameof, so renaming the property leaves the key unchanged. AlarmChange
                        // and any reader of ImportantAlarm would still see the old name.
                        if (!ImportantAlarm.ContainsKey("OneAreaLowDataLevel_NO_12"))
                        {
                            ImportantAlarm.Add("OneAreaLowDataLevel_NO_12", "A118");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("OneAreaLowDataLevel_NO_12"))
                        {
                            ImportantAlarm.Remove("OneAreaLowDataLevel_NO_12");
                        }
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        // Code A118 with MeasuringSurplus; the same code is written into
                        // ImportantAlarm above.
                        ScaleAlarmEvent(AlarmEnum.MeasuringSurplus, 0, 100, value, "A118", null);
                    }
                    _OneAreaLowDataLevel_NO_12 = value;
                }
            }
        }
        /// <summary>
        /// 一区液体配料仓低料位料位器 NO:1 高
        /// </summary>
        public bool OneAreaLiquidLowDataLevel_NO_1
        {
            get
            {
                return _OneAreaLiquidLowDataLevel_NO_1;
            }
            set
            {
                // Same transition guard as the other setters. A repeated true from a polling
                // source costs nothing and raises no duplicate event.
                if (_OneAreaLiquidLowDataLevel_NO_1 != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("OneAreaLiquidLowDataLevel_NO_1"))
                        {
                            // Stores A174. In this group the codes rise by one per number: A174
                            // for NO_1 to A181 for NO_8.
                            ImportantAlarm.Add("OneAreaLiquidLowDataLevel_NO_1", "A174");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("OneAreaLiquidLowDataLevel_NO_1"))
                        {
                            ImportantAlarm.Remove("OneAreaLiquidLowDataLevel_NO_1");
                        }
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        // MeasuringSurplus is passed with code A174, matching the entry added
                        // above.
                        ScaleAlarmEvent(AlarmEnum.MeasuringSurplus, 0, 100, value, "A174", null);
                    }
                    _OneAreaLiquidLowDataLevel_NO_1 = value;
                }
            }
        }
        /// <summary>
        /// 一区液体配料仓低料位料位器 NO:2 高
        /// </summary>
        public bool OneAreaLiquidLowDataLevel_NO_2
        {
            get
            {
                return _OneAreaLiquidLowDataLevel_NO_2;
            }
            set
            {
                // Example: writes of true, true, false in turn give one Add, one Remove and two
                // events, carrying true then false; the middle write is dropped by this check.
                if (_OneAreaLiquidLowDataLevel_NO_2 != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("OneAreaLiquidLowDataLevel_NO_2"))
                        {
                            // Key "OneAreaLiquidLowDataLevel_NO_2" paired with code A175; the
                            // ContainsKey check keeps it to one entry.
                            ImportantAlarm.Add("OneAreaLiquidLowDataLevel_NO_2", "A175");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("OneAreaLiquidLowDataLevel_NO_2"))
                        {
                            ImportantAlarm.Remove("OneAreaLiquidLowDataLevel_NO_2");
                        }
                    }
                    // Called on both raise and clear, after the collection change and before the
                    // event.
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        ScaleAlarmEvent(AlarmEnum.MeasuringSurplus, 0, 100, value, "A175", null);
                    }
                    _OneAreaLiquidLowDataLevel_NO_2 = value;
                }
            }
        }
        /// <summary>
        /// 一区液体配料仓低料位料位器 NO:3 高
        /// </summary>
        public bool OneAreaLiquidLowDataLevel_NO_3
        {
            get
            {
                return _OneAreaLiquidLowDataLevel_NO_3;
            }
            set
            {
                // Only a change from the stored value reaches the bookkeeping below.
                if (_OneAreaLiquidLowDataLevel_NO_3 != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("OneAreaLiquidLowDataLevel_NO_3"))
                        {
                            // Stores A176 under this property's name.
                            ImportantAlarm.Add("OneAreaLiquidLowDataLevel_NO_3", "A176");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("OneAreaLiquidLowDataLevel_NO_3"))
                        {
                            ImportantAlarm.Remove("OneAreaLiquidLowDataLevel_NO_3");
                        }
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        // Sends code A176 and the new state under MeasuringSurplus.
                        ScaleAlarmEvent(AlarmEnum.MeasuringSurplus, 0, 100, value, "A176", null);
                    }
                    _OneAreaLiquidLowDataLevel_NO_3 = value;
                }
            }
        }
        /// <summary>
        /// 一区液体配料仓低料位料位器 NO:4 高
        /// </summary>
        public bool OneAreaLiquidLowDataLevel_NO_4
        {
            get
            {
                return _OneAreaLiquidLowDataLevel_NO_4;
            }
            set
            {
                // Same guard; writing the value already held leaves ImportantAlarm, AlarmChange
                // and the event untouched.
                if (_OneAreaLiquidLowDataLevel_NO_4 != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("OneAreaLiquidLowDataLevel_NO_4"))
                        {
                            // Stores A177 for this signal; the key must stay equal to the string
                            // removed in the else branch, or clearing would leave the entry
                            // behind.
                            ImportantAlarm.Add("OneAreaLiquidLowDataLevel_NO_4", "A177");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("OneAreaLiquidLowDataLevel_NO_4"))
                        {
                            ImportantAlarm.Remove("OneAreaLiquidLowDataLevel_NO_4");
                        }
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        // Code A177 with MeasuringSurplus and the new state.
                        ScaleAlarmEvent(AlarmEnum.MeasuringSurplus, 0, 100, value, "A177", null);
                    }
                    _OneAreaLiquidLowDataLevel_NO_4 = value;
                }
            }
        }
        /// <summary>
        /// 一区液体配料仓低料位料位器 NO:5 高
        /// </summary>
        public bool OneAreaLiquidLowDataLevel_NO_5
        {
            get
            {
                return _OneAreaLiquidLowDataLevel_NO_5;
            }
            set
            {
                // The transition check is the only filter; there is no debounce, so a signal that
                // toggles on each write produces one event per toggle.
                if (_OneAreaLiquidLowDataLevel_NO_5 != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("OneAreaLiquidLowDataLevel_NO_5"))
                        {
                            // Stores A178 against "OneAreaLiquidLowDataLevel_NO_5".
                            ImportantAlarm.Add("OneAreaLiquidLowDataLevel_NO_5", "A178");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("OneAreaLiquidLowDataLevel_NO_5"))
                        {
                            ImportantAlarm.Remove("OneAreaLiquidLowDataLevel_NO_5");
                        }
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        ScaleAlarmEvent(AlarmEnum.MeasuringSurplus, 0, 100, value, "A178", null);
                    }
                    // Stored last, after the handlers have run with the old getter value.
                    _OneAreaLiquidLowDataLevel_NO_5 = value;
                }
            }
        }
        /// <summary>
        /// 一区液体配料仓低料位料位器 NO:6 高
        /// </summary>
        public bool OneAreaLiquidLowDataLevel_NO_6
        {
            get
            {
                return _OneAreaLiquidLowDataLevel_NO_6;
            }
            set
            {
                // Example: from false, setting true adds A179 and raises the event with true; a
                // later false removes the entry and raises it with false.
                if (_OneAreaLiquidLowDataLevel_NO_6 != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("OneAreaLiquidLowDataLevel_NO_6"))
                        {
                            ImportantAlarm.Add("OneAreaLiquidLowDataLevel_NO_6", "A179");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("OneAreaLiquidLowDataLevel_NO_6"))
                        {
                            ImportantAlarm.Remove("OneAreaLiquidLowDataLevel_NO_6");
                        }
                    }
                    // Sees ImportantAlarm already holding or lacking this signal's key.
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        ScaleAlarmEvent(AlarmEnum.MeasuringSurplus, 0, 100, value, "A179", null);
                    }
                    _OneAreaLiquidLowDataLevel_NO_6 = value;
                }
            }
        }
        /// <summary>
        /// 一区液体配料仓低料位料位器 NO:7 高
        /// </summary>
        public bool OneAreaLiquidLowDataLevel_NO_7
        {
            get
            {
                return _OneAreaLiquidLowDataLevel_NO_7;
            }
            set
            {
                // Only a change from the stored state goes on.
                if (_OneAreaLiquidLowDataLevel_NO_7 != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("OneAreaLiquidLowDataLevel_NO_7"))
                        {
                            // Stores A180 under this property's name.
                            ImportantAlarm.Add("OneAreaLiquidLowDataLevel_NO_7", "A180");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("OneAreaLiquidLowDataLevel_NO_7"))
                        {
                            ImportantAlarm.Remove("OneAreaLiquidLowDataLevel_NO_7");
                        }
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        // Code A180 under MeasuringSurplus.
                        ScaleAlarmEvent(AlarmEnum.MeasuringSurplus, 0, 100, value, "A180", null);
                    }
                    _OneAreaLiquidLowDataLevel_NO_7 = value;
                }
            }
        }
        /// <summary>
        /// 一区液体配料仓低料位料位器 NO:8 高
        /// </summary>
        public bool OneAreaLiquidLowDataLevel_NO_8
        {
            get
            {
                return _OneAreaLiquidLowDataLevel_NO_8;
            }
            set
            {
                // Last signal of this group; same guard and order as the others.
                if (_OneAreaLiquidLowDataLevel_NO_8 != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("OneAreaLiquidLowDataLevel_NO_8"))
                        {
                            // Stores A181, the top code of the A174 to A181 run.
                            ImportantAlarm.Add("OneAreaLiquidLowDataLevel_NO_8", "A181");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("OneAreaLiquidLowDataLevel_NO_8"))
                        {
                            ImportantAlarm.Remove("OneAreaLiquidLowDataLevel_NO_8");
                        }
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        ScaleAlarmEvent(AlarmEnum.MeasuringSurplus, 0, 100, value, "A181", null);
                    }
                    // Stored after the event, so a handler that reads this property during the
                    // call sees the previous value.
                    _OneAreaLiquidLowDataLevel_NO_8 = value;
                }
            }
        }
        /// <summary>
        /// 二区配料仓低料位料位器 NO:1 高
        /// </summary>
        public bool TwoAreaLowDataLevel_NO_1
        {
            get
            {
                return _TwoAreaLowDataLevel_NO_1;
            }
            set
            {
                // The second group's setters use the same order: guard, collection update,
                // AlarmChange, event, store.
                if (_TwoAreaLowDataLevel_NO_1 != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("TwoAreaLowDataLevel_NO_1"))
                        {
                            // Stores A141. The codes here rise by one per number: A141 for NO_1 up
                            // to A152 for NO_12.
                            ImportantAlarm.Add("TwoAreaLowDataLevel_NO_1", "A141");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("TwoAreaLowDataLevel_NO_1"))
                        {
                            ImportantAlarm.Remove("TwoAreaLowDataLevel_NO_1");
                        }
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        // This setter and those for NO_2 and NO_3 pass MeasuringSurplus as the
                        // category.
                        ScaleAlarmEvent(AlarmEnum.MeasuringSurplus, 0, 100, value, "A141", null);
                    }
                    _TwoAreaLowDataLevel_NO_1 = value;
                }
            }
        }
        /// <summary>
        /// 二区配料仓低料位料位器 NO:2 高
        /// </summary>
        public bool TwoAreaLowDataLevel_NO_2
        {
            get
            {
                return _TwoAreaLowDataLevel_NO_2;
            }
            set
            {
                // Example: from false, setting true adds ("TwoAreaLowDataLevel_NO_2", "A142"),
                // calls AlarmChange, raises the event with true, then stores true.
                if (_TwoAreaLowDataLevel_NO_2 != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("TwoAreaLowDataLevel_NO_2"))
                        {
                            ImportantAlarm.Add("TwoAreaLowDataLevel_NO_2", "A142");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("TwoAreaLowDataLevel_NO_2"))
                        {
                            ImportantAlarm.Remove("TwoAreaLowDataLevel_NO_2");
                        }
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        // Code A142 under MeasuringSurplus.
                        ScaleAlarmEvent(AlarmEnum.MeasuringSurplus, 0, 100, value, "A142", null);
                    }
                    _TwoAreaLowDataLevel_NO_2 = value;
                }
            }
        }
        /// <summary>
        /// 二区配料仓低料位料位器 NO:3 高
        /// </summary>
        public bool TwoAreaLowDataLevel_NO_3
        {
            get
            {
                return _TwoAreaLowDataLevel_NO_3;
            }
            set
            {
                // The guard reads the field, so the collection is not consulted to decide whether
                // to act.
                if (_TwoAreaLowDataLevel_NO_3 != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("TwoAreaLowDataLevel_NO_3"))
                        {
                            // Stores A143 for this signal.
                            ImportantAlarm.Add("TwoAreaLowDataLevel_NO_3", "A143");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("TwoAreaLowDataLevel_NO_3"))
                        {
                            ImportantAlarm.Remove("TwoAreaLowDataLevel_NO_3");
                        }
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        // Code A143 under MeasuringSurplus with the new state.
                        ScaleAlarmEvent(AlarmEnum.MeasuringSurplus, 0, 100, value, "A143", null);
                    }
                    _TwoAreaLowDataLevel_NO_3 = value;
                }
            }
        }
        /// <summary>
        /// 二区配料仓低料位料位器 NO:4 高
        /// </summary>
        public bool TwoAreaLowDataLevel_NO_4
        {
            get
            {
                return _TwoAreaLowDataLevel_NO_4;
            }
            set
            {
                // Only a transition is handled; equal writes return without any call.
                if (_TwoAreaLowDataLevel_NO_4 != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("TwoAreaLowDataLevel_NO_4"))
                        {
                            // Stores A144 against "TwoAreaLowDataLevel_NO_4".
                            ImportantAlarm.Add("TwoAreaLowDataLevel_NO_4", "A144");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("TwoAreaLowDataLevel_NO_4"))
                        {
                            ImportantAlarm.Remove("TwoAreaLowDataLevel_NO_4");
                        }
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        // From this signal through NO_12 the category passed is OtherAlarm;
                        // subscribers that route by category receive these under OtherAlarm.
                        ScaleAlarmEvent(AlarmEnum.OtherAlarm, 0, 100, value, "A144", null);
                    }
                    _TwoAreaLowDataLevel_NO_4 = value;
                }
            }
        }
        /// <summary>
        /// 二区配料仓低料位料位器 NO:5 高
        /// </summary>
        public bool TwoAreaLowDataLevel_NO_5
        {
            get
            {
                return _TwoAreaLowDataLevel_NO_5;
            }
            set
            {
                // Same transition check as the others.
                if (_TwoAreaLowDataLevel_NO_5 != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("TwoAreaLowDataLevel_NO_5"))
                        {
                            // Stores A145 under this property's name.
                            ImportantAlarm.Add("TwoAreaLowDataLevel_NO_5", "A145");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("TwoAreaLowDataLevel_NO_5"))
                        {
                            ImportantAlarm.Remove("TwoAreaLowDataLevel_NO_5");
                        }
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        // Code A145 with OtherAlarm and the new state.
                        ScaleAlarmEvent(AlarmEnum.OtherAlarm, 0, 100, value, "A145", null);
                    }
                    _TwoAreaLowDataLevel_NO_5 = value;
                }
            }
        }
        /// <summary>
        /// 二区配料仓低料位料位器 NO:6 高
        /// </summary>
        public bool TwoAreaLowDataLevel_NO_6
        {
            get
            {
                return _TwoAreaLowDataLevel_NO_6;
            }
            set
            {
                // Example: from true, setting false removes "TwoAreaLowDataLevel_NO_6", calls
                // AlarmChange, raises the event with false and A146, then stores false.
                if (_TwoAreaLowDataLevel_NO_6 != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("TwoAreaLowDataLevel_NO_6"))
                        {
                            ImportantAlarm.Add("TwoAreaLowDataLevel_NO_6", "A146");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("TwoAreaLowDataLevel_NO_6"))
                        {
                            ImportantAlarm.Remove("TwoAreaLowDataLevel_NO_6");
                        }
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        // Sends code A146 with the OtherAlarm category.
                        ScaleAlarmEvent(AlarmEnum.OtherAlarm, 0, 100, value, "A146", null);
                    }
                    _TwoAreaLowDataLevel_NO_6 = value;
                }
            }
        }
        /// <summary>
        /// 二区配料仓低料位料位器 NO:7 高
        /// </summary>
        public bool TwoAreaLowDataLevel_NO_7
        {
            get
            {
                return _TwoAreaLowDataLevel_NO_7;
            }
            set
            {
                // Same guard; repeated equal writes produce nothing.
                if (_TwoAreaLowDataLevel_NO_7 != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("TwoAreaLowDataLevel_NO_7"))
                        {
                            // Stores A147; the check keeps the key unique.
                            ImportantAlarm.Add("TwoAreaLowDataLevel_NO_7", "A147");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("TwoAreaLowDataLevel_NO_7"))
                        {
                            ImportantAlarm.Remove("TwoAreaLowDataLevel_NO_7");
                        }
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        // Code A147 under OtherAlarm.
                        ScaleAlarmEvent(AlarmEnum.OtherAlarm, 0, 100, value, "A147", null);
                    }
                    _TwoAreaLowDataLevel_NO_7 = value;
                }
            }
        }
        /// <summary>
        /// 二区配料仓低料位料位器 NO:8 高
        /// </summary>
        public bool TwoAreaLowDataLevel_NO_8
        {
            get
            {
                return _TwoAreaLowDataLevel_NO_8;
            }
            set
            {
                // Only a change from the stored value passes.
                if (_TwoAreaLowDataLevel_NO_8 != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("TwoAreaLowDataLevel_NO_8"))
                        {
                            // Stores A148 under "TwoAreaLowDataLevel_NO_8".
                            ImportantAlarm.Add("TwoAreaLowDataLevel_NO_8", "A148");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("TwoAreaLowDataLevel_NO_8"))
                        {
                            ImportantAlarm.Remove("TwoAreaLowDataLevel_NO_8");
                        }
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        ScaleAlarmEvent(AlarmEnum.OtherAlarm, 0, 100, value, "A148", null);
                    }
                    // Written after AlarmChange and the event, like every setter here.
                    _TwoAreaLowDataLevel_NO_8 = value;
                }
            }
        }
        /// <summary>
        /// 二区配料仓低料位料位器 NO:9 高
        /// </summary>
        public bool TwoAreaLowDataLevel_NO_9
        {
            get
            {
                return _TwoAreaLowDataLevel_NO_9;
            }
            set
            {
                // Same transition guard.
                if (_TwoAreaLowDataLevel_NO_9 != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("TwoAreaLowDataLevel_NO_9"))
                        {
                            // Stores A149 for this signal.
                            ImportantAlarm.Add("TwoAreaLowDataLevel_NO_9", "A149");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("TwoAreaLowDataLevel_NO_9"))
                        {
                            ImportantAlarm.Remove("TwoAreaLowDataLevel_NO_9");
                        }
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        // Code A149 with OtherAlarm and the new state.
                        ScaleAlarmEvent(AlarmEnum.OtherAlarm, 0, 100, value, "A149", null);
                    }
                    _TwoAreaLowDataLevel_NO_9 = value;
                }
            }
        }
        /// <summary>
        /// 二区配料仓低料位料位器 NO:10 高
        /// </summary>
        public bool TwoAreaLowDataLevel_NO_10
        {
            get
            {
                return _TwoAreaLowDataLevel_NO_10;
            }
            set
            {
                // Same guard. If an earlier handler threw, the field still holds the old value and
                // this write runs the steps again; the ContainsKey checks keep the collection
                // consistent.
                if (_TwoAreaLowDataLevel_NO_10 != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("TwoAreaLowDataLevel_NO_10"))
                        {
                            // Stores A150 against this property's name.
                            ImportantAlarm.Add("TwoAreaLowDataLevel_NO_10", "A150");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("TwoAreaLowDataLevel_NO_10"))
                        {
                            ImportantAlarm.Remove("TwoAreaLowDataLevel_NO_10");
                        }
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        // Code A150 under OtherAlarm.
                        ScaleAlarmEvent(AlarmEnum.OtherAlarm, 0, 100, value, "A150", null);
                    }
                    _TwoAreaLowDataLevel_NO_10 = value;
                }
            }
        }
        /// <summary>
        /// 二区配料仓低料位料位器 NO:11 高
        /// </summary>
        public bool TwoAreaLowDataLevel_NO_11
        {
            get
            {
                return _TwoAreaLowDataLevel_NO_11;
            }
            set
            {
                // Only a transition does work.
                if (_TwoAreaLowDataLevel_NO_11 != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("TwoAreaLowDataLevel_NO_11"))
                        {
                            // Stores A151.
                            ImportantAlarm.Add("TwoAreaLowDataLevel_NO_11", "A151");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("TwoAreaLowDataLevel_NO_11"))
                        {
                            ImportantAlarm.Remove("TwoAreaLowDataLevel_NO_11");
                        }
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        // Code A151 under OtherAlarm.
                        ScaleAlarmEvent(AlarmEnum.OtherAlarm, 0, 100, value, "A151", null);
                    }
                    _TwoAreaLowDataLevel_NO_11 = value;
                }
            }
        }
        /// <summary>
        /// 二区配料仓低料位料位器 NO:12 高
        /// </summary>
        public bool TwoAreaLowDataLevel_NO_12
        {
            get
            {
                return _TwoAreaLowDataLevel_NO_12;
            }
            set
            {
                // Last signal of the A141 to A152 run; same guard and order.
                if (_TwoAreaLowDataLevel_NO_12 != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("TwoAreaLowDataLevel_NO_12"))
                        {
                            // Stores A152 under "TwoAreaLowDataLevel_NO_12".
                            ImportantAlarm.Add("TwoAreaLowDataLevel_NO_12", "A152");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("TwoAreaLowDataLevel_NO_12"))
                        {
                            ImportantAlarm.Remove("TwoAreaLowDataLevel_NO_12");
                        }
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        ScaleAlarmEvent(AlarmEnum.OtherAlarm, 0, 100, value, "A152", null);
                    }
                    // Stored last, after the handlers have run.
                    _TwoAreaLowDataLevel_NO_12 = value;
                }
            }
        }
        /// <summary>
        /// 二区液体配料仓低料位 NO:1 高
        /// </summary>
        public bool TwoAreaLiquidLowDataLevel_NO_1
        {
            get
            {
                return _TwoAreaLiquidLowDataLevel_NO_1;
            }
            set
            {
                // The liquid signals of this group also use the full sequence: guard, collection
                // update, AlarmChange, event, store.
                if (_TwoAreaLiquidLowDataLevel_NO_1 != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("TwoAreaLiquidLowDataLevel_NO_1"))
                        {
                            // Stores A207. In this group the codes rise by one per number: A207
                            // for NO_1 to A211 for NO_5.
                            ImportantAlarm.Add("TwoAreaLiquidLowDataLevel_NO_1", "A207");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("TwoAreaLiquidLowDataLevel_NO_1"))
                        {
                            ImportantAlarm.Remove("TwoAreaLiquidLowDataLevel_NO_1");
                        }
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        // Every signal in this group passes the OtherAlarm category.
                        ScaleAlarmEvent(AlarmEnum.OtherAlarm, 0, 100, value, "A207", null);
                    }
                    _TwoAreaLiquidLowDataLevel_NO_1 = value;
                }
            }
        }
        /// <summary>
        /// 二区液体配料仓低料位 NO:2 高
        /// </summary>
        public bool TwoAreaLiquidLowDataLevel_NO_2
        {
            get
            {
                return _TwoAreaLiquidLowDataLevel_NO_2;
            }
            set
            {
                // Example: writes of true then false give one Add of A208, one Remove and two
                // events, in that order.
                if (_TwoAreaLiquidLowDataLevel_NO_2 != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("TwoAreaLiquidLowDataLevel_NO_2"))
                        {
                            // Key "TwoAreaLiquidLowDataLevel_NO_2" with code A208.
                            ImportantAlarm.Add("TwoAreaLiquidLowDataLevel_NO_2", "A208");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("TwoAreaLiquidLowDataLevel_NO_2"))
                        {
                            ImportantAlarm.Remove("TwoAreaLiquidLowDataLevel_NO_2");
                        }
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        ScaleAlarmEvent(AlarmEnum.OtherAlarm, 0, 100, value, "A208", null);
                    }
                    _TwoAreaLiquidLowDataLevel_NO_2 = value;
                }
            }
        }
        /// <summary>
        /// 二区液体配料仓低料位 NO:3 高
        /// </summary>
        public bool TwoAreaLiquidLowDataLevel_NO_3
        {
            get
            {
                return _TwoAreaLiquidLowDataLevel_NO_3;
            }
            set
            {
                // Same guard on the stored field.
                if (_TwoAreaLiquidLowDataLevel_NO_3 != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("TwoAreaLiquidLowDataLevel_NO_3"))
                        {
                            // Stores A209 under this property's name.
                            ImportantAlarm.Add("TwoAreaLiquidLowDataLevel_NO_3", "A209");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("TwoAreaLiquidLowDataLevel_NO_3"))
                        {
                            ImportantAlarm.Remove("TwoAreaLiquidLowDataLevel_NO_3");
                        }
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        // Code A209 with OtherAlarm.
                        ScaleAlarmEvent(AlarmEnum.OtherAlarm, 0, 100, value, "A209", null);
                    }
                    _TwoAreaLiquidLowDataLevel_NO_3 = value;
                }
            }
        }
        /// <summary>
        /// 二区液体配料仓低料位 NO:4 高
        /// </summary>
        public bool TwoAreaLiquidLowDataLevel_NO_4
        {
            get
            {
                return _TwoAreaLiquidLowDataLevel_NO_4;
            }
            set
            {
                // Only a change from the stored state goes on.
                if (_TwoAreaLiquidLowDataLevel_NO_4 != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("TwoAreaLiquidLowDataLevel_NO_4"))
                        {
                            // Stores A210 for this signal.
                            ImportantAlarm.Add("TwoAreaLiquidLowDataLevel_NO_4", "A210");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("TwoAreaLiquidLowDataLevel_NO_4"))
                        {
                            ImportantAlarm.Remove("TwoAreaLiquidLowDataLevel_NO_4");
                        }
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        // Code A210 under OtherAlarm with the new state.
                        ScaleAlarmEvent(AlarmEnum.OtherAlarm, 0, 100, value, "A210", null);
                    }
                    _TwoAreaLiquidLowDataLevel_NO_4 = value;
                }
            }
        }
        /// <summary>
        /// 二区液体配料仓低料位 NO:5 高
        /// </summary>
        public bool TwoAreaLiquidLowDataLevel_NO_5
        {
            get
            {
                return _TwoAreaLiquidLowDataLevel_NO_5;
            }
            set
            {
                // Same transition guard as every other setter here.
                if (_TwoAreaLiquidLowDataLevel_NO_5 != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("TwoAreaLiquidLowDataLevel_NO_5"))
                        {
                            // Stores A211, the top code of the A207 to A211 run.
                            ImportantAlarm.Add("TwoAreaLiquidLowDataLevel_NO_5", "A211");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("TwoAreaLiquidLowDataLevel_NO_5"))
                        {
                            ImportantAlarm.Remove("TwoAreaLiquidLowDataLevel_NO_5");
                        }
                    }
                    // AlarmChange runs with the collection already updated and the field still
                    // holding the old value.
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        ScaleAlarmEvent(AlarmEnum.OtherAlarm, 0, 100, value, "A211", null);
                    }
                    // Written last, so handlers of the event above still read the previous state
                    // through the getter.
                    _TwoAreaLiquidLowDataLevel_NO_5 = value;
                }
            }
        }
    }
}
