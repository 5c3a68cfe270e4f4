/*
 * Shows the state of an MQTT connection as an image on a templated WPF control. Outside the
 * designer, OnApplyTemplate builds an ICClient from the IP, port, uid and pwd properties, using a
 * fresh GUID as client id, and subscribes to its Connected and Disconnected events. Those handlers
 * queue work onto the control's dispatcher and swap ImageSourceMqtt between the connect and
 * disconnect bitmaps. Loaded and Unloaded only act once OnApplyTemplate has stored a client.
 * MqttStateImg is a separate notifying property that the connection events do not touch.
 */
using CustomControl.UserClass;
using ICMQTT;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;

namespace ScreenMonitor.MModule.cControl
{
    public class ccMQTTState : System.Windows.Controls.Control, System.ComponentModel.INotifyPropertyChanged
    {
        static ccMQTTState()
        {
            // Makes the control look up its default style by its own type, so the template defined
            // for ccMQTTState is used instead of the base Control style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccMQTTState), new FrameworkPropertyMetadata(typeof(ccMQTTState)));
        }

        /// <summary>
        /// Both handlers read the field when the event fires, so they act on the client from the
        /// latest OnApplyTemplate and do nothing while it is still null.
        /// </summary>
        public ccMQTTState()
        {
            // 卸载时断开 MQTT 连接，再次加载时重新连接
            Loaded += (s, e) => { if (icmqttRealTime != null) icmqttRealTime.Open(); };
            Unloaded += (s, e) => { if (icmqttRealTime != null) icmqttRealTime.Close(); };
        }

        /// <summary>
        /// Null until OnApplyTemplate succeeds outside design mode.
        /// </summary>
        private ICClient icmqttRealTime;

        /// <summary>
        /// The default is the connect bitmap, so the connected image shows until the first
        /// Disconnected event; this one default is created at registration and shared by every
        /// instance that sets no value.
        /// </summary>
        public static readonly DependencyProperty ImageSourceMqttProperty =
     DependencyProperty.Register("ImageSourceMqtt", typeof(ImageSource), typeof(ccMQTTState),
                                  new PropertyMetadata(Properties.Resources.connect.BitmapToBitmapSource()));
        public ImageSource ImageSourceMqtt
        {
            get { return (ImageSource)GetValue(ImageSourceMqttProperty); }
            set { SetValue(ImageSourceMqttProperty, value); }
        }
         
        /// <summary>
        /// IP, port, uid and pwd are read only when OnApplyTemplate builds the client, so later
        /// changes have no effect until the template is applied again.
        /// </summary>
        public static readonly DependencyProperty IPProperty =
    DependencyProperty.Register("IP", typeof(string), typeof(ccMQTTState),
                                 new PropertyMetadata(string.Empty));
        public string IP
        {
            get { return (string)GetValue(IPProperty); }
            set { SetValue(IPProperty, value); }
        }

        public static readonly DependencyProperty portProperty =
    DependencyProperty.Register("port", typeof(int), typeof(ccMQTTState),
                                 new PropertyMetadata(0));
        public int port
        {
            get { return (int)GetValue(portProperty); }
            set { SetValue(portProperty, value); }
        }

        public static readonly DependencyProperty pwdProperty =
    DependencyProperty.Register("pwd", typeof(string), typeof(ccMQTTState),
                                 new PropertyMetadata(string.Empty));
        public string pwd
        {
            get { return (string)GetValue(pwdProperty); }
            set { SetValue(pwdProperty, value); }
        }


        public static readonly DependencyProperty uidProperty =
    DependencyProperty.Register("uid", typeof(string), typeof(ccMQTTState),
                                 new PropertyMetadata(string.Empty));

        public string uid
        {
            get { return (string)GetValue(uidProperty); }
            set { SetValue(uidProperty, value); }
        }

        /// <summary>
        /// 监听的主题
        /// </summary>
        public static readonly DependencyProperty SubTopicProperty =
            DependencyProperty.Register("SubTopic", typeof(string), typeof(ccMQTTState),
                                 new PropertyMetadata(string.Empty));
        public string SubTopic
        {
            get { return (string)GetValue(SubTopicProperty); }
            set { SetValue(SubTopicProperty, value); }
        }

        public static readonly DependencyProperty formatProperty =
    DependencyProperty.Register("format", typeof(string), typeof(ccMQTTState),
                                 new PropertyMetadata(string.Empty));
        public string format
        {
            get { return (string)GetValue(formatProperty); }
            set { SetValue(formatProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            if (!System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
            {
                try
                {
                    // The control becomes its own DataContext, so template bindings without an
                    // explicit source resolve against these properties; any inherited DataContext
                    // is replaced.
                    this.DataContext = this;
                    // 模板再次应用时先断开原连接
                    if (icmqttRealTime != null)
                        icmqttRealTime.Close();
                    // A new GUID each time keeps client ids distinct between instances and between
                    // template applications; unlike ccMixerMonitor, no topic string is passed
                    // here.
                    icmqttRealTime = new ICClient(new ClientOptions()
                    {
                        clientId = Guid.NewGuid().ToString(),
                        IP = IP,
                        port = port,
                        pwd = pwd,
                        uid = uid
                    });
                    icmqttRealTime.Disconnected += new ICClient.DisconnectedEventHandler(icmqttSystem_Disconnected);
                    icmqttRealTime.Connected += new ICClient.DisconnectedEventHandler(icmqttSystem_Connected);
                }
                catch (Exception e)
                {
                    // The error is logged and swallowed; if the ICClient constructor throws, the
                    // field keeps the previous, already closed client, which Loaded would open
                    // again.
                    global::Common.Log.GetIns().WriteErrorLog(e);
                }
            }
        }
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
        }

        /// <summary>
        /// BeginInvoke queues the change asynchronously on the control's thread, since a dependency
        /// property may only be set from the thread that owns the control.
        /// </summary>
        private void icmqttSystem_Connected()
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                ImageSourceMqtt = Properties.Resources.connect.BitmapToBitmapSource();
            }));
        }

        /// <summary>
        /// Same dispatching as the Connected handler; a new BitmapSource is converted from the
        /// resource on each event.
        /// </summary>
        private void icmqttSystem_Disconnected()
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                ImageSourceMqtt = Properties.Resources.disconnect.BitmapToBitmapSource();
            }));
        }

        #region MqttStateImg属性
        ImageSource _MqttStateImg = Properties.Resources.connect.BitmapToBitmapSource();

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 通知改变事件
        /// </summary>
        /// <param name="propertyName"></param>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public ImageSource MqttStateImg
        {
            get { return _MqttStateImg; }
            set
            {
                _MqttStateImg = value;
                // Freeze makes the image read-only and usable across threads; a null or
                // unfreezable value throws here, after the field is already assigned but before
                // PropertyChanged is raised.
                _MqttStateImg.Freeze();
                OnPropertyChanged("MqttStateImg");
            }
        }
        #endregion
    }
}
