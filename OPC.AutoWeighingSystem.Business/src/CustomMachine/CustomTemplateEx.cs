/*
 * Implements a WPF control whose template supplies one start button; the button shows the weighing
 * machine's current running state and forwards clicks to btnStart_Click. The static constructor
 * makes WPF look up a style keyed by this type. OnApplyTemplate finds the button and binds its
 * text, colors, enabled flag and font size to the RunButtonAttribute object. OnRenderSizeChanged
 * and the MState setter change only that object, and the bindings carry the changes to the button.
 * The scale, OPC group, handshake, timer and settings fields are declared here, and several are
 * created at construction through HelperFactory.
 */
#region  using命名空间
using System;
using System.Windows;
using System.Collections;
using System.Threading;
using System.Windows.Data;
using System.Windows.Controls;
using System.Media;
using System.Windows.Media.Animation;

//日志命名空间
using Common;

//自定义类控件工厂命名空间
using OPC.AutoWeighingSystem.Business.PropertyUI;

//公共类工厂命名空间

//公共帮助类命名空间
using static OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemEnum;
using OPC.AutoWeighingSystem.Business.Common.SystemManage.SystemClass;
using OPC.AutoWeighingSystem.Business.Common.SystemManage;

//权限管理控件命名空间

//自定义称重控件工厂命名空间
using OPC.AutoWeighingSystem.Business.CustomScale;
using OPC.AutoWeighingSystem.Business.CustomModel;

///料批ID自动发生器

//opc数据交互命名空间
using DeviceServiceEx;
using DeviceServiceEx.Device;
using DeviceServiceEx.Handshake;
using System.Timers;

///条码扫描命名空间
using OPC.AutoWeighingSystem.Business.ScanBarcodeProofing;
//投料复判称量工厂命名空间

//系统设置类命名空间
using OPC.AutoWeighingSystem.Business.SystemConfig;


#endregion

namespace OPC.AutoWeighingSystem.Business.CustomMachine
{
    [TemplatePart(Name = PART_Start, Type = typeof(Button))]
    public partial class CustomTemplateEx : Control
    {
        #region 定义模板控件命名

        /// <summary>
        /// This name must match the TemplatePart attribute on the class and the x:Name of the
        /// button in the control template, because GetTemplateChild looks the part up by this exact
        /// string.
        /// </summary>
        private const string PART_Start = "PART_ButtonStart";

        /// <summary>
        /// 定义模板对应的控件对象
        /// </summary>
        private Button btnStart;

        #endregion
        #region 实例化对象

        /// <summary> 主机电子称对象 </summary>
        private ScaleGroupParamModel HostScaleParam = new ScaleGroupParamModel();
        /// <summary> 主机电子称对象 </summary>
        protected AutomaticScalesEx HostScale = new AutomaticScalesEx();
        /// <summary> 附加称量组对象 </summary>
        private ScaleGroupParamModel DeputyScaleParam = new ScaleGroupParamModel();
        /// <summary> 附加称量组对象 </summary>
        protected AutomaticScalesEx DeputyScale = new AutomaticScalesEx();
        /// <summary> 液体称组对象 </summary>
        private ScaleGroupParamModel LiquidScaleParam = new ScaleGroupParamModel();
        /// <summary> 液体称组对象 </summary>
        protected AutomaticScalesEx LiquidScale = new AutomaticScalesEx();


        /// <summary> PLC读写接口 </summary>
        protected IOPCServer IOPCServer = HelperFactory.OPCServerManage();
        /// <summary> 通道 </summary>
        protected Channel<Group<Item>> IDeviceChannel;

