/*
 * Shows run state for one line number on the base run control, driven by MQTT JSON messages. When
 * its template is applied, ccRun binds the base control's state properties to its own CLR
 * properties through a self DataContext. It then builds a client from its broker settings, for a
 * topic made from LineNo and ControlType. Each message is deserialized into RealTimeSystem and
 * copied into those properties, whose PropertyChanged events refresh the display. Loaded and
 * Unloaded open and close the client, so the connection follows the control in and out of the
 * visual tree.
 */
namespace ScreenMonitor.MModule.cControl
{
    using global::Common;
    using CustomControl;
    using ICMQTT;
    using MQTTJsonFormat;
    using Newtonsoft.Json;
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Windows;

    /// <summary>
    /// Extends ccSRun with an MQTT feed. It implements INotifyPropertyChanged because its own plain
    /// state properties, not dependency properties, are the binding sources for the base control.
    /// </summary>
    public class ccRun : CustomControl.ccSRun, INotifyPropertyChanged
    {
        public static readonly DependencyProperty LineNoProperty;
        public static readonly DependencyProperty SelectScaleProperty;
        public static readonly DependencyProperty ControlTypeProperty;

        /// <summary>
        /// Holds the current client. It is null until OnApplyTemplate builds one, which is why the
        /// Loaded and Unloaded handlers and OnApplyTemplate check it before use.
        /// </summary>
        private ICClient icmqttRealTime;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for the given name and does nothing when no handler is attached.
        /// The name must match the binding path text exactly, or the display will not refresh.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Runs once per type before first use and assigns every static DependencyProperty field,
        /// including the connection fields declared at the end of the class, since those have no
        /// initializers of their own.
        /// </summary>
        static ccRun()
        {
            LineNoProperty = DependencyProperty.Register("LineNo", typeof(int), typeof(ccRun), new UIPropertyMetadata(0));

            SelectScaleProperty = DependencyProperty.Register("SelectScale", typeof(CustomControl.ScaleType), typeof(ccRun), new UIPropertyMetadata(CustomControl.ScaleType.M));
            ControlTypeProperty = DependencyProperty.Register("ControlType", typeof(string), typeof(ccRun), new UIPropertyMetadata(""));

            IPProperty = DependencyProperty.Register("IP", typeof(string), typeof(ccRun), new PropertyMetadata(string.Empty));
            portProperty = DependencyProperty.Register("port", typeof(int), typeof(ccRun), new PropertyMetadata(0));
            pwdProperty = DependencyProperty.Register("pwd", typeof(string), typeof(ccRun), new PropertyMetadata(string.Empty));
            uidProperty = DependencyProperty.Register("uid", typeof(string), typeof(ccRun), new PropertyMetadata(string.Empty));
            SubTopicProperty = DependencyProperty.Register("SubTopic", typeof(string), typeof(ccRun), new PropertyMetadata(string.Empty));
            formatProperty = DependencyProperty.Register("format", typeof(string), typeof(ccRun), new PropertyMetadata(string.Empty));
            // Keys the default style to ccSRun, so this subclass renders with the base control's
            // template instead of needing a style of its own.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ccRun), new FrameworkPropertyMetadata(typeof(ccSRun)));
        }

        /// <summary>
        /// Within this class, Open is called only from Loaded. Both handlers skip their work while
        /// no client exists yet.
        /// </summary>
        public ccRun()
        {
            // 卸载时断开 MQTT 连接，再次加载时重新连接
            Loaded += (s, e) => { if (icmqttRealTime != null) icmqttRealTime.Open(); };
            Unloaded += (s, e) => { if (icmqttRealTime != null) icmqttRealTime.Close(); };
        }


        /// <summary>
        /// Read only when the topic is built in OnApplyTemplate, so changing it later does not
        /// retarget an existing client.
        /// </summary>
        public int LineNo
        {
            get
            {
                return (int)base.GetValue(LineNoProperty);
            }
            set
            {
                base.SetValue(LineNoProperty, value);
            }
        }

        public CustomControl.ScaleType SelectScale
        {
            get
            {
                return (CustomControl.ScaleType)base.GetValue(SelectScaleProperty);
            }
            set
            {
                base.SetValue(SelectScaleProperty, value);
            }
        }

        /// <summary>
        /// Appended right after RunButton with no separator, so the default empty string yields a
        /// topic that ends in RunButton.
        /// </summary>
        public string ControlType
        {
            get
            {
                return (string)base.GetValue(ControlTypeProperty);
            }
            set
            {
                base.SetValue(ControlTypeProperty, value);
            }
        }

        /// <summary>
        /// Broker settings are copied into ClientOptions only in OnApplyTemplate. Changes made
        /// afterwards take effect the next time the template is applied.
        /// </summary>
        public string IP
        {
            get
            {
                return (string)base.GetValue(IPProperty);
            }
            set
            {
                base.SetValue(IPProperty, value);
            }
        }

        public int port
        {
            get
            {
                return (int)base.GetValue(portProperty);
            }
            set
            {
                base.SetValue(portProperty, value);
            }
        }

        public string pwd
        {
            get
            {
                return (string)base.GetValue(pwdProperty);
            }
            set
            {
                base.SetValue(pwdProperty, value);
            }
        }

