/*
 * Declares a templated control that holds a line number, a string form of it, and MQTT connection
 * settings as dependency properties. The static constructor makes it use the template keyed to
 * ccMonitorMainH. ccMonitorMainV derives from it to reuse every property with a template of its
 * own. Nothing in this class opens a connection.
 */
using Common;
using ICMQTT;
using System.Windows;
using System.Windows.Controls;

namespace ScreenMonitor.MModule.cControl
{
    public class ccMonitorMainH : System.Windows.Controls.Control, System.ComponentModel.INotifyPropertyChanged
    {
        static ccMonitorMainH()
        {
            // Only this type's key is set here; ccMonitorMainV overrides the key again for itself,
            // so each class gets its own template.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccMonitorMainH), new FrameworkPropertyMetadata(typeof(ccMonitorMainH)));
        }

        /// <summary>
        /// UIPropertyMetadata with default 0; the other properties use PropertyMetadata.
        /// </summary>
        public static readonly DependencyProperty LineNoProperty =
            DependencyProperty.Register("LineNo", typeof(int), typeof(ccMonitorMainH),
                                  new UIPropertyMetadata(0));
        /// <summary>
        /// Independent of LineNo: nothing here derives it, so it stays empty unless set, whereas
        /// ccMonitorScales fills it with "#" followed by the number.
        /// </summary>
        public static readonly DependencyProperty LineNoStrProperty =
    DependencyProperty.Register("LineNoStr", typeof(string), typeof(ccMonitorMainH),
                          new PropertyMetadata(string.Empty));


        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged for the given name and is skipped when no handler is attached;
        /// being private, it cannot be called from ccMonitorMainV.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        public int LineNo
        {
            get { return (int)GetValue(LineNoProperty); }
            set { SetValue(LineNoProperty, value); }
        }

        public string LineNoStr
        {
            get { return (string)GetValue(LineNoStrProperty); }
            set { SetValue(LineNoStrProperty, value); }
        }


        /// <summary>
        /// IP, port, uid, pwd, SubTopic and format are registered under exactly these names, so
        /// bindings must use the lowercase forms as written.
        /// </summary>
        public static readonly DependencyProperty IPProperty =
    DependencyProperty.Register("IP", typeof(string), typeof(ccMonitorMainH),
                                 new PropertyMetadata(string.Empty));
        public string IP
        {
            get { return (string)GetValue(IPProperty); }
            set { SetValue(IPProperty, value); }
        }

        public static readonly DependencyProperty portProperty =
    DependencyProperty.Register("port", typeof(int), typeof(ccMonitorMainH),
                                 new PropertyMetadata(0));
        public int port
        {
            get { return (int)GetValue(portProperty); }
            set { SetValue(portProperty, value); }
        }

        public static readonly DependencyProperty pwdProperty =
    DependencyProperty.Register("pwd", typeof(string), typeof(ccMonitorMainH),
                                 new PropertyMetadata(string.Empty));
        public string pwd
        {
            get { return (string)GetValue(pwdProperty); }
            set { SetValue(pwdProperty, value); }
        }


        public static readonly DependencyProperty uidProperty =
    DependencyProperty.Register("uid", typeof(string), typeof(ccMonitorMainH),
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
            DependencyProperty.Register("SubTopic", typeof(string), typeof(ccMonitorMainH),
                                 new PropertyMetadata(string.Empty));
        public string SubTopic
        {
            get { return (string)GetValue(SubTopicProperty); }
            set { SetValue(SubTopicProperty, value); }
        }

        public static readonly DependencyProperty formatProperty =
    DependencyProperty.Register("format", typeof(string), typeof(ccMonitorMainH),
                                 new PropertyMetadata(string.Empty));
        public string format
        {
            get { return (string)GetValue(formatProperty); }
            set { SetValue(formatProperty, value); }
        }
    }
}