        /// <summary> 监视生产过程（监视信号灯）</summary>
        private IMonitorDevice IMonitorDeviceRunning = HelperFactory.CommonHandshake();
        /// <summary> 监视生产过程 </summary>
        private IOPCGroup IOPCGroupLightsSignal;
        /// <summary> 被叫方料筒准备ON </summary>
        private LightsSignalEx LSACalledMaterialON;
        /// <summary> 测量完成请求ON </summary>
        private LightsSignalEx LSAMeasurementlON;
        /// <summary> 应答称重完成请求ON </summary>
        private LightsSignalEx LSADischargeReadyON;
        /// <summary> 已放料完成ON </summary>
        private LightsSignalEx LSADischargeON;
        /// <summary> 得到被叫方测量完成请求OFF </summary>
        private LightsSignalEx LSACalledMaterialOFF;
        /// <summary> 应答被叫方请求OFF </summary>
        private LightsSignalEx LSAMeasurementlOFF;
        /// <summary> 放料完成请求OFF </summary>
        private LightsSignalEx LSADischargeReadyOFF;
        /// <summary> 放料完成确认OFF </summary>
        private LightsSignalEx LSADischargeOFF;

        /// <summary> 被叫方料筒准备ON </summary>
        private LightsSignalEx LSBCalledMaterialON;
        /// <summary> 测量完成请求ON </summary>
        private LightsSignalEx LSBMeasurementlON;
        /// <summary> 应答称重完成请求ON </summary>
        private LightsSignalEx LSBDischargeReadyON;
        /// <summary> 已放料完成ON </summary>
        private LightsSignalEx LSBDischargeON;
        /// <summary> 得到被叫方测量完成请求OFF </summary>
        private LightsSignalEx LSBCalledMaterialOFF;
        /// <summary> 应答被叫方请求OFF </summary>
        private LightsSignalEx LSBMeasurementlOFF;
        /// <summary> 放料完成请求OFF </summary>
        private LightsSignalEx LSBDischargeReadyOFF;
        /// <summary> 放料完成确认OFF </summary>
        private LightsSignalEx LSBDischargeOFF;

        /// <summary> 料筒请求A </summary>
        public IPLCRepuestHandshake IPLCRepuestHandshakeACall = HelperFactory.PLCControlHandshake();
        /// <summary> 料筒请求B </summary>
        public IPLCRepuestHandshake IPLCRepuestHandshakeBCall = HelperFactory.PLCControlHandshake();

        /// <summary>PLC响应INT报警代码</summary>
        private IOPCGroup IOPCGroupAlarm;

        /// <summary> OPCPLC控制点 </summary>
        private IOPCGroup IOPCGroupPLCControlPoint;

        /// <summary>测量标志 </summary>
        private IOPCGroup IOPCGroupMeasuringFlag;

        /// <summary> 放料完成确认信号A </summary>
        private IPCRequestHandshake IPCRequestHandshakeADischargeComplete = HelperFactory.NewPcRequestHandshake();
        /// <summary> 放料完成确认信号B </summary>
        private IPCRequestHandshake IPCRequestHandshakeBDischargeComplete = HelperFactory.NewPcRequestHandshake();


        /// <summary> 系统复位信号 </summary>
        private IPCRequestHandshake IPCRequestHandshakeSystemReset = HelperFactory.NewPcRequestHandshake();
        /// <summary> PC控制复位 </summary>
        private Dountdown DountdownPCControlReset = HelperFactory.PLCControlHandshake().Dountdown;
        /// <summary> PC控制复位 </summary>
        private IOPCGroup IOPCGroupPCControlReset;



        /// <summary> PC急停停止信号 </summary>
        private IPCRequestHandshake IPCRequestHandshakeMeteringStop = HelperFactory.NewPcRequestHandshake();
        /// <summary> 暂停 </summary>
        private IOPCGroup IOPCGroupPause;
        /// <summary> PC就绪 </summary>
        private IOPCGroup IOPCGroupPCReady;


        /// <summary> PLC连接状态 </summary>
        private IOPCGroup IOPCGroupPLCConnectionState;
        /// <summary> 系统状态 </summary>
        private IOPCGroup IOPCGroupSystemState;

