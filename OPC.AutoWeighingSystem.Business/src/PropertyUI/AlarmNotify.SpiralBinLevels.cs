/*
 * Turns twenty-nine boolean alarm flags into entries in one ImportantAlarm collection. There are
 * nine host and twelve deputy bin-level flags, plus eight batching checks. Each entry's key is the
 * property name and its value is an alarm code. Each setter acts only when the new value differs
 * from the stored one. A change to true adds the entry and a change to false removes it. The
 * setter then calls AlarmChange, raises ScaleAlarmEvent with a category, the new state and the
 * code, and only after that writes the backing field. All of these setters share ImportantAlarm,
 * AlarmChange and ScaleAlarmEvent, so the collection holds every flag that is currently true at
 * the same time.
 */
using OPC.AutoWeighingSystem.Business.Common.SystemManage;
using System.Collections.Generic;
using System.ComponentModel;
using static OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum;

namespace OPC.AutoWeighingSystem.Business.PropertyUI
{
    public partial class AlarmNotify : INotifyPropertyChanged
    {
        #region 高速称气动振动格盘柜

        /// <summary>
        /// 主称高速称基础料仓不足04
        /// </summary>
        public bool HostSpiralStorageBucketLowbinlevel_04
        {
            // Returns only the backing field, which the setter writes last. Anything reached from
            // AlarmChange or a ScaleAlarmEvent handler during a change therefore still reads the
            // previous state here.
            get { return _HostSpiralStorageBucketLowbinlevel_04; }
            set
            {
                // Edge filter: a repeated true or false leaves ImportantAlarm, AlarmChange and the
                // event untouched, so each real change gives exactly one notification. Setting
                // false on a flag that is already false does nothing.
                if (!(_HostSpiralStorageBucketLowbinlevel_04 == value))
                {
                    if (value)
                    {
                        // The key is the property name and the value is the alarm code. Host flag
                        // n takes code A566 plus n, so 04 gives A570. The ContainsKey guard keeps
                        // a key that is already present from being added a second time.
                        if (!ImportantAlarm.ContainsKey("HostSpiralStorageBucketLowbinlevel_04")) { ImportantAlarm.Add("HostSpiralStorageBucketLowbinlevel_04", "A570"); }
                    }
                    else
                    {
                        // The removal is guarded as well, so a false that arrives when the key is
                        // absent leaves the collection unchanged.
                        if (ImportantAlarm.ContainsKey("HostSpiralStorageBucketLowbinlevel_04")) { ImportantAlarm.Remove("HostSpiralStorageBucketLowbinlevel_04"); }
                    }
                    // Runs after the collection has been updated, so AlarmChange sees the entry
                    // already added or removed.
                    AlarmChange();
                    // Passes the category OtherAlarm, the fixed values 0 and 100, the new state,
                    // the code and null. The null-conditional call skips the raise when nothing is
                    // subscribed.
                    ScaleAlarmEvent?.Invoke(AlarmEnum.OtherAlarm, 0, 100, value, "A570", null);
                    // Written last. If AlarmChange or a handler throws, the field keeps its old
                    // value. A later set with the same value then passes the edge check and
                    // repeats the work, and the ContainsKey guard stops a second entry from being
                    // added.
                    _HostSpiralStorageBucketLowbinlevel_04 = value;
                }
            }
        }

        /// <summary>
        /// 主称高速称基础料仓不足05
        /// </summary>
        public bool HostSpiralStorageBucketLowbinlevel_05
        {
            get { return _HostSpiralStorageBucketLowbinlevel_05; }
            set
            {
                // Same order as flag 04: compare, update ImportantAlarm, call AlarmChange, raise
                // the event, then store.
                if (!(_HostSpiralStorageBucketLowbinlevel_05 == value))
                {
                    if (value)
                    {
                        // Flag 05 takes A571, that is A566 plus 5.
                        if (!ImportantAlarm.ContainsKey("HostSpiralStorageBucketLowbinlevel_05")) { ImportantAlarm.Add("HostSpiralStorageBucketLowbinlevel_05", "A571"); }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("HostSpiralStorageBucketLowbinlevel_05")) { ImportantAlarm.Remove("HostSpiralStorageBucketLowbinlevel_05"); }
                    }
                    AlarmChange();
                    // A571 appears both as the dictionary value and as the event argument, so a
                    // renumbered code has to be changed in both places.
                    ScaleAlarmEvent?.Invoke(AlarmEnum.OtherAlarm, 0, 100, value, "A571", null);
                    _HostSpiralStorageBucketLowbinlevel_05 = value;
                }
            }
        }

