/*
 * Handles scale and PLC notifications for the weighing machine control, and rebuilds the working
 * formulas from the loaded work orders. Per-scale handlers keep the suction, discharge and
 * middle-discharge flags of the host, deputy and liquid real-time value objects in step with the
 * metering cycle. They then call empty virtual hooks that derived machines override. Alarm
 * handlers set each scale's alarm flag and record raised alarms against the work order of the
 * reporting scale. A system reset disposes the scales, real-time values and handshakes and clears
 * the queues, while the two formula builders copy a line's work order into CurrentWorkOrder or
 * CurrentRubberWorkOrder, turning each material's offsets into absolute weights.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using AutoScale.BLL;
using AutoScale.Model;
using Common;
using CustomControl;
using DeviceServiceEx;
using NetModule.Operation;
using NetRsDevice;
using OPC.AutoWeighingSystem.Business.Common.SystemManage;
using OPC.AutoWeighingSystem.Business.CustomModel;
using OPC.AutoWeighingSystem.Business.CustomScale;
using OPC.AutoWeighingSystem.Business.PropertyUI;
using DeviceServiceEx.Handshake;

namespace OPC.AutoWeighingSystem.Business.CustomMachine
{
    public partial class CustomTemplateEx : Control
    {
        #region 对象称量完成
        /// <summary>
        /// Ends the metering phase for one scale: clears that scale's suction flag, lowers the
        /// shared metering flag, then calls the OnScaleMeteringComplete hook. The state is cleared
        /// before the hook runs, so an override already sees the scale as no longer metering.
        /// Always returns true, even when a step throws and the exception is only logged.
        /// </summary>
        protected virtual bool Scale_MeteringComplete(SystemEnum.ScaleType ScaleType)
        {
            try
            {
                switch (ScaleType)
                {
                    // The rubber scale keeps no real-time value object here, so only the shared
                    // flag and the hook apply to it.
                    case SystemEnum.ScaleType.RubberScale:
                        break;
                    case SystemEnum.ScaleType.HostScale:
                        HostRealTimeValue.isSuction = false;
                        break;
                    case SystemEnum.ScaleType.DeputyScale:
                        DeputyRealTimeValue.isSuction = false;
                        break;
                    case SystemEnum.ScaleType.LiquidScale:
                        LiquidRealTimeValue.isSuction = false;
                        break;
                }
                // Runs for every scale type, including any value not listed in the switch.
                ScaleMeteringFlag(false);
                OnScaleMeteringComplete(ScaleType);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
            return true;
        }
        #endregion 对象称量完成

        #region 对象请求卸料
        /// <summary>
        /// Answers a scale's discharge request by starting discharge on the matching scale object.
        /// The rubber scale and unlisted types do nothing. Returns true whether or not the call
        /// succeeded; a failure shows up only in the error log.
        /// </summary>
        protected virtual bool Scale_OnDischargeFlagComplete(SystemEnum.ScaleType ScaleType)
        {
            try
            {
                switch (ScaleType)
                {
                    case SystemEnum.ScaleType.RubberScale:
                        break;
                    case SystemEnum.ScaleType.HostScale:
                        HostScale.DischargeRun();
                        break;
                    case SystemEnum.ScaleType.DeputyScale:
                        DeputyScale.DischargeRun();
                        break;
                    case SystemEnum.ScaleType.LiquidScale:
                        LiquidScale.DischargeRun();
                        break;
                }
                return true;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
                return true;
            }
        }

        #endregion 对象请求卸料

        #region 对象开始卸料
        /// <summary>
        /// Acts as a once-only latch for the start of a discharge. It returns true only on the call
        /// that moves isDischarge from false to true, and false for every repeat until
        /// Scale_DischargeComplete clears the flag again. Example: two start signals for the host
        /// scale give true, then false. The rubber scale and any other type always get false.
        /// </summary>
        private bool Scale_DischargeStart(SystemEnum.ScaleType ScaleType)
        {
            try
            {
                switch (ScaleType)
                {
                    case SystemEnum.ScaleType.HostScale:
                        if (!HostRealTimeValue.isDischarge)
                        {
                            HostRealTimeValue.isDischarge = true;
                            return true;
                        }
                        return false;

                    case SystemEnum.ScaleType.DeputyScale:
                        if (!DeputyRealTimeValue.isDischarge)
                        {
                            DeputyRealTimeValue.isDischarge = true;
                            return true;
                        }
                        return false;
                    case SystemEnum.ScaleType.LiquidScale:
                        if (!LiquidRealTimeValue.isDischarge)
                        {
                            LiquidRealTimeValue.isDischarge = true;
                            return true;
                        }
                        return false;
                    default:
                        return false;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
                return false;
            }
        }
        #endregion 对象开始卸料

        #region 对象卸料完成
        /// <summary>
        /// Closes a discharge cycle. It clears the discharge flag and wipes the current and
        /// previous bucket, material and weight fields and SetValue, so the next cycle starts
        /// empty. Only then does it call the OnScaleDischargeComplete hook, which therefore sees
        /// the cleared values. The rubber scale only triggers the hook. Always returns true.
        /// </summary>
        private bool Scale_DischargeComplete(SystemEnum.ScaleType ScaleType)
        {
            try
            {
                switch (ScaleType)
                {
                    case SystemEnum.ScaleType.HostScale:
                        HostRealTimeValue.isDischarge = false;
                        // The old* fields are cleared together with the current ones, so nothing
                        // from the finished cycle is carried into the next.
                        HostRealTimeValue.oldBucketNo = "";
                        HostRealTimeValue.oldMaterialNo = "";
                        HostRealTimeValue.oldMaterialWeight = "";
                        HostRealTimeValue.BucketNo = "";
                        HostRealTimeValue.MaterialNo = "";
                        HostRealTimeValue.MaterialName = "";
                        HostRealTimeValue.MaterialBarcode = "";
                        HostRealTimeValue.MaterialWeight = "";
                        HostRealTimeValue.SetValue = 0;
                        break;
                    case SystemEnum.ScaleType.DeputyScale:
                        DeputyRealTimeValue.isDischarge = false;
                        DeputyRealTimeValue.oldBucketNo = "";
                        DeputyRealTimeValue.oldMaterialNo = "";
                        DeputyRealTimeValue.oldMaterialWeight = "";
                        DeputyRealTimeValue.BucketNo = "";
                        DeputyRealTimeValue.MaterialNo = "";
                        DeputyRealTimeValue.MaterialName = "";
                        DeputyRealTimeValue.MaterialBarcode = "";
                        DeputyRealTimeValue.MaterialWeight = "";
                        DeputyRealTimeValue.SetValue = 0;
                        break;
                    case SystemEnum.ScaleType.LiquidScale:
                        LiquidRealTimeValue.isDischarge = false;
                        LiquidRealTimeValue.oldBucketNo = "";
                        LiquidRealTimeValue.oldMaterialNo = "";
                        LiquidRealTimeValue.oldMaterialWeight = "";
                        LiquidRealTimeValue.BucketNo = "";
                        LiquidRealTimeValue.MaterialNo = "";
                        LiquidRealTimeValue.MaterialName = "";
                        LiquidRealTimeValue.MaterialBarcode = "";
                        LiquidRealTimeValue.MaterialWeight = "";
                        LiquidRealTimeValue.SetValue = 0;
                        break;
                }

                OnScaleDischargeComplete(ScaleType);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
            return true;
        }

        #endregion 对象卸料完成

        #region 对象中间验收开始
        /// <summary>
        /// Has no per-scale work at the start of a middle check; it always reports success.
        /// </summary>
        private bool Scale_MiddleCheckStart(SystemEnum.ScaleType ScaleType)
        {
            return true;
        }
        #endregion 对象中间验收开始

        #region 对象中间验收完成
        /// <summary>
        /// Forwards straight to the OnScaleMiddleCheckComplete hook. There is no try/catch here,
        /// unlike the other handlers, so an exception from an override reaches the caller.
        /// </summary>
        private bool Scale_MiddleCheckComplete(SystemEnum.ScaleType ScaleType)
        {
            OnScaleMiddleCheckComplete(ScaleType);

            return true;
        }
        #endregion 对象中间验收完成

        #region 对象中间卸料开始
        /// <summary>
        /// Marks that a middle discharge is under way for the given scale. The flag stays set until
        /// Scale_MiddleDischargeComplete clears it. Types without a real-time value object are
        /// ignored, and the result is always true.
        /// </summary>
        private bool Scale_MiddleDischargeStart(SystemEnum.ScaleType ScaleType)
        {
            try
            {
                switch (ScaleType)
                {
                    case SystemEnum.ScaleType.HostScale:
                        HostRealTimeValue.isMiddleDischarge = true;
                        break;
                    case SystemEnum.ScaleType.DeputyScale:
                        DeputyRealTimeValue.isMiddleDischarge = true;
                        break;
                    case SystemEnum.ScaleType.LiquidScale:
                        LiquidRealTimeValue.isMiddleDischarge = true;
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
            return true;
        }
        #endregion 对象中间卸料开始

        #region 对象中间卸料完成
        /// <summary>
        /// Ends a middle discharge by clearing the flag and setting TotalMeteringValue back to 0.
        /// The scale's running total therefore restarts from zero after each intermediate emptying.
        /// The OnScaleMiddleDischargeComplete hook runs after the reset.
        /// </summary>
        bool Scale_MiddleDischargeComplete(SystemEnum.ScaleType ScaleType)
        {
            try
            {
                switch (ScaleType)
                {
                    case SystemEnum.ScaleType.HostScale:
                        HostRealTimeValue.isMiddleDischarge = false;
                        HostRealTimeValue.TotalMeteringValue = 0;
                        break;
                    case SystemEnum.ScaleType.DeputyScale:
                        DeputyRealTimeValue.isMiddleDischarge = false;
                        DeputyRealTimeValue.TotalMeteringValue = 0;
                        break;
                    case SystemEnum.ScaleType.LiquidScale:
                        LiquidRealTimeValue.isMiddleDischarge = false;
                        LiquidRealTimeValue.TotalMeteringValue = 0;
                        break;
                }
                OnScaleMiddleDischargeComplete(ScaleType);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
            return true;
        }
        #endregion 对象中间卸料完成

        /// <summary>
        /// The monitor reports its action as an object. Only a value whose string form is exactly
        /// "1" calls OnPLCRunning; every other value is ignored.
        /// </summary>
        private void IMonitorDeviceRunning_DeviceActionComplete(object ActionEventArgs)
        {
            if (ActionEventArgs.ToString() == "1")
            {
                OnPLCRunning();
            }
        }
        #region 称量开始
        /// <summary>
        /// Routes the metering flag change of a scale channel. A true flag goes to MeasurementON
        /// and a false flag to MeasurementOFF, both with the same scale type and channel number.
        /// Exceptions from either are logged and not rethrown.
        /// </summary>
        private void MeasuringFlagStateNotify_MeasuringFlagChangeEvent(bool MeasuringFlag, SystemEnum.ScaleType ScaleType, int ChannelNo, object obj)
        {
            try
            {
                if (MeasuringFlag)
                {
                    MeasurementON(ScaleType, ChannelNo);
                }
                else
                {
                    MeasurementOFF(ScaleType, ChannelNo);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }
        #endregion 称量开始

        #region 设备报警关闭
        /// <summary>
        /// Only records the reported connection flag in the debug log under the "ServerState" name.
        /// The alarm type, message, channel and scale number take no part in it.
        /// </summary>
        private void AlarmNotify_ScaleStateEvent(SystemEnum.AlarmEnum AlarmType, SystemEnum.AlarmMessageEnum AlarmMessage, int ChannelNo, int ScaleNo, int AlarmFlag, string AlarmNo, object obj)
        {
            try
            {
                // arrLog is a shared field that is replaced by a new list on every call, so each
                // log write carries just this one line.
                arrLog = new ArrayList();
                arrLog.Add(String.Format("ServerState连接状态:{0}", AlarmFlag));
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Debug, "ServerState");
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }
        #endregion 设备报警关闭

        #region 计量异常报警
        /// <summary>
        /// Handles a metering alarm in two steps. First, for scales 1 to 3, a MeasuringSurplus
        /// alarm copies AlarmFlag into that scale's ScaleAlarm, so both raising and clearing are
        /// tracked. Second, only a raised alarm (AlarmFlag true) adds a machine alarm record, so
        /// clearing never adds a record.
        /// </summary>
        private void AlarmNotify_ScaleAlarmEvent(SystemEnum.AlarmEnum AlarmType, int ChannelNo, int ScaleNo, bool AlarmFlag, string AlarmNo, object obj)
        {
            try
            {
                // ScaleNo 1, 2 and 3 map to the host, deputy and liquid real-time values; other
                // numbers change no ScaleAlarm.
                switch (ScaleNo)
                {
                    case 1://主称
                        if (AlarmType == SystemEnum.AlarmEnum.MeasuringSurplus)
                        {
                            HostRealTimeValue.ScaleAlarm = AlarmFlag;
                        }
                        break;
                    case 2://副称
                        if (AlarmType == SystemEnum.AlarmEnum.MeasuringSurplus)
                        {
                            DeputyRealTimeValue.ScaleAlarm = AlarmFlag;
                        }
                        break;
                    case 3://油料秤
                        if (AlarmType == SystemEnum.AlarmEnum.MeasuringSurplus)
                        {
                            LiquidRealTimeValue.ScaleAlarm = AlarmFlag;
                        }
                        break;
                }

                if (AlarmFlag)
                {
                    AlarmModel alarmModel = new AlarmModel();
                    // The group is the scale number as text, e.g. scale 20 gives AlarmGroup "20".
                    alarmModel.AlarmGroup = ScaleNo.ToString();
                    // Picks the work order whose number and batch go into the record. Scales 1 to
                    // 3 use CurrentWorkOrder, 0 uses CurrentRubberWorkOrder, 10 and 20 share
                    // CurrentProcessWorkOrder, and 30 uses CurrentLowProcessWorkOrder. Any other
                    // number gets an empty work order number and batch 0.
                    switch (ScaleNo)
                    {
                        case 1:
                        case 2:
                        case 3://主称、副称、油料称三条自动配料
                            alarmModel.WorkOrderNo = CurrentWorkOrder.WorkOrderNo;
                            alarmModel.Batch = CurrentWorkOrder.CurrentBatch;
                            break;
                        case 0://橡塑称量
                            alarmModel.WorkOrderNo = CurrentRubberWorkOrder.WorkOrderNo;
                            alarmModel.Batch = CurrentRubberWorkOrder.CurrentBatch;
                            break;
                        case 10://炭黑1
                            alarmModel.WorkOrderNo = CurrentProcessWorkOrder.WorkOrderNo;
                            alarmModel.Batch = CurrentProcessWorkOrder.CurrentBatch;
                            break;
                        case 20://炭黑2
                            alarmModel.WorkOrderNo = CurrentProcessWorkOrder.WorkOrderNo;
                            alarmModel.Batch = CurrentProcessWorkOrder.CurrentBatch;
                            break;
                        case 30://胶料H(低工位)
                            alarmModel.WorkOrderNo = CurrentLowProcessWorkOrder.WorkOrderNo;
                            alarmModel.Batch = CurrentLowProcessWorkOrder.CurrentBatch;
                            break;
                        default:
                            alarmModel.WorkOrderNo = "";
                            alarmModel.Batch = 0;
                            break;
                    }
                    alarmModel.AlarmCode = AlarmNo;
                    AddMachineAlarm(alarmModel);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }
        #endregion 计量异常报警

        /// <summary>
        /// Empty hook called when the monitor reports the value "1"; derived machines override it.
        /// </summary>
        protected virtual void OnPLCRunning()
        {
        }
        /// <summary>
        /// Keeps the run button in line with the PLC connection. On disconnect, the guard on
        /// runningState means the error display is applied only once, however many disconnect
        /// notices arrive. On reconnect, nothing happens unless the state is Error.
        /// </summary>
        protected virtual void OnPLCStateChange(bool isConnection)
        {
            try
            {
                if (isConnection)
                {
                    if (runningState == SystemEnum.RunningState.Error)
                    {
                        // Assigning MState its own value is the only reaction to a reconnect from
                        // Error; runningState itself is not set in this method.
                        MState = MState;
                    }
                }
                else
                {
                    if (runningState != SystemEnum.RunningState.Error)
                    {
                        // The button text comes from the application resource key W0514.
                        // FindResource throws if that key is missing, and the exception is logged.
                        RunButtonAttribute.TitleName = Application.Current.FindResource("W0514").ToString();
                        RunButtonAttribute.Background = ErrorBackgroundColor;
                        RunButtonAttribute.Foreground = ErrorForegroundColor;
                        RunButtonAttribute.Enable = false;
                        // runningState is set last; if an earlier line throws, the state stays as
                        // it was and a later disconnect notice retries the whole block.
                        runningState = SystemEnum.RunningState.Error;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        #region 对象称量完成
        /// <summary>
        /// Empty hooks for the cycle steps above; each one runs after the matching handler has
        /// updated the real-time values.
        /// </summary>
        protected virtual void OnScaleMeteringComplete(SystemEnum.ScaleType scaletype)
        { }
        #endregion 对象称量完成


        #region 对象卸料完成
        protected virtual void OnScaleDischargeComplete(SystemEnum.ScaleType scaletype)
        { }
        #endregion 对象卸料完成

        #region 对象中间验收完成
        protected virtual void OnScaleMiddleCheckComplete(SystemEnum.ScaleType scaletype)
        { }
        #endregion 对象中间验收完成

        #region 对象中间卸料完成
        protected virtual void OnScaleMiddleDischargeComplete(SystemEnum.ScaleType scaletype)
        { }
        #endregion 对象中间卸料完成

        /// <summary>
        /// Further empty hooks for derived machines; nothing in this part calls them.
        /// </summary>
        protected virtual void OnLocalCallA()
        { }
        protected virtual void OnRemoteCallA()
        { }
        protected virtual void OnLocalCallB()
        { }
        protected virtual void OnRemoteCallB()
        { }
        protected virtual void OnADischargeComplete()
        { }
        protected virtual void OnBDischargeComplete()
        { }

        #region 系统复位通知
        /// <summary>
        /// Returns the machine to its starting state. It disposes the scale objects that exist and
        /// sets MState to IDLE in auto mode or MANUAL otherwise. It then disposes the real-time
        /// values and current work order, clears the work order list and queues, and raises the
        /// five control flags. After disposing the handshake objects it clears the light map,
        /// re-enables rEnable, and ends with OnLed_ProEnd. Steps run in order, so one that throws
        /// skips all the ones after it and is only logged.
        /// </summary>
        protected virtual void OnSystemReset(bool isReset)
        {
            try
            {
                if (HostScale != null)
                {
                    HostScale.Dispose();
                }
                if (DeputyScale != null)
                {
                    DeputyScale.Dispose();
                }
                if (LiquidScale != null)
                {
                    LiquidScale.Dispose();
                }
                // The mode is set before the real-time values and work orders are torn down.
                if (MachineParametersNotify.Auto)
                {
                    MState = SystemEnum.RunningState.IDLE;
                }
                else
                {
                    MState = SystemEnum.RunningState.MANUAL;
                }
                // Unlike the scale objects, these are disposed without a null check.
                HostRealTimeValue.Dispose();
                DeputyRealTimeValue.Dispose();
                LiquidRealTimeValue.Dispose();
                CurrentWorkOrder.Dispose();
                listWorkOrders.Clear();
                CallSelectQueue.Clear();
                FeedingSelectQueue.Clear();
                RubberFeedingQueue.Clear();
                // All five flags are set to true here, so they start each run from the same
                // values.
                isAuto_Manual = true;
                isLightsSignal = true;
                isPause = true;
                isPCControlReset = true;
                isPCReady = true;
                ((IDisposable)IPLCRepuestHandshakeBCall).Dispose();
                ((IDisposable)IPLCRepuestHandshakeACall).Dispose();
                ((IDisposable)IPCRequestHandshakeADischargeComplete).Dispose();
                ((IDisposable)IPCRequestHandshakeBDischargeComplete).Dispose();
                ((IDisposable)IPCRequestHandshakeMeteringStop).Dispose();
                ((IDisposable)IPCRequestHandshakeSystemReset).Dispose();
                ((IDisposable)IPLCRepuestHandshakeAutoCheck).Dispose();
                dicLightNum.Clear();
                MachineParametersNotify.rEnable = true;
                // isReset is passed only to this final LED call; the rest of the reset runs the
                // same either way.
                OnLed_ProEnd(isReset);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }
        #endregion 系统复位通知


        /// <summary>
        /// 快换订单时更新当前配方
        /// </summary>
        /// <returns></returns>
        protected virtual bool OnUpdateCurrentBatchFormula(string LineNo)
        {
            // Rebuilds CurrentWorkOrder for the next batch of the given line. It takes the first
            // work order in listWorkOrders with that LineNo, raises its CurrentBatch, and copies
            // every scale formula and section into CurrentWorkOrder with state DownloadFormula. It
            // returns true only when the rebuilt order holds at least one AutoDischarge scale
            // formula, and false otherwise or on an exception.
            bool flag = false;
            try
            {
                var item = listWorkOrders.Where(ln => ln.LineNo == LineNo).FirstOrDefault();
                // CurrentWorkOrder is disposed before the search result is used, so the old
                // formulas are gone even when no work order matches.
                CurrentWorkOrder.Dispose();
                if (item != null)
                {
                    // The increment changes the stored work order in listWorkOrders, so each call
                    // moves that line one batch further, e.g. batch 3 becomes 4 and the copies get
                    // 4.
                    item.CurrentBatch++;
                    foreach (ScaleFormulaModel sitem in item.listScaleFormulas)
                    {
                        ScaleFormulaModel ScaleFormulaModel = new ScaleFormulaModel();
                        ScaleFormulaModel.listSectionFormulas = new List<SectionFormulaModel>();
                        ScaleFormulaModel.FormulaType = sitem.FormulaType;
                        ScaleFormulaModel.ScaleType = sitem.ScaleType;
                        ScaleFormulaModel.ScaleFormulaType = sitem.ScaleFormulaType;
                        foreach (SectionFormulaModel s in sitem.listSectionFormulas)
                        {
                            SectionFormulaModel SectionFormulaModel = new SectionFormulaModel();
                            SectionFormulaModel.WorkOrderNo = item.WorkOrderNo;
                            SectionFormulaModel.CurrentBatch = item.CurrentBatch;
                            SectionFormulaModel.Section = s.Section;
                            SectionFormulaModel.Interval = s.Interval;
                            SectionFormulaModel.sectionFormulaState = SystemEnum.SectionFormulaEnum.DownloadFormula;
                            SectionFormulaModel.listFormulaDetails = new List<FormulaDetailModel>();
                            // Only AutoDischarge formulas get detail rows. Sections of other
                            // formula types are added with an empty detail list.
                            if (ScaleFormulaModel.ScaleFormulaType == SystemEnum.FormulaType.AutoDischarge)
                            {
                                // One detail row is made for each entry of strConduitNo, in that
                                // order, with a 1-based ConduitNoSort, e.g. three conduits give
                                // sorts 1, 2 and 3. A conduit with no matching source detail keeps
                                // only its number, its sort and Sequence 13, and no material.
                                for (int i = 0; i < strConduitNo.Length; i++)
                                {
                                    FormulaDetailModel FormulaDetailModel = new FormulaDetailModel();
                                    FormulaDetailModel.ConduitNoSort = i + 1;
                                    FormulaDetailModel.ConduitNo = strConduitNo[i];
                                    FormulaDetailModel.Sequence = 13;
                                    // Every source detail with the same ConduitNo is copied in
                                    // turn, so when several match, the last one's values are the
                                    // ones kept.
                                    foreach (FormulaDetailModel d in s.listFormulaDetails)
                                    {
                                        if (d.ConduitNo == strConduitNo[i])
                                        {
                                            FormulaDetailModel.AreaNo = d.AreaNo;
                                            FormulaDetailModel.BarrelNo = d.BarrelNo;
                                            FormulaDetailModel.Batch = d.Batch;
                                            // This takes the batch from item.CurrentBatch, like
                                            // the section above.
                                            FormulaDetailModel.CurrentBatch = item.CurrentBatch;
                                            FormulaDetailModel.FormulaType = d.FormulaType;
                                            FormulaDetailModel.LineNo = d.LineNo;
                                            FormulaDetailModel.MaterialNo = d.MaterialNo;
                                            FormulaDetailModel.MaterialName = d.MaterialName;
                                            FormulaDetailModel.SetValue = d.SetValue;
                                            // The source stores Speed, Drop, StopValue,
                                            // OverproofDown and Inch as amounts below SetValue.
                                            // They are turned into absolute weights and clamped at
                                            // 0. Example: SetValue 20 and Speed 2 give 18, Drop
                                            // 0.3 gives 19.7, and StopValue 25 gives 0.
                                            FormulaDetailModel.Speed = d.SetValue - d.Speed > 0 ? d.SetValue - d.Speed : 0;
                                            FormulaDetailModel.Drop = d.SetValue - d.Drop > 0 ? d.SetValue - d.Drop : 0;
                                            FormulaDetailModel.StopValue = d.SetValue - d.StopValue > 0 ? d.SetValue - d.StopValue : 0;
                                            // The upper tolerance is added instead and is not
                                            // clamped, e.g. SetValue 20 and OverproofUp 0.5 give
                                            // 20.5.
                                            FormulaDetailModel.OverproofUp = d.SetValue + d.OverproofUp;
                                            FormulaDetailModel.OverproofDown = d.SetValue - d.OverproofDown > 0 ? d.SetValue - d.OverproofDown : 0;
                                            FormulaDetailModel.Inch = d.SetValue - d.Inch > 0 ? d.SetValue - d.Inch : 0;
                                            FormulaDetailModel.Section = d.Section;
                                            // This overwrites the default Sequence 13 whenever a
                                            // source detail matched the conduit.
                                            FormulaDetailModel.Sequence = d.Sequence;
                                            FormulaDetailModel.WorkOrderNo = d.WorkOrderNo;

                                            FormulaDetailModel.BucketNo = d.BucketNo;
                                            FormulaDetailModel.BucketGroupNo = d.BucketGroupNo;
                                        }
                                    }
                                    SectionFormulaModel.listFormulaDetails.Add(FormulaDetailModel);
                                }
                            }
                            ScaleFormulaModel.listSectionFormulas.Add(SectionFormulaModel);
                        }
                        CurrentWorkOrder.listScaleFormulas.Add(ScaleFormulaModel);

                    }
                }
                // The header fields are copied only when at least one AutoDischarge scale formula
                // was rebuilt; otherwise CurrentWorkOrder keeps formulas but no header and the
                // method returns false.
                if (CurrentWorkOrder.listScaleFormulas.Where(ft => ft.ScaleFormulaType == SystemEnum.FormulaType.AutoDischarge).Count() > 0)
                {
                    CurrentWorkOrder.WorkOrderNo = item.WorkOrderNo;
                    CurrentWorkOrder.FinishBatch = item.FinishBatch;
                    CurrentWorkOrder.Batch = item.Batch;
                    CurrentWorkOrder.BU_Code = item.BU_Code;
                    CurrentWorkOrder.FormulaNo = item.FormulaNo;
                    CurrentWorkOrder.FormulaName = item.FormulaName;
                    CurrentWorkOrder.LineNo = item.LineNo;
                    CurrentWorkOrder.StartBatch = item.StartBatch;
                    CurrentWorkOrder.CurrentBatch = item.CurrentBatch;
                    CurrentWorkOrder.isComplete = item.isComplete;

                    flag = true;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
                flag = false;
            }
            return flag;
        }
        /// <summary>
        /// 更新胶料配方
        /// </summary>
        /// <param name="CurrentBatch">大于0则是指定批次，等于0胶料称量+1批次</param>
        /// <returns></returns>
        protected virtual bool OnUpdateRubberFormula(string LineNo, int CurrentBatch = 0, int CurrentSection = 0)
        {
            // Builds the rubber scale's sections for one batch into CurrentRubberWorkOrder. It
            // returns true whether or not the line or a rubber formula was found, and false only
            // on an exception.
            try
            {
                // The first work order with the given LineNo is used; if none matches, nothing is
                // changed.
                var item = listWorkOrders.Where(ln => ln.LineNo == LineNo).FirstOrDefault();
                if (item != null)
                {
                    // Only the first RubberScale formula of the work order is read.
                    var SFItem = item.listScaleFormulas.Where(ft => ft.ScaleType == SystemEnum.ScaleType.RubberScale).FirstOrDefault();
                    if (SFItem != null)
                    {
                        // The rubber batch counter is separate from CurrentBatch. 0 advances it by
                        // one, e.g. 3 becomes 4, while a positive value sets it directly, e.g. 7
                        // stays 7.
                        if (CurrentBatch == 0)
                        {
                            item.CurrentRubberBatch++;
                        }
                        else
                        {
                            item.CurrentRubberBatch = CurrentBatch;
                        }

                        CurrentRubberWorkOrder.WorkOrderNo = item.WorkOrderNo;
                        CurrentRubberWorkOrder.FinishBatch = item.FinishBatch;
                        CurrentRubberWorkOrder.Batch = item.Batch;
                        CurrentRubberWorkOrder.BU_Code = item.BU_Code;
                        CurrentRubberWorkOrder.FormulaNo = item.FormulaNo;
                        CurrentRubberWorkOrder.FormulaName = item.FormulaName;
                        CurrentRubberWorkOrder.LineNo = item.LineNo;
                        CurrentRubberWorkOrder.StartBatch = item.StartBatch;
                        CurrentRubberWorkOrder.CurrentBatch = item.CurrentRubberBatch;
                        // Sections are taken in ascending order. Only those at or above
                        // CurrentSection are copied, so the default 0 takes every section numbered
                        // 0 or higher, and a value of 2 skips sections 0 and 1.
                        foreach (SectionFormulaModel s in SFItem.listSectionFormulas.OrderBy(s => s.Section))
                        {
                            if (s.Section >= CurrentSection)
                            {
                                SectionFormulaModel SectionFormulaModel = new SectionFormulaModel();
                                SectionFormulaModel.WorkOrderNo = item.WorkOrderNo;
                                SectionFormulaModel.CurrentBatch = item.CurrentRubberBatch;
                                SectionFormulaModel.Section = s.Section;
                                SectionFormulaModel.Interval = s.Interval;
                                SectionFormulaModel.sectionFormulaState = SystemEnum.SectionFormulaEnum.DownloadFormula;
                                SectionFormulaModel.listFormulaDetails = new List<FormulaDetailModel>();
                                // Unlike the AutoDischarge path, every source detail is copied
                                // one-to-one, keeping its own conduit number and sort. Each copy
                                // starts in WaitMetering.
                                foreach (FormulaDetailModel d in s.listFormulaDetails)
                                {
                                    FormulaDetailModel FormulaDetailModel = new FormulaDetailModel();
                                    FormulaDetailModel.ConduitNo = d.ConduitNo;
                                    FormulaDetailModel.ConduitNoSort = d.ConduitNoSort;
                                    FormulaDetailModel.AreaNo = d.AreaNo;
                                    FormulaDetailModel.BarrelNo = d.BarrelNo;
                                    FormulaDetailModel.Batch = d.Batch;
                                    FormulaDetailModel.CurrentBatch = SectionFormulaModel.CurrentBatch;
                                    FormulaDetailModel.FormulaType = d.FormulaType;
                                    FormulaDetailModel.LineNo = d.LineNo;
                                    FormulaDetailModel.MaterialNo = d.MaterialNo;
                                    FormulaDetailModel.MaterialType = d.MaterialType;
                                    FormulaDetailModel.Section = d.Section;
                                    FormulaDetailModel.Sequence = d.Sequence;
                                    FormulaDetailModel.SetValue = d.SetValue;
                                    // The offsets become absolute weights clamped at 0, as in
                                    // OnUpdateCurrentBatchFormula, e.g. SetValue 10 and Inch 1
                                    // give 9. OverproofUp is added without a clamp.
                                    FormulaDetailModel.Speed = d.SetValue - d.Speed > 0 ? d.SetValue - d.Speed : 0;
                                    FormulaDetailModel.Drop = d.SetValue - d.Drop > 0 ? d.SetValue - d.Drop : 0;
                                    FormulaDetailModel.StopValue = d.SetValue - d.StopValue > 0 ? d.SetValue - d.StopValue : 0;
                                    FormulaDetailModel.OverproofUp = d.SetValue + d.OverproofUp;
                                    FormulaDetailModel.OverproofDown = d.SetValue - d.OverproofDown > 0 ? d.SetValue - d.OverproofDown : 0;
                                    FormulaDetailModel.Inch = d.SetValue - d.Inch > 0 ? d.SetValue - d.Inch : 0;
                                    FormulaDetailModel.WorkOrderNo = d.WorkOrderNo;
                                    FormulaDetailModel.materialMeteringState = SystemEnum.MeteringEnum.WaitMetering;
                                    SectionFormulaModel.listFormulaDetails.Add(FormulaDetailModel);
                                }
                                // New sections are appended to listRubberSectionFormulas, which is
                                // not cleared in this method.
                                CurrentRubberWorkOrder.listRubberSectionFormulas.Add(SectionFormulaModel);
                            }
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
                return false;
            }
        }
    }
}
