/*
 * A WPF templated control that shows one process button whose text, colours, enabled state and
 * font size come from a single bindable attribute object, and that also dispatches and records
 * mixer process steps. ProcessState maps a requested RunningState onto that object.
 * OnPLCStateChange overlays a disabled Error look while the PLC is disconnected and restores the
 * stored state on reconnect. OnSystemLanguageChange reloads only the title for the look currently
 * shown. When a mixer step finishes, OnMixerProcessComplete either hands off to virtual hooks for
 * subclasses or advances through OnMixerProcessUpdateProcessStateAndNextProcess. The record
 * helpers build lists of ProcessTypeRecordModel rows and persist them through b_Process on
 * background workers.
 */
using AutoScale.Model.AWS;
using Common;
using OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass;
using static OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum;
using OPC.AutoWeighingSystem.Business.CustomModel;
using OPC.AutoWeighingSystem.Business.PropertyUI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace OPC.AutoWeighingSystem.Business.CustomMachine
{
    /// <summary>
    /// 开始按钮
    /// </summary>
    [TemplatePart(Name = "PART_ButtonProcess", Type = typeof(Button))]
    public class CustomProcessTemplate : CustomTemplateEx
    {
        #region 成员变量
        /// <summary>
        /// Template part found in OnApplyTemplate. It stays null until then, and while it is null
        /// the ProcessState setter only stores the value and changes nothing on screen.
        /// </summary>
        private Button btnProcess;
        /// <summary>
        /// Single source for the button's title, background, foreground, enabled flag and font
        /// size. The button reads these through the bindings made in OnApplyTemplate, so every
        /// other method changes the button only by writing here.
        /// </summary>
        private RunButtonAttributeNotify RunButtonAttribute = new RunButtonAttributeNotify();        //按钮属性
        /// <summary>
        /// Records which look is currently applied to the button, not which state was requested. It
        /// starts at Error to match the constructor. OnPLCStateChange and OnSystemLanguageChange
        /// read it, while _ProcessState keeps the requested state.
        /// </summary>
        private RunningState ProcessRunningState = RunningState.Error;                              //工艺运行状态
        #endregion

        #region 自定义属性
        /// <summary>
        /// 工艺运行状态，表示程序的当前工艺执行状态，生产时界面显示对应文件
        /// </summary>
        private RunningState _ProcessState = RunningState.IDLE;
        /// <summary>
        /// The setter always stores the value, then restyles the button only once the template has
        /// supplied btnProcess. Each handled state sets a resource-key title, that state's colour
        /// pair from the base class, enables the button and records ProcessRunningState. Error and
        /// any other value match no case, so they are stored but leave the look and
        /// ProcessRunningState unchanged.
        /// </summary>
        public RunningState ProcessState
        {
            get { return _ProcessState; }
            set
            {
                // Stored before the null check so that a state set before the template is applied,
                // or while the PLC is disconnected, can be reapplied later through the
                // ProcessState = ProcessState call in OnPLCStateChange.
                _ProcessState = value;
                if (btnProcess != null)
                {
                    try
                    {
                        // For example, setting RUNNING loads the W0512 title and the RUNNING
                        // colours and enables the button. The title is assigned first, so a
                        // failing resource lookup stops the case before the colours change, and
                        // the exception is logged below.
                        switch (value)
                        {
                            case RunningState.IDLE:
                                RunButtonAttribute.TitleName = Application.Current.FindResource("W0510").ToString();
                                RunButtonAttribute.Background = IDLEBackgroundColor;
                                RunButtonAttribute.Foreground = IDLEForegroundColor;
                                RunButtonAttribute.Enable = true;
                                // Written after the visual properties so that it describes the
                                // look actually on the button. Language changes and PLC reconnects
                                // rely on it.
                                ProcessRunningState = RunningState.IDLE;
                                break;
                            case RunningState.Ready:
                                RunButtonAttribute.TitleName = Application.Current.FindResource("W0511").ToString();
                                RunButtonAttribute.Background = READYBackgroundColor;
                                RunButtonAttribute.Foreground = READYForegroundColor;
                                RunButtonAttribute.Enable = true;
                                ProcessRunningState = RunningState.Ready;
                                break;
                            case RunningState.RUNNING:
                                RunButtonAttribute.TitleName = Application.Current.FindResource("W0512").ToString();
                                RunButtonAttribute.Background = RUNNINGBackgroundColor;
                                RunButtonAttribute.Foreground = RUNNINGForegroundColor;
                                RunButtonAttribute.Enable = true;
                                ProcessRunningState = RunningState.RUNNING;
                                break;
                            case RunningState.Pause:
                                RunButtonAttribute.TitleName = Application.Current.FindResource("W0513").ToString();
                                RunButtonAttribute.Background = PAUSEBackgroundColor;
                                RunButtonAttribute.Foreground = PAUSEForegroundColor;
                                RunButtonAttribute.Enable = true;
                                ProcessRunningState = RunningState.Pause;
                                break;
                            case RunningState.MANUAL:
                                RunButtonAttribute.TitleName = Application.Current.FindResource("W0515").ToString();
                                RunButtonAttribute.Background = MANUALBackgroundColor;
                                RunButtonAttribute.Foreground = MANUALForegroundColor;
                                RunButtonAttribute.Enable = true;
                                ProcessRunningState = RunningState.MANUAL;
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.GetIns().WriteErrorLog(ex);
                    }
                }
            }
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// Starts in the disabled Error look, which agrees with the initial ProcessRunningState.
        /// This code is not inside a try, so a missing W0514 resource or no running Application
        /// makes construction fail.
        /// </summary>
        public CustomProcessTemplate(SystemSetting systemSetting) : base(systemSetting)
        {
            //界面按钮颜色  自动排料超时出错的颜色
            RunButtonAttribute.TitleName = Application.Current.FindResource("W0514").ToString();
            RunButtonAttribute.Background = ErrorBackgroundColor;
            RunButtonAttribute.Foreground = ErrorForegroundColor;
            RunButtonAttribute.Enable = false;
        }
        #endregion

        /// <summary>
        /// Standard WPF registration, so the default style keyed by this type is used. That style's
        /// template must contain a Button named PART_ButtonProcess, or the control shows no working
        /// button.
        /// </summary>
        static CustomProcessTemplate()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CustomProcessTemplate),
                new FrameworkPropertyMetadata(typeof(CustomProcessTemplate)));
        }

        /// <summary>
        /// 应用界面模板
        /// </summary>
        public override void OnApplyTemplate()
        {
            // Runs the base template setup first, so any parts the base class looks up are in
            // place before this class adds its own.
            base.OnApplyTemplate();

            try
            {
                #region 模板控件

                // The direct cast throws if the named part is not a Button. That is caught and
                // logged below, and no click handler or bindings are attached.
                btnProcess = (Button)this.GetTemplateChild("PART_ButtonProcess");

                #endregion

                #region 按钮属性绑定

                if (btnProcess != null)
                {
                    // OnButtonProcess_Click is empty here. Subclasses override it to act on a
                    // click.
                    btnProcess.Click += OnButtonProcess_Click;     //添加按钮单击事件

                    // Each binding uses RunButtonAttribute as an explicit source rather than the
                    // DataContext. Later writes by ProcessState, OnPLCStateChange,
                    // OnSystemLanguageChange and OnRenderSizeChanged reach the button without
                    // these methods touching it. A state set before this point is not shown until
                    // the state is set again or the PLC reconnects.
                    BindingOperations.SetBinding(btnProcess, ContentControl.ContentProperty,
                        new Binding("TitleName") { Source = RunButtonAttribute });
                    BindingOperations.SetBinding(btnProcess, BackgroundProperty,
                        new Binding("Background") { Source = RunButtonAttribute });
                    BindingOperations.SetBinding(btnProcess, ForegroundProperty,
                        new Binding("Foreground") { Source = RunButtonAttribute });
                    BindingOperations.SetBinding(btnProcess, IsEnabledProperty,
                        new Binding("Enable") { Source = RunButtonAttribute });
                    // FontSize is the one property driven by layout, not by state.
                    // OnRenderSizeChanged computes it.
                    BindingOperations.SetBinding(btnProcess, Control.FontSizeProperty,
                        new Binding("FontSize") { Source = RunButtonAttribute });
                }

                #endregion
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }

        /// <summary>
        /// 大小改变事件
        /// </summary>
        /// <param name="sizeInfo"></param>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            // Base handling runs first, so size changes still reach the base class even if the
            // font update below fails.
            base.OnRenderSizeChanged(sizeInfo);

            try
            {
                double width = sizeInfo.NewSize.Width;
                double height = sizeInfo.NewSize.Height;

                // A zero or negative size, as happens for a collapsed control, is ignored.
                // Otherwise the font size would become 0 or less.
                if (width <= 0 || height <= 0)
                    return;

                // Text scales with the control's height. For example, a 50-unit-high control gets
                // a 50 / 2.5 = 20 font size, and a 30-unit one gets 12. Width has no effect beyond
                // the check above.
                RunButtonAttribute.FontSize = height / 2.5;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }

        /// <summary>
        /// 数采条件更新
        /// </summary>
        /// <param name="isConnection"></param>
        protected override void OnPLCStateChange(bool isConnection)
        {
            // Connection changes only switch between the Error look and the stored state.
            // _ProcessState itself is never changed here, so whatever state was requested before a
            // disconnect comes back on reconnect.
            base.OnPLCStateChange(isConnection);

            try
            {
                if (isConnection)
                {
                    // Only acts if the Error look is showing. A reconnect while a normal state is
                    // already shown changes nothing.
                    if (ProcessRunningState == RunningState.Error)
                    {
                        // The self-assignment reruns the setter, which reapplies the stored look.
                        // For example, if Pause was set before the PLC dropped, reconnecting shows
                        // the W0513 title with the Pause colours again. If the stored value is
                        // Error, no case matches and the button stays disabled.
                        ProcessState = ProcessState;
                    }
                }
                else
                {
                    // The guard means repeated disconnect notices rewrite nothing once the Error
                    // look is shown.
                    if (ProcessRunningState != RunningState.Error)
                    {
                        RunButtonAttribute.TitleName = Application.Current.FindResource("W0514").ToString();
                        RunButtonAttribute.Background = ErrorBackgroundColor;
                        RunButtonAttribute.Foreground = ErrorForegroundColor;
                        // Disabling the button here blocks clicks while the PLC is disconnected.
                        // It stays disabled until the stored state is reapplied.
                        RunButtonAttribute.Enable = false;

                        ProcessRunningState = RunningState.Error;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }

        /// <summary>
        /// 开始按钮单击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void OnButtonProcess_Click(object sender, RoutedEventArgs e)
        { }

        /// <summary>
        /// 系统语言变更
        /// </summary>
        /// <param name="LanguageCode"></param>
        public override void OnSystemLanguageChange(string LanguageCode)
        {
            // Only the title is reloaded, because colours do not depend on language. Resources are
            // looked up again at call time, so the newly active language dictionary supplies the
            // text.
            base.OnSystemLanguageChange(LanguageCode);

            try
            {
                // Switches on ProcessRunningState, the look actually shown, rather than on the
                // requested _ProcessState. While the PLC is disconnected this keeps the Error
                // title. Unlike the ProcessState setter, this switch also covers Error.
                switch (ProcessRunningState)
                {
                    case RunningState.IDLE:
                        RunButtonAttribute.TitleName = Application.Current.FindResource("W0510").ToString();
                        break;
                    case RunningState.Ready:
                        RunButtonAttribute.TitleName = Application.Current.FindResource("W0511").ToString();
                        break;
                    case RunningState.RUNNING:
                        RunButtonAttribute.TitleName = Application.Current.FindResource("W0512").ToString();
                        break;
                    case RunningState.Pause:
                        RunButtonAttribute.TitleName = Application.Current.FindResource("W0513").ToString();
                        break;
                    case RunningState.MANUAL:
                        RunButtonAttribute.TitleName = Application.Current.FindResource("W0515").ToString();
                        break;
                    case RunningState.Error:
                        RunButtonAttribute.TitleName = Application.Current.FindResource("W0514").ToString();
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }

        #region 密炼机工艺

        /// <summary>
        /// 密炼机工艺执行完毕分发步骤
        /// </summary>
        protected virtual void OnMixerProcessComplete()
        {
            // Entry point after the mixer reports that the current step's action is done. It logs
            // the work order, batch and step type, then branches on the ProcessType and
            // ProcessExecute of MixerRealTimeValueNotify.CurrentProcessConfig. Any exception is
            // logged, and the process does not advance.
            try
            {
                // arrLog is a shared field from the base class. It is replaced with a fresh list
                // before each log write, so earlier messages are not written again.
                arrLog = new ArrayList();
                arrLog.Add(string.Format("工单号{0},批次号{1}，工艺步{2},密炼机动作执行完成",
                    CurrentProcessWorkOrder.WorkOrderNo, CurrentProcessWorkOrder.CurrentBatch, MixerRealTimeValueNotify.CurrentProcessConfig.ProcessType));
                Log.GetIns().WriteReadmeLog(arrLog,Log.LogType.PROCESSDETAIL,"processComplete");

                switch (MixerRealTimeValueNotify.CurrentProcessConfig.ProcessType)
                {
                    // A Default step does nothing, so the process does not advance from here.
                    case ProcessTypeEnum.Default:
                        {

                            break;
                        }
                    case ProcessTypeEnum.DischargingRubber:
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("胶料工艺执行中，开始执行胶料排料动作");
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.MARK, "process");

                            // Continue hands the rubber discharge to the subclass hook, which
                            // decides when to advance. Skip drops the pending rubber feeding
                            // entries and advances at once. Any other ProcessExecute value leaves
                            // the process where it is.
                            if (MixerRealTimeValueNotify.CurrentProcessConfig.ProcessExecute == ProcessExecute.ProcessContinue)
                            {
                                OnMixerRubberProcessComplete();
                            }
                            else if (MixerRealTimeValueNotify.CurrentProcessConfig.ProcessExecute == ProcessExecute.ProcessSkip)
                            {
                                RubberFeedingQueue.Clear();
                                OnMixerProcessUpdateProcessStateAndNextProcess();
                            }

                            break;
                        }
                    // Main and float discharging share one path. Skip clears FeedingSelectQueue,
                    // not the rubber queue.
                    case ProcessTypeEnum.Discharging_Main:
                    case ProcessTypeEnum.Discharging_Float:
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("主磅工艺执行中，开始执行主磅排料动作");
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.MARK, "process");
                            if (MixerRealTimeValueNotify.CurrentProcessConfig.ProcessExecute == ProcessExecute.ProcessContinue)
                            {
                                OnMixerMainProcessComplete();
                            }
                            else if(MixerRealTimeValueNotify.CurrentProcessConfig.ProcessExecute == ProcessExecute.ProcessSkip)
                            {
                                FeedingSelectQueue.Clear();
                                OnMixerProcessUpdateProcessStateAndNextProcess();
                            }

                            break;
                        }
                    // Mixer-only steps need no follow-up action. Continue and Skip both advance
                    // straight away, and any other ProcessExecute value leaves the process
                    // waiting. Step types not listed in this switch fall through with no action.
                    case ProcessTypeEnum.Plastication:                  //薄通
                    case ProcessTypeEnum.Mixing:                        //快密
                    case ProcessTypeEnum.TurningOverAndMixing:
                    case ProcessTypeEnum.CleanUp:
                    case ProcessTypeEnum.TopRamUp:
                    case ProcessTypeEnum.TopRamFloat:
                    case ProcessTypeEnum.Discharge:
                    case ProcessTypeEnum.HandFeeding:
                    case ProcessTypeEnum.ThermostaticMixing:
                    case ProcessTypeEnum.TemperatureRiseOfSlope:
                        {
                            if(MixerRealTimeValueNotify.CurrentProcessConfig.ProcessExecute == ProcessExecute.ProcessContinue ||
                                MixerRealTimeValueNotify.CurrentProcessConfig.ProcessExecute == ProcessExecute.ProcessSkip)
                            {
                                OnMixerProcessUpdateProcessStateAndNextProcess();
                            }

                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }

        /// <summary>
        /// 密炼机工艺步执行完毕更新工艺状态，并开始执行下一步
        /// </summary>
        protected virtual void OnMixerProcessUpdateProcessStateAndNextProcess()
        {
            // Advances the process one step: it marks the current step complete, then either ends
            // the run or selects and writes the next step. Subclasses supply the actual end and
            // write actions through the two empty virtual hooks.
            try
            {
                arrLog = new ArrayList();
                arrLog.Add(string.Format("工单号{0}，批次号{1}，工艺当前步{2}",
                    CurrentProcessWorkOrder.WorkOrderNo, CurrentProcessWorkOrder.CurrentBatch, MixerRealTimeValueNotify.CurrentProcessConfig.ProcessType));
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.PROCESSDETAIL, "processNext");

                // Called before the end check and before the next step is chosen, so the completed
                // step is recorded whichever branch follows.
                UpdateCurrentProcessComplete();           //更新当前工艺步状态为完成
                if (CurrentProcessIsEnd())                //当前步是工艺的最后一步
                {
                    arrLog = new ArrayList();
                    arrLog.Add("当前步为工艺的最后一步");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.PROCESSDETAIL, "processNext");

                    // The subclass decides what finishing the run means. This class only routes to
                    // the hook.
                    OnMixerProcessEndRun();
                }
                else                                        //当前步不是工艺的最后一步
                {
                    arrLog = new ArrayList();
                    arrLog.Add("当前步为不是工艺的最后一步");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.PROCESSDETAIL, "processNext");

                    // If no next step is found, this returns false, and the method ends without
                    // calling either hook, so nothing further is written to the mixer.
                    if (UpdateCurrentProcessStep())        //更新执行下一步需要执行的工艺
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("有工艺需要执行");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.PROCESSDETAIL, "processNext");

                        // Only reached after the next step has been selected, so the hook works
                        // with the updated step.
                        OnMixerProcessWrite();     //执行下一步
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }

        /// <summary>
        /// 密炼机工艺步结束执行
        /// </summary>
        protected virtual void OnMixerProcessEndRun()
        { }
        /// <summary>
        /// 密炼机工艺步执行动作
        /// </summary>
        protected virtual void OnMixerProcessWrite()
        { }
        /// <summary>
        /// 密炼机工艺胶料步后续处理
        /// </summary>
        protected virtual void OnMixerRubberProcessComplete()
        { }
        /// <summary>
        /// 密炼机工艺主磅步后续处理
        /// </summary>
        protected virtual void OnMixerMainProcessComplete()
        { }

        #endregion
      
        #region 历史数据
        /// <summary>
        /// 添加工艺数采记录
        /// </summary>
        /// <param name="listProcessDataCollectionModels"></param>
        protected void OnAddProcessDataCollectionRealTime(List<ProcessDataCollectionModel> listProcessDataCollectionModels)
        {
            // Queues the rows for saving and returns before they are saved. The list is read on
            // the worker thread later, so callers should not change it after the call.
            try
            {
                // Each call creates its own BackgroundWorker, so several saves can run at once
                // with no ordering between them.
                using (System.ComponentModel.BackgroundWorker createTask = new System.ComponentModel.BackgroundWorker())
                {
                    createTask.DoWork += new System.ComponentModel.DoWorkEventHandler(delegate(Object send, System.ComponentModel.DoWorkEventArgs args)
                    {
                        try
                        {
                            // Exceptions are logged here under KEYLOG. The completion handler does
                            // not inspect the worker's error result, so otherwise a failure would
                            // leave no trace.
                            b_Process.AddProcessDataCollection(listProcessDataCollectionModels, false);
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.KEYLOG);
                        }
                    });

                    createTask.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(delegate(Object send, System.ComponentModel.RunWorkerCompletedEventArgs args)
                    {
                        createTask.Dispose();
                    });

                    createTask.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }

        /// <summary>
        /// 增加工艺执行参数 数采记录 工艺开始
        /// </summary>
        protected void OnMixerProcessStartParameter()
        {
            // Records the settings of the step that is starting, as nine rows that share the work
            // order, batch, step Type and SN. The first row is the start timestamp
            // (ProcessTime/Start). The other eight use the AttributeID "Setting" with the
            // configured time, speed, pressure, temperature, completion condition, tipping bucket
            // count, down time and up time.
            try
            {
                //工艺开始参数
                List<ProcessTypeRecordModel> listProcessTypeRecord = new List<ProcessTypeRecordModel>();
                ProcessTypeRecordModel processTypeRecord = new ProcessTypeRecordModel();
                processTypeRecord.WorkOrderNo = CurrentProcessWorkOrder.WorkOrderNo;
                processTypeRecord.Batch = CurrentProcessWorkOrder.CurrentBatch;
                // Uses the config's Type value, not the ProcessType enum that
                // OnMixerProcessComplete dispatches on. OnMixerProcessCompleteParameter uses the
                // same Type value, so start and completion rows carry matching keys.
                processTypeRecord.ProcessType = MixerRealTimeValueNotify.CurrentProcessConfig.Type;
                processTypeRecord.ProcessSN = MixerRealTimeValueNotify.CurrentProcessConfig.SN;
                processTypeRecord.AttributeGroup = "ProcessTime";
                processTypeRecord.AttributeID = "Start";
                processTypeRecord.AttributeName = "工艺开始时间";
                // DateTime.Now.ToString() produces local time in the current culture's format, so
                // the stored text varies with the machine's regional settings.
                processTypeRecord.AttributeValue = DateTime.Now.ToString();
                listProcessTypeRecord.Add(processTypeRecord);
                processTypeRecord = new ProcessTypeRecordModel();
                processTypeRecord.WorkOrderNo = CurrentProcessWorkOrder.WorkOrderNo;
                processTypeRecord.Batch = CurrentProcessWorkOrder.CurrentBatch;
                processTypeRecord.ProcessType = MixerRealTimeValueNotify.CurrentProcessConfig.Type;
                processTypeRecord.ProcessSN = MixerRealTimeValueNotify.CurrentProcessConfig.SN;
                processTypeRecord.AttributeGroup = "Time";
                processTypeRecord.AttributeID = "Setting";
                processTypeRecord.AttributeName = "时间";
                // Each value is stored as text through ToString. Readers of these records must
                // parse AttributeValue back according to AttributeGroup.
                processTypeRecord.AttributeValue = MixerRealTimeValueNotify.CurrentProcessConfig.MixingTime.ToString();
                listProcessTypeRecord.Add(processTypeRecord);
                processTypeRecord = new ProcessTypeRecordModel();
                processTypeRecord.WorkOrderNo = CurrentProcessWorkOrder.WorkOrderNo;
                processTypeRecord.Batch = CurrentProcessWorkOrder.CurrentBatch;
                processTypeRecord.ProcessType = MixerRealTimeValueNotify.CurrentProcessConfig.Type;
                processTypeRecord.ProcessSN = MixerRealTimeValueNotify.CurrentProcessConfig.SN;
                processTypeRecord.AttributeGroup = "Speed";
                processTypeRecord.AttributeID = "Setting";
                processTypeRecord.AttributeName = "转速";
                processTypeRecord.AttributeValue = MixerRealTimeValueNotify.CurrentProcessConfig.Speed.ToString();
                listProcessTypeRecord.Add(processTypeRecord);
                processTypeRecord = new ProcessTypeRecordModel();
                processTypeRecord.WorkOrderNo = CurrentProcessWorkOrder.WorkOrderNo;
                processTypeRecord.Batch = CurrentProcessWorkOrder.CurrentBatch;
                processTypeRecord.ProcessType = MixerRealTimeValueNotify.CurrentProcessConfig.Type;
                processTypeRecord.ProcessSN = MixerRealTimeValueNotify.CurrentProcessConfig.SN;
                processTypeRecord.AttributeGroup = "Pressure";
                processTypeRecord.AttributeID = "Setting";
                processTypeRecord.AttributeName = "压力";
                processTypeRecord.AttributeValue = MixerRealTimeValueNotify.CurrentProcessConfig.Pressure.ToString();
                listProcessTypeRecord.Add(processTypeRecord);
                processTypeRecord = new ProcessTypeRecordModel();
                processTypeRecord.WorkOrderNo = CurrentProcessWorkOrder.WorkOrderNo;
                processTypeRecord.Batch = CurrentProcessWorkOrder.CurrentBatch;
                processTypeRecord.ProcessType = MixerRealTimeValueNotify.CurrentProcessConfig.Type;
                processTypeRecord.ProcessSN = MixerRealTimeValueNotify.CurrentProcessConfig.SN;
                processTypeRecord.AttributeGroup = "Temperature";
                processTypeRecord.AttributeID = "Setting";
                processTypeRecord.AttributeName = "温度";
                processTypeRecord.AttributeValue = MixerRealTimeValueNotify.CurrentProcessConfig.Temperature.ToString();
                listProcessTypeRecord.Add(processTypeRecord);
                processTypeRecord = new ProcessTypeRecordModel();
                processTypeRecord.WorkOrderNo = CurrentProcessWorkOrder.WorkOrderNo;
                processTypeRecord.Batch = CurrentProcessWorkOrder.CurrentBatch;
                processTypeRecord.ProcessType = MixerRealTimeValueNotify.CurrentProcessConfig.Type;
                processTypeRecord.ProcessSN = MixerRealTimeValueNotify.CurrentProcessConfig.SN;
                processTypeRecord.AttributeGroup = "Condition";
                processTypeRecord.AttributeID = "Setting";
                processTypeRecord.AttributeName = "完成条件";
                processTypeRecord.AttributeValue = MixerRealTimeValueNotify.CurrentProcessConfig.Condition.ToString();
                listProcessTypeRecord.Add(processTypeRecord);

                processTypeRecord = new ProcessTypeRecordModel();
                processTypeRecord.WorkOrderNo = CurrentProcessWorkOrder.WorkOrderNo;
                processTypeRecord.Batch = CurrentProcessWorkOrder.CurrentBatch;
                processTypeRecord.ProcessType = MixerRealTimeValueNotify.CurrentProcessConfig.Type;
                processTypeRecord.ProcessSN = MixerRealTimeValueNotify.CurrentProcessConfig.SN;
                processTypeRecord.AttributeGroup = "TippingBucketTime";
                processTypeRecord.AttributeID = "Setting";
                processTypeRecord.AttributeName = "翻斗次数";
                processTypeRecord.AttributeValue = MixerRealTimeValueNotify.CurrentProcessConfig.TippingBucketTime.ToString();
                listProcessTypeRecord.Add(processTypeRecord);

                processTypeRecord = new ProcessTypeRecordModel();
                processTypeRecord.WorkOrderNo = CurrentProcessWorkOrder.WorkOrderNo;
                processTypeRecord.Batch = CurrentProcessWorkOrder.CurrentBatch;
                processTypeRecord.ProcessType = MixerRealTimeValueNotify.CurrentProcessConfig.Type;
                processTypeRecord.ProcessSN = MixerRealTimeValueNotify.CurrentProcessConfig.SN;
                processTypeRecord.AttributeGroup = "DownTime";
                processTypeRecord.AttributeID = "Setting";
                processTypeRecord.AttributeName = "下降时间";
                processTypeRecord.AttributeValue = MixerRealTimeValueNotify.CurrentProcessConfig.DownTime.ToString();
                listProcessTypeRecord.Add(processTypeRecord);

                processTypeRecord = new ProcessTypeRecordModel();
                processTypeRecord.WorkOrderNo = CurrentProcessWorkOrder.WorkOrderNo;
                processTypeRecord.Batch = CurrentProcessWorkOrder.CurrentBatch;
                processTypeRecord.ProcessType = MixerRealTimeValueNotify.CurrentProcessConfig.Type;
                processTypeRecord.ProcessSN = MixerRealTimeValueNotify.CurrentProcessConfig.SN;
                processTypeRecord.AttributeGroup = "UpTime";
                processTypeRecord.AttributeID = "Setting";
                processTypeRecord.AttributeName = "上升时间";
                processTypeRecord.AttributeValue = MixerRealTimeValueNotify.CurrentProcessConfig.UpTime.ToString();
                listProcessTypeRecord.Add(processTypeRecord);

                // Persisted asynchronously. A save failure does not reach this catch; it is logged
                // by AddProcessTypeRecord's worker.
                AddProcessTypeRecord(listProcessTypeRecord);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }

        /// <summary>
        /// 增加工艺执行参数 数采记录 工艺结束
        /// </summary>
        /// <param name="ProcessConfigModel"></param>
        protected void OnMixerProcessCompleteParameter(ProcessConfigModel ProcessConfigModel)
        {
            // Records the actual values of a finished step, passed in by the caller, as eight rows
            // with the AttributeID "Actual": a timestamp, then time, speed, pressure, temperature,
            // condition, current and power. Work order, batch and SN come from the argument, not
            // from CurrentProcessWorkOrder. A null argument is caught and logged, and nothing is
            // recorded.
            try
            {
                //工艺完成参数
                List<ProcessTypeRecordModel> listProcessTypeRecord = new List<ProcessTypeRecordModel>();

                // Overwrites the caller's object in place with the current config's Type. The
                // caller sees this change, and the switch below depends on it.
                ProcessConfigModel.Type = MixerRealTimeValueNotify.CurrentProcessConfig.Type;

                ProcessTypeRecordModel processTypeRecord = new ProcessTypeRecordModel();
                processTypeRecord.WorkOrderNo = ProcessConfigModel.WorkOrderNo;
                processTypeRecord.Batch = ProcessConfigModel.Batch;
                processTypeRecord.ProcessType = ProcessConfigModel.Type;
                processTypeRecord.ProcessSN = ProcessConfigModel.SN;
                // Discharging steps get ProcessTime/Complete, because OnMixerDischargingEndTime
                // later adds their ProcessTime/End row. For example, with Type equal to
                // (int)Discharging_Main, the row is Complete. All other steps get End directly, so
                // each step type ends up with one End row.
                switch (ProcessConfigModel.Type)
                {
                    case (int)ProcessTypeEnum.DischargingRubber:
                    case (int)ProcessTypeEnum.Discharging_Main:
                    case (int)ProcessTypeEnum.Discharging_Float:
                        {
                            processTypeRecord.AttributeGroup = "ProcessTime";
                            processTypeRecord.AttributeID = "Complete";
                            processTypeRecord.AttributeName = "工艺完成时间";
                        }
                        break;
                    default:
                        {
                            processTypeRecord.AttributeGroup = "ProcessTime";
                            processTypeRecord.AttributeID = "End";
                            processTypeRecord.AttributeName = "工艺结束时间";
                        }
                        break;
                }
                // Taken when the method runs, not from the argument, so it marks when completion
                // was recorded.
                processTypeRecord.AttributeValue = DateTime.Now.ToString();
                listProcessTypeRecord.Add(processTypeRecord);
                processTypeRecord = new ProcessTypeRecordModel();
                processTypeRecord.WorkOrderNo = ProcessConfigModel.WorkOrderNo;
                processTypeRecord.Batch = ProcessConfigModel.Batch;
                processTypeRecord.ProcessType = ProcessConfigModel.Type;
                processTypeRecord.ProcessSN = ProcessConfigModel.SN;
                processTypeRecord.AttributeGroup = "Time";
                processTypeRecord.AttributeID = "Actual";
                processTypeRecord.AttributeName = "时间";
                // The rest of the rows copy measured values from the argument and use ID "Actual",
                // so they can be paired with the "Setting" rows written at step start.
                processTypeRecord.AttributeValue = ProcessConfigModel.MixingTime.ToString();
                listProcessTypeRecord.Add(processTypeRecord);
                processTypeRecord = new ProcessTypeRecordModel();
                processTypeRecord.WorkOrderNo = ProcessConfigModel.WorkOrderNo;
                processTypeRecord.Batch = ProcessConfigModel.Batch;
                processTypeRecord.ProcessType = ProcessConfigModel.Type;
                processTypeRecord.ProcessSN = ProcessConfigModel.SN;
                processTypeRecord.AttributeGroup = "Speed";
                processTypeRecord.AttributeID = "Actual";
                processTypeRecord.AttributeName = "转速";
                processTypeRecord.AttributeValue = ProcessConfigModel.Speed.ToString();
                listProcessTypeRecord.Add(processTypeRecord);
                processTypeRecord = new ProcessTypeRecordModel();
                processTypeRecord.WorkOrderNo = ProcessConfigModel.WorkOrderNo;
                processTypeRecord.Batch = ProcessConfigModel.Batch;
                processTypeRecord.ProcessType = ProcessConfigModel.Type;
                processTypeRecord.ProcessSN = ProcessConfigModel.SN;
                processTypeRecord.AttributeGroup = "Pressure";
                processTypeRecord.AttributeID = "Actual";
                processTypeRecord.AttributeName = "压力";
                processTypeRecord.AttributeValue = ProcessConfigModel.Pressure.ToString();
                listProcessTypeRecord.Add(processTypeRecord);
                processTypeRecord = new ProcessTypeRecordModel();
                processTypeRecord.WorkOrderNo = ProcessConfigModel.WorkOrderNo;
                processTypeRecord.Batch = ProcessConfigModel.Batch;
                processTypeRecord.ProcessType = ProcessConfigModel.Type;
                processTypeRecord.ProcessSN = ProcessConfigModel.SN;
                processTypeRecord.AttributeGroup = "Temperature";
                processTypeRecord.AttributeID = "Actual";
                processTypeRecord.AttributeName = "温度";
                processTypeRecord.AttributeValue = ProcessConfigModel.Temperature.ToString();
                listProcessTypeRecord.Add(processTypeRecord);
                processTypeRecord = new ProcessTypeRecordModel();
                processTypeRecord.WorkOrderNo = ProcessConfigModel.WorkOrderNo;
                processTypeRecord.Batch = ProcessConfigModel.Batch;
                processTypeRecord.ProcessType = ProcessConfigModel.Type;
                processTypeRecord.ProcessSN = ProcessConfigModel.SN;
                processTypeRecord.AttributeGroup = "Condition";
                processTypeRecord.AttributeID = "Actual";
                processTypeRecord.AttributeName = "完成条件";
                processTypeRecord.AttributeValue = ProcessConfigModel.Condition.ToString();
                listProcessTypeRecord.Add(processTypeRecord);
                processTypeRecord = new ProcessTypeRecordModel();
                processTypeRecord.WorkOrderNo = ProcessConfigModel.WorkOrderNo;
                processTypeRecord.Batch = ProcessConfigModel.Batch;
                processTypeRecord.ProcessType = ProcessConfigModel.Type;
                processTypeRecord.ProcessSN = ProcessConfigModel.SN;
                processTypeRecord.AttributeGroup = "Current";
                processTypeRecord.AttributeID = "Actual";
                processTypeRecord.AttributeName = "电流";
                processTypeRecord.AttributeValue = ProcessConfigModel.Current.ToString();
                listProcessTypeRecord.Add(processTypeRecord);
                processTypeRecord = new ProcessTypeRecordModel();
                processTypeRecord.WorkOrderNo = ProcessConfigModel.WorkOrderNo;
                processTypeRecord.Batch = ProcessConfigModel.Batch;
                processTypeRecord.ProcessType = ProcessConfigModel.Type;
                processTypeRecord.ProcessSN = ProcessConfigModel.SN;
                processTypeRecord.AttributeGroup = "Power";
                processTypeRecord.AttributeID = "Actual";
                processTypeRecord.AttributeName = "功率";
                processTypeRecord.AttributeValue = ProcessConfigModel.Power.ToString();
                listProcessTypeRecord.Add(processTypeRecord);

                AddProcessTypeRecord(listProcessTypeRecord);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }

        /// <summary>
        /// 添加工艺参数
        /// </summary>
        /// <param name="ListProcessTypeRecordModels"></param>
        protected void AddProcessTypeRecord(List<ProcessTypeRecordModel> ListProcessTypeRecordModels)
        {
            // Shared persistence path for all ProcessTypeRecordModel rows in this class. It
            // returns at once, and the rows are saved on a worker thread in no set order relative
            // to other calls.
            try
            {
                using (System.ComponentModel.BackgroundWorker createTask = new System.ComponentModel.BackgroundWorker())
                {
                    createTask.DoWork += new System.ComponentModel.DoWorkEventHandler(delegate(Object send, System.ComponentModel.DoWorkEventArgs args)
                    {
                        try
                        {
                            // Exceptions are logged under KEYLOG inside the worker, because the
                            // completion handler does not inspect the worker's error result.
                            b_Process.AddProcessTypeRecord(ListProcessTypeRecordModels, false);
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.KEYLOG);
                        }
                    });

                    createTask.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(delegate(Object send, System.ComponentModel.RunWorkerCompletedEventArgs args)
                    {
                        createTask.Dispose();
                    });

                    // Starts the save. The worker reads the list later on its own thread, so the
                    // list must not be changed after this call.
                    createTask.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }

        /// <summary>
        /// 排料开始记录
        /// </summary>
        protected void OnMixerDischargingStartTime()
        {
            // Writes one row marking the start of discharge for the current step, keyed like the
            // other rows by work order, batch, step Type and SN.
            try
            {
                List<ProcessTypeRecordModel> listProcessTypeRecord = new List<ProcessTypeRecordModel>();
                ProcessTypeRecordModel processTypeRecord = new ProcessTypeRecordModel();
                processTypeRecord.WorkOrderNo = CurrentProcessWorkOrder.WorkOrderNo;
                processTypeRecord.Batch = CurrentProcessWorkOrder.CurrentBatch;
                processTypeRecord.ProcessType = MixerRealTimeValueNotify.CurrentProcessConfig.Type;
                processTypeRecord.ProcessSN = MixerRealTimeValueNotify.CurrentProcessConfig.SN;
                processTypeRecord.AttributeGroup = "DischargingTime";
                processTypeRecord.AttributeID = "Start";
                processTypeRecord.AttributeName = "排料开始时间";
                processTypeRecord.AttributeValue = DateTime.Now.ToString();
                listProcessTypeRecord.Add(processTypeRecord);

                AddProcessTypeRecord(listProcessTypeRecord);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }

        /// <summary>
        /// 排料结束记录
        /// </summary>
        protected void OnMixerDischargingEndTime()
        {
            // Closes a discharge with two rows: DischargingTime/End and ProcessTime/End. With the
            // earlier Complete row, a discharging step thus gets start, complete and end times.
            // Each row calls DateTime.Now separately, so the two times can differ slightly.
            try
            {
                List<ProcessTypeRecordModel> listProcessTypeRecord = new List<ProcessTypeRecordModel>();
                ProcessTypeRecordModel processTypeRecord = new ProcessTypeRecordModel();
                processTypeRecord.WorkOrderNo = CurrentProcessWorkOrder.WorkOrderNo;
                processTypeRecord.Batch = CurrentProcessWorkOrder.CurrentBatch;
                processTypeRecord.ProcessType = MixerRealTimeValueNotify.CurrentProcessConfig.Type;
                processTypeRecord.ProcessSN = MixerRealTimeValueNotify.CurrentProcessConfig.SN;
                processTypeRecord.AttributeGroup = "DischargingTime";
                processTypeRecord.AttributeID = "End";
                processTypeRecord.AttributeName = "排料结束时间";
                processTypeRecord.AttributeValue = DateTime.Now.ToString();
                listProcessTypeRecord.Add(processTypeRecord);

                processTypeRecord = new ProcessTypeRecordModel();
                processTypeRecord.WorkOrderNo = CurrentProcessWorkOrder.WorkOrderNo;
                processTypeRecord.Batch = CurrentProcessWorkOrder.CurrentBatch;
                processTypeRecord.ProcessType = MixerRealTimeValueNotify.CurrentProcessConfig.Type;
                processTypeRecord.ProcessSN = MixerRealTimeValueNotify.CurrentProcessConfig.SN;
                processTypeRecord.AttributeGroup = "ProcessTime";
                processTypeRecord.AttributeID = "End";
                processTypeRecord.AttributeName = "工艺结束时间";
                processTypeRecord.AttributeValue = DateTime.Now.ToString();
                listProcessTypeRecord.Add(processTypeRecord);

                // Both rows are passed in one list, so they go to a single background save.
                AddProcessTypeRecord(listProcessTypeRecord);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.ERROR);
            }
        }
        #endregion
    }
}
