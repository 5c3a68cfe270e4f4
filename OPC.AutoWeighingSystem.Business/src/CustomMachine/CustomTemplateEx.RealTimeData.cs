/*
 * Copies real-time PLC bits into the state of this control and its scale and mixer objects, and
 * starts the alarm subscription in the background. RealTimeDataChangeEventHandler takes each
 * changed item in a batch and uses its ClientHandle to pick one target: a handshake object on one
 * of the three scales, a flag on the control, or a field on one of the notify objects. The
 * MachineAuto and MachineManual bits can also move MState between IDLE and MANUAL, and several
 * mixer bits make ShowHighMixerSpeed run again. InitLoadPLCAlarm creates the "Alarm" group on a
 * BackgroundWorker thread and stores it in IOPCGroupAlarm. It returns before that group exists.
 */
using System;
using DeviceServiceEx;
using Device = DeviceServiceEx.Device;
using OPC.AutoWeighingSystem.Business.PropertyUI;
namespace OPC.AutoWeighingSystem.Business.CustomMachine
{
    public partial class CustomTemplateEx : System.Windows.Controls.Control
    {
        /// <summary>
        /// Callback for one batch of changed items. Each item's ClientHandle selects a case, and
        /// that case copies item.BooleanValue into a single target. A handle with no matching case
        /// falls through the switch and is ignored. Items are applied in array order, so if one
        /// batch carries the same handle twice, the later value is the one that stays. Every write
        /// happens on the thread that invokes this handler, because nothing here marshals to the
        /// control's Dispatcher.
        /// </summary>
        private void RealTimeDataChangeEventHandler(object subscriptionHandle, object requestHandle, Device.Item[] values)
        {
            // One try covers the whole loop. If any item throws, for example because a null
            // Quality makes ToLower throw or a property setter throws, the catch below logs it.
            // The rest of that batch is then not applied, while values already written stay.
            try
            {
                // A null array means there is nothing to apply. An empty array runs the loop zero
                // times.
                if (values != null)
                {
                    foreach (Device.Item item in values)
                    {
                        // ClientHandle is compared with PLCControlRealTimeEnum members cast to
                        // int. For any case to fire, the handles given to the subscribed items
                        // must use the same numbers as that enum.
                        switch (item.ClientHandle)
                        {
                            // Formula download handshake for the host scale. Start and Request
                            // live in two separate fields of IPLCRepuestHandshakeFormula, so each
                            // bit changes only when its own item arrives.
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.HostFormulaDownLoadStart:
                                // This is the guard most cases use: the read must have succeeded
                                // (ResultID) and its quality must equal "good" in any letter case,
                                // because ToLower turns "Good" or "GOOD" into "good". A failed or
                                // non-good read writes nothing, so the previous value stays in
                                // place rather than becoming false.
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    // When HostScale is null the bit is dropped, not stored for
                                    // later. A scale assigned afterwards only gets this bit when a
                                    // later change of it arrives.
                                    if (HostScale != null)
                                    {
                                        // The value is written whether it is true or false. A
                                        // false read therefore clears a Start that was set
                                        // earlier, and the handshake object sees the PLC drop the
                                        // bit as well as raise it.
                                        HostScale.IPLCRepuestHandshakeFormula.Start = item.BooleanValue;//主秤手自动配方启动握手
                                    }
                                }
                                break;
                            // Request half of the same host formula handshake. It goes to the same
                            // IPLCRepuestHandshakeFormula object as Start above but is set only by
                            // its own item.
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.HostFormulaDownLoadRequest:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    if (HostScale != null)
                                    {
                                        HostScale.IPLCRepuestHandshakeFormula.Request = item.BooleanValue;//主秤手自动配方请求握手
                                    }
                                }
                                break;
                            // Deputy scale version of the two host formula cases. It follows the
                            // same guard and skips the write when DeputyScale is null.
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.DeputyFormulaDownLoadStart:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    if (DeputyScale != null)
                                    {
                                        DeputyScale.IPLCRepuestHandshakeFormula.Start = item.BooleanValue;//副称手自动配方启动握手
                                    }
                                }
                                break;
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.DeputyFormulaDownLoadRequest:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    if (DeputyScale != null)
                                    {
                                        DeputyScale.IPLCRepuestHandshakeFormula.Request = item.BooleanValue;//副称手自动配方请求握手
                                    }
                                }
                                break;
                            // Liquid scale version of the formula handshake, with the same pattern
                            // and a null check on LiquidScale.
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.LiquidFormulaDownLoadStart:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    if (LiquidScale != null)
                                    {
                                        LiquidScale.IPLCRepuestHandshakeFormula.Start = item.BooleanValue;//油秤手自动配方启动握手
                                    }
                                }
                                break;
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.LiquidFormulaDownLoadRequest:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    if (LiquidScale != null)
                                    {
                                        LiquidScale.IPLCRepuestHandshakeFormula.Request = item.BooleanValue;//油秤手自动配方请求握手
                                    }
                                }
                                break;                            
                            case 7:
                                break;
                            case 8:
                                break;
                            // Data upload handshake for the host scale. It writes
                            // IPLCRepuestHandshakeDataUpload, which is a different object from the
                            // formula handshake, so the upload bits and formula bits of one scale
                            // never overwrite each other.
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.HostDataUploadStart:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    if (HostScale != null)
                                    {
                                        HostScale.IPLCRepuestHandshakeDataUpload.Start = item.BooleanValue;
                                    }
                                }
                                break;
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.HostDataUploadRequest:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    if (HostScale != null)
                                    {
                                        HostScale.IPLCRepuestHandshakeDataUpload.Request = item.BooleanValue;
                                    }
                                }
                                break;
                            // Deputy scale data upload handshake, with a null check on DeputyScale
                            // as in the formula cases.
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.DeputyDataUploadStart:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    if (DeputyScale != null)
                                    {
                                        DeputyScale.IPLCRepuestHandshakeDataUpload.Start = item.BooleanValue;
                                    }
                                }
                                break;
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.DeputyDataUploadRequest:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    if (DeputyScale != null)
                                    {
                                        DeputyScale.IPLCRepuestHandshakeDataUpload.Request = item.BooleanValue;
                                    }
                                }
                                break;
                            // Liquid scale data upload handshake. This is the last of the six
                            // per-scale handshake pairs handled above.
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.LiquidDataUploadStart:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    if (LiquidScale != null)
                                    {
                                        LiquidScale.IPLCRepuestHandshakeDataUpload.Start = item.BooleanValue;
                                    }
                                }
                                break;
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.LiquidDataUploadRequest:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    if (LiquidScale != null)
                                    {
                                        LiquidScale.IPLCRepuestHandshakeDataUpload.Request = item.BooleanValue;
                                    }
                                }
                                break;
                            #region 配方管理
                            // Rubber upload bits are stored on the control itself. Because there
                            // is no scale object and no null check, they are applied whenever the
                            // guard passes.
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.RubberDataUploadStart://橡胶信息数据上传信号
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    RubberUploadStart = item.BooleanValue;
                                }
                                break;
                            // Pairs with RubberUploadStart above. Each of the two flags is set
                            // only by its own item, so reading one tells nothing about whether the
                            // other has been refreshed.
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.RubberDataUploadRequest://橡胶上传请求
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    RubberUploadRequest = item.BooleanValue;
                                }
                                break;
                            case 17:
                                break;
                            case 18:
                                break;
                            case 19:
                                break;
                            case 20:
                                break;
                            case 21:
                                break;
                            case 22:
                                break;
                            case 23:
                                break;
                            case 24:
                                break;
                            case 25:
                                break;
                            case 26:
                                break;
                            case 27:
                                break;
                            case 28:
                                break;
                            case 29:
                                break;
                            case 30:
                                break;
                            case 31:
                                break;
                            case 32:
                                break;
                            case 33:
                                break;
                            case 34:
                                break;
                            case 35:
                                break;
                            case 36:
                                break;
                            case 37:
                                break;
                            case 38:
                                break;
                            case 39:
                                break;
                            case 40:
                                break;
                            // Rubber call Start/Request pair, stored on control fields in the same
                            // way as the upload pair.
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.RubberCallStart://橡胶呼叫上传信号
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    RubberCallStart = item.BooleanValue;
                                }
                                break;
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.RubberCallRequest://橡胶呼叫请求
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    RubberCallRequest = item.BooleanValue;
                                }
                                break;
                            #endregion
                            #region 群控
                            // Group-control call handshakes. IPLCRepuestHandshakeACall and
                            // IPLCRepuestHandshakeBCall are dereferenced directly, unlike the
                            // scale objects, so a null one would throw and the catch below would
                            // end this batch.
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.ACallStart://A允许呼叫请求
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    IPLCRepuestHandshakeACall.Start = item.BooleanValue;
                                }
                                break;
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.ACallRequest://A启动允许呼叫请求
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    IPLCRepuestHandshakeACall.Request = item.BooleanValue;
                                }
                                break;
                            // B side of the call handshake, following the same pattern as A and
                            // writing to IPLCRepuestHandshakeBCall.
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.BCallStart://B允许呼叫请求
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    IPLCRepuestHandshakeBCall.Start = item.BooleanValue;
                                }
                                break;
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.BCallRequest://B启动允许呼叫请求
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    IPLCRepuestHandshakeBCall.Request = item.BooleanValue;
                                }
                                break;
                            case 45:
                                break;
                            case 46:
                                break;
                            case 47:
                                break;
                            case 48:
                                break;
                            case 49:
                                break;
                            case 50:
                                break;
                            case 51:
                                break;
                            case 52:
                                break;
                            case 53:
                                break;
                            case 54:
                                break;
                            #endregion
                            #region 串胶
                            // Rubber laser bits are copied straight onto control fields under the
                            // usual guard.
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.RubberLaser:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    RubberLaser = item.BooleanValue;
                                }
                                break;
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.RubberDeliverLaser:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    RubberDeliverLaser = item.BooleanValue;
                                }
                                break;
                             #endregion
                            #region 传送带转动
                            // Conveyor bits for the measuring and feeding conveyors are stored
                            // separately. Each follows only its own item.
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.MeasuringConveyor:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    MeasuringConveyor = item.BooleanValue;
                                }
                                break;
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.FeedingConveyor:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    FeedingConveyor = item.BooleanValue;
                                }
                                break;
                            #endregion
                            #region  配方
                            // Rubber_AUTO and Rubber_MANUAL come from two separate items, so for a
                            // time both can be true or both false. Nothing here keeps them
                            // exclusive.
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.RubberMachineAuto:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    Rubber_AUTO = item.BooleanValue;
                                }
                                break;
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.RubberMachineManual:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    Rubber_MANUAL = item.BooleanValue;
                                }
                                break;
                            #endregion
                            #region 机器参数
                            // Besides storing the Auto bit, this case can change MState. It acts
                            // only when the new value is true and MState is MANUAL.
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.MachineAuto:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    // The bit is stored before the check, so
                                    // MachineParametersNotify.Auto already holds the new value
                                    // when the condition below reads it.
                                    MachineParametersNotify.Auto = item.BooleanValue;
                                    // Traced: with MState MANUAL, Auto true gives IDLE. With
                                    // MState IDLE, Auto true changes nothing. Auto false never
                                    // changes MState, so leaving auto mode does not by itself put
                                    // the machine into MANUAL.
                                    if (MachineParametersNotify.Auto)
                                    {
                                        if (MState == Common.SystemManage.SystemEnum.RunningState.MANUAL)
                                        {
                                            MState = Common.SystemManage.SystemEnum.RunningState.IDLE;
                                        }
                                    }
                                }
                                break;
                            // Mirror of the Auto case. A true Manual bit moves MState from IDLE to
                            // MANUAL and leaves any other value of MState as it is.
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.MachineManual:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    MachineParametersNotify.Manual = item.BooleanValue;
                                    if (MachineParametersNotify.Manual)
                                    {
                                        // Only IDLE is checked. A Manual bit that turns true while
                                        // MState holds another value is stored in
                                        // MachineParametersNotify but does not change MState, and
                                        // this handler does not act on it again unless a later
                                        // change of that item arrives.
                                        if (MState == Common.SystemManage.SystemEnum.RunningState.IDLE)
                                        {
                                            MState = Common.SystemManage.SystemEnum.RunningState.MANUAL;
                                        }
                                    }
                                }
                                break;
                            // Local and remote selection bits are stored independently on
                            // MachineParametersNotify and do not affect MState.
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.MachineLocal:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    MachineParametersNotify.Loacl = item.BooleanValue;
                                }
                                break;
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.MachineRemote:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    MachineParametersNotify.Remote = item.BooleanValue;
                                }
                                break;
                            // PCREADY and PAUSE check only ResultID, not Quality. A successful
                            // read is therefore applied even when its quality is not "good", and a
                            // null Quality cannot throw in these two cases.
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.PCREADY:
                                if (item.ResultID)
                                {
                                    MachineParametersNotify.Ready = item.BooleanValue;
                                }
                                break;
                            // Same ResultID-only guard as PCREADY. The pause bit lands on
                            // MachineParametersNotify.Pause.
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.PAUSE:
                                if (item.ResultID)
                                {
                                    MachineParametersNotify.Pause = item.BooleanValue;
                                }
                                break;
                            // From here to the end of this region, each door, hammer and motor bit
                            // is stored one-to-one on a control field with the same name as its
                            // enum member, under the usual guard.
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.IntoTheRubbeDoorOpenInPlace:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    IntoTheRubbeDoorOpenInPlace = item.BooleanValue;
                                }
                                break;
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.IntoTheRubbeDoorLockedInPlace:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    IntoTheRubbeDoorLockedInPlace = item.BooleanValue;
                                }
                                break;
                            // HeavyHammerInPlaceOn and HeavyHammerInPlaceOff are separate items,
                            // and each flag changes only when its own item does.
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.HeavyHammerInPlaceOn:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    HeavyHammerInPlaceOn = item.BooleanValue;
                                }
                                break;
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.HeavyHammerInPlaceOff:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    HeavyHammerInPlaceOff = item.BooleanValue;
                                }
                                break;
                            // The plastic door has five position bits (open, close, locked, lock,
                            // unlock), and each one is set only by its own item.
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.PlasticDoorOpenInPlace:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    PlasticDoorOpenInPlace = item.BooleanValue;
                                }
                                break;
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.PlasticDoorCloseInPlace:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    PlasticDoorCloseInPlace = item.BooleanValue;
                                }
                                break;
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.PlasticDoorLockedInPlace:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    PlasticDoorLockedInPlace = item.BooleanValue;
                                }
                                break;
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.PlasticDoorLockInPlace:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    PlasticDoorLockInPlace = item.BooleanValue;
                                }
                                break;
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.PlasticDoorUnLockInPlace:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    PlasticDoorUnLockInPlace = item.BooleanValue;
                                }
                                break;
                            // Motor stop and running bits are stored as two independent flags, so
                            // their combination reflects whatever the last updates of each item
                            // were.
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.TheMotorStop:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    TheMotorStop = item.BooleanValue;
                                }
                                break;
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.TheMotorRunning:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    TheMotorRunning = item.BooleanValue;
                                }
                                break;
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.MixerToSuspend:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    MixerToSuspend = item.BooleanValue;
                                }
                                break;
                            // These bits have command-like names (open, close, rise, down, lock,
                            // unlock), but this method only reads them from the PLC and copies
                            // them. Nothing here writes back to the device.
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.IntoTheRubberDoorOpen:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    IntoTheRubberDoorOpen = item.BooleanValue;
                                }
                                break;
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.IntoTheRubberDoorClose:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    IntoTheRubberDoorClose = item.BooleanValue;
                                }
                                break;
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.HeavyHammerRise:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    HeavyHammerRise = item.BooleanValue;
                                }
                                break;
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.HeavyHammerDown:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    HeavyHammerDown = item.BooleanValue;
                                }
                                break;
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.ThePlasticDoorOpens:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    ThePlasticDoorOpens = item.BooleanValue;
                                }
                                break;
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.ThePlasticDoorClose:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    ThePlasticDoorClose = item.BooleanValue;
                                }
                                break;
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.RowOfPlasticDoorLock:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    RowOfPlasticDoorLock = item.BooleanValue;
                                }
                                break;
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.RowOfPlasticDoorUnLock:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    RowOfPlasticDoorUnLock = item.BooleanValue;
                                }
                                break;
                            #endregion
                            #region 混炼机参数
                            // MixerModel is stored under MixerStateNotify.ReverseOrFallen, a
                            // property whose name differs from the enum member. Search by that
                            // property name when tracing where the value is used.
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.MixerModel:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    MixerStateNotify.ReverseOrFallen = item.BooleanValue;
                                }
                                break;
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.ExistLatch:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    MixerStateNotify.ExistLatch = item.BooleanValue;
                                }
                                break;
                            // Feeding door and discharge door open-enough and close-enough bits
                            // for the H and L mixers go to MixerStateNotify one-to-one.
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.HMixerFeedingDoorOpenEnough:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    MixerStateNotify.HMixerFeedingDoorOpenEnough = item.BooleanValue;
                                }
                                break;
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.HMixerFeedingDoorCloseEnough:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    MixerStateNotify.HMixerFeedingDoorCloseEnough = item.BooleanValue;
                                }
                                break;
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.HDischargeDoorOpenEnough:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    MixerStateNotify.HDischargeDoorOpenEnough = item.BooleanValue;
                                }
                                break;
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.HDischargeDoorCloseEnough:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    MixerStateNotify.HDischargeDoorCloseEnough = item.BooleanValue;
                                }
                                break;
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.LDischargeDoorOpenEnough:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    MixerStateNotify.LDischargeDoorOpenEnough = item.BooleanValue;
                                }
                                break;
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.LDischargeDoorCloseEnough:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    MixerStateNotify.LDischargeDoorCloseEnough = item.BooleanValue;
                                }
                                break;
                            // The single HighLowMixerDischarge bit is stored on MixerStateNotify
                            // as it is read.
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.HighLowMixerDischarge:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    MixerStateNotify.HighLowMixerDischarge = item.BooleanValue;
                                }
                                break;
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.HandFeedingComplete:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    MixerStateNotify.HandFeedingComplete = item.BooleanValue;//出胶完成（在出胶模式下没有检测出胶完成后变为假）
                                }
                                break;
                            // One control-mode bit drives three targets. Both mixer parameter
                            // objects get it as Auto, and MixerStateNotify keeps it as
                            // HighMixerControlMode, so after this case the H and L Auto values are
                            // equal.
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.HighMixerControlMode:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    HMixerParametersNotify.Auto = item.BooleanValue;
                                    LMixerParametersNotify.Auto = item.BooleanValue;
                                    MixerStateNotify.HighMixerControlMode = item.BooleanValue;
                                    // ShowHighMixerSpeed runs after the assignments, so anything
                                    // it reads from these fields is already the new value. It is
                                    // also called from the HHostMotorRun, HighMixerRunning and
                                    // HighMixerHighSpeed cases, so a change in any of those four
                                    // bits refreshes it.
                                    ShowHighMixerSpeed();
                                }
                                break;
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.HHostMotorRun:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    MixerStateNotify.HHostMotorRun = item.BooleanValue;
                                    ShowHighMixerSpeed();
                                }
                                break;
                            // Low-side motor and running bits update MixerStateNotify without
                            // calling ShowHighMixerSpeed.
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.LHostMotorRun:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    MixerStateNotify.LHostMotorRun = item.BooleanValue;
                                }
                                break;
                            // Each pause bit is written to both MixerStateNotify and the control's
                            // own HighMixerPause or LowMixerPause, so the two copies are equal
                            // after every update of that item.
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.HighMixerPause:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    MixerStateNotify.HighMixerPause = item.BooleanValue;
                                    HighMixerPause = item.BooleanValue;
                                }
                                break;
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.LowMixerPause:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    MixerStateNotify.LowMixerPause = item.BooleanValue;
                                    LowMixerPause = item.BooleanValue;
                                }
                                break;
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.HighMixerRunning:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    MixerStateNotify.HighMixerRunning = item.BooleanValue;
                                    ShowHighMixerSpeed();
                                }
                                break;
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.HighMixerHighSpeed:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    MixerStateNotify.HighMixerHighSpeed = item.BooleanValue;
                                    ShowHighMixerSpeed();
                                }
                                break;
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.LowMixerRunning:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    MixerStateNotify.LowMixerRunning = item.BooleanValue;
                                }
                                break;
                            // Auto calibration handshake, stored on IPLCRepuestHandshakeAutoCheck
                            // and dereferenced without a null check, like the call handshakes.
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.AutoCalibrationStart:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    IPLCRepuestHandshakeAutoCheck.Start = item.BooleanValue;
                                }
                                break;
                            case (int)Common.SystemManage.SystemEnum.PLCControlRealTimeEnum.AutoCalibrationRequest:
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    IPLCRepuestHandshakeAutoCheck.Request = item.BooleanValue;
                                }
                                break;
                            #endregion
                        }
                    }

                }
            }
            catch (Exception e)
            {
                // The exception is logged and swallowed, so the callback returns normally. Items
                // after the failing one in this batch are not applied.
                global::Common.Log.GetIns().WriteErrorLog(e, global::Common.Log.LogType.Error);
            }

        }


        /// <summary>
        /// 初始化Plc的报警
        /// </summary>
        private void InitLoadPLCAlarm()
        {
            // The outer try covers only creating and starting the worker. A failure inside
            // CreateGroup happens on the worker thread and is handled by the inner try.
            try
            {
                // The method returns right after RunWorkerAsync, before the group exists.
                // IOPCGroupAlarm is set later on the worker thread, so code that reads it straight
                // after this call can still see its earlier value.
                using (System.ComponentModel.BackgroundWorker bw = new System.ComponentModel.BackgroundWorker())
                {
                    // DoWork runs on a thread-pool thread, so CreateGroup and the field assignment
                    // happen away from the calling thread.
                    bw.DoWork += (send, args) =>
                    {
                        try
                        {
                            // Creates a group named "Alarm" on IDeviceChannel with
                            // AlarmDataChangeEventHandler as its change callback, and keeps the
                            // returned group in IOPCGroupAlarm. If CreateGroup throws, the
                            // assignment does not happen and the field keeps its previous value.
                            IOPCGroupAlarm = IOPCServer.CreateGroup(IDeviceChannel, "Alarm", AlarmDataChangeEventHandler);
                        }
                        catch (Exception e)
                        {
                            // Catching inside DoWork means the worker finishes without an error in
                            // its completed arguments. A failed group creation therefore shows up
                            // only in the log.
                            global::Common.Log.GetIns().WriteErrorLog(e, global::Common.Log.LogType.Error);
                        }

                    };

                    // RunWorkerCompleted is raised after DoWork has finished, so this disposal
                    // happens once the group creation attempt is over.
                    bw.RunWorkerCompleted += (send, args) =>
                    {
                        bw.Dispose();
                    };


                    // RunWorkerAsync returns at once, and DoWork then runs in the background.
                    bw.RunWorkerAsync();
                }
            }
            catch (Exception e)
            {
                global::Common.Log.GetIns().WriteErrorLog(e, global::Common.Log.LogType.Error);
            }
        }
       
    }
}