        /// <summary> 通讯超时 </summary>
        private Dountdown DountdownSystemState = HelperFactory.PLCControlHandshake().Dountdown;
        /// <summary> OPC数据 </summary>
        private Group<Item> OPCSystemGroup = new Group<Item>("OPCSystemGroup");
        
        /// <summary> 监视通讯 </summary>
        private IMonitorDevice IMonitorDeviceSystemState = HelperFactory.WarehouseBinAndMonitorDevice();

        #region 13.08.12新增 合料方式会复位开/关
        /// <summary> 合料方式会复位开/关 </summary>
        private IOPCGroup IOPCGroupAuto_Manual;
        #endregion

        #region 13.08.22新增 复判称量重量诊断
        /// <summary> 复判称量重量诊断 </summary>
        private IOPCGroup IOPCGroupScaleValue;
        #endregion

        #region 13.09.07新增 PC已读取状态
        /// <summary>PC已读取状态 </summary>
        public IPLCRepuestHandshake IPLCRepuestHandshakeAutoCheck = HelperFactory.PLCControlHandshake();
        #endregion

        #region 13.09.07新增 OPC
        /// <summary> 料仓信号 </summary>
        private IOPCGroup ISubGroupBSMaterialBuckets;
        /// <summary> 条码扫描信号 </summary>
        private IOPCGroup IOPCGroupBarcodeCodeScanning;
        #endregion

        #region 13.09.07新增 手工条码配料 
        /// <summary> 扫描完成定时器 </summary>
        private System.Timers.Timer ScanBarcodeOKTimer = new System.Timers.Timer();
        /// <summary> 料仓编号定时器 </summary>
        private System.Timers.Timer BucketNOTimer = new System.Timers.Timer();
        #endregion

        #region 13.09.07新增 零点标定/累积最大定剂量/溯源性检定 
        /// <summary> 自动标定 </summary>
        private AutoCalibration AutoCalibration;
        #endregion
        #region 参数设置窗体
        /// <summary> 参数设置窗体 /// </summary>
        private frm_SystemConfig2 systemConfig2 = new frm_SystemConfig2();
        #endregion
        #region 系统状态
        /// <summary> 系统状态缓存 </summary>
        protected ArrayList arrLog = new ArrayList(3000);
        #endregion
        /// <summary> 系统设置 </summary>
        protected SystemSetting SystemSetting = new SystemSetting();

        /// <summary> 生产线号 0：单线 2：双线 </summary>
        protected string[] strLineNo;

        /// <summary> 条码扫描 </summary>
        protected BarcodeScanning BarcodeScanning;
        #endregion