        /// <summary>
        /// 主称高速称基础料仓不足06
        /// </summary>
        public bool HostSpiralStorageBucketLowbinlevel_06
        {
            get { return _HostSpiralStorageBucketLowbinlevel_06; }
            set
            {
                // Example: a set from false to true adds the key with A572, calls AlarmChange and
                // raises the event with true. A second true stops here and does nothing.
                if (!(_HostSpiralStorageBucketLowbinlevel_06 == value))
                {
                    if (value)
                    {
                        // Flag 06 takes A572.
                        if (!ImportantAlarm.ContainsKey("HostSpiralStorageBucketLowbinlevel_06")) { ImportantAlarm.Add("HostSpiralStorageBucketLowbinlevel_06", "A572"); }
                    }
                    else
                    {
                        // The add and remove branches use the same literal key. If the two strings
                        // drifted apart, clearing the flag would leave the entry in place.
                        if (ImportantAlarm.ContainsKey("HostSpiralStorageBucketLowbinlevel_06")) { ImportantAlarm.Remove("HostSpiralStorageBucketLowbinlevel_06"); }
                    }
                    AlarmChange();
                    ScaleAlarmEvent?.Invoke(AlarmEnum.OtherAlarm, 0, 100, value, "A572", null);
                    _HostSpiralStorageBucketLowbinlevel_06 = value;
                }
            }
        }

