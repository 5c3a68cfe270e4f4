using OPC.AutoWeighingSystem.Business.Common.SystemManage;
using OPC.AutoWeighingSystem.Business.CustomModel;
using OPC.AutoWeighingSystem.Business.CustomScale;
using OPC.AutoWeighingSystem.Business.WinForm;
using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Data;
using System.Data;
using System.Collections;
using Common;

namespace OPC.AutoWeighingSystem.Business.CustomMachine
{
    /// <summary>
    /// 低混机部分工艺控件
    /// </summary>
    [TemplatePart(Name = "PART_LMButtonProcess", Type = typeof(Button))]
    public class LM_SSRMachineProcessControl : HM_SSRMachineProcessControl
    {
        #region 当前控件类型独有的数据成员、属性
        /// <summary>
        /// Template button for the low-mixer process. It stays null until OnApplyTemplate finds
        /// PART_LMButtonProcess, and the LowProcessState setter and OnPLCStateChange skip every
        /// button and colour update while it is null.
        /// </summary>
        private Button btnLMProcess = null;
        #endregion

        #region 构造函数
        /// <summary>
        /// The style key override makes WPF look up the default style keyed by this type, so that
        /// style's template is what must supply PART_LMButtonProcess.
        /// </summary>
        static LM_SSRMachineProcessControl()
        {
            // Without this line the control would keep the default style key set by its base type
            // and would not get its own template.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(LM_SSRMachineProcessControl), new FrameworkPropertyMetadata(typeof(LM_SSRMachineProcessControl)));
        }
        /// <summary>
        /// The base constructor runs first. The steps below depend on order: the group model must
        /// exist before the station is built, because the station receives it. The pause window
        /// must exist before OnLowMixerReset runs, because that reset closes it through its
        /// dispatcher.
        /// </summary>
        public LM_SSRMachineProcessControl(OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass.SystemSetting systemSetting)
            : base(systemSetting)
        {
            // Names the signal groups the low-mixer station uses for formula, start, reset, end,
            // cancel, continue and completion, so it addresses the low-mixer signals and not the
            // high-mixer ones.
            LowMixerGroupParamModel = new HighLowMixerGroupParamModel()
            {
                HighProcessTypeEnum = SystemEnum.HighProcessTypeEnum.LowProcess,
                MixerProcessFormulaGroupName = "LowMixerProcessFormula",
                MixerProcessStartGroupName = "LowMixerProcessStart",
                MixerResetSignalGroupName = "LowPCMixerControlReset",
                MixerProcessResetGroupName = "LowMixerProcessReset",
                MixerProcessEndGroupName = "LowMixerProcessEnd",
                MixerProcessCancelGroupName = "LowMixerProcessCancel",
                MixerProcessContinueGroupName = "LowMixerProcessContinue",
                ProcessCompleteGroupName = "LowMixerProcessComplete"
            };

            //****界面初始化*****/
            //初始化低混设备1的加料设备
            mixerLowStation = new HighMixerStationEx(IOPCServer, IDeviceChannel, systemSetting, MixerRealTimeValueNotify, MixerRealTimeValueNotify.CurrentLowProcessConfig, CurrentLowProcessWorkOrder,LowMixerGroupParamModel);
            // The station's completion events go to the shared mixerStation_ handlers that the
            // high-mixer station also uses. The low-mixer handling below is reached through the
            // overridden methods those handlers call.
            mixerLowStation.MixerProcessWriteComplete += mixerStation_MixerProcessWriteComplete;
            mixerLowStation.MixerProcessStartComplete += mixerStation_MixerProcessStartComplete;
            mixerLowStation.ProcessCompleteParameter += mixerStation_ProcessCompleteParameter;
            mixerLowStation.MixerResetComplete += mixerStation_MixerResetComplete;
            mixerLowStation.MixerProcessInitializeComplete += mixerStation_MixerProcessInitializeComplete;
            mixerLowStation.MixerProcessContinueComplete += mixerStation_MixerProcessContinueComplete;
            mixerLowStation.MixerProcessCancelComplete += mixerStation_MixerProcessCancelComplete;
            mixerLowStation.MixerProcessPauseComplete += mixerStation_MixerProcessPauseComplete;

            //添加触发暂停画面相关窗体
            mixerLowPasuse = new HighMixerPause(Application.Current.FindResource("W1027").ToString(), SystemEnum.HighProcessTypeEnum.LowProcess,systemSetting);
            // The pause window's Continue, Skip and Cancel buttons use the same handlers as the
            // high-mixer pause window. It is created for LowProcess, and its owner is set to the
            // main window so it stays tied to it.
            mixerLowPasuse.Continue += mixerPause_Continue;
            mixerLowPasuse.Skip += mixerPause_Skip;
            mixerLowPasuse.Cancel += mixerPause_Cancel;
            mixerLowPasuse.Owner = Application.Current.MainWindow;

            //初始化按钮显示属性
            LowRunButtonAttribute.TitleName = Application.Current.FindResource("W0514").ToString();
            // Until the PLC state or a reset sets a real state, the button shows the error caption
            // and colours and is disabled.
            LowRunButtonAttribute.Background = this.ErrorBackgroundColor;
            LowRunButtonAttribute.Foreground = this.ErrorForegroundColor;
            LowRunButtonAttribute.Enable = false;
            //初始化低混机的工艺状态
            OnLowMixerReset();
        }
        #endregion
        /// <summary>
        /// 复归
        /// </summary>
        /// <param name="isReset"></param>
        protected override void OnSystemReset(bool isReset)
        {
            // The base reset always runs first. The low mixer is reset only when isReset is true,
            // so a false value leaves the low-mixer work order, step and pause window as they are.
            base.OnSystemReset(isReset);
            if (isReset)
            {
                OnLowMixerReset();
            }
        }

