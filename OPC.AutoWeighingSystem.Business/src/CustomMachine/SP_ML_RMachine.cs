/*
 * Runs a mixing machine with a rubber scale on top of SP_MSL_Machine. The constructor names the
 * PLC tag groups in a ScaleGroupParamModel, builds a RubberScalesEx from base-class state, and
 * subscribes to its completion events. The handlers then drive each section in
 * CurrentRubberWorkOrder.listRubberSectionFormulas through its states. A metering complete starts
 * a discharge. A discharge complete moves one Discharge section to MiddleDischarge and tries a
 * middle discharge. A middle discharge complete removes that section and moves the mixer process
 * to its next step. RubberFeedingQueue holds a single "Rubber" entry that acts as the call request
 * a middle discharge needs, and the handshake property overrides copy their values into the scale.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;

using OPC.AutoWeighingSystem.Business.Common.SystemManage;
using OPC.AutoWeighingSystem.Business.CustomScale;
using OPC.AutoWeighingSystem.Business.CustomModel;
using OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass;

using AutoScale.Model.AWS;
using AutoScale.Model;
using Common;
using static OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum;
using WorkOrderModel = global::AutoScale.Model.WorkOrderModel;

namespace OPC.AutoWeighingSystem.Business.CustomMachine
{
    /// <summary>
    /// 胶料机台
    /// </summary>
    /// <remarks>File Name:SP_ML_RMachine.cs</remarks>
    /// <remarks>Creation:2012/8/16</remarks>
    public class SP_ML_RMachine : SP_MSL_Machine
    {
        /// <summary>
        /// 胶料秤参数
        /// </summary>
        protected ScaleGroupParamModel RubberScaleParam;

        /// <summary>
        /// 胶料秤
        /// </summary>
        protected RubberScalesEx RubberScale;

        /// <summary>
        /// 静态构造函数
        /// </summary>
        static SP_ML_RMachine()
        {
            // The default style key is set to CustomTemplateEx, so WPF applies the template keyed
            // by that type to every SP_ML_RMachine, not one keyed by this class.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SP_ML_RMachine), new FrameworkPropertyMetadata(typeof(CustomTemplateEx)));
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="systemSetting">系统配置</param>
        public SP_ML_RMachine(SystemSetting systemSetting)
            : base(systemSetting)
        {
            // Each name picks the PLC tag group the scale uses for one step of metering,
            // discharge, upload, barcode, call or reset. Fields set to an empty string have no
            // group configured here.
            RubberScaleParam = new ScaleGroupParamModel()
            {
                ConduitWeighingGroupName = "",
                DischargeFlagGroupName = "",
                DischargeStartGroupName = "RubberDischargeStart",
                FormulaGroupName = "RubberFormula",
                FormulaHandShakeGroupName = "",
                MeasurementFlagGroupName = "",
                MeasurementStartGroupName = "RubberMeteringStart",
                MiddleDischargeStartGroupName = "RubberMiddleDischargeStart",
                ScaleType = SystemEnum.ScaleType.RubberScale,
                WeighingGroupName = "RubberWeighing",
                WeighingHandShakeGroupName = "RubberDataUpload",
                ScanBarcodeFlagGroupName = "ScanBarcodeFlag",
                ScanBarcodeStartGroupName = "RubberScanBarcodeStart",
                CallFlagGroupName = "RubberCallRecive",
                ControlResetGroupName = "PCRubberControlReset",
                RestartGroupName = "RubberRestart"
            };

            // The scale is built from base-class members (IOPCServer, IDeviceChannel,
            // CurrentRubberWorkOrder, ListRubberMaterialNotifys, RubberMachineParameterNotify), so
            // the base constructor must have set them up first. Until this line runs, RubberScale
            // is null, which is why the handshake setters below check it.
            RubberScale = new RubberScalesEx(RubberScaleParam, IOPCServer, IDeviceChannel,systemSetting, 
                CurrentRubberWorkOrder,ListRubberMaterialNotifys, RubberMachineParameterNotify);
            // The event subscriptions join scale milestones to the state machine in this class.
            // Handlers that touch ListRubberMaterialNotifys go through Dispatcher.Invoke because
            // they may be raised off the control's dispatcher thread.
            RubberScale.OnCallComplete += new RubberScalesEx.ScaleEventArgs(RubberScale_OnCallComplete);
            RubberScale.OnAutoComplete += new RubberScalesEx.ScaleEventArgs(RubberScale_OnAutoComplete);
            RubberScale.OnManualComplete += new RubberScalesEx.ScaleEventArgs(RubberScale_OnManualComplete);
            RubberScale.OnMeteringComplete += new RubberScalesEx.ScaleEventArgs(RubberScale_OnMeteringComplete);
            RubberScale.OnDischargeComplete += new RubberScalesEx.ScaleEventArgs(RubberScale_OnDischargeComplete);
            RubberScale.OnMiddleDischargeComplete += new RubberScalesEx.ScaleEventArgs(RubberScale_OnMiddleDischargeComplete);
            RubberScale.WeighingRecord += new RubberScalesEx.WeighingRecordEventArgs(RubberScale_WeighingRecord);
            RubberScale.ScaleWeighingRecordBarcode += new RubberScalesEx.WeighingRecordEventArgs(RubberScale_ScaleWeighingRecordBarcode);
        }

        #region 投料运行
        /// <summary>
        /// Starts production for the first queued work order. Batch metering and rubber metering
        /// are each tried, and the process is marked running if either one starts. If both are
        /// idle, or no work order is queued, the PLC handshake is reset with PCControlReset(false).
        /// </summary>
        protected override void OnPLCRunning()
        {
            try
            {
                if (listWorkOrders.Count > 0)
                {
                    bool isRun = false;
                    //更新未称量物料公式至DB
                    bool isBatRun = OnUpdateCurrentBatchFormula(listWorkOrders[0].LineNo);
                    if(isBatRun)
                    {
                        isRun = true;
                        BatchStartMetering();                       
                    }
                    if (SystemSetting.RubberScaleExist)//是否存在胶料秤
                    {
                        #region 胶料秤
                        if (listWorkOrders.Count > 0)
                        {
                            #region 更新当前胶料以免出错
                            // The current rubber order is disposed before OnUpdateRubberFormula is
                            // called with batch 0 and step 0. The state checks below then see the
                            // section list as it is after that update.
                            CurrentRubberWorkOrder.Dispose();
                            //更新未称量物料公式至DB
                            OnUpdateRubberFormula(listWorkOrders[0].LineNo, 0, 0);
                            #endregion
                        }
                        //中桶是否有胶料
                        if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.sectionFormulaState == SectionFormulaEnum.DownloadFormula).Count() > 0)
                        {
                            //主磅是没料了
                            if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.sectionFormulaState == SectionFormulaEnum.Discharge).Count() == 0)
                            {
                                //胶料秤没料就称量
                                isRun = true;
                                RubberScale.MeasurementStart();
                            }
                        }
                        #endregion
                    }            
                    
                    
                    // The order of steps matters: process detail, then MState RUNNING, then the
                    // order state Execute, and only then the mixer process and LED start. A
                    // failure in this block is logged as SYSTEM_ERROR and does not reach the outer
                    // catch.
                    if (isRun)
                    {
                        try
                        {
                            OnUpdateCurrentProcessDetail(listWorkOrders[0].LineNo);
                            MState = SystemEnum.RunningState.RUNNING;
                            OnUpdateWorkOrderState(new WorkOrderModel()
                            {
                                OrderState = (int)WorkOrderState.Execute,
                                WorkOrderNo = listWorkOrders[0].WorkOrderNo
                            });
                            OnMixerProcessRun();
                            OnLed_ProStart();
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.SYSTEM_ERROR);
                        }
                    }
                    else
                    {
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
                Log.GetIns().WriteErrorLog(ex, Log.LogType.USER_ERROR);
            }
        }
        #endregion

        /// <summary>
        /// 生产按钮
        /// </summary>
        /// <param name="isReset">系统复位</param>
        protected override void OnSystemReset(bool isReset)
        {
            // The base reset runs first. The rubber order, the rubber parameter notify and the
            // material list are then cleared, so the next OnPLCRunning starts from an empty rubber
            // state.
            try
            {
                base.OnSystemReset(isReset);
                //更新未称量物料至DB
                CurrentRubberWorkOrder.Dispose();
                RubberMachineParameterNotify.Dispose();

                // The material list is cleared through the dispatcher so the change happens on the
                // control's thread.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    ListRubberMaterialNotifys.Clear();
                }));
                
                
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.USER_ERROR);
            }
        }

        protected override void OnDischargingRubberProcessRunComplete()
        {
            base.OnDischargingRubberProcessRunComplete();
        }

        /// <summary>
        /// After the base completion, MeteringCompleteDischargeJudge runs only while the current
        /// process step is Discharging_Main or Discharging_Float. In any other step it only writes
        /// a debug log.
        /// </summary>
        protected override void OnDischargingMainProcessRunComplete()
        {
            try
            {
                base.OnDischargingMainProcessRunComplete();
                if (MixerRealTimeValueNotify.CurrentProcessConfig.ProcessType == ProcessTypeEnum.Discharging_Main || MixerRealTimeValueNotify.CurrentProcessConfig.ProcessType == ProcessTypeEnum.Discharging_Float)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("排料完成执行排料判断,在主磅投料工艺中");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.DEBUG);

                    #region 排料判断: 是否需要继续排料
                    //排料判断: 是否需要继续排料
                    MeteringCompleteDischargeJudge();
                    #endregion
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("不在主磅工艺下料中，不执行下料判断");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.DEBUG);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.USER_ERROR);
            }
        }

        /// <summary>
        /// 工艺批次结束
        /// </summary>
        protected override void OnProcessBatchEnd()
        {
            // Decides whether this batch ends the order or a new batch starts. It reads three
            // different orders: CurrentRubberWorkOrder, CurrentWorkOrder and
            // CurrentProcessWorkOrder.
            try
            {
                bool TRUE_ORDER = false;
                bool TRUE_RUBBER = false;

                #region 工单批次大于工单完成批次 判断生胶工单批次数 
                //工单批次大于工单完成批次
                if (!(CurrentRubberWorkOrder.FinishBatch > CurrentRubberWorkOrder.CurrentBatch))
                {
                    if (CurrentRubberWorkOrder.listRubberSectionFormulas.Count == 0)
                    {
                        TRUE_RUBBER = true;//生胶工单批次数
                    }
                }
                #endregion

                #region 工单批次大于工单完成批次 判断工单批次数
                // TRUE_ORDER uses the same test on CurrentWorkOrder. FinishBatch 5 with
                // CurrentBatch 3 leaves it false, and FinishBatch 5 with CurrentBatch 5 sets it
                // true.
                if (!(CurrentWorkOrder.FinishBatch > CurrentWorkOrder.CurrentBatch))
                {
                    TRUE_ORDER = true;
                }
                #endregion

                #region 写记录
                // The completion record and the FinishBatchNum update are written for every batch
                // end, whatever the flags say. Their own try keeps a database failure from
                // skipping the decision below.
                try
                {
                    //写工单完成记录
                    WorkOrderCompletionModel WCm = new WorkOrderCompletionModel();
                    WCm.WorkOrderNo = CurrentProcessWorkOrder.WorkOrderNo;
                    WCm.Batch = CurrentProcessWorkOrder.CurrentBatch;
                    AddWorkOrderCompletion(WCm);
                    
                    //更新本批次工单批次
                    b_WorkOrder.UpdateWorkOrderFinishBatch(
                        new WorkOrderModel() { FinishBatchNum = CurrentProcessWorkOrder.CurrentBatch, WorkOrderNo = CurrentProcessWorkOrder.WorkOrderNo });
                }
                catch (Exception ex)
                {
                    Log.GetIns().WriteErrorLog(ex, Log.LogType.SYSTEM_ERROR);
                }
                #endregion

                #region 生产完成
                if (TRUE_RUBBER && TRUE_ORDER)
                {
                    #region 工单状态写DB
                    try
                    {
                        // Completed is written when FinishBatch >= Batch or isComplete is set, and
                        // PartFeeding otherwise. For example, Batch 10 with FinishBatch 6 and
                        // isComplete false gives PartFeeding, while FinishBatch 10 gives
                        // Completed.
                        OnUpdateWorkOrderState(new WorkOrderModel()
                        {
                            OrderState = CurrentProcessWorkOrder.FinishBatch >= CurrentProcessWorkOrder.Batch ? (int)WorkOrderState.Completed : CurrentProcessWorkOrder.isComplete ? (int)WorkOrderState.Completed : (int)WorkOrderState.PartFeeding,
                            WorkOrderNo = CurrentProcessWorkOrder.WorkOrderNo
                        });
                    }
                    catch (Exception ex)
                    {
                        Log.GetIns().WriteErrorLog(ex, Log.LogType.SYSTEM_ERROR);
                    }
                    #endregion

                    #region 下PC Ready off
                    arrLog = new ArrayList();
                    arrLog.Add("PC Ready 讯号 OFF 启动");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.DEBUG);
                    // Once both the order and the rubber are finished, PCControlReset(false) turns
                    // off the PC Ready signal.
                    PCControlReset(false);                    
                    #endregion
                #endregion
                }
                else
                {
                    // The batch number is raised before OnUpdateCurrentProcessState and
                    // OnMixerProcessRun, so the restarted process runs under the new batch.
                    CurrentProcessWorkOrder.CurrentBatch++;
                    OnUpdateCurrentProcessState();
                    OnMixerProcessRun();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.USER_ERROR);
            }
        }
        #region Properties
        /// <summary>
        /// 自动
        /// </summary>
        protected override bool Rubber_AUTO { get => base.Rubber_AUTO; 
            set => base.Rubber_AUTO = value; }
        /// <summary>
        /// 手动 
        /// </summary>
        protected override bool Rubber_MANUAL { get => base.Rubber_MANUAL; 
            set => base.Rubber_MANUAL = value; }


        /// <summary>
        /// Each write is copied into the scale's call handshake Start flag, so the scale sees the
        /// same PLC state. The null check covers writes that arrive before the constructor has
        /// assigned RubberScale.
        /// </summary>
        protected override bool RubberCallStart { get => base.RubberCallStart;
            set { base.RubberCallStart = value; 
                if (RubberScale != null) { 
                    RubberScale.IPLCRepuestHandshakeCall.Start = value; 
                } 
            }
        }

        protected override bool RubberCallRequest
        {
            get => base.RubberCallRequest;
            set
            {
                // Copies the call request into the scale's call handshake Request flag, with the
                // same null guard.
                base.RubberCallRequest = value; if (RubberScale != null)
                {
                    RubberScale.IPLCRepuestHandshakeCall.Request = value;
                }
            }
        }

        protected override bool RubberUploadStart
        {
            get => base.RubberUploadStart;
            set
            {
                // Copies the upload start into the scale's data-upload handshake.
                base.RubberUploadStart = value;
                if (RubberScale != null)
                {
                    RubberScale.IPLCRepuestHandshakeDataUpload.Start = value;
                }
            }
        }

        protected override bool RubberUploadRequest
        {
            get => base.RubberUploadRequest;
            set
            {
                // Copies the upload request into the scale's data-upload handshake.
                base.RubberUploadRequest = value;
                if (RubberScale != null)
                {
                    RubberScale.IPLCRepuestHandshakeDataUpload.Request = value;
                }
            }
        }

        protected override bool RubberLaser
        {
            get => base.RubberLaser;
            set
            {
                // The laser state is also pushed to RubberMachineParameterNotify. Unlike the
                // handshake setters, this one has no null guard.
                base.RubberLaser = value;
                RubberMachineParameterNotify.RubberLaser = value;
            }
        }

        protected override bool RubberDeliverLaser
        {
            get => base.RubberDeliverLaser;
            set
            {
                // Sets DeliverRubberLaser on the parameter notify alongside the base value.
                base.RubberDeliverLaser = value;
                RubberMachineParameterNotify.DeliverRubberLaser = value;
            }
        }

        protected override bool MeasuringConveyor
        {
            get => base.MeasuringConveyor;
            set => base.MeasuringConveyor = value;
        }

        protected override bool FeedingConveyor
        {
            get => base.FeedingConveyor;
            set => base.FeedingConveyor = value;
        }
        #endregion

        #region Method

        #region project-Rubber Method

        /// <summary>
        /// Only the first record in the list is used for the real-time value and the rubber value.
        /// An empty list passes the default value of WeighingRecordModel to both calls.
        /// </summary>
        private void RubberScale_ScaleWeighingRecordBarcode(SystemEnum.ScaleType ScaleType, List<WeighingRecordModel> listWeighingRecordModels)
        {
            AddRubberWeighingRealTimeValue(listWeighingRecordModels.FirstOrDefault());
            AddRubberValue(listWeighingRecordModels.FirstOrDefault());
        }

        private void RubberScale_WeighingRecord(SystemEnum.ScaleType ScaleType, List<WeighingRecordModel> listWeighingRecordModels)
        {
            // Unlike the barcode event, the whole record list is passed on.
            AddWeighingRecord(listWeighingRecordModels);
        }

        private void RubberScale_OnCallComplete(SystemEnum.ScaleType ScaleType)
        {
            #region 本地称量 胶料请求请求下发，本地叫料完成，启动胶料秤投料
            // The Loacl flag chooses the local path. Every other case goes to the remote handler,
            // unlike the manual-complete handler, which also checks Remote.
            if (MachineParametersNotify.Loacl)
            {
                OnRubberLocalCallComplete();
            }
            #endregion
            #region 远端称量 胶料请求请求下发，远端叫料完成，启动胶料秤投料
            else
            {
                OnRubberRemoteCallComplete();
            }
            #endregion
        }

        /// <summary>
        /// Starts a middle discharge only when a call request is queued and a section is in
        /// MiddleDischarge. With an empty queue it does nothing silently. The queue is not cleared
        /// here; RubberScale_OnMiddleDischargeComplete clears it.
        /// </summary>
        protected void OnRubberDischargeRun()
        {
            try
            {
                if (RubberFeedingQueue.Count > 0)
                {
                    //中间桶需要下料
                    if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.sectionFormulaState == SectionFormulaEnum.MiddleDischarge).Count() > 0)
                    {
                        SectionFormulaModel sectionFormulaModel = CurrentRubberWorkOrder.listRubberSectionFormulas.Where(meterState => meterState.sectionFormulaState == SectionFormulaEnum.MiddleDischarge).FirstOrDefault();
                        if (sectionFormulaModel != null)
                        {
                            #region 投料
                            arrLog = new ArrayList();
                            arrLog.Add("胶料运输机投料开始");
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.DEBUG, RubberScaleParam.ScaleType.ToString());
                            // The scale command comes first. The isMiddleDischarge flag and the
                            // OnRubberMiddleDischargeStart hook then record that a middle
                            // discharge is in progress.
                            RubberScale.MiddleDischargeStart();
                            RubberMachineParameterNotify.isMiddleDischarge = true;
                            OnRubberMiddleDischargeStart();
                            #endregion
                        }
                    }
                    else
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("胶料运输机上没有可投的料");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.DEBUG, RubberScaleParam.ScaleType.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.USER_ERROR);
            }
        }

        /// <summary>
        /// Discharge is held back while the number of sections waiting in MiddleDischarge has
        /// reached SystemSetting.RubberSNum. With RubberSNum 2, one waiting section and one
        /// Discharge section, discharge starts. With two waiting, it is left for
        /// RubberScale_OnMiddleDischargeComplete.
        /// </summary>
        private void RubberScale_OnMeteringComplete(SystemEnum.ScaleType ScaleType)
        {
            try
            {
                if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.sectionFormulaState == SectionFormulaEnum.MiddleDischarge).Count() < SystemSetting.RubberSNum)
                {
                    //投料
                    if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.sectionFormulaState == SectionFormulaEnum.Discharge).Count() > 0)
                    {
                        //FIFO
                        RubberScale.DischargeStart();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.USER_ERROR);
            }
        }

        private void RubberScale_OnDischargeComplete(SystemEnum.ScaleType ScaleType)
        {

            try
            {
                #region 下料完成  一旦排完料，有需要排料的段落，直接排，不用等自动按钮

                //主磅下料判断 是否还有段
                //先进先出，所以取最后一个已计量完的段，排完料
                var meterRubber = CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.sectionFormulaState == SectionFormulaEnum.Discharge).LastOrDefault();
                if (meterRubber != null)
                {
                    //标识此段排料完成
                    meterRubber.sectionFormulaState = SectionFormulaEnum.MiddleDischarge;
                    arrLog = new ArrayList();
                    arrLog.Add("胶料秤排料完成");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.DEBUG, RubberScaleParam.ScaleType.ToString());
                }
                else
                {
                    //到了这步已经不存在排料
                    arrLog = new ArrayList();
                    arrLog.Add("无胶料可排");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.DEBUG, RubberScaleParam.ScaleType.ToString());
                }

                //重新投料
                OnRubberDischargeRun();

                //主磅下料判断//直接下料 // 一旦排完料，有需要排料的段落，直接排，不用等自动按钮
                if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(wm => wm.sectionFormulaState == SectionFormulaEnum.DownloadFormula).Count() > 0)
                {
                    //是否有下料动作
                    if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.sectionFormulaState == SectionFormulaEnum.Discharge).Count() == 0)
                    {
                        RubberScale.MeasurementStart();
                    }
                }
                else
                {
                    #region 下料完成  工单操作 并更新公式至DB     
                    //当前剩余批次
                    if (CurrentRubberWorkOrder.CurrentBatch < CurrentRubberWorkOrder.FinishBatch)
                    {
                        if (listWorkOrders.Count > 0)
                        {
                            #region 更新公式到DB
                            //更新未称量物料公式至DB
                            OnUpdateRubberFormula(listWorkOrders[0].LineNo, 0, 0);
                            #endregion
                        }

                        //新批次进行批中下料 下个公式中段需要外部下料，外部下料完成后，主磅仍处于投料状态，但需要请求下一批料
                        //判断排下一批物料的时机
                        if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(
                            wm => wm.sectionFormulaState == SectionFormulaEnum.DownloadFormula).Count() > 0)

                        {
                            if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.sectionFormulaState == SectionFormulaEnum.Discharge).Count() == 0)
                            {
                                RubberScale.MeasurementStart();
                            }
                        }
                    }
                    #endregion
                }
                #endregion
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.USER_ERROR);
            }
        }

        private void RubberScale_OnMiddleDischargeComplete(SystemEnum.ScaleType ScaleType)
        {
            try
            {
                #region 中间桶下料完成，按照主磅工艺下料
                // The queue and the in-progress flag are cleared first, so the next call event can
                // queue a new request.
                RubberFeedingQueue.Clear();
                RubberMachineParameterNotify.isMiddleDischarge = false;

                //移除中间下段
                SectionFormulaModel meterMiddle = CurrentRubberWorkOrder.listRubberSectionFormulas.Where(
                    meterState => meterState.sectionFormulaState == SectionFormulaEnum.MiddleDischarge).FirstOrDefault();
                if (meterMiddle != null)
                {
                    // The list head is removed rather than meterMiddle itself. This holds only
                    // while the MiddleDischarge section sits at index 0.
                    CurrentRubberWorkOrder.listRubberSectionFormulas.RemoveAt(0);

                    // The local or remote hook moves the mixer process to its next step once the
                    // section has left the middle bucket.
                    if (MachineParametersNotify.Loacl)
                    {
                        OnRubberLocalMiddleDischargeComplete();
                    }
                    else
                    {
                        OnRubberRemoteMiddleDischargeComplete();
                    }

                }

                //还有段需要主磅下料
                //排料
                if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.sectionFormulaState == SectionFormulaEnum.Discharge).Count() > 0)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("中间桶排料完成，计量磅需要排料，执行排料动作");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.DEBUG, RubberScaleParam.ScaleType.ToString());
                    RubberScale.DischargeStart();
                }
                #endregion
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.USER_ERROR);
            }
        }

        private void RubberScale_OnManualComplete(SystemEnum.ScaleType ScaleType)
        {
            try
            {

                // The local and remote hooks are tried in turn, and if neither flag is set no hook
                // runs. The scale reset, queue clear and material-list clear below run in every
                // case.
                if (MachineParametersNotify.Loacl)
                {
                    OnRubberLocalManualComplete();

                }
                else if (MachineParametersNotify.Remote)
                {
                    OnRubberRemoteManualComplete();
                }

                RubberScale.PCControlReset();
                RubberFeedingQueue.Clear();

                this.Dispatcher.Invoke(new Action(() =>
                {
                    ListRubberMaterialNotifys.Clear();
                }));
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.USER_ERROR);
            }
        }

        private void RubberScale_OnAutoComplete(SystemEnum.ScaleType ScaleType)
        {
            try
            {
                // Runs only when the process order has steps. It finds the first DischargingRubber
                // step still in Default state, whose StepNo is used for the formula reload.
                if (CurrentProcessWorkOrder.listProcessConfigModels.Count > 0)
                {
                    ProcessConfigModel processConfigModel = CurrentProcessWorkOrder.listProcessConfigModels.Where(
                        pcm => pcm.ProcessType == ProcessTypeEnum.DischargingRubber
                                && pcm.ProcessStepState == ProcessStepStateEnum.Default).FirstOrDefault();
                    //清空下段公式
                    CurrentRubberWorkOrder.listRubberSectionFormulas.Clear();

                    #region 当前批次数小于完成批次数

                    //当前批次数小于完成批次数
                    if (CurrentProcessWorkOrder.CurrentBatch < CurrentProcessWorkOrder.FinishBatch)
                    {
                        if (listWorkOrders.Count > 0)
                        {
                            #region 更新公式到DB
                            //更新未称量物料公式至DB
                            OnUpdateRubberFormula(listWorkOrders[0].LineNo, CurrentProcessWorkOrder.CurrentBatch + 1, processConfigModel == null ? 0 : processConfigModel.StepNo);
                            #endregion
                        }

                        // Metering restarts on the same condition as in OnPLCRunning: some
                        // DownloadFormula sections and none in Discharge.
                        if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(
                            wm => wm.sectionFormulaState == SectionFormulaEnum.DownloadFormula).Count() > 0)
                        {
                            //是否有下料动作
                            if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.sectionFormulaState == SectionFormulaEnum.Discharge).Count() == 0)
                            {
                                RubberScale.MeasurementStart();
                            }
                        }
                    }



                    #endregion
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.USER_ERROR);
            }
        }

        protected virtual void OnRubberLocalMiddleDischargeComplete()
        {

            try
            {
                #region 中间桶下料完成 中桶磅本地
                arrLog = new ArrayList();
                arrLog.Add("中间桶排料完成，主磅当前为本地端叫料");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.DEBUG, RubberScaleParam.ScaleType.ToString());

                #region 工艺流程到下一步
                // The process advances only when the current step is DischargingRubber. A middle
                // discharge that finishes during another step leaves the process where it is.
                if (MixerRealTimeValueNotify.CurrentProcessConfig.ProcessType == ProcessTypeEnum.DischargingRubber)
                {
                    OnUpdateProcessStateAndNextProcess();
                }
                #endregion
                #endregion
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.USER_ERROR);
            }


        }

        protected virtual void OnRubberRemoteMiddleDischargeComplete()
        {
            try
            {
                #region 中间桶下料完成 中桶磅远端
                arrLog = new ArrayList();
                arrLog.Add("中间桶排料完成，主磅当前为远端叫料");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.DEBUG, RubberScaleParam.ScaleType.ToString());

                #region 工艺流程到下一步
                // Same rule as the local variant. The two are kept separate virtual methods so
                // subclasses can override either one.
                if (MixerRealTimeValueNotify.CurrentProcessConfig.ProcessType == ProcessTypeEnum.DischargingRubber)
                {
                    OnUpdateProcessStateAndNextProcess();
                }
                #endregion
                #endregion
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.USER_ERROR);
            }



        }

        /// <summary>
        /// 本地胶料叫料
        /// </summary>
        protected virtual void OnRubberLocalCallComplete()
        {
            try
            {
                #region 本地叫料
                //PC
                if (MixerRealTimeValueNotify.CurrentProcessConfig.ProcessType == ProcessTypeEnum.DischargingRubber)
                {
                    #region PC 状态机物料下碳黑，批中加料，加料物料
                    if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.sectionFormulaState == SectionFormulaEnum.MiddleDischarge).Count() > 0)
                    {
                        SectionFormulaModel sectionFormulaModel =
                            CurrentRubberWorkOrder.listRubberSectionFormulas.Where(
                            meterState => meterState.sectionFormulaState == SectionFormulaEnum.MiddleDischarge).FirstOrDefault();
                        if (sectionFormulaModel != null)
                        {
                            #region 工艺队列
                            //工艺队列
                            if (!RubberFeedingQueue.Select(ln => ln.LineNo).Contains("Rubber"))
                            {
                                //更新队列请求
                                RubberFeedingQueue.Add(new CallSelectModel() { LineNo = "Rubber" });

                                OnRubberDischargeRun();
                            }
                            #endregion
                        }
                    }
                    #endregion
                }
                #endregion
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.USER_ERROR);
            }

        }

        protected virtual void OnRubberRemoteCallComplete()
        {
            try
            {
                #region 远端叫料
                // A remote call is queued before any step check. A request that does not match now
                // stays queued, and the OnRubberDischargeRun call in
                // RubberScale_OnDischargeComplete can serve it later.
                if (!RubberFeedingQueue.Select(ln => ln.LineNo).Contains("Rubber"))
                {
                    RubberFeedingQueue.Add(new CallSelectModel() { LineNo = "Rubber" });
                }

                //PC
                if (MixerRealTimeValueNotify.CurrentProcessConfig.ProcessType == ProcessTypeEnum.DischargingRubber)
                {
                    #region PC 状态机物料下碳黑，批中加料，加料物料
                    if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.sectionFormulaState == SectionFormulaEnum.MiddleDischarge).Count() > 0)
                    {
                        SectionFormulaModel sectionFormulaModel =
                            CurrentRubberWorkOrder.listRubberSectionFormulas.Where(
                            meterState => meterState.sectionFormulaState == SectionFormulaEnum.MiddleDischarge).FirstOrDefault();
                        if (sectionFormulaModel != null)
                        {
                            #region Log
                            arrLog = new ArrayList();
                            arrLog.Add(string.Format("胶料当前批次:{0},工艺当前批次：{1}", sectionFormulaModel.CurrentBatch, CurrentProcessWorkOrder.CurrentBatch));
                            arrLog.Add(string.Format("胶料当前段:{0},工艺当前段：{1}", sectionFormulaModel.Section, MixerRealTimeValueNotify.CurrentProcessConfig.StepNo));
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.DEBUG, "process");

                            arrLog = new ArrayList();
                            arrLog.Add("主磅当前为远端叫料");
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.DEBUG, RubberScaleParam.ScaleType.ToString());
                            #endregion

                            #region 确认当前工艺是不是中间段
                            // Discharge starts only when the section's batch and section number
                            // equal the process work order's current batch and step number. For
                            // example, section batch 2, section 3 with process batch 2, step 3
                            // discharges, while process step 4 leaves the request queued.
                            if (CurrentProcessWorkOrder.CurrentBatch == sectionFormulaModel.CurrentBatch
                                    && MixerRealTimeValueNotify.CurrentProcessConfig.StepNo == sectionFormulaModel.Section)
                            {
                                OnRubberDischargeRun();
                            }
                            #endregion




                        }
                    }
                    #endregion
                }
                #endregion
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.USER_ERROR);
            }
        }

        /// <summary>
        /// An empty hook called right after a middle discharge starts, for subclasses to override.
        /// </summary>
        protected virtual void OnRubberMiddleDischargeStart() { }

        protected virtual void OnRubberLocalManualComplete()
        {
            try
            {
                #region 本地下料
                arrLog = new ArrayList();
                arrLog.Add("胶料秤切手动，胶料秤为本地下料");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.DEBUG, RubberScaleParam.ScaleType.ToString());

                //PC
                if (MixerRealTimeValueNotify.CurrentProcessConfig.ProcessType == ProcessTypeEnum.DischargingRubber)
                {
                    OnUpdateProcessStateAndNextProcess();
                }
                #endregion
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.USER_ERROR);
            }


        }

        protected virtual void OnRubberRemoteManualComplete()
        {
            try
            {
                #region 远端下料
                arrLog = new ArrayList();
                arrLog.Add("胶料秤切手动，胶料秤为远端下料");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.DEBUG, RubberScaleParam.ScaleType.ToString());

                //PC
                if (MixerRealTimeValueNotify.CurrentProcessConfig.ProcessType == ProcessTypeEnum.DischargingRubber)
                {
                    OnUpdateProcessStateAndNextProcess();
                }
                #endregion
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.USER_ERROR);
            }


        }


        #endregion

        /// <summary>
        /// A barcode typed by hand goes into the scale's network-barcode handler with a null
        /// sender, so it is handled like a scanned one. It is dropped if the scale has not been
        /// created.
        /// </summary>
        public override void ManualBarcode_DataReceived(string data)
        {
            try
            {
                if (RubberScale != null)
                {
                    RubberScale.netBarcode_DataReceived(null, data);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.USER_ERROR);
            }
            
        }
        #endregion
    }
}
