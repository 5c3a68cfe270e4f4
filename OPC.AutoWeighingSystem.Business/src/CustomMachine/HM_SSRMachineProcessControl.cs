/*
 * Drives the high-speed mixer stage of a batching machine as a WPF control built on
 * SP_ML_RMachine. It loads the mixer steps of each queued work order and keeps the current order's
 * high-mixer steps in CurrentProcessWorkOrder. It runs them one at a time by copying the chosen
 * step into MixerRealTimeValueNotify.CurrentProcessConfig and writing it to a HighMixerStationEx.
 * The station's events chain the work: write complete starts the step, start complete asks for
 * completion values, and those values record the step and pick the next step or end
 * initialization. End initialization then closes the batch in MixerProcessEnd. A pause dialog
 * feeds continue, skip and cancel back into the same chain, while a background loop samples
 * temperature and current every ten seconds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Threading;
using System.Windows.Controls;
using System.Data;
using System.Collections;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Collections.Concurrent;
using Common;
using System.Windows.Data;
using NetModule.Operation;
using AutoScale.Model;
using AutoScale.Model.XML;
using AutoScale.Model.AWS;
using OPC.AutoWeighingSystem.Business.Common;
using OPC.AutoWeighingSystem.Business.Common.SystemManage;
using OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass;
using OPC.AutoWeighingSystem.Business.CustomModel;
using OPC.AutoWeighingSystem.Business.CustomScale;
using OPC.AutoWeighingSystem.Business.CustomMachine;
using OPC.AutoWeighingSystem.Business.PropertyUI;
using OPC.AutoWeighingSystem.Business.WinForm;
using DeviceOpcNetEx;

namespace OPC.AutoWeighingSystem.Business.CustomMachine
{
    /// <summary>
    /// 高速称机配料机械
    /// </summary>
    [TemplatePart(Name = "PART_HMButtonProcess", Type = typeof(System.Windows.Controls.Button))] //高混开始按钮
    public partial class HM_SSRMachineProcessControl : SP_ML_RMachine
    {
        #region SP_ML_RMachine（密炼配料机械）

        #region 混料秤控制业务
        /// <summary>
        /// UI culture name captured in the constructor and replaced on each language change;
        /// ShowHighProcess filters word-code texts by this value when it shows the discharge-ready
        /// label.
        /// </summary>
        private string LanguageCode = "zh-CN";//当前语言
        //高、低混机CSC业务类
        protected HighMixerStationEx mixerStation;
        /// <summary>
        /// Low-mixer station. The constructor creates only the high station, so every call made
        /// through this field is behind a null check.
        /// </summary>
        protected HighMixerStationEx mixerLowStation;
        /// <summary>
        /// Pause dialog for the high mixer. Its Continue, Skip and Cancel events go to the
        /// mixerPause_* handlers; it is shown from the pause-complete callback and closed by
        /// OnMixerReset.
        /// </summary>
        protected HighMixerPause mixerPause;
        /// <summary>
        /// Low-mixer pause dialog, used only by the low branch of
        /// mixerStation_MixerProcessPauseComplete, which shows it through its own Dispatcher.
        /// </summary>
        protected HighMixerPause mixerLowPasuse;

        //混料机工艺过程图表曲线显示窗口
        protected HighMixerChart highMixerChart;
        /// <summary>
        /// Chart window for the low mixer, built in the constructor from the low real-time
        /// parameter notifier and the low work order, with the main window as owner.
        /// </summary>
        protected HighMixerChart lowMixerChart;

        /// <summary>
        /// 高（低）混工艺状态
        /// </summary>
        private bool isDischargeReady = false;
        //是否是排料工艺
        private bool isHighDischarge = false;

        //日志名称
        protected string HighProcessLogName = "HighMixerProcess";
        /// <summary>
        /// Passed as the third argument of WriteReadmeLog, so high-mixer and low-mixer entries are
        /// written under separate log names.
        /// </summary>
        protected string LowProcessLogName = "LowMixerProcess";
        #endregion

        //高混、低混参数
        protected HighLowMixerGroupParamModel HighMixerGroupParamModel = new HighLowMixerGroupParamModel();
        /// <summary>
        /// Left at its default instance here; the constructor fills in only the high-mixer
        /// parameter group.
        /// </summary>
        protected HighLowMixerGroupParamModel LowMixerGroupParamModel = new HighLowMixerGroupParamModel();

        /// <summary>
        /// Cached word-code group named "ProcessConfigTable", loaded by GetWorkOrderProcess.
        /// ShowHighProcess reads it for the discharge-ready label, so it must be loaded before that
        /// label is drawn.
        /// </summary>
        WordCodeGroupModel ProcessWordCodeModel;

        //高混开始按钮属性绑定通知
        private RunButtonAttributeNotify HighRunButtonAttribute = new RunButtonAttributeNotify();

        //低混开始按钮属性绑定通知
        protected RunButtonAttributeNotify LowRunButtonAttribute = new RunButtonAttributeNotify();


        /// <summary>
        /// 高混机状态
        /// </summary>
        public SystemEnum.RunningState HighProcessRunningState = SystemEnum.RunningState.Error;

        /// <summary>
        /// 低混机状态
        /// </summary>
        public SystemEnum.RunningState LowProcessRunningState = SystemEnum.RunningState.Error;

        #region 混料秤-工艺触发条件

        //协同机台
        protected bool isLowMixerProcessStart = false;
        #endregion

        //高混
        private SystemEnum.RunningState _HighProcessState = SystemEnum.RunningState.IDLE;
        /// <summary>
        /// High-mixer state. The setter keeps the value in the backing field, then restyles the
        /// start button and copies the value into HighProcessRunningState on the button's UI
        /// thread. Error has no case, so setting Error changes only the backing field.
        /// </summary>
        public SystemEnum.RunningState HighProcessState
        {
            get
            {
                // Returns the backing field, not HighProcessRunningState. The two differ while the
                // template button is missing, because the setter then skips the mirror step, and
                // after a PLC disconnect forces HighProcessRunningState to Error.
                return _HighProcessState;
            }
            set
            {
                _HighProcessState = value;
                // Before OnApplyTemplate has found PART_HMButtonProcess, only the backing field
                // changes; HighProcessRunningState keeps its previous value, which starts as
                // Error.
                if (btnHMProcess != null)
                {
                    // Invoke runs synchronously on the button's dispatcher, so the setter can be
                    // called from station callbacks and the end-of-batch task, and returns only
                    // after the binding source has been updated.
                    btnHMProcess.Dispatcher.Invoke(new Action(() =>
                    {
                        // Each case sets the title from its own resource key, the matching colour
                        // pair and an enabled button; HighRunButtonAttribute is the binding source
                        // set up in OnApplyTemplate.
                        switch (value)
                        {
                            case SystemEnum.RunningState.IDLE:
                                HighRunButtonAttribute.TitleName = Application.Current.FindResource("W0510").ToString();
                                HighRunButtonAttribute.Background = IDLEBackgroundColor;
                                HighRunButtonAttribute.Foreground = IDLEForegroundColor;
                                HighRunButtonAttribute.Enable = true;//设置可用
                                // HighProcessRunningState is the field that the click handler and
                                // the language switch branch on, so it must follow every state
                                // change made here.
                                this.HighProcessRunningState = SystemEnum.RunningState.IDLE;
                                break;
                            case SystemEnum.RunningState.Ready:
                                HighRunButtonAttribute.TitleName = Application.Current.FindResource("W0511").ToString();
                                HighRunButtonAttribute.Background = READYBackgroundColor;
                                HighRunButtonAttribute.Foreground = READYForegroundColor;
                                HighRunButtonAttribute.Enable = true;//设置可用
                                this.HighProcessRunningState = SystemEnum.RunningState.Ready;
                                break;
                            case SystemEnum.RunningState.RUNNING:
                                HighRunButtonAttribute.TitleName = Application.Current.FindResource("W0512").ToString();
                                HighRunButtonAttribute.Background = RUNNINGBackgroundColor;
                                HighRunButtonAttribute.Foreground = RUNNINGForegroundColor;
                                HighRunButtonAttribute.Enable = true;//设置可用
                                this.HighProcessRunningState = SystemEnum.RunningState.RUNNING;
                                break;
                            case SystemEnum.RunningState.Pause:
                                HighRunButtonAttribute.TitleName = Application.Current.FindResource("W0513").ToString();
                                HighRunButtonAttribute.Background = PAUSEBackgroundColor;
                                HighRunButtonAttribute.Foreground = PAUSEForegroundColor;
                                HighRunButtonAttribute.Enable = true;//设置可用
                                this.HighProcessRunningState = SystemEnum.RunningState.Pause;
                                break;
                            // MANUAL is displayed like any other state, but no shown code sets
                            // HighProcessState to MANUAL.
                            case SystemEnum.RunningState.MANUAL:
                                HighRunButtonAttribute.TitleName = Application.Current.FindResource("W0515").ToString();
                                HighRunButtonAttribute.Background = MANUALBackgroundColor;
                                HighRunButtonAttribute.Foreground = MANUALForegroundColor;
                                HighRunButtonAttribute.Enable = true;//设置可用
                                this.HighProcessRunningState = SystemEnum.RunningState.MANUAL;
                                break;
                        }
                    }));//设置状态,与界面没关系               
                }
            }
        }

        //低混
        public virtual SystemEnum.RunningState LowProcessState { get; set; }

        /// <summary>
        /// Points WPF at a style keyed by this type. The template in that style must define
        /// PART_HMButtonProcess, or no start button is wired.
        /// </summary>
        static HM_SSRMachineProcessControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(HM_SSRMachineProcessControl), new FrameworkPropertyMetadata(typeof(HM_SSRMachineProcessControl)));
        }

        /// <summary>
        /// Builds the chart windows, the high station with its event handlers and the pause dialog,
        /// then starts data collection. All of these are needed before any PLC callback arrives.
        /// </summary>
        public HM_SSRMachineProcessControl(OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting systemSetting)
            : base(systemSetting)
        {
            // The culture is read once here; afterwards only OnSystemLanguageChange updates
            // LanguageCode.
            LanguageCode = Thread.CurrentThread.CurrentUICulture.Name;

            // The button starts disabled with the error title (resource key W0514), matching the
            // initial Error value of HighProcessRunningState, until a state is assigned or the PLC
            // connects.
            this.HighRunButtonAttribute.TitleName = Application.Current.FindResource("W0514").ToString();
            this.HighRunButtonAttribute.Background = ErrorBackgroundColor;
            this.HighRunButtonAttribute.Foreground = ErrorForegroundColor;
            this.HighRunButtonAttribute.Enable = false;//设置不可用

            //混料机工艺过程图表曲线显示窗口初始化
            highMixerChart = new HighMixerChart(systemSetting, MixerRealTimeValueNotify.mixerRealTimeParameterNotify, CurrentProcessWorkOrder, Application.Current.FindResource("W1031").ToString());
            // With the main window as owner, the chart window stays with the main window when it
            // is minimised or closed.
            highMixerChart.Owner = Application.Current.MainWindow;
            // The low chart uses the low real-time parameter notifier and
            // CurrentLowProcessWorkOrder, so it follows the low mixer instead of the high one.
            lowMixerChart = new HighMixerChart(systemSetting, MixerRealTimeValueNotify.mixerLowRealTimeParameterNotify, CurrentLowProcessWorkOrder, Application.Current.FindResource("W1032").ToString());
            lowMixerChart.Owner = Application.Current.MainWindow;


            #region 启动类
            // The group names and type tag handed to the high station. Each handler below takes
            // its high branch when the callback argument is HighProcess and treats any other value
            // as a low-mixer callback.
            HighMixerGroupParamModel = new HighLowMixerGroupParamModel()
            {
                HighProcessTypeEnum = SystemEnum.HighProcessTypeEnum.HighProcess,
                MixerProcessFormulaGroupName = "HighMixerProcessFormula",
                MixerProcessStartGroupName = "HighMixerProcessStart",
                MixerResetSignalGroupName = "HighPCMixerControlReset",
                MixerProcessResetGroupName = "HighMixerProcessReset",
                MixerProcessEndGroupName = "HighMixerProcessEnd",
                MixerProcessCancelGroupName = "HighMixerProcessCancel",
                MixerProcessContinueGroupName = "HighMixerProcessContinue",
                ProcessCompleteGroupName = "HighMixerProcessComplete",
                ProcessRealValueGroupName = "HighLowMixerChartRealValue", //高混和低混实际值
                HighMixerWaitDischargeGroupName = "HighMixerWaitDischarge"
            };

            // The station receives the same MixerRealTimeValueNotify, CurrentProcessConfig and
            // CurrentProcessWorkOrder instances that this class changes, so values copied into
            // them by UpdateCurrentProcessStep are what the station sees on ProcessWrite.
            mixerStation = new HighMixerStationEx(IOPCServer, IDeviceChannel, systemSetting, MixerRealTimeValueNotify, MixerRealTimeValueNotify.CurrentProcessConfig, CurrentProcessWorkOrder, HighMixerGroupParamModel);
            //绑定事件
            mixerStation.MixerProcessWriteComplete += new HighMixerStationEx.ScaleEventArgs(mixerStation_MixerProcessWriteComplete);
            // Start complete leads to GetProcessCompleteParameter, whose result arrives through
            // ProcessCompleteParameter and either advances to the next step or ends the batch.
            mixerStation.MixerProcessStartComplete += new HighMixerStationEx.ScaleEventArgs(mixerStation_MixerProcessStartComplete);
            mixerStation.ProcessCompleteParameter += new HighMixerStationEx.ProcessCompleteParameterEventArgs(mixerStation_ProcessCompleteParameter);
            // Reset complete and initialize complete close the chain: the first reports a finished
            // PCControlReset, the second a finished ProcessInitialize.
            mixerStation.MixerResetComplete += new HighMixerStationEx.ProcessEventArgs(mixerStation_MixerResetComplete);
            mixerStation.MixerProcessInitializeComplete += new HighMixerStationEx.ProcessEventArgs(mixerStation_MixerProcessInitializeComplete);
            mixerStation.MixerProcessContinueComplete += new HighMixerStationEx.ScaleEventArgs(mixerStation_MixerProcessContinueComplete);
            mixerStation.MixerProcessCancelComplete += new HighMixerStationEx.ScaleEventArgs(mixerStation_MixerProcessCancelComplete);
            mixerStation.MixerProcessPauseComplete += new HighMixerStationEx.ScaleEventArgs(mixerStation_MixerProcessPauseComplete);
            #endregion

            #region 暂停类
            // The dialog is built with the HighProcess type; its handlers cast their argument back
            // to that enum to choose the high or low branch.
            mixerPause = new HighMixerPause(Application.Current.FindResource("W1026").ToString(), SystemEnum.HighProcessTypeEnum.HighProcess, systemSetting);
            //绑定事件
            mixerPause.Continue += new HighMixerPause.WindowEventArgs(mixerPause_Continue);
            // Each handler returns true when the request is passed to a station and false when the
            // mixer is not in PC control mode or an exception occurs.
            mixerPause.Skip += new HighMixerPause.WindowEventArgs(mixerPause_Skip);
            mixerPause.Cancel += new HighMixerPause.WindowEventArgs(mixerPause_Cancel);
            // Owned by the main window so the pause prompt stays in front of it.
            mixerPause.Owner = Application.Current.MainWindow;
            #endregion

            //开启工艺数据实时收集
            AddProcessDataCollectionRealTime();
        }

        /// <summary>
        /// Runs when the PLC reports running. In PC control mode it works on the first queued work
        /// order: it starts scale metering and/or rubber feeding, and if either starts it marks the
        /// machine and order running, loads the high-mixer steps and starts the mixer process.
        /// Otherwise it resets PC control; outside PC control mode the base flow runs.
        /// </summary>
        protected override void OnPLCRunning()
        {
            #region 当前控制权限未改变
            try
            {
                if (MixerStateNotify.HighMixerControlMode)
                {
                    #region 工控端开始生产
                    // Each log write builds a fresh list in the shared arrLog field before passing
                    // it to the logger.
                    arrLog = new ArrayList();
                    arrLog.Add(string.Format("PLCRuning 当前为工控端，执行工控计量流程"));
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.生产日志.Code);

                    //清空工艺批次队列
                    if (listWorkOrders.Count > 0)
                    {
                        // Set by either trigger below; only when at least one of them starts does
                        // the mixer process start.
                        bool boolStart = false;

                        //判断自动排料是否有料
                        bool boolScaleMeasurement = OnUpdateCurrentBatchFormula(listWorkOrders[0].LineNo);
                        // A true result from OnUpdateCurrentBatchFormula is what starts batch
                        // metering on the scales.
                        if (boolScaleMeasurement)
                        {
                            boolStart = true;

                            /*当前批次称量开始*/
                            BatchStartMetering();
                        }

                        //胶料投料判断
                        if (this.SystemSetting.RubberScaleExist)
                        {
                            if (listWorkOrders.Count > 0)
                            {
                                // The rubber work order is cleared, then reloaded for the same
                                // line with both numeric arguments at zero.
                                this.CurrentRubberWorkOrder.Dispose();
                                this.OnUpdateRubberFormula(listWorkOrders[0].LineNo, 0, 0);  //更新胶料工单信息
                            }
                            //有手动排料段段，并且没有排料段
                            if (this.CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.sectionFormulaState == SystemEnum.SectionFormulaEnum.DownloadFormula).Count() > 0
                                && this.CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.sectionFormulaState == SystemEnum.SectionFormulaEnum.Discharge).Count() == 0)
                            {
                                // Reached only when some rubber section is at DownloadFormula and
                                // none is at Discharge; this manual-feed case can start the
                                // process even when no scale metering began.
                                boolStart = true;
                                this.RubberScale.MeasurementStart();//手动投料，胶料秤启动计量
                            }
                        }

                        if (boolStart)
                        {
                            try
                            {
                                // MState RUNNING is the precondition that btnHMProcess_Click
                                // checks before acting on the start button.
                                MState = SystemEnum.RunningState.RUNNING;
                                // The database state of the first queued order becomes Executeing
                                // as soon as either trigger has started.
                                this.OnUpdateWorkOrderState(new AutoScale.Model.WorkOrderModel() { OrderState = (int)OrderStateEnum.Executeing, WorkOrderNo = listWorkOrders[0].WorkOrderNo });

                                #region 通知工艺读取本段配方及PC批次点击计量开始
                                //更新工单的工序配方
                                OnUpdateCurrentProcessDetail(listWorkOrders[0].LineNo);

                                //密炼机工艺启动
                                OnMixerProcessRun();

                                // The order's identity fields are set again from the first queued
                                // order after OnMixerProcessRun; CurrentBatch, Batch and the step
                                // list come only from OnUpdateCurrentProcessDetail.
                                CurrentProcessWorkOrder.WorkOrderNo = listWorkOrders[0].WorkOrderNo;
                                CurrentProcessWorkOrder.FormulaNo = listWorkOrders[0].FormulaNo;
                                CurrentProcessWorkOrder.FormulaName = listWorkOrders[0].FormulaName;
                                CurrentProcessWorkOrder.LineNo = listWorkOrders[0].LineNo;


                                #endregion
                            }
                            catch (System.Exception ex)
                            {
                                // An error here is logged without a reset, so the machine can
                                // remain RUNNING with a half-initialised work order.
                                Log.GetIns().WriteErrorLog(ex, LogType.异常日志.Code);
                            }
                        }
                        else
                        {
                            /*None*/
                            PCControlReset(false);
                        }
                    }
                    else
                    {
                        /*无工单*/
                        PCControlReset(false);
                    }
                    #endregion
                }
                else
                {
                    #region 本控端开始生产
                    // Outside PC control mode the inherited local metering flow handles the PLC
                    // running event.
                    arrLog = new ArrayList();
                    arrLog.Add(string.Format("PLCRuning 当前为本控端，执行本控计量流程"));
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.生产日志.Code);

                    // The base flow runs unchanged; none of the high-mixer step logic in this
                    // class takes part.
                    base.OnPLCRunning();
                    #endregion
                }
            }
            catch (System.Exception ex)
            {
                // Any exception in either branch ends up here and is logged only.
                Log.GetIns().WriteErrorLog(ex);
            }
            #endregion
        }

        /// <summary>
        /// 默认系统复归处理
        /// </summary>
        /// <param name="isReset">复归</param>
        protected override void OnSystemReset(bool isReset)
        {
            // The base reset runs first. rEnable is always restored because it is the re-entry
            // guard that PCMixerIDEL and the start button test before starting. Only a true flag
            // runs the full mixer reset.
            base.OnSystemReset(isReset);

            this.HMixerParametersNotify.rEnable = true;
            if (isReset)
            {
                OnMixerReset();  //密炼机复归处理
            }
        }


        /// <summary>
        /// 更新工单工艺批次
        /// </summary>
        /// <param name="strWorkOrderNO">工单号码</param>
        /// <param name="Batch">批次</param>
        /// <param name="isComplete">手动完成</param>
        /// <returns>ture:完成,false:未完成</returns>
        public override bool UpdateWorkOrderBatch(string strWorkOrderNO, int Batch, out int CurrentBatch, bool isComplete)
        {
            // Applies a finished batch count only to the order now running on the high mixer. The
            // count is the largest of the given Batch and the current batches of the scale, rubber
            // and process orders; for example 3, 5, 4 and 2 give 5. The result is false, with
            // CurrentBatch left at 0, for an unknown order, for any other order and on an
            // exception.
            bool boolresult = false;

            CurrentBatch = 0;
            try
            {
                CustomModel.WorkOrderModel workOrderModel = listWorkOrders.Where(wo => wo.WorkOrderNo == strWorkOrderNO).FirstOrDefault();
                if (workOrderModel != null)
                {
                    // The maximum is taken across all three current orders even if only one of
                    // them carries this work order number.
                    int maxBatch = this.MaxBatch(Batch, this.CurrentWorkOrder.CurrentBatch, this.CurrentRubberWorkOrder.CurrentBatch, this.CurrentProcessWorkOrder.CurrentBatch);
                    // Another order in the queue can be found by number but is not changed; only
                    // the order loaded in CurrentProcessWorkOrder takes a new count.
                    if (this.CurrentProcessWorkOrder.WorkOrderNo != strWorkOrderNO)
                    {
                        boolresult = false;//非当前生产工单不扣批次
                    }
                    else
                    {
                        // MixerProcessEnd compares FinishBatch with CurrentBatch, so lowering it
                        // here ends the order at an earlier batch.
                        workOrderModel.FinishBatch = maxBatch;//完成批次
                        workOrderModel.isComplete = isComplete;

                        // Each current order with the same number is given the same count and
                        // flag, so the scale, rubber and process views stay in step.
                        if (this.CurrentWorkOrder.WorkOrderNo == strWorkOrderNO)
                        {
                            this.CurrentWorkOrder.isComplete = isComplete;//手动完成
                            this.CurrentWorkOrder.FinishBatch = maxBatch;
                        }

                        if (this.CurrentRubberWorkOrder.WorkOrderNo == strWorkOrderNO)
                        {
                            this.CurrentRubberWorkOrder.isComplete = isComplete;//手动完成
                            this.CurrentRubberWorkOrder.FinishBatch = maxBatch;
                        }

                        if (CurrentProcessWorkOrder.WorkOrderNo == strWorkOrderNO)
                        {
                            CurrentProcessWorkOrder.FinishBatch = maxBatch;    //完成批次
                            CurrentProcessWorkOrder.isComplete = isComplete;   //手动完成
                        }
                        // The applied count is returned through the out parameter so the caller
                        // can show it.
                        CurrentBatch = maxBatch;
                        boolresult = true;
                    }
                }
                else
                {
                    boolresult = false;
                }
            }
            catch (System.Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
                boolresult = false;
            }


            return boolresult;
        }

        /// <summary>
        /// Returns the largest of four batch numbers by comparing them in turn; ties keep the
        /// earlier value. For example 2, 7, 7 and 1 give 7. Any exception is logged and rethrown.
        /// </summary>
        private int MaxBatch(int Batch_01, int Batch_02, int Batch_03, int Batch_04)
        {
            int result = Batch_01;
            try
            {
                if (Batch_01 < Batch_02)
                {
                    result = Batch_02;
                }
                if (result < Batch_03)
                {
                    result = Batch_03;
                }
                if (result < Batch_04)
                {
                    result = Batch_04;
                }
            }
            catch (System.Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp);
                throw;
            }
            return result;
        }

        #region 混炼机主业务（混炼机工序通知工控排料）

        /// <summary>
        /// Chooses the follow-up for the current step type. Manual and rubber feed-in start rubber
        /// discharge, main feed-in starts main-scale discharge, and mixing and discharge steps
        /// advance to the next step. Default and all other types do nothing.
        /// </summary>
        protected override void OnMixerProcessRunComplete()
        {
            try
            {
                switch (this.MixerRealTimeValueNotify.CurrentProcessConfig.ProcessType)
                {
                    case SystemEnum.ProcessTypeEnum.Default:
                        break;
                    case SystemEnum.ProcessTypeEnum.HighManualFeedin: //手动称量
                    case SystemEnum.ProcessTypeEnum.HighRubberFeedin: //小料称量
                        arrLog = new ArrayList();
                        arrLog.Add("胶料工艺执行中，开始执行胶料排料动作");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.生产日志.Code, "process");
                        this.OnDischargingRubberProcessRunComplete();
                        break;
                    case SystemEnum.ProcessTypeEnum.HighMainFeedin: //主料称量
                        arrLog = new ArrayList();
                        arrLog.Add("主磅工艺执行中，开始执行主磅排料动作");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.生产日志.Code, "process");
                        this.OnDischargingMainProcessRunComplete();
                        break;
                    case SystemEnum.ProcessTypeEnum.HighMixed: //混炼
                    case SystemEnum.ProcessTypeEnum.HighDischarge: //排料
                        this.OnUpdateProcessStateAndNextProcess();
                        break;
                }
            }
            catch (System.Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }
        #endregion

        /// <summary>
        /// 系统语言变更，改变界面检实时语言
        /// </summary>
        public override void OnSystemLanguageChange(string LanguageCode)
        {
            // Switches the displayed texts to a new language: the stored code, the base texts, the
            // low order's step messages, both step lists and both start-button titles.
            try
            {

                // Stored before anything is redrawn, because ShowHighProcess selects the
                // discharge-ready text by this code.
                this.LanguageCode = LanguageCode;
                base.OnSystemLanguageChange(LanguageCode);


                #region 高混开始按钮属性绑定通知

                // Only the low work order's step messages are rebuilt. WordCode holds
                // comma-separated control names; matching texts in the new language are joined
                // with "/", in the word-code list's order. For example "A,B" with two matches
                // gives "textA/textB".
                WordCodeGroupModel wordCodeGroupModel = LoadDeviceXml.listWordCodeGroupModels.Where(gName => gName.GroupName == "ProcessConfigTable").FirstOrDefault();
                foreach (ProcessConfigModel processConfigModel in CurrentLowProcessWorkOrder.listProcessConfigModels)
                {
                    // If the "ProcessConfigTable" group is missing, the existing messages stay as
                    // they were.
                    if (wordCodeGroupModel != null)
                    {
                        processConfigModel.ProcessMassage = string.Join("/", wordCodeGroupModel.ListWordCodeModels.Where(code => processConfigModel.WordCode.Split(',').Contains(code.ControlName) && code.LanguageCode == LanguageCode).Select(code => code.LanguageText));
                    }
                }


                // Redrawn with the last discharge-ready flag, so a step held for discharge keeps
                // its special label in the new language.
                ShowHighProcess(this.isDischargeReady);
                ShowLowProcess();

                // Only the title changes; colours and the enabled state stay. Unlike the
                // HighProcessState setter, this switch also covers Error.
                switch (HighProcessRunningState)
                {
                    case SystemEnum.RunningState.IDLE:
                        HighRunButtonAttribute.TitleName = Application.Current.FindResource("W0510").ToString();
                        break;
                    case SystemEnum.RunningState.Ready:
                        HighRunButtonAttribute.TitleName = Application.Current.FindResource("W0511").ToString();
                        break;
                    case SystemEnum.RunningState.RUNNING:
                        HighRunButtonAttribute.TitleName = Application.Current.FindResource("W0512").ToString();
                        break;
                    case SystemEnum.RunningState.Pause:
                        HighRunButtonAttribute.TitleName = Application.Current.FindResource("W0513").ToString();
                        break;
                    case SystemEnum.RunningState.MANUAL:
                        HighRunButtonAttribute.TitleName = Application.Current.FindResource("W0515").ToString();
                        break;
                    case SystemEnum.RunningState.Error:
                        HighRunButtonAttribute.TitleName = Application.Current.FindResource("W0514").ToString();
                        break;
                }


                // The same title refresh for the low button, keyed on LowProcessRunningState.
                switch (LowProcessRunningState)
                {
                    case SystemEnum.RunningState.IDLE:
                        LowRunButtonAttribute.TitleName = Application.Current.FindResource("W0510").ToString();
                        break;
                    case SystemEnum.RunningState.Ready:
                        LowRunButtonAttribute.TitleName = Application.Current.FindResource("W0511").ToString();
                        break;
                    case SystemEnum.RunningState.RUNNING:
                        LowRunButtonAttribute.TitleName = Application.Current.FindResource("W0512").ToString();
                        break;
                    case SystemEnum.RunningState.Pause:
                        LowRunButtonAttribute.TitleName = Application.Current.FindResource("W0513").ToString();
                        break;
                    case SystemEnum.RunningState.MANUAL:
                        LowRunButtonAttribute.TitleName = Application.Current.FindResource("W0515").ToString();
                        break;
                    case SystemEnum.RunningState.Error:
                        LowRunButtonAttribute.TitleName = Application.Current.FindResource("W0514").ToString();
                        break;
                }
                #endregion
            }
            catch (System.Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        #region 高混配方工艺
        /// <summary>
        /// Loads the mixer steps of every queued order in one query and groups the rows by order
        /// number. Each matching order gets a new step list sorted by SN, with ProcessType cast
        /// from Type and messages built from word codes in the current UI culture. Orders without
        /// rows keep their old list; an empty queue does nothing.
        /// </summary>
        protected override void GetWorkOrderProcess()
        {
            //获取工单工艺（高混、低配）
            try
            {
                if (listWorkOrders.Count > 0)
                {
                    // One query covers all queued orders, keyed by their order numbers.
                    DataSet dataSet = b_Process.GetWorkOrderMixerProcess(listWorkOrders.Select(wop => wop.WorkOrderNo).ToArray());
                    if (dataSet != null && dataSet.Tables.Count > 0)
                    {
                        //批量工单工艺
                        List<ProcessConfigModel> listProcessConfigModel = chProcessConfigModel.ConvertToList(dataSet.Tables[0]);
                        // Grouping on an anonymous type with a single member; its WorkOrderNo is
                        // what the inner loop matches.
                        var groupByLineNo = from lw in listProcessConfigModel
                                            group lw by new
                                            {
                                                WorkOrderNo = lw.WorkOrderNo
                                            };
                        // Cached in a field so ShowHighProcess can reuse the same group later.
                        ProcessWordCodeModel = LoadDeviceXml.listWordCodeGroupModels.Where(gName => gName.GroupName == "ProcessConfigTable").FirstOrDefault();

                        //把批量工单根据工单号进行分组
                        foreach (var itemGroup in groupByLineNo)
                        {                           
                            //将工单号工艺匹配相应工单
                            foreach (var itemWorkOrder in listWorkOrders)
                            {
                                // Every queued order with this number is matched, so duplicate
                                // numbers in the queue each get their own copy of the steps.
                                if (itemGroup.Key.WorkOrderNo == itemWorkOrder.WorkOrderNo)
                                {
                                    //工单工艺                                   
                                    //查询工单工艺并排序
                                    itemWorkOrder.listProcessConfigModels = new List<ProcessConfigModel>();
                                    // Sorting by SN gives the step order that
                                    // UpdateCurrentProcessStep relies on when it picks the next
                                    // Default step.
                                    foreach (var itemProcess in itemGroup.OrderBy(sn => sn.SN).ToList())
                                    {
                                        ProcessConfigModel processConfigModel = new ProcessConfigModel();
                                        processConfigModel.WorkOrderNo = itemWorkOrder.WorkOrderNo;
                                        processConfigModel.SN = itemProcess.SN;
                                        processConfigModel.StepNo = itemProcess.StepNo;
                                        processConfigModel.ConfigCode = itemProcess.ConfigCode;
                                        processConfigModel.Type = itemProcess.Type;
                                        // The integer Type is cast to the enum so the later
                                        // switches can branch on ProcessType.
                                        processConfigModel.ProcessType = (SystemEnum.ProcessTypeEnum)itemProcess.Type;
                                        processConfigModel.MixingTime = itemProcess.MixingTime;
                                        processConfigModel.Temperature = itemProcess.Temperature;
                                        processConfigModel.HighLowSpeed = itemProcess.HighLowSpeed;
                                        processConfigModel.IsLowMixer = itemProcess.IsLowMixer;
                                        processConfigModel.Condition = itemProcess.Condition;
                                        processConfigModel.WordCode = itemProcess.WordCode;
                                        if (ProcessWordCodeModel != null)
                                        {
                                            // Messages use the thread's UI culture here, not the
                                            // LanguageCode field that ShowHighProcess uses.
                                            processConfigModel.ProcessMassage = string.Join("/", ProcessWordCodeModel.ListWordCodeModels.Where(code => itemProcess.WordCode.Split(',').Contains(code.ControlName) && code.LanguageCode == Thread.CurrentThread.CurrentUICulture.Name).Select(code => code.LanguageText));
                                        }
                                        itemWorkOrder.listProcessConfigModels.Add(processConfigModel);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp, LogType.异常日志.Code);
            }
        }
        #endregion

        #region 更新当前工艺线，当前工艺批量


        /// <summary>
        /// Refills CurrentProcessWorkOrder from the queued order with the given line. CurrentBatch
        /// is CurrentProcessBatch + 1, so an order with 4 finished process batches runs batch 5.
        /// Only steps with IsLowMixer false are copied, each reset to Continue and Default. If no
        /// order has the line, nothing changes.
        /// </summary>
        protected override void OnUpdateCurrentProcessDetail(String LineNo)
        {
            //工艺批次配方
            try
            {

                CustomModel.WorkOrderModel workOrderModel = listWorkOrders.Where(ln => ln.LineNo == LineNo).FirstOrDefault();

                if (workOrderModel != null)
                {
                    // Dispose is applied before refilling, the same way OnMixerReset clears the
                    // per-station records.
                    this.CurrentProcessWorkOrder.Dispose();
                    this.CurrentProcessWorkOrder.WorkOrderNo = workOrderModel.WorkOrderNo;
                    this.CurrentProcessWorkOrder.FormulaNo = workOrderModel.FormulaNo;
                    this.CurrentProcessWorkOrder.FormulaName = workOrderModel.FormulaName;
                    // CurrentProcessBatch is written back by MixerProcessEnd, so a restart resumes
                    // after the last finished batch.
                    this.CurrentProcessWorkOrder.CurrentBatch = workOrderModel.CurrentProcessBatch + 1;
                    // Batch and FinishBatch both start at the order's FinishBatch; MixerProcessEnd
                    // ends the order once FinishBatch <= CurrentBatch.
                    this.CurrentProcessWorkOrder.Batch = workOrderModel.FinishBatch;
                    this.CurrentProcessWorkOrder.FinishBatch = workOrderModel.FinishBatch;
                    this.CurrentProcessWorkOrder.LineNo = workOrderModel.LineNo;

                    //只加入高混工艺
                    foreach (ProcessConfigModel processConfigModel in workOrderModel.listProcessConfigModels)
                    {
                        // Low-mixer steps are left out of the high-mixer order.
                        if (processConfigModel.IsLowMixer)
                        {

                        }
                        else
                        {
                            ProcessConfigModel newProcessConfigModel = new ProcessConfigModel();
                            newProcessConfigModel.WorkOrderNo = processConfigModel.WorkOrderNo;
                            newProcessConfigModel.SN = processConfigModel.SN;
                            newProcessConfigModel.StepNo = processConfigModel.StepNo;
                            newProcessConfigModel.ConfigCode = processConfigModel.ConfigCode;
                            newProcessConfigModel.Type = processConfigModel.Type;
                            newProcessConfigModel.ProcessType = processConfigModel.ProcessType;
                            newProcessConfigModel.MixingTime = processConfigModel.MixingTime;
                            newProcessConfigModel.Temperature = processConfigModel.Temperature;
                            newProcessConfigModel.HighLowSpeed = processConfigModel.HighLowSpeed;
                            newProcessConfigModel.Condition = processConfigModel.Condition;
                            newProcessConfigModel.WordCode = processConfigModel.WordCode;
                            newProcessConfigModel.ProcessMassage = processConfigModel.ProcessMassage;
                            // Fresh execution and step states let UpdateCurrentProcessStep start
                            // from the lowest SN.
                            newProcessConfigModel.ProcessExecute = SystemEnum.ProcessExecute.ProcessContinue;
                            newProcessConfigModel.ProcessStepState = SystemEnum.ProcessStepStateEnum.Default;
                            CurrentProcessWorkOrder.listProcessConfigModels.Add(newProcessConfigModel);
                        }
                    }
                }
            }
            catch (System.Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp);
            }
        }

        /// <summary>
        /// Resets every step to Continue and Default, so the next UpdateCurrentProcessStep starts
        /// again from the lowest SN; it is used at a start and before each new batch of the same
        /// order.
        /// </summary>
        protected override void OnUpdateCurrentProcessState()
        {
            try
            {
                foreach (var itemProcess in this.CurrentProcessWorkOrder.listProcessConfigModels)
                {
                    itemProcess.ProcessExecute = SystemEnum.ProcessExecute.ProcessContinue;
                    itemProcess.ProcessStepState = SystemEnum.ProcessStepStateEnum.Default;
                }
            }
            catch (System.Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp);
            }
        }

        #endregion

        #region 密炼机业务

        /// <summary>
        /// 更新当前工艺
        /// </summary>
        protected override bool UpdateCurrentProcessStep()
        {
            // Picks the lowest-SN step still at Default, marks it Running and copies it into the
            // shared CurrentProcessConfig that the station, the callbacks and data collection
            // read. It returns false when the list is empty or no step is at Default;
            // CurrentProcessConfig then keeps the previous step. It always finishes by working out
            // the discharge hold and redrawing.
            arrLog = new ArrayList();
            arrLog.Add(string.Format("更新当前要执行的工艺CurrentProcessConfig"));
            Log.GetIns().WriteReadmeLog(arrLog, LogType.配方日志.Code, HighProcessLogName);

            bool bolResult = false;
            try
            {
                if (CurrentProcessWorkOrder.listProcessConfigModels != null && this.CurrentProcessWorkOrder.listProcessConfigModels.Count > 0)
                {
                    // Example: SN 1 Complete, SN 2 Default and SN 3 Default gives SN 2.
                    ProcessConfigModel processConfigModel = this.CurrentProcessWorkOrder.listProcessConfigModels.OrderBy(sn => sn.SN).Where(ps => ps.ProcessStepState == SystemEnum.ProcessStepStateEnum.Default).FirstOrDefault();
                    if (processConfigModel != null)
                    {
                        // Running is the marker UpdateCurrentProcessComplete looks for when the
                        // step ends.
                        processConfigModel.ProcessStepState = SystemEnum.ProcessStepStateEnum.Running;  //执行中
                        this.MixerRealTimeValueNotify.CurrentProcessConfig.WorkOrderNo = processConfigModel.WorkOrderNo;
                        this.MixerRealTimeValueNotify.CurrentProcessConfig.SN = processConfigModel.SN;
                        this.MixerRealTimeValueNotify.CurrentProcessConfig.StepNo = processConfigModel.StepNo;
                        this.MixerRealTimeValueNotify.CurrentProcessConfig.ConfigCode = processConfigModel.ConfigCode;
                        this.MixerRealTimeValueNotify.CurrentProcessConfig.Type = processConfigModel.Type;
                        this.MixerRealTimeValueNotify.CurrentProcessConfig.ProcessType = processConfigModel.ProcessType;
                        this.MixerRealTimeValueNotify.CurrentProcessConfig.MixingTime = processConfigModel.MixingTime;
                        this.MixerRealTimeValueNotify.CurrentProcessConfig.Temperature = processConfigModel.Temperature;
                        this.MixerRealTimeValueNotify.CurrentProcessConfig.HighLowSpeed = processConfigModel.HighLowSpeed;
                        this.MixerRealTimeValueNotify.CurrentProcessConfig.Condition = processConfigModel.Condition;
                        this.MixerRealTimeValueNotify.CurrentProcessConfig.ProcessMassage = processConfigModel.ProcessMassage;
                        this.MixerRealTimeValueNotify.CurrentProcessConfig.ProcessExecute = processConfigModel.ProcessExecute;
                        // ProcessExecute is copied too; the pause handlers later overwrite it on
                        // CurrentProcessConfig, and OnMixerProcessComplete reads it there.
                        this.MixerRealTimeValueNotify.CurrentProcessConfig.ProcessStepState = processConfigModel.ProcessStepState;

                        bolResult = true;
                    }
                    else
                    {
                        bolResult = false;
                    }
                }
                else
                {
                    bolResult = false;
                }

                //内部判断 界面里面会有显示
                this.IsHighDischarge();
                // When the step is not cleared to run, the top display row shows the
                // discharge-ready label instead of the step text.
                if (this.isHighDischarge)
                    this.ShowHighProcess(false);    //显示工艺
                else
                    this.ShowHighProcess(true);    //显示工艺

            }
            catch (System.Exception exp)
            {
                bolResult = false;
                Log.GetIns().WriteErrorLog(exp);
            }
            return bolResult;
        }

        /// <summary>
        /// 密炼机单步工艺执行完成
        /// </summary>
        protected override void OnMixerProcessComplete()
        {
            // Runs when a high step's completion values arrive. Rubber and main feed-in steps with
            // Continue hand over to their scale's discharge path and advance later; with Skip they
            // clear that scale's feed queue and advance at once. Manual, mixing and discharge
            // steps advance on Continue or Skip. A Cancel step does not advance here.
            try
            {
                arrLog = new ArrayList();
                arrLog.Add(string.Format("工单号{0},批次号{1}，工艺步{2},高混机动作执行完成", CurrentProcessWorkOrder.WorkOrderNo, CurrentProcessWorkOrder.CurrentBatch, this.MixerRealTimeValueNotify.CurrentProcessConfig.ProcessType));
                Log.GetIns().WriteReadmeLog(arrLog, LogType.配方日志.Code, HighProcessLogName);

                switch (this.MixerRealTimeValueNotify.CurrentProcessConfig.ProcessType)
                {
                    case SystemEnum.ProcessTypeEnum.Default:
                        break;
                    case SystemEnum.ProcessTypeEnum.HighRubberFeedin: //小料称量                  
                        arrLog = new ArrayList();
                        arrLog.Add("胶料工艺执行中，开始执行胶料排料动作");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.生产日志.Code, HighProcessLogName);
                        // With Continue the rubber scale is called to discharge; the step advances
                        // when that discharge completes.
                        if (MixerRealTimeValueNotify.CurrentProcessConfig.ProcessExecute == SystemEnum.ProcessExecute.ProcessContinue)
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("工艺2入胶小料 启动完成，ProcessContinue，胶磅通过工艺叫料");
                            Log.GetIns().WriteReadmeLog(arrLog, LogType.配方日志.Code, HighProcessLogName);

                            //入胶小料 胶料秤自动卸料
                            this.OnMixerRubberProcessComplete();
                        }
                        else if (this.MixerRealTimeValueNotify.CurrentProcessConfig.ProcessExecute == SystemEnum.ProcessExecute.ProcessSkip)//跳过                       
                        {
                            // On Skip the pending rubber call is dropped, so the rubber discharge
                            // that would advance the step never runs.
                            arrLog = new ArrayList();
                            arrLog.Add("工艺2入胶小料 启动完成，ProcessSkip，判断下一工艺");
                            Log.GetIns().WriteReadmeLog(arrLog, LogType.配方日志.Code, HighProcessLogName);

                            //删除胶料叫料队列
                            this.RubberFeedingQueue.Clear();
                            //更新工艺状态
                            OnMixerProcessUpdateProcessStateAndNextProcess();
                        }
                        break;
                    case SystemEnum.ProcessTypeEnum.HighMainFeedin: //主料称量
                        arrLog = new ArrayList();
                        arrLog.Add("主磅工艺执行中，开始执行主磅排料动作");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.生产日志.Code, HighProcessLogName);
                        // With Continue the main scale is queued to discharge, and
                        // OnMainDischargingCompleteNextProcess advances the step afterwards.
                        if (MixerRealTimeValueNotify.CurrentProcessConfig.ProcessExecute == SystemEnum.ProcessExecute.ProcessContinue)
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("工艺入主副液 启动完成，ProcessContinue，主磅通过工艺叫料");
                            Log.GetIns().WriteReadmeLog(arrLog, LogType.配方日志.Code, HighProcessLogName);

                            //入主副液 主磅称量机主磅秤自动卸料
                            this.OnMixerMainProcessComplete();
                        }
                        else if (this.MixerRealTimeValueNotify.CurrentProcessConfig.ProcessExecute == SystemEnum.ProcessExecute.ProcessSkip)//跳过                       
                        {
                            // On Skip the main-scale call queue is emptied before advancing, for
                            // the same reason as the rubber case.
                            arrLog = new ArrayList();
                            arrLog.Add("工艺入主副液 启动完成，ProcessSkip，判断下一工艺");
                            Log.GetIns().WriteReadmeLog(arrLog, LogType.配方日志.Code, HighProcessLogName);

                            //删除主磅密炼机叫料队列
                            this.FeedingSelectQueue.Clear();
                            //更新工艺状态
                            OnMixerProcessUpdateProcessStateAndNextProcess();
                        }
                        break;
                    case SystemEnum.ProcessTypeEnum.HighManualFeedin: //手动称量
                    case SystemEnum.ProcessTypeEnum.HighMixed: //混炼
                    case SystemEnum.ProcessTypeEnum.HighDischarge: //排料
                        // ProcessCancel is left out on purpose of this check: a cancel goes
                        // through PCControlReset and the reset callbacks, not the next-step path.
                        if (MixerRealTimeValueNotify.CurrentProcessConfig.ProcessExecute == SystemEnum.ProcessExecute.ProcessContinue || this.MixerRealTimeValueNotify.CurrentProcessConfig.ProcessExecute == SystemEnum.ProcessExecute.ProcessSkip)
                        {
                            arrLog = new ArrayList();
                            arrLog.Add(string.Format("工艺{0} 启动完成，判断下一工艺", this.MixerRealTimeValueNotify.CurrentProcessConfig.Type.ToString()));
                            Log.GetIns().WriteReadmeLog(arrLog, LogType.配方日志.Code, HighProcessLogName);
                            //更新工艺状态
                            OnMixerProcessUpdateProcessStateAndNextProcess();
                        }
                        break;
                }
            }
            catch (System.Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp);
            }
        }

        /// <summary>
        /// 更新工艺状态
        /// </summary>
        /// <returns>成功：true 失败：false</returns>
        protected override bool UpdateCurrentProcessComplete()
        {
            // Marks the first step at Running as Complete. It returns true whenever the step list
            // has entries, even if none was Running, and false for an empty list. It then redraws
            // without the discharge-ready label.
            bool bolResult = false;
            try
            {
                if (CurrentProcessWorkOrder.listProcessConfigModels != null && CurrentProcessWorkOrder.listProcessConfigModels.Count > 0)
                {
                    // No sort is applied; the first Running step in list order is the one marked.
                    ProcessConfigModel processConfigModel = this.CurrentProcessWorkOrder.listProcessConfigModels.Where(ps => ps.ProcessStepState == SystemEnum.ProcessStepStateEnum.Running).FirstOrDefault();
                    if (processConfigModel != null)
                    {
                        processConfigModel.ProcessStepState = SystemEnum.ProcessStepStateEnum.Complete;//执行完成
                    }
                    bolResult = true;
                }
                else
                {
                    bolResult = false;
                }
                this.ShowHighProcess(false);    //显示工艺
            }
            catch (System.Exception exp)
            {
                bolResult = false;
                Log.GetIns().WriteErrorLog(exp);
            }
            return bolResult;
        }

        /// <summary>
        /// 密炼机复归
        /// </summary>
        public override void OnMixerReset()
        {
            // Manual reset. It clears the five start alarms that IsHighProcessStart raises,
            // restores rEnable, clears the work order, step record and display rows, and empties
            // both feed queues. It then asks the station to reset with true and closes the pause
            // dialog on its own thread.
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("工艺手动复归开始");
                Log.GetIns().WriteReadmeLog(arrLog, LogType.配方日志.Code, HighProcessLogName);

                // rEnable is restored so the start button and PCMixerIDEL can start the mixer
                // again after the reset.
                this.HMixerParametersNotify.rEnable = true;
                this.AlarmNotify.HMixerHostMotorStop = false;
                this.AlarmNotify.HMixerFeedingDoorNoOpenEnough = false;
                this.AlarmNotify.HMixerDischargeDoorNoOPenEnough = false;
                this.AlarmNotify.HMixerControlMode = false;
                this.AlarmNotify.HostCallLocal = false;
                //手动复归   清空工位信息
                this.CurrentProcessWorkOrder.Dispose();
                this.MixerRealTimeValueNotify.CurrentProcessConfig.Dispose();
                this.TopProcessConfig.Dispose();
                this.CenterProcessConfig.Dispose();
                this.BottomProcessConfig.Dispose();
                //清空工艺队列
                //叫料队列
                this.FeedingSelectQueue.Clear();
                //删除胶料叫料队列
                this.RubberFeedingQueue.Clear();


                if (mixerStation != null)
                {
                    #region 状态 启动 工艺启动

                    // mixerStation_MixerResetComplete handles a true flag by returning to IDLE,
                    // and a false flag (used by mixerPause_Cancel) by starting end initialization.
                    mixerStation.PCControlReset(true);
                    #endregion
                }

                // The dialog belongs to the UI thread, so it is closed through its Dispatcher;
                // this method can run from the end-of-batch task.
                this.mixerPause.Dispatcher.Invoke(new Action(() =>
                {
                    this.mixerPause.Close();
                }));

            }
            catch (System.Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp);
            }
        }

        /// <summary>
        /// 显示高混机高低速
        /// </summary>
        protected override void ShowHighMixerSpeed()
        {
            // Shows the speed text only in PC control mode with the main motor running: resource
            // key W1016 when the high-speed flag is set, otherwise W1017. In every other case the
            // text is blank.
            try
            {
                if (this.MixerStateNotify.HighMixerControlMode && this.MixerStateNotify.HHostMotorRun)
                {
                    if (this.MixerStateNotify.HighMixerHighSpeed)
                        this.MixerStateNotify.HighLowSpeed = Application.Current.FindResource("W1016").ToString();
                    else
                        this.MixerStateNotify.HighLowSpeed = Application.Current.FindResource("W1017").ToString();
                }
                else
                    this.MixerStateNotify.HighLowSpeed = "";
            }
            catch (System.Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp);
            }
        }

        #endregion
        #endregion



        /// <summary>
        /// Sizes the start-button font from the control height: height / 2.5, so 50 px gives a 20
        /// pt font. Zero or negative sizes are ignored.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            try
            {
                double intWidth = sizeInfo.NewSize.Width;
                double intHeight = sizeInfo.NewSize.Height;
                if (intWidth <= 0 || intHeight <= 0)
                    return;

                //根据控件宽高计算字体
                this.HighRunButtonAttribute.FontSize = intHeight / 2.5;

            }
            catch (Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp);
            }
        }


        #region 高混开始按钮办事
        /// <summary>
        /// Template part found in OnApplyTemplate; while it is null, the HighProcessState setter
        /// and OnPLCStateChange skip every button update.
        /// </summary>
        private Button btnHMProcess;

        /// <summary>
        /// Finds the start button, hooks its click and binds content, colours, enabled state and
        /// font size to HighRunButtonAttribute. After that, state changes update that object rather
        /// than the button itself.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            try
            {
                btnHMProcess = (Button)GetTemplateChild("PART_HMButtonProcess");
                if (btnHMProcess != null)
                {
                    btnHMProcess.Click += new RoutedEventHandler(btnHMProcess_Click);
                    BindingOperations.SetBinding(btnHMProcess, Button.ContentProperty, new Binding("TitleName") { Source = this.HighRunButtonAttribute });
                    BindingOperations.SetBinding(btnHMProcess, Button.BackgroundProperty, new Binding("Background") { Source = this.HighRunButtonAttribute });
                    BindingOperations.SetBinding(btnHMProcess, Button.ForegroundProperty, new Binding("Foreground") { Source = this.HighRunButtonAttribute });
                    BindingOperations.SetBinding(btnHMProcess, Button.IsEnabledProperty, new Binding("Enable") { Source = this.HighRunButtonAttribute });
                    BindingOperations.SetBinding(btnHMProcess, Button.FontSizeProperty, new Binding("FontSize") { Source = this.HighRunButtonAttribute });
                }
            }
            catch (Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp);
            }
        }
        #endregion

        /// <summary>
        /// PC端高混机待机状态下启动
        /// </summary>
        public override void PCMixerIDEL()
        {
            // Start request from the PC while the mixer is idle. rEnable guards against re-entry
            // during the sequence and is restored at the end. The mixer first goes to Ready; only
            // if the start checks pass does it load the first queued order's steps, reset them,
            // delete leftovers, set RUNNING and write the first step. Unlike the button path, it
            // does not reload steps from the database.
            try
            {
                if (this.HMixerParametersNotify.rEnable)
                {
                    this.HMixerParametersNotify.rEnable = false;

                    this.HMixerParametersNotify.Ready = true;   //开机ready
                    // If the start checks fail, the mixer stays Ready, and the alarm flags set by
                    // IsHighProcessStart show which condition failed.
                    HighProcessState = SystemEnum.RunningState.Ready;

                    //密炼机启动条件检查
                    if (this.IsHighProcessStart())
                    {
                        //更新工单的工序配方
                        this.OnUpdateCurrentProcessDetail(listWorkOrders[0].LineNo);

                        arrLog = new ArrayList();
                        arrLog.Add("工单工艺状态初始化");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.配方日志.Code, HighProcessLogName);
                        // Resets every step to Continue and Default, so the first step by SN is
                        // the one chosen.
                        this.OnUpdateCurrentProcessState();

                        // Leftover records of the batch about to run, CurrentProcessBatch + 1, are
                        // deleted in the background before new records are written.
                        this.DeletePossibleProcessRemains(this.CurrentProcessWorkOrder.WorkOrderNo, this.CurrentProcessWorkOrder.CurrentBatch);

                        arrLog = new ArrayList();
                        arrLog.Add("高混工艺启动开始");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.配方日志.Code, HighProcessLogName);

                        // Measurement also switches on the ten-second sampling loop and marks the
                        // high mixer as running for HighMixerDischargeRun.
                        this.HMixerParametersNotify.Measurement = true;
                        HighProcessState = SystemEnum.RunningState.RUNNING;

                        // Picks the first step and writes it to the station, which starts the
                        // callback chain.
                        this.ProcessRunStart();
                    }
                }
                // Restored on both outcomes, so a failed start check does not block the next
                // request.
                this.HMixerParametersNotify.rEnable = true;
            }
            catch (Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp);
            }
        }

        /// <summary>
        /// PC端高混机准备状态下强制复归
        /// </summary>
        public override void PCMixerReady()
        {
            // Forces the mixer from Ready back to IDLE: clears the start alarms, restores rEnable
            // and drops Ready and Measurement. Nothing is written to the station.
            try
            {
                this.AlarmNotify.HMixerHostMotorStop = false;
                this.AlarmNotify.HMixerFeedingDoorNoOpenEnough = false;
                this.AlarmNotify.HMixerDischargeDoorNoOPenEnough = false;
                this.AlarmNotify.HMixerControlMode = false;
                this.AlarmNotify.HostCallLocal = false;

                this.HMixerParametersNotify.rEnable = true;
                this.HMixerParametersNotify.Ready = false;
                this.HMixerParametersNotify.Measurement = false;
                HighProcessState = SystemEnum.RunningState.IDLE;
            }
            catch (Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp);
            }
        }

        /// <summary>
        /// PC端高混机运行状态下显示工艺曲线
        /// </summary>
        public override void PCMixerRuning()
        {
            // Starts and shows the high-mixer chart on the chart window's own thread, so PC
            // requests from other threads can open it.
            try
            {
                this.highMixerChart.Dispatcher.Invoke(new Action(() =>
                {
                    this.highMixerChart.ChartRun();
                    this.highMixerChart.Show();
                }));
            }
            catch (Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp);
            }
        }

        /// <summary>
        /// 界面操作-启动按钮
        /// </summary>
        protected virtual void btnHMProcess_Click(object sender, RoutedEventArgs e)
        {
            // Start-button handler, ignored unless MState is RUNNING. From IDLE it runs the start
            // sequence; from Ready it forces a reset to IDLE; from RUNNING it opens the chart. The
            // other states do nothing.
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("点击高混机启动按钮");
                Log.GetIns().WriteReadmeLog(arrLog, LogType.配方日志.Code, HighProcessLogName);
                //运行状态下才能操作
                if (this.MState == SystemEnum.RunningState.RUNNING)
                {
                    #region 高混机状态
                    switch (this.HighProcessRunningState)
                    {
                        case SystemEnum.RunningState.IDLE:
                            // rEnable blocks a second start while this one is in progress.
                            if (this.HMixerParametersNotify.rEnable)
                            {
                                this.HMixerParametersNotify.rEnable = false;

                                this.HMixerParametersNotify.Ready = true;   //开机ready
                                // If the start check below fails, rEnable stays false and the
                                // state stays Ready; the next click then takes the Ready branch,
                                // which restores rEnable and returns to IDLE.
                                HighProcessState = SystemEnum.RunningState.Ready;

                                //密炼机启动条件检查
                                if (this.IsHighProcessStart())
                                {
                                    // The steps are reloaded from the database before the first
                                    // queued order is loaded, so edits made since the queue was
                                    // read take effect.
                                    this.GetWorkOrderProcess();//更新工单工艺批量

                                    //更新工单的工序配方
                                    this.OnUpdateCurrentProcessDetail(listWorkOrders[0].LineNo);

                                    arrLog = new ArrayList();
                                    arrLog.Add("工单工艺状态初始化");
                                    Log.GetIns().WriteReadmeLog(arrLog, LogType.配方日志.Code, HighProcessLogName);
                                    this.OnUpdateCurrentProcessState();

                                    #region 删除之前未处理批次
                                    // Leftover records of the batch about to run are deleted in
                                    // the background before new ones are written.
                                    this.DeletePossibleProcessRemains(this.CurrentProcessWorkOrder.WorkOrderNo, this.CurrentProcessWorkOrder.CurrentBatch);
                                    #endregion

                                    arrLog = new ArrayList();
                                    arrLog.Add("高混工艺启动开始");
                                    Log.GetIns().WriteReadmeLog(arrLog, LogType.配方日志.Code, HighProcessLogName);

                                    // rEnable is restored only on this success path.
                                    this.HMixerParametersNotify.rEnable = true;
                                    this.HMixerParametersNotify.Measurement = true;
                                    HighProcessState = SystemEnum.RunningState.RUNNING;


                                    this.ProcessRunStart();
                                }
                            }

                            break;
                        // A second click while Ready cancels the pending start, with the same
                        // steps as PCMixerReady.
                        case SystemEnum.RunningState.Ready:
                            //强制复归
                            this.AlarmNotify.HMixerHostMotorStop = false;
                            this.AlarmNotify.HMixerFeedingDoorNoOpenEnough = false;
                            this.AlarmNotify.HMixerDischargeDoorNoOPenEnough = false;
                            this.AlarmNotify.HMixerControlMode = false;
                            this.AlarmNotify.HostCallLocal = false;

                            this.HMixerParametersNotify.rEnable = true;
                            this.HMixerParametersNotify.Ready = false;
                            this.HMixerParametersNotify.Measurement = false;
                            HighProcessState = SystemEnum.RunningState.IDLE;
                            break;
                        // While running, the button only opens the chart; pausing and cancelling
                        // go through the pause dialog.
                        case SystemEnum.RunningState.RUNNING:
                            try
                            {
                                this.highMixerChart.Dispatcher.Invoke(new Action(() =>
                                {
                                    this.highMixerChart.ChartRun();
                                    this.highMixerChart.Show();
                                }));
                            }
                            catch (System.Exception exp)
                            {
                                Log.GetIns().WriteErrorLog(exp);
                            }
                            break;
                        case SystemEnum.RunningState.Pause:
                            break;
                        case SystemEnum.RunningState.MANUAL:
                            break;
                        case SystemEnum.RunningState.Error:
                            break;
                    }
                    #endregion
                }
            }
            catch (Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp);
            }
        }

        /// <summary>
        /// Picks the next Default step and, if one exists, writes it to the station. Unlike
        /// OnMixerProcessUpdateProcessStateAndNextProcess it ignores the discharge hold, so the
        /// first step is always written.
        /// </summary>
        protected void ProcessRunStart()
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("高混工艺开始启动");
                Log.GetIns().WriteReadmeLog(arrLog, LogType.配方日志.Code, HighProcessLogName);

                if (this.UpdateCurrentProcessStep())
                {
                    if (mixerStation != null)
                    {
                        mixerStation.ProcessWrite();
                    }
                }
            }
            catch (Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp);
            }
        }

        /// <summary>
        /// 高混状态更新
        /// </summary>
        /// <param name="isConnection"></param>
        protected override void OnPLCStateChange(bool isConnection)
        {
            // PLCError mirrors the connection with the sign reversed. On reconnect from Error,
            // HighProcessState is assigned to itself so the setter restyles the button from the
            // stored state. On disconnect the button shows the error title and is disabled; the
            // backing field is left alone so that state can be restored.
            try
            {
                HMixerParametersNotify.PLCError = !isConnection;//连接失败 true

                base.OnPLCStateChange(isConnection);

                if (isConnection)
                {
                    // The backing field still holds the state from before the disconnect, so
                    // assigning it to itself re-runs the setter and restores
                    // HighProcessRunningState.
                    if (HighProcessRunningState == SystemEnum.RunningState.Error)
                    {
                        //恢复进入错误状态前的状态
                        HighProcessState = HighProcessState;
                    }
                }
                else
                {
                    if (HighProcessRunningState != SystemEnum.RunningState.Error)
                    {
                        // Without the template button, HighProcessRunningState is not set to
                        // Error, so a reconnect does not restyle anything.
                        if (btnHMProcess != null)
                        {
                            btnHMProcess.Dispatcher.Invoke(new Action(() =>
                            {
                                HighRunButtonAttribute.TitleName = Application.Current.FindResource("W0514").ToString();
                                HighRunButtonAttribute.Background = ErrorBackgroundColor;
                                HighRunButtonAttribute.Foreground = ErrorForegroundColor;
                                HighRunButtonAttribute.Enable = false;//设置不可用

                                this.HighProcessRunningState = SystemEnum.RunningState.Error;
                            }));
                        }
                    }
                }
            }
            catch (System.Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp);
            }
        }


        #region 高混机通知

        /// <summary>
        /// 高混机参数及命令写入完成通知
        /// </summary>
        /// <param name="HighProcessTypeEnum">写入类型（高混、低混）</param>
        protected void mixerStation_MixerProcessWriteComplete(SystemEnum.HighProcessTypeEnum HighProcessTypeEnum)
        {
            // Write complete. For the high mixer it records the step start values, lowers the
            // discharge-ready flag when needed, and sends ProcessStart. For the low mixer it
            // records the values and starts the low station.
            try
            {

                if (HighProcessTypeEnum == SystemEnum.HighProcessTypeEnum.HighProcess)
                {
                    arrLog = new ArrayList();
                    arrLog.Add(string.Format("{0},{1}:高混机参数及命令写入完成", this.MixerRealTimeValueNotify.CurrentProcessConfig.Type, this.MixerRealTimeValueNotify.CurrentProcessConfig.ProcessMassage));
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.配方日志.Code, HighProcessLogName);

                    #region 工艺开始时间保存
                    arrLog = new ArrayList();
                    arrLog.Add("保存工艺开始时间");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.配方日志.Code, HighProcessLogName);

                    // Start values are saved before ProcessStart, so the recorded start time comes
                    // before the start command.
                    OnMixerProcessStartParameter(HighProcessTypeEnum, CurrentProcessWorkOrder, this.MixerRealTimeValueNotify.CurrentProcessConfig);

                    #endregion

                    if (mixerStation != null)
                    {
                        #region 状态 启动 工艺启动
                        //密炼排料 写入排料 备妥信号位为FALSE
                        if (this.MixerRealTimeValueNotify.CurrentProcessConfig.ProcessType == SystemEnum.ProcessTypeEnum.HighDischarge && this.AlarmNotify.HWaitDischarge)
                        {
                            // A discharge step that was waiting (HWaitDischarge set) has its
                            // discharge-ready flag cleared before it starts.
                            mixerStation.HighDischargeReadyFlagWrite(false);
                        }
                        mixerStation.ProcessStart();               
                        #endregion
                    }
                }
                else
                {
                    arrLog = new ArrayList();
                    // The low branch logs and records from CurrentLowProcessConfig and
                    // CurrentLowProcessWorkOrder instead of the high records.
                    arrLog.Add(string.Format("{0},{1}:低混机参数及命令写入完成", this.MixerRealTimeValueNotify.CurrentLowProcessConfig.Type, this.MixerRealTimeValueNotify.CurrentLowProcessConfig.ProcessMassage));
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.配方日志.Code, LowProcessLogName);

                    #region 工艺开始时间保存
                    arrLog = new ArrayList();
                    arrLog.Add("保存工艺开始时间");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.配方日志.Code, LowProcessLogName);

                    OnMixerProcessStartParameter(HighProcessTypeEnum, CurrentLowProcessWorkOrder, this.MixerRealTimeValueNotify.CurrentLowProcessConfig);

                    #endregion

                    if (mixerLowStation != null)
                    {
                        mixerLowStation.ProcessStart();
                    }
                }

            }
            catch (System.Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp);
            }
        }

        /// <summary>
        /// 高混工艺启动完成通知
        /// </summary>
        /// <param name="HighProcessTypeEnum">类型（高混、低混）</param>
        protected void mixerStation_MixerProcessStartComplete(SystemEnum.HighProcessTypeEnum HighProcessTypeEnum)
        {

            // Start complete only moves to the next stage: the station is asked for the completion
            // values, which arrive through ProcessCompleteParameter.
            try
            {
                if (HighProcessTypeEnum == SystemEnum.HighProcessTypeEnum.HighProcess)
                {
                    #region 状态 启动 获取工艺结束条件相关信息
                    if (mixerStation != null)
                    {
                        mixerStation.GetProcessCompleteParameter();
                    }

                    #endregion
                }
                else
                {
                    #region 状态 启动 获取工艺结束条件相关信息
                    if (mixerLowStation != null)
                    {
                        mixerLowStation.GetProcessCompleteParameter();
                    }
                    #endregion
                }

            }
            catch (System.Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp);
            }
        }

        /// <summary>
        ///  高混工艺结束参数获取完成通知
        /// </summary>
        /// <param name="HighProcessTypeEnum">类型（高混、低混）</param>
        /// <param name="ProcessConfigModel">条件信息</param>
        protected void mixerStation_ProcessCompleteParameter(SystemEnum.HighProcessTypeEnum HighProcessTypeEnum, ProcessConfigModel ProcessConfigModel)
        {
            // Completion values arrived. Both branches save end values and log them. The high
            // branch then runs OnMixerProcessComplete. The low branch advances only LowMixed and
            // LowDischarge steps marked Continue or Skip; other low step types take no further
            // action here.
            try
            {
                if (HighProcessTypeEnum == SystemEnum.HighProcessTypeEnum.HighProcess)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("保存工艺结束时间");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.配方日志.Code, HighProcessLogName);
                    #region 工艺结束时间保存
                    // End values are saved from the station's model, whose Batch may differ from
                    // CurrentProcessWorkOrder.CurrentBatch.
                    OnMixerProcessCompleteParameter(HighProcessTypeEnum, ProcessConfigModel);
                    #endregion


                    arrLog = new ArrayList();
                    arrLog.Add("混合类型：" + (HighProcessTypeEnum == SystemEnum.HighProcessTypeEnum.HighProcess ? "高混" : "低混"));
                    arrLog.Add("工单号：" + ProcessConfigModel.WorkOrderNo);
                    arrLog.Add("批次：" + ProcessConfigModel.Batch);
                    arrLog.Add("顺序：" + ProcessConfigModel.SN);
                    arrLog.Add("歩序：" + ProcessConfigModel.Type);
                    arrLog.Add("时间：" + ProcessConfigModel.MixingTime);
                    arrLog.Add("温度：" + ProcessConfigModel.Temperature);
                    arrLog.Add("速度：" + ProcessConfigModel.HighLowSpeed);
                    arrLog.Add("电流：" + ProcessConfigModel.Current);
                    arrLog.Add("完成条件：" + ProcessConfigModel.Condition);

                    Log.GetIns().WriteReadmeLog(arrLog, LogType.配方日志.Code, HighProcessLogName);


                    // Called after the record is saved, so the next step cannot start before the
                    // finished step is logged.
                    OnMixerProcessComplete();

                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("保存工艺结束时间");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.配方日志.Code, LowProcessLogName);
                    #region 工艺结束时间保存
                    OnMixerProcessCompleteParameter(HighProcessTypeEnum, ProcessConfigModel);
                    #endregion


                    arrLog = new ArrayList();
                    arrLog.Add("混合类型：" + (HighProcessTypeEnum == SystemEnum.HighProcessTypeEnum.HighProcess ? "高混" : "低混"));
                    arrLog.Add("工单号：" + ProcessConfigModel.WorkOrderNo);
                    arrLog.Add("批次：" + ProcessConfigModel.Batch);
                    arrLog.Add("顺序：" + ProcessConfigModel.SN);
                    arrLog.Add("歩序：" + ProcessConfigModel.Type);
                    arrLog.Add("时间：" + ProcessConfigModel.MixingTime);
                    arrLog.Add("温度：" + ProcessConfigModel.Temperature);
                    arrLog.Add("电流：" + ProcessConfigModel.Current);
                    arrLog.Add("完成条件：" + ProcessConfigModel.Condition);

                    Log.GetIns().WriteReadmeLog(arrLog, LogType.配方日志.Code, LowProcessLogName);


                    // Type and execute mode are read from CurrentLowProcessConfig, not from the
                    // model passed in.
                    switch (this.MixerRealTimeValueNotify.CurrentLowProcessConfig.ProcessType)
                    {
                        case SystemEnum.ProcessTypeEnum.LowMixed:
                        case SystemEnum.ProcessTypeEnum.LowDischarge:
                            if (MixerRealTimeValueNotify.CurrentLowProcessConfig.ProcessExecute == SystemEnum.ProcessExecute.ProcessContinue || this.MixerRealTimeValueNotify.CurrentLowProcessConfig.ProcessExecute == SystemEnum.ProcessExecute.ProcessSkip)
                            {
                                arrLog = new ArrayList();
                                arrLog.Add(string.Format("工艺{0} 启动完成，判断下一工艺", this.MixerRealTimeValueNotify.CurrentLowProcessConfig.ProcessType.ToString()));
                                Log.GetIns().WriteReadmeLog(arrLog, LogType.配方日志.Code, LowProcessLogName);
                                OnLowMixerProcessUpdateProcessStateAndNextProcess();//更新工艺状态
                            }

                            break;
                    }
                }
            }
            catch (System.Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp);
            }
        }

        /// <summary>
        /// 复归完成（PC上升沿Ready +工艺步结束）
        /// </summary>
        /// <param name="HighProcessTypeEnum"></param>
        /// <param name="boolMixerReset"></param>
        protected void mixerStation_MixerResetComplete(SystemEnum.HighProcessTypeEnum HighProcessTypeEnum, bool boolMixerReset)
        {

            // Reset complete. For the high mixer, true means a finished manual reset: the
            // discharge-ready flag and Ready/Measurement are cleared and the state becomes IDLE.
            // False means a cancel: end initialization starts with false. The low branch mirrors
            // this, and isLowMixerProcessStart changes only which message is logged.
            try
            {
                if (HighProcessTypeEnum == SystemEnum.HighProcessTypeEnum.HighProcess)
                {
                    if (boolMixerReset)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("高混复归完成");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.配方日志.Code, HighProcessLogName);

                        if (mixerStation != null)
                        {
                            // The discharge-ready flag is cleared so a step held for discharge is
                            // not left signalled after the reset.
                            mixerStation.HighDischargeReadyFlagWrite(false);
                        }
                        this.HMixerParametersNotify.Ready = false;
                        this.HMixerParametersNotify.Measurement = false;
                        HighProcessState = SystemEnum.RunningState.IDLE;
                    }
                    else
                    {
                        #region 复归执行完成，工艺结束初始化执行开始
                        arrLog = new ArrayList();
                        arrLog.Add("工艺暂停取消，复归执行完成，工艺结束初始化执行开始");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.配方日志.Code, HighProcessLogName);

                        if (mixerStation != null)
                        {
                            // With false, initialize-complete treats this as a cancel, yet it
                            // still goes on to MixerProcessEnd.
                            mixerStation.ProcessInitialize(false);//工艺结束初始化
                        }
                        #endregion
                    }
                }
                else
                {
                    if (boolMixerReset)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("低混复归完成");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.配方日志.Code, LowProcessLogName);
                        this.LMixerParametersNotify.Ready = false;
                        this.LMixerParametersNotify.Measurement = false;
                        LowProcessState = SystemEnum.RunningState.IDLE;
                    }
                    else
                    {
                        // Set when a high discharge triggered this low reset; both branches start
                        // the same initialization, and the flag is handled in initialize-complete.
                        if (isLowMixerProcessStart)
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("高混新批次排料，低混复归执行完成，工艺结束初始化执行开始");
                            Log.GetIns().WriteReadmeLog(arrLog, LogType.配方日志.Code, LowProcessLogName);

                            if (mixerLowStation != null)
                            {
                                mixerLowStation.ProcessInitialize(false);//工艺结束初始化
                            }
                        }
                        else
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("工艺暂停取消，复归执行完成，工艺结束初始化执行开始");
                            Log.GetIns().WriteReadmeLog(arrLog, LogType.配方日志.Code, LowProcessLogName);

                            if (mixerLowStation != null)
                            {
                                mixerLowStation.ProcessInitialize(false);//工艺结束初始化
                            }
                        }
                    }
                }
            }
            catch (System.Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp);
            }
        }

        /// <summary>
        /// 当前批次工艺排料完毕(工艺完成)
        /// </summary>
        /// <param name="isExecuteProcessEnd">工艺结束执行，强制取消，取消工艺结束初始化 false</param>
        protected void mixerStation_MixerProcessInitializeComplete(SystemEnum.HighProcessTypeEnum HighProcessTypeEnum, bool isExecuteProcessEnd)
        {
            // End initialization complete. For the high mixer, a normal end of a discharge step
            // with the low mixer in use loads the low steps and cancels the low process, so it
            // restarts for the new material; both high cases then close the batch. The low branch
            // either starts the low mixer again or clears it and tries to release a waiting high
            // discharge.
            try
            {
                if (HighProcessTypeEnum == SystemEnum.HighProcessTypeEnum.HighProcess)
                {
                    if (isExecuteProcessEnd)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("高混工艺结束，初始化执行完成");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.配方日志.Code, HighProcessLogName);

                        #region 判断低混机是否有工艺配方，有工艺触发动作
                        // The low mixer is restarted only when the finished step was a discharge
                        // and low-mixer control is enabled.
                        if (this.SystemSetting.UseLowMixerControl && this.MixerRealTimeValueNotify.CurrentProcessConfig.ProcessType == SystemEnum.ProcessTypeEnum.HighDischarge)
                        {
                            // Read by the low branches of reset-complete and initialize-complete
                            // to tell this restart apart from a pause cancel.
                            isLowMixerProcessStart = true;
                            //更新工单的工序配方
                            OnUpdateCurrentLowProcessDetail();
                            //低混工艺复归
                            arrLog = new ArrayList();
                            arrLog.Add(string.Format("高混排料批次:{0}，低混复归执行开始", this.CurrentProcessWorkOrder.CurrentBatch));
                            Log.GetIns().WriteReadmeLog(arrLog, LogType.配方日志.Code, HighProcessLogName);

                            // The low cancel should come back through reset-complete and
                            // initialize-complete with false, where the flag set above restarts
                            // the low process.
                            this.LowMixerProcessCancel();
                        }
                        #endregion

                    }
                    else
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("高混工艺暂停取消，复归执行完成，工艺初始化执行完成");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.配方日志.Code, HighProcessLogName);
                    }

                    // Runs for both a normal end and a cancel, so a cancelled batch is still
                    // recorded as done and the batch count moves on.
                    MixerProcessEnd();
                }
                else
                {
                    if (isExecuteProcessEnd)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("高混工艺结束，初始化执行完成");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.配方日志.Code, LowProcessLogName);

                        // A finished low process clears its order and step, then
                        // HighMixerDischargeRun checks whether a held high discharge can now go
                        // ahead.
                        this.CurrentLowProcessWorkOrder.Dispose();
                        this.MixerRealTimeValueNotify.CurrentLowProcessConfig.Dispose();

                        //判断高混机排料
                        HighMixerDischargeRun(true);
                    }
                    else
                    {
                        if (isLowMixerProcessStart)
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("高混新批次排料，低混复归执行完成");
                            Log.GetIns().WriteReadmeLog(arrLog, LogType.配方日志.Code, LowProcessLogName);

                            // Cleared first so a later low cancel is not taken for another
                            // restart.
                            isLowMixerProcessStart = false;

                            // No low formula means the low mixer was empty, so it starts fresh;
                            // otherwise its steps are reset and a new batch of the same order
                            // starts.
                            if (string.IsNullOrWhiteSpace(CurrentLowProcessWorkOrder.FormulaNo))
                            {
                                arrLog = new ArrayList();
                                arrLog.Add("低混为空，低混工艺重新开始");
                                Log.GetIns().WriteReadmeLog(arrLog, LogType.配方日志.Code, LowProcessLogName);
                                this.LowMixerProcessStart(true);
                            }
                            else
                            {
                                arrLog = new ArrayList();
                                arrLog.Add("低混不为空，低混工艺新批次开始");
                                Log.GetIns().WriteReadmeLog(arrLog, LogType.配方日志.Code, LowProcessLogName);

                                OnUpdateCurrentLowProcessState();
                                this.LowMixerProcessStart(false);
                            }
                        }
                        else
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("工艺暂停取消，复归执行完成，工艺初始化执行完成");
                            Log.GetIns().WriteReadmeLog(arrLog, LogType.配方日志.Code, LowProcessLogName);

                            // A cancelled low process is cleared like a finished one and may
                            // release a held high discharge.
                            this.CurrentLowProcessWorkOrder.Dispose();
                            this.MixerRealTimeValueNotify.CurrentLowProcessConfig.Dispose();

                            //判断高混机排料
                            HighMixerDischargeRun(true);
                        }
                    }
                }

            }
            catch (System.Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp);
            }
        }

        /// <summary>
        /// 高混继续执行完成
        /// </summary>
        protected void mixerStation_MixerProcessContinueComplete(SystemEnum.HighProcessTypeEnum HighProcessTypeEnum)
        {
            // Continue complete is only logged; the step keeps running, and its completion values
            // arrive through ProcessCompleteParameter.
            try
            {
                if (HighProcessTypeEnum == SystemEnum.HighProcessTypeEnum.HighProcess)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("工艺继续执行完成");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.配方日志.Code, HighProcessLogName);
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("工艺继续执行完成");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.配方日志.Code, LowProcessLogName);
                }
            }
            catch (System.Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp);
            }
        }

        /// <summary>
        ///  高混工艺跳过(取消)执行完成
        /// </summary>
        /// <param name="HighProcessTypeEnum"></param>
        protected void mixerStation_MixerProcessCancelComplete(SystemEnum.HighProcessTypeEnum HighProcessTypeEnum)
        {
            // Skip (cancel) complete is only logged; moving past the step happens when its
            // completion values arrive.
            try
            {
                if (HighProcessTypeEnum == SystemEnum.HighProcessTypeEnum.HighProcess)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("工艺跳过(取消)执行完成");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.配方日志.Code, HighProcessLogName);
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("工艺跳过(取消)执行完成");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.配方日志.Code, LowProcessLogName);

                }
            }
            catch (System.Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp);
            }
        }

        /// <summary>
        ///  高混工艺暂停执行完成(工艺暂停)
        /// </summary>
        /// <param name="HighProcessTypeEnum"></param>
        protected void mixerStation_MixerProcessPauseComplete(SystemEnum.HighProcessTypeEnum HighProcessTypeEnum)
        {
            // Pause complete. The pause dialog opens only when the matching mixer is RUNNING; the
            // high check reads the HighProcessState backing field, so a disconnect shown on the
            // button does not block it.
            try
            {
                if (HighProcessTypeEnum == SystemEnum.HighProcessTypeEnum.HighProcess)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("工艺暂停");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.配方日志.Code, HighProcessLogName);

                    //只有运行状态下才能暂停
                    if (this.HighProcessState == SystemEnum.RunningState.RUNNING)
                    {
                        this.mixerPause.Dispatcher.Invoke(new Action(() =>
                        {
                            this.mixerPause.Show();
                        }));
                    }
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("工艺暂停");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.配方日志.Code, LowProcessLogName);

                    //只有运行状态下才能暂停
                    if (this.LowProcessState == SystemEnum.RunningState.RUNNING)
                    {
                        this.mixerLowPasuse.Dispatcher.Invoke(new Action(() =>
                        {
                            this.mixerLowPasuse.Show();
                        }));
                    }
                }
            }
            catch (System.Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp);
            }
        }
        #endregion

        #region 暂停相关

        /// <summary>
        /// Writing the pause flag also copies it into the station's pause monitor item, so pause
        /// requests reach the station as well as the base state.
        /// </summary>
        protected override bool HighMixerPause
        {
            get { return base.HighMixerPause; }
            set
            {
                base.HighMixerPause = value;
                if (mixerStation != null)
                {
                    mixerStation.IMonitorDevicePause.DeviceValue = value;
                }
            }
        }

        /// <summary>
        /// The low pause flag goes to the low station's monitor item, which is skipped while
        /// mixerLowStation is null.
        /// </summary>
        protected override bool LowMixerPause
        {
            get { return base.LowMixerPause; }
            set
            {
                base.LowMixerPause = value;
                if (mixerLowStation != null)
                {
                    mixerLowStation.IMonitorDeviceLowPause.DeviceValue = value;
                }
            }
        }

        /// <summary>
        /// 继续（PC上升沿Ready位为ON+PC上升沿Start）
        /// 继续后设置工艺暂停控制权已读位为True，工艺暂停控制权可读为ON
        /// </summary>
        /// <param name="EventArgs"></param>
        /// <returns>true:继续，false:取消</returns>
        protected bool mixerPause_Continue(Object EventArgs)
        {
            // Both branches require PC control mode, which is read from HighMixerControlMode even
            // for the low mixer. Continue is stored on the step before the station is told,
            // because OnMixerProcessComplete later reads it. A bad argument type throws inside the
            // try and returns false.
            try
            {
                SystemEnum.HighProcessTypeEnum HighProcessTypeEnum = (SystemEnum.HighProcessTypeEnum)EventArgs;
                if (HighProcessTypeEnum == SystemEnum.HighProcessTypeEnum.HighProcess)
                {
                    //密炼PC上升沿Ready位为On+PC上升沿Start，密炼工艺平台工艺步暂停继续工艺步=TRUE；
                    if (this.MixerStateNotify.HighMixerControlMode)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("工艺继续执行开始");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.配方日志.Code, HighProcessLogName);

                        MixerRealTimeValueNotify.CurrentProcessConfig.ProcessExecute = SystemEnum.ProcessExecute.ProcessContinue;

                        if (mixerStation != null)
                        {
                            mixerStation.ProcessContinue();
                        }
                        return true;
                    }
                    else
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("继续工艺必须在工控状态下，本空状态下无法继续工艺");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.配方日志.Code, HighProcessLogName);
                        return false;
                    }
                }
                else
                {
                    if (this.MixerStateNotify.HighMixerControlMode)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("工艺继续执行开始");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.配方日志.Code, LowProcessLogName);

                        MixerRealTimeValueNotify.CurrentLowProcessConfig.ProcessExecute = SystemEnum.ProcessExecute.ProcessContinue;

                        if (mixerLowStation != null)
                        {
                            mixerLowStation.ProcessContinue();
                        }
                        return true;
                    }
                    else
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("继续工艺必须在工控状态下，本控状态下无法继续工艺");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.配方日志.Code, LowProcessLogName);
                        return false;
                    }
                }
            }
            catch (System.Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp);
                return false;
            }
        }

        /// <summary>
        /// 跳过  手动控制，只解决当前一剂量的问题 
        /// 跳过（PC上升沿Start沿且PC跳过工艺为ON）
        /// </summary>
        /// <param name="EventArgs"></param>
        /// <returns></returns>
        protected bool mixerPause_Skip(Object EventArgs)
        {
            // Stores Skip on the step and sends ProcessCancel. When the step's completion values
            // arrive, OnMixerProcessComplete reads Skip and clears the feed queue before
            // advancing. Both branches require PC control mode; false means nothing was sent.
            try
            {
                SystemEnum.HighProcessTypeEnum HighProcessTypeEnum = (SystemEnum.HighProcessTypeEnum)EventArgs;
                if (HighProcessTypeEnum == SystemEnum.HighProcessTypeEnum.HighProcess)
                {
                    //控制权为密炼 且工艺步状态为暂停  工艺步会进入下一步
                    if (this.MixerStateNotify.HighMixerControlMode)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("密炼机工艺跳过");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.配方日志.Code, HighProcessLogName);

                        MixerRealTimeValueNotify.CurrentProcessConfig.ProcessExecute = SystemEnum.ProcessExecute.ProcessSkip;

                        if (mixerStation != null)
                        {
                            // Skip reuses the station's cancel command; only the stored
                            // ProcessSkip value tells it apart from a cancel.
                            mixerStation.ProcessCancel();
                        }

                        return true;
                    }
                    else
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("跳过工艺必须在工控状态下，本空状态下无法跳过工艺");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.配方日志.Code, HighProcessLogName);
                        return false;
                    }
                }
                else
                {
                    if (this.MixerStateNotify.HighMixerControlMode)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("密炼机工艺跳过");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.配方日志.Code, LowProcessLogName);

                        MixerRealTimeValueNotify.CurrentLowProcessConfig.ProcessExecute = SystemEnum.ProcessExecute.ProcessSkip;

                        if (mixerLowStation != null)
                        {
                            mixerLowStation.ProcessCancel();
                        }

                        return true;
                    }
                    else
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("跳过工艺必须在工控状态下，本控状态下无法跳过工艺");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.配方日志.Code, LowProcessLogName);
                        return false;
                    }
                }
            }
            catch (System.Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp);
                return false;
            }
        }

        /// <summary>
        /// 取消 （工艺取消）   手动控制 （PC上升沿Start位为ON或PC继续工艺Start为ON） +PC复归信号为ON
        /// </summary>
        /// <param name="EventArgs"></param>
        /// <returns></returns>
        protected bool mixerPause_Cancel(Object EventArgs)
        {
            // Stores ProcessCancel and asks the station to reset with false. Reset-complete then
            // starts end initialization, and initialize-complete closes the batch. False is
            // returned outside PC control mode or on an exception.
            try
            {
                SystemEnum.HighProcessTypeEnum HighProcessTypeEnum = (SystemEnum.HighProcessTypeEnum)EventArgs;
                if (HighProcessTypeEnum == SystemEnum.HighProcessTypeEnum.HighProcess)
                {
                    if (this.MixerStateNotify.HighMixerControlMode)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("工艺取消，准备复归");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.配方日志.Code, HighProcessLogName);

                        MixerRealTimeValueNotify.CurrentProcessConfig.ProcessExecute = SystemEnum.ProcessExecute.ProcessCancel;

                        if (mixerStation != null)
                        {
                            mixerStation.PCControlReset(false);
                        }

                        return true;
                    }
                    else
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("取消工艺必须在工控状态下，本空状态下无法取消工艺");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.配方日志.Code, HighProcessLogName);
                        return false;
                    }
                }
                else
                {
                    if (this.MixerStateNotify.HighMixerControlMode)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("工艺取消，准备复归");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.配方日志.Code, LowProcessLogName);

                        MixerRealTimeValueNotify.CurrentLowProcessConfig.ProcessExecute = SystemEnum.ProcessExecute.ProcessCancel;

                        if (mixerLowStation != null)
                        {
                            mixerLowStation.PCControlReset(false);
                        }

                        return true;
                    }
                    else
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("取消工艺必须在工控状态下，本控状态下无法取消工艺");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.配方日志.Code, LowProcessLogName);
                        return false;
                    }
                }
            }
            catch (System.Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp);
                return false;
            }
        }

        #endregion

        #region 启动判断和方法
     
        #region 启动条件处理

        /// <summary>
        /// 密炼机启动判断(逻辑条件)
        /// </summary>
        /// <returns>false启动失败,true启动成功</returns>
        protected bool IsHighProcessStart()
        {
            // Start check. Any of the seven fault alarms returns false without touching the start
            // alarms. Otherwise it returns true only when the motor runs, the feed door is open
            // enough, the discharge door is closed enough and the mixer is in PC control and
            // remote. If not, each of the five start alarms is set to the opposite of its
            // condition.
            bool bolResult = false;
            try
            {
                //三秒报警
                if (this.AlarmNotify.HMixerFeedingDoorAbnormal || this.AlarmNotify.HDischargeDoorAbnormal || this.AlarmNotify.HMotorAbnormal || this.AlarmNotify.HMixerCurrentTooHigh
                    || this.AlarmNotify.HMixerTemperatureTooHigh
                    || this.AlarmNotify.ScaleCommunicationAbnormal || this.AlarmNotify.HMixerCommunicationAbnormal)
                {

                }
                else
                {
                    if (this.MixerStateNotify.HHostMotorRun && this.MixerStateNotify.HMixerFeedingDoorOpenEnough && this.MixerStateNotify.HDischargeDoorCloseEnough
                      && this.MixerStateNotify.HighMixerControlMode && this.MachineParametersNotify.Remote)
                    {
                        bolResult = true;
                    }
                    else
                    {
                        // Example: motor running, doors fine, PC control mode, not remote:
                        // HostCallLocal becomes true and the other four become false.
                        this.AlarmNotify.HMixerHostMotorStop = !this.MixerStateNotify.HHostMotorRun;
                        this.AlarmNotify.HMixerFeedingDoorNoOpenEnough = !this.MixerStateNotify.HMixerFeedingDoorOpenEnough;
                        this.AlarmNotify.HMixerDischargeDoorNoOPenEnough = !this.MixerStateNotify.HDischargeDoorCloseEnough;
                        this.AlarmNotify.HMixerControlMode = !this.MixerStateNotify.HighMixerControlMode;
                        this.AlarmNotify.HostCallLocal = !MachineParametersNotify.Remote;
                    }
                }
            }
            catch (System.Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp);
            }
            return bolResult;
        }

        /// <summary>
        /// 判断是否是排料工艺
        /// </summary>
        private void IsHighDischarge()
        {
            // Sets isHighDischarge; true means the next step may be written now, false means raise
            // discharge-ready and wait. Non-discharge steps are always true. A discharge step is
            // true without a low mixer, or with a running low mixer that is empty or has the same
            // formula below LowMixerBatch batches. An exception leaves it false.
            this.isHighDischarge = false;
            try
            {
                if (this.MixerRealTimeValueNotify.CurrentProcessConfig.ProcessType == SystemEnum.ProcessTypeEnum.HighDischarge)
                {
                    //排料工艺   写排料参数  写排料备妥信号
                    //高混合低混必须同时运行

                    arrLog = new ArrayList();
                    arrLog.Add("当前工艺是排料工艺，排料工艺执行动作判断");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.配方日志.Code, HighProcessLogName);


                    //只有排料工艺 并且执行工艺
                    if (!this.SystemSetting.UseLowMixerControl)  //没有低混机直接排料
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("当前工艺是排料工艺，无低混机，高混直接排料");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.配方日志.Code, HighProcessLogName);

                        this.isHighDischarge = true;
                    }
                    else
                    {
                        // Measurement on the low mixer stands for a running low process; if it is
                        // off, the high discharge waits.
                        if (this.LMixerParametersNotify.Measurement)//低混工艺开始
                        {
                            if (string.IsNullOrWhiteSpace(this.CurrentLowProcessWorkOrder.FormulaNo))
                            {
                                arrLog = new ArrayList();
                                arrLog.Add("当前工艺是排料工艺，有低混机，低混工艺为空，高混排料准备");
                                Log.GetIns().WriteReadmeLog(arrLog, LogType.配方日志.Code, HighProcessLogName);
                                this.isHighDischarge = true;
                            }
                            else if (CurrentProcessWorkOrder.FormulaNo == CurrentLowProcessWorkOrder.FormulaNo && this.CurrentLowProcessWorkOrder.LowBatchList.Count() < this.SystemSetting.LowMixerBatch)
                            {
                                arrLog = new ArrayList();
                                arrLog.Add("当前工艺是排料工艺，有低混机，高混排料满足条件(高混和低混配方一致且低混批次未到达)，高混排料准备");
                                Log.GetIns().WriteReadmeLog(arrLog, LogType.配方日志.Code, HighProcessLogName);
                                this.isHighDischarge = true;
                            }
                            else
                            {
                                arrLog = new ArrayList();
                                arrLog.Add("当前工艺是排料工艺，有低混机，高混排料不满足条件(高混和低混不配方一致或低混批次未到达)，写排料备妥信号");
                                Log.GetIns().WriteReadmeLog(arrLog, LogType.配方日志.Code, HighProcessLogName);
                                this.isHighDischarge = false;
                            }
                        }
                        else
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("当前工艺是排料工艺，有低混机，低混机未运行, 准备写排料备妥信号");
                            Log.GetIns().WriteReadmeLog(arrLog, LogType.配方日志.Code, HighProcessLogName);
                            this.isHighDischarge = false;
                        }
                    }

                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add(string.Format("当前工艺不是排料工艺，工艺：{0}，准备写工艺参数", this.MixerRealTimeValueNotify.CurrentProcessConfig.Type));
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.配方日志.Code, HighProcessLogName);
                    this.isHighDischarge = true;
                }
            }
            catch (System.Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp);
            }
        }
        #endregion
        #endregion

        #region 显示当前工艺流程及更新工艺



        /// <summary>
        /// 显示高混工艺
        /// </summary>
        /// <param name="isDischargeReady">是否是排料备妥</param>
        private void ShowHighProcess(bool isDischargeReady = false)
        {
            // Stores the discharge-ready flag and fills the three display rows from the first
            // three steps at Default or Running, in list order. With fewer steps the remaining
            // rows stay cleared; with discharge-ready set, the top row shows the W1028 word text
            // in LanguageCode instead of the step message.
            try
            {
                this.isDischargeReady = isDischargeReady;

                this.TopProcessConfig.Dispose();
                this.CenterProcessConfig.Dispose();
                this.BottomProcessConfig.Dispose();
                if (this.CurrentProcessWorkOrder.listProcessConfigModels != null && CurrentProcessWorkOrder.listProcessConfigModels.Count > 0)
                {
                    // Steps after the third still increase i but match no case, so they are not
                    // shown.
                    int i = 1;
                    foreach (var itemProcess in CurrentProcessWorkOrder.listProcessConfigModels.Where(ps => ps.ProcessStepState == SystemEnum.ProcessStepStateEnum.Default || ps.ProcessStepState == SystemEnum.ProcessStepStateEnum.Running))
                    {
                        switch (i)
                        {
                            case 1:
                                this.TopProcessConfig.SN = itemProcess.SN;
                                if (isDischargeReady)
                                {
                                    this.TopProcessConfig.ProcessMassage = string.Join("/", ProcessWordCodeModel.ListWordCodeModels.Where(code => code.ControlName == "W1028" && code.LanguageCode == this.LanguageCode).Select(code => code.LanguageText));
                                }
                                else
                                    this.TopProcessConfig.ProcessMassage = itemProcess.ProcessMassage;
                                break;
                            case 2:
                                this.CenterProcessConfig.SN = itemProcess.SN;
                                this.CenterProcessConfig.ProcessMassage = itemProcess.ProcessMassage;
                                break;
                            case 3:
                                this.BottomProcessConfig.SN = itemProcess.SN;
                                this.BottomProcessConfig.ProcessMassage = itemProcess.ProcessMassage;
                                break;
                        }
                        ++i;
                    }
                }
            }
            catch (System.Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp);
            }
        }

        /// <summary>
        /// Marks the running step complete. After the last step it starts end initialization with
        /// true, which leads to MixerProcessEnd. Otherwise it picks the next step and either writes
        /// it or raises discharge-ready, depending on isHighDischarge. If no next step is found,
        /// nothing is sent.
        /// </summary>
        protected override void OnMixerProcessUpdateProcessStateAndNextProcess()
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add(string.Format("工单号{0}，批次号{1}，工艺当前步{2}", this.CurrentProcessWorkOrder.WorkOrderNo, this.CurrentProcessWorkOrder.CurrentBatch, this.MixerRealTimeValueNotify.CurrentProcessConfig.ProcessType));
                Log.GetIns().WriteReadmeLog(arrLog, LogType.配方日志.Code, HighProcessLogName);


                this.UpdateCurrentProcessComplete();
                // CurrentProcessIsEnd is inherited and decides whether the step just completed was
                // the last one of the batch.
                if (this.CurrentProcessIsEnd())
                {
                    arrLog = new ArrayList();
                    arrLog.Add("当前工艺是最后工艺，工艺结束初始化执行开始");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.配方日志.Code, HighProcessLogName);

                    if (mixerStation != null)
                    {
                        mixerStation.ProcessInitialize(true);//工艺结束初始化
                    }
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("当前步为不是工艺的最后一步");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.配方日志.Code, HighProcessLogName);

                    //执行下一工艺步

                    if (this.UpdateCurrentProcessStep())
                    {
                        // isHighDischarge was just set by UpdateCurrentProcessStep for the newly
                        // chosen step.
                        if (this.isHighDischarge)
                        {
                            //下一工艺步写下一步参数  如果是排料，写排料备妥，如果不是，写工艺参数
                            if (mixerStation != null)
                            {
                                mixerStation.ProcessWrite();
                            }
                        }
                        else
                        {
                            //写工艺排料备妥
                            if (mixerStation != null)
                            {
                                // The step stays picked but unwritten; HighMixerDischargeRun
                                // writes it later when the low mixer starts or finishes.
                                mixerStation.HighDischargeReadyFlagWrite(true);
                            }
                        }
                    }
                }
            }
            catch (System.Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp);
            }
        }

        #endregion

        #region 处理工艺完结之后的业务操作
        /// <summary>
        /// 工艺结束后续操作
        /// </summary>
        private void MixerProcessEnd()
        {
            // Closes a high batch on a background task, so the station callback returns at once.
            // It records completion and the finished batch, then either ends the order and resets,
            // or moves to the next batch and writes its first step. Errors are logged inside the
            // task.
            try
            {
                Task task = new Task(new Action(() =>
                {
                    try
                    {

                        arrLog = new ArrayList();
                        arrLog.Add("高混当前批次所有工艺完成");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.配方日志.Code, HighProcessLogName);

                        #region 工单结束
                        try
                        {
                            AutoScale.Model.AWS.WorkOrderCompletionModel model_WorkOrderCompletion = new AutoScale.Model.AWS.WorkOrderCompletionModel();
                            // The completion record and the database count use the batch that just
                            // finished, before any increment below.
                            model_WorkOrderCompletion.WorkOrderNo = CurrentProcessWorkOrder.WorkOrderNo;
                            model_WorkOrderCompletion.Batch = CurrentProcessWorkOrder.CurrentBatch;
                            AddWorkOrderCompletion(model_WorkOrderCompletion);

                            CustomModel.WorkOrderModel workOrderModel = listWorkOrders.Where(ln => ln.LineNo == CurrentProcessWorkOrder.LineNo).FirstOrDefault();
                            if (workOrderModel != null)
                            {
                                // Stored on the queued order so a later
                                // OnUpdateCurrentProcessDetail resumes at the next batch.
                                workOrderModel.CurrentProcessBatch = this.CurrentProcessWorkOrder.CurrentBatch;
                            }
                            b_WorkOrder.UpdateWorkOrderFinishBatch(new AutoScale.Model.WorkOrderModel() { FinishBatchNum = this.CurrentProcessWorkOrder.CurrentBatch, WorkOrderNo = CurrentProcessWorkOrder.WorkOrderNo });
                        }
                        catch (System.Exception exp)
                        {
                            Log.GetIns().WriteErrorLog(exp, LogType.异常日志.Code);
                        }
                        #endregion

                        #region 密炼工艺完成 批次判断
                        // Example: FinishBatch 10 and CurrentBatch 10 ends the order; CurrentBatch
                        // 9 starts batch 10.
                        if (this.CurrentProcessWorkOrder.FinishBatch <= this.CurrentProcessWorkOrder.CurrentBatch)
                        {//完成工艺批次后工单完成
                            #region 工单完成
                            //工单完成状态
                            try
                            {
                                // Complete when FinishBatch has reached Batch. Otherwise manual
                                // completion gives Complete and anything else Error; for example,
                                // FinishBatch lowered to 6 of 10 ends as Error unless isComplete
                                // was set.
                                this.OnUpdateWorkOrderState(new AutoScale.Model.WorkOrderModel() { OrderState = CurrentProcessWorkOrder.FinishBatch >= CurrentProcessWorkOrder.Batch ? (int)OrderStateEnum.Complete : CurrentProcessWorkOrder.isComplete ? (int)OrderStateEnum.Complete : (int)OrderStateEnum.Error, WorkOrderNo = CurrentProcessWorkOrder.WorkOrderNo });
                            }
                            catch (System.Exception exp)
                            {
                                Log.GetIns().WriteErrorLog(exp, LogType.异常日志.Code);
                            }

                            arrLog = new ArrayList();
                            arrLog.Add("PC Ready 讯号 OFF 启动");
                            Log.GetIns().WriteReadmeLog(arrLog, LogType.生产日志.Code);

                            // PCControlReset is the inherited method here, not the station's.
                            // OnMixerReset then clears the process records and resets the station
                            // with true.
                            this.PCControlReset(false);
                            //密炼机复归处理
                            this.OnMixerReset();
                            #endregion
                        }
                        else
                        {//开始工艺下一批次
                            // The next batch reuses the same steps: they are reset to Default and
                            // the first one is written directly, without the discharge-hold check.
                            this.CurrentProcessWorkOrder.CurrentBatch++;

                            //更新工艺工序状态,	工艺步顺序	状态
                            this.OnUpdateCurrentProcessState();
                            //执行工序配方更新工序批量
                            if (this.UpdateCurrentProcessStep())
                            {
                                if (mixerStation != null)
                                {
                                    //更新到高混PLC
                                    mixerStation.ProcessWrite();
                                }
                            }
                        }
                        #endregion
                    }
                    catch (System.Exception exp)
                    {
                        Log.GetIns().WriteErrorLog(exp);
                    }
                }));
                task.Start();
            }
            catch (System.Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp);
            }
        }

        /// <summary>
        /// 低混启动或低混工艺结束后，判断高混排料
        /// </summary>
        /// <param name="isLowMixerEnd">低混工艺结束</param>
        protected void HighMixerDischargeRun(bool isLowMixerEnd)
        {
            // Called when the low mixer starts or finishes. If the high mixer is running a
            // discharge step that is waiting or marked ready, the display is redrawn and the step
            // is written. If the high mixer is not running, the low mixer is reset. The flag
            // changes only the log text, and exceptions are discarded without logging.
            try
            {
                if (this.HMixerParametersNotify.Measurement)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("低混运行启动或低混工艺结束，高混运行中");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.配方日志.Code, HighProcessLogName);

                    // HWaitDischarge or a display marked discharge-ready both mean the discharge
                    // step was held by IsHighDischarge.
                    if (this.MixerRealTimeValueNotify.CurrentProcessConfig.ProcessType == SystemEnum.ProcessTypeEnum.HighDischarge && (this.AlarmNotify.HWaitDischarge || this.isDischargeReady))
                    {
                        if (isLowMixerEnd)
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("低混工艺结束，高混排料");
                            Log.GetIns().WriteReadmeLog(arrLog, LogType.配方日志.Code, HighProcessLogName);
                        }
                        else
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("低混运行启动，高混排料");
                            Log.GetIns().WriteReadmeLog(arrLog, LogType.配方日志.Code, HighProcessLogName);
                        }

                        this.ShowHighProcess(false);    //显示工艺
                        if (mixerStation != null)
                        {
                            mixerStation.ProcessWrite();
                        }
                    }
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("低混运行启动或低混工艺结束，高混待机中，低混待机");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.配方日志.Code, HighProcessLogName);

                    // With the high mixer idle there is nothing to release, so the low side is
                    // reset.
                    this.OnLowMixerReset();
                }
            }
            catch (Exception)
            {
            }
        }

        #region 低混工艺
        /// <summary>
        /// 显示低混工艺
        /// </summary>
        protected virtual void ShowLowProcess()
        {
        }

        /// <summary>
        /// 更新低混工单工序配方
        /// </summary>
        protected virtual void OnUpdateCurrentLowProcessDetail()
        {
        }

        /// <summary>
        /// 更新低混工艺状态
        /// </summary>
        protected virtual void OnUpdateCurrentLowProcessState()
        {
        }

        /// <summary>
        /// 低混更新工艺状态并执行下一工艺
        /// </summary>
        protected virtual void OnLowMixerProcessUpdateProcessStateAndNextProcess()
        {
        }

        /// <summary>
        /// 低混工艺取消
        /// </summary>
        protected virtual void LowMixerProcessCancel()
        {
        }

        /// <summary>
        /// 低混工艺启动
        /// </summary>
        /// <param name="isNewStart">重新开始</param>
        protected virtual void LowMixerProcessStart(bool isNewStart)
        {
        }
        #endregion

        #region 工艺参数记录
        /// <summary>
        /// 保存工艺开始参数
        /// </summary>
        protected void OnMixerProcessStartParameter(SystemEnum.HighProcessTypeEnum HighProcessTypeEnum, CustomModel.WorkOrderModel currentProcessWorkOrder, ProcessConfigNotify currentProcessConfig)
        {
            // Saves a step's start as records sharing order, batch, step type and SN: start time,
            // set time, temperature, condition, and for the high mixer also speed. High steps give
            // five records and low steps four, all sent in one AddProcessTypeRecord call.
            try
            {
                List<AutoScale.Model.AWS.ProcessTypeRecordModel> listRecords = new List<AutoScale.Model.AWS.ProcessTypeRecordModel>();
                // The factory captures the order and step passed in, so each call fills only the
                // attribute columns.
                Func<string, string, string, string, AutoScale.Model.AWS.ProcessTypeRecordModel> createRecord = (attributeGroup, attributeID, attributeName, attributeValue) => new AutoScale.Model.AWS.ProcessTypeRecordModel()
                {
                    WorkOrderNo = currentProcessWorkOrder.WorkOrderNo,
                    Batch = currentProcessWorkOrder.CurrentBatch,
                    ProcessType = currentProcessConfig.Type,
                    ProcessSN = currentProcessConfig.SN,
                    AttributeGroup = attributeGroup,
                    AttributeID = attributeID,
                    AttributeName = attributeName,
                    AttributeValue = attributeValue
                };

                // The time is formatted with DateTime.ToString, which follows the current culture.
                listRecords.Add(createRecord("ProcessTime", "Start", "工艺开始时间", DateTime.Now.ToString()));
                listRecords.Add(createRecord("Time", "Setting", "时间", currentProcessConfig.MixingTime.ToString()));
                listRecords.Add(createRecord("Temperature", "Setting", "温度", currentProcessConfig.Temperature.ToString()));
                if (HighProcessTypeEnum == SystemEnum.HighProcessTypeEnum.HighProcess)
                {
                    // Speed is read from the shared high step record; for a high call this is the
                    // same object passed as currentProcessConfig.
                    listRecords.Add(createRecord("Speed", "Setting", "转速", this.MixerRealTimeValueNotify.CurrentProcessConfig.HighLowSpeed.ToString()));
                }
                listRecords.Add(createRecord("Condition", "Setting", "完成条件", currentProcessConfig.Condition.ToString()));

                AddProcessTypeRecord(listRecords);
            }
            catch (System.Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp);
            }
        }

        /// <summary>
        /// 保存工艺结束参数
        /// </summary>
        protected void OnMixerProcessCompleteParameter(SystemEnum.HighProcessTypeEnum HighProcessTypeEnum, ProcessConfigModel ProcessConfigModel)
        {
            // Saves a step's end values from the station's model, including its own Batch. High
            // steps give six records and low steps five. Rubber and main feed-in steps mark the
            // time as Complete, the others as End.
            try
            {
                List<AutoScale.Model.AWS.ProcessTypeRecordModel> listRecords = new List<AutoScale.Model.AWS.ProcessTypeRecordModel>();
                Func<string, string, string, string, AutoScale.Model.AWS.ProcessTypeRecordModel> createRecord = (attributeGroup, attributeID, attributeName, attributeValue) => new AutoScale.Model.AWS.ProcessTypeRecordModel()
                {
                    WorkOrderNo = ProcessConfigModel.WorkOrderNo,
                    Batch = ProcessConfigModel.Batch,
                    ProcessType = ProcessConfigModel.Type,
                    ProcessSN = ProcessConfigModel.SN,
                    AttributeGroup = attributeGroup,
                    AttributeID = attributeID,
                    AttributeName = attributeName,
                    AttributeValue = attributeValue
                };

                //工艺类型22、23记为完成时间，其余记为结束时间
                bool isCompleteType = ProcessConfigModel.Type == (int)SystemEnum.ProcessTypeEnum.HighRubberFeedin || ProcessConfigModel.Type == (int)SystemEnum.ProcessTypeEnum.HighMainFeedin;
                if (isCompleteType)
                    listRecords.Add(createRecord("ProcessTime", "Complete", "工艺完成时间", DateTime.Now.ToString()));
                else
                    listRecords.Add(createRecord("ProcessTime", "End", "工艺结束时间", DateTime.Now.ToString()));
                // These are the values reported by the station at completion, stored under the
                // Actual attribute ID next to the Setting rows written at start.
                listRecords.Add(createRecord("Time", "Actual", "时间", ProcessConfigModel.MixingTime.ToString()));
                listRecords.Add(createRecord("Temperature", "Actual", "温度", ProcessConfigModel.Temperature.ToString()));
                listRecords.Add(createRecord("Current", "Actual", "电流", ProcessConfigModel.Current.ToString()));
                if (HighProcessTypeEnum == SystemEnum.HighProcessTypeEnum.HighProcess)
                {
                    listRecords.Add(createRecord("Speed", "Actual", "转速", ProcessConfigModel.HighLowSpeed.ToString()));
                }
                listRecords.Add(createRecord("Condition", "Actual", "完成条件", ProcessConfigModel.Condition.ToString()));

                AddProcessTypeRecord(listRecords);
            }
            catch (System.Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp);
            }
        }
        #endregion

        #region 工艺数据实时收集
        /// <summary>
        /// 开启工艺数据实时收集
        /// </summary>
        protected void AddProcessDataCollectionRealTime()
        {
            // Started once by the constructor: an endless loop that samples every ten seconds
            // whichever mixer has Measurement set. It has no stop condition, so it holds a
            // thread-pool thread for the life of the process.
            try
            {
                Task task = new Task(new Action(() =>
                {
                    try
                    {
                        while (true)
                        {
                            try
                            {
                                // High and low are checked separately, so both are sampled in the
                                // same pass when both run.
                                if (this.HMixerParametersNotify.Measurement)
                                {
                                    AddHighProcessDataCollection();
                                }
                                if (this.LMixerParametersNotify.Measurement)
                                {
                                    AddLowProcessDataCollection();
                                }
                            }
                            catch (System.Exception exp)
                            {
                                Log.GetIns().WriteErrorLog(exp, LogType.异常日志.Code);
                            }
                            // The wait also follows a failed pass, so a lasting fault is logged at
                            // most once every ten seconds.
                            Thread.Sleep(10000);
                        }
                    }
                    catch (System.Exception exp)
                    {
                        Log.GetIns().WriteErrorLog(exp, LogType.异常日志.Code);
                    }
                }));
                task.Start();
            }
            catch (System.Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp);
            }
        }

        /// <summary>
        /// 收集高混工艺数据
        /// </summary>
        protected void AddHighProcessDataCollection()
        {
            // Writes two samples, temperature and current, for the running high batch with fixed
            // LineID and MachineType 1. Nothing is written while the order number is blank or
            // CurrentBatch is 0, as after a reset.
            try
            {
                List<AutoScale.Model.AWS.ProcessDataCollectionModel> listDataCollection = new List<AutoScale.Model.AWS.ProcessDataCollectionModel>();
                if (!string.IsNullOrWhiteSpace(CurrentProcessWorkOrder.WorkOrderNo) && CurrentProcessWorkOrder.CurrentBatch > 0)
                {
                    if (this.MixerRealTimeValueNotify.CurrentProcessConfig != null)
                    {
                        listDataCollection.Clear();
                        listDataCollection.Add(new AutoScale.Model.AWS.ProcessDataCollectionModel() { WorkOrderNo = CurrentProcessWorkOrder.WorkOrderNo, Batch = CurrentProcessWorkOrder.CurrentBatch, LineID = 1, MachineType = 1, ProcessType = this.MixerRealTimeValueNotify.CurrentProcessConfig.Type, AttributeID = "Temperature", AttributeName = "温度", AttributeValue = this.MixerRealTimeValueNotify.mixerRealTimeParameterNotify.Temperature.ToString() });
                        listDataCollection.Add(new AutoScale.Model.AWS.ProcessDataCollectionModel() { WorkOrderNo = CurrentProcessWorkOrder.WorkOrderNo, Batch = CurrentProcessWorkOrder.CurrentBatch, LineID = 1, MachineType = 1, ProcessType = this.MixerRealTimeValueNotify.CurrentProcessConfig.Type, AttributeID = "Current", AttributeName = "电流", AttributeValue = this.MixerRealTimeValueNotify.mixerRealTimeParameterNotify.Current.ToString() });
                    }
                    // The list is empty only when CurrentProcessConfig is null, which skips the
                    // database call.
                    if (listDataCollection.Count > 0)
                        b_Process.AddProcessDataCollection(listDataCollection, false);
                }
            }
            catch (System.Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp);
            }
        }

        /// <summary>
        /// 收集低混工艺数据
        /// </summary>
        protected void AddLowProcessDataCollection()
        {
            try
            {
                List<AutoScale.Model.AWS.ProcessDataCollectionModel> listDataCollection = new List<AutoScale.Model.AWS.ProcessDataCollectionModel>();
                // The low mixer also needs a formula number before it is sampled, since an empty
                // low mixer keeps its order number blank or cleared.
                if (!string.IsNullOrWhiteSpace(CurrentLowProcessWorkOrder.WorkOrderNo) && !string.IsNullOrWhiteSpace(CurrentLowProcessWorkOrder.FormulaNo) && CurrentLowProcessWorkOrder.CurrentBatch > 0)
                {
                    if (this.MixerRealTimeValueNotify.CurrentLowProcessConfig != null)
                    {
                        listDataCollection.Clear();
                        listDataCollection.Add(new AutoScale.Model.AWS.ProcessDataCollectionModel() { WorkOrderNo = CurrentLowProcessWorkOrder.WorkOrderNo, Batch = CurrentLowProcessWorkOrder.CurrentBatch, LineID = 1, MachineType = 1, ProcessType = this.MixerRealTimeValueNotify.CurrentLowProcessConfig.Type, AttributeID = "Temperature", AttributeName = "温度", AttributeValue = this.MixerRealTimeValueNotify.mixerLowRealTimeParameterNotify.Temperature.ToString() });
                        listDataCollection.Add(new AutoScale.Model.AWS.ProcessDataCollectionModel() { WorkOrderNo = CurrentLowProcessWorkOrder.WorkOrderNo, Batch = CurrentLowProcessWorkOrder.CurrentBatch, LineID = 1, MachineType = 1, ProcessType = this.MixerRealTimeValueNotify.CurrentLowProcessConfig.Type, AttributeID = "Current", AttributeName = "电流", AttributeValue = this.MixerRealTimeValueNotify.mixerLowRealTimeParameterNotify.Current.ToString() });
                    }
                    if (listDataCollection.Count > 0)
                        b_Process.AddProcessDataCollection(listDataCollection, false);
                }
            }
            catch (System.Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp);
            }
        }

        /// <summary>
        /// 后台删除之前未处理的工艺批次
        /// </summary>
        protected void DeletePossibleProcessRemains(string WorkOrderNo, int Batch)
        {
            // Deletes leftover records of one batch on a BackgroundWorker. RunWorkerAsync returns
            // at once, so the caller continues before the delete finishes; errors are logged on
            // the worker thread.
            try
            {
                using (BackgroundWorker worker = new BackgroundWorker())
                {
                    worker.DoWork += (send, args) =>
                    {
                        try
                        {
                            b_Process.DeletePossibleProcessRemains(WorkOrderNo, Batch);
                        }
                        catch (System.Exception exp)
                        {
                            Log.GetIns().WriteErrorLog(exp, LogType.异常日志.Code);
                        }
                    };
                    worker.RunWorkerCompleted += (send, args) =>
                    {
                        worker.Dispose();
                    };
                    worker.RunWorkerAsync();
                }
            }
            catch (System.Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp);
            }
        }
        #endregion


        /// <summary>
        /// 有高混机，排料完成，给主磅主副料完成
        /// </summary>
        protected override void OnMixerMainProcessComplete()
        {
            try
            {
                // Only in remote mode: the first line number is queued once for a main-scale call,
                // then MeteringCompleteDischargeJudge checks whether to discharge. An empty line
                // array or an already queued line does nothing.
                if (MachineParametersNotify.Remote)
                {
                    if (strLineNo.Length > 0)
                    {
                        if (!this.FeedingSelectQueue.Select(ln => ln.LineNo).Contains(strLineNo[0]))
                        {
                            //入主副液 主磅称量机主磅秤自动卸料      
                            this.FeedingSelectQueue.Add(new CallSelectModel() { LineNo = strLineNo[0] });

                            #region 有高混机时判断排料工艺
                            this.MeteringCompleteDischargeJudge();
                            #endregion
                        }
                    }
                }
            }
            catch (System.Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp);
            }
        }
        #endregion

        /// <summary>
        /// 重写叫料处理 手动叫料
        /// </summary>
        protected override void OnLocalCallA()
        {
            try
            {
                // A local call-button press is passed to the base flow only outside PC control
                // mode; in PC control mode the mixer steps do the calling.
                if (!this.MixerStateNotify.HighMixerControlMode)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("当前为本控端，执行叫料流程");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.生产日志.Code);

                    base.OnLocalCallA();
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("当前为工控端，工控不支持按钮叫料");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.生产日志.Code);
                }
            }
            catch (System.Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp);
            }
        }

        /// <summary>
        /// 重写远程叫料处理
        /// </summary>
        protected override void OnRemoteCallA()
        {
            try
            {
                // Remote call requests are only logged; no queue or scale action follows.
                arrLog = new ArrayList();
                arrLog.Add("当前为远端叫料，工控不支持远端叫料");
                Log.GetIns().WriteReadmeLog(arrLog, LogType.生产日志.Code);
            }
            catch (System.Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp);
            }
        }

        #region 主磅排料回调业务
        /// <summary>
        /// 重写开始排料处理
        /// </summary>
        protected override void OnMainDischargeStart()
        {
            try
            {
                // The discharge start time belongs to a mixer step, so it is saved only in PC
                // control mode.
                if (this.MixerStateNotify.HighMixerControlMode)
                {
                    OnMixerDischargingStartTime();//保存排料开始时间
                }
            }
            catch (System.Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp);
            }
        }

        protected void OnALLScaleDischargeComplete2()
        {
            // Main-scale discharge end. Every AutoDischarge scale formula must have all its
            // sections done before the batch counts as complete. A complete batch records the
            // finished batch locally and then meters the next batch or ends the local order. In
            // all cases the discharge flag and call queue are cleared, and in remote mode the
            // mixer step moves on.
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("本地排料完成");
                Log.GetIns().WriteReadmeLog(arrLog, LogType.生产日志.Code);

                decimal decimalSelectedScalesWeight = 0;
                //排料完成判断
                //1. 主磅秤自动化段是否全部完成
                //2. 液料秤自动化段是否全部完成
                bool boolComplete = true;
                foreach (ScaleFormulaModel item in CurrentWorkOrder.listScaleFormulas.Where(ft => ft.ScaleFormulaType == SystemEnum.FormulaType.AutoDischarge))
                {
                    int selectedScaleNum = 0;
                    // Host, deputy and liquid scales map to indexes 0, 1 and 2; other types stay
                    // 0. For example, with two configured scale types, a liquid formula has no
                    // index and is left out of the check.
                    switch (item.ScaleType)
                    {
                        case SystemEnum.ScaleType.HostScale:
                            selectedScaleNum = 0;
                            break;
                        case SystemEnum.ScaleType.DeputyScale:
                            selectedScaleNum = 1;
                            break;
                        case SystemEnum.ScaleType.LiquidScale:
                            selectedScaleNum = 2;
                            break;
                    }
                    if (this.SystemSetting.ScaleType.Count() > selectedScaleNum)
                    {
                        // A liquid scale with middle sections must reach MiddleDischargeComplete;
                        // every other scale must reach DischargeComplete. The first unfinished
                        // formula stops the loop.
                        if (SystemSetting.ScaleType[selectedScaleNum].ToString().ToUpper() == "L" && this.SystemSetting.liquidMSection)
                        {
                            if (item.listSectionFormulas.Where(sms => sms.sectionFormulaState != SystemEnum.SectionFormulaEnum.MiddleDischargeComplete).Count() > 0)
                            {
                                boolComplete = false;
                                break;
                            }
                            foreach (SectionFormulaModel itemSectionFormulaModel in item.listSectionFormulas)
                            {
                                decimalSelectedScalesWeight += itemSectionFormulaModel.listFormulaDetails.Sum(av => av.ActualValue);
                            }
                        }
                        else
                        {
                            if (item.listSectionFormulas.Where(sms => sms.sectionFormulaState != SystemEnum.SectionFormulaEnum.DischargeComplete).Count() > 0)
                            {
                                boolComplete = false;
                                break;
                            }
                            foreach (SectionFormulaModel itemSectionFormulaModel in item.listSectionFormulas)
                            {
                                decimalSelectedScalesWeight += itemSectionFormulaModel.listFormulaDetails.Sum(av => av.ActualValue);
                            }
                        }

                    }
                }
                if (boolComplete)
                {
                    #region 只有最外层工控排完料，批次自动加1
                    //排完重量之前做好还原
                    if (MachineParametersNotify.Loacl)
                    {
                        if (listWorkOrders.Count > 0)
                        {
                            try
                            {
                                AutoScale.Model.AWS.WorkOrderCompletionModel model_WorkOrderCompletion = new AutoScale.Model.AWS.WorkOrderCompletionModel();
                                model_WorkOrderCompletion.WorkOrderNo = this.CurrentWorkOrder.WorkOrderNo;
                                model_WorkOrderCompletion.Batch = this.CurrentWorkOrder.CurrentBatch;
                                AddWorkOrderCompletion(model_WorkOrderCompletion);

                                b_WorkOrder.UpdateWorkOrderFinishBatch(new AutoScale.Model.WorkOrderModel() { FinishBatchNum = this.CurrentWorkOrder.CurrentBatch, WorkOrderNo = this.CurrentWorkOrder.WorkOrderNo });
                            }
                            catch (System.Exception exp)
                            {
                                Log.GetIns().WriteErrorLog(exp, LogType.异常日志.Code);
                            }
                        }
                    }
                    #endregion

                    #region 投料称判断批次
                    // Example: FinishBatch 5 and CurrentBatch 3 starts metering batch 4 for the
                    // first queued order; at CurrentBatch 5 the local order ends.
                    if (CurrentWorkOrder.FinishBatch > CurrentWorkOrder.CurrentBatch)
                    {
                        if (listWorkOrders.Count > 0)
                        {
                            bool boolScaleMeasurement = OnUpdateCurrentBatchFormula(listWorkOrders[0].LineNo);
                            if (boolScaleMeasurement)
                            {
                                OnLed_ProBatchUpt();
                                /*当前批次称量开始*/
                                BatchStartMetering();
                            }
                        }
                    }
                    else
                    {

                        if (MachineParametersNotify.Loacl)
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("主磅本地端，计量结束");
                            Log.GetIns().WriteReadmeLog(arrLog, LogType.生产日志.Code);
                        }
                        LocalWorkOrderEnd(true);
                    }
                    #endregion
                }


                // The discharge flag is lowered only while the discharge light is on.
                if (LightsNotify.ADischarge)
                {
                    ScaleDischargeFlag(false);
                }


                // Emptied whether or not the batch finished, so the next mixer step issues a fresh
                // call.
                FeedingSelectQueue.Clear();

                // In remote mode the end of discharge moves the mixer step on.
                if (MachineParametersNotify.Remote)
                    this.OnMainDischargingCompleteNextProcess();
            }
            catch (System.Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp);
            }
        }


        /// <summary>
        /// 排料完成后下一步动作
        /// </summary>
        protected override void OnMainDischargingCompleteNextProcess()
        {
            // With high-mixer control enabled and PC control mode on, the end of discharge saves
            // its time and completes the feed step, starting the next step. Otherwise the base
            // flow handles it.
            try
            {
                if (this.SystemSetting.UseHighMixerControl)
                {
                    if (this.MixerStateNotify.HighMixerControlMode)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("主磅投料完成 当前为工控端，执行工控工艺下一步");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.生产日志.Code);

                        this.OnMixerDischargingEndTime();//保存排料结束时间
                        this.OnMixerProcessUpdateProcessStateAndNextProcess();//更新工艺状态，如果有多剂量的话开始下一剂量
                    }
                    else
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("主磅投料完成 当前为本控端，执行本控工艺下一步");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.生产日志.Code);

                        base.OnMainDischargingCompleteNextProcess();
                    }
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("主磅投料完成 当前为本控端，执行本控工艺下一步");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.生产日志.Code);

                    base.OnMainDischargingCompleteNextProcess();
                }
            }
            catch (System.Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp);
            }
        }
        #endregion

        #region 胶料秤业务
        protected override void OnMixerRubberProcessComplete()
        {
            try
            {
                // Only in remote mode: the "Rubber" marker is queued once and the remote call
                // handler decides whether to discharge; a second call while the marker is queued
                // does nothing.
                if (this.MachineParametersNotify.Remote)
                {
                    #region 叫料
                    if (!this.RubberFeedingQueue.Select(ln => ln.LineNo).Contains("Rubber"))
                    {
                        this.RubberFeedingQueue.Add(new CallSelectModel() { LineNo = "Rubber" });
                        #region 有胶料时判断排料工艺
                        this.OnRubberRemoteCallComplete();
                        #endregion
                    }
                    #endregion
                }
            }
            catch (System.Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp);
            }
        }

        #region 胶料btn手动
        protected override void OnRubberLocalManualComplete()
        {
            // Ends a manual rubber feed: the call queue is emptied, every section not at Discharge
            // is dropped, and the local order ends.
            try
            {
                this.RubberFeedingQueue.Clear();
                this.CurrentRubberWorkOrder.listRubberSectionFormulas.RemoveAll(meterState => meterState.sectionFormulaState != SystemEnum.SectionFormulaEnum.Discharge);
                this.LocalWorkOrderEnd(false);
            }
            catch (Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp);
            }
        }
        #endregion

        #region 胶料PC批次控制自动模式
        protected override void OnRubberRemoteManualComplete()
        {
            // In PC control mode, switching the rubber scale to manual during a rubber feed-in
            // step with a pending call drops the call and the unfinished sections, then completes
            // the step and moves on. Outside PC control mode the base flow runs.
            try
            {
                if (MixerStateNotify.HighMixerControlMode)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("胶料秤切手动, 当前为工控端，执行工控工艺下一步");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.生产日志.Code);

                    if (this.MixerRealTimeValueNotify.CurrentProcessConfig.ProcessType == SystemEnum.ProcessTypeEnum.HighRubberFeedin)
                    {
                        if (this.RubberFeedingQueue.Count > 0)
                        {
                            this.RubberFeedingQueue.Clear();
                            this.CurrentRubberWorkOrder.listRubberSectionFormulas.RemoveAll(meterState => meterState.sectionFormulaState != SystemEnum.SectionFormulaEnum.Discharge);

                            this.OnMixerProcessUpdateProcessStateAndNextProcess();
                        }
                    }
                }
                else
                {
                    base.OnRubberRemoteManualComplete();
                }


            }
            catch (System.Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp);
            }
        }

        protected override void OnRubberLocalCallComplete()
        {
            #region 判断本控排料
            // During a rubber feed-in step, the first section waiting at MiddleDischarge starts a
            // rubber discharge, guarded by the "Rubber" marker so it starts once per call.
            try
            {
                if (this.MixerRealTimeValueNotify.CurrentProcessConfig.ProcessType == SystemEnum.ProcessTypeEnum.HighRubberFeedin)
                {
                    if (this.CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.sectionFormulaState == SystemEnum.SectionFormulaEnum.MiddleDischarge).Count() > 0)
                    {
                        var temp = this.CurrentRubberWorkOrder.listRubberSectionFormulas.Where(meterState => meterState.sectionFormulaState == SystemEnum.SectionFormulaEnum.MiddleDischarge).FirstOrDefault();
                        if (temp != null)
                        {
                            if (!this.RubberFeedingQueue.Select(ln => ln.LineNo).Contains("Rubber"))
                            {
                                this.RubberFeedingQueue.Add(new CallSelectModel() { LineNo = "Rubber" });
                                this.OnRubberDischargeRun();
                            }
                        }

                    }
                }
            }
            catch (System.Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp);
            }
            #endregion
        }
        #endregion

        #region 排料回调
        /// <summary>
        /// 重写远程叫料完成业务处理
        /// </summary>
        protected override void OnRubberRemoteCallComplete()
        {
            // Always queues the "Rubber" marker, even outside a rubber step. During a rubber
            // feed-in step, the first MiddleDischarge section is discharged only when its batch
            // and section match the process batch and step number. For example, rubber batch 3
            // section 2 against process batch 3 step 2 discharges, while process batch 4 waits.
            try
            {
                if (!this.RubberFeedingQueue.Select(ln => ln.LineNo).Contains("Rubber"))
                {
                    this.RubberFeedingQueue.Add(new CallSelectModel() { LineNo = "Rubber" });
                }
                if (this.MixerRealTimeValueNotify.CurrentProcessConfig.ProcessType == SystemEnum.ProcessTypeEnum.HighRubberFeedin)
                {


                    if (this.CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.sectionFormulaState == SystemEnum.SectionFormulaEnum.MiddleDischarge).Count() > 0)
                    {
                        var temp = this.CurrentRubberWorkOrder.listRubberSectionFormulas.Where(meterState => meterState.sectionFormulaState == SystemEnum.SectionFormulaEnum.MiddleDischarge).FirstOrDefault();
                        if (temp != null)
                        {
                            arrLog = new ArrayList();
                            arrLog.Add(string.Format("胶料当前批次:{0},工艺当前批次：{1}", temp.CurrentBatch, this.CurrentProcessWorkOrder.CurrentBatch));
                            arrLog.Add(string.Format("胶料当前段:{0},工艺当前段：{1}", temp.Section, this.MixerRealTimeValueNotify.CurrentProcessConfig.StepNo));
                            Log.GetIns().WriteReadmeLog(arrLog, LogType.生产日志.Code, "process");


                            arrLog = new ArrayList();
                            arrLog.Add(string.Format("主磅当前为远端叫料"));
                            Log.GetIns().WriteReadmeLog(arrLog, LogType.生产日志.Code, this.RubberScaleParam.ScaleType.ToString());
                            if (this.CurrentProcessWorkOrder.CurrentBatch == temp.CurrentBatch && this.MixerRealTimeValueNotify.CurrentProcessConfig.StepNo == temp.Section)
                            {
                                this.OnRubberDischargeRun();
                            }
                        }
                    }
                }
            }
            catch (System.Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp);
            }
        }

        /// <summary>
        /// 重写胶料秤叫料通知
        /// </summary>
        protected override void OnRubberMiddleDischargeStart()
        {
            // The rubber discharge start time is saved only in PC control mode, where it belongs
            // to a mixer step.
            try
            {
                if (this.MixerStateNotify.HighMixerControlMode)
                {
                    OnMixerDischargingStartTime();//保存排料开始时间
                }
            }
            catch (System.Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp);
            }
        }


        /// <summary>
        /// 胶料秤本地端排料完成处理
        /// </summary>
        protected override void OnRubberLocalMiddleDischargeComplete()
        {
            // The local rubber order ends once the finished batch count has reached
            // CurrentRubberBatch and no sections remain.
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("中间桶排料完成，主磅当前为本地端叫料");
                Log.GetIns().WriteReadmeLog(arrLog, LogType.生产日志.Code, this.RubberScaleParam.ScaleType.ToString());
                if (this.CurrentRubberWorkOrder.FinishBatch <= this.CurrentRubberWorkOrder.CurrentRubberBatch && this.CurrentRubberWorkOrder.listRubberSectionFormulas.Count == 0)
                    this.LocalWorkOrderEnd(false);
            }
            catch (System.Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp);
            }
        }

        /// <summary>
        /// 胶料秤远端并且为自动模式排料完成处理
        /// </summary>
        protected override void OnRubberRemoteMiddleDischargeComplete()
        {
            // In PC control mode with high-mixer control enabled, the end of rubber discharge
            // saves its time and moves the mixer step on; otherwise the base flow runs. In either
            // case the rubber order ends when its batches are done and no sections remain.
            try
            {
                if (SystemSetting.UseHighMixerControl)
                {
                    if (this.MixerStateNotify.HighMixerControlMode)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("胶投料完成 当前为工控端，执行工控工艺下一步");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.生产日志.Code, this.HighProcessLogName);

                        this.OnMixerDischargingEndTime();//保存排料结束时间
                        this.OnMixerProcessUpdateProcessStateAndNextProcess();//更新工艺状态，如果有多剂量的话开始下一剂量
                    }
                    else
                        base.OnRubberRemoteMiddleDischargeComplete();
                }
                else
                    base.OnRubberRemoteMiddleDischargeComplete();
                // The same end check as the local path, applied after either branch above.
                if (this.CurrentRubberWorkOrder.FinishBatch <= this.CurrentRubberWorkOrder.CurrentRubberBatch && this.CurrentRubberWorkOrder.listRubberSectionFormulas.Count == 0)
                {
                    this.LocalWorkOrderEnd(false);
                }
            }
            catch (System.Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp);
            }
        }
        #endregion
        #endregion
    }
}
