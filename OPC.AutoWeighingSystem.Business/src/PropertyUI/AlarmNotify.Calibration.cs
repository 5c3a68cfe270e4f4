/*
 * Keeps a set of alarm flags and one combined alarm message in step with each other. Each public
 * setter acts only when its value changes. It adds or removes its own entry in ImportantAlarm,
 * which maps the property name to an alarm code, then calls AlarmChange to rebuild ErrorMassage by
 * looking up every active code as an application resource. Next it raises ScaleAlarmEvent with
 * that code when a handler is attached (HMixerControlMode skips this step), and it stores the new
 * value last. ImportantAlarm is the one piece of state that all setters and AlarmChange share, and
 * the many private boolean fields all start false.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using OPC.AutoWeighingSystem.Business.Common.SystemManage;
using Common;
namespace OPC.AutoWeighingSystem.Business.PropertyUI
{
    public partial class AlarmNotify : INotifyPropertyChanged
    {
        /// <summary>
        /// Handler shape for ScaleAlarmEvent as the setters below call it: the alarm category, a
        /// channel number, a scale number, true when the alarm is raised and false when it clears,
        /// the alarm code that also keys the message resource, and an extra object that every call
        /// below passes as null.
        /// </summary>
        public delegate void ScaleAlarmEventArgs(SystemEnum.AlarmEnum AlarmType, int ChannelNo, int ScaleNo, bool AlarmFlag, string AlarmNo, object obj);
        /// <summary>
        /// Carries an AlarmMessageEnum as well, and passes the flag as an int rather than a bool,
        /// so it can express more than the two states that ScaleAlarmEventArgs allows.
        /// </summary>
        public delegate void ScaleStateEventArgs(SystemEnum.AlarmEnum AlarmType, SystemEnum.AlarmMessageEnum AlarmMessage, int ChannelNo, int ScaleNo, int AlarmFlag, string AlarmNo, object obj);
        /// <summary>
        /// Active alarms, keyed by property name with the alarm code as value. Each setter below
        /// adds its key when its flag turns true and removes it when the flag turns false, and
        /// AlarmChange reads only the values.
        /// </summary>
        private Dictionary<string, string> ImportantAlarm = new Dictionary<string, string>();
        /// <summary>
        /// Starts as the empty string, the same text AlarmChange writes when ImportantAlarm holds
        /// no entries.
        /// </summary>
        private string _ErrorMassage = "";

        /// <summary>
        /// Host-side flags; like every boolean field here, each starts false so no alarm is active
        /// until something raises it.
        /// </summary>
        private bool _HostTimeout = false;
        private bool _HostBlowerOverload = false;
        private bool _HostVibrationMotorOverload = false;
        private bool _HostSaidReadValueOverRange = false;
        private bool _HostCommunicationAnomaly = false;
        private bool _HostMiddleBucketMotionMotorOverload = false;
        private bool _HostMotorOverload = false;
        private bool _HostScrap = false;
        private bool _HostmiddleBucketScrap = false;

        /// <summary>
        /// Nine Deputy-side flags that mirror the nine Host flags above.
        /// </summary>
        private bool _DeputyTimeout = false;
        private bool _DeputyBlowerOverload = false;
        private bool _DeputyVibrationMotorOverload = false;
        private bool _DeputySaidReadValueOverRange = false;
        private bool _DeputyCommunicationAnomaly = false;
        private bool _DeputyMiddleBucketMotionMotorOverload = false;
        private bool _DeputyHostMotorOverload = false;
        private bool _DeputyScrap = false;
        private bool _DeputymiddleBucketScrap = false;

        /// <summary>
        /// Eight flags for the Liquid side, with _StressShortage and _EmergencyStop grouped in
        /// among them.
        /// </summary>
        private bool _LiquidTimeout = false;
        private bool _LiquidMotorOverload = false;
        private bool _StressShortage = false;
        private bool _LiquidSaidReadValueOverRange = false;
        private bool _LiquidCommunicationAnomaly = false;
        private bool _EmergencyStop = false;
        private bool _LiquidScrap = false;
        private bool _LiquidmiddleBucketScrap = false;

        /// <summary>
        /// Twelve numbered metering flags each for Host, Deputy and Liquid, suffixes _NO_1 to
        /// _NO_12, so the three blocks run to the same count.
        /// </summary>
        private bool _HostMeteringOverproof_NO_1 = false;
        private bool _HostMeteringOverproof_NO_2 = false;
        private bool _HostMeteringOverproof_NO_3 = false;
        private bool _HostMeteringOverproof_NO_4 = false;
        private bool _HostMeteringOverproof_NO_5 = false;
        private bool _HostMeteringOverproof_NO_6 = false;
        private bool _HostMeteringOverproof_NO_7 = false;
        private bool _HostMeteringOverproof_NO_8 = false;
        private bool _HostMeteringOverproof_NO_9 = false;
        private bool _HostMeteringOverproof_NO_10 = false;
        private bool _HostMeteringOverproof_NO_11 = false;
        private bool _HostMeteringOverproof_NO_12 = false;

        private bool _DeputyMeteringOverproof_NO_1 = false;
        private bool _DeputyMeteringOverproof_NO_2 = false;
        private bool _DeputyMeteringOverproof_NO_3 = false;
        private bool _DeputyMeteringOverproof_NO_4 = false;
        private bool _DeputyMeteringOverproof_NO_5 = false;
        private bool _DeputyMeteringOverproof_NO_6 = false;
        private bool _DeputyMeteringOverproof_NO_7 = false;
        private bool _DeputyMeteringOverproof_NO_8 = false;
        private bool _DeputyMeteringOverproof_NO_9 = false;
        private bool _DeputyMeteringOverproof_NO_10 = false;
        private bool _DeputyMeteringOverproof_NO_11 = false;
        private bool _DeputyMeteringOverproof_NO_12 = false;

        private bool _LiquidMeteringOverproof_NO_1 = false;
        private bool _LiquidMeteringOverproof_NO_2 = false;
        private bool _LiquidMeteringOverproof_NO_3 = false;
        private bool _LiquidMeteringOverproof_NO_4 = false;
        private bool _LiquidMeteringOverproof_NO_5 = false;
        private bool _LiquidMeteringOverproof_NO_6 = false;
        private bool _LiquidMeteringOverproof_NO_7 = false;
        private bool _LiquidMeteringOverproof_NO_8 = false;
        private bool _LiquidMeteringOverproof_NO_9 = false;
        private bool _LiquidMeteringOverproof_NO_10 = false;
        private bool _LiquidMeteringOverproof_NO_11 = false;
        private bool _LiquidMeteringOverproof_NO_12 = false;

        /// <summary>
        /// Twelve low bin level flags per side, numbered _01 to _12 with a leading zero, unlike the
        /// _NO_n naming of the metering blocks.
        /// </summary>
        private bool _HostSpiralStorageBucketLowbinlevel_01 = false;
        private bool _HostSpiralStorageBucketLowbinlevel_02 = false;
        private bool _HostSpiralStorageBucketLowbinlevel_03 = false;
        private bool _HostSpiralStorageBucketLowbinlevel_04 = false;
        private bool _HostSpiralStorageBucketLowbinlevel_05 = false;
        private bool _HostSpiralStorageBucketLowbinlevel_06 = false;
        private bool _HostSpiralStorageBucketLowbinlevel_07 = false;
        private bool _HostSpiralStorageBucketLowbinlevel_08 = false;
        private bool _HostSpiralStorageBucketLowbinlevel_09 = false;
        private bool _HostSpiralStorageBucketLowbinlevel_10 = false;
        private bool _HostSpiralStorageBucketLowbinlevel_11 = false;
        private bool _HostSpiralStorageBucketLowbinlevel_12 = false;

        private bool _DeputySpiralStorageBucketLowbinlevel_01 = false;
        private bool _DeputySpiralStorageBucketLowbinlevel_02 = false;
        private bool _DeputySpiralStorageBucketLowbinlevel_03 = false;
        private bool _DeputySpiralStorageBucketLowbinlevel_04 = false;
        private bool _DeputySpiralStorageBucketLowbinlevel_05 = false;
        private bool _DeputySpiralStorageBucketLowbinlevel_06 = false;
        private bool _DeputySpiralStorageBucketLowbinlevel_07 = false;
        private bool _DeputySpiralStorageBucketLowbinlevel_08 = false;
        private bool _DeputySpiralStorageBucketLowbinlevel_09 = false;
        private bool _DeputySpiralStorageBucketLowbinlevel_10 = false;
        private bool _DeputySpiralStorageBucketLowbinlevel_11 = false;
        private bool _DeputySpiralStorageBucketLowbinlevel_12 = false;


        /// <summary>
        /// Low level flags per area: OneArea and TwoArea have twelve numbered flags each and their
        /// Liquid variants have eight, so numbers 9 to 12 exist only in the non-liquid blocks.
        /// </summary>
        private bool _OneAreaLowDataLevel_NO_1 = false;
        private bool _OneAreaLowDataLevel_NO_2 = false;
        private bool _OneAreaLowDataLevel_NO_3 = false;
        private bool _OneAreaLowDataLevel_NO_4 = false;
        private bool _OneAreaLowDataLevel_NO_5 = false;
        private bool _OneAreaLowDataLevel_NO_6 = false;
        private bool _OneAreaLowDataLevel_NO_7 = false;
        private bool _OneAreaLowDataLevel_NO_8 = false;
        private bool _OneAreaLowDataLevel_NO_9 = false;
        private bool _OneAreaLowDataLevel_NO_10 = false;
        private bool _OneAreaLowDataLevel_NO_11 = false;
        private bool _OneAreaLowDataLevel_NO_12 = false;

        private bool _OneAreaLiquidLowDataLevel_NO_1 = false;
        private bool _OneAreaLiquidLowDataLevel_NO_2 = false;
        private bool _OneAreaLiquidLowDataLevel_NO_3 = false;
        private bool _OneAreaLiquidLowDataLevel_NO_4 = false;
        private bool _OneAreaLiquidLowDataLevel_NO_5 = false;
        private bool _OneAreaLiquidLowDataLevel_NO_6 = false;
        private bool _OneAreaLiquidLowDataLevel_NO_7 = false;
        private bool _OneAreaLiquidLowDataLevel_NO_8 = false;


        private bool _TwoAreaLowDataLevel_NO_1 = false;
        private bool _TwoAreaLowDataLevel_NO_2 = false;
        private bool _TwoAreaLowDataLevel_NO_3 = false;
        private bool _TwoAreaLowDataLevel_NO_4 = false;
        private bool _TwoAreaLowDataLevel_NO_5 = false;
        private bool _TwoAreaLowDataLevel_NO_6 = false;
        private bool _TwoAreaLowDataLevel_NO_7 = false;
        private bool _TwoAreaLowDataLevel_NO_8 = false;
        private bool _TwoAreaLowDataLevel_NO_9 = false;
        private bool _TwoAreaLowDataLevel_NO_10 = false;
        private bool _TwoAreaLowDataLevel_NO_11 = false;
        private bool _TwoAreaLowDataLevel_NO_12 = false;

        private bool _TwoAreaLiquidLowDataLevel_NO_1 = false;
        private bool _TwoAreaLiquidLowDataLevel_NO_2 = false;
        private bool _TwoAreaLiquidLowDataLevel_NO_3 = false;
        private bool _TwoAreaLiquidLowDataLevel_NO_4 = false;
        private bool _TwoAreaLiquidLowDataLevel_NO_5 = false;
        private bool _TwoAreaLiquidLowDataLevel_NO_6 = false;
        private bool _TwoAreaLiquidLowDataLevel_NO_7 = false;
        private bool _TwoAreaLiquidLowDataLevel_NO_8 = false;

        /// <summary>
        /// Area equipment flags; the dust collector pair uses ZoneOne and ZoneTwo where the rest of
        /// this block uses the OneArea and TwoArea prefixes.
        /// </summary>
        private bool _OneAreaControlBoxError = false;
        private bool _OneAreaVibrationMotorOverload = false;
        private bool _OneAreaStirMotorOverload = false;
        private bool _OneAreaOilingMotorOverload = false;
        private bool _DustCollectorMotorOfZoneOneOverload = false;
        private bool _DustCollectorMotorOfZoneTwoOverload = false;
        private bool _TwoAreaControlBoxError = false;
        private bool _TwoAreaVibrationMotorOverload = false;
        private bool _TwoAreaStirMotorOverload = false;
        private bool _TwoAreaOilingMotorOverload = false;
        private bool _OneAreaPrecipitronFull = false;
        private bool _TwoAreaPrecipitronFull = false;

        /// <summary>
        /// Six per-line flags: the same three kinds, once for line A and once for line B.
        /// </summary>
        private bool _A_LineFeedOverload = false;
        private bool _B_LineFeedOverload = false;
        private bool _A_LinePowderPartialError = false;
        private bool _B_LinePowderPartialError = false;
        private bool _A_LineLiquidPartialError = false;
        private bool _B_LineLiquidPartialError = false;


        private bool _HostFanOverload = false;
        private bool _DeputyFanOverload = false;
        private bool _HostDischargeError = false;
        private bool _HostMiddleBucketDischargeError = false;
        private bool _DeputyDischargeError = false;
        private bool _DeputyMiddleBucketDischargeError = false;
        private bool _LiquidDischargeError = false;
        private bool _LiquidMiddleBucketDischargeError = false;
        private bool _OneAreaMaterialBoxCommunicationError = false;
        private bool _TwoAreaMaterialBoxCommunicationError = false;
        private bool _OneAreaValveBoxCommunicationError = false;
        private bool _TwoAreaValveBoxCommunicationError = false;
        private bool _HostCallLocal = false;
        private bool _RubberEmergencyStop = false;
        private bool _RubberMotorOverload1 = false;
        private bool _RubberMotorOverload2 = false;
        private bool _RubberMotorOverload3 = false;
        private bool _RubberScrap = false;
        private bool _RubberDeliveryScrap = false;
        private bool _RubberMeasurementTimeout = false;
        private bool _RubberCommunicationError = false;
        private bool _RubberScaleMeterCommunicationAbnormal = false;

        private bool _DataBaseError = false;
        private bool _MixerRubberFeedingGateAbnormal = false;
        private bool _MixerTopRamAbnormal = false;
        private bool _MixerDischargeGateAbnormal = false;
        private bool _MixerDischargeGateBoltAbnormal = false;
        private bool _MixerTemperatureTooHigh = false;
        private bool _MixerCurrentTooHigh = false;
        private bool _MixerCommunicationAbnormal = false;
        private bool _MixerPowerTooHigh = false;


        /// <summary>
        /// Mixer condition flags without an H or L prefix; the H and L prefixed flags further down
        /// are separate fields with their own values.
        /// </summary>
        private bool _ConditionsNotSatisfied = false;
        private bool _MixerHighCommunicationAbnormal = false;
        private bool _MixerHostMotorStop = false;
        private bool _MixerTopRamUpNoEnough = false;
        private bool _MixerFeedingDoorNoOpenEnough = false;
        private bool _MixerDischargeDoorNoOPenEnough = false;
        private bool _MixerAdvanceNotPlace = false;
        private bool _MixerControlMode = false;

        /// <summary>
        /// The only int among these fields; it starts at 0 rather than false, so it can hold more
        /// than two connection states.
        /// </summary>
        private int _OPCConnectionState = 0;
        /// <summary>
        /// Three numbered fan motor flags and three fan pressure flags each for Main and Deputy,
        /// suffixes _01 to _03.
        /// </summary>
        private bool _TheMainFanMotorOverload_01 = false;
        private bool _TheMainFanMotorOverload_02 = false;
        private bool _TheMainFanMotorOverload_03 = false;
        private bool _TheDeputyFanMotorOverload_01 = false;
        private bool _TheDeputyFanMotorOverload_02 = false;
        private bool _TheDeputyFanMotorOverload_03 = false;
        private bool _TheMainFanPressureOverload_01 = false;
        private bool _TheMainFanPressureOverload_02 = false;
        private bool _TheMainFanPressureOverload_03 = false;
        private bool _TheDeputyFanPressureOverload_01 = false;
        private bool _TheDeputyFanPressureOverload_02 = false;
        private bool _TheDeputyFanPressureOverload_03 = false;
        private bool _TheMainSpiralMotorOverload = false;
        private bool _TheMainStirMotorOverload = false;
        private bool _TheDeputySpiralMotorOverload = false;
        private bool _TheDeputyStirMotorOverload = false;
        private bool _TheMainInverterOverload = false;
        private bool _TheDeputyInverterOverload = false;
        private bool _AbsorptionSystemAbnormal = false;
        private bool _Host_FrequencyConverterCommunicationAbnormal = false;
        private bool _Deputy_FrequencyConverterCommunicationAbnormal = false;
        private bool _FeedingMotorOverload = false;
        private bool _ElectricBoxCommunicationError = false;
        private bool _OPCServerShutDown = false;
        private bool _TimeLimitedFeatures = false;


        /// <summary>
        /// H and L prefixed mixer flags; the last four back the public properties that follow.
        /// </summary>
        private bool _HMixerFeedingDoorAbnormal = false;
        private bool _HDischargeDoorAbnormal = false;
        private bool _LDischargeDoorAbnormal = false;
        private bool _HMotorAbnormal = false;
        private bool _LMotorAbnormal = false;
        private bool _HMixerCurrentTooHigh = false;
        private bool _LMixerCurrentTooHigh = false;
        private bool _HMixerTemperatureTooHigh = false;
        private bool _LMixerTemperatureTooHigh = false;
        private bool _HighConditionsNotSatisfied = false;
        private bool _LowConditionsNotSatisfied = false;
        private bool _ScaleCommunicationAbnormal = false;
        private bool _HMixerCommunicationAbnormal = false;
        private bool _HWaitDischarge = false;
        private bool _HMixerHostMotorStop = false;
        private bool _LMixerHostMotorStop = false;
        private bool _HMixerDischargeDoorNoOPenEnough = false;
        private bool _LMixerDischargeDoorNoOPenEnough = false;
        private bool _HMixerControlMode = false;
        private bool _HMixerFeedingDoorNoOpenEnough = false;
        /// <summary>
        /// Raises or clears alarm A503 when the value actually changes. Setting true adds the key
        /// "HMixerDischargeDoorNoOPenEnough" with code A503, AlarmChange rebuilds the message, and
        /// ScaleAlarmEvent fires with (OtherAlarm, 0, 20, true, "A503", null). Setting false
        /// removes the key and fires the same call with false.
        /// </summary>
        public bool HMixerDischargeDoorNoOPenEnough
        {
            get { return _HMixerDischargeDoorNoOPenEnough; }
            set
            {
                // This check means that assigning the current value again adds no entry, rebuilds
                // nothing and raises no event.
                if (_HMixerDischargeDoorNoOPenEnough != value)
                {
                    if (value)
                    {
                        // The ContainsKey guard keeps Add from throwing ArgumentException when the
                        // key is already present.
                        if (!ImportantAlarm.ContainsKey("HMixerDischargeDoorNoOPenEnough"))
                        {
                            ImportantAlarm.Add("HMixerDischargeDoorNoOPenEnough", "A503");
                        }
                    }
                    else
                    {
                        // Removes only an existing key; clearing a flag whose key is already gone
                        // leaves the dictionary as it is.
                        if (ImportantAlarm.ContainsKey("HMixerDischargeDoorNoOPenEnough"))
                            ImportantAlarm.Remove("HMixerDischargeDoorNoOPenEnough");
                    }
                    // The message is rebuilt before the event is raised, so it already reflects
                    // the new alarm set when handlers run.
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        ScaleAlarmEvent(SystemEnum.AlarmEnum.OtherAlarm, 0, 20, value, "A503", null);
                    }
                    // Stored last, so a handler that reads this property during ScaleAlarmEvent
                    // still sees the previous value.
                    _HMixerDischargeDoorNoOPenEnough = value;
                }
            }
        }
        /// <summary>
        /// Same pattern as HMixerDischargeDoorNoOPenEnough, with code A504; the event passes scale
        /// number 30 where the H variant passes 20.
        /// </summary>
        public bool LMixerDischargeDoorNoOPenEnough
        {
            get { return _LMixerDischargeDoorNoOPenEnough; }
            set
            {
                if (_LMixerDischargeDoorNoOPenEnough != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("LMixerDischargeDoorNoOPenEnough"))
                        {
                            ImportantAlarm.Add("LMixerDischargeDoorNoOPenEnough", "A504");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("LMixerDischargeDoorNoOPenEnough"))
                            ImportantAlarm.Remove("LMixerDischargeDoorNoOPenEnough");
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        ScaleAlarmEvent(SystemEnum.AlarmEnum.OtherAlarm, 0, 30, value, "A504", null);
                    }
                    _LMixerDischargeDoorNoOPenEnough = value;
                }
            }
        }
        /// <summary>
        /// Code A505. It updates ImportantAlarm and rebuilds the message like its neighbours but
        /// raises no ScaleAlarmEvent, so a change here shows up only in the combined message.
        /// </summary>
        public bool HMixerControlMode
        {
            get { return _HMixerControlMode; }
            set
            {
                if (_HMixerControlMode != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("HMixerControlMode"))
                        {
                            ImportantAlarm.Add("HMixerControlMode", "A505");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("HMixerControlMode"))
                            ImportantAlarm.Remove("HMixerControlMode");
                    }
                    AlarmChange();
                    _HMixerControlMode = value;
                }
            }
        }
        /// <summary>
        /// Code A506. Its event passes scale number 20, the same as
        /// HMixerDischargeDoorNoOPenEnough, so a handler tells the two apart only by the code
        /// argument.
        /// </summary>
        public bool HMixerFeedingDoorNoOpenEnough
        {
            get { return _HMixerFeedingDoorNoOpenEnough; }
            set
            {
                if (_HMixerFeedingDoorNoOpenEnough != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("HMixerFeedingDoorNoOpenEnough"))
                        {
                            ImportantAlarm.Add("HMixerFeedingDoorNoOpenEnough", "A506");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("HMixerFeedingDoorNoOpenEnough"))
                            ImportantAlarm.Remove("HMixerFeedingDoorNoOpenEnough");
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        ScaleAlarmEvent(SystemEnum.AlarmEnum.OtherAlarm, 0, 20, value, "A506", null);
                    }
                    _HMixerFeedingDoorNoOpenEnough = value;
                }
            }
        }

        /// <summary>
        /// Rebuilds ErrorMassage from scratch out of the codes in ImportantAlarm. Each code is a
        /// WPF resource key, looked up from the current Application, and the resource's text is
        /// appended with no separator. The order is the dictionary's enumeration order, which
        /// Dictionary does not promise to match the order in which alarms were raised. Example:
        /// with A503 and A506 active the result is the text of resource A503 followed directly by
        /// the text of A506. With no active alarms the result is the empty string.
        /// </summary>
        public void AlarmChange()
        {
            try
            {
                // Reset first so that the text of a cleared alarm disappears; the loop then
                // appends one code's text at a time.
                ErrorMassage = "";
                foreach (string key in this.ImportantAlarm.Values)
                {
                    // If a code has no resource, TryFindResource returns null and ToString throws,
                    // and the same happens when Application.Current is null outside a running WPF
                    // application. The catch then ends the loop, so ErrorMassage keeps only the
                    // texts appended before that point.
                    ErrorMassage += Application.Current.TryFindResource(key).ToString();
                }
            }
            catch (Exception ex)
            {
                // The exception is logged under LogType.ProgramStart and swallowed, so the calling
                // setter still goes on to raise its event and store its value.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ProgramStart);
            }
        }
       
        /// <summary>
        /// Backing flags for the five alarm properties below; all start false.
        /// </summary>
        private bool _HostCalibrateUpDownAbnormal = false;
        private bool _DeputyCalibrateUpDownAbnormal = false;
        private bool _LiquidCalibrateUpDownAbnormal = false;
        private bool _CalibrationPlcCommunicationAbnormal = false;
        private bool _FeedingProofingCommunicationError = false;
        /// <summary>
        /// Code A559 with scale number 1. Trace: assigning true while the field is false adds
        /// "HostCalibrateUpDownAbnormal" mapped to "A559", rebuilds the message, fires (OtherAlarm,
        /// 0, 1, true, "A559", null) and then stores true. A second true is ignored. A later false
        /// removes the entry and fires with false.
        /// </summary>
        public bool HostCalibrateUpDownAbnormal
        {
            get { return _HostCalibrateUpDownAbnormal; }
            set
            {
                if (_HostCalibrateUpDownAbnormal != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("HostCalibrateUpDownAbnormal"))
                        {
                            ImportantAlarm.Add("HostCalibrateUpDownAbnormal", "A559");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("HostCalibrateUpDownAbnormal"))
                            ImportantAlarm.Remove("HostCalibrateUpDownAbnormal");
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        ScaleAlarmEvent(SystemEnum.AlarmEnum.OtherAlarm, 0, 1, value, "A559", null);
                    }
                    _HostCalibrateUpDownAbnormal = value;
                }
            }
        }
        /// <summary>
        /// Code A560 with scale number 2; otherwise the same as HostCalibrateUpDownAbnormal.
        /// </summary>
        public bool DeputyCalibrateUpDownAbnormal
        {
            get { return _DeputyCalibrateUpDownAbnormal; }
            set
            {
                if (_DeputyCalibrateUpDownAbnormal != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("DeputyCalibrateUpDownAbnormal"))
                        {
                            ImportantAlarm.Add("DeputyCalibrateUpDownAbnormal", "A560");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("DeputyCalibrateUpDownAbnormal"))
                            ImportantAlarm.Remove("DeputyCalibrateUpDownAbnormal");
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        ScaleAlarmEvent(SystemEnum.AlarmEnum.OtherAlarm, 0, 2, value, "A560", null);
                    }
                    _DeputyCalibrateUpDownAbnormal = value;
                }
            }
        }
        /// <summary>
        /// Code A561 with scale number 3, completing the 1, 2, 3 sequence of the three calibration
        /// flags.
        /// </summary>
        public bool LiquidCalibrateUpDownAbnormal
        {
            get { return _LiquidCalibrateUpDownAbnormal; }
            set
            {
                if (_LiquidCalibrateUpDownAbnormal != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("LiquidCalibrateUpDownAbnormal"))
                        {
                            ImportantAlarm.Add("LiquidCalibrateUpDownAbnormal", "A561");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("LiquidCalibrateUpDownAbnormal"))
                            ImportantAlarm.Remove("LiquidCalibrateUpDownAbnormal");
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        ScaleAlarmEvent(SystemEnum.AlarmEnum.OtherAlarm, 0, 3, value, "A561", null);
                    }
                    _LiquidCalibrateUpDownAbnormal = value;
                }
            }
        }

        /// <summary>
        /// Code A564. The event passes scale number 100, which FeedingProofingCommunicationError
        /// also uses, so the code argument is what separates the two in a handler.
        /// </summary>
        public bool CalibrationPlcCommunicationAbnormal
        {
            get { return _CalibrationPlcCommunicationAbnormal; }
            set
            {
                if (_CalibrationPlcCommunicationAbnormal != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("CalibrationPlcCommunicationAbnormal"))
                        {
                            ImportantAlarm.Add("CalibrationPlcCommunicationAbnormal", "A564");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("CalibrationPlcCommunicationAbnormal"))
                            ImportantAlarm.Remove("CalibrationPlcCommunicationAbnormal");
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        ScaleAlarmEvent(SystemEnum.AlarmEnum.OtherAlarm, 0, 100, value, "A564", null);
                    }
                    _CalibrationPlcCommunicationAbnormal = value;
                }
            }
        }
        /// <summary>
        /// Code A632 with scale number 100. If this is raised while
        /// CalibrationPlcCommunicationAbnormal is also true, both codes sit in ImportantAlarm and
        /// the message carries both texts.
        /// </summary>
        public bool FeedingProofingCommunicationError
        {
            get { return _FeedingProofingCommunicationError; }
            set
            {
                if (_FeedingProofingCommunicationError != value)
                {
                    if (value)
                    {
                        if (!ImportantAlarm.ContainsKey("FeedingProofingCommunicationError"))
                        {
                            ImportantAlarm.Add("FeedingProofingCommunicationError", "A632");
                        }
                    }
                    else
                    {
                        if (ImportantAlarm.ContainsKey("FeedingProofingCommunicationError"))
                            ImportantAlarm.Remove("FeedingProofingCommunicationError");
                    }
                    AlarmChange();
                    if (ScaleAlarmEvent != null)
                    {
                        ScaleAlarmEvent(SystemEnum.AlarmEnum.OtherAlarm, 0, 100, value, "A632", null);
                    }
                    _FeedingProofingCommunicationError = value;
                }
            }
        }
    }
}
