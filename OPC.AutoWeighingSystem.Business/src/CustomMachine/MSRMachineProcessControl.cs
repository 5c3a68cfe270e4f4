/*
 * Runs a mixer's process steps from the PC, layered on the MSRMachine weighing logic. Most
 * overrides check MixerStateNotify.MixerControlMode: when true (PC control) they drive the PC
 * process, otherwise they fall back to the base class. A cycle starts in ProcessRunStart, which
 * writes the step through mixerStation. The station's events then chain the rest: write done leads
 * to ProcessStart, start done leads to GetProcessCompleteParameter, results are saved, and
 * initialize done leads to MixerProcessEnd, which writes the next batch or resets. Property
 * overrides mirror PLC signals into MixerStateNotify. A background loop posts real-time readings
 * while ProcessState is RUNNING.
 */
using AutoScale.Model;
using AutoScale.Model.AWS;
using static OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum;
using OPC.AutoWeighingSystem.Business.CustomModel;
using OPC.AutoWeighingSystem.Business.CustomScale;
using OPC.AutoWeighingSystem.Business.WinForm;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace OPC.AutoWeighingSystem.Business.CustomMachine
{
    /// <summary>
    /// 密炼机工艺控制类，继承密炼机称操作业务类。
    /// </summary>
    public class MSRMachineProcessControl:MSRMachine
    {
        /// <summary>
        /// 密炼机工艺执行类
        /// </summary>
        private MixerStationEx mixerStation;
        /// <summary>
        /// 窗口类：密炼机工艺暂停
        /// </summary>
        private MixerPause mixerPause;
        /// <summary>
        /// 窗口类：密炼机实时曲线
        /// </summary>
        private MixerChart mc;

     
        /// <summary>
        /// Sets the default style key to typeof(CustomProcessTemplate) for every instance of this
        /// type. WPF therefore looks up the theme style stored under that key instead of one keyed
        /// by this class. This runs once, before the first instance is built.
        /// </summary>
        static MSRMachineProcessControl()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(MSRMachineProcessControl), new FrameworkPropertyMetadata(typeof(CustomProcessTemplate)));
        }

        /// <summary>
        /// 构造器
        /// </summary> 
        /// <param name="systemSetting"></param>
        public MSRMachineProcessControl(Common.SystemManage.SystemClass.SystemSetting systemSetting) : base(systemSetting)
        {
            // The station gets the same MixerRealTimeValueNotify and CurrentProcessWorkOrder
            // objects this class reads, so step configuration and real-time readings are shared
            // rather than passed per call. mixerStation is assigned only here. Any member reached
            // before this line (for example, a property setter invoked during base construction)
            // still sees null, which is why the handlers and setters test it.
            mixerStation = new MixerStationEx(IOPCServer, IDeviceChannel, systemSetting, MixerRealTimeValueNotify, CurrentProcessWorkOrder);
            // These subscriptions form the PC process loop. WriteComplete starts the step,
            // StartComplete asks for the result parameters, ProcessCompleteParameter stores them,
            // and InitializeComplete advances or finishes the batch. ResetComplete, PauseComplete,
            // ContinueComplete and CancelComplete handle reset and the pause dialog. The
            // subscriptions must be in place before any ProcessWrite or ProcessInitialize call,
            // otherwise the cycle would stop after its first command.
            mixerStation.MixerProcessCancelComplete += new MixerStationEx.ScaleEventArgs(mixerStation_MixerProcessCancelComplete);
            mixerStation.MixerProcessContinueComplete += new MixerStationEx.ScaleEventArgs(mixerStation_MixerProcessContinueComplete);
            mixerStation.MixerProcessInitializeComplete += new MixerStationEx.ProcessEventArgs(mixerStation_MixerProcessInitializeComplete);
            mixerStation.MixerProcessPauseComplete += new MixerStationEx.ScaleEventArgs(mixerStation_MixerProcessPauseComplete);
            mixerStation.MixerResetComplete += new MixerStationEx.ProcessEventArgs(mixerStation_MixerResetComplete);
            mixerStation.MixerProcessStartComplete += new MixerStationEx.ScaleEventArgs(mixerStation_MixerProcessStartComplete);
            mixerStation.MixerProcessWriteComplete += new MixerStationEx.ScaleEventArgs(mixerStation_MixerProcessWriteComplete);
            mixerStation.ProcessCompleteParameter += new MixerStationEx.ProcessCompleteParameterEventArgs(mixerStation_ProcessCompleteParameter);

            //密炼机工艺暂停
            this.mixerPause = new MixerPause();
            // The pause window's three buttons map to Continue, Skip and Cancel. Each handler
            // returns true only when the request was forwarded to the station in PC control mode.
            this.mixerPause.Continue += new MixerPause.WindowEventArgs(mixerPause_Continue);
            this.mixerPause.Skip += new MixerPause.WindowEventArgs(mixerPause_Skip);
            this.mixerPause.Cancel += new MixerPause.WindowEventArgs(mixerPause_Cancel);
            // Owner is taken from Application.Current.MainWindow at construction time, so this
            // object has to be created after the main window exists. The same applies to the chart
            // window below.
            this.mixerPause.Owner = Application.Current.MainWindow;
            //密炼机曲线
            this.mc = new MixerChart(systemSetting, MixerRealTimeValueNotify.mixerRealTimeParameterNotify, CurrentProcessWorkOrder);
            // The chart reads the same mixerRealTimeParameterNotify object the station updates, so
            // it shows live values without any copying step here.
            this.mc.Owner = Application.Current.MainWindow;

            #region 添加工艺实时参数数据
            // Starts the endless ten-second collection loop as soon as the object is built. The
            // loop itself decides, on each pass, whether anything is posted.
            AddProcessDataCollectionRealTime();
            #endregion
        }

        /// <summary>
        /// 运行模式
        /// </summary>
        protected override void OnPLCRunning()
        {
            try
            {
                // In PC control mode, only the first queued work order (listWorkOrders[0]) is
                // loaded. The weighing and rubber systems are started from its line number. When
                // neither system starts, or the queue is empty, control goes back through
                // PCControlReset(false). In local mode, base.OnPLCRunning handles everything.
                if (MixerStateNotify.MixerControlMode)
                {
                    //日志
                    arrLog = new ArrayList();
                    arrLog.Add("PLCRuning 当前为工控端，执行工控计量流程");
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.机台);
                    //工控模式
                    if (listWorkOrders.Count > 0)
                    {
                        // isStart becomes true if either the batch formula loads (weighing
                        // started) or the rubber scale is started. Only then is the order marked
                        // running. For example, a formula load failure combined with a rubber
                        // section in DownloadFormula still counts as a start.
                        bool isStart = false;
                        //称量系统载入
                        bool isOk = OnUpdateCurrentBatchFormula(listWorkOrders[0].LineNo);
                        // OnUpdateCurrentBatchFormula returns whether the batch formula for this
                        // line number was loaded. BatchStartMetering is only called on success.
                        if (isOk)
                        {
                            isStart = true;
                            BatchStartMetering();//启动称量
                        }
                        //本身的胶料系统存在
                        if (SystemSetting.RubberScaleExist)
                        {

                            //载入电子皮重
                            if (listWorkOrders.Count > 0)
                            {
                                // The previous rubber order is disposed before
                                // OnUpdateRubberFormula reloads it for the same line number, so
                                // sections from an earlier order do not linger in
                                // listRubberSectionFormulas. The two zero arguments are passed as
                                // they stand.
                                CurrentRubberWorkOrder.Dispose();
                                OnUpdateRubberFormula(listWorkOrders[0].LineNo, 0, 0);
                            }
                            // Rubber metering starts only when at least one section is in
                            // DownloadFormula and no section is in Discharge. For example,
                            // sections {DownloadFormula, DownloadFormula} start it, while
                            // {DownloadFormula, Discharge} do not. An empty section list starts
                            // nothing.
                            if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.sectionFormulaState == SectionFormulaEnum.DownloadFormula).Count() > 0)
                            {
                                //只要胶料有一项下发,直接启动胶料启动
                                if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.sectionFormulaState == SectionFormulaEnum.Discharge).Count() == 0)
                                {
                                    isStart = true;
                                    RubberScale.MeasurementStart();//启动胶料
                                }
                            }
                        }

                        //格式化生产批次统计值
                        if (isStart)
                        {
                            try
                            {
                                // All four steps run in order: process detail, machine state,
                                // database order state, then LED. A failure here is logged under
                                // the system log type without resetting, so MState may already be
                                // RUNNING when a later step throws.
                                OnUpdateCurrentProcessDetail(listWorkOrders[0].LineNo);
                                MState = RunningState.RUNNING;
                                OnUpdateWorkOrderState(new AutoScale.Model.WorkOrderModel() { WorkOrderNo = listWorkOrders[0].WorkOrderNo, OrderState = (int)OrderStateEnum.Running });
                                OnLed_ProStart();
                            }
                            catch (Exception ex)
                            {
                                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.系统);
                            }
                        }
                        else
                        {
                            // The queue had an order but nothing started, so the PC side is reset
                            // without the flag that OnMixerReset passes to the station.
                            PCControlReset(false);
                        }
                    }
                    else
                    {
                        // No work order is queued, so there is nothing to run and the PC control
                        // side is reset.
                        PCControlReset(false);
                    }
                }
                else
                {
                    // Local control: only a log entry is added before the base weighing flow takes
                    // over.
                    arrLog = new ArrayList();
                    arrLog.Add("PLCRuning 当前为本控端，执行本控计量流程");
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.机台);
                    //本控模式
                    base.OnPLCRunning();
                }
            }
            catch (Exception ex)
            {
                // Any exception from the branches above is logged under the device log type and
                // not rethrown, so the PLC running signal never propagates an error to its caller.
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Dev);
            }
        }

        /// <summary>
        /// 系统复位 
        /// </summary>
        /// <param name="isReset"></param>
        protected override void OnSystemReset(bool isReset)
        {
            // The base reset runs first, then OnMixerReset. The override of OnMixerReset below
            // also asks the station for PCControlReset(true), whose result returns through
            // mixerStation_MixerResetComplete.
            base.OnSystemReset(isReset);
            //密炼机初始化
            this.OnMixerReset();
        }

        /// <summary>
        /// 主磅叫料流程
        /// </summary>
        protected override void OnLocalCallA()
        {
            try
            {
                // The call button only works in local mode. In PC control mode the request is
                // logged and otherwise dropped, because the PC process decides when material is
                // called.
                if (MixerStateNotify.MixerControlMode == false)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("当前为本控端，执行叫料流程");
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.机台);
                    //本控模式
                    base.OnLocalCallA();
                }
                else
                {
                    //工控模式
                    arrLog = new ArrayList();
                    arrLog.Add("当前为工控端，工控不支持按钮叫料");
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.机台);
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Dev);
            }
        }

        /// <summary>
        /// 远端开启
        /// </summary>
        protected override void OnRemoteCallA()
        {
            try
            {
                // Remote calls are only logged here. base.OnRemoteCallA is not called in either
                // control mode.
                arrLog = new ArrayList();
                arrLog.Add("当前为远端叫料，工控不支持远端叫料");
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.机台);
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Dev);
            }
        }

        /// <summary>
        /// 胶料秤本地叫料完成
        /// </summary>
        protected override void OnRubberLocalCallComplete()
        {
            // Plain pass-through to the base rubber local-call logic. It is kept so the override
            // can be extended without changing callers.
            base.OnRubberLocalCallComplete();
        }

        /// <summary>
        /// 胶料秤远端叫料完成
        /// </summary>
        protected override void OnRubberRemoteCallComplete()
        {
            // Pass-through. OnMixerRubberProcessComplete also calls this after queuing the
            // "Rubber" entry.
            base.OnRubberRemoteCallComplete();
        }

        /// <summary>
        /// 主称投料启动
        /// </summary>
        protected override void OnMainDischargeStart()
        {
            try
            {
                // Only PC control mode records a discharge start time. In local mode this override
                // does nothing at all, because the base implementation is not called.
                if (MixerStateNotify.MixerControlMode)
                {
                    //主磅投料开始时间
                    OnMixerDischargingStartTime();
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Dev);
            }
        }

        /// <summary>
        /// 主称投料完成下一步
        /// </summary>
        protected override void OnMainDischargingCompleteNextProcess()
        {
            // Two flags must both be true for the PC path: SystemSetting.UseAutomaticControl and
            // MixerStateNotify.MixerControlMode. If either is false, the base next-process logic
            // runs. On the PC path, the discharge end time is saved before
            // OnMixerProcessUpdateProcessStateAndNextProcess moves to the next step, so the
            // closing time belongs to the step that just finished.
            try
            {
                //本控or工控 - false本控 true工控
                if (SystemSetting.UseAutomaticControl == true)
                {

                    //工控模式
                    if (MixerStateNotify.MixerControlMode)
                    {
                        //主磅投料结束时间
                        arrLog = new ArrayList();
                        arrLog.Add("主磅投料完成 当前为本工控端，执行工控工艺下一步");
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.机台);
                        OnMixerDischargingEndTime();
                        OnMixerProcessUpdateProcessStateAndNextProcess();
                    }
                    else
                    {
                        //本控模式
                        arrLog = new ArrayList();
                        arrLog.Add("主磅投料完成 当前为本控端，执行本控工艺下一步");
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.机台);
                        base.OnMainDischargingCompleteNextProcess();
                    }
                }
                else
                {
                    //本控模式
                    arrLog = new ArrayList();
                    arrLog.Add("主磅投料完成 当前为本控端，执行本控工艺下一步");
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.机台);
                    base.OnMainDischargingCompleteNextProcess();
                }


            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Dev);
            }
        }

        /// <summary>
        /// 胶料投料启动（料桶起降）
        /// </summary>
        protected override void OnRubberMiddleDischargeStart()
        {
            try
            {
                // Mirrors OnMainDischargeStart for the rubber scale. A start time is recorded only
                // in PC control mode, and the base logic is not called in either mode.
                if (MixerStateNotify.MixerControlMode)
                {
                    //胶料投料开始时间
                    OnMixerDischargingStartTime();
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Dev);
            }
        }

        /// <summary>
        /// 胶料投料完成下一步（本地门开门）
        /// </summary>
        protected override void OnRubberLocalMiddleDischargeComplete()
        {
            // Local-door completion always uses the base behavior, whatever the control mode.
            base.OnRubberLocalMiddleDischargeComplete();
        }

        /// <summary>
        /// 胶料投料完成下一步（远端门开门）
        /// </summary>
        protected override void OnRubberRemoteMiddleDischargeComplete()
        {
            // Same two-flag decision as the main discharge. The PC path closes the discharge time
            // and advances the step, and every other combination runs the base remote-door logic.
            // Unlike the main discharge, the local branches here write no log entry.
            try
            {
                //本控or工控 - false本控 true工控
                if (SystemSetting.UseAutomaticControl == true)
                {
                    //工控模式
                    if (MixerStateNotify.MixerControlMode)
                    {
                        //胶料投料结束时间
                        arrLog = new ArrayList();
                        arrLog.Add("胶投料完成 当前为工控端，执行工控工艺下一步");
                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.机台);
                        OnMixerDischargingEndTime();
                        OnMixerProcessUpdateProcessStateAndNextProcess();
                    }
                    else
                    {
                        //本控模式
                        base.OnRubberRemoteMiddleDischargeComplete();
                    }
                }
                else
                {
                    //本控模式
                    base.OnRubberRemoteMiddleDischargeComplete();
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Dev);
            }
        }

        /// <summary>
        /// 胶料秤切手动完成
        /// </summary>
        protected override void OnRubberRemoteManualComplete()
        {
            // This decision reads only SystemSetting.UseAutomaticControl, not MixerControlMode, so
            // switching the rubber scale to manual advances the PC process whenever automatic
            // control is configured. There is no try/catch here, so exceptions reach the caller.
            if (SystemSetting.UseAutomaticControl == true)
            {
                arrLog = new ArrayList();
                arrLog.Add("胶料秤切手动, 当前为工控端，执行工控工艺下一步");
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.机台);
                OnMixerProcessUpdateProcessStateAndNextProcess();
            }
            else
            {
                //本控模式
                base.OnRubberRemoteManualComplete();
            }
        }

        #region MixerStation事件

        /// <summary>
        /// 参数及命令写入完成
        /// </summary>
        void mixerStation_MixerProcessWriteComplete()
        {
            // Both log lines read MixerRealTimeValueNotify.CurrentProcessConfig, so that step
            // configuration must already be set. If it is null, the exception is caught and
            // logged, and neither the start time nor ProcessStart happens.
            try
            {
                //写日志
                arrLog = new ArrayList();
                arrLog.Add(MixerRealTimeValueNotify.CurrentProcessConfig.Type + "," + MixerRealTimeValueNotify.CurrentProcessConfig.ProcessMassage + ":" + "密炼机参数及命令写入完成");

                // Process-step messages go to the Machine log under the "process" name, which
                // keeps the step sequence separate from the "Parameters" entries written with the
                // results.
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Machine, "process");

                //写日志
                arrLog = new ArrayList();
                arrLog.Add("保存工艺开始时间");
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Machine, "process");
                //记录工艺开始时间
                this.OnMixerProcessStartParameter();
                //启动工艺
                if (mixerStation != null)
                    mixerStation.ProcessStart();
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Dev);
            }
        }

        /// <summary>
        /// 工艺已启动
        /// </summary>
        void mixerStation_MixerProcessStartComplete()
        {
            // Once the station reports the step running, the result request is issued straight
            // away. The values arrive later through mixerStation_ProcessCompleteParameter.
            if (mixerStation != null)
                mixerStation.GetProcessCompleteParameter();//获取工艺结果
        }

        /// <summary>
        /// 密炼机复归
        /// </summary>
        /// <param name="boolMixerReset"></param>
        void mixerStation_MixerResetComplete(bool boolMixerReset)
        {
            try
            {
                // true means the reset finished: the process returns to IDLE, and Ready and
                // Measurement are cleared so PCMixerIDEL or the button must run the interlock
                // checks again. false triggers ProcessInitialize(false) on the station instead of
                // clearing state.
                if (boolMixerReset == true)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("密炼机复归完成");

                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Machine, "process");

                    this.ProcessState = RunningState.IDLE;
                    this.MixerParametersNotify.Ready = false;
                    this.MixerParametersNotify.Measurement = false;
                }
                else
                {
                    //初始化
                    if (mixerStation != null)
                        mixerStation.ProcessInitialize(false);
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Dev);
            }
        }

        /// <summary>
        /// 密炼机工艺暂停
        /// </summary>
        void mixerStation_MixerProcessPauseComplete()
        {
            try
            {
                // The station event may be raised away from the UI thread. WPF windows must be
                // shown on their own dispatcher, so the Show call is marshalled with
                // Dispatcher.Invoke and the caller waits for it.
                this.mixerPause.Dispatcher.Invoke((Action)(() =>
                {
                    this.mixerPause.Show();
                }), null);
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Dev);
            }
        }

        /// <summary>
        /// 密炼机工艺执行完成
        /// </summary>
        /// <param name="b"></param>
        void mixerStation_MixerProcessInitializeComplete(bool b)
        {
            // The bool argument is ignored, and every initialize-complete notification ends the
            // current step. This is the hand-off from the station's ProcessInitialize(true),
            // requested in OnMixerProcessEndRun, to the batch bookkeeping in MixerProcessEnd.
            this.MixerProcessEnd();
        }

        /// <summary>
        /// 密炼机工艺继续执行完成
        /// </summary>
        void mixerStation_MixerProcessContinueComplete()
        {
            try
            {
                // Only a log entry. Continuing the step on the device is requested from
                // mixerPause_Continue.
                arrLog = new ArrayList();
                arrLog.Add("密炼机工艺继续执行完成");
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Machine, "process");
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Dev);
            }
        }

        /// <summary>
        /// 密炼机工艺取消执行完成
        /// </summary>
        void mixerStation_MixerProcessCancelComplete()
        {
            try
            {
                // Only a log entry. The cancel itself was requested from the pause window's Skip
                // handler through ProcessCancel.
                arrLog = new ArrayList();
                arrLog.Add("密炼机工艺取消执行完成");
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Machine, "process");
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Dev);
            }
        }

        /// <summary>
        /// 密炼机完成参数
        /// </summary>
        /// <param name="ProcessConfigModel"></param>
        void mixerStation_ProcessCompleteParameter(ProcessConfigModel ProcessConfigModel)
        {
            try
            {
                //写日志
                arrLog = new ArrayList();
                // The order matters: the end time is saved from the received model first, the
                // actual values are logged under "Parameters", and OnMixerProcessComplete runs
                // last. The completion logic therefore sees the stored end time. An exception in
                // the first call skips the parameter log and the completion.
                arrLog.Add("保存工艺结束时间");
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Machine, "process");
                //记录工艺结束时间
                this.OnMixerProcessCompleteParameter(ProcessConfigModel);
                //记录实际参数
                arrLog = new ArrayList();
                arrLog.Add("工单号：" + ProcessConfigModel.WorkOrderNo);
                arrLog.Add("批次：" + ProcessConfigModel.Batch);
                arrLog.Add("歩序：" + ProcessConfigModel.Type);
                arrLog.Add("时间：" + ProcessConfigModel.MixingTime);
                arrLog.Add("功率：" + ProcessConfigModel.Power);
                arrLog.Add("压力：" + ProcessConfigModel.Pressure);
                arrLog.Add("速度：" + ProcessConfigModel.Speed);
                arrLog.Add("温度：" + ProcessConfigModel.Temperature);
                arrLog.Add("电流：" + ProcessConfigModel.Current);
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Machine, "Parameters");

                //完成参数
                this.OnMixerProcessComplete();
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Dev);
            }
        }

        /// <summary>
        ///  取消--返回值用于标记R2开启程序是否继续
        /// </summary>
        private bool mixerPause_Cancel(object EventArgs)
        {
            try
            {
                // Cancel is only honoured in PC control mode. The step is marked ProcessCancel
                // before the station resets the PC control side with PCControlReset(false), so
                // anything reading CurrentProcessConfig afterwards sees why the step stopped. It
                // returns false in local mode or when an exception is logged.
                if (MixerStateNotify.MixerControlMode)
                {
                    //写日志
                    arrLog = new ArrayList();
                    arrLog.Add("密炼机工艺取消，密炼机初始化");
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Machine, "process");

                    MixerRealTimeValueNotify.CurrentProcessConfig.ProcessExecute = ProcessExecute.ProcessCancel;
                    if (mixerStation != null)
                        mixerStation.PCControlReset(false);

                    return true;
                }
                else
                {
                    //写日志
                    arrLog = new ArrayList();
                    arrLog.Add("取消工艺必须在工控状态下，本空状态下无法取消工艺");
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Machine, "process");

                    return false;
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Dev);
                return false;
            }
        }

        /// <summary>
        /// 跳过 -- 返回值用于标记R2开启程序是否继续
        /// </summary>
        private bool mixerPause_Skip(object EventArgs)
        {
            try
            {
                // Skip marks the step ProcessSkip and sends the station's ProcessCancel, while
                // Cancel above resets the whole PC control side. ProcessExecute is written before
                // the station call, as in the other pause handlers. It returns false outside PC
                // control mode or on error.
                if (MixerStateNotify.MixerControlMode)
                {
                    //写日志
                    arrLog = new ArrayList();
                    arrLog.Add("密炼机工艺取消");
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Machine, "process");
                    MixerRealTimeValueNotify.CurrentProcessConfig.ProcessExecute = ProcessExecute.ProcessSkip;
                    if (mixerStation != null)
                        mixerStation.ProcessCancel();

                    return true;
                }
                else
                {
                    //写日志
                    arrLog = new ArrayList();
                    arrLog.Add("跳过工艺必须在工控状态下，本空状态下无法跳过工艺");
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Machine, "process");

                    return false;
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Dev);
                return false;
            }
        }

        /// <summary>
        /// 继续 -- 返回值用于标记R2开启程序是否继续
        /// </summary>
        private bool mixerPause_Continue(object EventArgs)
        {
            try
            {
                // Continue marks the step ProcessContinue and calls the station's ProcessContinue.
                // Completion is only logged, in mixerStation_MixerProcessContinueComplete. Outside
                // PC control mode, nothing is sent and false is returned.
                if (MixerStateNotify.MixerControlMode)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("密炼机工艺继续");
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Machine, "process");
                    MixerRealTimeValueNotify.CurrentProcessConfig.ProcessExecute = ProcessExecute.ProcessContinue;
                    if (mixerStation != null)
                        mixerStation.ProcessContinue();

                    return true;
                }
                else
                {
                    //写日志
                    arrLog = new ArrayList();
                    arrLog.Add("继续工艺必须在工控状态下，本空状态下无法继续工艺");
                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Machine, "process");

                    return false;
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Dev);
                return false;
            }
        }
        #endregion

        /// <summary>
        /// 密炼机工艺参数写入
        /// </summary>
        protected override void OnMixerProcessWrite()
        {
            // Base-class entry point for writing the current step's parameters and commands. The
            // result comes back asynchronously through mixerStation_MixerProcessWriteComplete,
            // which then starts the step.
            try
            {
                if (mixerStation != null)
                    mixerStation.ProcessWrite();
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Dev);

            }

        }

        /// <summary>
        /// 密炼机工艺执行初始化
        /// </summary>
        protected override void OnMixerProcessEndRun()
        {
            try
            {
                // Asks the station to initialize with true. The resulting
                // MixerProcessInitializeComplete event leads to MixerProcessEnd, where the batch
                // is closed or the next one is written.
                if (mixerStation != null)
                    mixerStation.ProcessInitialize(true);

            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Dev);
            }


        }

        /// <summary>
        /// 密炼机工艺完成
        /// </summary>
        protected override void OnMixerMainProcessComplete()
        {
            try
            {
                // Only acts in remote mode with at least one line number in strLineNo, and uses
                // only strLineNo[0]. The line is added to FeedingSelectQueue and middle discharge
                // starts only if that line is not queued yet. For example, a second completion for
                // line "A" while "A" is still queued does nothing.
                if (this.MachineParametersNotify.Remote == true)
                {
                    if (strLineNo.Length > 0)
                    {
                        //判断投料队列
                        if (this.FeedingSelectQueue.Select(ln => ln.LineNo).Contains(strLineNo[0]) == false)
                        {
                            this.FeedingSelectQueue.Add(new CallSelectModel() { LineNo = strLineNo[0] });
                            //主磅开始投料  主磅投料已经写线号
                            this.MiddleStartDischarge();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Dev);
            }

        }

        /// <summary>
        /// 密炼机胶料工艺完成
        /// </summary>
        protected override void OnMixerRubberProcessComplete()
        {
            try
            {
                //远控模式下
                if (this.MachineParametersNotify.Remote == true)
                {
                    //线号判断
                    if (this.RubberFeedingQueue.Select(ln => ln.LineNo).Contains("Rubber") == false)
                    {
                        // The rubber feeding queue uses the fixed key "Rubber", so it holds at
                        // most one rubber entry added from here. The remote call-complete path
                        // runs only when that entry is newly added.
                        this.RubberFeedingQueue.Add(new CallSelectModel() { LineNo = "Rubber" });
                        //远端
                        OnRubberRemoteCallComplete();
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Dev);

            }

        }

        /// <summary>
        /// 更新生产批数 (工控)
        /// </summary>
        /// <param name="strWorkOrderNO">工单号</param>
        /// <param name="Batch">批次</param>
        /// <param name="CurrentBatch">出参-实际批数</param>
        /// <param name="isComplete">是否完成生产</param>
        /// <returns></returns>
        public override bool UpdateWorkOrderBatch(string strWorkOrderNO, int Batch, out int CurrentBatch, bool isComplete)
        {
            // Accepts the update only when strWorkOrderNO is in listWorkOrders and is also the
            // current process order. Otherwise it returns false with CurrentBatch left at 0. The
            // stored finish batch is the largest of four numbers: the given Batch and the
            // weighing, rubber and process current batches. For example, Batch 5 with currents 6,
            // 4 and 5 gives 6, which goes back through the out parameter.
            bool isOk;
            CurrentBatch = 0;
            try
            {
                //同工单号获得称量工单
                CustomModel.WorkOrderModel workOrder = this.listWorkOrders.Where(wo => wo.WorkOrderNo == strWorkOrderNO).FirstOrDefault();
                if (workOrder != null)
                {
                    //修改最大值
                    int iBatch = MaxBatch(Batch, CurrentWorkOrder.CurrentBatch, CurrentRubberWorkOrder.CurrentBatch, CurrentProcessWorkOrder.CurrentBatch);

                    //！！当前工艺批次不为最新批次
                    if (CurrentProcessWorkOrder.WorkOrderNo != strWorkOrderNO)
                    {
                        isOk = false;
                    }
                    else
                    {
                        //当前批次
                        workOrder.FinishBatch = iBatch;

                        //工单完成   工艺工单不要更改
                        workOrder.isComplete = isComplete;

                        // Each current order is updated only if it carries the same order number,
                        // so the weighing or rubber side can be on a different order and keep its
                        // own values. The process order always matches at this point, because the
                        // branch above already required it.
                        if (CurrentWorkOrder.WorkOrderNo == strWorkOrderNO)
                        {
                            CurrentWorkOrder.isComplete = isComplete;
                            CurrentWorkOrder.FinishBatch = iBatch;
                        }
                        if (CurrentRubberWorkOrder.WorkOrderNo == strWorkOrderNO)
                        {
                            CurrentRubberWorkOrder.isComplete = isComplete;
                            CurrentRubberWorkOrder.FinishBatch = iBatch;
                        }
                        if (CurrentProcessWorkOrder.WorkOrderNo == strWorkOrderNO)
                        {
                            CurrentProcessWorkOrder.FinishBatch = iBatch;
                            CurrentProcessWorkOrder.isComplete = isComplete;
                        }
                        CurrentBatch = iBatch;
                        isOk = true;
                        //led
                        OnLed_ProBatchUpt();
                    }
                }
                else
                {
                    isOk = false;
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Dev);
                isOk = false;
            }
            return isOk;
        }

        /// <summary>
        /// 取最大值
        /// </summary>
        /// <param name="Batch_01"></param>
        /// <param name="Batch_02"></param>
        /// <param name="Batch_03"></param>
        /// <param name="Batch_04"></param>
        /// <returns></returns>
        private int MaxBatch(int Batch_01, int Batch_02, int Batch_03, int Batch_04)
        {
            // Compares in sequence, keeping the larger value each time, so the result is the
            // maximum of the four. Ties keep the earlier value, which makes no difference for
            // ints. Negative inputs are handled the same way: (-1, -3, 0, -2) gives 0.
            int iMaxBatch = Batch_01;
            try
            {
                if (Batch_01 < Batch_02)
                {
                    iMaxBatch = Batch_02;
                }
                if (iMaxBatch < Batch_03)
                {
                    iMaxBatch = Batch_03;
                }
                if (iMaxBatch < Batch_04)
                {
                    iMaxBatch = Batch_04;
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Dev);
                throw;
            }

            return iMaxBatch;
        }

        /// <summary>
        /// 密炼机进料门已打开到位
        /// DB500.160
        /// </summary>
        protected override bool IntoTheRubbeDoorOpenInPlace
        {
            get { return base.IntoTheRubbeDoorOpenInPlace; }
            // Like the other PLC signal overrides below, the setter stores the value through the
            // base property first and then copies it into the matching MixerStateNotify flag. The
            // getter still reads the base value. The interlock checks in PCMixerIDEL and the
            // button read the notify copy.
            set
            {
                base.IntoTheRubbeDoorOpenInPlace = value;
                this.MixerStateNotify.FeedingDoorOpenEnough = value;
            }
        }

        /// <summary>
        /// 密炼机进料门已关闭到位
        /// DB500.169
        /// </summary>
        protected override bool IntoTheRubbeDoorLockedInPlace
        {
            get { return base.IntoTheRubbeDoorLockedInPlace; }
            set
            {
                // Mirrors the feeding-door-closed signal into FeedingDoorCloseEnough. No interlock
                // in this class reads that flag.
                base.IntoTheRubbeDoorLockedInPlace = value;

                this.MixerStateNotify.FeedingDoorCloseEnough = value;
            }
        }

        /// <summary>
        /// 密炼机压料器上位已到位
        /// DB500.192
        /// </summary>
        protected override bool HeavyHammerInPlaceOn
        {
            get { return base.HeavyHammerInPlaceOn; }
            set
            {
                // TopRamUpEnough is one of the interlocks PCMixerIDEL and OnButtonProcess_Click
                // require before a step can start. While it is false, they raise
                // MixerTopRamUpNoEnough.
                base.HeavyHammerInPlaceOn = value;

                this.MixerStateNotify.TopRamUpEnough = value;
            }
        }

        /// <summary>
        /// 密炼机压料器下位已到位
        /// DB500.185
        /// </summary>
        protected override bool HeavyHammerInPlaceOff
        {
            get { return base.HeavyHammerInPlaceOff; }
            set
            {
                // The ram-down-position signal is copied into TopRamMiddleEnough, a flag with a
                // different name from the base property.
                base.HeavyHammerInPlaceOff = value;

                this.MixerStateNotify.TopRamMiddleEnough = value;
            }
        }

        /// <summary>
        /// 密炼机出料门打开已到位
        /// DB500-162
        /// </summary>
        protected override bool PlasticDoorOpenInPlace
        {
            get { return base.PlasticDoorOpenInPlace; }
            set
            {
                // Mirrors the discharge-door-open signal into OpenDischargeDoorEnough.
                base.PlasticDoorOpenInPlace = value;

                this.MixerStateNotify.OpenDischargeDoorEnough = value;
            }
        }

        /// <summary>
        /// 密炼机出料门关闭已到位
        /// DB500.171
        /// </summary>
        protected override bool PlasticDoorCloseInPlace
        {
            get { return base.PlasticDoorCloseInPlace; }
            set
            {
                // CloseDischargeDoorEnough is a start interlock. When it is false, the start
                // checks raise MixerDischargeDoorNoOPenEnough.
                base.PlasticDoorCloseInPlace = value;

                this.MixerStateNotify.CloseDischargeDoorEnough = value;
            }
        }

        /// <summary>
        /// 密炼机出料门已经被锁紧
        /// DB500.173
        /// </summary>
        protected override bool PlasticDoorLockedInPlace
        {
            get { return base.PlasticDoorLockedInPlace; }
            // This signal is also what switches the whole class between PC and local control:
            // MixerControlMode, which the mode checks in this class read, and the Auto flag are
            // written from the same value. Auto is set before the base property and the mode flag
            // after it.
            set
            {
                //自动模式标记
                this.MixerParametersNotify.Auto = value;
                base.PlasticDoorLockedInPlace = value;

                //PLC置为工控操作模式
                this.MixerStateNotify.MixerControlMode = value;
            }
        }

        /// <summary>
        /// 密炼机出料门锁紧到位
        /// DB500.187
        /// </summary>
        protected override bool PlasticDoorLockInPlace
        {
            get { return base.PlasticDoorLockInPlace; }
            set
            {
                // DischargeDoorLockEnough decides whether a drop-type mixer without a latch may
                // start. If it is false, the start checks raise MixerAdvanceNotPlace.
                base.PlasticDoorLockInPlace = value;

                this.MixerStateNotify.DischargeDoorLockEnough = value;
            }
        }

        /// <summary>
        /// 密炼机出料门解锁到位
        /// DB500.188
        /// </summary>
        protected override bool PlasticDoorUnLockInPlace
        {
            get { return base.PlasticDoorUnLockInPlace; }
            set
            {
                // Mirrors the discharge-door-unlocked signal into DischargeDoorUnLockEnough.
                base.PlasticDoorUnLockInPlace = value;

                this.MixerStateNotify.DischargeDoorUnLockEnough = value;
            }
        }

        /// <summary>
        /// 主机电机停止
        /// DB500.186
        /// </summary>
        protected override bool TheMotorStop
        {
            get { return base.TheMotorStop; }
            set
            {
                // Mirrors the motor-stop signal into HostMotorStop. The start checks use
                // HostMotorRun instead.
                base.TheMotorStop = value;
                this.MixerStateNotify.HostMotorStop = value;
            }
        }

        /// <summary>
        /// 主机电机运行
        /// DB500.167
        /// </summary>
        protected override bool TheMotorRunning
        {
            get { return base.TheMotorRunning; }
            set
            {
                // HostMotorRun is the first start interlock. While it is false, MixerHostMotorStop
                // is raised.
                base.TheMotorRunning = value;

                this.MixerStateNotify.HostMotorRun = value;
            }
        }

        /// <summary>
        /// 密炼机暂停
        /// DB500.512
        /// </summary>
        protected override bool MixerToSuspend
        {
            get { return base.MixerToSuspend; }
            set
            {
                // A pause signal fans out to three places: the Pause parameter flag, the state
                // notify, and the station's IMonitorDevicePause device value. The null check
                // covers any call made before the constructor assigns mixerStation.
                this.MixerParametersNotify.Pause = value;

                base.MixerToSuspend = value;

                this.MixerStateNotify.MixerPause = value;
                if (mixerStation != null)
                    mixerStation.IMonitorDevicePause.DeviceValue = value;
            }
        }


        #region 不相用--输出值
        /// <summary>
        /// 密炼机进料门开门
        /// DB500.152
        /// </summary>
        protected override bool IntoTheRubberDoorOpen
        {
            get
            {
                return base.IntoTheRubberDoorOpen;
            }

            set
            {
                // The output overrides in this region use the same pattern: the base value is
                // stored, and the command state is copied into MixerStateNotify so bound views can
                // show it.
                base.IntoTheRubberDoorOpen = value;
                this.MixerStateNotify.FeedingDoorOpen = value;
            }
        }

        /// <summary>
        /// 密炼机进料门关门
        /// DB500.154
        /// 标签丢失
        /// </summary>
        protected override bool IntoTheRubberDoorClose
        {
            get
            {
                return base.IntoTheRubberDoorClose;
            }

            set
            {
                // Mirrors the feeding-door close command into FeedingDoorClose.
                base.IntoTheRubberDoorClose = value;

                this.MixerStateNotify.FeedingDoorClose = value;
            }
        }

        /// <summary>
        /// 压料器上升
        /// DB500.193
        /// </summary>
        protected override bool HeavyHammerRise
        {
            get
            {
                return base.HeavyHammerRise;
            }

            set
            {
                // Mirrors the ram-up command into TopRamUp.
                base.HeavyHammerRise = value;
                this.MixerStateNotify.TopRamUp = value;
            }
        }

        /// <summary>
        /// 压料器下降
        /// DB500.184
        /// </summary>
        protected override bool HeavyHammerDown
        {
            get
            {
                return base.HeavyHammerDown;
            }

            set
            {
                // Mirrors the ram-down command into TopRamDown.
                base.HeavyHammerDown = value;
                this.MixerStateNotify.TopRamDown = value;
            }
        }

        /// <summary>
        /// 密炼机出料门打开
        /// DB700.153
        /// </summary>
        protected override bool ThePlasticDoorOpens
        {
            get
            {
                return base.ThePlasticDoorOpens;
            }

            set
            {
                // Mirrors the discharge-door open command into OpenDischargeDoor.
                base.ThePlasticDoorOpens = value;
                this.MixerStateNotify.OpenDischargeDoor = value;
            }
        }

        /// <summary>
        /// 密炼机出料门关闭
        /// DB700.156
        /// </summary>
        protected override bool ThePlasticDoorClose
        {
            get
            {
                return base.ThePlasticDoorClose;
            }
            set
            {
                // Mirrors the discharge-door close command into CloseDischargeDoor.
                base.ThePlasticDoorClose = value;
                this.MixerStateNotify.CloseDischargeDoor = value;
            }
        }

        /// <summary>
        /// 密炼机出料门锁紧
        /// DB700.158
        /// </summary>
        protected override bool RowOfPlasticDoorLock
        {
            get
            {
                return base.RowOfPlasticDoorLock;
            }

            set
            {
                // Mirrors the discharge-door lock command into DischargeDoorLock.
                base.RowOfPlasticDoorLock = value;

                this.MixerStateNotify.DischargeDoorLock = value;
            }
        }

        /// <summary>
        /// 密炼机出料门解锁
        /// DB700.159
        /// </summary>
        protected override bool RowOfPlasticDoorUnLock
        {
            get
            {
                return base.RowOfPlasticDoorUnLock;
            }

            set
            {
                // Mirrors the discharge-door unlock command into DischargeDoorUnLock.
                base.RowOfPlasticDoorUnLock = value;
                this.MixerStateNotify.DischargeDoorUnLock = value;
            }
        }
        #endregion

        #region 本控本地

        /// <summary>
        /// 密炼机工艺执行开始
        /// </summary>
        private void ProcessRunStart()
        {
            try
            {
                //写日志
                arrLog = new ArrayList();
                // Callers have already set ProcessState to RUNNING. If UpdateCurrentProcessStep
                // returns false, nothing is written and no station event follows, so the state
                // stays RUNNING until a reset or the button path changes it.
                arrLog.Add("密炼机初始化完成");
                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Machine, "process");

                //更新当前歩序
                if (UpdateCurrentProcessStep())
                {
                    if (mixerStation != null)
                        mixerStation.ProcessWrite();
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Dev);
            }
        }

        /// <summary>
        /// 密炼机工艺完成 歩序更新检查批次是否完成
        /// </summary>
        private void MixerProcessEnd()
        {
            try
            {
                // The bookkeeping runs on a new Task, so the station event handler returns at once
                // while the database writes continue on another thread. A failure saving the
                // completion row or finish count is logged, and the batch check still runs.
                Task taskUpdateOrderState = new Task(() =>
                {
                    #region Process 
                    try
                    {
                        try
                        {
                            //写入成品完成表
                            WorkOrderCompletionModel wocModel = new WorkOrderCompletionModel();
                            wocModel.WorkOrderNo = CurrentProcessWorkOrder.WorkOrderNo;
                            wocModel.Batch = CurrentProcessWorkOrder.CurrentBatch;
                            AddWorkOrderCompletion(wocModel);
                            //同时更新数据库
                            b_WorkOrder.UpdateWorkOrderFinishBatch(new AutoScale.Model.WorkOrderModel()
                            {
                                WorkOrderNo = CurrentProcessWorkOrder.WorkOrderNo,
                                FinishBatchNum = CurrentProcessWorkOrder.CurrentBatch,
                            });


                        }
                        catch (Exception ex)
                        {
                            global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.系统);
                        }

                        //先检查再进行批次检查
                        if (CurrentProcessWorkOrder.FinishBatch <= CurrentProcessWorkOrder.CurrentBatch)
                        {
                            try
                            {
                                //数据库标记工单完成
                                OnUpdateWorkOrderState(new AutoScale.Model.WorkOrderModel()
                                {
                                    WorkOrderNo = CurrentProcessWorkOrder.WorkOrderNo,
                                    OrderState = CurrentProcessWorkOrder.FinishBatch >= CurrentProcessWorkOrder.Batch
                                        ? 3
                                        : CurrentProcessWorkOrder.isComplete
                                        ? 3
                                        : 1
                                });
                            }
                            catch (Exception ex)
                            {
                                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.系统);
                            }


                            //写日志
                            arrLog = new ArrayList();
                            arrLog.Add("PC Ready 讯号 OFF 启动");
                            global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.机台);
                            PCControlReset(false);
                        }
                        else
                        {
                            // The increment happens on the task thread before
                            // OnUpdateCurrentProcessState. The saved state and the following step
                            // therefore already carry the new batch number. If
                            // UpdateCurrentProcessStep fails, the batch stays increased, but no
                            // write is sent.
                            CurrentProcessWorkOrder.CurrentBatch++;
                            OnUpdateCurrentProcessState();
                            //更新当前步序
                            if (UpdateCurrentProcessStep())
                            {
                                OnLed_ProBatchUpt();
                                if (mixerStation != null)
                                    mixerStation.ProcessWrite();

                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Dev);
                    }
                    #endregion

                });
                taskUpdateOrderState.Start();
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Dev);
            }
        }

        /// <summary>
        /// 添加实时工艺参数
        /// </summary>
        private void AddProcessDataCollectionRealTime()
        {
            try
            {
                // One list is created for the loop's lifetime and reused. Each posting pass clears
                // it and adds five readings: pressure, speed, temperature, power and current. All
                // five are tagged with the current order, batch and step type.
                List<ProcessDataCollectionModel> listProcessDataCollectionModels = new List<ProcessDataCollectionModel>();
                Task taskProcessDataCollectionModel = new Task(() =>
                {
                    try
                    {
                        // The loop has no exit condition. An exception inside one pass is logged
                        // and the loop continues after the sleep. Only an exception outside the
                        // per-pass try would end the task.
                        while (true)
                        {
                            try
                            {
                                // Readings are gathered only while ProcessState is RUNNING and the
                                // process order number is neither null nor empty.
                                // CurrentProcessConfig must also be present, because its Type
                                // labels each reading.
                                if (ProcessState == RunningState.RUNNING)
                                {
                                    if (CurrentProcessWorkOrder.WorkOrderNo != "" && CurrentProcessWorkOrder.WorkOrderNo != null)
                                    {
                                        if (MixerRealTimeValueNotify.CurrentProcessConfig != null)
                                        {
                                            listProcessDataCollectionModels.Clear();
                                            listProcessDataCollectionModels.Add(new ProcessDataCollectionModel()
                                            {
                                                WorkOrderNo = CurrentProcessWorkOrder.WorkOrderNo,
                                                Batch = CurrentProcessWorkOrder.CurrentBatch,
                                                LineID = 1,
                                                MachineType = 1,
                                                ProcessType = MixerRealTimeValueNotify.CurrentProcessConfig.Type,
                                                AttributeID = "Pressure",
                                                AttributeName = "压力",
                                                AttributeValue = MixerRealTimeValueNotify.mixerRealTimeParameterNotify.Pressure.ToString()
                                            });
                                            listProcessDataCollectionModels.Add(new ProcessDataCollectionModel()
                                            {
                                                WorkOrderNo = CurrentProcessWorkOrder.WorkOrderNo,
                                                Batch = CurrentProcessWorkOrder.CurrentBatch,
                                                LineID = 1,
                                                MachineType = 1,
                                                ProcessType = MixerRealTimeValueNotify.CurrentProcessConfig.Type,
                                                AttributeID = "Speed",
                                                AttributeName = "转速",
                                                AttributeValue = MixerRealTimeValueNotify.mixerRealTimeParameterNotify.Speed.ToString()
                                            });
                                            listProcessDataCollectionModels.Add(new ProcessDataCollectionModel()
                                            {
                                                WorkOrderNo = CurrentProcessWorkOrder.WorkOrderNo,
                                                Batch = CurrentProcessWorkOrder.CurrentBatch,
                                                LineID = 1,
                                                MachineType = 1,
                                                ProcessType = MixerRealTimeValueNotify.CurrentProcessConfig.Type,
                                                AttributeID = "Temperature",
                                                AttributeName = "温度",
                                                AttributeValue = MixerRealTimeValueNotify.mixerRealTimeParameterNotify.Temperature.ToString()
                                            });
                                            listProcessDataCollectionModels.Add(new ProcessDataCollectionModel()
                                            {
                                                WorkOrderNo = CurrentProcessWorkOrder.WorkOrderNo,
                                                Batch = CurrentProcessWorkOrder.CurrentBatch,
                                                LineID = 1,
                                                MachineType = 1,
                                                ProcessType = MixerRealTimeValueNotify.CurrentProcessConfig.Type,
                                                AttributeID = "Power",
                                                AttributeName = "功率",
                                                AttributeValue = MixerRealTimeValueNotify.mixerRealTimeParameterNotify.Power.ToString()
                                            });
                                            listProcessDataCollectionModels.Add(new ProcessDataCollectionModel()
                                            {
                                                WorkOrderNo = CurrentProcessWorkOrder.WorkOrderNo,
                                                Batch = CurrentProcessWorkOrder.CurrentBatch,
                                                LineID = 1,
                                                MachineType = 1,
                                                ProcessType = MixerRealTimeValueNotify.CurrentProcessConfig.Type,
                                                AttributeID = "Current",
                                                AttributeName = "电流",
                                                AttributeValue = MixerRealTimeValueNotify.mixerRealTimeParameterNotify.Current.ToString()
                                            });

                                        }
                                    }

                                    if (listProcessDataCollectionModels.Count > 0)
                                    {
                                        //添加实时工艺生产数据
                                        OnAddProcessDataCollectionRealTime(listProcessDataCollectionModels);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.系统);
                            }
                            // Sleeps 10 000 ms between passes, so one set of five readings is
                            // posted at most every ten seconds.
                            Thread.Sleep(10000);
                        }
                    }
                    catch (Exception ex)
                    {
                        global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.系统);
                    }
                });
                taskProcessDataCollectionModel.Start();
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Dev);
            }
        }
        #endregion

        #region 工控省去
        /// <summary>
        /// 工控省去IDEL
        /// </summary>
        public override void PCMixerIDEL()
        {
            try
            {
                // Ready is raised before any check, so it stays true even when an alarm blocks the
                // start. PCMixerReady and the reset handler clear it. Any of the seven listed
                // alarms makes the method return without starting or raising new alarms.
                MixerParametersNotify.Ready = true;
                if (AlarmNotify.MixerCommunicationAbnormal == false
                    && AlarmNotify.MixerCurrentTooHigh == false
                    && AlarmNotify.MixerDischargeGateAbnormal == false
                    && AlarmNotify.MixerDischargeGateBoltAbnormal == false
                    && AlarmNotify.MixerRubberFeedingGateAbnormal == false
                    && AlarmNotify.MixerTemperatureTooHigh == false
                    && AlarmNotify.MixerTopRamAbnormal == false)
                {
                    // All six conditions must hold: motor running, ram up, feeding door open,
                    // discharge door closed, PC control mode, and remote mode. Then the start path
                    // depends on mixer type: tilting (ReverseOrFallen) starts directly, and a drop
                    // type with a latch starts directly. A drop type without a latch also needs
                    // the discharge door locked. Each start path loads the process state, sets
                    // Measurement and RUNNING, and calls ProcessRunStart.
                    if (MixerStateNotify.HostMotorRun == true//电机启动
                    && MixerStateNotify.TopRamUpEnough == true//压料器上升到位
                    && MixerStateNotify.FeedingDoorOpenEnough == true//上投料门打开到位
                    && MixerStateNotify.CloseDischargeDoorEnough == true//出料门关好到位
                    && MixerStateNotify.MixerControlMode == true//工控模式
                    && this.MachineParametersNotify.Remote == true//当前为远控模式
                    )
                    {
                        //可以启动工艺
                        if (MixerStateNotify.ReverseOrFallen == true)
                        {
                            //翻斗式
                            //写日志
                            arrLog = new ArrayList();
                            arrLog.Add("工单工艺初始化");
                            global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Machine, "process");
                            OnUpdateCurrentProcessState();

                            //写日志
                            arrLog = new ArrayList();
                            arrLog.Add("翻斗式密炼机启动开始");
                            global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Machine, "process");
                            MixerParametersNotify.Measurement = true;
                            ProcessState = RunningState.RUNNING;

                            ProcessRunStart();
                        }
                        else
                        {
                            if (MixerStateNotify.ExistLatch)
                            {
                                //带锁
                                //写日志
                                arrLog = new ArrayList();
                                arrLog.Add("工单工艺初始化");
                                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Machine, "process");
                                OnUpdateCurrentProcessState();

                                //写日志
                                arrLog = new ArrayList();
                                arrLog.Add("下落式密炼机启动开始");
                                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Machine, "process");
                                MixerParametersNotify.Measurement = true;
                                ProcessState = RunningState.RUNNING;

                                ProcessRunStart();
                            }
                            else
                            {
                                if (MixerStateNotify.DischargeDoorLockEnough)
                                {
                                    //不带锁
                                    //写日志
                                    arrLog = new ArrayList();
                                    arrLog.Add("工单工艺初始化");
                                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Machine, "process");
                                    OnUpdateCurrentProcessState();

                                    //写日志
                                    arrLog = new ArrayList();
                                    arrLog.Add("下落式密炼机启动开始");
                                    global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Machine, "process");
                                    MixerParametersNotify.Measurement = true;
                                    ProcessState = RunningState.RUNNING;

                                    ProcessRunStart();
                                }
                                else
                                {
                                    //报警信息
                                    AlarmNotify.MixerAdvanceNotPlace = !MixerStateNotify.DischargeDoorLockEnough;
                                }

                            }
                        }
                    }
                    else
                    {
                        //报警信息
                        AlarmNotify.MixerHostMotorStop = !MixerStateNotify.HostMotorRun;
                        // Each alarm is the inverse of its condition, so only failing checks are
                        // raised and passing ones are cleared. For example, motor running but ram
                        // not up sets MixerTopRamUpNoEnough true and MixerHostMotorStop false.
                        AlarmNotify.MixerTopRamUpNoEnough = !MixerStateNotify.TopRamUpEnough;
                        AlarmNotify.MixerFeedingDoorNoOpenEnough = !MixerStateNotify.FeedingDoorOpenEnough;
                        AlarmNotify.MixerDischargeDoorNoOPenEnough = !MixerStateNotify.CloseDischargeDoorEnough;
                        AlarmNotify.MixerControlMode = !MixerStateNotify.MixerControlMode;
                        AlarmNotify.HostCallLocal = !MachineParametersNotify.Remote;
                    }
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Dev);

            }
        }

        /// <summary>
        /// 工控省去READY
        /// </summary>
        public override void PCMixerReady()
        {
            try
            {
                // Clears every start alarm that PCMixerIDEL or the button can raise, including
                // MixerAdvanceNotPlace. It then drops Ready and Measurement and returns the
                // process to IDLE, ready for a new start check.
                AlarmNotify.MixerHostMotorStop = false;
                AlarmNotify.MixerTopRamUpNoEnough = false;
                AlarmNotify.MixerFeedingDoorNoOpenEnough = false;
                AlarmNotify.MixerDischargeDoorNoOPenEnough = false;
                AlarmNotify.MixerControlMode = false;
                AlarmNotify.HostCallLocal = false;
                AlarmNotify.MixerAdvanceNotPlace = false;


                this.MixerParametersNotify.Ready = false;
                this.MixerParametersNotify.Measurement = false;

                this.ProcessState = RunningState.IDLE;
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Dev);

            }
        }

        /// <summary>
        /// 工控省去RUNING
        /// </summary>
        public override void PCMixerRuning()
        {
            try
            {
                // Shows the real-time chart on its dispatcher thread, as the pause window is shown
                // above.
                this.mc.Dispatcher.Invoke((Action)(() =>
                {
                    this.mc.Show();
                }), null);
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Dev);
            }
        }
        #endregion

        #region 本控命令

        /// <summary>
        /// 密炼机工艺按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void OnButtonProcess_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The button acts only while the machine state is RUNNING, and its effect depends
                // on ProcessState. From IDLE, ProcessState is set to Ready before the checks, so a
                // failed check leaves it in Ready. From Ready, a click clears the start alarms and
                // returns to IDLE. From RUNNING, it shows the chart. Pause, MANUAL and Error do
                // nothing.
                if (MState == RunningState.RUNNING)
                {
                    switch (ProcessState)
                    {
                        case RunningState.IDLE:
                            ProcessState = RunningState.Ready;
                            if (AlarmNotify.MixerCommunicationAbnormal == false
                                && AlarmNotify.MixerCurrentTooHigh == false
                                && AlarmNotify.MixerDischargeGateAbnormal == false
                                && AlarmNotify.MixerDischargeGateBoltAbnormal == false
                                && AlarmNotify.MixerRubberFeedingGateAbnormal == false
                                && AlarmNotify.MixerTemperatureTooHigh == false
                                && AlarmNotify.MixerTopRamAbnormal == false)
                            {
                                // The same six interlocks and mixer-type branches as PCMixerIDEL.
                                // One difference is that this path does not set
                                // MixerParametersNotify.Measurement when it starts the process.
                                if (MixerStateNotify.HostMotorRun == true//电机启动
                                && MixerStateNotify.TopRamUpEnough == true//压料器上升到位
                                && MixerStateNotify.FeedingDoorOpenEnough == true//上投料门打开到位
                                && MixerStateNotify.CloseDischargeDoorEnough == true//出料门关好到位
                                && MixerStateNotify.MixerControlMode == true//工控模式
                                && MachineParametersNotify.Remote == true//当前为远控模式
                                )
                                {
                                    //可以启动工艺
                                    if (MixerStateNotify.ReverseOrFallen == true)
                                    {
                                        //翻斗式
                                        //写日志
                                        arrLog = new ArrayList();
                                        arrLog.Add("工单工艺初始化");
                                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Machine, "process");
                                        OnUpdateCurrentProcessState();

                                        //写日志
                                        arrLog = new ArrayList();
                                        arrLog.Add("翻斗式密炼机启动开始");
                                        global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Machine, "process");
                                        ProcessState = RunningState.RUNNING;

                                        ProcessRunStart();
                                    }
                                    else
                                    {
                                        if (MixerStateNotify.ExistLatch)
                                        {
                                            //带锁
                                            //写日志
                                            arrLog = new ArrayList();
                                            arrLog.Add("工单工艺初始化");
                                            global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Machine, "process");
                                            OnUpdateCurrentProcessState();

                                            //写日志
                                            arrLog = new ArrayList();
                                            arrLog.Add("下落式密炼机启动开始");
                                            global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Machine, "process");
                                            ProcessState = RunningState.RUNNING;

                                            ProcessRunStart();
                                        }
                                        else
                                        {
                                            if (MixerStateNotify.DischargeDoorLockEnough)
                                            {
                                                //不带锁
                                                //写日志
                                                arrLog = new ArrayList();
                                                arrLog.Add("工单工艺初始化");
                                                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Machine, "process");
                                                OnUpdateCurrentProcessState();

                                                //写日志
                                                arrLog = new ArrayList();
                                                arrLog.Add("下落式密炼机启动开始");
                                                global::Common.Log.GetIns().WriteReadmeLog(arrLog, global::Common.Log.LogType.Machine, "process");
                                                ProcessState = RunningState.RUNNING;

                                                ProcessRunStart();
                                            }
                                            else
                                            {
                                                //报警信息
                                                AlarmNotify.MixerAdvanceNotPlace = !MixerStateNotify.DischargeDoorLockEnough;
                                            }

                                        }
                                    }
                                }
                                else
                                {
                                    //报警信息
                                    AlarmNotify.MixerHostMotorStop = !MixerStateNotify.HostMotorRun;
                                    // Failing checks raise only their own alarms, and ProcessState
                                    // stays Ready. The next click then takes the Ready branch,
                                    // which clears these alarms.
                                    AlarmNotify.MixerTopRamUpNoEnough = !MixerStateNotify.TopRamUpEnough;
                                    AlarmNotify.MixerFeedingDoorNoOpenEnough = !MixerStateNotify.FeedingDoorOpenEnough;
                                    AlarmNotify.MixerDischargeDoorNoOPenEnough = !MixerStateNotify.CloseDischargeDoorEnough;
                                    AlarmNotify.MixerControlMode = !MixerStateNotify.MixerControlMode;
                                    AlarmNotify.HostCallLocal = !MachineParametersNotify.Remote;
                                }
                            }
                            break;
                        case RunningState.Ready:
                            //报警信息
                            AlarmNotify.MixerHostMotorStop = false;
                            AlarmNotify.MixerTopRamUpNoEnough = false;
                            AlarmNotify.MixerFeedingDoorNoOpenEnough = false;
                            AlarmNotify.MixerDischargeDoorNoOPenEnough = false;
                            AlarmNotify.MixerControlMode = false;
                            AlarmNotify.HostCallLocal = false;
                            AlarmNotify.MixerAdvanceNotPlace = false;

                            ProcessState = RunningState.IDLE;
                            break;
                        case RunningState.RUNNING:
                            //密炼机运行状态

                            try
                            {
                                this.mc.Dispatcher.Invoke((Action)(() =>
                                {
                                    this.mc.Show();
                                }), null);
                            }
                            catch (Exception ex)
                            {
                                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Dev);
                            }
                            break;
                        case RunningState.Pause:
                            break;
                        case RunningState.MANUAL:
                            break;
                        case RunningState.Error:
                            break;
                    }
                }

            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex, global::Common.Log.LogType.Dev);
            }
        }
        #endregion

        #region 设备复归
        /// <summary>
        ///密炼机主控端复归
        /// </summary>
        public override void OnMixerReset()
        {
            // Base reset first, then the station's PC control reset with true. The outcome comes
            // back through mixerStation_MixerResetComplete: true returns the process to IDLE, and
            // false triggers ProcessInitialize(false).
            base.OnMixerReset();
            if (mixerStation != null)
                mixerStation.PCControlReset(true);
        }
        #endregion
    }
}
