/*
 * Displays one scale's live weighing data on the base scale control, fed by MQTT JSON messages for
 * a line number and scale number. When its template is applied, ccScale binds twelve of the base
 * control's dependency properties to its own M_ properties through a self DataContext, then builds
 * a client from its broker settings. Each message is deserialized into ScaleRealTime and copied
 * field by field into the M_ properties, whose PropertyChanged events refresh the display. Loaded
 * and Unloaded open and close the client, so the connection tracks whether the control is in the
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
    /// Extends ccPLScale with an MQTT feed. Its M_ properties are plain CLR properties that notify
    /// through INotifyPropertyChanged and serve as binding sources for the base control's
    /// dependency properties.
    /// </summary>
    public class ccScale : CustomControl.ccPLScale, INotifyPropertyChanged
    {
        public static readonly DependencyProperty LineNoProperty;

        /// <summary>
        /// Current client, created in OnApplyTemplate and null before that. Every use checks it for
        /// null first.
        /// </summary>
        private ICClient icmqttRealTime;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Does nothing when no handler is attached. The names passed in must equal the binding
        /// paths set in OnApplyTemplate, such as M_WeighingValue.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Assigns all static DependencyProperty fields once per type, including the connection
        /// fields declared further down, which have no initializers.
        /// </summary>
        static ccScale()
        {
            LineNoProperty = DependencyProperty.Register("LineNo", typeof(int), typeof(ccScale), new UIPropertyMetadata(0));

            IPProperty = DependencyProperty.Register("IP", typeof(string), typeof(ccScale), new PropertyMetadata(string.Empty));
            portProperty = DependencyProperty.Register("port", typeof(int), typeof(ccScale), new PropertyMetadata(0));
            pwdProperty = DependencyProperty.Register("pwd", typeof(string), typeof(ccScale), new PropertyMetadata(string.Empty));
            uidProperty = DependencyProperty.Register("uid", typeof(string), typeof(ccScale), new PropertyMetadata(string.Empty));
            SubTopicProperty = DependencyProperty.Register("SubTopic", typeof(string), typeof(ccScale), new PropertyMetadata(string.Empty));
            formatProperty = DependencyProperty.Register("format", typeof(string), typeof(ccScale), new PropertyMetadata(string.Empty));
            // Uses ccPLScale's default style, so this subclass draws with the base control's
            // template.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ccScale), new FrameworkPropertyMetadata(typeof(ccPLScale)));
        }

        /// <summary>
        /// Both handlers skip their work until OnApplyTemplate has built a client, and Open is
        /// called nowhere else in this class.
        /// </summary>
        public ccScale()
        {
            // 卸载时断开 MQTT 连接，再次加载时重新连接
            Loaded += (s, e) => { if (icmqttRealTime != null) icmqttRealTime.Open(); };
            Unloaded += (s, e) => { if (icmqttRealTime != null) icmqttRealTime.Close(); };
        }


        /// <summary>
        /// Line number used in the topic. It is read only during OnApplyTemplate.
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


        /// <summary>
        /// Broker settings are copied into ClientOptions when the template is applied, and later
        /// changes do not touch the existing client.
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
            // Design mode skips the bindings and the client, so the designer shows the base
            // defaults without connecting anywhere.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                try
                {
                    // A self DataContext lets each binding path below name one of this control's
                    // own M_ properties.
                    base.DataContext = this;
                    // Weight readings bind as strings, and the message handler converts them with
                    // ToString before they reach the display.
                    base.SetBinding(CustomControl.ccPLScale.WeighingValueProperty, "M_WeighingValue");
                    base.SetBinding(CustomControl.ccPLScale.RelayWeighingValueProperty, "M_RelayWeighingValue");
                    base.SetBinding(CustomControl.ccPLScale.RecordedValueProperty, "M_RecordedValue");
                    base.SetBinding(CustomControl.ccPLScale.SettingValueProperty, "M_SettingValue");
                    // The three arrows bind to flags paired by the message handler: suction to
                    // bucket, discharge to middle bucket, and middle discharge to mixer.
                    base.SetBinding(CustomControl.ccPLScale.ArrowToBucketProperty, "M_ArrowToBucket");
                    base.SetBinding(CustomControl.ccPLScale.ArrowToMiddleBucketProperty, "M_ArrowToMiddleBucket");
                    base.SetBinding(CustomControl.ccPLScale.ArrowToMixerProperty, "M_ArrowToMixer");
                    // The two state properties carry alarm flags from the message, one for the
                    // scale and one for the middle scale.
                    base.SetBinding(CustomControl.ccPLScale.WeighingStateProperty, "M_WeighingState");
                    base.SetBinding(CustomControl.ccPLScale.ReweighingStateProperty, "M_ReweighingState");
                    // Tank, material and stock bind to string properties that are copied unchanged
                    // from the message.
                    base.SetBinding(CustomControl.ccPLScale.TankNoProperty, "M_TankNo");
                    base.SetBinding(CustomControl.ccPLScale.MaterialNoProperty, "M_MaterialNo");
                    base.SetBinding(CustomControl.ccPLScale.StockProperty, "M_Stock");

                    // 模板再次应用时先断开原连接
                    if (icmqttRealTime != null)
                        icmqttRealTime.Close();
                    // ScaleNo is not declared here, so it comes from ccPLScale. Example: LineNo 1
                    // and ScaleNo 3 give monitor/json/M/1/ScaleRealTime/3. A new GUID client id is
                    // made each time, so reapplying the template never reuses an id.
                    this.icmqttRealTime = new ICClient(new ClientOptions
                    {
                        clientId = Guid.NewGuid().ToString(),
                        IP = this.IP,
                        port = this.port,
                        pwd = this.pwd,
                        uid = this.uid
                    }, string.Format("monitor/json/M/{0}/ScaleRealTime/{1}", this.LineNo, this.ScaleNo));
                    // Only MessageReceived does any work; the Connected and Disconnected handlers
                    // are empty.
                    this.icmqttRealTime.MessageReceived += new ICClient.AsyncCompleteEventHandler(this.icmqttSystem_MessageReceived);
                    this.icmqttRealTime.Disconnected += new ICClient.DisconnectedEventHandler(this.icmqttSystem_Disconnected);
                    this.icmqttRealTime.Connected += new ICClient.DisconnectedEventHandler(this.icmqttSystem_Connected);
                }
                catch (Exception exception)
                {
                    // Setup failures are logged and swallowed, and bindings made before the
                    // exception remain in place.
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
        /// Deserializes SubMsg as a single ScaleRealTime object and copies it into the M_
        /// properties in a fixed order. JSON null changes nothing, and malformed JSON is logged.
        /// </summary>
        private void icmqttSystem_MessageReceived(string SubMsg)
        {

            try
            {
                JsonSerializer serializer = new JsonSerializer();
                StringReader textReader = new StringReader(SubMsg);
                object obj2 = serializer.Deserialize(new JsonTextReader(textReader), typeof(MQTTJsonFormat.MWS.ScaleRealTime));
                MQTTJsonFormat.MWS.ScaleRealTime msgInfo = obj2 as MQTTJsonFormat.MWS.ScaleRealTime;

                // If an assignment throws, properties set earlier in this block keep their new
                // values while later ones keep their old values.
                if (msgInfo != null)
                {
                    // The four weight values are turned into text with ToString here, so any
                    // change to display formatting belongs in this handler.
                    this.M_WeighingValue = msgInfo.ScaleValue.ToString();
                    this.M_RelayWeighingValue = msgInfo.MiddleScaleValue.ToString();
                    this.M_RecordedValue = msgInfo.TotalMeteringValue.ToString();
                    this.M_SettingValue = msgInfo.SetValue.ToString();
                    // The mapping does not follow the names: isSuction drives ArrowToBucket,
                    // isDischarge drives ArrowToMiddleBucket, and isMiddleDischarge drives
                    // ArrowToMixer.
                    this.M_ArrowToBucket = msgInfo.isSuction;
                    this.M_ArrowToMiddleBucket = msgInfo.isDischarge;
                    this.M_ArrowToMixer = msgInfo.isMiddleDischarge;
                    // ScaleAlarm drives the weighing state, and MiddleScaleAlarm drives the
                    // reweighing state.
                    this.M_WeighingState = msgInfo.ScaleAlarm;
                    this.M_ReweighingState = msgInfo.MiddleScaleAlarm;
                    // BucketNo feeds TankNo and MaterialWeight feeds Stock. These three values are
                    // assigned without conversion.
                    this.M_TankNo = msgInfo.BucketNo;
                    this.M_MaterialNo = msgInfo.MaterialNo;
                    this.M_Stock = msgInfo.MaterialWeight;
                }
            }
            catch (Exception exception)
            {
                // Errors are logged and the message is dropped, so the display keeps its last
                // values.
                Log.GetIns().WriteErrorLog(exception, Log.LogType.All);
            }


        }



        /// <summary>
        /// Connection dependency properties, assigned in the static constructor rather than here.
        /// </summary>
        public static readonly DependencyProperty IPProperty;
        public static readonly DependencyProperty portProperty;
        public static readonly DependencyProperty pwdProperty;
        public static readonly DependencyProperty SubTopicProperty;
        public static readonly DependencyProperty uidProperty;
        public static readonly DependencyProperty formatProperty;

        /// <summary>
        /// Backing fields start empty or false, so the display is blank until the first message
        /// arrives. Each setter notifies even when the value is unchanged.
        /// </summary>
        string _M_WeighingValue = "";
        public string M_WeighingValue
        {
            get { return _M_WeighingValue; }
            set { _M_WeighingValue = value; OnPropertyChanged("M_WeighingValue"); }
        }

        string _M_RelayWeighingValue = "";

        public string M_RelayWeighingValue
        {
            get { return _M_RelayWeighingValue; }
            set { _M_RelayWeighingValue = value; OnPropertyChanged("M_RelayWeighingValue"); }
        }

        string _M_RecordedValue = "";

        public string M_RecordedValue
        {
            get { return _M_RecordedValue; }
            set { _M_RecordedValue = value; OnPropertyChanged("M_RecordedValue"); }
        }

        string _M_SettingValue = "";

        public string M_SettingValue
        {
            get { return _M_SettingValue; }
            set { _M_SettingValue = value; OnPropertyChanged("M_SettingValue"); }
        }

        bool _M_ArrowToBucket = false;

        public bool M_ArrowToBucket
        {
            get { return _M_ArrowToBucket; }
            set { _M_ArrowToBucket = value; OnPropertyChanged("M_ArrowToBucket"); }
        }

        bool _M_ArrowToMiddleBucket = false;

        public bool M_ArrowToMiddleBucket
        {
            get { return _M_ArrowToMiddleBucket; }
            set { _M_ArrowToMiddleBucket = value; OnPropertyChanged("M_ArrowToMiddleBucket"); }
        }

        bool _M_ArrowToMixer = false;

        public bool M_ArrowToMixer
        {
            get { return _M_ArrowToMixer; }
            set { _M_ArrowToMixer = value; OnPropertyChanged("M_ArrowToMixer"); }
        }

        bool _M_WeighingState = false;

        public bool M_WeighingState
        {
            get { return _M_WeighingState; }
            set { _M_WeighingState = value; OnPropertyChanged("M_WeighingState"); }
        }

        bool _M_ReweighingState = false;

        public bool M_ReweighingState
        {
            get { return _M_ReweighingState; }
            set { _M_ReweighingState = value; OnPropertyChanged("M_ReweighingState"); }
        }

        string _M_TankNo = "";

        public string M_TankNo
        {
            get { return _M_TankNo; }
            set { _M_TankNo = value; OnPropertyChanged("M_TankNo"); }
        }

        string _M_Stock = "";

        public string M_Stock
        {
            get { return _M_Stock; }
            set { _M_Stock = value; OnPropertyChanged("M_Stock"); }
        }

        string _M_MaterialNo = "";

        public string M_MaterialNo
        {
            get { return _M_MaterialNo; }
            set { _M_MaterialNo = value; OnPropertyChanged("M_MaterialNo"); }
        }
    }
}