        /// <summary>
        /// 主称高速称基础料仓不足07
        /// </summary>
        public bool HostSpiralStorageBucketLowbinlevel_07
        {
            get { return _HostSpiralStorageBucketLowbinlevel_07; }
            set
            {
                if (!(_HostSpiralStorageBucketLowbinlevel_07 == value))
                {
                    if (value)
                    {
                        // Flag 07 takes A573.
                        if (!ImportantAlarm.ContainsKey("HostSpiralStorageBucketLowbinlevel_07")) { ImportantAlarm.Add("HostSpiralStorageBucketLowbinlevel_07", "A573"); }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("HostSpiralStorageBucketLowbinlevel_07")) { ImportantAlarm.Remove("HostSpiralStorageBucketLowbinlevel_07"); }
                    }
                    AlarmChange();
                    // OtherAlarm marks these bin-level flags. The batching checks further down
                    // pass MeasuringSurplus instead.
                    ScaleAlarmEvent?.Invoke(AlarmEnum.OtherAlarm, 0, 100, value, "A573", null);
                    _HostSpiralStorageBucketLowbinlevel_07 = value;
                }
            }
        }

        /// <summary>
        /// 主称高速称基础料仓不足08
        /// </summary>
        public bool HostSpiralStorageBucketLowbinlevel_08
        {
            get { return _HostSpiralStorageBucketLowbinlevel_08; }
            set
            {
                // Example: the sequence false, true, false adds and then removes the entry. It
                // calls AlarmChange twice and raises the event twice, first with true and then
                // with false.
                if (!(_HostSpiralStorageBucketLowbinlevel_08 == value))
                {
                    if (value)
                    {
                        // Flag 08 takes A574.
                        if (!ImportantAlarm.ContainsKey("HostSpiralStorageBucketLowbinlevel_08")) { ImportantAlarm.Add("HostSpiralStorageBucketLowbinlevel_08", "A574"); }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("HostSpiralStorageBucketLowbinlevel_08")) { ImportantAlarm.Remove("HostSpiralStorageBucketLowbinlevel_08"); }
                    }
                    AlarmChange();
                    ScaleAlarmEvent?.Invoke(AlarmEnum.OtherAlarm, 0, 100, value, "A574", null);
                    _HostSpiralStorageBucketLowbinlevel_08 = value;
                }
            }
        }

        /// <summary>
        /// 主称高速称基础料仓不足09
        /// </summary>
        public bool HostSpiralStorageBucketLowbinlevel_09
        {
            get { return _HostSpiralStorageBucketLowbinlevel_09; }
            set
            {
                if (!(_HostSpiralStorageBucketLowbinlevel_09 == value))
                {
                    if (value)
                    {
                        // Flag 09 takes A575.
                        if (!ImportantAlarm.ContainsKey("HostSpiralStorageBucketLowbinlevel_09")) { ImportantAlarm.Add("HostSpiralStorageBucketLowbinlevel_09", "A575"); }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("HostSpiralStorageBucketLowbinlevel_09")) { ImportantAlarm.Remove("HostSpiralStorageBucketLowbinlevel_09"); }
                    }
                    AlarmChange();
                    ScaleAlarmEvent?.Invoke(AlarmEnum.OtherAlarm, 0, 100, value, "A575", null);
                    // The field is stored after notification, as in every setter in this file. The
                    // getter only reflects the new state once both AlarmChange and the event have
                    // returned.
                    _HostSpiralStorageBucketLowbinlevel_09 = value;
                }
            }
        }

        /// <summary>
        /// 主称高速称基础料仓不足10
        /// </summary>
        public bool HostSpiralStorageBucketLowbinlevel_10
        {
            get { return _HostSpiralStorageBucketLowbinlevel_10; }
            set
            {
                if (!(_HostSpiralStorageBucketLowbinlevel_10 == value))
                {
                    if (value)
                    {
                        // Flag 10 takes A576.
                        if (!ImportantAlarm.ContainsKey("HostSpiralStorageBucketLowbinlevel_10")) { ImportantAlarm.Add("HostSpiralStorageBucketLowbinlevel_10", "A576"); }
                    }
                    else
                    {
                        // Only this flag's own key is touched; other active entries in
                        // ImportantAlarm stay as they are.
                        if (ImportantAlarm.ContainsKey("HostSpiralStorageBucketLowbinlevel_10")) { ImportantAlarm.Remove("HostSpiralStorageBucketLowbinlevel_10"); }
                    }
                    AlarmChange();
                    ScaleAlarmEvent?.Invoke(AlarmEnum.OtherAlarm, 0, 100, value, "A576", null);
                    _HostSpiralStorageBucketLowbinlevel_10 = value;
                }
            }
        }

        /// <summary>
        /// 主称高速称基础料仓不足11
        /// </summary>
        public bool HostSpiralStorageBucketLowbinlevel_11
        {
            get { return _HostSpiralStorageBucketLowbinlevel_11; }
            set
            {
                if (!(_HostSpiralStorageBucketLowbinlevel_11 == value))
                {
                    if (value)
                    {
                        // Flag 11 takes A577.
                        if (!ImportantAlarm.ContainsKey("HostSpiralStorageBucketLowbinlevel_11")) { ImportantAlarm.Add("HostSpiralStorageBucketLowbinlevel_11", "A577"); }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("HostSpiralStorageBucketLowbinlevel_11")) { ImportantAlarm.Remove("HostSpiralStorageBucketLowbinlevel_11"); }
                    }
                    AlarmChange();
                    ScaleAlarmEvent?.Invoke(AlarmEnum.OtherAlarm, 0, 100, value, "A577", null);
                    _HostSpiralStorageBucketLowbinlevel_11 = value;
                }
            }
        }

        /// <summary>
        /// 主称高速称基础料仓不足12
        /// </summary>
        public bool HostSpiralStorageBucketLowbinlevel_12
        {
            get { return _HostSpiralStorageBucketLowbinlevel_12; }
            set
            {
                if (!(_HostSpiralStorageBucketLowbinlevel_12 == value))
                {
                    if (value)
                    {
                        // Flag 12 takes A578, the last host code. Deputy flag 01 continues at
                        // A579, so the codes in this region run without gaps from A570 to A590.
                        if (!ImportantAlarm.ContainsKey("HostSpiralStorageBucketLowbinlevel_12")) { ImportantAlarm.Add("HostSpiralStorageBucketLowbinlevel_12", "A578"); }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("HostSpiralStorageBucketLowbinlevel_12")) { ImportantAlarm.Remove("HostSpiralStorageBucketLowbinlevel_12"); }
                    }
                    AlarmChange();
                    ScaleAlarmEvent?.Invoke(AlarmEnum.OtherAlarm, 0, 100, value, "A578", null);
                    _HostSpiralStorageBucketLowbinlevel_12 = value;
                }
            }
        }

        /// <summary>
        /// 副秤高速称基础料仓不足01
        /// </summary>
        public bool DeputySpiralStorageBucketLowbinlevel_01
        {
            get { return _DeputySpiralStorageBucketLowbinlevel_01; }
            set
            {
                // The deputy flags follow the host pattern but are numbered from 01 rather than
                // 04.
                if (!(_DeputySpiralStorageBucketLowbinlevel_01 == value))
                {
                    if (value)
                    {
                        // Deputy flag n takes A578 plus n, so 01 gives A579 and 12 gives A590. The
                        // Deputy prefix in the key keeps these entries apart from the host ones
                        // with the same number.
                        if (!ImportantAlarm.ContainsKey("DeputySpiralStorageBucketLowbinlevel_01")) { ImportantAlarm.Add("DeputySpiralStorageBucketLowbinlevel_01", "A579"); }
                    }
                    else
                    { if (ImportantAlarm.ContainsKey("DeputySpiralStorageBucketLowbinlevel_01")) { ImportantAlarm.Remove("DeputySpiralStorageBucketLowbinlevel_01"); } }
                    // The removal for this flag is on the single-line else just above. From here
                    // on the steps match the other setters.
                    AlarmChange();
                    ScaleAlarmEvent?.Invoke(AlarmEnum.OtherAlarm, 0, 100, value, "A579", null);
                    _DeputySpiralStorageBucketLowbinlevel_01 = value;
                }
            }
        }

        /// <summary>
        /// 副秤高速称基础料仓不足02
        /// </summary>
        public bool DeputySpiralStorageBucketLowbinlevel_02
        {
            get { return _DeputySpiralStorageBucketLowbinlevel_02; }
            set
            {
                if (!(_DeputySpiralStorageBucketLowbinlevel_02 == value))
                {
                    if (value)
                    {
                        // Flag 02 takes A580, that is A578 plus 2.
                        if (!ImportantAlarm.ContainsKey("DeputySpiralStorageBucketLowbinlevel_02")) { ImportantAlarm.Add("DeputySpiralStorageBucketLowbinlevel_02", "A580"); }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("DeputySpiralStorageBucketLowbinlevel_02")) { ImportantAlarm.Remove("DeputySpiralStorageBucketLowbinlevel_02"); }
                    }
                    AlarmChange();
                    ScaleAlarmEvent?.Invoke(AlarmEnum.OtherAlarm, 0, 100, value, "A580", null);
                    _DeputySpiralStorageBucketLowbinlevel_02 = value;
                }
            }
        }

        /// <summary>
        /// 副秤高速称基础料仓不足03
        /// </summary>
        public bool DeputySpiralStorageBucketLowbinlevel_03
        {
            get { return _DeputySpiralStorageBucketLowbinlevel_03; }
            set
            {
                if (!(_DeputySpiralStorageBucketLowbinlevel_03 == value))
                {
                    if (value)
                    {
                        // Flag 03 takes A581.
                        if (!ImportantAlarm.ContainsKey("DeputySpiralStorageBucketLowbinlevel_03")) { ImportantAlarm.Add("DeputySpiralStorageBucketLowbinlevel_03", "A581"); }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("DeputySpiralStorageBucketLowbinlevel_03")) { ImportantAlarm.Remove("DeputySpiralStorageBucketLowbinlevel_03"); }
                    }
                    AlarmChange();
                    ScaleAlarmEvent?.Invoke(AlarmEnum.OtherAlarm, 0, 100, value, "A581", null);
                    _DeputySpiralStorageBucketLowbinlevel_03 = value;
                }
            }
        }

        /// <summary>
        /// 副秤高速称基础料仓不足04
        /// </summary>
        public bool DeputySpiralStorageBucketLowbinlevel_04
        {
            get { return _DeputySpiralStorageBucketLowbinlevel_04; }
            set
            {
                if (!(_DeputySpiralStorageBucketLowbinlevel_04 == value))
                {
                    if (value)
                    {
                        // Flag 04 takes A582. Host flag 04 uses A570 and a different key, so both
                        // can be present in ImportantAlarm at once.
                        if (!ImportantAlarm.ContainsKey("DeputySpiralStorageBucketLowbinlevel_04")) { ImportantAlarm.Add("DeputySpiralStorageBucketLowbinlevel_04", "A582"); }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("DeputySpiralStorageBucketLowbinlevel_04")) { ImportantAlarm.Remove("DeputySpiralStorageBucketLowbinlevel_04"); }
                    }
                    AlarmChange();
                    ScaleAlarmEvent?.Invoke(AlarmEnum.OtherAlarm, 0, 100, value, "A582", null);
                    _DeputySpiralStorageBucketLowbinlevel_04 = value;
                }
            }
        }

        /// <summary>
        /// 副秤高速称基础料仓不足05
        /// </summary>
        public bool DeputySpiralStorageBucketLowbinlevel_05
        {
            get { return _DeputySpiralStorageBucketLowbinlevel_05; }
            set
            {
                if (!(_DeputySpiralStorageBucketLowbinlevel_05 == value))
                {
                    if (value)
                    {
                        // Flag 05 takes A583.
                        if (!ImportantAlarm.ContainsKey("DeputySpiralStorageBucketLowbinlevel_05")) { ImportantAlarm.Add("DeputySpiralStorageBucketLowbinlevel_05", "A583"); }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("DeputySpiralStorageBucketLowbinlevel_05")) { ImportantAlarm.Remove("DeputySpiralStorageBucketLowbinlevel_05"); }
                    }
                    AlarmChange();
                    // AlarmChange takes no arguments. This event call is the one place in the
                    // setter that passes the code and the new state outward together.
                    ScaleAlarmEvent?.Invoke(AlarmEnum.OtherAlarm, 0, 100, value, "A583", null);
                    _DeputySpiralStorageBucketLowbinlevel_05 = value;
                }
            }
        }

        /// <summary>
        /// 副秤高速称基础料仓不足06
        /// </summary>
        public bool DeputySpiralStorageBucketLowbinlevel_06
        {
            get { return _DeputySpiralStorageBucketLowbinlevel_06; }
            set
            {
                if (!(_DeputySpiralStorageBucketLowbinlevel_06 == value))
                {
                    if (value)
                    {
                        // Flag 06 takes A584.
                        if (!ImportantAlarm.ContainsKey("DeputySpiralStorageBucketLowbinlevel_06")) { ImportantAlarm.Add("DeputySpiralStorageBucketLowbinlevel_06", "A584"); }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("DeputySpiralStorageBucketLowbinlevel_06")) { ImportantAlarm.Remove("DeputySpiralStorageBucketLowbinlevel_06"); }
                    }
                    AlarmChange();
                    ScaleAlarmEvent?.Invoke(AlarmEnum.OtherAlarm, 0, 100, value, "A584", null);
                    _DeputySpiralStorageBucketLowbinlevel_06 = value;
                }
            }
        }

        /// <summary>
        /// 副秤高速称基础料仓不足07
        /// </summary>
        public bool DeputySpiralStorageBucketLowbinlevel_07
        {
            get { return _DeputySpiralStorageBucketLowbinlevel_07; }
            set
            {
                if (!(_DeputySpiralStorageBucketLowbinlevel_07 == value))
                {
                    if (value)
                    {
                        // Flag 07 takes A585.
                        if (!ImportantAlarm.ContainsKey("DeputySpiralStorageBucketLowbinlevel_07")) { ImportantAlarm.Add("DeputySpiralStorageBucketLowbinlevel_07", "A585"); }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("DeputySpiralStorageBucketLowbinlevel_07")) { ImportantAlarm.Remove("DeputySpiralStorageBucketLowbinlevel_07"); }
                    }
                    AlarmChange();
                    ScaleAlarmEvent?.Invoke(AlarmEnum.OtherAlarm, 0, 100, value, "A585", null);
                    _DeputySpiralStorageBucketLowbinlevel_07 = value;
                }
            }
        }

        /// <summary>
        /// 副秤高速称基础料仓不足08
        /// </summary>
        public bool DeputySpiralStorageBucketLowbinlevel_08
        {
            get { return _DeputySpiralStorageBucketLowbinlevel_08; }
            set
            {
                if (!(_DeputySpiralStorageBucketLowbinlevel_08 == value))
                {
                    if (value)
                    {
                        // Flag 08 takes A586.
                        if (!ImportantAlarm.ContainsKey("DeputySpiralStorageBucketLowbinlevel_08")) { ImportantAlarm.Add("DeputySpiralStorageBucketLowbinlevel_08", "A586"); }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("DeputySpiralStorageBucketLowbinlevel_08")) { ImportantAlarm.Remove("DeputySpiralStorageBucketLowbinlevel_08"); }
                    }
                    AlarmChange();
                    ScaleAlarmEvent?.Invoke(AlarmEnum.OtherAlarm, 0, 100, value, "A586", null);
                    _DeputySpiralStorageBucketLowbinlevel_08 = value;
                }
            }
        }

        /// <summary>
        /// 副秤高速称基础料仓不足09
        /// </summary>
        public bool DeputySpiralStorageBucketLowbinlevel_09
        {
            get { return _DeputySpiralStorageBucketLowbinlevel_09; }
            set
            {
                if (!(_DeputySpiralStorageBucketLowbinlevel_09 == value))
                {
                    if (value)
                    {
                        // Flag 09 takes A587.
                        if (!ImportantAlarm.ContainsKey("DeputySpiralStorageBucketLowbinlevel_09")) { ImportantAlarm.Add("DeputySpiralStorageBucketLowbinlevel_09", "A587"); }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("DeputySpiralStorageBucketLowbinlevel_09")) { ImportantAlarm.Remove("DeputySpiralStorageBucketLowbinlevel_09"); }
                    }
                    AlarmChange();
                    ScaleAlarmEvent?.Invoke(AlarmEnum.OtherAlarm, 0, 100, value, "A587", null);
                    _DeputySpiralStorageBucketLowbinlevel_09 = value;
                }
            }
        }

        /// <summary>
        /// 副秤高速称基础料仓不足10
        /// </summary>
        public bool DeputySpiralStorageBucketLowbinlevel_10
        {
            get { return _DeputySpiralStorageBucketLowbinlevel_10; }
            set
            {
                if (!(_DeputySpiralStorageBucketLowbinlevel_10 == value))
                {
                    if (value)
                    {
                        // Flag 10 takes A588.
                        if (!ImportantAlarm.ContainsKey("DeputySpiralStorageBucketLowbinlevel_10")) { ImportantAlarm.Add("DeputySpiralStorageBucketLowbinlevel_10", "A588"); }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("DeputySpiralStorageBucketLowbinlevel_10")) { ImportantAlarm.Remove("DeputySpiralStorageBucketLowbinlevel_10"); }
                    }
                    AlarmChange();
                    ScaleAlarmEvent?.Invoke(AlarmEnum.OtherAlarm, 0, 100, value, "A588", null);
                    _DeputySpiralStorageBucketLowbinlevel_10 = value;
                }
            }
        }

        /// <summary>
        /// 副秤高速称基础料仓不足11
        /// </summary>
        public bool DeputySpiralStorageBucketLowbinlevel_11
        {
            get { return _DeputySpiralStorageBucketLowbinlevel_11; }
            set
            {
                if (!(_DeputySpiralStorageBucketLowbinlevel_11 == value))
                {
                    if (value)
                    {
                        // Flag 11 takes A589.
                        if (!ImportantAlarm.ContainsKey("DeputySpiralStorageBucketLowbinlevel_11")) { ImportantAlarm.Add("DeputySpiralStorageBucketLowbinlevel_11", "A589"); }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("DeputySpiralStorageBucketLowbinlevel_11")) { ImportantAlarm.Remove("DeputySpiralStorageBucketLowbinlevel_11"); }
                    }
                    AlarmChange();
                    ScaleAlarmEvent?.Invoke(AlarmEnum.OtherAlarm, 0, 100, value, "A589", null);
                    _DeputySpiralStorageBucketLowbinlevel_11 = value;
                }
            }
        }

        /// <summary>
        /// 副秤高速称基础料仓不足12
        /// </summary>
        public bool DeputySpiralStorageBucketLowbinlevel_12
        {
            get { return _DeputySpiralStorageBucketLowbinlevel_12; }
            set
            {
                if (!(_DeputySpiralStorageBucketLowbinlevel_12 == value))
                {
                    if (value)
                    {
                        // Flag 12 takes A590, the top of the bin-level range.
                        if (!ImportantAlarm.ContainsKey("DeputySpiralStorageBucketLowbinlevel_12")) { ImportantAlarm.Add("DeputySpiralStorageBucketLowbinlevel_12", "A590"); }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("DeputySpiralStorageBucketLowbinlevel_12")) { ImportantAlarm.Remove("DeputySpiralStorageBucketLowbinlevel_12"); }
                    }
                    AlarmChange();
                    ScaleAlarmEvent?.Invoke(AlarmEnum.OtherAlarm, 0, 100, value, "A590", null);
                    _DeputySpiralStorageBucketLowbinlevel_12 = value;
                }
            }
        }


        #endregion


        /// <summary>
        /// 称量配料可用料重不足A107
        /// </summary>
        public bool OneAreaLowDataLevel_NO_1
        {
            get { return _OneAreaLowDataLevel_NO_1; }
            set
            {
                // The batching checks below keep the same change-only pattern. Flag NO_k takes
                // code A106 plus k, so the eight flags cover A107 to A114 in order.
                if (!(_OneAreaLowDataLevel_NO_1 == value))
                {
                    if (value)
                    {
                        // NO_1 takes A107, the code also named in the summary above.
                        if (!ImportantAlarm.ContainsKey("OneAreaLowDataLevel_NO_1")) { ImportantAlarm.Add("OneAreaLowDataLevel_NO_1", "A107"); }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("OneAreaLowDataLevel_NO_1")) { ImportantAlarm.Remove("OneAreaLowDataLevel_NO_1"); }
                    }
                    AlarmChange();
                    // Apart from the code, the category MeasuringSurplus is the only difference
                    // from the bin-level event calls. The 0, 100 and null arguments are the same.
                    ScaleAlarmEvent?.Invoke(AlarmEnum.MeasuringSurplus, 0, 100, value, "A107", null);
                    _OneAreaLowDataLevel_NO_1 = value;
                }
            }
        }

        /// <summary>
        /// 当前配料累计量过低报警A108
        /// </summary>
        public bool OneAreaLowDataLevel_NO_2
        {
            get { return _OneAreaLowDataLevel_NO_2; }
            set
            {
                if (!(_OneAreaLowDataLevel_NO_2 == value))
                {
                    if (value)
                    {
                        // NO_2 takes A108, that is A106 plus 2.
                        if (!ImportantAlarm.ContainsKey("OneAreaLowDataLevel_NO_2")) { ImportantAlarm.Add("OneAreaLowDataLevel_NO_2", "A108"); }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("OneAreaLowDataLevel_NO_2")) { ImportantAlarm.Remove("OneAreaLowDataLevel_NO_2"); }
                    }
                    AlarmChange();
                    ScaleAlarmEvent?.Invoke(AlarmEnum.MeasuringSurplus, 0, 100, value, "A108", null);
                    _OneAreaLowDataLevel_NO_2 = value;
                }
            }
        }

        /// <summary>
        /// 粗细配比报警A109
        /// </summary>
        public bool OneAreaLowDataLevel_NO_3
        {
            get { return _OneAreaLowDataLevel_NO_3; }
            set
            {
                if (!(_OneAreaLowDataLevel_NO_3 == value))
                {
                    if (value)
                    {
                        // NO_3 takes A109.
                        if (!ImportantAlarm.ContainsKey("OneAreaLowDataLevel_NO_3")) { ImportantAlarm.Add("OneAreaLowDataLevel_NO_3", "A109"); }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("OneAreaLowDataLevel_NO_3")) { ImportantAlarm.Remove("OneAreaLowDataLevel_NO_3"); }
                    }
                    AlarmChange();
                    ScaleAlarmEvent?.Invoke(AlarmEnum.MeasuringSurplus, 0, 100, value, "A109", null);
                    _OneAreaLowDataLevel_NO_3 = value;
                }
            }
        }

        /// <summary>
        /// 副架与主架粗料单称变序报警A110
        /// </summary>
        public bool OneAreaLowDataLevel_NO_4
        {
            get { return _OneAreaLowDataLevel_NO_4; }
            set
            {
                if (!(_OneAreaLowDataLevel_NO_4 == value))
                {
                    if (value)
                    {
                        // NO_4 takes A110.
                        if (!ImportantAlarm.ContainsKey("OneAreaLowDataLevel_NO_4")) { ImportantAlarm.Add("OneAreaLowDataLevel_NO_4", "A110"); }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("OneAreaLowDataLevel_NO_4")) { ImportantAlarm.Remove("OneAreaLowDataLevel_NO_4"); }
                    }
                    AlarmChange();
                    ScaleAlarmEvent?.Invoke(AlarmEnum.MeasuringSurplus, 0, 100, value, "A110", null);
                    _OneAreaLowDataLevel_NO_4 = value;
                }
            }
        }

        /// <summary>
        /// 本锅细料0量报警(误差过大保护)A111
        /// </summary>
        public bool OneAreaLowDataLevel_NO_5
        {
            get { return _OneAreaLowDataLevel_NO_5; }
            set
            {
                if (!(_OneAreaLowDataLevel_NO_5 == value))
                {
                    if (value)
                    {
                        // NO_5 takes A111.
                        if (!ImportantAlarm.ContainsKey("OneAreaLowDataLevel_NO_5")) { ImportantAlarm.Add("OneAreaLowDataLevel_NO_5", "A111"); }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("OneAreaLowDataLevel_NO_5")) { ImportantAlarm.Remove("OneAreaLowDataLevel_NO_5"); }
                    }
                    AlarmChange();
                    ScaleAlarmEvent?.Invoke(AlarmEnum.MeasuringSurplus, 0, 100, value, "A111", null);
                    _OneAreaLowDataLevel_NO_5 = value;
                }
            }
        }

        /// <summary>
        /// 本锅粗料0量报警(误差过大保护)A112
        /// </summary>
        public bool OneAreaLowDataLevel_NO_6
        {
            get { return _OneAreaLowDataLevel_NO_6; }
            set
            {
                if (!(_OneAreaLowDataLevel_NO_6 == value))
                {
                    if (value)
                    {
                        // NO_6 takes A112.
                        if (!ImportantAlarm.ContainsKey("OneAreaLowDataLevel_NO_6")) { ImportantAlarm.Add("OneAreaLowDataLevel_NO_6", "A112"); }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("OneAreaLowDataLevel_NO_6")) { ImportantAlarm.Remove("OneAreaLowDataLevel_NO_6"); }
                    }
                    AlarmChange();
                    ScaleAlarmEvent?.Invoke(AlarmEnum.MeasuringSurplus, 0, 100, value, "A112", null);
                    _OneAreaLowDataLevel_NO_6 = value;
                }
            }
        }

        /// <summary>
        /// 旺称后&lt;0.1% 和目标量&lt;0.18报警(配方误差过小保护)A113
        /// </summary>
        public bool OneAreaLowDataLevel_NO_7
        {
            get { return _OneAreaLowDataLevel_NO_7; }
            set
            {
                if (!(_OneAreaLowDataLevel_NO_7 == value))
                {
                    if (value)
                    {
                        // NO_7 takes A113.
                        if (!ImportantAlarm.ContainsKey("OneAreaLowDataLevel_NO_7")) { ImportantAlarm.Add("OneAreaLowDataLevel_NO_7", "A113"); }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("OneAreaLowDataLevel_NO_7")) { ImportantAlarm.Remove("OneAreaLowDataLevel_NO_7"); }
                    }
                    AlarmChange();
                    ScaleAlarmEvent?.Invoke(AlarmEnum.MeasuringSurplus, 0, 100, value, "A113", null);
                    _OneAreaLowDataLevel_NO_7 = value;
                }
            }
        }

        /// <summary>
        /// 配方不允许为0A114
        /// </summary>
        public bool OneAreaLowDataLevel_NO_8
        {
            get { return _OneAreaLowDataLevel_NO_8; }
            set
            {
                if (!(_OneAreaLowDataLevel_NO_8 == value))
                {
                    if (value)
                    {
                        // NO_8 takes A114, the last code in this group.
                        if (!ImportantAlarm.ContainsKey("OneAreaLowDataLevel_NO_8")) { ImportantAlarm.Add("OneAreaLowDataLevel_NO_8", "A114"); }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("OneAreaLowDataLevel_NO_8")) { ImportantAlarm.Remove("OneAreaLowDataLevel_NO_8"); }
                    }
                    AlarmChange();
                    ScaleAlarmEvent?.Invoke(AlarmEnum.MeasuringSurplus, 0, 100, value, "A114", null);
                    // Stored last here too, so during AlarmChange and the event the getter still
                    // reports the previous state.
                    _OneAreaLowDataLevel_NO_8 = value;
                }
            }
        }
    }
}
