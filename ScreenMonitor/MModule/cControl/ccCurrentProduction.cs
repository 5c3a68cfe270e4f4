/*
 * A WPF control that shows the work order currently running on one mixer line, fed live over MQTT.
 * When its template is applied outside the designer, it makes itself its own DataContext and
 * creates an ICMQTT client for a topic built from LineNo and ControlType, closing any earlier
 * client first. Each received message is parsed as JSON into a CurrentProduction model, and its
 * order number, batch counts and formula fields are copied into notifying properties for the
 * template to bind to. Loaded and Unloaded open and close that client, so the connection follows
 * the control in and out of the visual tree.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Common;
using ICMQTT;

namespace ScreenMonitor.MModule.cControl
{
    public class ccCurrentProduction : Control, System.ComponentModel.INotifyPropertyChanged
    {
        #region ICMQTT Client
        /// <summary>
        /// Created in OnApplyTemplate and then opened or closed by the Loaded and Unloaded
        /// handlers. It stays null until a template has been applied outside design mode, which is
        /// why those handlers check for null.
        /// </summary>
        ICMQTT.ICClient icmqttRealTime;
        #endregion
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Used only by the plain CLR properties in the notification region; the dependency
        /// properties notify through the WPF property system instead.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            //PropertyChanged属性值发生变化时发出通知
            if (PropertyChanged != null)
            {
                PropertyChanged(this,
                    new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        #region DependencyProperty
        //线体
        public static readonly DependencyProperty LineNoProperty =
            DependencyProperty.Register("LineNo", typeof(int), typeof(ccCurrentProduction),
            new UIPropertyMetadata(0));
        public int LineNo
        {
            get { return (int)GetValue(LineNoProperty); }
            set { SetValue(LineNoProperty, value); }
        }

        public static readonly DependencyProperty FormulaNoTitleProperty =
            DependencyProperty.Register("FormulaNoTitle", typeof(string), typeof(ccCurrentProduction),
            new UIPropertyMetadata("配方编号"));
        /// <summary>
        /// 配方编号标题
        /// </summary>
        public string FormulaNoTitle
        {
            get { return (string)GetValue(FormulaNoTitleProperty); }
            set { SetValue(FormulaNoTitleProperty, value); }
        }

        public static readonly DependencyProperty BatchTitleProperty =
            DependencyProperty.Register("BatchTitle", typeof(string), typeof(ccCurrentProduction),
            new UIPropertyMetadata("批次"));
        /// <summary>
        /// 批次标题
        /// </summary>
        public string BatchTitle
        {
            get { return (string)GetValue(BatchTitleProperty); }
            set { SetValue(BatchTitleProperty, value); }
        }

        /// <summary>
        /// Appended directly after "CurrentProduction" in the topic. For LineNo 2, an empty value
        /// gives monitor/json/M/2/CurrentProduction and "Internal" gives
        /// monitor/json/M/2/CurrentProductionInternal. It is also copied into ControlType_M at
        /// template time.
        /// </summary>
        public static readonly DependencyProperty ControlTypeProperty =
          DependencyProperty.Register("ControlType", typeof(string), typeof(ccCurrentProduction),
            new UIPropertyMetadata(""));
        /// <summary>
        /// 控件类型
        /// </summary>
        public string ControlType
        {
            get { return (string)GetValue(ControlTypeProperty); }
            set { SetValue(ControlTypeProperty, value); }
        }

        public static readonly DependencyProperty SCWidthProperty =
            DependencyProperty.Register("SCWidth", typeof(double), typeof(ccCurrentProduction),
            new UIPropertyMetadata(200.0));
        /// <summary>
        /// 主控件宽度
        /// </summary>
        public double SCWidth
        {
            get { return (double)GetValue(SCWidthProperty); }
            set { SetValue(SCWidthProperty, value); }
        }

        public static readonly DependencyProperty SCHeightProperty =
            DependencyProperty.Register("SCHeight", typeof(double), typeof(ccCurrentProduction),
            new UIPropertyMetadata(16.0));
        /// <summary>
        /// 主控件高度
        /// </summary>
        public double SCHeight
        {
            get { return (double)GetValue(SCHeightProperty); }
            set { SetValue(SCHeightProperty, value); }
        }
        #endregion
        #region DP属性
        /// <summary>
        /// Ip
        /// </summary>
        /// <returns></returns>
        public static readonly DependencyProperty IPProperty = DependencyProperty.Register("IP", typeof(string), typeof(ccCurrentProduction), new PropertyMetadata(string.Empty));
        /// <summary>
        /// Ip
        /// </summary>
        /// <returns></returns>
        public string IP
        {
            // IP, port, uid and pwd are read once, when the client is built in OnApplyTemplate;
            // changes made later take effect only on the next template application.
            get { return (string)GetValue(IPProperty); }
            set { SetValue(IPProperty, value); }
        }
        /// <summary>
        /// 端口
        /// </summary>
        /// <returns></returns>
        public static readonly DependencyProperty portProperty = DependencyProperty.Register("port", typeof(int), typeof(ccCurrentProduction), new PropertyMetadata(0));
        /// <summary>
        /// 端口
        /// </summary>
        /// <returns></returns>
        public int port
        {
            get { return (int)GetValue(portProperty); }
            set { SetValue(portProperty, value); }
        }

        /// <summary>
        /// 密码
        /// </summary>
        /// <returns></returns>
        public static readonly DependencyProperty pwdProperty = DependencyProperty.Register("pwd", typeof(string), typeof(ccCurrentProduction), new PropertyMetadata(string.Empty));
        /// <summary>
        /// 密码
        /// </summary>
        /// <returns></returns>
        public string pwd
        {
            get { return (string)GetValue(pwdProperty); }
            set { SetValue(pwdProperty, value); }
        }

        /// <summary>
        /// 用户
        /// </summary>
        /// <returns></returns>
        public static readonly DependencyProperty uidProperty = DependencyProperty.Register("uid", typeof(string), typeof(ccCurrentProduction), new PropertyMetadata(string.Empty));
        /// <summary>
        /// 用户
        /// </summary>
        /// <returns></returns>
        public string uid
        {
            get { return (string)GetValue(uidProperty); }
            set { SetValue(uidProperty, value); }
        }

        /// <summary>
        /// 订阅主题
        /// </summary>
        /// <returns></returns>
        public static readonly DependencyProperty SubTopicProperty = DependencyProperty.Register("SubTopic", typeof(string), typeof(ccCurrentProduction), new PropertyMetadata(string.Empty));
        /// <summary>
        /// 订阅主题
        /// </summary>
        /// <returns></returns>
        public string SubTopic
        {
            get { return (string)GetValue(SubTopicProperty); }
            set { SetValue(SubTopicProperty, value); }
        }
        /// <summary>
        /// 移交格式,json或xml
        /// </summary>
        /// <returns></returns>
        public static readonly DependencyProperty formatProperty = DependencyProperty.Register("format", typeof(string), typeof(ccCurrentProduction), new PropertyMetadata(string.Empty));
        /// <summary>
        /// 移交格式,json或xml
        /// </summary>
        /// <returns></returns>
        public string format
        {
            get { return (string)GetValue(formatProperty); }
            set { SetValue(formatProperty, value); }
        }
        #endregion
        static ccCurrentProduction()
        {
            // Makes WPF look up the default style keyed by this type, so the control's template
            // comes from the theme style for ccCurrentProduction and not from Control's.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccCurrentProduction), new FrameworkPropertyMetadata(typeof(ccCurrentProduction)));
        }

        public ccCurrentProduction()
        {
            // 卸载时断开 MQTT 连接，再次加载时重新连接
            Loaded += (s, e) => { if (icmqttRealTime != null) icmqttRealTime.Open(); };
            // In design mode no client is ever created, so both lambdas then do nothing.
            Unloaded += (s, e) => { if (icmqttRealTime != null) icmqttRealTime.Close(); };
        }
        public override void OnApplyTemplate()
        {
            //application of the control template has now taken place
            base.OnApplyTemplate();

            // In the designer the control neither connects nor replaces its DataContext, so only
            // template defaults show.
            if (!System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
            {
                ControlType_M = ControlType;
                // Replaces any inherited DataContext, so bindings on this control and inside its
                // template that have no explicit source resolve against the control's own
                // properties, such as WorkOrderNo and Batch.
                this.DataContext = this;

                // Each new client gets a random GUID as its client id, so every instance and every
                // template application registers under a distinct id. If building or wiring the
                // client throws, the error is logged and the control stays on screen without live
                // updates.
                try
                {
                    #region ICMQTT Client
                    // 模板再次应用时先断开原连接
                    if (icmqttRealTime != null)
                        icmqttRealTime.Close();
                    //实时
                    icmqttRealTime = new ICMQTT.ICClient(new ICMQTT.ClientOptions
                    {
                        clientId = Guid.NewGuid().ToString(),
                        IP = IP,
                        port = port,
                        pwd = pwd,
                        uid = uid
                    }, string.Format("monitor/json/M/{0}/CurrentProduction{1}", LineNo, ControlType));
                    //订阅消息
                    icmqttRealTime.MessageReceived += icmqttSystem_MessageReceived;
                    //断开连接
                    icmqttRealTime.Disconnected += icmqttSystem_Disconnected;
                    //连接
                    icmqttRealTime.Connected += icmqttSystem_Connected;
                    #endregion
                }
                catch (Exception ex)
                {
                    Log.GetIns().WriteErrorLog(ex, Log.LogType.Trace);
                }

            }
        }

        /// <summary>
        /// Adds nothing to the base behaviour; the setup work happens in OnApplyTemplate.
        /// </summary>
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
        }

        #region ICMQTT
        /// <summary>
        /// Connection state changes are subscribed but ignored, so the display keeps the last
        /// values received.
        /// </summary>
        private void icmqttSystem_Connected()
        {
        }

        private void icmqttSystem_Disconnected()
        {
        }

        /// <summary>
        /// The payload must be a JSON object matching CurrentProduction. A JSON null yields a null
        /// dataModel and nothing changes. Malformed text, or a null SubMsg (which makes
        /// StringReader throw), is caught and logged, and the previous values are kept.
        /// </summary>
        private void icmqttSystem_MessageReceived(string SubMsg)
        {
            try
            {

                Newtonsoft.Json.JsonSerializer jSerializer = new Newtonsoft.Json.JsonSerializer();
                System.IO.StringReader sr = new System.IO.StringReader(SubMsg);
                object obj = jSerializer.Deserialize(new Newtonsoft.Json.JsonTextReader(sr), typeof(MQTTJsonFormat.MWS.CurrentProduction));
                MQTTJsonFormat.MWS.CurrentProduction dataModel = obj as MQTTJsonFormat.MWS.CurrentProduction;
                if (dataModel != null)
                {
                    // One PropertyChanged event is raised per field, in this order, as each of the
                    // five values is copied.
                    this.WorkOrderNo = dataModel.WorkOrderNo;
                    this.Batch = dataModel.Batch;
                    this.CurrentBatch = dataModel.CurrentBatch;
                    this.FormulaName = dataModel.FormulaName;
                    this.FormulaNo = dataModel.FormulaNo;
                }
            }
            catch (Exception e2)
            {
                global::Common.Log.GetIns().WriteErrorLog(e2, global::Common.Log.LogType.Trace);
            }
        }
        #endregion

        #region 通知属性
        //工单编号
        private string _WorkOrderNo = "";
        public string WorkOrderNo
        {
            get { return _WorkOrderNo; }
            set { _WorkOrderNo = value; OnPropertyChanged("WorkOrderNo"); }
        }

        //配方编号
        private string _FormulaNo = "";
        public string FormulaNo
        {
            get { return _FormulaNo; }
            set { _FormulaNo = value; OnPropertyChanged("FormulaNo"); }
        }

        //胶料批次
        private int _Batch = 0;
        public int Batch
        {
            get { return _Batch; }
            set { _Batch = value; OnPropertyChanged("Batch"); }
        }

        //当前批次
        private int _CurrentBatch = 0;
        public int CurrentBatch
        {
            get { return _CurrentBatch; }
            set { _CurrentBatch = value; OnPropertyChanged("CurrentBatch"); }
        }

        //配方名称
        private string _FormulaName = "";
        public string FormulaName
        {
            get { return _FormulaName; }
            set { _FormulaName = value; OnPropertyChanged("FormulaName"); }
        }
        //控件类型，用于区分Internal密炼机和External密炼机
        private string _ControlType_M = "";
        /// <summary>
        /// The setter raises no PropertyChanged. The property is assigned once from ControlType in
        /// OnApplyTemplate, before DataContext is set.
        /// </summary>
        public string ControlType_M
        {
            get { return _ControlType_M; }
            set { _ControlType_M = value; }
        }
        #endregion
    }
}
