/*
 * Runs the rubber scale of a mixing machine on top of MSMachine. It builds the rubber scale's
 * signal-group parameters, creates a RubberScalesEx and reacts to that scale's completion events.
 * The handlers count the sections in CurrentRubberWorkOrder.listRubberSectionFormulas by state to
 * decide when to start metering, emptying the scale or feeding from the middle bin. This code
 * moves a section from Discharge to MiddleDischarge and removes it once the middle bin has
 * emptied. RubberFeedingQueue holds at most one "Rubber" call entry, which gates the middle-bin
 * feed and is cleared after middle discharge or a switch to manual. OnPLCRunning starts a work
 * order, and OnProcessBatchEnd either advances the batch or closes the order.
 */
using AutoScale.Model;
using AutoScale.Model.AWS;
using Common;
using OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass;
using static OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum;
using OPC.AutoWeighingSystem.Business.CustomModel;
using OPC.AutoWeighingSystem.Business.CustomScale;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using WorkOrderModel = global::AutoScale.Model.WorkOrderModel;

namespace OPC.AutoWeighingSystem.Business.CustomMachine
{
    /// <summary>
    /// Machine control that adds one rubber scale to MSMachine. Several handshake properties are
    /// overridden so their values also reach the scale or the rubber notify object.
    /// </summary>
    public class MSRMachine : MSMachine
    {
        /// <summary>
        /// 胶料秤参数
        /// </summary>
        private ScaleGroupParamModel RubberScaleParam;
        /// <summary>
        /// 胶料秤类
        /// </summary>
        protected RubberScalesEx RubberScale;