        #region 控件模板加载

        /// <summary>
        /// 加载模板控件
        /// </summary>
        public override void OnApplyTemplate()
        {
            // The base template parts are wired first, then the low-mixer button. A missing part
            // leaves btnLMProcess null, and the control still works without showing the low-mixer
            // state.
            base.OnApplyTemplate();
            //获取模板中的内容
            try
            {
                // A cast of a part that is not a Button throws here and is logged by the catch
                // below, and the button is not wired.
                btnLMProcess = (Button)this.GetTemplateChild("PART_LMButtonProcess");
                //对模板中内容进行赋值 
                if (btnLMProcess != null)
                {
                    // The handler is attached to whichever Button the current template supplies,
                    // so replacing the template wires the new button.
                    btnLMProcess.Click += new RoutedEventHandler(btnLMProcess_Click); //添加按钮点击响应函数

                    // The button's content, colours, enabled state and font size all follow
                    // LowRunButtonAttribute. State changes therefore update that object and never
                    // touch the button directly.
                    System.Windows.Data.BindingOperations.SetBinding(btnLMProcess, Button.ContentProperty, new Binding("TitleName") { Source = LowRunButtonAttribute });
                    System.Windows.Data.BindingOperations.SetBinding(btnLMProcess, Button.BackgroundProperty, new Binding("Background") { Source = LowRunButtonAttribute });
                    System.Windows.Data.BindingOperations.SetBinding(btnLMProcess, Button.ForegroundProperty, new Binding("Foreground") { Source = LowRunButtonAttribute });
                    System.Windows.Data.BindingOperations.SetBinding(btnLMProcess, Button.IsEnabledProperty, new Binding("Enable") { Source = LowRunButtonAttribute });
                    System.Windows.Data.BindingOperations.SetBinding(btnLMProcess, Button.FontSizeProperty, new Binding("FontSize") { Source = LowRunButtonAttribute });
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Operate);
            }
        }
        /// <summary>
        /// 控件大小改变事件
        /// </summary>
        /// <param name="sizeInfo"></param>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            // The base handling runs first. The font is then derived from the control's new
            // height.
            base.OnRenderSizeChanged(sizeInfo);
            try
            {
                double ActWidth = sizeInfo.NewSize.Width;
                double ActHeight = sizeInfo.NewSize.Height;

                // Zero or negative sizes, which occur while the control is collapsed or being
                // measured, are skipped so the font size never becomes zero or negative.
                if (ActWidth <= 0 || ActHeight <= 0)
                    return;
                // For example, a height of 40 gives a font size of 40 / 2.5 = 16.
                LowRunButtonAttribute.FontSize = ActHeight / 2.5;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Operate);
            }

        }
        #endregion

        #region 自定义的数据成员、属性、方法和事件
        /// <summary>
        /// 低混机工艺状态属性
        /// </summary>
        private SystemEnum.RunningState _LowProcessState = SystemEnum.RunningState.IDLE;
        /// <summary>
        /// The backing field is always stored, even before the template is applied. The caption,
        /// colours, enabled flag and LowProcessRunningState change only when the button exists.
        /// </summary>
        public override SystemEnum.RunningState LowProcessState
        {
            get { return this._LowProcessState; }
            set
            {
                this._LowProcessState = value;
                if (btnLMProcess != null)
                {
                    // Dispatcher.Invoke blocks the caller until the UI thread has run the update.
                    // PLC callbacks on other threads can therefore set the state safely, and
                    // LowProcessRunningState has changed by the time the setter returns.
                    btnLMProcess.Dispatcher.Invoke(new Action(() =>
                        {
                            // Error and any other value not listed leave the button and
                            // LowProcessRunningState unchanged. The button is enabled in every
                            // listed state.
                            switch (value)
                            {
                                case SystemEnum.RunningState.IDLE:
                                    LowRunButtonAttribute.TitleName = Application.Current.FindResource("W0510").ToString();
                                    LowRunButtonAttribute.Background = this.IDLEBackgroundColor;
                                    LowRunButtonAttribute.Foreground = this.IDLEForegroundColor;
                                    LowRunButtonAttribute.Enable = true;
                                    // LowProcessRunningState is the value the low-mixer button
                                    // click switches on, so it must be set together with the
                                    // appearance.
                                    LowProcessRunningState = SystemEnum.RunningState.IDLE;
                                    break;

                                case SystemEnum.RunningState.Ready:
                                    LowRunButtonAttribute.TitleName = Application.Current.FindResource("W0511").ToString();
                                    LowRunButtonAttribute.Background = this.READYBackgroundColor;
                                    LowRunButtonAttribute.Foreground = this.READYForegroundColor;
                                    LowRunButtonAttribute.Enable = true;
                                    LowProcessRunningState = SystemEnum.RunningState.Ready;
                                    break;

                                case SystemEnum.RunningState.RUNNING:
                                    LowRunButtonAttribute.TitleName = Application.Current.FindResource("W0512").ToString();
                                    LowRunButtonAttribute.Background = this.RUNNINGBackgroundColor;
                                    LowRunButtonAttribute.Foreground = this.RUNNINGForegroundColor;
                                    LowRunButtonAttribute.Enable = true;
                                    LowProcessRunningState = SystemEnum.RunningState.RUNNING;
                                    break;

                                case SystemEnum.RunningState.Pause:
                                    LowRunButtonAttribute.TitleName = Application.Current.FindResource("W0513").ToString();
                                    LowRunButtonAttribute.Background = this.PAUSEBackgroundColor;
                                    LowRunButtonAttribute.Foreground = this.PAUSEForegroundColor;
                                    LowRunButtonAttribute.Enable = true;
                                    LowProcessRunningState = SystemEnum.RunningState.Pause;
                                    break;

                                case SystemEnum.RunningState.MANUAL:
                                    LowRunButtonAttribute.TitleName = Application.Current.FindResource("W0515").ToString();
                                    LowRunButtonAttribute.Background = this.MANUALBackgroundColor;
                                    LowRunButtonAttribute.Foreground = this.MANUALForegroundColor;
                                    LowRunButtonAttribute.Enable = true;
                                    LowProcessRunningState = SystemEnum.RunningState.MANUAL;
                                    break;
                            }
                        }));
                }
            }
        }

        /// <summary>
        /// 高混机工艺启动按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void btnHMProcess_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The work-order list is refreshed before anything reads listWorkOrders.
                GetWorkOrderProcess();
                arrLog = new ArrayList();
                arrLog.Add("点击高混机启动按钮");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Biz, HighProcessLogName);
                // Clicks do nothing unless the machine state MState is RUNNING.
                if (this.MState == SystemEnum.RunningState.RUNNING)
                {
                    // This override of the high-mixer button runs the whole run start. It checks
                    // the high-mixer and low-mixer start conditions together before anything is
                    // sent.
                    switch (this.HighProcessRunningState)
                    {
                        case SystemEnum.RunningState.IDLE:
                            // The state is set to Ready before the checks. If either check fails
                            // it stays Ready, and the next click takes the Ready branch, which
                            // clears the alarm flags and returns to IDLE.
                            HighProcessState = SystemEnum.RunningState.Ready;
                            // IsLowProcessStart is evaluated only when IsHighProcessStart passes,
                            // because && short-circuits. A high-mixer failure therefore leaves the
                            // low-mixer alarm flags untouched.
                            if (this.IsHighProcessStart() && this.IsLowProcessStart())
                            {
                                //当前工艺明细更新到界面上展现
                                OnUpdateCurrentProcessDetail(listWorkOrders[0].LineNo);
                                arrLog = new ArrayList();
                                arrLog.Add("工单工艺状态初始化");
                                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Biz, HighProcessLogName);
                                //更新当前工艺状态为时间初始模式
                                OnUpdateCurrentProcessState();
                                //初始化PLC内部的所有信号
                                DeletePossibleProcessRemains(CurrentProcessWorkOrder.WorkOrderNo, CurrentProcessWorkOrder.CurrentBatch);
                                arrLog = new ArrayList();
                                arrLog.Add("高混工艺启动开始");
                                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Biz, HighProcessLogName);

                                HighProcessState = SystemEnum.RunningState.RUNNING;
                                ProcessRunStart();

                            }
                            break;
                        // A second click while Ready cancels the pending start. It clears every
                        // high-mixer and low-mixer alarm flag that a failed start check may have
                        // raised.
                        case SystemEnum.RunningState.Ready:
                            AlarmNotify.HMixerHostMotorStop = false;
                            AlarmNotify.HMixerFeedingDoorNoOpenEnough = false;
                            AlarmNotify.HMixerDischargeDoorNoOPenEnough = false;
                            AlarmNotify.HMixerControlMode = false;
                            AlarmNotify.HostCallLocal = false;
                            AlarmNotify.LMixerHostMotorStop = false;
                            AlarmNotify.LMixerDischargeDoorNoOPenEnough = false;

                            HighProcessState = SystemEnum.RunningState.IDLE;
                            break;

                        case SystemEnum.RunningState.RUNNING:
                            //开启曲线监控
                            try
                            {
                                // While running, a click only opens the high-mixer chart on the
                                // chart's own dispatcher. Errors there are logged without ending
                                // the click handling.
                                highMixerChart.Dispatcher.Invoke(new Action(() =>
                                    {
                                        highMixerChart.ChartRun();
                                        highMixerChart.Show();
                                    })
                                    );
                            }
                            catch (Exception ex)
                            {
                                Log.GetIns().WriteErrorLog(ex, Log.LogType.Operate);
                            }
                            break;

                        case SystemEnum.RunningState.Pause:
                            break;

                        case SystemEnum.RunningState.MANUAL:
                            break;

                        case SystemEnum.RunningState.Error:
                            break;
                    }

                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Operate);
            }
        }

        /// <summary>
        /// PLC状态改变自定义方法
        /// </summary>
        /// <param name="isConnection">是否连接</param>
        protected override void OnPLCStateChange(bool isConnection)
        {
            try
            {
                // The base connection handling always runs before the low-mixer button is updated.
                base.OnPLCStateChange(isConnection);
                if (isConnection)
                {
                    // On reconnect, assigning the stored state to itself reruns the setter. This
                    // restores the caption, colours and enabled flag that the disconnect replaced.
                    // The stored _LowProcessState is never changed by the disconnect branch.
                    if (this.LowProcessRunningState == SystemEnum.RunningState.Error)
                    {
                        LowProcessState = LowProcessState;
                    }
                }
                else
                {
                    // On disconnect the button is disabled and shows the error appearance, and
                    // LowProcessRunningState becomes Error. Low-mixer clicks then fall into the
                    // Error case, which does nothing, until the PLC reconnects.
                    if (LowProcessRunningState != SystemEnum.RunningState.Error)
                    {
                        if (btnLMProcess != null)
                        {
                            btnLMProcess.Dispatcher.Invoke(new Action(() =>
                            {
                                LowRunButtonAttribute.TitleName = Application.Current.FindResource("W0514").ToString();
                                LowRunButtonAttribute.Background = this.ErrorBackgroundColor;
                                LowRunButtonAttribute.Foreground = this.ErrorForegroundColor;
                                LowRunButtonAttribute.Enable = false;
                                LowProcessRunningState = SystemEnum.RunningState.Error;
                            }));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Operate);
            }
        }

        /// <summary>
        /// 低混机工艺状态复归
        /// </summary>
        public override void OnLowMixerReset()
        {
            try
            {
                // The reset is logged first, then the low-mixer alarm flags are cleared, the work
                // order and current step are disposed, the station is reset and the pause window
                // is closed.
                arrLog = new ArrayList();
                arrLog.Add("工艺手动复归开始");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Biz, LowProcessLogName);
                AlarmNotify.LMixerHostMotorStop = false;
                AlarmNotify.LMixerDischargeDoorNoOPenEnough = false;
                //清空当前工艺工单信息
                this.CurrentLowProcessWorkOrder.Dispose();
                //重置变量的值
                this.MixerRealTimeValueNotify.CurrentLowProcessConfig.Dispose();
                //低混机复归
                if (mixerLowStation != null)
                {
                    // The station reset is passed true. LowMixerProcessCancel passes false to the
                    // same call when it sends the cancel handshake.
                    this.mixerLowStation.PCControlReset(true);
                }

                //关闭暂停窗口
                mixerLowPasuse.Dispatcher.Invoke(new Action(() =>
                    {
                        // mixerLowPasuse has no null check. The constructor creates it before its
                        // first call to this method.
                        mixerLowPasuse.Close();
                    }));
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Operate);
            }
        }

        #region 关于高混在低混工艺执行相关状态处理
        /// <summary>
        /// 待机状态
        /// </summary>
        public override void PCLMixerIDEL()
        {
            // Acts only while LMixerParametersNotify.rEnable is set and the high mixer's
            // Measurement flag is on. Otherwise nothing changes.
            try
            {
                //停止状态时除高混正在化料
                if (LMixerParametersNotify.rEnable)
                {
                    // rEnable is cleared first, so a repeated call does not start again while this
                    // attempt is in progress. If an alarm blocks the start, rEnable stays false
                    // with Ready set and the state Ready, and PCLMixerReady can later restore
                    // rEnable.
                    if (HMixerParametersNotify.Measurement)
                    {
                        //启动条件不满足
                        LMixerParametersNotify.rEnable = false;
                        LMixerParametersNotify.Ready = true;
                        LowProcessState = SystemEnum.RunningState.Ready;
                        // Same alarm and interlock tests as IsLowProcessStart, written inline here
                        // so that a successful start can also set the PLC flags and call the
                        // discharge routine.
                        if (!AlarmNotify.LDischargeDoorAbnormal && !AlarmNotify.LMotorAbnormal && !AlarmNotify.LMixerCurrentTooHigh && !AlarmNotify.LMixerTemperatureTooHigh
                            && !AlarmNotify.ScaleCommunicationAbnormal && !AlarmNotify.HMixerCommunicationAbnormal)
                        {
                            //低混机主机未启动，低混机未卸料，低混机气缸未下，低混机非本机控制,总控非本控
                            if (this.MixerStateNotify.LHostMotorRun && this.MixerStateNotify.LDischargeDoorCloseEnough
                                && this.MixerStateNotify.HighMixerControlMode && this.MachineParametersNotify.Remote)
                            {
                                //可以启动
                                LMixerParametersNotify.rEnable = true;
                                LMixerParametersNotify.Measurement = true;
                                LowProcessState = SystemEnum.RunningState.RUNNING;
                                // Once the low mixer is RUNNING, HighMixerDischargeRun is called
                                // with false, as in the button start path.
                                HighMixerDischargeRun(false);
                            }
                            else
                            {
                                //启动条件不满足
                                AlarmNotify.LMixerHostMotorStop = !this.MixerStateNotify.LHostMotorRun;
                                // Only the motor and discharge-door alarms are raised. A failed
                                // control-mode or remote check blocks the start without setting
                                // any alarm flag.
                                AlarmNotify.LMixerDischargeDoorNoOPenEnough = !this.MixerStateNotify.LDischargeDoorCloseEnough;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Operate);
            }
        }

        /// <summary>
        /// 准备状态
        /// </summary>
        public override void PCLMixerReady()
        {
            try
            {
                //使能信号
                LMixerParametersNotify.rEnable = true;
                // Restores the enabled flag and clears Ready and Measurement. This returns the
                // PLC-side flags to the waiting condition that PCLMixerIDEL tests, and the button
                // shows IDLE.
                LMixerParametersNotify.Ready = false;
                LMixerParametersNotify.Measurement = false;
                AlarmNotify.LMixerHostMotorStop = false;
                AlarmNotify.LMixerDischargeDoorNoOPenEnough = false;
                LowProcessState = SystemEnum.RunningState.IDLE;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Operate);
            }
        }

        /// <summary>
        /// 运行状态
        /// </summary>
        public override void PCLMixerRuning()
        {
            try
            {
                //开启曲线监控
                lowMixerChart.Dispatcher.Invoke(new Action(() =>
                    {
                        // Only opens the low-mixer chart. The process steps are not touched here.
                        lowMixerChart.ChartRun();
                        lowMixerChart.Show();
                    })
                    );
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Operate);
            }
        }

        #endregion

        /// <summary>
        /// 低混机工艺启动按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnLMProcess_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("点击低混机启动按钮");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Biz, LowProcessLogName);
                // The switch reads LowProcessRunningState, which the LowProcessState setter
                // writes. While the template button is missing that value does not follow the
                // state.
                switch (LowProcessRunningState)
                {
                    case SystemEnum.RunningState.IDLE:
                        // The low mixer may start from the button only when the machine is RUNNING
                        // and the high-mixer process is RUNNING.
                        if (this.MState == SystemEnum.RunningState.RUNNING
                            && HighProcessState == SystemEnum.RunningState.RUNNING) //只有高混在运行时启动低混
                        {
                            // Ready is set before the checks, so a blocked start leaves the button
                            // in Ready. The next click cancels it back to IDLE.
                            LowProcessState = SystemEnum.RunningState.Ready;
                            if (!AlarmNotify.LDischargeDoorAbnormal && !AlarmNotify.LMotorAbnormal && !AlarmNotify.LMixerCurrentTooHigh && !AlarmNotify.LMixerTemperatureTooHigh
                                      && !AlarmNotify.ScaleCommunicationAbnormal && !AlarmNotify.HMixerCommunicationAbnormal)
                            {
                                //低混机主机未启动，低混机未卸料，低混机气缸未下，低混机非本机控制,总控非本控
                                if (this.MixerStateNotify.LHostMotorRun && this.MixerStateNotify.LDischargeDoorCloseEnough
                                    && this.MixerStateNotify.HighMixerControlMode && this.MachineParametersNotify.Remote)
                                {
                                    LowProcessState = SystemEnum.RunningState.RUNNING;

                                    // This path sets only the state and calls the discharge
                                    // routine. Unlike PCLMixerIDEL it does not change rEnable or
                                    // Measurement.
                                    HighMixerDischargeRun(false);
                                }
                                else
                                {
                                    //启动条件不满足
                                    AlarmNotify.LMixerHostMotorStop = !this.MixerStateNotify.LHostMotorRun;
                                    AlarmNotify.LMixerDischargeDoorNoOPenEnough = !this.MixerStateNotify.LDischargeDoorCloseEnough;
                                }
                            }
                        }
                        break;

                    case SystemEnum.RunningState.Ready:
                        // Cancelling a pending start clears the two low-mixer alarms a failed
                        // check may have set.
                        AlarmNotify.LMixerHostMotorStop = false;
                        AlarmNotify.LMixerDischargeDoorNoOPenEnough = false;

                        LowProcessState = SystemEnum.RunningState.IDLE;
                        break;

                    case SystemEnum.RunningState.RUNNING:
                        //开启曲线监控
                        try
                        {
                            // In RUNNING the click only opens the low-mixer chart. Pause, MANUAL
                            // and Error clicks have no effect.
                            lowMixerChart.Dispatcher.Invoke(new Action(() =>
                                {
                                    lowMixerChart.ChartRun();
                                    lowMixerChart.Show();
                                })
                                );
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.Operate);
                        }
                        break;

                    case SystemEnum.RunningState.Pause:
                        break;

                    case SystemEnum.RunningState.MANUAL:
                        break;

                    case SystemEnum.RunningState.Error:
                        break;
                }

            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Operate);
            }
        }

        /// <summary>
        /// 低混机是否符合运行条件
        /// </summary>
        /// <returns>满足则返回TRUE,反之返回FALSE</returns>
        protected bool IsLowProcessStart()
        {
            // Returns true only when no low-mixer, scale or high-mixer-communication alarm is set,
            // the host motor runs, the discharge door is closed, control mode is on and the
            // machine is in remote. An exception returns false.
            bool result = false;
            try
            {
                if (!AlarmNotify.LDischargeDoorAbnormal && !AlarmNotify.LMotorAbnormal && !AlarmNotify.LMixerCurrentTooHigh && !AlarmNotify.LMixerTemperatureTooHigh
                                      && !AlarmNotify.ScaleCommunicationAbnormal && !AlarmNotify.HMixerCommunicationAbnormal)
                {
                    //低混机主机未启动，低混机未卸料，低混机气缸未下，低混机非本机控制,总控非本控
                    if (this.MixerStateNotify.LHostMotorRun && this.MixerStateNotify.LDischargeDoorCloseEnough
                        && this.MixerStateNotify.HighMixerControlMode && this.MachineParametersNotify.Remote)
                    {
                        result = true;
                    }
                    else
                    {
                        // Raises the motor and door alarms from the current signals when the
                        // interlocks fail. A blocking alarm, or a failed control-mode or remote
                        // check alone, returns false without raising them.
                        AlarmNotify.LMixerHostMotorStop = !this.MixerStateNotify.LHostMotorRun;
                        AlarmNotify.LMixerDischargeDoorNoOPenEnough = !this.MixerStateNotify.LDischargeDoorCloseEnough;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Operate);
            }
            return result;
        }

        #region 当前低混机工艺明细更新(时间初始模式)
        /// <summary>
        /// 当前低混机工艺明细更新
        /// </summary>
        protected override void OnUpdateCurrentLowProcessDetail()
        {
            try
            {
                // Looks up the work order whose LineNo matches the current process work order. If
                // none matches, the low-mixer header and step list keep their previous contents.
                WorkOrderModel workOrder = listWorkOrders.Where(ln => ln.LineNo == CurrentProcessWorkOrder.LineNo).FirstOrDefault();
                if (workOrder != null)
                {
                    CurrentLowProcessWorkOrder.WorkOrderNo = CurrentProcessWorkOrder.WorkOrderNo;
                    CurrentLowProcessWorkOrder.FormulaNo = CurrentProcessWorkOrder.FormulaNo;
                    CurrentLowProcessWorkOrder.FormulaName = CurrentProcessWorkOrder.FormulaName;
                    CurrentLowProcessWorkOrder.CurrentBatch = CurrentProcessWorkOrder.CurrentBatch;
                    //更新工艺集合列表
                    CurrentLowProcessWorkOrder.listProcessConfigModels.Clear();
                    ProcessConfigModel tempProcessConfigModel;
                    foreach (ProcessConfigModel processConfig in workOrder.listProcessConfigModels)
                    {
                        // Only steps flagged for the low mixer are kept, in the order they appear
                        // in the work order.
                        if (!processConfig.IsLowMixer) continue;
                        // Each step is copied into a new model, so marking low-mixer steps Running
                        // or Complete does not change the work order's own step objects.
                        tempProcessConfigModel = new ProcessConfigModel();
                        tempProcessConfigModel.WorkOrderNo = processConfig.WorkOrderNo;
                        tempProcessConfigModel.SN = processConfig.SN;
                        tempProcessConfigModel.StepNo = processConfig.StepNo;
                        tempProcessConfigModel.ConfigCode = processConfig.ConfigCode;
                        tempProcessConfigModel.Type = processConfig.Type;
                        tempProcessConfigModel.ProcessType = processConfig.ProcessType;
                        tempProcessConfigModel.MixingTime = processConfig.MixingTime;
                        tempProcessConfigModel.Temperature = processConfig.Temperature;
                        tempProcessConfigModel.HighLowSpeed = processConfig.HighLowSpeed;
                        tempProcessConfigModel.Condition = processConfig.Condition;
                        tempProcessConfigModel.WordCode = processConfig.WordCode;
                        tempProcessConfigModel.ProcessMassage = processConfig.ProcessMassage;
                        // Every copied step starts as continue and Default, so the next step is
                        // chosen from all of them.
                        tempProcessConfigModel.ProcessExecute = SystemEnum.ProcessExecute.ProcessContinue;
                        tempProcessConfigModel.ProcessStepState = SystemEnum.ProcessStepStateEnum.Default;
                        CurrentLowProcessWorkOrder.listProcessConfigModels.Add(tempProcessConfigModel);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Operate);
            }
        }
        #endregion

        #region 当前低混机工艺运行标识更新
        /// <summary>
        /// 当前低混机工艺运行标识更新
        /// </summary>
        protected override void OnUpdateCurrentLowProcessState()
        {
            try
            {
                // Resets every low-mixer step to continue and Default without rebuilding the list.
                // Selection then starts again from the lowest SN.
                foreach (ProcessConfigModel processConfigModel in CurrentLowProcessWorkOrder.listProcessConfigModels)
                {
                    //工艺执行状态默认为继续
                    processConfigModel.ProcessExecute = SystemEnum.ProcessExecute.ProcessContinue;
                    //工艺运行状态默认为未运行
                    processConfigModel.ProcessStepState = SystemEnum.ProcessStepStateEnum.Default;
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Operate);
            }
        }
        #endregion

        #region 更新当前低混机工艺并展现
        /// <summary>
        /// 更新CurrentProcess并展现到界面上
        /// </summary>
        private bool UpdateCurrentLowProcessStep()
        {
            bool result = false;
            try
            {
                if (CurrentLowProcessWorkOrder.listProcessConfigModels != null && CurrentLowProcessWorkOrder.listProcessConfigModels.Count > 0)
                {
                    // Picks the Default step with the lowest SN, whatever its list position. For
                    // example, with SNs 1, 2 and 3 where step 1 is Complete, SN 2 is chosen and
                    // marked Running.
                    ProcessConfigModel processConfigModel = CurrentLowProcessWorkOrder.listProcessConfigModels.OrderBy(sn => sn.SN).Where(ps => ps.ProcessStepState == SystemEnum.ProcessStepStateEnum.Default).FirstOrDefault();
                    if (processConfigModel != null)
                    {
                        //修改当前工艺的状态为正在运行
                        processConfigModel.ProcessStepState = SystemEnum.ProcessStepStateEnum.Running;
                        //更新工控机端当前要执行的工艺CurrentProcess
                        MixerRealTimeValueNotify.CurrentLowProcessConfig.WorkOrderNo = processConfigModel.WorkOrderNo;
                        MixerRealTimeValueNotify.CurrentLowProcessConfig.SN = processConfigModel.SN;
                        MixerRealTimeValueNotify.CurrentLowProcessConfig.StepNo = processConfigModel.StepNo;
                        MixerRealTimeValueNotify.CurrentLowProcessConfig.ConfigCode = processConfigModel.ConfigCode;
                        MixerRealTimeValueNotify.CurrentLowProcessConfig.Type = processConfigModel.Type;
                        MixerRealTimeValueNotify.CurrentLowProcessConfig.ProcessType = processConfigModel.ProcessType;
                        MixerRealTimeValueNotify.CurrentLowProcessConfig.MixingTime = processConfigModel.MixingTime;
                        MixerRealTimeValueNotify.CurrentLowProcessConfig.Temperature = processConfigModel.Temperature;
                        MixerRealTimeValueNotify.CurrentLowProcessConfig.HighLowSpeed = processConfigModel.HighLowSpeed;
                        MixerRealTimeValueNotify.CurrentLowProcessConfig.Condition = processConfigModel.Condition;
                        MixerRealTimeValueNotify.CurrentLowProcessConfig.ProcessMassage = processConfigModel.ProcessMassage;
                        MixerRealTimeValueNotify.CurrentLowProcessConfig.ProcessExecute = processConfigModel.ProcessExecute;
                        MixerRealTimeValueNotify.CurrentLowProcessConfig.ProcessStepState = processConfigModel.ProcessStepState;
                        result = true;
                    }
                    else
                    {
                        // Returns false when every step has already left Default, and also when
                        // the list is null or empty. Callers then write nothing.
                        result = false;
                    }
                }
                else
                {
                    result = false;
                }
                // The displayed message is refreshed whether or not a step was found.
                ShowLowProcess();
            }
            catch (Exception ex)
            {
                result = false;
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Operate);
            }
            return result;
        }
        #endregion

        #region 界面展现以下信息
        /// <summary>
        /// 显示下一步状态
        /// </summary>
        protected override void ShowLowProcess()
        {
            try
            {
                // The message is cleared first, so it stays empty when no step is pending or a
                // discharge is still waiting for batches.
                CurrentLowProcessWorkOrder.LowMixerProcess = string.Empty;

                // Takes the first Default or Running step in list order. This is the Running step
                // if one exists ahead of the pending ones.
                ProcessConfigModel processConfigModel = CurrentLowProcessWorkOrder.listProcessConfigModels.Where(ps => ps.ProcessStepState == SystemEnum.ProcessStepStateEnum.Default || ps.ProcessStepState == SystemEnum.ProcessStepStateEnum.Running).FirstOrDefault();
                if (processConfigModel != null)
                {
                    //如果是自动工单排料工艺，等最后一批完成时显示
                    if (MixerRealTimeValueNotify.CurrentLowProcessConfig.ProcessType == SystemEnum.ProcessTypeEnum.LowDischarge)
                    {
                        if (CurrentLowProcessWorkOrder.LowBatchList.Count() == SystemSetting.LowMixerBatch)
                        {
                            CurrentLowProcessWorkOrder.LowMixerProcess = processConfigModel.ProcessMassage;
                        }
                    }
                    else
                    {
                        CurrentLowProcessWorkOrder.LowMixerProcess = processConfigModel.ProcessMassage;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Operate);
            }
        }
        #endregion

        #region 更新PLC当前工艺完成状态
        /// <summary>
        /// MixerStation1排料完成更新当前工艺完成状态
        /// </summary>
        protected override void OnLowMixerProcessUpdateProcessStateAndNextProcess()
        {
            try
            {
                // The Running step is marked Complete first, so the end check and the next-step
                // choice below both see it as done.
                UpdateCurrentLowProcessComplete();

                //如果是最后一步工艺，不再继续执行当前低混机
                if (CurrentLowProcessIsEnd())
                {
                    arrLog = new ArrayList();
                    arrLog.Add("当前工艺是最后工艺，工艺结束初始化执行开始");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Biz, LowProcessLogName);
                    if (mixerLowStation != null)
                    {
                        this.mixerLowStation.ProcessInitialize(true);
                    }
                }
                else
                {
                    // A false result, meaning no Default step remains, ends the handling here
                    // without a write.
                    if (UpdateCurrentLowProcessStep())
                    {
                        //判断当前工艺是否为排料工艺
                        arrLog = new ArrayList();
                        arrLog.Add("更新当前要执行的工艺CurrentProcess");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Biz, LowProcessLogName);
                        // A discharge step is written to the PLC here only once LowBatchList
                        // holds SystemSetting.LowMixerBatch entries. Any other next step is
                        // written at once.
                        if (MixerRealTimeValueNotify.CurrentLowProcessConfig.ProcessType != SystemEnum.ProcessTypeEnum.LowDischarge
                            || CurrentLowProcessWorkOrder.LowBatchList.Count() == SystemSetting.LowMixerBatch)
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("当前工艺是排料工艺，批次全部完成，低混排料");
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Biz, LowProcessLogName);
                            if (mixerLowStation != null)
                            {
                                // The chosen step already sits in CurrentLowProcessConfig.
                                // ProcessWrite hands it to the station.
                                this.mixerLowStation.ProcessWrite();
                            }
                        }
                        else
                        {
                            // The discharge step is Running in the list but not written. Only the
                            // log records that it is waiting for the remaining batches.
                            arrLog = new ArrayList();
                            arrLog.Add("当前工艺是排料工艺，批次未完成，低混不排料");
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Biz, LowProcessLogName);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Operate);
            }
        }

        #region 私有方法
        /// <summary>
        /// 更新当前低混机当前工艺完成标识
        /// </summary>
        /// <returns>更新成功返回TRUE,反之返回FALSE</returns>
        private bool UpdateCurrentLowProcessComplete()
        {
            bool result = false;
            try
            {
                if (CurrentLowProcessWorkOrder.listProcessConfigModels != null && CurrentLowProcessWorkOrder.listProcessConfigModels.Count > 0)
                {
                    // Marks the first Running step Complete. Returns true whenever the list has
                    // entries, even when no step was Running.
                    ProcessConfigModel processConfigModel = CurrentLowProcessWorkOrder.listProcessConfigModels.Where(ps => ps.ProcessStepState == SystemEnum.ProcessStepStateEnum.Running).FirstOrDefault();
                    if (processConfigModel != null)
                        processConfigModel.ProcessStepState = SystemEnum.ProcessStepStateEnum.Complete;

                    result = true;
                }
                else
                {
                    result = false;
                }
            }
            catch (Exception ex)
            {
                result = false;
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Operate);
            }
            return result;
        }
        /// <summary>
        /// 判断当前低混机工艺执行是否结束
        /// </summary>
        /// <returns>当前低混机工艺执行结束返回TRUE,反之返回FALSE</returns>
        private bool CurrentLowProcessIsEnd()
        {
            bool result = false;
            try
            {
                // Returns true only for a non-empty list in which no step has a state other than
                // Complete. A null or empty list counts as not ended.
                if (CurrentLowProcessWorkOrder.listProcessConfigModels != null && CurrentLowProcessWorkOrder.listProcessConfigModels.Count > 0)
                {
                    if (CurrentLowProcessWorkOrder.listProcessConfigModels.Where(ps => ps.ProcessStepState != SystemEnum.ProcessStepStateEnum.Complete) != null)
                    {
                        if (CurrentLowProcessWorkOrder.listProcessConfigModels.Count(ps => ps.ProcessStepState != SystemEnum.ProcessStepStateEnum.Complete) == 0)
                            result = true;
                        else
                            result = false;
                    }
                    else
                    {
                        result = false;
                    }
                }
                else
                {
                    result = false;
                }
            }
            catch (Exception ex)
            {
                result = false;
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Operate);
            }
            return result;
        }
        #endregion
        #endregion

        #region 工序工艺重传PC取消讯号
        /// <summary>
        /// 工序工艺重传PC取消讯号
        /// </summary>
        protected override void LowMixerProcessCancel()
        {
            try
            {
                // Cancelling is allowed only while HighMixerControlMode is on. Otherwise only a
                // log entry is written.
                if (MixerStateNotify.HighMixerControlMode)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("高混新批次排料，工艺复归PC交握讯号执行开始");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Biz, LowProcessLogName);
                    if (mixerLowStation != null)
                    {
                        // The current step is marked cancel before the station reset, so the reset
                        // runs with the cancel flag already in place.
                        this.MixerRealTimeValueNotify.CurrentLowProcessConfig.ProcessExecute = SystemEnum.ProcessExecute.ProcessCancel;
                        this.mixerLowStation.PCControlReset(false);
                    }
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("本控端，工艺复归PC交握讯号无法执行");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Biz, LowProcessLogName);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Operate);
            }
        }
        #endregion

        #region 低混运行开始
        /// <summary>
        /// 低混工艺重新开始
        /// </summary>
        /// <param name="isNewStart">true:整个工单开始,false:单批次开始</param>
        protected override void LowMixerProcessStart(bool isNewStart)
        {
            try
            {
                // isNewStart only chooses the log text here. The step list is neither rebuilt nor
                // reset in either case.
                if (isNewStart)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("低混工艺重新开始，更新工艺明细");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Biz, LowProcessLogName);
                }
                else
                {
                    arrLog = new ArrayList();
                    arrLog.Add("低混工艺新批次开始，不更新工艺明细");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Biz, LowProcessLogName);
                }
                // A batch number of zero or less is not recorded, but the run still starts below.
                if (CurrentLowProcessWorkOrder.CurrentBatch > 0)
                {
                    // The batch is appended without a duplicate check. Calling this twice for the
                    // same batch records it twice and advances the count that ShowLowProcess and
                    // the discharge write compare with LowMixerBatch.
                    CurrentLowProcessWorkOrder.LowBatchList.Add(CurrentLowProcessWorkOrder.CurrentBatch);
                    // The first five entries are mirrored into LowBatch1 to LowBatch5, for example
                    // [3, 4] sets LowBatch1 = 3 and LowBatch2 = 4. Entries beyond the fifth are
                    // kept in the list but not mirrored.
                    for (int i = 0; i < CurrentLowProcessWorkOrder.LowBatchList.Count(); i++)
                    {
                        switch (i)
                        {
                            case 0:
                                CurrentLowProcessWorkOrder.LowBatch1 = CurrentLowProcessWorkOrder.LowBatchList[0];
                                break;
                            case 1:
                                CurrentLowProcessWorkOrder.LowBatch2 = CurrentLowProcessWorkOrder.LowBatchList[1];
                                break;
                            case 2:
                                CurrentLowProcessWorkOrder.LowBatch3 = CurrentLowProcessWorkOrder.LowBatchList[2];
                                break;
                            case 3:
                                CurrentLowProcessWorkOrder.LowBatch4 = CurrentLowProcessWorkOrder.LowBatchList[3];
                                break;
                            case 4:
                                CurrentLowProcessWorkOrder.LowBatch5 = CurrentLowProcessWorkOrder.LowBatchList[4];
                                break;
                        }
                    }
                }
                LowProcessRunStart();
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Operate);
            }
        }

        /// <summary>
        /// 低混工艺运行开始
        /// </summary>
        private void LowProcessRunStart()
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("低混工艺运行开始");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Biz, LowProcessLogName);
                // The next Default step is written only when one was found. When every step has
                // already been used, only the log entry is made.
                if (this.UpdateCurrentLowProcessStep())
                {
                    if (mixerLowStation != null)
                    {
                        this.mixerLowStation.ProcessWrite();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Operate);
            }
        }
        #endregion
        #endregion
    }
}