        public string uid
        {
            get
            {
                return (string)base.GetValue(uidProperty);
            }
            set
            {
                base.SetValue(uidProperty, value);
            }
        }

        public string SubTopic
        {
            get
            {
                return (string)base.GetValue(SubTopicProperty);
            }
            set
            {
                base.SetValue(SubTopicProperty, value);
            }
        }

        public string format
        {
            get
            {
                return (string)base.GetValue(formatProperty);
            }
            set
            {
                base.SetValue(formatProperty, value);
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // In the designer no bindings or client are created, so the control shows its default
            // states without network access.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                try
                {
                    // Using the control itself as DataContext makes the string paths below resolve
                    // to its own CLR properties. Elements that inherit this DataContext see the
                    // control too.
                    base.DataContext = this;
                    base.SetBinding(CustomControl.ccSRun.AMStateProperty, "AM");
                    base.SetBinding(CustomControl.ccSRun.ReadyStateProperty, "Ready");
                    base.SetBinding(CustomControl.ccSRun.RunningStateProperty, "Running");
                    base.SetBinding(CustomControl.ccSRun.PauseStateProperty, "Pause");
                    // Both error indicators share the single Error property, which the message
                    // handler sets from either error flag.
                    base.SetBinding(CustomControl.ccSRun.PLCErrorProperty, "Error");
                    base.SetBinding(CustomControl.ccSRun.PCErrorProperty, "Error");
                    // 模板再次应用时先断开原连接
                    if (icmqttRealTime != null)
                        icmqttRealTime.Close();
                    // A fresh GUID per construction keeps client ids distinct across instances and
                    // across template reapplications. Example: LineNo 2 and ControlType A give
                    // monitor/json/M/2/RunButtonA.
                    this.icmqttRealTime = new ICClient(new ClientOptions
                    {
                        clientId = Guid.NewGuid().ToString(),
                        IP = this.IP,
                        port = this.port,
                        pwd = this.pwd,
                        uid = this.uid
                    }, string.Format("monitor/json/M/{0}/RunButton{1}", this.LineNo, this.ControlType));
                    this.icmqttRealTime.MessageReceived += new ICClient.AsyncCompleteEventHandler(this.icmqttSystem_MessageReceived);
                    this.icmqttRealTime.Disconnected += new ICClient.DisconnectedEventHandler(this.icmqttSystem_Disconnected);
                    this.icmqttRealTime.Connected += new ICClient.DisconnectedEventHandler(this.icmqttSystem_Connected);
                }
                catch (Exception exception)
                {
                    // Any exception during binding or client setup is logged and swallowed, and
                    // steps completed before it stay in effect.
                    Log.GetIns().WriteErrorLog(exception, Log.LogType.All);
                }
            }
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
        }

        private void icmqttSystem_Connected()
        {
        }
        private void icmqttSystem_Disconnected()
        {
        }
        /// <summary>
        /// Deserializes SubMsg as one RealTimeSystem object. JSON null yields null and changes
        /// nothing, while malformed JSON throws and is caught below.
        /// </summary>
        private void icmqttSystem_MessageReceived(string SubMsg)
        {
            try
            {
                JsonSerializer serializer = new JsonSerializer();
                StringReader textReader = new StringReader(SubMsg);
                object obj2 = serializer.Deserialize(new JsonTextReader(textReader), typeof(RealTimeSystem));
                RealTimeSystem msgInfo = obj2 as RealTimeSystem;
                if (msgInfo != null)
                {
                    // Auto feeds AM and Measurement feeds Running. Each assignment raises
                    // PropertyChanged, so the base control updates one property at a time.
                    this.AM = msgInfo.Auto;
                    this.Ready = msgInfo.Ready;
                    this.Running = msgInfo.Measurement;
                    this.Pause = msgInfo.Pause;
                    // Combines both error flags with OR: PLCError false and PCError true gives
                    // true, and only both false gives false.
                    this.Error = (msgInfo.PLCError || msgInfo.PCError) ? true : false;
                }
            }
            catch (Exception exception)
            {
                Log.GetIns().WriteErrorLog(exception, Log.LogType.All);
            }
        }

        /// <summary>
        /// Each state starts false, so every indicator shows off until the first message arrives.
        /// The setters raise PropertyChanged even when the value does not change.
        /// </summary>
        bool _AM = false;
        public bool AM
        {
            get { return _AM; }
            set { _AM = value; OnPropertyChanged("AM"); }
        }

        bool _Ready = false;
        public bool Ready
        {
            get { return _Ready; }
            set { _Ready = value; OnPropertyChanged("Ready"); }
        }

        bool _Running = false;
        public bool Running
        {
            get { return _Running; }
            set { _Running = value; OnPropertyChanged("Running"); }
        }

        bool _Pause = false;
        public bool Pause
        {
            get { return _Pause; }
            set { _Pause = value; OnPropertyChanged("Pause"); }
        }

        bool _Error = false;
        public bool Error
        {
            get { return _Error; }
            set { _Error = value; OnPropertyChanged("Error"); }
        }

        public static readonly DependencyProperty IPProperty;
        public static readonly DependencyProperty portProperty;
        public static readonly DependencyProperty pwdProperty;
        public static readonly DependencyProperty SubTopicProperty;
        public static readonly DependencyProperty uidProperty;
        public static readonly DependencyProperty formatProperty;
    }
}
