/*
 * Shows up to three process rows for one production line, fed by JSON arrays that arrive over an
 * MQTT subscription. When the template is applied, the control creates three empty Process rows
 * and makes itself the DataContext. It then builds a client for the topic
 * monitor/json/M/{LineNo}/ProcessType from the connection values held in its dependency
 * properties. Each message clears all three rows, then copies the first three array entries into
 * them by position. Loaded and Unloaded open and close whichever client the control currently
 * holds, so the connection follows the control in and out of the visual tree.
 */
using ICMQTT;
using MQTTJsonFormat.MWS;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace ScreenMonitor.MModule.cControl
{
    public class ccProcess : Control
    {
        #region 依赖属性
        /// <summary>
        /// Line number inserted into the subscription topic. It is read only when the template is
        /// applied, so a later change does not move the subscription.
        /// </summary>
        public static readonly DependencyProperty LineNoProperty = DependencyProperty.Register(nameof(LineNo), typeof(int), typeof(ccProcess), new UIPropertyMetadata(0));
        /// <summary>
        /// Header texts with default labels for the template to bind to; each can be overridden per
        /// instance.
        /// </summary>
        public static readonly DependencyProperty SerialTitleProperty = DependencyProperty.Register(nameof(SerialTitle), typeof(string), typeof(ccProcess), new UIPropertyMetadata("序号"));
        public static readonly DependencyProperty ProcessTitleProperty = DependencyProperty.Register(nameof(ProcessTitle), typeof(string), typeof(ccProcess), new UIPropertyMetadata("工艺流程"));
        public int LineNo
        {
            get { return (int)GetValue(LineNoProperty); }
            set { SetValue(LineNoProperty, value); }
        }

        public string SerialTitle
        {
            get { return (string)GetValue(SerialTitleProperty); }
            set { SetValue(SerialTitleProperty, value); }
        }

        public string ProcessTitle
        {
            get { return (string)GetValue(ProcessTitleProperty); }
            set { SetValue(ProcessTitleProperty, value); }
        }
        #endregion

        #region 属性
        /// <summary>
        /// Rows filled by message position: index 0, 1 and 2 of the received array. These
        /// properties raise no change notification themselves, so the template sees updates through
        /// each Process object's own PropertyChanged.
        /// </summary>
        public Process Process_01 { get; set; }
        public Process Process_02 { get; set; }
        public Process Process_03 { get; set; }
        #endregion

        #region 订阅
        /// <summary>
        /// Current MQTT client. It is null until a template has been applied outside design mode,
        /// and it stays null if building it threw the first time.
        /// </summary>
        ICClient icmqttRealTime;

        /// <summary>
        /// Connection settings are copied into ClientOptions only when the template is applied.
        /// Changing them afterwards has no effect until the template is applied again.
        /// </summary>
        public static readonly DependencyProperty IPProperty = DependencyProperty.Register(nameof(IP), typeof(string), typeof(ccProcess), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty portProperty = DependencyProperty.Register(nameof(port), typeof(int), typeof(ccProcess), new PropertyMetadata(0));
        public static readonly DependencyProperty pwdProperty = DependencyProperty.Register(nameof(pwd), typeof(string), typeof(ccProcess), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty uidProperty = DependencyProperty.Register(nameof(uid), typeof(string), typeof(ccProcess), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty SubTopicProperty = DependencyProperty.Register(nameof(SubTopic), typeof(string), typeof(ccProcess), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty formatProperty = DependencyProperty.Register(nameof(format), typeof(string), typeof(ccProcess), new PropertyMetadata(string.Empty));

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
        /// Points the default style key at this type, so WPF looks up a theme style keyed to
        /// ccProcess for its template.
        /// </summary>
        static ccProcess()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccProcess), new FrameworkPropertyMetadata(typeof(ccProcess)));
        }

        public ccProcess()
        {
            // 卸载时断开 MQTT 连接，再次加载时重新连接
            Loaded += (s, e) => { if (icmqttRealTime != null) icmqttRealTime.Open(); };
            Unloaded += (s, e) => { if (icmqttRealTime != null) icmqttRealTime.Close(); };
        }

        /// <summary>
        /// Runs each time a template is applied and rebuilds both the rows and the client rather
        /// than reusing them.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            Process_01 = new Process();
            Process_02 = new Process();
            Process_03 = new Process();

            // In the designer no client is built, so the rows stay empty and the Loaded and
            // Unloaded handlers find a null client.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                // Using the control itself as DataContext lets template bindings resolve paths
                // such as Process_01.SN or ProcessTitle without naming a source.
                this.DataContext = this;

                try
                {
                    ClientOptions options = new ClientOptions();
                    // A new GUID on every build keeps client ids distinct between controls and
                    // between rebuilds.
                    options.clientId = Guid.NewGuid().ToString();
                    options.IP = IP;
                    options.port = port;
                    options.pwd = pwd;
                    options.uid = uid;

                    // 模板再次应用时先断开原连接
                    if (icmqttRealTime != null)
                        icmqttRealTime.Close();
                    // With LineNo 5 the topic is monitor/json/M/5/ProcessType.
                    icmqttRealTime = new ICClient(options, string.Format("monitor/json/M/{0}/ProcessType", LineNo));
                    icmqttRealTime.MessageReceived += icmqttSystem_MessageReceived;
                    icmqttRealTime.Disconnected += icmqttSystem_Disconnected;
                    icmqttRealTime.Connected += icmqttSystem_Connected;
                }
                catch (Exception ex)
                {
                    // If building the client fails, the failure is logged and icmqttRealTime keeps
                    // the value it held before, which is null on the first build.
                    global::Common.Log.GetIns().WriteErrorLog(ex);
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
        /// 信息接收处理
        /// </summary>
        /// <param name="SubMsg"></param>
        private void icmqttSystem_MessageReceived(string SubMsg)
        {
            try
            {
                // Clearing first makes each message a full replacement. With a two-element array,
                // rows 1 and 2 get the new values and row 3 stays at SN 0 with an empty message.
                Process_01.Dispose();
                Process_02.Dispose();
                Process_03.Dispose();

                var jsonSer = new JsonSerializer();
                var sr = new StringReader(SubMsg);
                // A JSON null payload yields no list and leaves the cleared rows empty. Malformed
                // JSON throws and is logged.
                object o = jsonSer.Deserialize(new JsonTextReader(sr), typeof(List<ProcessType>));
                var list = o as List<ProcessType>;
                if (list != null)
                {
                    // Entries past index 2 fall to the default case and are dropped, so a
                    // five-element array still fills only three rows.
                    for (int i = 0; i < list.Count; i++)
                    {
                        switch (i)
                        {
                            case 0:
                                Process_01.SN = list[i].SN;
                                Process_01.ProcessMassage = list[i].ProcessMassage;
                                break;
                            case 1:
                                Process_02.SN = list[i].SN;
                                Process_02.ProcessMassage = list[i].ProcessMassage;
                                break;
                            case 2:
                                Process_03.SN = list[i].SN;
                                Process_03.ProcessMassage = list[i].ProcessMassage;
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception, including one from deserialization, is logged. The rows are left
                // as far as the handler got, which may be cleared or only partly filled.
                global::Common.Log.GetIns().WriteErrorLog(e);
            }
        }

        #region 子类
        /// <summary>
        /// Bindable row holding a serial number and a message text. Both setters raise
        /// PropertyChanged even when the value is unchanged.
        /// </summary>
        public class Process : INotifyPropertyChanged, IDisposable
        {
            public event PropertyChangedEventHandler PropertyChanged;
            private void OnPropertyChanged(string propertyName)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }

            private int _SN = 0;
            public int SN
            {
                get { return _SN; }
                set { _SN = value; OnPropertyChanged(nameof(SN)); }
            }
            private string _ProcessMassage = "";
            public string ProcessMassage
            {
                get { return _ProcessMassage; }
                set { _ProcessMassage = value; OnPropertyChanged(nameof(ProcessMassage)); }
            }

            /// <summary>
            /// Dispose releases nothing. It resets both fields to their defaults through the
            /// setters so bound views blank out, and the object stays usable afterwards.
            /// </summary>
            public void Dispose()
            {
                SN = 0;
                ProcessMassage = "";
            }
        }
        #endregion
    }
}
