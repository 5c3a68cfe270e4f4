/*
 * Copies alarm states from a batch of read results onto boolean flags held by AlarmNotify. The
 * single handler walks the item array in order and uses each item's ClientHandle as the key into
 * one large switch. It writes the item's BooleanValue into the matching flag only when the read
 * reports success, and for handles up to 198 (plus 227) also a quality of good. Flags are only
 * overwritten, never reset, so a skipped item leaves the flag at whatever value it last held. Any
 * exception is logged and swallowed, which ends the current batch at the failing item.
 */
using System;
using System.Windows.Controls;
using DeviceServiceEx.Device;
using Common;
using NetModule.Operation;
using System.Windows;
using System.Windows.Media.Animation;
using UserAuthority;
using System.Data.SqlClient;
using System.Windows.Media.Effects;
using AutoScale.BLL;


namespace OPC.AutoWeighingSystem.Business.CustomMachine
{
    /// <summary>
    /// 自动化称重系统控件模板类
    /// </summary>
    public partial class CustomTemplateEx : Control
    {
        /// <summary>
        /// 报警值改变
        /// </summary>
        /// <param name="subscriptionHandle"></param>
        /// <param name="requestHandle"></param>
        /// <param name="values"></param>
        private void AlarmDataChangeEventHandler(object subscriptionHandle, object requestHandle, Item[] values)
        {
            // The whole loop sits inside one try block, so an exception raised by any item stops
            // the batch at that point. Items earlier in the array have already written their
            // flags. Items later in the array are not processed in this call.
            try
            {
                // A null array is treated like an empty batch and nothing changes. An empty array
                // also changes nothing, because the loop body never runs.
                if (values != null)
                {
                    // Items are applied strictly in array order. If the same ClientHandle appears
                    // twice in one batch and both items pass their checks, the later item wins.
                    // Example: two handle-1 items carrying true and then false leave HostTimeout
                    // false.
                    foreach (Item item in values)
                    {
                        // ClientHandle alone picks the target flag; nothing else on the item takes
                        // part in the choice. Case labels are distinct constants, so their order
                        // in the source has no effect on matching. Labels listed out of numeric
                        // order further down behave exactly like the in-order ones. A handle
                        // without a label reaches default and is ignored.
                        switch (item.ClientHandle)
                        {
                            // Handles 1 to 8 map to the host-side storage hopper and scale alarms.
                            // Example: ClientHandle 1 with ResultID true and Quality "Good" lowers
                            // to "good" and passes the check, so HostTimeout takes the item's
                            // BooleanValue.
                            case 1://主机储料斗探料超时报警
                                // ResultID is tested first, and because && short-circuits, Quality
                                // is read only for successful results. If ResultID is true and
                                // Quality is null, ToLower throws, and the catch at the end
                                // abandons the rest of the batch. Any quality text other than
                                // good, in whatever letter case, skips the write and keeps the
                                // flag's previous value.
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.HostTimeout = item.BooleanValue;
                                // The break ends this case; C# does not allow control to fall
                                // through into the next label, so each item updates at most one
                                // flag.
                                break;
                            // Each case repeats the same three steps: check the read result, check
                            // the quality text, then assign BooleanValue. Changing the acceptance
                            // rule therefore means editing every case, not one shared place.
                            case 2://主机储料斗风机过载报警
                                // BooleanValue is copied exactly as delivered. No latching,
                                // debouncing or edge detection happens here, so an accepted false
                                // clears the flag just as an accepted true sets it.
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.HostBlowerOverload = item.BooleanValue;
                                break;
                            // Handle 3 writes HostVibrationMotorOverload. It is independent of the
                            // blower flag at handle 2, so both can be true at once if both items
                            // arrive true.
                            case 3://主机储料斗振动电机过载报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.HostVibrationMotorOverload = item.BooleanValue;
                                break;
                            // Handle 4 writes HostSaidReadValueOverRange. The handler compares no
                            // amounts itself; it only mirrors the boolean supplied with the item.
                            case 4://主机储料斗设定量大于读值报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.HostSaidReadValueOverRange = item.BooleanValue;
                                break;
                            // Handle 5 sets HostCommunicationAnomaly from an item that is itself
                            // read over the same channel. If that read fails (ResultID false), the
                            // flag keeps its old value rather than becoming true.
                            case 5://主机称量皮带秤通讯异常报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.HostCommunicationAnomaly = item.BooleanValue;
                                break;
                            // Handle 6 writes HostMiddleBucketMotionMotorOverload, a separate
                            // member from HostmiddleBucketScrap at handle 8. Both target names
                            // must be spelled exactly as they stand.
                            case 6://主机中间料斗动作电机过载报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.HostMiddleBucketMotionMotorOverload = item.BooleanValue;
                                break;
                            // Handle 7 writes HostScrap and handle 8 writes the middle bucket
                            // scrap flag. The two are set by separate items, so one can change
                            // while the other stays as it was.
                            case 7://主机料斗废料阀放废报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.HostScrap = item.BooleanValue;
                                break;
                            // Handle 8 is the last label in the host block. The next label is 10,
                            // so an item carrying handle 9 goes to default and changes no flag.
                            case 8://主机中间料斗放废报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.HostmiddleBucketScrap = item.BooleanValue;
                                break;
                            // Handle 10 sets the zone one dust collector flag. Its zone two
                            // counterpart is handle 44, which keeps the same offset of 34 that
                            // separates the host block (1–8) from the deputy block (35–42).
                            case 10://1区除尘电机负载
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.DustCollectorMotorOfZoneOneOverload = item.BooleanValue;
                                break;
                            // Handles 11 to 22 form a run of twelve metering flags numbered by
                            // hopper, with hopper n at handle 10 + n. Example: hopper 7 is handle
                            // 17 and sets HostMeteringOverproof_NO_7.
                            case 11: //1号主机料斗称计量超标报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.HostMeteringOverproof_NO_1 = item.BooleanValue;
                                break;
                            case 12: //2号主机料斗称计量超标报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.HostMeteringOverproof_NO_2 = item.BooleanValue;
                                break;
                            case 13: //3号主机料斗称计量超标报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.HostMeteringOverproof_NO_3 = item.BooleanValue;
                                break;
                            // Within this run only the assignment target differs from case to
                            // case. A handle outside 11 to 22 never touches these twelve flags.
                            case 14: //4号主机料斗称计量超标报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.HostMeteringOverproof_NO_4 = item.BooleanValue;
                                break;
                            case 15: //5号主机料斗计量超标报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.HostMeteringOverproof_NO_5 = item.BooleanValue;
                                break;
                            case 16: //6号主机料斗计量超标报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.HostMeteringOverproof_NO_6 = item.BooleanValue;
                                break;
                            case 17: //7号主机料斗计量超标报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.HostMeteringOverproof_NO_7 = item.BooleanValue;
                                break;
                            case 18: //8号主机料斗计量超标报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.HostMeteringOverproof_NO_8 = item.BooleanValue;
                                break;
                            // Handle 19 writes HostMeteringOverproof_NO_9. Example: if a batch
                            // holds handles 19 and 20, both true and good, both flags become true
                            // in a single call.
                            case 19: //9号主机料斗计量超标报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.HostMeteringOverproof_NO_9 = item.BooleanValue;
                                break;
                            case 20: //10号主机料斗计量超标报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.HostMeteringOverproof_NO_10 = item.BooleanValue;
                                break;
                            case 21: //11号主机料斗计量超标报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.HostMeteringOverproof_NO_11 = item.BooleanValue;
                                break;
                            case 22: //12号主机料斗计量超标报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.HostMeteringOverproof_NO_12 = item.BooleanValue;
                                break;
                            // Handles 23 to 34 write the twelve low-level flags
                            // OneAreaLowDataLevel_NO_1 to _NO_12, with hopper n at handle 22 + n.
                            // Example: handle 30 writes _NO_8.
                            case 23: //1号主机料斗料低报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.OneAreaLowDataLevel_NO_1 = item.BooleanValue;
                                break;
                            case 24: //2号主机料斗料低报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.OneAreaLowDataLevel_NO_2 = item.BooleanValue;
                                break;
                            case 25: //3号主机料斗料低报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.OneAreaLowDataLevel_NO_3 = item.BooleanValue;
                                break;
                            case 26: //4号主机料斗料低报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.OneAreaLowDataLevel_NO_4 = item.BooleanValue;
                                break;
                            case 27: //5号主机料斗料低报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.OneAreaLowDataLevel_NO_5 = item.BooleanValue;
                                break;
                            case 28: //6号主机料斗料低报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.OneAreaLowDataLevel_NO_6 = item.BooleanValue;
                                break;
                            // Handle 29 writes OneAreaLowDataLevel_NO_7. As elsewhere, a false
                            // value arriving with good quality clears a flag that an earlier batch
                            // set.
                            case 29: //7号主机料斗料低报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.OneAreaLowDataLevel_NO_7 = item.BooleanValue;
                                break;
                            case 30: //8号主机料斗料低报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.OneAreaLowDataLevel_NO_8 = item.BooleanValue;
                                break;
                            case 31: //9号主机料斗料低报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.OneAreaLowDataLevel_NO_9 = item.BooleanValue;
                                break;
                            case 32: //10号主机料斗料低报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.OneAreaLowDataLevel_NO_10 = item.BooleanValue;
                                break;
                            case 33: //11号主机料斗料低报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.OneAreaLowDataLevel_NO_11 = item.BooleanValue;
                                break;
                            case 34: //12号主机料斗料低报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.OneAreaLowDataLevel_NO_12 = item.BooleanValue;
                                break;
                            // Handles 35 to 42 repeat the host alarms 1 to 8 for the deputy side,
                            // each at the host handle plus 34. Example: handle 36 writes
                            // DeputyBlowerOverload, just as handle 2 writes HostBlowerOverload.
                            case 35://副机储料斗探料超时报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.DeputyTimeout = item.BooleanValue;
                                break;
                            case 36://副机储料斗风机过载报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.DeputyBlowerOverload = item.BooleanValue;
                                break;
                            case 37://副机储料斗振动电机过载报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.DeputyVibrationMotorOverload = item.BooleanValue;
                                break;
                            case 38://副机储料斗设定量大于读值报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.DeputySaidReadValueOverRange = item.BooleanValue;
                                break;
                            // Handle 39 writes DeputyCommunicationAnomaly. It is a separate flag
                            // from HostCommunicationAnomaly at handle 5, so a fault on one side
                            // never alters the other side's flag.
                            case 39://副机称皮带秤通讯异常报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.DeputyCommunicationAnomaly = item.BooleanValue;
                                break;
                            case 40://副机间料斗动作电机过载报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.DeputyMiddleBucketMotionMotorOverload = item.BooleanValue;
                                break;
                            case 41://副机料斗废料阀放废报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.DeputyScrap = item.BooleanValue;
                                break;
                            // Handle 42 ends the deputy block. Handle 43 has no label and is
                            // ignored, mirroring the gap at 9 on the host side.
                            case 42://副机中间料斗放废报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.DeputymiddleBucketScrap = item.BooleanValue;
                                break;
                            // Handle 44 writes the zone two dust collector flag under the same
                            // success-and-quality guard as its zone one twin at handle 10.
                            case 44://2区除尘电机负载
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.DustCollectorMotorOfZoneTwoOverload = item.BooleanValue;
                                break;
                            // Handles 45 to 56 are the deputy metering flags, with hopper n at
                            // handle 44 + n. Example: handle 56 writes
                            // DeputyMeteringOverproof_NO_12.
                            case 45: //1号副机料斗称计量超标报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.DeputyMeteringOverproof_NO_1 = item.BooleanValue;
                                break;
                            case 46: //2号副机料斗称计量超标报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.DeputyMeteringOverproof_NO_2 = item.BooleanValue;
                                break;
                            case 47: //3号副机料斗称计量超标报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.DeputyMeteringOverproof_NO_3 = item.BooleanValue;
                                break;
                            case 48: //4号副机料斗称计量超标报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.DeputyMeteringOverproof_NO_4 = item.BooleanValue;
                                break;
                            case 49: //5号副机料斗计量超标报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.DeputyMeteringOverproof_NO_5 = item.BooleanValue;
                                break;
                            // Handle 50 writes DeputyMeteringOverproof_NO_6. It is numerically 34
                            // above host handle 16 and mirrors that hopper on the deputy side.
                            case 50: //6号副机料斗计量超标报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.DeputyMeteringOverproof_NO_6 = item.BooleanValue;
                                break;
                            case 51: //7号副机料斗计量超标报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.DeputyMeteringOverproof_NO_7 = item.BooleanValue;
                                break;
                            case 52: //8号副机料斗计量超标报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.DeputyMeteringOverproof_NO_8 = item.BooleanValue;
                                break;
                            case 53: //9号副机料斗计量超标报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.DeputyMeteringOverproof_NO_9 = item.BooleanValue;
                                break;
                            case 54: //10号副机料斗计量超标报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.DeputyMeteringOverproof_NO_10 = item.BooleanValue;
                                break;
                            case 55: //11号副机料斗计量超标报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.DeputyMeteringOverproof_NO_11 = item.BooleanValue;
                                break;
                            case 56: //12号副机料斗计量超标报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.DeputyMeteringOverproof_NO_12 = item.BooleanValue;
                                break;
                            // Handles 57 to 68 write TwoAreaLowDataLevel_NO_1 to _NO_12, with
                            // hopper n at handle 56 + n. These are separate flags from the OneArea
                            // set at 23 to 34, so a low level on one side never changes the other.
                            case 57: //1号副机料斗料低报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.TwoAreaLowDataLevel_NO_1 = item.BooleanValue;
                                break;
                            case 58: //2号副机料斗料低报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.TwoAreaLowDataLevel_NO_2 = item.BooleanValue;
                                break;
                            case 59: //3号副机料斗料低报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.TwoAreaLowDataLevel_NO_3 = item.BooleanValue;
                                break;
                            case 60: //4号副机料斗料低报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.TwoAreaLowDataLevel_NO_4 = item.BooleanValue;
                                break;
                            case 61: //5号副机料斗料低报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.TwoAreaLowDataLevel_NO_5 = item.BooleanValue;
                                break;
                            case 62: //6号副机料斗料低报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.TwoAreaLowDataLevel_NO_6 = item.BooleanValue;
                                break;
                            // Handle 63 writes TwoAreaLowDataLevel_NO_7. Example: ResultID true,
                            // Quality "GOOD" and BooleanValue false clear that flag.
                            case 63: //7号副机料斗料低报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.TwoAreaLowDataLevel_NO_7 = item.BooleanValue;
                                break;
                            case 64: //8号副机料斗料低报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.TwoAreaLowDataLevel_NO_8 = item.BooleanValue;
                                break;
                            case 65: //9号副机料斗料低报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.TwoAreaLowDataLevel_NO_9 = item.BooleanValue;
                                break;
                            case 66: //10号副机料斗料低报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.TwoAreaLowDataLevel_NO_10 = item.BooleanValue;
                                break;
                            case 67: //11号副机料斗料低报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.TwoAreaLowDataLevel_NO_11 = item.BooleanValue;
                                break;
                            case 68: //12号副机料斗料低报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.TwoAreaLowDataLevel_NO_12 = item.BooleanValue;
                                break;
                            // Handles 69 to 76 form a third group of eight whose flags mostly line
                            // up with handles 1 to 8. The exceptions are positions 71 and 74,
                            // which hold StressShortage and EmergencyStop instead of Liquid-named
                            // counterparts.
                            case 69://主题储料斗探料超时报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.LiquidTimeout = item.BooleanValue;
                                break;
                            case 70://主题储料斗风机过载报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.LiquidMotorOverload = item.BooleanValue;
                                break;
                            // Handle 71 writes StressShortage, even though the comment for this
                            // case describes a liquid sensor short circuit. Code that reads the
                            // liquid sensor state should use this member name.
                            case 71://液体到位传感器短路报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.StressShortage = item.BooleanValue;
                                break;
                            case 72://主题储料斗设定量大于读值报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.LiquidSaidReadValueOverRange = item.BooleanValue;
                                break;
                            case 73://主题称皮带秤通讯异常报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.LiquidCommunicationAnomaly = item.BooleanValue;
                                break;
                            // EmergencyStop follows the same rule as handles 1 to 198: only a
                            // successful, good-quality read can change it. An unreadable stop
                            // signal therefore leaves the last known state in place.
                            case 74://手动紧急停止报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.EmergencyStop = item.BooleanValue;
                                break;
                            // Handles 75 and 76 write LiquidScrap and LiquidmiddleBucketScrap.
                            // They follow the host (7, 8) and deputy (41, 42) pattern, at an
                            // offset of 68 from the host pair.
                            case 75://主题料斗废料阀放废报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.LiquidScrap = item.BooleanValue;
                                break;
                            case 76://主题中料斗废料阀放废报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.LiquidmiddleBucketScrap = item.BooleanValue;
                                break;
                            // Handles 77 and 78 have no labels and are ignored. The liquid
                            // metering run starts at 79 and writes LiquidMeteringOverproof_NO_n at
                            // handle 78 + n, ending at handle 90 for _NO_12.
                            case 79: //1号液体料斗称计量超标报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.LiquidMeteringOverproof_NO_1 = item.BooleanValue;
                                break;
                            case 80: //2号液体料斗称计量超标报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.LiquidMeteringOverproof_NO_2 = item.BooleanValue;
                                break;
                            case 81: //3号液体料斗称计量超标报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.LiquidMeteringOverproof_NO_3 = item.BooleanValue;
                                break;
                            case 82: //4号液体料斗称计量超标报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.LiquidMeteringOverproof_NO_4 = item.BooleanValue;
                                break;
                            case 83: //5号液体料斗计量超标报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.LiquidMeteringOverproof_NO_5 = item.BooleanValue;
                                break;
                            case 84: //6号液体料斗计量超标报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.LiquidMeteringOverproof_NO_6 = item.BooleanValue;
                                break;
                            case 85: //7号液体料斗计量超标报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.LiquidMeteringOverproof_NO_7 = item.BooleanValue;
                                break;
                            case 86: //8号液体料斗计量超标报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.LiquidMeteringOverproof_NO_8 = item.BooleanValue;
                                break;
                            // Handle 87 writes LiquidMeteringOverproof_NO_9, since 87 − 78 = 9.
                            case 87: //9号液体料斗计量超标报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.LiquidMeteringOverproof_NO_9 = item.BooleanValue;
                                break;
                            case 88: //10号液体料斗计量超标报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.LiquidMeteringOverproof_NO_10 = item.BooleanValue;
                                break;
                            case 89: //11号液体料斗计量超标报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.LiquidMeteringOverproof_NO_11 = item.BooleanValue;
                                break;
                            case 90: //12号液体料斗计量超标报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.LiquidMeteringOverproof_NO_12 = item.BooleanValue;
                                break;
                            // Handles 91 to 98 cover only eight liquid low-level flags,
                            // OneAreaLiquidLowDataLevel_NO_1 to _NO_8, at handle 90 + n. The
                            // matching second-area set sits far away, at 125 to 132.
                            case 91: //1号液体料斗料低报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.OneAreaLiquidLowDataLevel_NO_1 = item.BooleanValue;
                                break;
                            case 92: //2号液体料斗料低报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.OneAreaLiquidLowDataLevel_NO_2 = item.BooleanValue;
                                break;
                            case 93: //3号液体料斗料低报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.OneAreaLiquidLowDataLevel_NO_3 = item.BooleanValue;
                                break;
                            case 94: //4号液体料斗料低报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.OneAreaLiquidLowDataLevel_NO_4 = item.BooleanValue;
                                break;
                            // Handle 95 writes OneAreaLiquidLowDataLevel_NO_5. No handle in this
                            // run writes a ninth or higher liquid low-level flag.
                            case 95: //5号液体料斗料低报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.OneAreaLiquidLowDataLevel_NO_5 = item.BooleanValue;
                                break;
                            case 96: //6号液体料斗料低报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.OneAreaLiquidLowDataLevel_NO_6 = item.BooleanValue;
                                break;
                            case 97: //7号液体料斗料低报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.OneAreaLiquidLowDataLevel_NO_7 = item.BooleanValue;
                                break;
                            case 98: //8号液体料斗料低报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.OneAreaLiquidLowDataLevel_NO_8 = item.BooleanValue;
                                break;
                            // Handles 99 to 102 are the first liquid area's equipment alarms.
                            // Their second-area counterparts sit at 133 to 136 in the same order:
                            // control box, vibration, stir, oiling.
                            case 99: //1液体料斗称控制箱通讯错误报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.OneAreaControlBoxError = item.BooleanValue;
                                break;
                            case 100: //1液体料斗称振动电机过载报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.OneAreaVibrationMotorOverload = item.BooleanValue;
                                break;
                            case 101: //1液体料斗称搅拌电机过载报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.OneAreaStirMotorOverload = item.BooleanValue;
                                break;
                            case 102: //1液体料斗称上油电机过载报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.OneAreaOilingMotorOverload = item.BooleanValue;
                                break;
                            // Handles 103 and 104 are the two precipitron-full flags, one per
                            // area. They sit next to each other here rather than inside the
                            // per-area runs.
                            case 103: //1液体料斗称沉淀筒满报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.OneAreaPrecipitronFull = item.BooleanValue;
                                break;
                            case 104: //2液体料斗称沉淀筒满报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.TwoAreaPrecipitronFull = item.BooleanValue;
                                break;
                            // Handles 105 to 110 cover the A and B line feeders. The labels are
                            // listed 107, 109, 108, 110, so the two powder flags come before the
                            // two liquid flags. Matching is by value, so this order changes
                            // nothing at run time.
                            case 105: //A线供料机过载报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.A_LineFeedOverload = item.BooleanValue;
                                break;
                            case 106: //B线供料机过载报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.B_LineFeedOverload = item.BooleanValue;
                                break;

                            case 107: //A线供料机部分报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.A_LinePowderPartialError = item.BooleanValue;
                                break;
                            // Handle 109 sets B_LinePowderPartialError and handle 108 sets
                            // A_LineLiquidPartialError. By number, 107 and 108 belong to line A
                            // and 109 and 110 to line B.
                            case 109: //B线供料机部分报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.B_LinePowderPartialError = item.BooleanValue;
                                break;
                            case 108: //A线供料机部分合成报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.A_LineLiquidPartialError = item.BooleanValue;
                                break;
                            case 110: //B线供料机部分合成报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.B_LineLiquidPartialError = item.BooleanValue;
                                break;
                            // Handles 111 and 112 write HostFanOverload and DeputyFanOverload.
                            // These are distinct from HostBlowerOverload and DeputyBlowerOverload,
                            // which handles 2 and 36 set.
                            case 111: //主机下部管道风机过不报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.HostFanOverload = item.BooleanValue;
                                break;
                            case 112:  //副机下部管道风机过不报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.DeputyFanOverload = item.BooleanValue;
                                break;
                            // Handles 113 to 118 are three pairs of discharge-error flags, main
                            // then middle bucket, for host, deputy and liquid in that order.
                            case 113: //主机误放
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.HostDischargeError = item.BooleanValue;
                                break;
                            case 114: //主机中间料斗误放
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.HostMiddleBucketDischargeError = item.BooleanValue;
                                break;
                            // Handle 115 writes DeputyDischargeError. Example: an item with
                            // ResultID false leaves this flag untouched whatever its BooleanValue
                            // says.
                            case 115: //副机误放
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.DeputyDischargeError = item.BooleanValue;
                                break;
                            case 116: //副机中间料斗误放
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.DeputyMiddleBucketDischargeError = item.BooleanValue;
                                break;
                            case 117: //液体误放
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.LiquidDischargeError = item.BooleanValue;
                                break;
                            case 118: //液体中间斗误放
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.LiquidMiddleBucketDischargeError = item.BooleanValue;
                                break;
                            // Handles 119 to 122 are listed so that the two material box flags
                            // come first and the two valve box flags after. By number, 119 and 120
                            // belong to area one, and 121 and 122 to area two.
                            case 119: //主机粉料称通讯错误
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.OneAreaMaterialBoxCommunicationError = item.BooleanValue;
                                break;
                            case 121: //副机粉料称通讯错误
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.TwoAreaMaterialBoxCommunicationError = item.BooleanValue;
                                break;
                            // Handle 120 writes OneAreaValveBoxCommunicationError. Its label
                            // follows 121 in the source, but that has no effect on which item
                            // reaches it.
                            case 120: //主机物料放料阀柜通讯错误
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.OneAreaValveBoxCommunicationError = item.BooleanValue;
                                break;
                            case 122: //副机物料放料阀柜通讯错误
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.TwoAreaValveBoxCommunicationError = item.BooleanValue;
                                break;
                            // Handle 123 sets RubberCommunicationError. Handle 124, whose label
                            // appears near the end of the switch, sets a separate rubber scale
                            // meter flag under a looser guard.
                            case 123://自动装置和橡塑系统通讯错误
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.RubberCommunicationError = item.BooleanValue;
                                break;
                            // Handles 125 to 132 write TwoAreaLiquidLowDataLevel_NO_1 to _NO_8 at
                            // handle 124 + n. Handle 125 is hopper 1, so handle 131 writes _NO_7.
                            case 125: //2液体料斗料低报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.TwoAreaLiquidLowDataLevel_NO_1 = item.BooleanValue;
                                break;
                            case 126: //2液体料斗料低报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.TwoAreaLiquidLowDataLevel_NO_2 = item.BooleanValue;
                                break;
                            case 127: //3液体料斗料低报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.TwoAreaLiquidLowDataLevel_NO_3 = item.BooleanValue;
                                break;
                            case 128: //4液体料斗料低报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.TwoAreaLiquidLowDataLevel_NO_4 = item.BooleanValue;
                                break;
                            case 129: //5液体料斗料低报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.TwoAreaLiquidLowDataLevel_NO_5 = item.BooleanValue;
                                break;
                            // Handle 130 writes TwoAreaLiquidLowDataLevel_NO_6, the second-area
                            // twin of OneAreaLiquidLowDataLevel_NO_6 at handle 96.
                            case 130: //6液体料斗料低报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.TwoAreaLiquidLowDataLevel_NO_6 = item.BooleanValue;
                                break;
                            case 131: //7液体料斗料低报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.TwoAreaLiquidLowDataLevel_NO_7 = item.BooleanValue;
                                break;
                            case 132: //8液体料斗料低报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.TwoAreaLiquidLowDataLevel_NO_8 = item.BooleanValue;
                                break;
                            // Handles 133 to 136 write the second liquid area's equipment flags.
                            // They are separate members from the first area's at 99 to 102, so
                            // each area's state is tracked independently.
                            case 133: //2液体料斗称控制箱通讯错误报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.TwoAreaControlBoxError = item.BooleanValue;
                                break;
                            case 134: //2液体料斗称振动电机过载报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.TwoAreaVibrationMotorOverload = item.BooleanValue;
                                break;
                            case 135: //2液体料斗称搅拌电机过载报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.TwoAreaStirMotorOverload = item.BooleanValue;
                                break;
                            case 136: //2液体料斗称放油机过载报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.TwoAreaOilingMotorOverload = item.BooleanValue;
                                break;
                            // Handles 137 to 143 carry the rubber equipment flags. The three motor
                            // alarms at 138, 139 and 140 are told apart only by the suffixes 1, 2
                            // and 3 on RubberMotorOverload.
                            case 137: //橡塑设备急停
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.RubberEmergencyStop = item.BooleanValue;
                                break;
                            case 138: //原料进料电机报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.RubberMotorOverload1 = item.BooleanValue;
                                break;
                            case 139: //放料机电机报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.RubberMotorOverload2 = item.BooleanValue;
                                break;
                            case 140: //输送机电机报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.RubberMotorOverload3 = item.BooleanValue;
                                break;
                            case 141: //橡塑放废阀动作报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.RubberScrap = item.BooleanValue;
                                break;
                            case 142: //放料机放回阀动作报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.RubberDeliveryScrap = item.BooleanValue;
                                break;
                            // Handle 143 writes RubberMeasurementTimeout. Like every flag here, it
                            // is set from the incoming boolean; the handler does not measure any
                            // time itself.
                            case 143: //橡塑备料计量行程超时报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.RubberMeasurementTimeout = item.BooleanValue;
                                break;
                            // Handles 144 to 153 are mixer alarms. Each flag is independent, so
                            // several can be true at once; the handler never derives one flag from
                            // another.
                            case 144: //密炼机进料门异常报名
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.MixerRubberFeedingGateAbnormal = item.BooleanValue;
                                break;
                            case 145: //密炼机上活塞异常报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.MixerTopRamAbnormal = item.BooleanValue;
                                break;
                            case 146: //密炼机放料门动作异常报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.MixerDischargeGateAbnormal = item.BooleanValue;
                                break;
                            case 147: //密炼机开关闸销子动作异常报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.MixerDischargeGateBoltAbnormal = item.BooleanValue;
                                break;
                            // Handle 148 writes MixerTemperatureTooHigh from a boolean item. No
                            // temperature value or threshold is read or compared in this handler.
                            case 148: //密炼机温度过高报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.MixerTemperatureTooHigh = item.BooleanValue;
                                break;
                            case 149: //密炼机电流过高报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.MixerCurrentTooHigh = item.BooleanValue;
                                break;
                            case 150: //密炼机通讯异常报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.MixerCommunicationAbnormal = item.BooleanValue;
                                break;

                            case 151: //密炼机电源报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.MixerPowerTooHigh = item.BooleanValue;
                                break;
                            case 152: //密炼机未达到工作条件报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.ConditionsNotSatisfied = item.BooleanValue;
                                break;
                            // Handle 153 is the last mixer label. The next label is 161, so
                            // handles 154 to 160 reach default and are ignored.
                            case 153: //高速捏合机通讯异常
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.MixerHighCommunicationAbnormal = item.BooleanValue;
                                break;
                            // Handles 161 to 166 are six overload flags, three main and three
                            // deputy, numbered _01 to _03. Handle 160 + n writes
                            // TheMainFanMotorOverload_0n and handle 163 + n writes the deputy one,
                            // for n from 1 to 3.
                            case 161: //主螺旋储料斗1过载报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.TheMainFanMotorOverload_01 = item.BooleanValue;
                                break;
                            case 162: //主料仓备料斗2过载报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.TheMainFanMotorOverload_02 = item.BooleanValue;
                                break;
                            case 163: //主螺旋储料斗3过载报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.TheMainFanMotorOverload_03 = item.BooleanValue;
                                break;
                            // Handle 164 writes TheDeputyFanMotorOverload_01. Example: handle 165
                            // maps to _02 and handle 166 to _03.
                            case 164: //副螺旋储料斗1过载报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.TheDeputyFanMotorOverload_01 = item.BooleanValue;
                                break;
                            case 165: //副螺旋储料斗2过载报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.TheDeputyFanMotorOverload_02 = item.BooleanValue;
                                break;
                            case 166:  //副螺旋储料斗3过载报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.TheDeputyFanMotorOverload_03 = item.BooleanValue;
                                break;

                            // Handles 167 to 172 repeat the three-and-three layout for pressure
                            // flags: 167 to 169 are main _01 to _03, and 170 to 172 are deputy _01
                            // to _03.
                            case 167: //主料仓1过压报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.TheMainFanPressureOverload_01 = item.BooleanValue;
                                break;
                            case 168: //主料仓2过压报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.TheMainFanPressureOverload_02 = item.BooleanValue;
                                break;
                            case 169: //主料仓3过压报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.TheMainFanPressureOverload_03 = item.BooleanValue;
                                break;
                            case 170: //副料仓1过压报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.TheDeputyFanPressureOverload_01 = item.BooleanValue;
                                break;
                            case 171: //副料仓2过压报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.TheDeputyFanPressureOverload_02 = item.BooleanValue;
                                break;
                            case 172: //副料仓3过压报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.TheDeputyFanPressureOverload_03 = item.BooleanValue;
                                break;
                            // Handles 173 to 178 come in pairs. Main spiral and stir are at 173
                            // and 174, deputy spiral and stir at 175 and 176, then the main
                            // inverter at 177 and the deputy inverter at 178.
                            case 173: //主料仓螺旋过载报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.TheMainSpiralMotorOverload = item.BooleanValue;
                                break;
                            case 174: //主料仓搅拌过载报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.TheMainStirMotorOverload = item.BooleanValue;
                                break;
                            case 175: //副料仓螺旋过载报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.TheDeputySpiralMotorOverload = item.BooleanValue;
                                break;
                            case 176: //副料仓搅拌过载报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.TheDeputyStirMotorOverload = item.BooleanValue;
                                break;
                            case 177: //主料仓变频器过载
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.TheMainInverterOverload = item.BooleanValue;
                                break;
                            case 178: //副料仓变频器过载报警
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.TheDeputyInverterOverload = item.BooleanValue;
                                break;
                            // Handle 179 writes AbsorptionSystemAbnormal, and handles 180 and 181
                            // write the host and deputy frequency converter communication flags.
                            // All three use the full success-and-quality guard.
                            case 179:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.AbsorptionSystemAbnormal = item.BooleanValue;
                                break;
                            case 180:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.Host_FrequencyConverterCommunicationAbnormal = item.BooleanValue;
                                break;
                            case 181:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.Deputy_FrequencyConverterCommunicationAbnormal = item.BooleanValue;
                                break;
                            // Handle 182 has no label, so the sequence jumps to 183. Handle 184
                            // likewise has no label and is ignored.
                            case 183: //电控箱通讯异常
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.ElectricBoxCommunicationError = item.BooleanValue;
                                break;
                            // Handle 227 is placed here, out of numeric order. Unlike its numeric
                            // neighbours 226 and 228 near the end, it still needs good quality.
                            case 227://撒料电机过载
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.FeedingMotorOverload = item.BooleanValue;
                                break;
                            // Handles 185 to 189 are five controller error flags for the mixers:
                            // the feed door, the high- and low-speed discharge doors, then the
                            // high- and low-speed motors.
                            case 185://控制器错误-1_混合机进料门异常
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.HMixerFeedingDoorAbnormal = item.BooleanValue;
                                break;
                            case 186://控制器错误-2_高速混合机出料门异常
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.HDischargeDoorAbnormal = item.BooleanValue;
                                break;
                            case 187://控制器错误-3_低速混合机出料门异常
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.LDischargeDoorAbnormal = item.BooleanValue;
                                break;
                            case 188://控制器错误-4_高速混合机电机异常
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.HMotorAbnormal = item.BooleanValue;
                                break;
                            case 189://控制器错误-5_低速混合机电机异常
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.LMotorAbnormal = item.BooleanValue;
                                break;
                            // Handles 190 to 193 alternate high-speed then low-speed: current at
                            // 190 and 191, temperature at 192 and 193.
                            case 190://故障代码-1_高速混合机电流过高
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.HMixerCurrentTooHigh = item.BooleanValue;
                                break;
                            case 191://故障代码-2_低速混合机电流过高
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.LMixerCurrentTooHigh = item.BooleanValue;
                                break;
                            case 192://故障代码-3_高速混合机温度过高
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.HMixerTemperatureTooHigh = item.BooleanValue;
                                break;
                            case 193://故障代码-4_低速混合机温度过高
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.LMixerTemperatureTooHigh = item.BooleanValue;
                                break;
                            // Handles 194 and 195 set the high- and low-speed working-condition
                            // flags. These are separate from ConditionsNotSatisfied at handle 152.
                            case 194://错误代码-1_高速混合机未达到工作条件
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.HighConditionsNotSatisfied = item.BooleanValue;
                                break;
                            case 195://错误代码-2_低速混合机未达到工作条件
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.LowConditionsNotSatisfied = item.BooleanValue;
                                break;
                            case 196://计量控制-2号通讯异常
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.ScaleCommunicationAbnormal = item.BooleanValue;
                                break;
                            // Handle 197 writes HMixerCommunicationAbnormal. It is separate from
                            // MixerHighCommunicationAbnormal at handle 153; both can be set
                            // independently.
                            case 197://控制器通讯异常-2_高速混合机
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.HMixerCommunicationAbnormal = item.BooleanValue;
                                break;
                            // Handle 198 is the highest handle that checks quality, apart from
                            // 227. HWaitDischarge is a state flag written exactly like the alarms.
                            case 198://高速混合机等待放料
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                    AlarmNotify.HWaitDischarge = item.BooleanValue;
                                break;
                            // From handle 199 on, the guard tests ResultID alone. A successful
                            // read with a quality of Bad or Uncertain still updates these flags.
                            // Because Quality is never read here, a null Quality cannot raise an
                            // exception in these cases.
                            case 199://主机螺旋式储料仓低料位报01
                                // Example: handle 199 with ResultID true, Quality "Bad" and
                                // BooleanValue true sets HostSpiralStorageBucketLowbinlevel_01 to
                                // true. The same item under handle 23 would be skipped.
                                if (item.ResultID)
                                    AlarmNotify.HostSpiralStorageBucketLowbinlevel_01 = item.BooleanValue;
                                break;
                            case 200://主机螺旋式储料仓低料位报02
                                if (item.ResultID)
                                    AlarmNotify.HostSpiralStorageBucketLowbinlevel_02 = item.BooleanValue;
                                break;
                            case 201://主机螺旋式储料仓低料位报03
                                if (item.ResultID)
                                    AlarmNotify.HostSpiralStorageBucketLowbinlevel_03 = item.BooleanValue;
                                break;
                            case 202://主机螺旋式储料仓低料位报04
                                if (item.ResultID)
                                    AlarmNotify.HostSpiralStorageBucketLowbinlevel_04 = item.BooleanValue;
                                break;
                            case 203://主机螺旋式储料仓低料位报05
                                if (item.ResultID)
                                    AlarmNotify.HostSpiralStorageBucketLowbinlevel_05 = item.BooleanValue;
                                break;
                            case 204://主机螺旋式储料仓低料位报06
                                if (item.ResultID)
                                    AlarmNotify.HostSpiralStorageBucketLowbinlevel_06 = item.BooleanValue;
                                break;
                            case 205://主机螺旋式储料仓低料位报07
                                if (item.ResultID)
                                    AlarmNotify.HostSpiralStorageBucketLowbinlevel_07 = item.BooleanValue;
                                break;
                            // Handles 199 to 210 map hopper n to
                            // HostSpiralStorageBucketLowbinlevel_n at handle 198 + n, so handle
                            // 206 writes _08.
                            case 206://主机螺旋式储料仓低料位报08
                                if (item.ResultID)
                                    AlarmNotify.HostSpiralStorageBucketLowbinlevel_08 = item.BooleanValue;
                                break;
                            case 207://主机螺旋式储料仓低料位报09
                                if (item.ResultID)
                                    AlarmNotify.HostSpiralStorageBucketLowbinlevel_09 = item.BooleanValue;
                                break;
                            case 208://主机螺旋式储料仓低料位报10
                                if (item.ResultID)
                                    AlarmNotify.HostSpiralStorageBucketLowbinlevel_10 = item.BooleanValue;
                                break;
                            case 209://主机螺旋式储料仓低料位报11
                                if (item.ResultID)
                                    AlarmNotify.HostSpiralStorageBucketLowbinlevel_11 = item.BooleanValue;
                                break;
                            case 210://主机螺旋式储料仓低料位报12
                                if (item.ResultID)
                                    AlarmNotify.HostSpiralStorageBucketLowbinlevel_12 = item.BooleanValue;
                                break;
                            // Handles 211 to 222 are the deputy set, with hopper n at handle 210 +
                            // n. Example: handle 222 writes
                            // DeputySpiralStorageBucketLowbinlevel_12.
                            case 211://副机螺旋式储料仓低料位报01
                                if (item.ResultID)
                                    AlarmNotify.DeputySpiralStorageBucketLowbinlevel_01 = item.BooleanValue;
                                break;
                            case 212://副机螺旋式储料仓低料位报02
                                if (item.ResultID)
                                    AlarmNotify.DeputySpiralStorageBucketLowbinlevel_02 = item.BooleanValue;
                                break;
                            case 213://副机螺旋式储料仓低料位报03
                                if (item.ResultID)
                                    AlarmNotify.DeputySpiralStorageBucketLowbinlevel_03 = item.BooleanValue;
                                break;
                            case 214://副机螺旋式储料仓低料位报04
                                if (item.ResultID)
                                    AlarmNotify.DeputySpiralStorageBucketLowbinlevel_04 = item.BooleanValue;
                                break;
                            case 215://副机螺旋式储料仓低料位报05
                                if (item.ResultID)
                                    AlarmNotify.DeputySpiralStorageBucketLowbinlevel_05 = item.BooleanValue;
                                break;
                            case 216://副机螺旋式储料仓低料位报06
                                if (item.ResultID)
                                    AlarmNotify.DeputySpiralStorageBucketLowbinlevel_06 = item.BooleanValue;
                                break;
                            // Handle 217 writes DeputySpiralStorageBucketLowbinlevel_07, since 217
                            // − 210 = 7.
                            case 217://副机螺旋式储料仓低料位报07
                                if (item.ResultID)
                                    AlarmNotify.DeputySpiralStorageBucketLowbinlevel_07 = item.BooleanValue;
                                break;
                            case 218://副机螺旋式储料仓低料位报08
                                if (item.ResultID)
                                    AlarmNotify.DeputySpiralStorageBucketLowbinlevel_08 = item.BooleanValue;
                                break;
                            case 219://副机螺旋式储料仓低料位报09
                                if (item.ResultID)
                                    AlarmNotify.DeputySpiralStorageBucketLowbinlevel_09 = item.BooleanValue;
                                break;
                            case 220://副机螺旋式储料仓低料位报10
                                if (item.ResultID)
                                    AlarmNotify.DeputySpiralStorageBucketLowbinlevel_10 = item.BooleanValue;
                                break;
                            case 221://副机螺旋式储料仓低料位报11
                                if (item.ResultID)
                                    AlarmNotify.DeputySpiralStorageBucketLowbinlevel_11 = item.BooleanValue;
                                break;
                            case 222://副机螺旋式储料仓低料位报12
                                if (item.ResultID)
                                    AlarmNotify.DeputySpiralStorageBucketLowbinlevel_12 = item.BooleanValue;
                                break;
                            // Handles 223 to 225 are the calibration limit flags for the host,
                            // deputy and liquid scales, in that order, under the result-only
                            // guard.
                            case 223://主机称标定上下限异常
                                if (item.ResultID)
                                    AlarmNotify.HostCalibrateUpDownAbnormal = item.BooleanValue;
                                break;
                            case 224://副机称标定上下限异常
                                if (item.ResultID)
                                    AlarmNotify.DeputyCalibrateUpDownAbnormal = item.BooleanValue;
                                break;
                            case 225://液体称标定上下限异常
                                if (item.ResultID)
                                    AlarmNotify.LiquidCalibrateUpDownAbnormal = item.BooleanValue;
                                break;
                            // Handle 226 writes CalibrationPlcCommunicationAbnormal. As in the
                            // other result-only cases, a failed read leaves the flag unchanged
                            // rather than setting it true.
                            case 226://称重计量PLC通讯异常
                                if (item.ResultID)
                                    AlarmNotify.CalibrationPlcCommunicationAbnormal = item.BooleanValue;
                                break;
                            // Handle 124 is labeled here, although numerically it sits between 123
                            // and 125. It uses the result-only guard, so it updates even when
                            // quality is not good.
                            case 124:
                                if (item.ResultID)
                                    AlarmNotify.RubberScaleMeterCommunicationAbnormal = item.BooleanValue;
                                break;
                            // Handle 228 is the highest labeled value. Any handle above it, or
                            // below 1, goes to default.
                            case 228://撒料配方通讯异常
                                if (item.ResultID)
                                    AlarmNotify.FeedingProofingCommunicationError = item.BooleanValue;
                                break;
                            // Unrecognised handles are ignored without logging. An item whose
                            // handle has no case here has no visible effect on any flag.
                            default:
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is passed to the shared logger with the Exception log type and is
                // not rethrown, so the caller of this handler never sees it. Flags already written
                // in this batch keep their new values.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Exception);
            }
        }
    }
}
