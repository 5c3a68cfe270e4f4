/*
 * Extends ccMixerState so that three of its dependency properties, PaiLiao, ShangDingShuan and
 * RuJiaoMen, follow live mixer state received over MQTT. Incoming JSON is parsed into a MixerState
 * model, and three of its flags are copied into notifying M_ properties. Bindings created in
 * OnApplyTemplate, with the control acting as its own DataContext, carry those values into the
 * base-class properties. On each template application the MQTT client is rebuilt for the line's
 * MixerState topic, replacing the previous one; it is opened on Loaded and closed on Unloaded.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using Common;
using CustomControl;
namespace ScreenMonitor.MModule.cControl
{
    public class ccMixer : ccMixerState, System.ComponentModel.INotifyPropertyChanged
    {
        #region 属性
        bool _M_RuJiaoMen = false;
        /// <summary>
        /// Fed from FeedingDoorOpenEnough and bound to ccMixerState.RuJiaoMenProperty. Every
        /// assignment raises PropertyChanged, and that event is what moves the value into the bound
        /// base property.
        /// </summary>
        public bool M_RuJiaoMen
        {
            get { return _M_RuJiaoMen; }
            set { _M_RuJiaoMen = value; OnPropertyChanged("M_RuJiaoMen"); }
        }

        bool _M_ShangDingShuan = false;
        /// <summary>
        /// Fed from TopRamUpEnough and bound to ccMixerState.ShangDingShuanProperty.
        /// </summary>
        public bool M_ShangDingShuan
        {
            get { return _M_ShangDingShuan; }
            set { _M_ShangDingShuan = value; OnPropertyChanged("M_ShangDingShuan"); }
        }

        bool _M_PaiLiao = false;
        /// <summary>
        /// Fed from OpenDischargeDoorEnough and bound to ccMixerState.PaiLiaoProperty.
        /// </summary>
        public bool M_PaiLiao
        {
            get { return _M_PaiLiao; }
            set { _M_PaiLiao = value; OnPropertyChanged("M_PaiLiao"); }
        }
        #endregion

        #region 通知
        /// <summary>
        /// The M_ bindings set in OnApplyTemplate rely on this event to see new flag values;
        /// without it, the base properties would keep their old state.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            //PropertyChanged属性值发生变化时发出通知
            if (PropertyChanged != null)
            {
                PropertyChanged(this,
                    new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
        #region ICMQTT Client
        /// <summary>
        /// Null until OnApplyTemplate runs outside design mode; the Loaded and Unloaded lambdas
        /// skip it while it is null.
        /// </summary>
        ICMQTT.ICClient icmqttRealTime;
        #endregion

        #region DependencyProperty
        //线体
        public static readonly DependencyProperty LineNoProperty =
            DependencyProperty.Register("LineNo", typeof(int), typeof(ccMixer),
            new UIPropertyMetadata(0));
        /// <summary>
        /// Read only when the template is applied: LineNo 1 subscribes to
        /// monitor/json/M/1/MixerState, and changing it later does not resubscribe.
        /// </summary>
        public int LineNo
        {
            get { return (int)base.GetValue(LineNoProperty); }
            set { base.SetValue(LineNoProperty, value); }
        }

        #region DP属性
        /// <summary>
        /// Ip
        /// </summary>
        /// <returns></returns>
        public static readonly DependencyProperty IPProperty = DependencyProperty.Register("IP", typeof(string), typeof(ccMixer), new PropertyMetadata(string.Empty));
        /// <summary>
        /// Ip
        /// </summary>
        /// <returns></returns>
        public string IP
        {
            get { return (string)base.GetValue(IPProperty); }
            set { base.SetValue(IPProperty, value); }
        }
        /// <summary>
        /// 端口
        /// </summary>
        /// <returns></returns>
        public static readonly DependencyProperty portProperty = DependencyProperty.Register("port", typeof(int), typeof(ccMixer), new PropertyMetadata(0));
        /// <summary>
        /// 端口
        /// </summary>
        /// <returns></returns>
        public int port
        {
            get { return (int)base.GetValue(portProperty); }
            set { base.SetValue(portProperty, value); }
        }

        /// <summary>
        /// 密码
        /// </summary>
        /// <returns></returns>
        public static readonly DependencyProperty pwdProperty = DependencyProperty.Register("pwd", typeof(string), typeof(ccMixer), new PropertyMetadata(string.Empty));
        /// <summary>
        /// 密码
        /// </summary>
        /// <returns></returns>
        public string pwd
        {
            get { return (string)base.GetValue(pwdProperty); }
            set { base.SetValue(pwdProperty, value); }
        }

        /// <summary>
        /// 用户
        /// </summary>
        /// <returns></returns>
        public static readonly DependencyProperty uidProperty = DependencyProperty.Register("uid", typeof(string), typeof(ccMixer), new PropertyMetadata(string.Empty));
        /// <summary>
        /// 用户
        /// </summary>
        /// <returns></returns>
        public string uid
        {
            get { return (string)base.GetValue(uidProperty); }
            set { base.SetValue(uidProperty, value); }
        }

        /// <summary>
        /// 订阅主题
        /// </summary>
        /// <returns></returns>
        public static readonly DependencyProperty SubTopicProperty = DependencyProperty.Register("SubTopic", typeof(string), typeof(ccMixer), new PropertyMetadata(string.Empty));
        /// <summary>
        /// 订阅主题
        /// </summary>
        /// <returns></returns>
        public string SubTopic
        {
            get { return (string)base.GetValue(SubTopicProperty); }
            set { base.SetValue(SubTopicProperty, value); }
        }
        /// <summary>
        /// 移交格式,json或xml
        /// </summary>
        /// <returns></returns>
        public static readonly DependencyProperty formatProperty = DependencyProperty.Register("format", typeof(string), typeof(ccMixer), new PropertyMetadata(string.Empty));
        /// <summary>
        /// 移交格式,json或xml
        /// </summary>
        /// <returns></returns>
        public string format
        {
            get { return (string)base.GetValue(formatProperty); }
            set { base.SetValue(formatProperty, value); }
        }
        #endregion
        #endregion
        static ccMixer()
        {
            // The default style is keyed by ccMixerState, not ccMixer, so this control takes the
            // base class's theme style and template instead of needing its own.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ccMixer), new FrameworkPropertyMetadata(typeof(ccMixerState)));
        }

        public ccMixer()
        {
            // 卸载时断开 MQTT 连接，再次加载时重新连接
            Loaded += (s, e) => { if (icmqttRealTime != null) icmqttRealTime.Open(); };
            Unloaded += (s, e) => { if (icmqttRealTime != null) icmqttRealTime.Close(); };
        }

        public override void OnApplyTemplate()
        {
            //application of the control template has now taken place
            base.OnApplyTemplate();

            // In the designer no bindings or client are set up, so the three base properties keep
            // their own values.
            if (!System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
            {
                try
                {
                    #region ICMQTT Client
                    // DataContext must be this control for the path-only bindings below to find
                    // the M_ properties. It also replaces any inherited DataContext.
                    this.DataContext = this;
                    // SetBinding with a path string binds the base dependency property to the
                    // named property of the DataContext, so each later M_ assignment updates the
                    // base state. Applying the template again replaces these bindings with new
                    // ones.
                    base.SetBinding(ccMixerState.PaiLiaoProperty, "M_PaiLiao");
                    base.SetBinding(ccMixerState.ShangDingShuanProperty, "M_ShangDingShuan");
                    base.SetBinding(ccMixerState.RuJiaoMenProperty, "M_RuJiaoMen");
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
                    }, string.Format("monitor/json/M/{0}/MixerState", LineNo));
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

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
        }

        #region ICMQTT
        private void icmqttSystem_Connected()
        {
        }

        private void icmqttSystem_Disconnected()
        {
        }

        /// <summary>
        /// Expects a JSON object matching MixerState. A JSON null changes nothing, while malformed
        /// text or a null SubMsg is logged and the previous door and ram flags are kept.
        /// </summary>
        private void icmqttSystem_MessageReceived(string SubMsg)
        {
            try
            {

                Newtonsoft.Json.JsonSerializer jSerializer = new Newtonsoft.Json.JsonSerializer();
                System.IO.StringReader sr = new System.IO.StringReader(SubMsg);
                object obj = jSerializer.Deserialize(new Newtonsoft.Json.JsonTextReader(sr), typeof(MQTTJsonFormat.MWS.MixerState));
                MQTTJsonFormat.MWS.MixerState dataModel = obj as MQTTJsonFormat.MWS.MixerState;
                if (dataModel != null)
                {
                    // The three flags are assigned one at a time; each raises PropertyChanged and
                    // updates its bound base property in this order.
                    this.M_PaiLiao = dataModel.OpenDischargeDoorEnough;
                    this.M_RuJiaoMen = dataModel.FeedingDoorOpenEnough;
                    this.M_ShangDingShuan  = dataModel.TopRamUpEnough;
                }
            }
            catch (Exception e2)
            {
                global::Common.Log.GetIns().WriteErrorLog(e2, global::Common.Log.LogType.Trace);
            }
        }
        #endregion
    }
}