        #region 构造方法
        /// <summary>
        /// Registers CustomTemplateEx as the default style key, so WPF looks up this control's
        /// template under that type rather than under MSRMachine.
        /// </summary>
        static MSRMachine()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MSRMachine), new FrameworkPropertyMetadata(typeof(CustomTemplateEx)));
        }

        /// <summary>
        /// Fills the rubber scale's signal-group names, then builds the scale and subscribes to its
        /// events. Conduit weighing, discharge flag, formula handshake and measurement flag groups
        /// are given empty names.
        /// </summary>
        public MSRMachine(SystemSetting systemSetting)
            : base(systemSetting)
        {
            RubberScaleParam = new ScaleGroupParamModel
            {
                ConduitWeighingGroupName = "",
                DischargeFlagGroupName = "",
                DischargeStartGroupName = "RubberDischargeStart",
                FormulaGroupName = "RubberFormula",
                FormulaHandShakeGroupName = "",
                MeasurementFlagGroupName = "",
                MeasurementStartGroupName = "RubberMeteringStart",
                MiddleDischargeStartGroupName = "RubberMiddleDischargeStart",
                ScaleType = ScaleType.RubberScale,
                WeighingGroupName = "RubberWeighing",
                WeighingHandShakeGroupName = "RubberDataUpload",
                ScanBarcodeFlagGroupName = "ScanBarcodeFlag",
                ScanBarcodeStartGroupName = "RubberScanBarcodeStart",
                CallFlagGroupName = "RubberCallRecive", //胶料叫料标记
                ControlResetGroupName = "PCRubberControlReset",//混炼机PC控制复位
                RestartGroupName = "RubberRestart"
            };

            // Hands the scale the machine's OPC server, device channel, CurrentRubberWorkOrder and
            // notify objects. The handlers below read CurrentRubberWorkOrder to choose the scale's
            // next step.
            RubberScale = new RubberScalesEx(RubberScaleParam, this.IOPCServer, this.IDeviceChannel, systemSetting, this.CurrentRubberWorkOrder, ListRubberMaterialNotifys, RubberMachineParameterNotify);
            // Each scale event maps to one handler below: call, auto, manual, metering, discharge
            // and middle-discharge completion, plus the two weighing-record events.
            RubberScale.OnCallComplete += new RubberScalesEx.ScaleEventArgs(RubberScale_OnCallComplete);
            RubberScale.OnAutoComplete += new RubberScalesEx.ScaleEventArgs(RubberScale_OnAutoComplete);
            RubberScale.OnManualComplete += new RubberScalesEx.ScaleEventArgs(RubberScale_OnManualComplete);
            RubberScale.OnMeteringComplete += new RubberScalesEx.ScaleEventArgs(RubberScale_OnMeteringComplete);
            RubberScale.OnDischargeComplete += new RubberScalesEx.ScaleEventArgs(RubberScale_OnDischargeComplete);
            RubberScale.OnMiddleDischargeComplete += new RubberScalesEx.ScaleEventArgs(RubberScale_OnMiddleDischargeComplete);
            RubberScale.WeighingRecord += new RubberScalesEx.WeighingRecordEventArgs(RubberScale_WeighingRecord);
            RubberScale.ScaleWeighingRecordBarcode += new RubberScalesEx.WeighingRecordEventArgs(RubberScale_ScaleWeighingRecordBarcode);
        }
        #endregion

        #region 重写父类中的方法
        /// <summary>
        /// Handles the PLC run signal using the first queued work order. It downloads the batch
        /// formula and the rubber formula and starts whichever is ready. If either starts, the
        /// order is marked running; otherwise PC control is reset. With no queued order, it goes
        /// straight to the reset.
        /// </summary>
        protected override void OnPLCRunning()
        {
            try
            {
                if (listWorkOrders.Count > 0)
                {
                    bool isStart = false;

                    //获取当前批次配方
                    bool isDownload = OnUpdateCurrentBatchFormula(listWorkOrders[0].LineNo);
                    // isStart becomes true as soon as the main batch formula downloads, even if
                    // the rubber scale starts nothing.
                    if (isDownload)
                    {
                        isStart = true;
                        BatchStartMetering();
                    }

                    #region 胶料秤
                    if (SystemSetting.RubberScaleExist)
                    {
                        //清空胶料秤队列
                        if (listWorkOrders.Count > 0)
                        {
                            // Empties the rubber work order, then reloads it from the first
                            // order's line with 0 for batch and 0 for step.
                            // RubberScale_OnAutoComplete instead passes the next batch and a step
                            // number.
                            CurrentRubberWorkOrder.Dispose();
                            OnUpdateRubberFormula(listWorkOrders[0].LineNo, 0, 0);
                        }
                        // Metering starts only when a section waits in DownloadFormula and none is
                        // in Discharge, so the scale never holds two weighed loads. The same guard
                        // appears in every handler that calls MeasurementStart.
                        if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.sectionFormulaState == SectionFormulaEnum.DownloadFormula).Count() > 0)
                        {
                            if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.sectionFormulaState == SectionFormulaEnum.Discharge).Count() == 0)
                            {
                                //启动配方的同时启动计量
                                isStart = true;
                                RubberScale.MeasurementStart();
                            }
                        }
                    }
                    #endregion

                    // Errors while marking the order running are logged as MESSAGE and do not
                    // reach the outer catch.
                    if (isStart)
                    {
                        //启动正常下，开启工艺状态【运行】，更新工单运行状态
                        try
                        {
                            OnUpdateCurrentProcessDetail(listWorkOrders[0].LineNo);

                            // Sets the machine to RUNNING before the order state, process run and
                            // LED start are sent.
                            MState = RunningState.RUNNING;
                            OnUpdateWorkOrderState(new WorkOrderModel { OrderState = (int)OrderStateEnum.Running, WorkOrderNo = listWorkOrders[0].WorkOrderNo });

                            OnMixerProcessRun();

                            OnLed_ProStart();
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.MESSAGE);
                        }
                    }
                    else
                    {
                        // Reached when neither the main formula nor the rubber scale started.
                        PCControlReset(false);
                    }
                }
                else
                {
                    PCControlReset(false);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.EXCEPTION);
                return;
            }
        }

        /// <summary>
        /// 系统复位
        /// </summary>
        /// <param name="isReset"></param>
        protected override void OnSystemReset(bool isReset)
        {
            try
            {
                // Resets the base machine first, then empties the rubber order and rubber
                // parameters.
                base.OnSystemReset(isReset);

                CurrentRubberWorkOrder.Dispose();
                RubberMachineParameterNotify.Dispose();
                // Dispatcher.Invoke runs the clear on this control's UI thread and waits until it
                // finishes.
                Dispatcher.Invoke(new Action(() =>
                {
                    ListRubberMaterialNotifys.Clear();
                }));
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.EXCEPTION);
            }
        }

        /// <summary>
        /// 投掺用完成->根据工艺（投掺）
        /// </summary>
        protected override void OnDischargingRubberProcessRunComplete()
        {
            // Adds nothing to the base behaviour.
            base.OnDischargingRubberProcessRunComplete();
        }

        /// <summary>
        /// 投主料完成->根据工艺（投主料）
        /// </summary>
        protected override void OnDischargingMainProcessRunComplete()
        {
            try
            {
                // Runs the base completion first. Middle discharge is then started only for main
                // or float discharging steps and is skipped, with a log entry, for any other step
                // type.
                base.OnDischargingMainProcessRunComplete();

                //只有主磅投料工艺，会进入排料
                if (MixerRealTimeValueNotify.CurrentProcessConfig.ProcessType == ProcessTypeEnum.Discharging_Main
                    || MixerRealTimeValueNotify.CurrentProcessConfig.ProcessType == ProcessTypeEnum.Discharging_Float)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("排料完成执行排料判断,在主磅投料工艺中");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.PROCESS);
                    MiddleStartDischarge();
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("不在主磅工艺下料中，不执行下料判断");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.PROCESS);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.EXCEPTION);
            }
        }
        /// <summary>
        /// 批次结束
        /// </summary>
        protected override void OnProcessBatchEnd()
        {
            try
            {
                // isBatchEnd needs the rubber order to have reached its finish batch with no
                // sections left. isWorkOrderEnd needs CurrentWorkOrder to have reached its finish
                // batch. Example: rubber FinishBatch 5, CurrentBatch 5, empty list, and main
                // FinishBatch 5, CurrentBatch 5 gives both true.
                bool isBatchEnd = false, isWorkOrderEnd = false;

                if (CurrentRubberWorkOrder.FinishBatch <= CurrentRubberWorkOrder.CurrentBatch)
                {
                    if (CurrentRubberWorkOrder.listRubberSectionFormulas.Count == 0)
                    {
                        isBatchEnd = true;
                    }
                }

                if (CurrentWorkOrder.FinishBatch <= CurrentWorkOrder.CurrentBatch)
                {
                    isWorkOrderEnd = true;
                }

                //更新工单在完成批次
                try
                {
                    //新增完成明细
                    AutoScale.Model.AWS.WorkOrderCompletionModel wocModel = new AutoScale.Model.AWS.WorkOrderCompletionModel();
                    // A completion record and the finish-batch count are written for every batch
                    // end, whether or not the order ends. A failure here is only logged and does
                    // not block the end-or-advance decision below.
                    wocModel.WorkOrderNo = CurrentProcessWorkOrder.WorkOrderNo;
                    wocModel.Batch = CurrentProcessWorkOrder.CurrentBatch;
                    AddWorkOrderCompletion(wocModel);
                    b_WorkOrder.UpdateWorkOrderFinishBatch(new WorkOrderModel { FinishBatchNum = CurrentProcessWorkOrder.CurrentBatch, WorkOrderNo = CurrentProcessWorkOrder.WorkOrderNo });
                }
                catch (Exception ex)
                {
                    Log.GetIns().WriteErrorLog(ex, Log.LogType.MESSAGE);
                }

                if (isBatchEnd && isWorkOrderEnd)
                {
                    //工单完成,更新工单状态
                    try
                    {
                        // OrderState is 3 when FinishBatch >= Batch or isComplete is set, else 1.
                        // Example: FinishBatch 8, Batch 10, isComplete false gives 1; FinishBatch
                        // 10, Batch 10 gives 3.
                        OnUpdateWorkOrderState(new WorkOrderModel { OrderState = CurrentProcessWorkOrder.FinishBatch >= CurrentProcessWorkOrder.Batch ? 3 : CurrentProcessWorkOrder.isComplete ? 3 : 1, WorkOrderNo = CurrentProcessWorkOrder.WorkOrderNo });
                    }
                    catch (Exception ex)
                    {
                        Log.GetIns().WriteErrorLog(ex, Log.LogType.MESSAGE);
                    }

                    arrLog = new ArrayList();
                    arrLog.Add("PC Ready 讯号 OFF 启动");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.PROCESS);

                    // Both end conditions hold, so PC control is reset after the state update and
                    // log.
                    PCControlReset(false);
                }
                else
                {
                    // Otherwise CurrentProcessWorkOrder moves to its next batch and the process
                    // restarts.
                    CurrentProcessWorkOrder.CurrentBatch++;

                    OnUpdateCurrentProcessState();
                    OnMixerProcessRun();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.EXCEPTION);
            }
        }

        /// <summary>
        /// 胶料自动投料请求 (Feed auto control via 0:operater 1:mixer)
        /// </summary>
        protected override bool Rubber_AUTO
        {
            // Rubber_AUTO and Rubber_MANUAL only pass through to the base property.
            get
            {
                return base.Rubber_AUTO;
            }
            set
            {
                base.Rubber_AUTO = value;
            }
        }
        /// <summary>
        /// 胶料手动投料请求 (Feed manual control)
        /// </summary>
        protected override bool Rubber_MANUAL
        {
            get
            {
                return base.Rubber_MANUAL;
            }
            set
            {
                base.Rubber_MANUAL = value;
            }
        }

        /// <summary>
        /// 胶料叫料起始位（IPC->PLC）
        /// </summary>
        protected override bool RubberCallStart
        {
            get
            {
                return base.RubberCallStart;
            }
            set
            {
                // Stores the value in the base, then mirrors it to the scale's call handshake
                // Start. The null check skips the mirror while RubberScale has not been created.
                base.RubberCallStart = value;
                if (RubberScale != null)
                {
                    RubberScale.IPLCRepuestHandshakeCall.Start = value;
                }
            }
        }

        /// <summary>
        /// 胶料叫料请求（PLC->IPC）
        /// </summary>
        protected override bool RubberCallRequest
        {
            get
            {
                return base.RubberCallRequest;
            }
            set
            {
                // Mirrors the PLC call request onto the scale's call handshake, under the same
                // null guard.
                base.RubberCallRequest = value;
                if (RubberScale != null)
                {
                    RubberScale.IPLCRepuestHandshakeCall.Request = value;
                }
            }
        }

        /// <summary>
        /// 胶料数据上传起始位（IPC->PLC）
        /// </summary>
        protected override bool RubberUploadStart
        {
            get
            {
                return base.RubberUploadStart;
            }
            set
            {
                // Same mirroring for the scale's data-upload handshake Start.
                base.RubberUploadStart = value;
                if (RubberScale != null)
                {
                    RubberScale.IPLCRepuestHandshakeDataUpload.Start = value;
                }
            }
        }

        /// <summary>
        /// 胶料数据上传请求（PLC->IPC）
        /// </summary>
        protected override bool RubberUploadRequest
        {
            get
            {
                return base.RubberUploadRequest;
            }
            set
            {
                // Same mirroring for the scale's data-upload handshake Request.
                base.RubberUploadRequest = value;
                if (RubberScale != null)
                {
                    RubberScale.IPLCRepuestHandshakeDataUpload.Request = value;
                }
            }
        }
        /// <summary>
        /// 胶料扫码标记
        /// </summary>
        protected override bool RubberLaser
        {
            get
            {
                return base.RubberLaser;
            }
            set
            {
                base.RubberLaser = value;
                // Copies the scan flag into RubberMachineParameterNotify as well as the base.
                this.RubberMachineParameterNotify.RubberLaser = value;
            }
        }

        /// <summary>
        /// 密炼机所投掺用胶标记
        /// </summary>
        protected override bool RubberDeliverLaser
        {
            get
            {
                return base.RubberDeliverLaser;
            }
            set
            {
                base.RubberDeliverLaser = value;
                // Copies the deliver flag into RubberMachineParameterNotify.DeliverRubberLaser.
                this.RubberMachineParameterNotify.DeliverRubberLaser = value;
            }
        }

        /// <summary>
        /// 胶料计量运输机
        /// </summary>
        protected override bool MeasuringConveyor
        {
            get
            {
                return base.MeasuringConveyor;
            }
            set
            {
                // MeasuringConveyor and FeedingConveyor only pass through to the base.
                base.MeasuringConveyor = value;
            }
        }
        /// <summary>
        /// 胶料中间桶运输机
        /// </summary>
        protected override bool FeedingConveyor
        {
            get
            {
                return base.FeedingConveyor;
            }
            set
            {
                base.FeedingConveyor = value;
            }
        }
        /// <summary>
        /// Uses only the first record for both the real-time value and the rubber value; an empty
        /// list passes null to both.
        /// </summary>
        private void RubberScale_ScaleWeighingRecordBarcode(ScaleType ScaleType, List<WeighingRecordModel> listWeighingRecordModels)
        {
            AddRubberWeighingRealTimeValue(listWeighingRecordModels.FirstOrDefault());
            AddRubberValue(listWeighingRecordModels.FirstOrDefault());
        }

        /// <summary>
        /// Passes the whole record list on to AddWeighingRecord.
        /// </summary>
        private void RubberScale_WeighingRecord(ScaleType ScaleType, List<WeighingRecordModel> listWeighingRecordModels)
        {
            AddWeighingRecord(listWeighingRecordModels);
        }

        /// <summary>
        /// Routes a finished call by the Loacl flag: local when set, remote otherwise.
        /// </summary>
        private void RubberScale_OnCallComplete(ScaleType ScaleType)
        {
            if (this.MachineParametersNotify.Loacl)
            {
                OnRubberLocalCallComplete();
            }
            else
            {
                OnRubberRemoteCallComplete();
            }
        }

        /// <summary>
        /// 排料队列中无胶料，则继续运行
        /// </summary>
        protected void OnRubberDischargeRun()
        {
            // Feeds the first MiddleDischarge section from the middle bin, but only when a call is
            // queued. Each start calls the scale's MiddleDischargeStart, sets isMiddleDischarge
            // and runs the OnRubberMiddleDischargeStart hook. The queue entry is not removed here;
            // it stays until middle discharge or manual completes.
            try
            {
                if (this.RubberFeedingQueue.Count > 0)
                {
                    if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.sectionFormulaState == SectionFormulaEnum.MiddleDischarge).Count() > 0)
                    {
                        SectionFormulaModel sectionFormulaModel = CurrentRubberWorkOrder.listRubberSectionFormulas.Where(meterState => meterState.sectionFormulaState == SectionFormulaEnum.MiddleDischarge).FirstOrDefault();
                        if (sectionFormulaModel != null)
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("胶料运输机投料开始");
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.PROCESS, RubberScaleParam.ScaleType.ToString());
                            //判断密炼机是否在本地，如果是在本地，则不投料
                            if (SystemSetting.UseAutomaticControl)
                            {
                                if (MixerStateNotify.MixerControlMode)
                                {
                                    RubberScale.MiddleDischargeStart();
                                    RubberMachineParameterNotify.isMiddleDischarge = true;
                                    OnRubberMiddleDischargeStart();
                                }
                                else
                                {
                                    if (MachineParametersNotify.Loacl)
                                    {
                                        RubberScale.MiddleDischargeStart();
                                        RubberMachineParameterNotify.isMiddleDischarge = true;
                                        OnRubberMiddleDischargeStart();
                                    }
                                    else
                                    {
                                        arrLog = new ArrayList();
                                        arrLog.Add("胶料称投料时，密炼机为本控，不让排料");
                                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.PROCESS, RubberScaleParam.ScaleType.ToString());
                                    }
                                }
                            }
                            else
                            {
                                RubberScale.MiddleDischargeStart();
                                RubberMachineParameterNotify.isMiddleDischarge = true;
                                OnRubberMiddleDischargeStart();
                            }
                        }
                    }
                    else
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("胶料运输机上没有可投的料");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.PROCESS, RubberScaleParam.ScaleType.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.EXCEPTION);
            }
        }
        /// <summary>
        /// Empties the scale only when fewer sections than RubberSNum sit in MiddleDischarge and
        /// one is in Discharge. Example: with RubberSNum 1 and one section in MiddleDischarge, 1
        /// &lt; 1 fails, so the load waits until RubberScale_OnMiddleDischargeComplete starts it.
        /// </summary>
        private void RubberScale_OnMeteringComplete(ScaleType ScaleType)
        {
            //预称量完成
            //开始排料间
            //胶料称与中间称有一个完成，都会执行自动排料操作
            try
            {
                // 待投料数少于指定配置时才排料
                if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.sectionFormulaState == SectionFormulaEnum.MiddleDischarge).Count() < SystemSetting.RubberSNum)
                {
                    if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.sectionFormulaState == SectionFormulaEnum.Discharge).Count() > 0)
                    {
                        RubberScale.DischargeStart();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.EXCEPTION);
            }
        }

        /// <summary>
        /// Moves the last Discharge section to MiddleDischarge, tries to feed it, then starts the
        /// next metering. Example: A in Discharge and B in DownloadFormula. A becomes
        /// MiddleDischarge, OnRubberDischargeRun feeds A if a call is queued, and since no
        /// Discharge is left, metering starts for B.
        /// </summary>
        private void RubberScale_OnDischargeComplete(ScaleType ScaleType)
        {
            try
            {
                SectionFormulaModel meterModel = CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.sectionFormulaState == SectionFormulaEnum.Discharge).LastOrDefault();
                if (meterModel != null)
                {
                    meterModel.sectionFormulaState = SectionFormulaEnum.MiddleDischarge;
                    arrLog = new ArrayList();
                    arrLog.Add("胶料秤排料完成");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.PROCESS, RubberScaleParam.ScaleType.ToString());
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("无胶料可排");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.PROCESS, RubberScaleParam.ScaleType.ToString());
                }

                // Runs even when nothing was moved; it does nothing unless a call is queued and a
                // MiddleDischarge section exists.
                OnRubberDischargeRun();

                if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(wm => wm.sectionFormulaState == SectionFormulaEnum.DownloadFormula).Count() > 0)
                {
                    if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.sectionFormulaState == SectionFormulaEnum.Discharge).Count() == 0)
                    {
                        RubberScale.MeasurementStart();
                    }
                }
                else
                {
                    // With no section waiting for download and the rubber order short of its
                    // finish batch, the formula is reloaded with batch and step 0 and the metering
                    // guard is checked again.
                    if (CurrentRubberWorkOrder.CurrentBatch < CurrentRubberWorkOrder.FinishBatch)
                    {
                        if (listWorkOrders.Count > 0) { OnUpdateRubberFormula(listWorkOrders[0].LineNo, 0, 0); }
                        if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(wm => wm.sectionFormulaState == SectionFormulaEnum.DownloadFormula).Count() > 0)
                        {
                            if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.sectionFormulaState == SectionFormulaEnum.Discharge).Count() == 0)
                            {
                                RubberScale.MeasurementStart();
                            }
                        }
                    }
                    else
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.EXCEPTION);
            }
        }

        /// <summary>
        /// 胶料混料机中间桶排料保持
        /// </summary>
        /// <param name="ScaleType"></param>
        /// <returns></returns>
        private void RubberScale_OnMiddleDischargeComplete(ScaleType ScaleType)
        {
            try
            {
                // Clearing the queue means the next feed needs a fresh call completion.
                this.RubberFeedingQueue.Clear();//清空排料队列中胶料
                // Clears isMiddleDischarge, which OnRubberDischargeRun set when the feed started.
                RubberMachineParameterNotify.isMiddleDischarge = false;
                SectionFormulaModel meterMiddle = CurrentRubberWorkOrder.listRubberSectionFormulas.Where(meterState => meterState.sectionFormulaState == SectionFormulaEnum.MiddleDischarge).FirstOrDefault();
                if (meterMiddle != null)
                {
                    // Removes index 0 rather than meterMiddle itself, so this assumes the first
                    // section in the list is the one in MiddleDischarge; if an earlier section
                    // sits in another state, the wrong section is dropped.
                    CurrentRubberWorkOrder.listRubberSectionFormulas.RemoveAt(0);
                    // The process hook is chosen by Loacl only after a section was removed.
                    if (MachineParametersNotify.Loacl)
                    {
                        OnRubberLocalMiddleDischargeComplete();
                    }
                    else
                    {
                        OnRubberRemoteMiddleDischargeComplete();
                    }
                }

                //判断是否还有物料需要投料
                if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.sectionFormulaState == SectionFormulaEnum.Discharge).Count() > 0)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("中间桶排料完成，计量磅需要排料，执行排料动作");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.PROCESS, RubberScaleParam.ScaleType.ToString());
                    // Starts the load that RubberScale_OnMeteringComplete held back because of the
                    // RubberSNum limit.
                    RubberScale.DischargeStart();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.EXCEPTION);
            }
        }

        /// <summary>
        /// Routes a switch to manual by Loacl, then Remote; if neither is set, no hook runs but the
        /// reset and clears below still do.
        /// </summary>
        private void RubberScale_OnManualComplete(ScaleType ScaleType)
        {
            try
            {
                if (MachineParametersNotify.Loacl)
                {
                    OnRubberLocalManualComplete();
                }
                else if (MachineParametersNotify.Remote)
                {
                    OnRubberRemoteManualComplete();
                }
                // Resets the scale's PC control, drops any queued call and empties the material
                // list on the UI thread.
                this.RubberScale.PCControlReset();
                this.RubberFeedingQueue.Clear();//清空排料队列中胶料

                this.Dispatcher.Invoke(new Action(() =>
                {
                    ListRubberMaterialNotifys.Clear();
                }));
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.EXCEPTION);
            }
        }

        /// <summary>
        /// Finds the first DischargingRubber step still in Default state and discards every rubber
        /// section. While the process order has batches left, it loads the next batch at that step,
        /// or step 0 if none exists. Example: CurrentBatch 2, FinishBatch 5, StepNo 4 calls
        /// OnUpdateRubberFormula(line, 3, 4), then checks the metering guard.
        /// </summary>
        private void RubberScale_OnAutoComplete(ScaleType ScaleType)
        {
            try
            {
                if (CurrentProcessWorkOrder.listProcessConfigModels.Count > 0)
                {
                    var prvModel = (from pcm in CurrentProcessWorkOrder.listProcessConfigModels
                                    where pcm.ProcessType == ProcessTypeEnum.DischargingRubber && pcm.ProcessStepState == ProcessStepStateEnum.Default
                                    select pcm).FirstOrDefault();
                    CurrentRubberWorkOrder.listRubberSectionFormulas.Clear();
                    if (CurrentProcessWorkOrder.CurrentBatch < CurrentProcessWorkOrder.FinishBatch)
                    {
                        if (listWorkOrders.Count > 0) { OnUpdateRubberFormula(listWorkOrders[0].LineNo, CurrentProcessWorkOrder.CurrentBatch + 1, prvModel == null ? 0 : prvModel.StepNo); }
                        if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(wm => wm.sectionFormulaState == SectionFormulaEnum.DownloadFormula).Count() > 0)
                        {
                            if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.sectionFormulaState == SectionFormulaEnum.Discharge).Count() == 0)
                            {
                                RubberScale.MeasurementStart();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.EXCEPTION);
            }
        }

        /// <summary>
        /// Virtual hook: logs the local case and advances the process only when the current step is
        /// DischargingRubber.
        /// </summary>
        protected virtual void OnRubberLocalMiddleDischargeComplete()
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("中间桶排料完成，主磅当前为本地端叫料");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.PROCESS, RubberScaleParam.ScaleType.ToString());

                if (MixerRealTimeValueNotify.CurrentProcessConfig.ProcessType == ProcessTypeEnum.DischargingRubber)
                {
                    OnUpdateProcessStateAndNextProcess();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.EXCEPTION);
            }
        }

        /// <summary>
        /// Virtual hook: logs the remote case and advances the process only when the current step
        /// is DischargingRubber.
        /// </summary>
        protected virtual void OnRubberRemoteMiddleDischargeComplete()
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("中间桶排料完成，主磅当前为远端叫料");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.PROCESS, RubberScaleParam.ScaleType.ToString());

                if (MixerRealTimeValueNotify.CurrentProcessConfig.ProcessType == ProcessTypeEnum.DischargingRubber)
                {
                    OnUpdateProcessStateAndNextProcess();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.EXCEPTION);
            }
        }

        /// <summary>
        /// A local call counts only during a DischargingRubber step with a section in
        /// MiddleDischarge. It queues "Rubber" once and feeds. If "Rubber" is already queued,
        /// nothing runs.
        /// </summary>
        protected virtual void OnRubberLocalCallComplete()
        {
            try
            {
                if (!(MixerRealTimeValueNotify.CurrentProcessConfig.ProcessType == ProcessTypeEnum.DischargingRubber)) return;
                if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.sectionFormulaState == SectionFormulaEnum.MiddleDischarge).Count() > 0)
                {
                    SectionFormulaModel sectionFormulaModel = CurrentRubberWorkOrder.listRubberSectionFormulas.Where(meterState => meterState.sectionFormulaState == SectionFormulaEnum.MiddleDischarge).FirstOrDefault();
                    if (sectionFormulaModel != null)
                    {
                        if (!(RubberFeedingQueue.Select(ln => ln.LineNo).Contains("Rubber")))
                        {
                            RubberFeedingQueue.Add(new CallSelectModel { LineNo = "Rubber" });
                            OnRubberDischargeRun();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.EXCEPTION);
            }
        }

        /// <summary>
        /// A remote call always queues "Rubber" once, even outside a DischargingRubber step, so a
        /// later OnRubberDischargeRun can use it.
        /// </summary>
        protected virtual void OnRubberRemoteCallComplete()
        {
            try
            {
                if (!(RubberFeedingQueue.Select(ln => ln.LineNo).Contains("Rubber")))
                {
                    RubberFeedingQueue.Add(new CallSelectModel { LineNo = "Rubber" });
                }

                if (MixerRealTimeValueNotify.CurrentProcessConfig.ProcessType == ProcessTypeEnum.DischargingRubber)
                {
                    if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.sectionFormulaState == SectionFormulaEnum.MiddleDischarge).Count() > 0)
                    {
                        SectionFormulaModel sectionFormulaModel = CurrentRubberWorkOrder.listRubberSectionFormulas.Where(meterState => meterState.sectionFormulaState == SectionFormulaEnum.MiddleDischarge).FirstOrDefault();
                        if (sectionFormulaModel != null)
                        {
                            #region 添加日志记录
                            arrLog = new ArrayList();
                            arrLog.Add(string.Format("胶料当前批次:{0},工艺当前批次：{1}", sectionFormulaModel.CurrentBatch, CurrentProcessWorkOrder.CurrentBatch));
                            arrLog.Add(string.Format("胶料当前段:{0},工艺当前段：{1}", sectionFormulaModel.Section, MixerRealTimeValueNotify.CurrentProcessConfig.StepNo));
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.PROCESS, "process");

                            arrLog = new ArrayList();
                            arrLog.Add("主磅当前为远端叫料");
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.PROCESS, RubberScaleParam.ScaleType.ToString());
                            #endregion

                            // Feeds only when the section's batch and section number match the
                            // process's batch and step. Example: section batch 3, section 2, and
                            // process batch 3, step 2 feeds; step 1 only logs.
                            if (CurrentProcessWorkOrder.CurrentBatch == sectionFormulaModel.CurrentBatch && MixerRealTimeValueNotify.CurrentProcessConfig.StepNo == sectionFormulaModel.Section)
                            {
                                OnRubberDischargeRun();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.EXCEPTION);
            }
        }

        /// <summary>
        /// 胶料投料开始
        /// </summary>
        protected virtual void OnRubberMiddleDischargeStart()
        {
        }

        /// <summary>
        /// Virtual hook: logs the local manual switch and advances the process if the current step
        /// is DischargingRubber.
        /// </summary>
        protected virtual void OnRubberLocalManualComplete()
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("胶料秤切手动，胶料秤为本地下料");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.PROCESS, RubberScaleParam.ScaleType.ToString());

                if (MixerRealTimeValueNotify.CurrentProcessConfig.ProcessType == ProcessTypeEnum.DischargingRubber)
                {
                    OnUpdateProcessStateAndNextProcess();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.EXCEPTION);
            }
        }

        /// <summary>
        /// Virtual hook: logs the remote manual switch and advances the process if the current step
        /// is DischargingRubber.
        /// </summary>
        protected virtual void OnRubberRemoteManualComplete()
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("胶料秤切手动，胶料秤为远端下料");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.PROCESS, RubberScaleParam.ScaleType.ToString());

                if (MixerRealTimeValueNotify.CurrentProcessConfig.ProcessType == ProcessTypeEnum.DischargingRubber)
                {
                    OnUpdateProcessStateAndNextProcess();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.EXCEPTION);
            }
        }

        /// <summary>
        /// Passes a manually entered barcode to the scale's barcode handler with a null sender; it
        /// is ignored while no scale exists.
        /// </summary>
        public override void ManualBarcode_DataReceived(string data)
        {
            try
            {
                if (this.RubberScale != null)
                {
                    this.RubberScale.netBarcode_DataReceived(null, data);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.EXCEPTION);
            }
        }
        #endregion
    }
}
