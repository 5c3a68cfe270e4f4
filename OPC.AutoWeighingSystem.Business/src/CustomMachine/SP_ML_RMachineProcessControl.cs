/*
 * Drives an internal mixer's process steps on top of SP_ML_RMachine, choosing on each PLC event
 * between a PC-controlled path and the base class's local path by reading
 * MixerStateNotify.MixerControlMode. A MixerStationEx built in the constructor performs the device
 * operations and raises completion events, which chain together. ProcessWrite leads to the
 * write-complete handler, which saves the start time and calls ProcessStart; the start-complete
 * handler then asks for the completion parameters, and the parameter handler stores them and calls
 * OnMixerProcessComplete. The initialize-complete event runs MixerProcessEnd, which records the
 * batch and then either closes the work order or advances CurrentBatch and writes the next step. A
 * pause window offers continue, skip and cancel, and a background loop uploads five live readings
 * every ten seconds while ProcessState is RUNNING.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using AutoScale.BLL.AWS;
using AutoScale.Model;
using AutoScale.Model.AWS;
using Common;
using NetModule.Operation;
using OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass;
using static OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum;
using OPC.AutoWeighingSystem.Business.CustomModel;
using OPC.AutoWeighingSystem.Business.CustomScale;
using OPC.AutoWeighingSystem.Business.WinForm;
using LogType = Common.Log.LogType;

namespace OPC.AutoWeighingSystem.Business.CustomMachine
{
    /// <summary>
    /// Adds mixer process control to the base machine. It overrides PLC signal handlers, discharge
    /// handlers and signal properties so that each one either runs the PC-controlled flow through
    /// mixerStation or hands off to the base class's local flow.
    /// </summary>
    public class SP_ML_RMachineProcessControl : SP_ML_RMachine
    {
        #region 密炼机工艺

        /// <summary>
        /// 密炼机秤
        /// </summary>
        private MixerStationEx mixerStation;

        #region 工艺窗口

        /// <summary>
        /// 工艺暂停窗口
        /// </summary>
        private MixerPause mixerPause;

        /// <summary>
        ///工艺窗口
        /// </summary>
        private MixerChart mc;

        #endregion


        #endregion

        /// <summary>
        /// Runs once per type, before the first instance is built. It makes WPF look up the default
        /// style keyed by CustomProcessTemplate, so every instance of this control picks up that
        /// template without setting a Style.
        /// </summary>
        static SP_ML_RMachineProcessControl()
        {
            // Overriding metadata on DefaultStyleKeyProperty affects only this type and its
            // subclasses. Other controls derived from the same base keep their own default style.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(SP_ML_RMachineProcessControl), new FrameworkPropertyMetadata(typeof(CustomProcessTemplate)));
        }

        /// <summary>
        /// The base constructor runs before the body, so mixerStation is still null during base
        /// construction. Any override below that the base calls at that point reaches its null
        /// guards.
        /// </summary>
        public SP_ML_RMachineProcessControl(SystemSetting systemSetting)
            : base(systemSetting)
        {

            #region 添加密炼机秤

            //密炼机秤
            mixerStation = new MixerStationEx(IOPCServer, IDeviceChannel, systemSetting, MixerRealTimeValueNotify, CurrentProcessWorkOrder);
            // These subscriptions form the process chain. Write-complete calls ProcessStart,
            // start-complete calls GetProcessCompleteParameter, the parameter event saves results,
            // and initialize-complete calls MixerProcessEnd, which may call ProcessWrite again for
            // the next batch. Removing one handler stops the chain at that link.
            mixerStation.MixerProcessCancelComplete += new MixerStationEx.ScaleEventArgs(mixerStation_MixerProcessCancelComplete);
            mixerStation.MixerProcessContinueComplete += new MixerStationEx.ScaleEventArgs(mixerStation_MixerProcessContinueComplete);
            mixerStation.MixerProcessInitializeComplete += new MixerStationEx.ProcessEventArgs(mixerStation_MixerProcessInitializeComplete);
            mixerStation.MixerProcessPauseComplete += new MixerStationEx.ScaleEventArgs(mixerStation_MixerProcessPauseComplete);
            mixerStation.MixerResetComplete += new MixerStationEx.ProcessEventArgs(mixerStation_MixerResetComplete);
            mixerStation.MixerProcessStartComplete += new MixerStationEx.ScaleEventArgs(mixerStation_MixerProcessStartComplete);
            mixerStation.MixerProcessWriteComplete += new MixerStationEx.ScaleEventArgs(mixerStation_MixerProcessWriteComplete);
            mixerStation.ProcessCompleteParameter += new MixerStationEx.ProcessCompleteParameterEventArgs(mixerStation_ProcessCompleteParameter);
            #endregion

            #region 添加窗口

            //添加工艺暂停窗口
            mixerPause = new MixerPause();
            // The pause window's handlers each return bool. They return true only in PC control
            // mode, after the matching station call has been made, and false in local mode or when
            // an exception is caught.
            mixerPause.Continue += new MixerPause.WindowEventArgs(mixerPause_Continue);
            mixerPause.Skip += new MixerPause.WindowEventArgs(mixerPause_Skip);
            mixerPause.Cancel += new MixerPause.WindowEventArgs(mixerPause_Cancel);
            // With the main window as owner, WPF keeps the pause window above it and closes it
            // together with the main window.
            mixerPause.Owner = Application.Current.MainWindow;

            //添加工艺工作窗口
            mc = new MixerChart(systemSetting, MixerRealTimeValueNotify.mixerRealTimeParameterNotify, CurrentProcessWorkOrder);
            mc.Owner = Application.Current.MainWindow;

            // Starts the endless data collection task once per instance, as soon as the windows
            // exist. It keeps running for the life of the process and does nothing while
            // ProcessState is not RUNNING.
            AddProcessDataCollectionRealTime();

            #endregion

        }

        /// <summary>
        /// 监听值 PLC 运行监听事件
        /// </summary>
        protected override void OnPLCRunning()
        {
            // In PC control mode only the first work order in listWorkOrders is considered.
            // boolIsCalled records whether the main scale or the rubber scale was started. If
            // neither starts, or the list is empty, the machine is reset through
            // PCControlReset(false) instead of being marked running.
            try
            {
                if (MixerStateNotify.MixerControlMode)
                {
                    #region 工控10段循环工艺
                    arrLog = new ArrayList();
                    arrLog.Add("PLCRuning 当前为工控端，执行工控计量流程");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.通讯日志);
                    // An empty work order list goes straight to the reset branch, and neither
                    // scale is touched.
                    if (listWorkOrders.Count > 0)
                    {
                        bool boolIsCalled = false;

                        //终端解析此批次个段配方
                        bool boolFormulaUpdateBatch1 = OnUpdateCurrentBatchFormula(listWorkOrders[0].LineNo);
                        if (boolFormulaUpdateBatch1)
                        {
                            boolIsCalled = true;



                            //开始计量
                            BatchStartMetering();
                        }

                        // This whole block is skipped when the installation has no rubber scale,
                        // and then the main scale alone decides boolIsCalled.
                        if (SystemSetting.RubberScaleExist)
                        {
                            //清空二段配方
                            if (listWorkOrders.Count > 0)
                            {
                                // The rubber order is disposed and then reloaded for the same line
                                // number, with both numeric arguments set to 0, before its section
                                // states are read. The checks that follow therefore see the
                                // freshly loaded formula.
                                CurrentRubberWorkOrder.Dispose();
                                OnUpdateRubberFormula(listWorkOrders[0].LineNo, 0, 0);
                            }
                            // Rubber metering starts only when at least one section is
                            // DownloadFormula and no section is Discharge. For example, sections
                            // {DownloadFormula, DownloadFormula} start metering, but
                            // {DownloadFormula, Discharge} do not, because a discharge is already
                            // under way.
                            if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.sectionFormulaState == SectionFormulaEnum.DownloadFormula).Count() > 0)
                            {
                                if (CurrentRubberWorkOrder.listRubberSectionFormulas.Where(sms => sms.sectionFormulaState == SectionFormulaEnum.Discharge).Count() == 0)
                                {
                                    boolIsCalled = true;
                                    //开始计量
                                    RubberScale.MeasurementStart();
                                }
                            }
                        }

                        // This runs when at least one scale started. Setting MState to RUNNING
                        // here is what later lets OnButtonProcess_Click act. Any failure in this
                        // block is logged to the default log and does not undo the metering that
                        // has already started.
                        if (boolIsCalled == true)
                        {
                            try
                            {
                                //设置当前工单工艺工步编号
                                OnUpdateCurrentProcessDetail(listWorkOrders[0].LineNo);

                                //设置当前开机状态
                                MState = RunningState.RUNNING;

                                // Only WorkOrderNo and OrderState are filled in. Any other fields
                                // of the model keep their default values when the state update
                                // runs.
                                OnUpdateWorkOrderState(new AutoScale.Model.WorkOrderModel()
                                {
                                    WorkOrderNo = listWorkOrders[0].WorkOrderNo,

                                    OrderState = (int)OrderStateEnum.Running
                                });

                                OnLed_ProStart();
                            }
                            catch (Exception ex)
                            {
                                Log.GetIns().WriteErrorLog(ex, LogType.默认日志);
                            }
                        }
                        else
                        {

                            // Neither scale was started for the first order, so the inherited PC
                            // control reset is called with false. This is the class's own method,
                            // not mixerStation's.
                            PCControlReset(false);
                        }


                    }
                    else
                    {
                        PCControlReset(false);
                    }

                    #endregion

                }
                else
                {
                    #region 本控10段循环工艺
                    // In local control the whole 10-step cycle is left to the base implementation,
                    // and only a log entry is added here.
                    arrLog = new ArrayList();
                    arrLog.Add("PLCRuning 当前为本控端，执行本控计量流程");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.通讯日志);
                    base.OnPLCRunning();
                    #endregion
                }
            }
            catch (Exception ex)
            {
                // Catches anything the mode branches throw, so a failing PLC-running event is
                // logged and not passed back to the signal dispatcher.
                Log.GetIns().WriteErrorLog(ex);
            };
        }

        /// <summary>
        /// 监听值 系统复位
        /// </summary>
        /// <param name="isReset">复位</param>
        protected override void OnSystemReset(bool isReset)
        {
            // The base reset always runs first. The mixer reset, which also resets mixerStation,
            // follows only when isReset is true, so a false signal never touches the station.
            base.OnSystemReset(isReset);
            if (isReset)
            {
                OnMixerReset();
            }
        }

        /// <summary>
        /// 监听值 本控叫料监听事件A
        /// </summary>
        protected override void OnLocalCallA()
        {
            // Local call A is acted on only in local control. In PC control the request is logged
            // and dropped, because that mode starts metering from OnPLCRunning instead.
            try
            {
                if (!MixerStateNotify.MixerControlMode)
                {
                    #region 本控10段循环工艺

                    arrLog = new ArrayList();
                    arrLog.Add("当前为本控端，执行叫料流程");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.通讯日志);
                    base.OnLocalCallA();

                    #endregion

                }
                else
                {
                    #region 工控10段循环工艺

                    arrLog = new ArrayList();
                    arrLog.Add("当前为工控端，工控不支持按钮叫料");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.通讯日志);

                    #endregion
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            };
        }

        /// <summary>
        /// 监听值 远程叫料监听事件A
        /// </summary>
        protected override void OnRemoteCallA()
        {
            try
            {
                // The remote call is logged and dropped in both modes. The base handler is not
                // called, so a remote call A has no effect in this class.
                arrLog = new ArrayList();
                arrLog.Add("当前为远端叫料，工控不支持远端叫料");
                Log.GetIns().WriteReadmeLog(arrLog, LogType.通讯日志);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            };
        }

        /// <summary>
        /// 监听值 胶秤投料本控完成状态
        /// </summary>
        protected override void OnRubberLocalCallComplete()
        {
            // Plain pass-through, kept so that OnMixerRubberProcessComplete's call to
            // OnRubberRemoteCallComplete goes through this class.
            base.OnRubberLocalCallComplete();
        }

        /// <summary>
        /// 监听值 胶秤投料远程完成状态
        /// </summary>
        protected override void OnRubberRemoteCallComplete()
        {
            // OnMixerRubberProcessComplete calls this after queuing the "Rubber" entry, and it
            // forwards to the base handling unchanged.
            base.OnRubberRemoteCallComplete();
        }

        /// <summary>
        /// 监听值 主磅投料开始
        /// </summary>
        protected override void OnMainDischargeStart()
        {
            try
            {
                // Only the PC path records a discharge start time. In local control this event
                // does nothing here and the base handler is not called.
                if (MixerStateNotify.MixerControlMode)
                {
                    #region 工控工艺

                    OnMixerDischargingStartTime();

                    #endregion
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 监听值 主磅投料完成并启动下一工步
        /// </summary>
        protected override void OnMainDischargingCompleteNextProcess()
        {
            try
            {
                // The local branch is reached either when automatic control is off or when the
                // machine is not in PC control mode, and both cases run the same base step. The
                // PC-specific next step needs both conditions to hold.
                if (SystemSetting.UseAutomaticControl == true)
                {
                        if (MixerStateNotify.MixerControlMode)
                        {
                            #region 工控工艺

                            arrLog = new ArrayList();
                            arrLog.Add("主磅投料完成 当前为工控端，执行工控工艺下一步");
                            Log.GetIns().WriteReadmeLog(arrLog, LogType.通讯日志);

                            // The discharge end time is recorded before
                            // OnMixerProcessUpdateProcessStateAndNextProcess runs, so any step
                            // change made there happens after the timestamp is taken.
                            OnMixerDischargingEndTime();
                            OnMixerProcessUpdateProcessStateAndNextProcess();

                            #endregion
                        }
                        else
                        {
                            #region 本控10段循环工艺



                            arrLog = new ArrayList();
                            arrLog.Add("主磅投料完成 当前为本控端，执行本控工艺下一步");
                            Log.GetIns().WriteReadmeLog(arrLog, LogType.通讯日志);
                            base.OnMainDischargingCompleteNextProcess();

                            #endregion
                        }
                }
                else
                {
                                        #region 本控10段循环工艺

                    arrLog = new ArrayList();
                    arrLog.Add("主磅投料完成 当前为本控端，执行本控工艺下一步");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.通讯日志);
                    base.OnMainDischargingCompleteNextProcess();

                    #endregion

                }


            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 监听值 胶料投料开始
        /// </summary>
        protected override void OnRubberMiddleDischargeStart()
        {
            try
            {
                // Mirrors OnMainDischargeStart for the rubber scale. The start time is recorded
                // only in PC control mode, and in local mode nothing happens and base is not
                // called.
                if (MixerStateNotify.MixerControlMode)
                {
                    #region 工控工艺

                    OnMixerDischargingStartTime();

                    #endregion
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 监听值 胶料秤本控投料完成
        /// </summary>
        protected override void OnRubberLocalMiddleDischargeComplete()
        {
            // Pass-through to the base handling. Only the remote completion of the rubber scale is
            // given PC-specific behaviour in this class.
            base.OnRubberLocalMiddleDischargeComplete();
        }

        /// <summary>
        /// 监听值 胶料秤远端料完成
        /// </summary>
        protected override void OnRubberRemoteMiddleDischargeComplete()
        {
            try
            {
                // Same decision as the main scale completion. PC control with automatic control
                // enabled records the end time and advances the step, and every other combination
                // uses the base handler.
                if (SystemSetting.UseAutomaticControl == true)
                {
                    if (MixerStateNotify.MixerControlMode)
                    {
                        #region 工控工艺

                        arrLog = new ArrayList();
                        arrLog.Add("胶投料完成 当前为工控端，执行工控工艺下一步");
                        Log.GetIns().WriteReadmeLog(arrLog, LogType.通讯日志);

                        OnMixerDischargingEndTime();
                        OnMixerProcessUpdateProcessStateAndNextProcess();

                        #endregion
                    }
                    else
                    {
                        #region 本控10段循环工艺

                        base.OnRubberRemoteMiddleDischargeComplete();

                        #endregion
                    }
                }
                else
                {
                    #region 本控10段循环工艺

                    base.OnRubberRemoteMiddleDischargeComplete();

                    #endregion

                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }


        /// <summary>
        /// When the rubber scale is switched to manual in PC control mode, the step is advanced
        /// without recording a discharge end time, unlike the normal rubber completion path.
        /// </summary>
        protected override void OnRubberRemoteManualComplete()
        {
            if (MixerStateNotify.MixerControlMode)
            {
                arrLog = new ArrayList();
                arrLog.Add("胶料秤切手动, 当前为工控端，执行工控工艺下一步");
                Log.GetIns().WriteReadmeLog(arrLog, LogType.通讯日志);

                OnMixerProcessUpdateProcessStateAndNextProcess();
            }
            else
            {
                base.OnRubberRemoteManualComplete();
            }
        }

        #region 密炼机 工艺事件

        /// <summary>
        /// 密炼机 工控写入数据完成，写参数完成事件
        /// </summary>
        void mixerStation_MixerProcessWriteComplete()
        {
            // Second link of the process chain, raised after mixerStation.ProcessWrite has sent
            // the parameters. The start time is saved before ProcessStart is called, so it is in
            // place before the start-complete event can fire.
            try
            {
                #region 密炼机工艺

                #region LOG 密炼机参数及命令写入完成

                arrLog = new ArrayList();
                // Reads CurrentProcessConfig without a null check. If it is null, the exception is
                // caught below, and neither the start time nor ProcessStart is reached.
                arrLog.Add(string.Format("{0},{1}:密炼机参数及命令写入完成", MixerRealTimeValueNotify.CurrentProcessConfig.Type, MixerRealTimeValueNotify.CurrentProcessConfig.ProcessMassage));
                Log.GetIns().WriteReadmeLog(arrLog, LogType.工艺过程, "process");

                #endregion

                #region LOG 保存工艺开始时间

                arrLog = new ArrayList();
                arrLog.Add("保存工艺开始时间");
                Log.GetIns().WriteReadmeLog(arrLog, LogType.工艺过程, "process");

                #endregion

                //保存工艺开始时间
                OnMixerProcessStartParameter();

                //工艺开始
                if (mixerStation != null)
                {
                    // Starting the process leads to MixerProcessStartComplete. That handler then
                    // asks for the completion parameters.
                    mixerStation.ProcessStart();
                }

                #endregion
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 密炼机 工控启动按钮完成事件
        /// </summary>
        void mixerStation_MixerProcessStartComplete()
        {

            // Third link of the chain. The parameters are not returned here: they arrive later
            // through the ProcessCompleteParameter event, which
            // mixerStation_ProcessCompleteParameter handles.
            if (mixerStation != null)
            {
                mixerStation.GetProcessCompleteParameter();
            }
        }

        /// <summary>
        /// 密炼机 工控端复位完成事件
        /// </summary>
        /// <param name="boolMixerReset">是否复位</param>
        void mixerStation_MixerResetComplete(bool boolMixerReset)
        {

            try
            {
                // A true result clears Ready and Measurement and returns ProcessState to IDLE,
                // which also stops the background collection. A false result asks the station to
                // initialize with false, a different call from the ProcessInitialize(true) that
                // OnMixerProcessEndRun makes.
                if (boolMixerReset)
                {
                    #region LOG 密炼机复归完成

                    arrLog = new ArrayList();
                    arrLog.Add("密炼机复归完成");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.工艺过程, "process");

                    #endregion

                    MixerParametersNotify.Ready = false;
                    MixerParametersNotify.Measurement = false;
                    ProcessState = RunningState.IDLE;
                }
                else
                {
                    if (mixerStation != null)
                    {
                        mixerStation.ProcessInitialize(false);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 密炼机 工控启动工艺暂停成功
        /// </summary>
        void mixerStation_MixerProcessPauseComplete()
        {
            try
            {
                // The station event can arrive on a non-UI thread. Dispatcher.Invoke runs Show on
                // the window's own thread and blocks this handler until Show returns.
                mixerPause.Dispatcher.Invoke(
                                             new Action(
                                             delegate ()
                                             {
                                                 mixerPause.Show();

                                             }));

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 密炼机 密炼机初始化完成
        /// </summary>
        /// <param name="b">是否成功</param>
        void mixerStation_MixerProcessInitializeComplete(bool b)
        {
            // The success flag b is not read. MixerProcessEnd records the batch and moves on
            // whatever the initialization reported.
            MixerProcessEnd();
        }

        /// <summary>
        /// 密炼机 工控启动工艺继续成功
        /// </summary>
        void mixerStation_MixerProcessContinueComplete()
        {
            // Only a log entry is written. Continue was already requested through
            // mixerPause_Continue, and this event just confirms it.
            try
            {
                #region LOG 密炼机工艺继续执行完成

                arrLog = new ArrayList();
                arrLog.Add("密炼机工艺继续执行完成");
                Log.GetIns().WriteReadmeLog(arrLog, LogType.工艺过程, "process");

                #endregion
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 密炼机 工控启动工艺取消成功
        /// </summary>
        void mixerStation_MixerProcessCancelComplete()
        {
            // Log only. The cancel itself was requested through mixerPause_Cancel or
            // mixerPause_Skip, and no state is changed here.
            try
            {
                #region LOG 密炼机工艺取消执行完成

                arrLog = new ArrayList();
                arrLog.Add("密炼机工艺取消执行完成");
                Log.GetIns().WriteReadmeLog(arrLog, LogType.工艺过程, "process");

                #endregion
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 密炼机 工艺参数完成保存本批次工艺参数
        /// </summary>
        /// <param name="ProcessConfigModel">工艺参数模型</param>
        void mixerStation_ProcessCompleteParameter(ProcessConfigModel ProcessConfigModel)
        {
            // Last link of the chain. The parameters are handed to OnMixerProcessCompleteParameter
            // before OnMixerProcessComplete runs, so they are saved before the completion moves on
            // to the next step.
            try
            {
                #region LOG 保存工艺结束时间

                arrLog = new ArrayList();
                arrLog.Add("保存工艺结束时间");
                Log.GetIns().WriteReadmeLog(arrLog, LogType.工艺过程, "process");

                #endregion

                OnMixerProcessCompleteParameter(ProcessConfigModel);

                #region LOG 保存工艺参数


                arrLog = new ArrayList();
                // The ten fields are written as one entry to the log named "Parameters", separate
                // from the "process" log that the other handlers use.
                arrLog.Add("工单号：" + ProcessConfigModel.WorkOrderNo);
                arrLog.Add("批次：" + ProcessConfigModel.Batch);
                arrLog.Add("顺序：" + ProcessConfigModel.SN);
                arrLog.Add("歩序：" + ProcessConfigModel.Type);
                arrLog.Add("时间：" + ProcessConfigModel.MixingTime);
                arrLog.Add("功率：" + ProcessConfigModel.Power);
                arrLog.Add("压力：" + ProcessConfigModel.Pressure);
                arrLog.Add("速度：" + ProcessConfigModel.Speed);
                arrLog.Add("温度：" + ProcessConfigModel.Temperature);
                arrLog.Add("电流：" + ProcessConfigModel.Current);
                Log.GetIns().WriteReadmeLog(arrLog, LogType.工艺过程, "Parameters");

                #endregion

                // Runs only if saving and logging did not throw. An exception above is logged, and
                // the completion step is then skipped.
                OnMixerProcessComplete();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        #endregion

        #region 密炼机 工艺暂停窗口事件

        /// <summary>
        /// 密炼机 取消工艺
        /// </summary>
        /// <param name="EventArgs"></param>
        /// <returns></returns>
        bool mixerPause_Cancel(Object EventArgs)
        {
            // Cancel is honoured only in PC control mode. The ProcessCancel marker is set on the
            // current config first, and then the station is reset with PCControlReset(false).
            try
            {
                if (MixerStateNotify.MixerControlMode)
                {

                    #region LOG 密炼机工艺取消，密炼机初始化

                    arrLog = new ArrayList();
                    arrLog.Add("密炼机工艺取消，密炼机初始化");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.工艺过程, "process");

                    #endregion

                    // Setting the marker before the station call means that anything reading
                    // ProcessExecute during the reset already sees the cancel.
                    MixerRealTimeValueNotify.CurrentProcessConfig.ProcessExecute = ProcessExecute.ProcessCancel;
                    if (mixerStation != null)
                    {
                        mixerStation.PCControlReset(false);
                    }
                    return true;
                }
                else
                {
                    #region LOG 取消工艺必须在工控状态下，本空状态下无法取消工艺

                    arrLog = new ArrayList();
                    arrLog.Add("取消工艺必须在工控状态下，本空状态下无法取消工艺");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.工艺过程, "process");

                    #endregion
                    return false;
                }

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
                return false;
            }
        }

        /// <summary>
        /// 密炼机 跳过工艺
        /// </summary>
        /// <param name="EventArgs"></param>
        /// <returns></returns>
        bool mixerPause_Skip(Object EventArgs)
        {
            // Skip also stops the current step, but through the station's ProcessCancel, not a
            // reset. What tells a skip apart from a cancel is the ProcessSkip marker set first.
            try
            {
                if (MixerStateNotify.MixerControlMode)
                {

                    #region LOG 密炼机工艺跳过

                    arrLog = new ArrayList();
                    arrLog.Add("密炼机工艺跳过");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.工艺过程, "process");

                    #endregion


                    // The marker is written before ProcessCancel so the step is already tagged as
                    // skipped when the station acts.
                    MixerRealTimeValueNotify.CurrentProcessConfig.ProcessExecute = ProcessExecute.ProcessSkip;
                    if (mixerStation != null)
                    {
                        mixerStation.ProcessCancel();
                    }
                    return true;
                }
                else
                {
                    #region LOG 跳过工艺必须在工控状态下，本空状态下无法跳过工艺

                    arrLog = new ArrayList();
                    arrLog.Add("跳过工艺必须在工控状态下，本空状态下无法跳过工艺");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.工艺过程, "process");

                    #endregion

                    return false;
                }

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
                return false;
            }

        }

        /// <summary>
        /// 密炼机 继续工艺
        /// </summary>
        bool mixerPause_Continue(Object EventArgs)
        {
            // Continue is honoured only in PC control mode. It tags the current config with
            // ProcessContinue and asks the station to resume, and the confirmation comes back
            // through MixerProcessContinueComplete.
            try
            {
                if (MixerStateNotify.MixerControlMode)
                {

                    #region LOG 密炼机工艺继续

                    arrLog = new ArrayList();
                    arrLog.Add("密炼机工艺继续");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.工艺过程, "process");

                    #endregion
                    // This line reads CurrentProcessConfig without a null check. If the config is
                    // null, the exception is caught below, false is returned, and the station is
                    // not asked to continue.
                    MixerRealTimeValueNotify.CurrentProcessConfig.ProcessExecute = ProcessExecute.ProcessContinue;
                    if (mixerStation != null)
                    {

                        mixerStation.ProcessContinue();

                    }
                    return true;
                }
                else
                {
                    #region LOG 继续工艺必须在工控状态下，本空状态下无法继续工艺

                    arrLog = new ArrayList();
                    arrLog.Add("继续工艺必须在工控状态下，本空状态下无法继续工艺");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.工艺过程, "process");

                    #endregion
                    return false;
                }



            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
                return false;
            }
        }

        #endregion

        #region 密炼机 继承虚方法

        #region 密炼机 工艺通用方法
        /// <summary>
        /// MIXER 工控OPC发送参数及命令
        /// </summary>
        protected override void OnMixerProcessWrite()
        {
            // Entry point into the process chain for the base class. It only issues the write, and
            // every later step is driven by the station's completion events.
            try
            {
                if (mixerStation != null)
                {
                    mixerStation.ProcessWrite();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// MIXER 工控终止工艺
        /// </summary>
        protected override void OnMixerProcessEndRun()
        {
            // Ending a run asks the station to initialize with true. The
            // MixerProcessInitializeComplete event that follows is handled by MixerProcessEnd.
            try
            {
                if (mixerStation != null)
                {
                    mixerStation.ProcessInitialize(true);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        #endregion

        #region 密炼机 工艺计量完成下一步
        /// <summary>
        /// MIXER 工控主磅工步计量完成
        /// </summary>
        protected override void OnMixerMainProcessComplete()
        {
            try
            {
                // Nothing happens unless the machine reports remote mode. The first line number in
                // strLineNo is queued only once: if FeedingSelectQueue already holds that LineNo,
                // the method returns before MeteringCompleteDischargeJudge.
                if (MachineParametersNotify.Remote)
                {
                    // An empty strLineNo skips the queue entirely, which guards against indexing
                    // element 0 of an empty array.
                    if (strLineNo.Length != 0)
                    {
                        //主磅投料完成只加入队列
                        if (FeedingSelectQueue.Select(ln => ln.LineNo).Contains(strLineNo[0])) { return; };
                        // For example, with strLineNo {"2"} and an empty queue, an entry with
                        // LineNo "2" is added and the discharge judgement runs. A second call with
                        // "2" still queued returns at the Contains check.
                        FeedingSelectQueue.Add(new CallSelectModel() { LineNo = strLineNo[0] });
                        MeteringCompleteDischargeJudge();
                    }

                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// MIXER 工控胶料秤工步计量完成
        /// </summary>
        protected override void OnMixerRubberProcessComplete()
        {
            try
            {
                // The rubber scale uses the fixed key "Rubber", so the queue holds at most one
                // rubber entry at a time, and duplicate completions are ignored until that entry
                // is removed.
                if (MachineParametersNotify.Remote)
                {
                    //胶料投料完成只加入队列
                    if (RubberFeedingQueue.Select(ln => ln.LineNo).Contains("Rubber")) return;

                    RubberFeedingQueue.Add(new CallSelectModel() { LineNo = "Rubber" });
                    // The call goes through this class's override, which forwards straight to the
                    // base rubber remote completion.
                    OnRubberRemoteCallComplete();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        #endregion

        #region 密炼机数据协议


        #region 密炼机数据协议 输入参数

        /// <summary>
        /// 进胶门上升到位 true 可用 false 不可用
        /// </summary>
        protected override bool IntoTheRubbeDoorOpenInPlace
        {
            // Each input property keeps the base class's storage and, in its setter, copies the
            // value into MixerStateNotify. That copy is what the start checks in PCMixerIDEL and
            // OnButtonProcess_Click read.
            get
            {
                return base.IntoTheRubbeDoorOpenInPlace;
            }
            set
            {
                // The base value is stored before the notify copy, so both hold the new value once
                // the setter returns. FeedingDoorOpenEnough is one of the six start conditions.
                base.IntoTheRubbeDoorOpenInPlace = value;
                MixerStateNotify.FeedingDoorOpenEnough = value;
            }
        }

        /// <summary>
        /// 进胶门下降到位 true 可用 false 不可用
        /// </summary>
        protected override bool IntoTheRubbeDoorLockedInPlace
        {
            get
            {
                return base.IntoTheRubbeDoorLockedInPlace;
            }
            set
            {
                base.IntoTheRubbeDoorLockedInPlace = value;
                // FeedingDoorCloseEnough is only mirrored here. No start check in this class reads
                // it.
                MixerStateNotify.FeedingDoorCloseEnough = value;
            }
        }

        /// <summary>
        /// 重锤抬起到位 true 可用 false 不可用
        /// </summary>
        protected override bool HeavyHammerInPlaceOn
        {
            get
            {
                return base.HeavyHammerInPlaceOn;
            }
            set
            {
                base.HeavyHammerInPlaceOn = value;
                // TopRamUpEnough is a start condition. When it is false, a failed start raises
                // MixerTopRamUpNoEnough.
                MixerStateNotify.TopRamUpEnough = value;
            }
        }

        /// <summary>
        /// 重锤中到位 true 可用 false 不可用
        /// </summary>
        protected override bool HeavyHammerInPlaceOff
        {
            get
            {
                return base.HeavyHammerInPlaceOff;
            }
            set
            {
                base.HeavyHammerInPlaceOff = value;
                // Only mirrored into TopRamMiddleEnough. The start logic in this class does not
                // read it.
                MixerStateNotify.TopRamMiddleEnough = value;
            }
        }

        /// <summary>
        ///  排胶门上升到位 true 可用 false 不可用
        /// </summary>
        protected override bool PlasticDoorOpenInPlace
        {
            get
            {
                return base.PlasticDoorOpenInPlace;
            }
            set
            {
                base.PlasticDoorOpenInPlace = value;
                // Mirrored for display and state. The start checks use the discharge door closed
                // signal, not this one.
                MixerStateNotify.OpenDischargeDoorEnough = value;
            }
        }

        /// <summary>
        /// 排胶门下降到位 IDLE状态才用 true 可用 false 不可用
        /// </summary>
        protected override bool PlasticDoorCloseInPlace
        {
            get
            {
                return base.PlasticDoorCloseInPlace;
            }
            set
            {
                base.PlasticDoorCloseInPlace = value;
                // CloseDischargeDoorEnough is the discharge door start condition. When it is
                // false, a failed start raises MixerDischargeDoorNoOPenEnough.
                MixerStateNotify.CloseDischargeDoorEnough = value;
            }
        }

        /// <summary>
        /// 排胶门锁定到位  true 可用 false 不可用
        /// </summary>
        protected override bool PlasticDoorLockedInPlace
        {
            get
            {
                return base.PlasticDoorLockedInPlace;
            }
            set
            {
                // This setter also sets MixerParametersNotify.Auto and
                // MixerStateNotify.MixerControlMode. MixerControlMode is the flag every handler in
                // this class reads to choose between the PC path and the local path, so writing
                // this property switches the control mode.
                MixerParametersNotify.Auto = value;
                base.PlasticDoorLockedInPlace = value;
                MixerStateNotify.MixerControlMode = value;
            }
        }

        /// <summary>
        /// 排胶门加锁到位 0 可用 1 不可用
        /// </summary>
        protected override bool PlasticDoorLockInPlace
        {
            get
            {
                return base.PlasticDoorLockInPlace;
            }
            set
            {
                base.PlasticDoorLockInPlace = value;
                // DischargeDoorLockEnough is the fallback start condition for drop-type mixers
                // that have no Latch signal. When it is false at start, MixerAdvanceNotPlace is
                // raised.
                MixerStateNotify.DischargeDoorLockEnough = value;
            }
        }

        /// <summary>
        /// 排胶门解锁到位 0 可用 1 不可用
        /// </summary>
        protected override bool PlasticDoorUnLockInPlace
        {
            get
            {
                return base.PlasticDoorUnLockInPlace;
            }
            set
            {
                base.PlasticDoorUnLockInPlace = value;
                // Only mirrored into the notify object. No logic in this class reads the unlock
                // signal.
                MixerStateNotify.DischargeDoorUnLockEnough = value;
            }
        }

        /// <summary>
        /// 主电机停止 true 可用 false 不可用
        /// </summary>
        protected override bool TheMotorStop
        {
            get
            {
                return base.TheMotorStop;
            }
            set
            {
                base.TheMotorStop = value;
                // HostMotorStop is mirrored here, but the start check uses HostMotorRun.
                MixerStateNotify.HostMotorStop = value;
            }
        }

        /// <summary>
        /// 主电机运转 true 可用 false 不可用
        /// </summary>
        protected override bool TheMotorRunning
        {
            get
            {
                return base.TheMotorRunning;
            }
            set
            {
                base.TheMotorRunning = value;
                // HostMotorRun is the first start condition. When it is false, a failed start
                // raises MixerHostMotorStop.
                MixerStateNotify.HostMotorRun = value;
            }
        }

        /// <summary>
        ///  机器是否暂停 true 可用 false 不可用
        /// </summary>
        protected override bool MixerToSuspend
        {
            get
            {
                return base.MixerToSuspend;
            }
            set
            {
                // The pause signal feeds three flags and also the station's pause monitor.
                // mixerStation is assigned only after the base constructor returns, so a write
                // during base construction finds it null, and the guard below skips it.
                MixerParametersNotify.Pause = value;
                base.MixerToSuspend = value;
                MixerStateNotify.MixerPause = value;

                if (mixerStation != null)
                {
                    mixerStation.IMonitorDevicePause.DeviceValue = value;
                }

            }
        }

        #endregion

        #region 密炼机数据协议 输出参数

        /// <summary>
        /// 进胶门打开 true 可用 false 不可用
        /// </summary>
        protected override bool IntoTheRubberDoorOpen
        {
            // The output properties below follow the same pattern as the inputs. The base stores
            // the command value and MixerStateNotify mirrors it for the user interface, with no
            // further logic.
            get
            {
                return base.IntoTheRubberDoorOpen;
            }
            set
            {
                base.IntoTheRubberDoorOpen = value;
                MixerStateNotify.FeedingDoorOpen = value;
            }
        }

        /// <summary>
        /// 进胶门关闭 true 可用 false 不可用
        /// </summary>
        protected override bool IntoTheRubberDoorClose
        {
            get
            {
                return base.IntoTheRubberDoorClose;
            }
            set
            {
                base.IntoTheRubberDoorClose = value;
                MixerStateNotify.FeedingDoorClose = value;
            }
        }

        /// <summary>
        /// 重锤上升 true 可用 false 不可用
        /// </summary>
        protected override bool HeavyHammerRise
        {
            get
            {
                return base.HeavyHammerRise;
            }
            set
            {
                base.HeavyHammerRise = value;
                // The ram up and ram down commands are mirrored into separate flags, TopRamUp and
                // TopRamDown, so both can be read independently.
                MixerStateNotify.TopRamUp = value;
            }
        }

        /// <summary>
        /// 重锤下降 true 可用 false 不可用
        /// </summary>
        protected override bool HeavyHammerDown
        {
            get
            {
                return base.HeavyHammerDown;
            }
            set
            {
                base.HeavyHammerDown = value;
                MixerStateNotify.TopRamDown = value;
            }
        }

        /// <summary>
        /// 排胶门打开 true 可用 false 不可用
        /// </summary>
        protected override bool ThePlasticDoorOpens
        {
            get
            {
                return base.ThePlasticDoorOpens;
            }
            set
            {
                base.ThePlasticDoorOpens = value;
                MixerStateNotify.OpenDischargeDoor = value;
            }
        }

        /// <summary>
        /// 排胶门关闭
        /// </summary>
        protected override bool ThePlasticDoorClose
        {
            get
            {
                return base.ThePlasticDoorClose;
            }
            set
            {
                base.ThePlasticDoorClose = value;
                // Unlike most other properties, the close command has no availability note, but it
                // is mirrored the same way.
                MixerStateNotify.CloseDischargeDoor = value;
            }
        }

        /// <summary>
        ///  排胶门加锁 true 可用 false 不可用
        /// </summary>
        protected override bool RowOfPlasticDoorLock
        {
            get
            {
                return base.RowOfPlasticDoorLock;
            }
            set
            {
                base.RowOfPlasticDoorLock = value;
                // Lock and unlock commands are mirrored into separate flags, DischargeDoorLock and
                // DischargeDoorUnLock.
                MixerStateNotify.DischargeDoorLock = value;
            }
        }

        /// <summary>
        /// 排胶门解锁 true 可用 false 不可用
        /// </summary>
        protected override bool RowOfPlasticDoorUnLock
        {
            get
            {
                return base.RowOfPlasticDoorUnLock;
            }
            set
            {
                base.RowOfPlasticDoorUnLock = value;
                MixerStateNotify.DischargeDoorUnLock = value;
            }
        }
        #endregion

        #endregion

        #region 密炼机 工艺运行方法

        /// <summary>
        /// 密炼机复位完成后获取到LatchPlace信号则启动工单
        /// </summary>
        void ProcessRunStart()
        {
            // Called by the start paths after ProcessState has been set to RUNNING. The first
            // write is issued only when UpdateCurrentProcessStep returns true. If it returns
            // false, nothing is written, and ProcessState stays RUNNING.
            try
            {
                #region LOG 密炼机初始化完成

                arrLog = new ArrayList();
                arrLog.Add("密炼机初始化完成");
                Log.GetIns().WriteReadmeLog(arrLog, LogType.工艺过程, "process");

                #endregion

                if (UpdateCurrentProcessStep())
                {
                    //工艺写数据
                    if (mixerStation != null)
                    {
                        // This write begins the event chain for the first step of the batch.
                        mixerStation.ProcessWrite();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }

        }

        /// <summary>
        /// 密炼机复位完成后启动工艺完成方法
        /// </summary>
        void MixerProcessEnd()
        {
            // The work runs on a new Task so the initialize-complete handler returns at once. The
            // task records the finished batch, then either closes the order or moves to the next
            // batch and writes its first step. The task is not awaited, and its errors are only
            // logged.
            try
            {
                //开启线程,工艺高速循环无法等到界面层返回至后台层完成,产生过延迟写入
                Task taskUpdateOrderState = new Task(() =>
                {
                    try
                    {
                        #region 密炼机工艺完成

                        try
                        {
                            #region 当前工单完成工艺

                            //所有批次都执行完成，则此工艺完成
                            WorkOrderCompletionModel modelComplete = new WorkOrderCompletionModel();
                            // The completion record and the FinishBatchNum update both use
                            // CurrentBatch before any increment, so they describe the batch that
                            // has just ended.
                            modelComplete.WorkOrderNo = CurrentProcessWorkOrder.WorkOrderNo;
                            modelComplete.Batch = CurrentProcessWorkOrder.CurrentBatch;
                            // Completion recording and the database update have their own try
                            // block, so a failure there is logged and the batch decision below
                            // still runs.
                            AddWorkOrderCompletion(modelComplete);

                            b_WorkOrder.UpdateWorkOrderFinishBatch(new AutoScale.Model.WorkOrderModel()
                            {
                                WorkOrderNo = CurrentProcessWorkOrder.WorkOrderNo,

                                FinishBatchNum = CurrentProcessWorkOrder.CurrentBatch
                            });
                            #endregion
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, LogType.默认日志);
                        }

                        #region 判断是否到达工艺完成批次

                        // The order ends when the finish target has been reached. For example,
                        // with FinishBatch 5 and CurrentBatch 5 the order closes, while with
                        // CurrentBatch 3 the else branch raises it to 4 and writes that batch.
                        if (CurrentProcessWorkOrder.FinishBatch <= CurrentProcessWorkOrder.CurrentBatch)
                        {
                            #region 工单批次完成

                            //此工单批次已经完成
                            try
                            {
                                // OrderState is 3 when FinishBatch is at least Batch or isComplete
                                // is true, and 1 otherwise. For example, Batch 10 with FinishBatch
                                // 5 gives 1, but the same order with isComplete true gives 3.
                                OnUpdateWorkOrderState(new AutoScale.Model.WorkOrderModel()
                                {
                                    WorkOrderNo = CurrentProcessWorkOrder.WorkOrderNo,

                                    OrderState = CurrentProcessWorkOrder.FinishBatch >= CurrentProcessWorkOrder.Batch ? 3 : CurrentProcessWorkOrder.isComplete == true ? 3 : 1
                                });
                            }
                            catch (Exception ex)
                            {
                                Log.GetIns().WriteErrorLog(ex, LogType.默认日志);
                            }


                            //PC端通知开机完成讯号 OFF
                            arrLog = new ArrayList();
                            arrLog.Add("PC Ready 讯号 OFF 启动");
                            Log.GetIns().WriteReadmeLog(arrLog, LogType.通讯日志);
                            // The inherited PC control reset with false comes before OnMixerReset.
                            // OnMixerReset then resets the base and calls the station's
                            // PCControlReset(true).
                            PCControlReset(false);

                            //工单工艺完成后，复位将所有的数据复位
                            OnMixerReset();




                            #endregion
                        }
                        else
                        {
                            #region 工单工艺批次执行

                            // The increment comes before OnUpdateCurrentProcessState and
                            // UpdateCurrentProcessStep, so both work on the new batch number.
                            CurrentProcessWorkOrder.CurrentBatch++;
                            OnUpdateCurrentProcessState();

                            //更新工单工艺工步编号
                            if (UpdateCurrentProcessStep())
                            {
                                //界面更新产品编码进度批次
                                OnLed_ProBatchUpt();

                                //工艺写数据
                                if (mixerStation != null)
                                {
                                    // Starts the same write chain for the new batch. The batch
                                    // display update runs first, and only when a step was found.
                                    mixerStation.ProcessWrite();
                                }
                            }
                            #endregion
                        }

                        #endregion

                        #endregion
                    }
                    catch (Exception ex)
                    {
                        Log.GetIns().WriteErrorLog(ex);
                    }
                });
                // Start queues the task on the default scheduler. The calling event thread does
                // not wait for the order update or the next write.
                taskUpdateOrderState.Start();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 控制周期性添加工艺参数
        /// </summary>
        void AddProcessDataCollectionRealTime()
        {
            // Starts one background task that never ends. Every ten seconds it checks
            // ProcessState, and while it is RUNNING with a work order and a current config, it
            // uploads pressure, speed, temperature, power and current for the current batch.
            try
            {
                // This one list is captured by the loop and reused across cycles. It is cleared
                // before it is refilled, so a single upload holds the five readings of one cycle.
                List<ProcessDataCollectionModel> listProcessDataCollectionModels = new List<ProcessDataCollectionModel>();
                Task taskProcessDataCollectionModel = new Task(() =>
                {
                    try
                    {
                        while (true)
                        {
                            try
                            {
                                // ProcessState is set to RUNNING by the start paths and back to
                                // IDLE by a reset or by PCMixerReady. Outside RUNNING, the cycle
                                // only sleeps.
                                if (ProcessState == RunningState.RUNNING)
                                {
                                    // Both an empty string and null count as no work order.
                                    if (CurrentProcessWorkOrder.WorkOrderNo != "" && CurrentProcessWorkOrder.WorkOrderNo != null)
                                    {
                                        if (MixerRealTimeValueNotify.CurrentProcessConfig != null)
                                        {
                                            //临时对象，防止以下多线程重复添加对象比较危险
                                            listProcessDataCollectionModels.Clear();
                                            // Each reading becomes its own record. The records
                                            // share the order, batch, fixed LineID and MachineType
                                            // of 1, and the current step Type, and differ in
                                            // AttributeID, AttributeName and the value text.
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

                                    // The upload is made only while RUNNING and only when the list
                                    // holds entries.
                                    if (listProcessDataCollectionModels.Count() > 0)
                                    {
                                        OnAddProcessDataCollectionRealTime(listProcessDataCollectionModels);
                                    }
                                    
                                }
                            }
                            catch (Exception ex)
                            {
                                Log.GetIns().WriteErrorLog(ex, LogType.默认日志);
                            }
                            // The ten-second wait is outside the inner try, so a failed cycle
                            // still waits before the next attempt. The loop has no exit condition,
                            // so this task lives as long as the process.
                            Thread.Sleep(10000);
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.GetIns().WriteErrorLog(ex, LogType.默认日志);
                    }
                });
                taskProcessDataCollectionModel.Start();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }
        }

        #endregion


        /// <summary>
        /// 更新工单批次数据
        /// </summary>
        /// <param name="strWorkOrderNO">工单号</param>
        /// <param name="Batch">当前批次</param>
        /// <param name="CurrentBatch">当前批次</param>
        /// <param name="isComplete">是否完成工艺</param>
        /// <returns>返回是否成功</returns>
        public override bool UpdateWorkOrderBatch(string strWorkOrderNO, int Batch, out int CurrentBatch, bool isComplete)
        {
            // The call succeeds only when the order is in listWorkOrders and is also the current
            // process order. It then sets FinishBatch and isComplete on the listed order and on
            // each current main, rubber or process order with that number, and returns the batch
            // through CurrentBatch.
            bool boolIsSuccess = false;

            // The out value starts at 0, so every failure path, including an exception, returns
            // CurrentBatch as 0.
            CurrentBatch = 0;
            try
            {
                CustomModel.WorkOrderModel workOrder = listWorkOrders.Where(wo => wo.WorkOrderNo == strWorkOrderNO).FirstOrDefault();
                if (workOrder != null)
                {
                    // The new FinishBatch is never below progress already made. For example, with
                    // Batch 3 requested while main is at 5, rubber at 4 and the process at 6, the
                    // stored and returned value is 6.
                    int batch = MaxBatch(Batch,
                                         CurrentWorkOrder.CurrentBatch,
                                         CurrentRubberWorkOrder.CurrentBatch,
                                         CurrentProcessWorkOrder.CurrentBatch);

                    // An order that is listed but is not the one the process is running is
                    // refused, and none of the order objects is changed.
                    if (CurrentProcessWorkOrder.WorkOrderNo != strWorkOrderNO)
                    {
                        boolIsSuccess = false;

                        //传过来的工单和当前执行的工艺工单对比，如不相同则失败
                    }
                    else
                    {
                        workOrder.FinishBatch = batch;
                        workOrder.isComplete = isComplete;
                        if (CurrentWorkOrder.WorkOrderNo == strWorkOrderNO)
                        {
                            CurrentWorkOrder.isComplete = isComplete;
                            CurrentWorkOrder.FinishBatch = batch;
                        }
                        if (CurrentRubberWorkOrder.WorkOrderNo == strWorkOrderNO)
                        {

                            CurrentRubberWorkOrder.isComplete = isComplete;
                            CurrentRubberWorkOrder.FinishBatch = batch;
                        }
                        if (CurrentProcessWorkOrder.WorkOrderNo == strWorkOrderNO)
                        {
                            CurrentProcessWorkOrder.FinishBatch = batch;
                            CurrentProcessWorkOrder.isComplete = isComplete;
                        }
                        CurrentBatch = batch;
                        boolIsSuccess = true;
                        // The display is updated only on success, after every matching order
                        // object already holds the new FinishBatch.
                        OnLed_ProBatchUpt();
                    }
                }
                else
                {
                    boolIsSuccess = false;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
                boolIsSuccess = false;
            }

            return boolIsSuccess;
        }

        /// <summary>
        /// 获取最大批次数据
        /// </summary>
        /// <param name="Batch_01">批次对象</param>
        /// <param name="Batch_02">批次对象</param>
        /// <param name="Batch_03">批次对象</param>
        /// <param name="Batch_04">批次对象</param>
        /// <returns>最大批次</returns>
        int MaxBatch(int Batch_01, int Batch_02, int Batch_03, int Batch_04)
        {
            // Starts with the first argument and takes each later one only when it is strictly
            // larger, so ties keep the earlier value. For example, (2, 7, 7, 3) returns 7, and (4,
            // 1, 2, 3) returns 4.
            int maxBatch = Batch_01;
            try
            {
                if (Batch_01 < Batch_02)
                {
                    maxBatch = Batch_02;
                }

                if (maxBatch < Batch_03)
                {
                    maxBatch = Batch_03;
                }
                if (maxBatch < Batch_04)
                {
                    maxBatch = Batch_04;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
                throw;
            }



            return maxBatch;
        }
        #endregion

        #region 密炼机 界面层按钮监听事件

        /// <summary>
        /// 工控机启动方法 
        /// </summary>
        public override void PCMixerIDEL()
        {
            // Ready is set to true before any check, so it stays on even when the start is
            // refused. Any of the seven mixer alarms blocks the start silently. Otherwise six
            // machine conditions must all hold before the mixer type decides whether the run can
            // begin.
            try
            {
                //设置工控启动ready讯号ON，表示工控已准备完成
                MixerParametersNotify.Ready = true;
                // When an alarm is active, nothing else runs here: no condition alarm is raised
                // and ProcessState is not changed.
                if (!AlarmNotify.MixerCommunicationAbnormal
                   && !AlarmNotify.MixerCurrentTooHigh
                   && !AlarmNotify.MixerDischargeGateAbnormal
                   && !AlarmNotify.MixerDischargeGateBoltAbnormal
                   && !AlarmNotify.MixerRubberFeedingGateAbnormal
                   && !AlarmNotify.MixerTemperatureTooHigh
                   && !AlarmNotify.MixerTopRamAbnormal
                   )
                {
                    //670完成启动判断
                    if ((MixerStateNotify.HostMotorRun && MixerStateNotify.TopRamUpEnough && MixerStateNotify.FeedingDoorOpenEnough
                        && MixerStateNotify.CloseDischargeDoorEnough && MixerStateNotify.MixerControlMode && MachineParametersNotify.Remote))
                    {
                        // A tipping-type mixer starts as soon as the six conditions hold. A
                        // drop-type mixer also needs ExistLatch or, failing that, the discharge
                        // door lock signal.
                        if (MixerStateNotify.ReverseOrFallen)
                        {
                            #region 翻斗式密炼机，翻斗LatchPlace信号到位

                            //此时完成单元启动事件--当前工单工艺初始化
                            arrLog = new ArrayList();
                            arrLog.Add("工单工艺初始化");
                            Log.GetIns().WriteReadmeLog(arrLog, LogType.工艺过程, "process");

                            //更新当前工单工艺工步编号
                            OnUpdateCurrentProcessState();

                            //系统提示 密炼机启动开始
                            arrLog = new ArrayList();
                            arrLog.Add("翻斗式密炼机启动开始");
                            Log.GetIns().WriteReadmeLog(arrLog, LogType.工艺过程, "process");

                            MixerParametersNotify.Measurement = true;

                            // ProcessState is set to RUNNING before ProcessRunStart, so the
                            // collection loop and the other handlers already see a running process
                            // when the first write goes out.
                            ProcessState = RunningState.RUNNING;

                            ProcessRunStart();
                            #endregion
                        }
                        else
                        {
                            //下落式密炼机，Latch信号到位
                            if (MixerStateNotify.ExistLatch)
                            {
                                #region 下落式密炼机，Latch信号到位

                                //此时完成单元启动事件--当前工单工艺初始化
                                arrLog = new ArrayList();
                                arrLog.Add("工单工艺初始化");
                                Log.GetIns().WriteReadmeLog(arrLog, LogType.工艺过程, "process");

                                //更新当前工单工艺工步编号
                                OnUpdateCurrentProcessState();

                                //系统提示 密炼机启动开始
                                arrLog = new ArrayList();
                                arrLog.Add("下落式密炼机启动开始");
                                Log.GetIns().WriteReadmeLog(arrLog, LogType.工艺过程, "process");

                                MixerParametersNotify.Measurement = true;

                                ProcessState = RunningState.RUNNING;

                                ProcessRunStart();
                                #endregion
                            }
                            //下落式密炼机提前加锁传统使用
                            else if (MixerStateNotify.DischargeDoorLockEnough)
                            {
                                #region 下落式密炼机，提前加锁DischargeDoorLock信号到位

                                //此时完成单元启动事件--当前工单工艺初始化
                                arrLog = new ArrayList();
                                arrLog.Add("工单工艺初始化");
                                Log.GetIns().WriteReadmeLog(arrLog, LogType.工艺过程, "process");

                                //更新当前工单工艺工步编号
                                OnUpdateCurrentProcessState();

                                //系统提示 密炼机启动开始
                                arrLog = new ArrayList();
                                arrLog.Add("下落式密炼机启动开始");
                                Log.GetIns().WriteReadmeLog(arrLog, LogType.工艺过程, "process");

                                MixerParametersNotify.Measurement = true;

                                ProcessState = RunningState.RUNNING;

                                ProcessRunStart();
                                #endregion
                            }
                            else
                            {
                                #region 启动检查提示提前加锁信号，配方表写入启动，内部监听启动时间，启动判定监听提前加锁信号

                                // This branch is reached only when DischargeDoorLockEnough is
                                // false, so this line raises MixerAdvanceNotPlace, and the start
                                // waits for a later call.
                                AlarmNotify.MixerAdvanceNotPlace = !MixerStateNotify.DischargeDoorLockEnough;

                                #endregion
                            }
                        }
                    }
                    else
                    {

                        // Each alarm is set to the opposite of its condition, so only the
                        // conditions that failed are raised. For example, with the motor running
                        // but the ram not up, MixerHostMotorStop becomes false and
                        // MixerTopRamUpNoEnough becomes true.
                        AlarmNotify.MixerHostMotorStop = !MixerStateNotify.HostMotorRun;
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
                Log.GetIns().WriteErrorLog(ex);
            }

        }

        /// <summary>
        /// 复位
        /// </summary>
        public override void PCMixerReady()
        {
            // Undoes PCMixerIDEL. It clears all seven start alarms that PCMixerIDEL can raise,
            // turns off Ready and Measurement, and returns ProcessState to IDLE. mixerStation is
            // not touched, so a step already written keeps running on the device.
            try
            {
                //工控取消启动ready讯号ON，表示工控已复位
                AlarmNotify.MixerHostMotorStop = false;
                AlarmNotify.MixerTopRamUpNoEnough = false;
                AlarmNotify.MixerFeedingDoorNoOpenEnough = false;
                AlarmNotify.MixerDischargeDoorNoOPenEnough = false;
                AlarmNotify.MixerControlMode = false;
                AlarmNotify.HostCallLocal = false;
                AlarmNotify.MixerAdvanceNotPlace = false;
                MixerParametersNotify.Ready = false;
                MixerParametersNotify.Measurement = false;
                ProcessState = RunningState.IDLE;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }

        }

        /// <summary>
        /// 工艺执行运行
        /// </summary>
        public override void PCMixerRuning()
        {
            try
            {

                // The chart is shown on its own dispatcher thread, and the call blocks until Show
                // returns, so this method can be called from a non-UI thread.
                mc.Dispatcher.Invoke(
                                             new Action(
                                             delegate ()
                                             {
                                                 mc.Show();

                                             }));

            }
            catch (Exception ex)
            {

                Log.GetIns().WriteErrorLog(ex);
            }

        }


        /// <summary>
        /// 界面层按钮监听事件
        /// </summary>
        /// <param name="sender">事件</param>
        /// <param name="e">参数</param>
        protected override void OnButtonProcess_Click(object sender, RoutedEventArgs e)
        {

            // The button acts only after OnPLCRunning has set MState to RUNNING. Each click then
            // moves through ProcessState: IDLE runs the start checks, Ready clears the alarms and
            // goes back to IDLE, RUNNING shows the chart, and any other state does nothing.
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("点击密炼机启动按钮");
                Log.GetIns().WriteReadmeLog(arrLog, LogType.工艺过程, "process");

                #region 启动方法

                if (MState == RunningState.RUNNING)
                {
                    switch (ProcessState)
                    {
                        case RunningState.IDLE:
                            // ProcessState becomes Ready before the checks. If the start is
                            // refused, it stays Ready, so the next click takes the Ready case,
                            // clears the raised alarms and returns to IDLE.
                            ProcessState = RunningState.Ready;

                            // The alarm and condition checks match PCMixerIDEL. This path does not
                            // set MixerParametersNotify.Ready or Measurement.
                            if (!AlarmNotify.MixerCommunicationAbnormal
                               && !AlarmNotify.MixerCurrentTooHigh
                               && !AlarmNotify.MixerDischargeGateAbnormal
                               && !AlarmNotify.MixerDischargeGateBoltAbnormal
                               && !AlarmNotify.MixerRubberFeedingGateAbnormal
                               && !AlarmNotify.MixerTemperatureTooHigh
                               && !AlarmNotify.MixerTopRamAbnormal
                               )
                            {
                                //670完成启动判断
                                if ((MixerStateNotify.HostMotorRun && MixerStateNotify.TopRamUpEnough && MixerStateNotify.FeedingDoorOpenEnough
                                    && MixerStateNotify.CloseDischargeDoorEnough && MixerStateNotify.MixerControlMode && MachineParametersNotify.Remote))
                                {
                                    if (MixerStateNotify.ReverseOrFallen)
                                    {
                                        #region 翻斗式密炼机，翻斗LatchPlace信号到位

                                        //此时完成单元启动事件--当前工单工艺初始化
                                        arrLog = new ArrayList();
                                        arrLog.Add("工单工艺初始化");
                                        Log.GetIns().WriteReadmeLog(arrLog, LogType.工艺过程, "process");

                                        //更新当前工单工艺工步编号
                                        OnUpdateCurrentProcessState();

                                        //系统提示 密炼机启动开始
                                        arrLog = new ArrayList();
                                        arrLog.Add("翻斗式密炼机启动开始");
                                        Log.GetIns().WriteReadmeLog(arrLog, LogType.工艺过程, "process");

                                        // Moving to RUNNING here means the next click shows the
                                        // process chart and does not restart the process.
                                        ProcessState = RunningState.RUNNING;

                                        ProcessRunStart();
                                        #endregion
                                    }
                                    else
                                    {
                                        //下落式密炼机，Latch信号到位
                                        if (MixerStateNotify.ExistLatch)
                                        {
                                            #region 下落式密炼机，Latch信号到位

                                            //此时完成单元启动事件--当前工单工艺初始化
                                            arrLog = new ArrayList();
                                            arrLog.Add("工单工艺初始化");
                                            Log.GetIns().WriteReadmeLog(arrLog, LogType.工艺过程, "process");

                                            //更新当前工单工艺工步编号
                                            OnUpdateCurrentProcessState();

                                            //系统提示 密炼机启动开始
                                            arrLog = new ArrayList();
                                            arrLog.Add("下落式密炼机启动开始");
                                            Log.GetIns().WriteReadmeLog(arrLog, LogType.工艺过程, "process");

                                            ProcessState = RunningState.RUNNING;

                                            ProcessRunStart();
                                            #endregion
                                        }
                                        //下落式密炼机提前加锁传统使用
                                        else if (MixerStateNotify.DischargeDoorLockEnough)
                                        {
                                            #region 下落式密炼机，提前加锁DischargeDoorLock信号到位

                                            //此时完成单元启动事件--当前工单工艺初始化
                                            arrLog = new ArrayList();
                                            arrLog.Add("工单工艺初始化");
                                            Log.GetIns().WriteReadmeLog(arrLog, LogType.工艺过程, "process");

                                            //更新当前工单工艺工步编号
                                            OnUpdateCurrentProcessState();

                                            //系统提示 密炼机启动开始
                                            arrLog = new ArrayList();
                                            arrLog.Add("下落式密炼机启动开始");
                                            Log.GetIns().WriteReadmeLog(arrLog, LogType.工艺过程, "process");

                                            ProcessState = RunningState.RUNNING;

                                            ProcessRunStart();
                                            #endregion
                                        }
                                        else
                                        {
                                            #region 启动检查提示提前加锁信号，配方表写入启动，内部监听启动时间，启动判定监听提前加锁信号

                                            // Reached only when DischargeDoorLockEnough is false,
                                            // so the alarm is raised, and ProcessState stays
                                            // Ready.
                                            AlarmNotify.MixerAdvanceNotPlace = !MixerStateNotify.DischargeDoorLockEnough;

                                            #endregion
                                        }
                                    }
                                }
                                else
                                {

                                    AlarmNotify.MixerHostMotorStop = !MixerStateNotify.HostMotorRun;
                                    AlarmNotify.MixerTopRamUpNoEnough = !MixerStateNotify.TopRamUpEnough;
                                    AlarmNotify.MixerFeedingDoorNoOpenEnough = !MixerStateNotify.FeedingDoorOpenEnough;
                                    AlarmNotify.MixerDischargeDoorNoOPenEnough = !MixerStateNotify.CloseDischargeDoorEnough;
                                    AlarmNotify.MixerControlMode = !MixerStateNotify.MixerControlMode;
                                    AlarmNotify.HostCallLocal = !MachineParametersNotify.Remote;
                                }
                            }
                            break;
                        case RunningState.Ready:
                            //工控取消启动ready讯号ON，表示工控已复位
                            AlarmNotify.MixerHostMotorStop = false;
                            AlarmNotify.MixerTopRamUpNoEnough = false;
                            AlarmNotify.MixerFeedingDoorNoOpenEnough = false;
                            AlarmNotify.MixerDischargeDoorNoOPenEnough = false;
                            AlarmNotify.MixerControlMode = false;
                            AlarmNotify.HostCallLocal = false;
                            AlarmNotify.MixerAdvanceNotPlace = false;

                            // Only the alarms and ProcessState are reset here. Ready, Measurement
                            // and the station are left as they are.
                            ProcessState = RunningState.IDLE;
                            break;
                        case RunningState.RUNNING:
                            try
                            {

                                // While running, a click only brings up the chart and does not
                                // change the process.
                                mc.Dispatcher.Invoke(
                                                             new Action(
                                                             delegate ()
                                                             {
                                                                 mc.Show();

                                                             }));

                            }
                            catch (Exception ex)
                            {

                                Log.GetIns().WriteErrorLog(ex);
                            }
                            break;
                        // Pause, MANUAL and Error are explicitly ignored, so clicks in these
                        // states have no effect.
                        case RunningState.Pause:
                            break;
                        case RunningState.MANUAL:
                            break;
                        case RunningState.Error:
                            break;
                    }
                }
                #endregion

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex);
            }

        }

        /// <summary>
        /// 界面层按钮监听事件-主动复位事件
        /// </summary>
        public override void OnMixerReset()
        {
            // Called from OnSystemReset when the reset signal is true, and from MixerProcessEnd
            // when an order finishes. The base reset runs first, and then the station is reset
            // with true, unlike the false used by the cancel and PLC-running paths.
            base.OnMixerReset();

            //复位终止工艺
            if (mixerStation != null)
            {
                mixerStation.PCControlReset(true);
            }
        }
        #endregion

    }
}
