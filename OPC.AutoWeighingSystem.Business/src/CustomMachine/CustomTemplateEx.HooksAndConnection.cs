/*
 * Holds the overridable batch and mixer hooks of CustomTemplateEx, along with its PLC connection
 * monitoring and PLC call-request handshakes over OPC. Hooks such as BatchStartMetering,
 * OnMixerReset and ShowDialogForm act on shared state: the current work order, the notify objects,
 * the process configs and the queues. Other hooks are empty or minimal bases that derived machines
 * can override. Connection health comes from two subscriptions: a heartbeat item that keeps
 * restarting a countdown, and PLC state items that set the PLCError flag on every notify object.
 * The A and B call handshakes are chains of events in which each completion handler starts the
 * next write or read, and most steps log through the shared arrLog field.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using DeviceServiceEx;
using DeviceServiceEx.NetWork.ReceiveEvent;
using DeviceServiceEx.Device;
using Common;
using OPC.AutoWeighingSystem.Business.CustomModel;
using OPC.AutoWeighingSystem.Business.Common.SystemManage;
using OPC.AutoWeighingSystem.Business.SystemConfig;

namespace OPC.AutoWeighingSystem.Business.CustomMachine
{
    /// <summary>
    /// OPC设备管理
    /// </summary>
    public partial class CustomTemplateEx : Control
    {
        #region 虚拟函数

        #region BatchStartMetering  - 批次开始计量

        /// <summary>
        /// 批次开始计量,通知PLC下载新的配方
        /// </summary>
        protected virtual void BatchStartMetering()
        {
            // Only auto-discharge scale formulas are considered. A formula is acted on only when
            // at least one of its sections is still in the DownloadFormula state, so a work order
            // with no such section writes no flag.
            foreach (ScaleFormulaModel item in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.ScaleFormulaType == SystemEnum.FormulaType.AutoDischarge))
            {
                // A null section list is skipped rather than throwing, and Count() > 0 here is the
                // same test as Any().
                if (item.listSectionFormulas != null && item.listSectionFormulas.Where(ms => ms.sectionFormulaState == SystemEnum.SectionFormulaEnum.DownloadFormula).Count() > 0)
                {
                    // Each scale type maps to its own scale object. A type other than the three
                    // listed falls through with no log and no write. If two auto-discharge
                    // formulas share a scale type, that scale is told to start twice.
                    switch (item.ScaleType)
                    {
                        case SystemEnum.ScaleType.HostScale:
                            // arrLog is a shared field, so each log entry replaces it with a fresh
                            // list before filling it. The scale type name is passed as the log's
                            // third argument.
                            arrLog = new ArrayList();
                            arrLog.Add("主磅计量旗标 1(通知PLC下载新的配方)");
                            arrLog.Add("开始写入计量旗标");
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.指示灯, item.ScaleType.ToString());
                            // The flag is written with value 1 after the log line, so the log
                            // shows the attempt even if the write fails. No try/catch surrounds
                            // this method, so an exception reaches the caller and the remaining
                            // formulas are not processed.
                            HostScale.MeasurementStart(1);
                            break;
                        case SystemEnum.ScaleType.DeputyScale:
                            arrLog = new ArrayList();
                            arrLog.Add("副磅计量旗标 1(通知PLC下载新的配方)");
                            arrLog.Add("开始写入计量旗标");
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.指示灯, item.ScaleType.ToString());
                            // Same sequence for the deputy scale: log first, then write the flag
                            // value 1.
                            DeputyScale.MeasurementStart(1);
                            break;
                        case SystemEnum.ScaleType.LiquidScale:
                            arrLog = new ArrayList();
                            arrLog.Add("液磅计量旗标 1(通知PLC下载新的配方)");
                            arrLog.Add("开始写入计量旗标");
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.指示灯, item.ScaleType.ToString());
                            // Same sequence for the liquid scale.
                            LiquidScale.MeasurementStart(1);
                            break;
                    }
                }
            }
        }

        #endregion

        #region OnProcessBatchEnd  -  密炼机当前批次所有工艺完成

        /// <summary>
        /// 密炼机当前批次所有工艺完成
        /// </summary>
        protected virtual void OnProcessBatchEnd()
        {
            // The base behaviour only writes the batch-complete event to the process log. An
            // exception from logging goes to the error log and is not rethrown.
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("密炼机当前批次所有工艺完成");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.工艺, "process");
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常);
            }
        }

        #endregion

        #region OnDischargingRubberProcessRunComplete  - 排胶工艺排胶完成

        /// <summary>
        /// 排胶工艺排胶完成
        /// </summary>
        protected virtual void OnDischargingRubberProcessRunComplete()
        {
        }

        #endregion

        #region  OnDischargingMainProcessRunComplete - 排正车工艺排胶完成

        /// <summary>
        /// 排正车工艺排胶完成
        /// </summary>
        protected virtual void OnDischargingMainProcessRunComplete()
        {
        }

        #endregion

        #region OnMixerReset - 当前批次所有工艺终止，密炼机复位

        /// <summary>
        /// 当前批次所有工艺终止，密炼机复位
        /// </summary>
        public virtual void OnMixerReset()
        {
            // The mixer alarm flags are cleared first, so none of the alarms raised during the
            // ended batch stays set into the next one.
            AlarmNotify.MixerHostMotorStop = false;
            AlarmNotify.MixerTopRamUpNoEnough = false;
            AlarmNotify.MixerFeedingDoorNoOpenEnough = false;
            AlarmNotify.MixerDischargeDoorNoOPenEnough = false;
            AlarmNotify.MixerControlMode = false;
            AlarmNotify.HostCallLocal = false;
            AlarmNotify.MixerAdvanceNotPlace = false;
            // Ready and Measurement are dropped together, which returns the mixer notify object to
            // its not-ready state before the process objects are released.
            MixerParametersNotify.Ready = false;
            MixerParametersNotify.Measurement = false;

            // The top, center and bottom process configurations are each disposed. This method
            // does not rebuild them.
            TopProcessConfig.Dispose();
            CenterProcessConfig.Dispose();
            BottomProcessConfig.Dispose();

            // Both pending queues are emptied, so no feeding selection or rubber feeding entry
            // queued for the ended batch carries over.
            FeedingSelectQueue.Clear();
            RubberFeedingQueue.Clear();

            // The process work order is released last, after the configs and queues tied to it. No
            // try/catch surrounds these steps, so an exception stops the reset part-way and
            // reaches the caller.
            CurrentProcessWorkOrder.Dispose();
        }

        #endregion

        #region 虚拟函数 - 当前批次退出所有工艺终止，开炼机回原始状态

        /// <summary>
		/// 当前批次退出所有工艺终止，开炼机回原始状态
        /// </summary>
        public virtual void OnLowMixerReset()
        {
        }
        #endregion

        #region OnMainDischargeStart - 主机排料开始

        /// <summary>
        /// 主机排料开始
        /// </summary>
        protected virtual void OnMainDischargeStart()
        {
        }
        #endregion

        #region OnMainDischargingCompleteNextProcess - 主机排料结束，通知下一个工艺开始

        /// <summary>
        /// 主机排料结束，通知下一个工艺开始
        /// </summary>
        protected virtual void OnMainDischargingCompleteNextProcess()
        {
            // Delegates to OnUpdateProcessStateAndNextProcess. A failure while advancing the
            // process is logged here instead of escaping the discharge-complete event.
            try
            {
                OnUpdateProcessStateAndNextProcess();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常);
            }
        }
        #endregion

        #region UpdateWorkOrderBatch - 更新工单批次

        /// <summary>
        /// 更新工单批次
        /// </summary>
        public virtual bool UpdateWorkOrderBatch(string strWorkOrderNO, int Batch, out int CurrentBatch, bool isComplete)
        {
            // The base implementation ignores its arguments, sets the out value to 0 and reports
            // success. Any real batch update has to come from an override.
            CurrentBatch = 0;
            return true;
        }

        #endregion

        #region OnUpdateFormulaDetail - 更新配方明细

        /// <summary>
        /// 更新配方明细
        /// </summary>
        public virtual bool OnUpdateFormulaDetail(string strWorkOrderNO)
        {
            // Returns UpdateFormulaDetail's result directly. On an exception it logs and returns
            // false, so callers see a thrown error the same way as an unsuccessful update.
            try
            {
                return UpdateFormulaDetail(strWorkOrderNO);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常);
                return false;
            }
        }

        #endregion

        #region GetWorkOrder - 获得工单

        /// <summary>
        /// 获得工单
        /// </summary>
        public virtual void GetWorkOrder(string[] strLineNo)
        {
            // Passes the line numbers straight to GetWorkOrderFormula, with no filtering or
            // checks.
            GetWorkOrderFormula(strLineNo);
        }

        #endregion

        #region ShowDialogForm - 显示对话框

        /// <summary>
        /// 显示系统设置或防呆对话框
        /// </summary>
        public virtual void ShowDialogForm(SystemEnum.ShowDialogEnum showDE)
        {
            try
            {
                // Only SystemConfig2 and FoolProofing are handled; any other enum value shows
                // nothing.
                switch (showDE)
                {
                    case SystemEnum.ShowDialogEnum.SystemConfig2:
                        // A new settings dialog is built on every call from the current system
                        // settings and the three scales' real-time values, and is kept in the
                        // systemConfig2 field.
                        systemConfig2 = new frm_SystemConfig2(SystemSetting, HostRealTimeValue, DeputyRealTimeValue, LiquidRealTimeValue);
                        // The three handlers are attached before ShowDialog because ShowDialog
                        // blocks until the window closes. Without that order, events raised while
                        // the dialog is open would have no listener.
                        systemConfig2.BucketWeightWrite += systemConfig2_BucketWeightWrite;
                        systemConfig2.WriteCalibration += systemConfig2_WriteCalibration;
                        systemConfig2.CalibrationScaleRequestOFF += systemConfig2_CalibrationScaleRequestOFF;
                        systemConfig2.ShowDialog();
                        break;

                    case SystemEnum.ShowDialogEnum.FoolProofing:
                        // Stock is fetched before the dialog is built from TanksRealTime, so the
                        // dialog receives the values read by this call.
                        GetMaterialBucketsStock(false);
                        FoolProofing foolProofing = new FoolProofing(TanksRealTime);
                        foolProofing.ShowDialog();
                        break;
                }
            }
            catch (Exception ex)
            {
                // A failure while building or showing either dialog is logged and not rethrown.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常);
            }
        }

        #endregion

        #region 虚拟函数 - 胶边叫料

        /// <summary>
        /// 胶边叫料已经开始
        /// </summary>
        protected virtual bool RubberUploadStart { get; set; }

        /// <summary>
        /// 胶边叫料请求上传标识
        /// </summary>
        protected virtual bool RubberUploadRequest { get; set; }

        /// <summary>
        /// 秤上方胶边叫料已开始标识
        /// </summary>
        protected virtual bool RubberCallStart { get; set; }

        /// <summary>
        /// 秤上方胶边叫料标识
        /// </summary>
        protected virtual bool RubberCallRequest { get; set; }

        /// <summary>
        /// 开炼机胶边自动模式
        /// </summary>
        protected virtual bool Rubber_AUTO { get; set; }

        /// <summary>
        /// 开炼机胶边手动模式
        /// </summary>
        protected virtual bool Rubber_MANUAL { get; set; }

        /// <summary>
        /// 激光筒胶边高低
        /// </summary>
        protected virtual bool RubberLaser { get; set; }

        /// <summary>
        /// 激光筒胶边递送高低
        /// </summary>
        protected virtual bool RubberDeliverLaser { get; set; }

        #endregion

        #region 虚拟函数 - 秤胶入密炼机

        /// <summary>
        /// 秤上方带
        /// </summary>
        protected virtual bool MeasuringConveyor { get; set; }

        /// <summary>
        /// 压延皮带
        /// </summary>
        protected virtual bool FeedingConveyor { get; set; }

        /// <summary>
        /// 胶门开到位
        /// </summary>
        protected virtual bool IntoTheRubbeDoorOpenInPlace { get; set; }

        /// <summary>
        /// 胶门关到位
        /// </summary>
        protected virtual bool IntoTheRubbeDoorLockedInPlace { get; set; }

        /// <summary>
        /// 重铣门锤上升到位
        /// </summary>
        protected virtual bool HeavyHammerInPlaceOn { get; set; }

        /// <summary>
        /// 重铣门锤下降到位
        /// </summary>
        protected virtual bool HeavyHammerInPlaceOff { get; set; }

        /// <summary>
        /// 塑料门开到位
        /// </summary>
        protected virtual bool PlasticDoorOpenInPlace { get; set; }

        /// <summary>
        /// 塑料门关到位
        /// </summary>
        protected virtual bool PlasticDoorCloseInPlace { get; set; }

        /// <summary>
        /// 塑料闸门关闭到位
        /// </summary>
        protected virtual bool PlasticDoorLockedInPlace { get; set; }

        /// <summary>
        /// 塑料门关锁到位
        /// </summary>
        protected virtual bool PlasticDoorLockInPlace { get; set; }

        /// <summary>
        /// 塑料门开锁到位
        /// </summary>
        protected virtual bool PlasticDoorUnLockInPlace { get; set; }

        /// <summary>
        /// 电机停止
        /// </summary>
        protected virtual bool TheMotorStop { get; set; }

        /// <summary>
        /// 电机运行中
        /// </summary>
        protected virtual bool TheMotorRunning { get; set; }

        /// <summary>
        /// 密炼机暂停
        /// </summary>
        protected virtual bool MixerToSuspend { get; set; }

        /// <summary>
        /// 胶门开
        /// </summary>
        protected virtual bool IntoTheRubberDoorOpen { get; set; }

        /// <summary>
        /// 胶门关
        /// </summary>
        protected virtual bool IntoTheRubberDoorClose { get; set; }

        /// <summary>
        /// 重铣门锤上升
        /// </summary>
        protected virtual bool HeavyHammerRise { get; set; }
        /// <summary>
        /// 重铣门锤下降
        /// </summary>
        protected virtual bool HeavyHammerDown { get; set; }
        /// <summary>
        /// 塑料门开
        /// </summary>
        protected virtual bool ThePlasticDoorOpens { get; set; }

        /// <summary>
        /// 塑料门关
        /// </summary>
        protected virtual bool ThePlasticDoorClose { get; set; }

        /// <summary>
        /// 塑料门关锁
        /// </summary>
        protected virtual bool RowOfPlasticDoorLock { get; set; }

        /// <summary>
        /// 塑料门开锁
        /// </summary>
        protected virtual bool RowOfPlasticDoorUnLock { get; set; }


        /// <summary>
        /// 高机暂停
        /// </summary>
        protected virtual bool HighMixerPause { get; set; }
        #endregion

        #region 虚拟函数 - 低机所属

        /// <summary>
        /// 低机暂停
        /// </summary>
        protected virtual bool LowMixerPause { get; set; }

        #endregion
        #endregion

        #region 事件处理(无线头)
        #region ScaleMeteringFlag - 称重料斗正在计量中的标识

        /// <summary>
        /// 称重料斗正在计量中的标识
        /// </summary>
        /// <param name="Metering">标识是否在计量中(true--计量,false--非计量)</param>
        protected void ScaleMeteringFlag(bool Metering)
        {
            try
            {
                // Switching on is skipped when the A-line lamp is already on, so repeated metering
                // notifications neither rewrite the signal nor repeat the log line.
                if (Metering)
                {
                    if (!LightsNotify.AMetering)
                    {
                        LightsSignal(SystemEnum.LightsSignalEnum.AMeasurement, true);
                        arrLog = new ArrayList();
                        arrLog.Add("A线计量中灯号ON");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.指示灯);
                    }
                }
                else
                {
                    // The lamp is turned off only when none of the host, deputy or liquid scales
                    // is still in suction. For example, metering false while the liquid scale's
                    // isSuction is true leaves the lamp on.
                    if (!HostRealTimeValue.isSuction && !DeputyRealTimeValue.isSuction && !LiquidRealTimeValue.isSuction)
                    {
                        if (LightsNotify.AMetering)
                        {
                            LightsSignal(SystemEnum.LightsSignalEnum.AMeasurement, false);
                            arrLog = new ArrayList();
                            arrLog.Add("A线计量中灯号OFF");
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.指示灯);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the signal write or the logging are only logged, so the code
                // reporting the metering state never sees them.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常);
            }
        }

        #endregion

        #region ScaleDischargeFlag - 称重料斗正在排料

        /// <summary>
        /// 称重料斗正在排料
        /// </summary>
        /// <param name="Discharge">标识是否在排料(true--排料中,false--停止排料)</param>
        protected void ScaleDischargeFlag(bool Discharge)
        {
            try
            {
                // Uses the same edge-triggered pattern as the metering lamp: the discharge lamp is
                // written only when LightsNotify shows a state different from the requested one.
                // Unlike metering, turning it off has no extra condition.
                if (Discharge)
                {
                    if (!LightsNotify.ADischarge)
                    {
                        LightsSignal(SystemEnum.LightsSignalEnum.ADischarge, true);
                        arrLog = new ArrayList();
                        arrLog.Add("A线排料中灯号ON");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.指示灯);
                    }
                }
                else
                {
                    if (LightsNotify.ADischarge)
                    {
                        LightsSignal(SystemEnum.LightsSignalEnum.ADischarge, false);
                        arrLog = new ArrayList();
                        arrLog.Add("A线排料中灯号OFF");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.指示灯);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常);
            }
        }

        #endregion

        #region ScaleDischargeReadyFlag - 称重料斗备妥

        /// <summary>
        /// 称重料斗备妥
        /// </summary>
        /// <param name="DischargeReady">标识是否到位备妥(true--备妥,false--尚未备妥)</param>
        protected void ScaleDischargeReadyFlag(bool DischargeReady)
        {
            try
            {
                // The ready lamp is written only when the requested state differs from
                // LightsNotify.ADischargeReady, so a steady ready signal produces one ON write and
                // one log line.
                if (DischargeReady)
                {
                    if (!LightsNotify.ADischargeReady)
                    {
                        LightsSignal(SystemEnum.LightsSignalEnum.ADischargeReady, true);
                        arrLog = new ArrayList();
                        arrLog.Add("A线备妥中灯号ON");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.指示灯);
                    }
                }
                else
                {
                    if (LightsNotify.ADischargeReady)
                    {
                        LightsSignal(SystemEnum.LightsSignalEnum.ADischargeReady, false);
                        arrLog = new ArrayList();
                        arrLog.Add("A线备妥中灯号OFF");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.指示灯);
                    }

                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常);
            }
        }


        #endregion

        #region OPC相关


        #region 初始化PLC连接状态

        /// <summary>
        /// 初始化OPC/PLC连接状态
        /// </summary>
        private void InitLoadPLCConnectionState()
        {
            // Sets up connection monitoring in order: a PLC state group, the heartbeat countdown
            // and its monitor, then the system-state group. An exception during setup is logged
            // and the remaining steps are skipped.
            try
            {
                //初始化连接状态
                IOPCGroupPLCConnectionState = IOPCServer.CreateGroup(IDeviceChannel, "PLCState", StateDataChangeEventHandler);

                // Picks the first channel item named SystemState. If none exists, this is null and
                // is passed as such to CreateGroup below.
                OPCSystemGroup = IDeviceChannel.ListItems.Where(n => n.Name == "SystemState").FirstOrDefault();

                //连接状态
                DountdownSystemState = new Dountdown(3);
                // If the countdown elapses without being restarted, the elapsed handler marks the
                // connection as lost. Each good Alive value restarts it.
                DountdownSystemState.TimeElapsedComplete += DountdownSystemState_TimeElapsedComplete;
                DountdownSystemState.Start();

                // The monitor holds the boolean connection state, and its DeviceActionComplete
                // handler decides whether to log connected or disconnected.
                IMonitorDeviceSystemState = IOPCServer.CreateMonitor("SystemState");
                IMonitorDeviceSystemState.DeviceActionComplete += IMonitorDeviceSystemState_DeviceActionComplete;

                // The group is created after the countdown and monitor exist because
                // SystemDataChangeHandler uses both as soon as data arrives.
                IOPCGroupSystemState = IOPCServer.CreateGroup(OPCSystemGroup, SystemDataChangeHandler);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常);
            }
        }
        /// <summary>
        /// 点位数据变化事件
        /// </summary>
        /// <param name="subscriptionHandle">订阅点句柄</param>
        /// <param name="requestHandle">请求句柄</param>
        public void SystemDataChangeHandler(object subscriptionHandle, object requestHandle, Item[] values)
        {
            // Handles items from the SystemState group, dispatched by client handle. Unknown
            // handles are ignored, and a null batch does nothing.
            try
            {
                if (values != null)
                {
                    foreach (Item Item in values)
                    {
                        switch (Item.ClientHandle)
                        {
                            case 1:  // Alive 存活
                                // A good-quality Alive item sets the monitor value to true and
                                // restarts the countdown, so the link counts as up only while the
                                // heartbeat keeps arriving. Quality is compared through ToLower. A
                                // null Quality throws, and the outer catch then abandons the rest
                                // of the batch.
                                if (Item.ResultID && Item.Quality.ToLower() == "good")
                                {
                                    IMonitorDeviceSystemState.DeviceValue = true;
                                    DountdownSystemState.Start();
                                }
                                break;
                            case 2:  //授权功能项目 (永久性)
                                if (Item.ResultID && Item.Quality.ToLower() == "good")
                                {
                                    try
                                    {
                                        if (Item.Value != null)
                                        {
                                            // The value is cast to a string array and joined with
                                            // no separator, so {"A","B"} becomes "AB". If the
                                            // value is another type the cast throws, the empty
                                            // catch swallows it, and the previous value stays.
                                            MachineParametersNotify.LicensedFeatures = string.Join("", ((string[])Item.Value));
                                        }
                                    }
                                    catch { }
                                }
                                break;
                            case 3:  // 授权功能项目 (已过期)
                                if (Item.ResultID && Item.Quality.ToLower() == "good")
                                {
                                    try
                                    {
                                        if (Item.Value != null)
                                        {
                                            // Same conversion for expired features; a failed cast
                                            // leaves the earlier value unchanged.
                                            MachineParametersNotify.ExpiredFeatures = string.Join("", ((string[])Item.Value));
                                        }
                                    }
                                    catch { }
                                }
                                break;
                            case 4:  //授权功能项目 (时限):
                                if (Item.ResultID && Item.Quality.ToLower() == "good")
                                {
                                    try
                                    {
                                        if (Item.Value != null)
                                        {
                                            MachineParametersNotify.TimeLimitedFeatures = string.Join("", ((string[])Item.Value));
                                            // The alarm flag follows whether the joined string is
                                            // non-empty. An empty array joins to an empty string
                                            // and clears the alarm, while any element with text
                                            // sets it.
                                            if (MachineParametersNotify.TimeLimitedFeatures!=null && MachineParametersNotify.TimeLimitedFeatures!="")
                                            {
                                                AlarmNotify.TimeLimitedFeatures = true;
                                            }
                                            else
                                            {
                                                AlarmNotify.TimeLimitedFeatures = false;
                                            }
                                        }
                                    }
                                    catch { }
                                }
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常);
            }
        }

        /// <summary>
        /// 点位数据变换
        /// </summary>
        private void StateDataChangeEventHandler(object subscriptionHandle, object requestHandle, Item[] values)
        {
            // Handles the PLC state group. Handle 1 means the link is good when true, and handle 2
            // means an alarm when true, so the two items drive the same flags with opposite sense.
            try
            {
                if (values != null)
                {
                    foreach (Item item in values)
                    {
                        switch (item.ClientHandle)
                        {
                            case 1:  // PLC断线 
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    // opcconnection is the flag that
                                    // IMonitorDeviceSystemState_DeviceActionComplete checks
                                    // together with the heartbeat before it reports a connection.
                                    if (item.BooleanValue)
                                    {
                                        opcconnection = true;
                                    }
                                    else
                                    {
                                        opcconnection = false;
                                    }
                                    // Every notify object gets the same PLCError value. A link
                                    // value of true gives PLCError false and a call to
                                    // OnPLCStateChange(true).
                                    MachineParametersNotify.PLCError = !item.BooleanValue;
                                    MixerParametersNotify.PLCError = !item.BooleanValue;
                                    HMixerParametersNotify.PLCError = !item.BooleanValue;
                                    LMixerParametersNotify.PLCError = !item.BooleanValue;
                                    OnPLCStateChange(item.BooleanValue);
                                }
                                break;
                            case 2:  // PLC报警 
                                if (item.ResultID && item.Quality.ToLower() == "good")
                                {
                                    // For example, alarm true sets opcconnection false, sets
                                    // PLCError true on all four notify objects and calls
                                    // OnPLCStateChange(false); alarm false does the reverse.
                                    // Whichever of the two items is processed last decides the
                                    // flags.
                                    if (item.BooleanValue)
                                    {
                                        opcconnection = false;
                                    }
                                    else
                                    {
                                        opcconnection = true;
                                    }
                                    MachineParametersNotify.PLCError = item.BooleanValue;
                                    MixerParametersNotify.PLCError = item.BooleanValue;
                                    HMixerParametersNotify.PLCError = item.BooleanValue;
                                    LMixerParametersNotify.PLCError = item.BooleanValue;
                                    OnPLCStateChange(!item.BooleanValue);
                                }
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常);
            }
        }

        #endregion

        #region OPC监视

        #region OPC状态处理

        /// <summary>
        /// OPC连接状态计时倒数完成
        /// </summary>
        /// <param name="ActionEventArgs">传入参数</param>
        private void DountdownSystemState_TimeElapsedComplete(object[] ActionEventArgs)
        {
            try
            {
                // Reached only when no good Alive item restarted the countdown in time. Setting
                // the monitor value to false lets its handler report the disconnection.
                IMonitorDeviceSystemState.DeviceValue = false;
                arrLog = new ArrayList();
                arrLog.Add("OPC连接断线");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.指示灯, "Connection");
                // Restarting keeps the timer running during an outage, so the disconnect line is
                // logged again each time it elapses until heartbeats resume.
                DountdownSystemState.Start();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常);
            }
        }
        /// <summary>
        /// OPC状态发生改变
        /// </summary>
        /// <param name="ActionEventArgs">传入参数</param>
        private void IMonitorDeviceSystemState_DeviceActionComplete(object ActionEventArgs)
        {
            try
            {
                // Connected is reported only when both the heartbeat monitor and the PLC state
                // flag are true; if either is false, the disconnected branch runs.
                if (IMonitorDeviceSystemState.DeviceValue && opcconnection)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("OPC 连接状态改变:True");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.指示灯, "Connection");

                    OnPLCStateChange(true);//通知UI层连接已经连接成功.

                    // After reconnection, the existing handshakes and groups below are each
                    // refreshed or disposed as listed. Each one is null-checked, so this runs even
                    // when that object was never created.
                    if (IPCRequestHandshakeSystemReset != null)
                        IPCRequestHandshakeSystemReset.Refresh();

                    if (IPCRequestHandshakeADischargeComplete != null)
                        IPCRequestHandshakeADischargeComplete.Refresh();

                    if (IPCRequestHandshakeBDischargeComplete != null)
                        IPCRequestHandshakeBDischargeComplete.Dispose();

                    if (IPCRequestHandshakeMeteringStop != null)
                        IPCRequestHandshakeMeteringStop.Dispose();

                    if (IPLCRepuestHandshakeACall != null)
                        IPLCRepuestHandshakeACall.Dispose();

                    if (IPLCRepuestHandshakeBCall != null)
                        IPLCRepuestHandshakeBCall.Dispose();

                    if (IOPCGroupAlarm != null)
                        IOPCGroupAlarm.Refresh();

                    if (IOPCGroupPCControlReset != null)
                        IOPCGroupPCControlReset.Refresh();

                    if (IOPCGroupPLCControlPoint != null)
                        IOPCGroupPLCControlPoint.Dispose();
                    if (IOPCGroupMeasuringFlag != null)
                        IOPCGroupMeasuringFlag.Refresh();

                    if (IOPCGroupLightsSignal != null)
                        IOPCGroupLightsSignal.Dispose();

                    if (IOPCGroupPLCConnectionState != null)
                        IOPCGroupPLCConnectionState.Refresh();
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("OPC 连接状态改变:False");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.指示灯, "Connection");

                    // Every change that is not a full connection, whether it comes from the
                    // heartbeat or the PLC state flag, is reported as false.
                    OnPLCStateChange(false);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常);
            }
        }

        #endregion

        #region 初始化PLC握手

        /// <summary>
        /// 初始化OPC/PLC握手
        /// </summary>
        private void InitLoadPLCHandShake()
        {
            // Creates the A-line and B-line call handshakes, the automatic check-weighing
            // handshake and the PLC running monitor, attaching each object's events right after
            // creating it. An exception stops creation part-way, leaves the later objects
            // unassigned, and is only logged.
            try
            {
                //PLC叫料握手
                IPLCRepuestHandshakeACall = IOPCServer.CreatePLCRepuestHandshake(IDeviceChannel, "ACallRecive");  //创建OPCHandshake 对象实例
                // The handlers form a chain: both points ON, PC writes ON, the PLC request is read
                // as OFF, then PC writes OFF. StartOFFComplete is subscribed but its handler does
                // nothing.
                IPLCRepuestHandshakeACall.DeviceActionComplete += IPLCRepuestHandshakeACall_DeviceActionComplete;
                IPLCRepuestHandshakeACall.ReceiveONComplete += IPLCRepuestHandshakeACall_ReceiveONComplete;
                IPLCRepuestHandshakeACall.RequestOFFComplete += IPLCRepuestHandshakeACall_RequestOFFComplete;
                IPLCRepuestHandshakeACall.ReceiveOFFComplete += IPLCRepuestHandshakeACall_ReceiveOFFComplete;
                IPLCRepuestHandshakeACall.StartOFFComplete += IPLCRepuestHandshakeACall_StartOFFComplete;

                // The B line goes through the same handshake steps with its own item name.
                IPLCRepuestHandshakeBCall = IOPCServer.CreatePLCRepuestHandshake(IDeviceChannel, "BCallRecive");  //创建OPCHandshake 对象实例
                IPLCRepuestHandshakeBCall.StartOFFComplete += IPLCRepuestHandshakeBCall_StartOFFComplete;
                IPLCRepuestHandshakeBCall.ReceiveOFFComplete += IPLCRepuestHandshakeBCall_ReceiveOFFComplete;
                IPLCRepuestHandshakeBCall.RequestOFFComplete += IPLCRepuestHandshakeBCall_RequestOFFComplete;
                IPLCRepuestHandshakeBCall.ReceiveONComplete += IPLCRepuestHandshakeBCall_ReceiveONComplete;
                IPLCRepuestHandshakeBCall.DeviceActionComplete += IPLCRepuestHandshakeBCall_DeviceActionComplete;

                // The check-weighing handshake gets the same five events as the call handshakes.
                IPLCRepuestHandshakeAutoCheck = IOPCServer.CreatePLCRepuestHandshake(IDeviceChannel, "AutoCalibration");//自动检重
                IPLCRepuestHandshakeAutoCheck.StartOFFComplete += IPLCRepuestHandshakeAutoCheck_StartOFFComplete;
                IPLCRepuestHandshakeAutoCheck.DeviceActionComplete += IPLCRepuestHandshakeAutoCheck_DeviceActionComplete;
                IPLCRepuestHandshakeAutoCheck.ReceiveONComplete += IPLCRepuestHandshakeAutoCheck_ReceiveONComplete;
                IPLCRepuestHandshakeAutoCheck.RequestOFFComplete += IPLCRepuestHandshakeAutoCheck_RequestOFFComplete;
                IPLCRepuestHandshakeAutoCheck.ReceiveOFFComplete += IPLCRepuestHandshakeAutoCheck_ReceiveOFFComplete;

                IMonitorDeviceRunning = IOPCServer.CreateMonitor("PLCRUNNING");
                IMonitorDeviceRunning.DeviceActionComplete += IMonitorDeviceRunning_DeviceActionComplete;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常);
            }
        }

        #region 叫料

        #region A线

        /// <summary>
        /// A线叫料交握点位同时ON完成
        /// </summary>
        /// <param name="ActionEventArgs">传入参数</param>
        private void IPLCRepuestHandshakeACall_DeviceActionComplete(object ActionEventArgs)
        {
            // First step of the A-line call: both handshake points are ON, so after logging, the
            // PC acknowledges by writing its ON signal. Completion arrives in ReceiveONComplete.
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PLC A线叫料交握点位同时ON");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.指示灯, "Call");
                arrLog = new ArrayList();
                arrLog.Add("开始写入PC A线叫料 TRUE");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.指示灯, "Call");
                IPLCRepuestHandshakeACall.ReceiveON();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常);
            }
        }

        /// <summary>
        /// A线叫料信号开始写入 True 完成事件，开始 获取PLC上传请求开关
        /// </summary>
        /// <param name="ActionEventArgs">传入参数</param>
        private void IPLCRepuestHandshakeACall_ReceiveONComplete(object ActionEventArgs)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PC A叫料信号开始写入 True 成功");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.指示灯, "Call");
                // Local mode takes precedence: if both flags are set only OnLocalCallA runs. If
                // neither is set, no call is made but the handshake still proceeds.
                if (MachineParametersNotify.Loacl)
                {
                    OnLocalCallA();
                }
                else if (MachineParametersNotify.Remote)
                {
                    OnRemoteCallA();
                }
                // The wait for the PLC to drop its request starts only after the call has been
                // handled, so the PC does not release its ON signal before the call logic has run.
                IPLCRepuestHandshakeACall.GetRequestOFF();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常);
            }
        }

        /// <summary>
        /// 获取PLC A叫料请求OFF完成事件，开始写入PC A叫料信号OFF
        /// </summary>
        /// <param name="ActionEventArgs">传入参数</param>
        private void IPLCRepuestHandshakeACall_RequestOFFComplete(object ActionEventArgs)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("获取PLC A叫料讯号 Requst OFF Complete,开始写入PC 数据上传OFF");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.指示灯, "Call");
                // Once the PLC request reads OFF, the PC writes its own signal OFF, which closes
                // the exchange.
                IPLCRepuestHandshakeACall.ReceiveOFF();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常);
            }
        }

        /// <summary>
        /// PC叫料信号 OFF 成功
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        private void IPLCRepuestHandshakeACall_ReceiveOFFComplete(object ActionEventArgs)
        {
            // Only logs; nothing else is done when the OFF write completes.
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PC A叫料信号开始写入 False 成功");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.指示灯, "Call");
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常);
            }
        }

        /// <summary>
        /// PC叫料信号 OFF，此时 可以进行新一次交互
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        private void IPLCRepuestHandshakeACall_StartOFFComplete(object ActionEventArgs)
        {
        }

        #endregion

        #region B线

        /// <summary>
        /// B线叫料交握点位同时ON完成
        /// </summary>
        /// <param name="ActionEventArgs">传入参数</param>
        private void IPLCRepuestHandshakeBCall_DeviceActionComplete(object ActionEventArgs)
        {
            try
            {
                // Unlike the A line, the B line acknowledges without logging this step.
                IPLCRepuestHandshakeBCall.ReceiveON();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常);
            }
        }
        /// <summary>
        /// B线叫料信号开始写入 True 完成事件，开始 获取PLC上传请求开关
        /// </summary>
        /// <param name="ActionEventArgs">传入参数</param>
        private void IPLCRepuestHandshakeBCall_ReceiveONComplete(object ActionEventArgs)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PC B叫料信号开始写入 True 成功");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.指示灯);
                // Same local-before-remote priority as the A line. The B-line log lines here pass
                // no third argument to the logger.
                if (MachineParametersNotify.Loacl)
                {
                    OnLocalCallB();
                }
                else if (MachineParametersNotify.Remote)
                {
                    OnRemoteCallB();
                }
                // As on the A line, the PC waits for the PLC request to go OFF only after the call
                // logic has run.
                IPLCRepuestHandshakeBCall.GetRequestOFF();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常);
            }
        }

        /// <summary>
        /// 获取PLC B叫料请求OFF完成事件，开始写入PC B叫料信号OFF
        /// </summary>
        /// <param name="ActionEventArgs">传入参数</param>
        private void IPLCRepuestHandshakeBCall_RequestOFFComplete(object ActionEventArgs)
        {
            try
            {
                // Writes the PC B signal OFF once the PLC request is OFF, without logging.
                IPLCRepuestHandshakeBCall.ReceiveOFF();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常);
            }
        }

        /// <summary>
        /// PC叫料信号 OFF 成功
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        private void IPLCRepuestHandshakeBCall_ReceiveOFFComplete(object ActionEventArgs)
        {
            // Only logs the completed OFF write.
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PC B叫料信号开始写入 False 成功");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.指示灯);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.异常);
            }
        }

        /// <summary>
        /// PC叫料信号 OFF，此时 可以进行新一次交互
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        private void IPLCRepuestHandshakeBCall_StartOFFComplete(object ActionEventArgs)
        {
        }

        #endregion

        #endregion

        #endregion

        #endregion

        #endregion

        #endregion
    }
}
