/*
 * Declares a templated control that holds a line number and MQTT connection settings as dependency
 * properties, with no logic of its own. Its static constructor points the default style key at
 * this type, so the template defined for ccMixerScales is used. Nothing in this class reads the
 * values or opens a connection.
 */
using System.Windows;
using System.Windows.Controls;

namespace ScreenMonitor.MModule.cControl
{
    /// <summary>
    /// Derives straight from Control and, unlike ccMixerMonitor, does not implement
    /// INotifyPropertyChanged; every value notifies through the dependency property system.
    /// </summary>
    public class ccMixerScales: System.Windows.Controls.Control
    {

        static ccMixerScales()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccMixerScales), new FrameworkPropertyMetadata(typeof(ccMixerScales)));
        }


        /// <summary>
        /// UIPropertyMetadata with default 0; the string properties below default to the empty
        /// string and port to 0.
        /// </summary>
        public static readonly DependencyProperty LineNoProperty =
         DependencyProperty.Register("LineNo", typeof(int), typeof(ccMixerScales),
                               new UIPropertyMetadata(0));

        public int LineNo
        {
            get { return (int)GetValue(LineNoProperty); }
            set { SetValue(LineNoProperty, value); }
        }

        /// <summary>
        /// Each property is registered under the exact string passed to Register, so XAML and
        /// bindings must use the names as written, including lowercase port, pwd, uid and format.
        /// </summary>
        public static readonly DependencyProperty IPProperty =
    DependencyProperty.Register("IP", typeof(string), typeof(ccMixerScales),
                                 new PropertyMetadata(string.Empty));
        public string IP
        {
            get { return (string)GetValue(IPProperty); }
            set { SetValue(IPProperty, value); }
        }

        public static readonly DependencyProperty portProperty =
    DependencyProperty.Register("port", typeof(int), typeof(ccMixerScales),
                                 new PropertyMetadata(0));
        /// <summary>
        /// A plain int with default 0 and no validation or coercion callback.
        /// </summary>
        public int port
        {
            get { return (int)GetValue(portProperty); }
            set { SetValue(portProperty, value); }
        }

        public static readonly DependencyProperty pwdProperty =
    DependencyProperty.Register("pwd", typeof(string), typeof(ccMixerScales),
                                 new PropertyMetadata(string.Empty));
        public string pwd
        {
            get { return (string)GetValue(pwdProperty); }
            set { SetValue(pwdProperty, value); }
        }


        public static readonly DependencyProperty uidProperty =
    DependencyProperty.Register("uid", typeof(string), typeof(ccMixerScales),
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
            DependencyProperty.Register("SubTopic", typeof(string), typeof(ccMixerScales),
                                 new PropertyMetadata(string.Empty));
        public string SubTopic
        {
            get { return (string)GetValue(SubTopicProperty); }
            set { SetValue(SubTopicProperty, value); }
        }

        public static readonly DependencyProperty formatProperty =
    DependencyProperty.Register("format", typeof(string), typeof(ccMixerScales),
                                 new PropertyMetadata(string.Empty));
        public string format
        {
            get { return (string)GetValue(formatProperty); }
            set { SetValue(formatProperty, value); }
        }
    }
}
