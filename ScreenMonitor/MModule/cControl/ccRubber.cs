/*
 * Subscribes one line's rubber topic and shows each message through bindings. When the template is
 * applied, the control becomes its own DataContext and builds an MQTT client from LineNo and its
 * broker properties, so those values must be set before then. Each message is deserialized into a
 * RubberState and its fields are copied into five plain properties. Each of those properties
 * raises PropertyChanged, which refreshes the template. A message that fails to parse is logged
 * and leaves the shown values as they were.
 */
using ICMQTT;
using MQTTJsonFormat.MWS;
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace ScreenMonitor.MModule.cControl
{
    /// <summary>
    /// Shows the rubber weighing value, barcode, and laser and discharge flags for one line. Like
    /// ccProcess, it connects only when its template is applied, using its own broker properties.
    /// </summary>
    public class ccRubber : Control, INotifyPropertyChanged
    {
        #region 依赖属性
        /// <summary>
        /// Read once in OnApplyTemplate to build the topic, so a later change does not resubscribe.
        /// Left at the default 0, the topic is "monitor/json/M/0/RubberRealTime".
        /// </summary>
        public static readonly DependencyProperty LineNoProperty = DependencyProperty.Register(nameof(LineNo), typeof(int), typeof(ccRubber), new UIPropertyMetadata(0));

        public int LineNo
        {
            get { return (int)GetValue(LineNoProperty); }
            set { SetValue(LineNoProperty, value); }
        }
        #endregion

        #region 属性
        /// <summary>
        /// Held as text; the handler converts the incoming value with ToString before storing it.
        /// </summary>
        private string _ScaleValue = "";
        public string ScaleValue
        {
            get { return _ScaleValue; }
            set { _ScaleValue = value; OnPropertyChanged(nameof(ScaleValue)); }
        }
        private string _Barcode = "";
        /// <summary>
        /// Holds RubberBarcode exactly as received, with no conversion.
        /// </summary>
        public string Barcode
        {
            get { return _Barcode; }
            set { _Barcode = value; OnPropertyChanged(nameof(Barcode)); }
        }
        /// <summary>
        /// Set from DeliverRubberLaser. RubberPS comes from RubberLaser and PaiLiao from Discharge.
        /// </summary>
        private bool _ConveyorPS = false;
        public bool ConveyorPS
        {
            get { return _ConveyorPS; }
            set { _ConveyorPS = value; OnPropertyChanged(nameof(ConveyorPS)); }
        }
        private bool _RubberPS = false;
        public bool RubberPS
        {
            get { return _RubberPS; }
            set { _RubberPS = value; OnPropertyChanged(nameof(RubberPS)); }
        }
        private bool _PaiLiao = false;
        public bool PaiLiao
        {
            get { return _PaiLiao; }
            set { _PaiLiao = value; OnPropertyChanged(nameof(PaiLiao)); }
        }
        #endregion

        #region 订阅
        ICClient icmqttRealTime;

        /// <summary>
        /// Copied into the client options when the template is applied, so values set afterwards
        /// are not used.
        /// </summary>
        public static readonly DependencyProperty IPProperty = DependencyProperty.Register(nameof(IP), typeof(string), typeof(ccRubber), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty portProperty = DependencyProperty.Register(nameof(port), typeof(int), typeof(ccRubber), new PropertyMetadata(0));
        public static readonly DependencyProperty pwdProperty = DependencyProperty.Register(nameof(pwd), typeof(string), typeof(ccRubber), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty uidProperty = DependencyProperty.Register(nameof(uid), typeof(string), typeof(ccRubber), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty SubTopicProperty = DependencyProperty.Register(nameof(SubTopic), typeof(string), typeof(ccRubber), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty formatProperty = DependencyProperty.Register(nameof(format), typeof(string), typeof(ccRubber), new PropertyMetadata(string.Empty));

        public string IP
        {
            get { return (string)GetValue(IPProperty); }
            set { SetValue(IPProperty, value); }
        }

        public int port
        {
            get { return (int)GetValue(portProperty); }
            set { SetValue(portProperty, value); }
        }

        public string pwd
        {
            get { return (string)GetValue(pwdProperty); }
            set { SetValue(pwdProperty, value); }
        }

        public string uid
        {
            get { return (string)GetValue(uidProperty); }
            set { SetValue(uidProperty, value); }
        }

        public string SubTopic
        {
            get { return (string)GetValue(SubTopicProperty); }
            set { SetValue(SubTopicProperty, value); }
        }

        public string format
        {
            get { return (string)GetValue(formatProperty); }
            set { SetValue(formatProperty, value); }
        }
        #endregion

        /// <summary>
        /// These values are plain CLR properties rather than dependency properties, so this event
        /// is the only way bindings learn of new values. Every setter raises it even when the value
        /// is unchanged.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        static ccRubber()
        {
            // Without a style that supplies a template, OnApplyTemplate never runs and the control
            // never subscribes.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccRubber), new FrameworkPropertyMetadata(typeof(ccRubber)));
        }

        /// <summary>
        /// In design mode neither DataContext nor the client is set up, so the designer shows only
        /// default values.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                try
                {
                    // Set before the client is built so template bindings resolve against this
                    // control. Because it comes first in the try block, it is in place even if
                    // building the client throws.
                    this.DataContext = this;

                    ClientOptions options = new ClientOptions();
                    // A fresh id per instance, so controls sharing a broker do not displace each
                    // other's sessions.
                    options.clientId = Guid.NewGuid().ToString();
                    // Empty IP and port 0 are the defaults and are passed on as they stand.
                    options.IP = IP;
                    options.port = port;
                    options.pwd = pwd;
                    options.uid = uid;

                    // With LineNo 1 the topic is "monitor/json/M/1/RubberRealTime".
                    icmqttRealTime = new ICClient(options, string.Format("monitor/json/M/{0}/RubberRealTime", LineNo));
                    // Handlers are attached only after the client is constructed. A message
                    // arriving through this client therefore always finds the control's properties
                    // ready.
                    icmqttRealTime.MessageReceived += icmqttSystem_MessageReceived;
                    icmqttRealTime.Disconnected += icmqttSystem_Disconnected;
                    icmqttRealTime.Connected += icmqttSystem_Connected;
                }
                catch (Exception ex)
                {
                    global::Common.Log.GetIns().WriteErrorLog(ex);
                }
            }
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
        }

        /// <summary>
        /// Connection state is not shown, so the connect and disconnect handlers do nothing.
        /// </summary>
        private void icmqttSystem_Connected()
        {
        }

        private void icmqttSystem_Disconnected()
        {
        }

        /// <summary>
        /// 信息接收处理
        /// </summary>
        /// <param name="SubMsg"></param>
        private void icmqttSystem_MessageReceived(string SubMsg)
        {
            // Any exception from parsing or assignment is caught here. Properties already assigned
            // before the throw keep their new values, and the rest keep the old ones.
            try
            {
                var jsonSer = new JsonSerializer();
                var sr = new StringReader(SubMsg);
                // A JSON null payload yields no object and is skipped by the check below.
                // Malformed JSON throws and is logged.
                object o = jsonSer.Deserialize(new JsonTextReader(sr), typeof(RubberState));
                var rubberState = o as RubberState;
                if (rubberState != null)
                {
                    // Every received state overwrites all five properties in this order. Unlike
                    // ccProcess, there is no clearing step first.
                    RubberPS = rubberState.RubberLaser;
                    ScaleValue = rubberState.ScaleValue.ToString();
                    Barcode = rubberState.RubberBarcode;
                    ConveyorPS = rubberState.DeliverRubberLaser;
                    PaiLiao = rubberState.Discharge;
                }
            }
            catch (Exception e)
            {
                // Logging through the shared log keeps a bad message from escaping the handler.
                global::Common.Log.GetIns().WriteErrorLog(e);
            }
        }
    }
}