        #region 类加载初始化构造函数
        /// <summary>
        /// Runs once for the type, before the first instance is built. Overriding the
        /// DefaultStyleKey metadata makes WPF use the style, and so the template containing
        /// PART_ButtonStart, that is keyed by CustomTemplateEx instead of the one for the base
        /// Control.
        /// </summary>
        static CustomTemplateEx()
        {
            //创建特定于类型的定制类型。
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CustomTemplateEx), new FrameworkPropertyMetadata(typeof(CustomTemplateEx)));
        }
        #endregion

        #region 绑定模板事件

        /// <summary>
        /// 应用模板
        /// </summary>
        public override void OnApplyTemplate()
        {
            //调用基类应用模板
            base.OnApplyTemplate();

            // If the template has no part with this name, or the part is not a Button, the "as"
            // cast yields null. The button then gets no Click handler and no bindings, and no
            // error is raised or logged.
            try
            {
                //创建模板
                btnStart = this.GetTemplateChild(PART_Start) as Button;

                ///启用模板相关模板
                if (btnStart != null)
                {
                    //绑定Click事件
                    btnStart.Click += new RoutedEventHandler(btnStart_Click);

                    //绑定控件属性
                    BindingOperations.SetBinding(btnStart, ContentControl.ContentProperty,
                        new Binding("TitleName") { Source = RunButtonAttribute });
                    // Each binding names a property of RunButtonAttribute as a path string, so
                    // renaming that property breaks the binding without a compile error. Later
                    // changes reach the button only if RunButtonAttribute raises property change
                    // notifications.
                    BindingOperations.SetBinding(btnStart, BackgroundProperty,
                        new Binding("Background") { Source = RunButtonAttribute });
                    // The foreground is bound the same way, so the state colors chosen in MState
                    // set the button's text color.
                    BindingOperations.SetBinding(btnStart, ForegroundProperty,
                        new Binding("Foreground") { Source = RunButtonAttribute });
                    // Binding IsEnabled to Enable lets the state logic turn the button on or off
                    // without touching the button directly.
                    BindingOperations.SetBinding(btnStart, IsEnabledProperty,
                        new Binding("Enable") { Source = RunButtonAttribute });
                    // The font size comes from RunButtonAttribute.FontSize, which
                    // OnRenderSizeChanged recalculates whenever the control is resized.
                    BindingOperations.SetBinding(btnStart, FontSizeProperty,
                        new Binding("FontSize") { Source = RunButtonAttribute });
                }

            }
            catch (Exception ex)
            {
                // The exception is logged under CustomControlsEx and swallowed. The control still
                // loads, but the button may be only partly wired.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.CustomControlsEx);
            }
        }
        #endregion

        #region 重画客户称量

        /// <summary>
        /// 重画客户称量界面
        /// </summary>
        /// <param name="sizeInfo">新旧Size</param>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            //调用基类重画
            base.OnRenderSizeChanged(sizeInfo);

            // Any exception from the resize logic is caught below, so a failed font update never
            // interrupts WPF layout.
            try
            {
                //获取调整控件的长度值
                double actualWidth = sizeInfo.NewSize.Width;
                // Only the height drives the font size, but both dimensions are read so that a
                // zero-sized layout pass can be skipped.
                double actualHeight = sizeInfo.NewSize.Height;

                //调整大小不能为0
                if (actualWidth <= 0 || actualHeight <= 0) return;

                // The font scales with the control's height. For example, a height of 50 gives a
                // FontSize of 20, and a height of 40 gives 16. A width or height of 0 returns
                // earlier and keeps the previous size.
                RunButtonAttribute.FontSize = actualHeight / 2.5;
            }
            catch (Exception ex)
            {
                // The error is logged and not rethrown, so rendering continues with the old font
                // size.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.CustomControlsEx);
            }
        }
        /// <summary>
        /// 修改当前运行状态
        /// </summary>
        public RunningState MState
        {
            // Returns the backing field. The setter assigns that field before it does any UI work,
            // so the getter reports the new state even if the UI update fails.
            get { return this._MState; }
            // The assignment sits outside the try block. A missing resource key or other error
            // therefore leaves _MState changed while the button keeps showing the old state.
            set
            {
                //修改参数
                _MState = value;

                // FindResource throws when a resource key does not exist. Because it is the first
                // call in each case, a missing key means no button property changes for that
                // state.
                try
                {
                    // There is no default branch. For a value not listed here, only _MState
                    // changes; the button and runningState keep their previous values.
                    switch (value)
                    {
                        // In the idle state the button shows the W0510 text in the idle colors.
                        // Each case also copies the value into runningState, so that field follows
                        // every state listed here.
                        case RunningState.IDLE: //待机
                            //“等待配方”
                            RunButtonAttribute.TitleName = Application.Current.FindResource("W0510").ToString();
                            RunButtonAttribute.Background = IDLEBackgroundColor; //闲置背景色
                            RunButtonAttribute.Foreground = IDLEForegroundColor; //闲置前景色
                            RunButtonAttribute.Enable = true; //有效
                            runningState = RunningState.IDLE; //系统状态
                            break;

                        // A recipe has been issued. The W0511 text and ready colors are shown, and
                        // the button stays enabled so the operator can act on it.
                        case RunningState.Ready: //配方下达
                            //“配方下达”
                            RunButtonAttribute.TitleName = Application.Current.FindResource("W0511").ToString();
                            RunButtonAttribute.Background = READYBackgroundColor; //等待背景色
                            RunButtonAttribute.Foreground = READYForegroundColor; //等待前景色
                            RunButtonAttribute.Enable = true; //有效
                            runningState = RunningState.Ready; //系统状态
                            break;

                        // While running, the button keeps Enable true, so clicks still reach
                        // btnStart_Click in this state.
                        case RunningState.RUNNING: //运行
                            //“运行状态”
                            RunButtonAttribute.TitleName = Application.Current.FindResource("W0512").ToString();
                            RunButtonAttribute.Background = RUNNINGBackgroundColor; //运行背景色
                            RunButtonAttribute.Foreground = RUNNINGForegroundColor; //运行前景色
                            RunButtonAttribute.Enable = true; //有效
                            runningState = RunningState.RUNNING; //系统状态
                            break;

                        // The paused state uses the W0513 resource text and the pause colors. Like
                        // every other case, it leaves the button enabled.
                        case RunningState.Pause: //暂停
                            //“暂停状态”
                            RunButtonAttribute.TitleName = Application.Current.FindResource("W0513").ToString();
                            RunButtonAttribute.Background = PAUSEBackgroundColor; //暂停背景色
                            RunButtonAttribute.Foreground = PAUSEForegroundColor; //暂停前景色
                            RunButtonAttribute.Enable = true; //有效
                            runningState = RunningState.Pause; //系统状态
                            break;


                        // The manual weighing state uses the W0515 resource text and the manual
                        // colors. As in the other four cases, the same four properties are set, so
                        // a new state must set all four to keep the button consistent.
                        case RunningState.MANUAL: //手动

                            //“手动称量”
                            RunButtonAttribute.TitleName = Application.Current.FindResource("W0515").ToString();
                            RunButtonAttribute.Background = MANUALBackgroundColor; //手动背景色
                            RunButtonAttribute.Foreground = MANUALForegroundColor; //手动前景色
                            RunButtonAttribute.Enable = true; //有效
                            runningState = RunningState.MANUAL; //系统状态
                            break;
                    }
                }
                catch (Exception ex)
                {
                    // Errors from the state setter are logged under SystemLog, while the template
                    // and resize handlers log under CustomControlsEx.
                    Log.GetIns().WriteErrorLog(ex, Log.LogType.SystemLog);
                }

            }
        }

        #endregion

        #region 罐信息实时数据
        /// <summary>
        /// 罐信息实时数据
        /// </summary>
        public TanksNotify TanksRealTime
        {
            // A plain auto-property. Reading it returns whatever TanksNotify instance a caller
            // last assigned, or null if none was set.
            get;
            // The setter raises no change notification, so a binding to TanksRealTime itself will
            // not see a new instance; only changes inside the TanksNotify object can be observed.
            set;
        }
        #endregion

        #region 事件申明
        /// <summary>
        /// 工单切换完成
        /// </summary>
        public event WorkOrderChangeEventArgs WorkOrderChange;

        /// <summary>
        /// 料批切换完成
        /// </summary>
        public event WorkBatchEventArgs WorkBatchChange;

        /// <summary>
        /// 下一配方胶料加料号更改事件
        /// </summary>
        public event MaterialMeterChangeEventArgs RubberMaterialChange;

        /// <summary>
        /// 下一配方半制品加料号更改事件
        /// </summary>
        public event MaterialMeterChangeEventArgs HostMaterialChange;

        /// <summary>
        /// 功能按键事件
        /// </summary>
        public event CustomActionEventArgs LicenseEvent;

        #endregion
    }
}
