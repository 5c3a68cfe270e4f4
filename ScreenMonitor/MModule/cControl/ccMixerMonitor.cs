/*
 * Shows a mixer's set and actual temperature, pressure, speed and time, plus actual current and
 * power, taken from MQTT messages. Outside the designer, OnApplyTemplate makes the control its own
 * DataContext. It then creates an ICClient from the connection properties, with a fresh GUID id
 * and a topic string built from LineNo. Each MessageReceived payload is read as JSON into a
 * MixerMonitor, and its ten values are copied into notifying properties that the template binds
 * to. Loaded and Unloaded open and close the current client, and the Connected and Disconnected
 * handlers are empty.
 */
using Common;
using ICMQTT;
using MQTTJsonFormat.MWS;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using CustomControl.UserClass;
using System.ComponentModel;
using ScreenMonitor.Properties;
using MQTTJsonFormat;

namespace ScreenMonitor.MModule.cControl
{
    public class ccMixerMonitor : System.Windows.Controls.Control, INotifyPropertyChanged
    {
        static ccMixerMonitor()
        {
            // Selects the template defined for ccMixerMonitor rather than the base Control style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccMixerMonitor), new FrameworkPropertyMetadata(typeof(ccMixerMonitor)));
        }

        /// <summary>
        /// The handlers read the field when the event fires, so Open is skipped if OnApplyTemplate
        /// has not yet created a client.
        /// </summary>
        public ccMixerMonitor()
        {
            // 卸载时断开 MQTT 连接，再次加载时重新连接
            Loaded += (s, e) => { if (icmqttRealTime != null) icmqttRealTime.Open(); };
            Unloaded += (s, e) => { if (icmqttRealTime != null) icmqttRealTime.Close(); };
        }

        /// <summary>
        /// Read only when OnApplyTemplate formats the topic; LineNo 3 gives
        /// monitor/json/M/3/ProcessRealTime, and a later change has no effect until the template is
        /// applied again.
        /// </summary>
        public static readonly DependencyProperty LineNoProperty =
         DependencyProperty.Register("LineNo", typeof(int), typeof(ccMixerMonitor),
                               new PropertyMetadata(0));

        public int LineNo
        {
            get { return (int)GetValue(LineNoProperty); }
            set { SetValue(LineNoProperty, value); }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged for the monitor values and is skipped when no handler is
        /// attached.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #region monitor
        /// <summary>
        /// The monitor values are plain properties, not dependency properties, and are set from
        /// MessageReceived without going through the Dispatcher; each setter raises PropertyChanged
        /// even when the value is unchanged.
        /// </summary>
        private decimal _SetTemp;
        public decimal SetTemp
        {
            get { return _SetTemp; }
            set
            {
                _SetTemp = value;
                OnPropertyChanged("SetTemp");
            }
        }

        private decimal _ActTemp;
        public decimal ActTemp
        {
            get { return _ActTemp; }
            set
            {
                _ActTemp = value;
                OnPropertyChanged("ActTemp");
            }
        } 
        
        private decimal _SetPressure;
        public decimal SetPressure
        {
            get { return _SetPressure; }
            set
            {
                _SetPressure = value;
                OnPropertyChanged("SetPressure");
            }
        }

        private decimal _ActPressure;
        public decimal ActPressure
        {
            get { return _ActPressure; }
            set
            {
                _ActPressure = value;
                OnPropertyChanged("ActPressure");
            }
        }


        private decimal _SetSpeed;
        public decimal SetSpeed
        {
            get { return _SetSpeed; }
            set
            {
                _SetSpeed = value;
                OnPropertyChanged("SetSpeed");
            }
        }

        private decimal _ActSpeed;
        public decimal ActSpeed
        {
            get { return _ActSpeed; }
            set
            {
                _ActSpeed = value;
                OnPropertyChanged("ActSpeed");
            }
        } 

        private decimal _SetTime;
        public decimal SetTime
        {
            get { return _SetTime; }
            set
            {
                _SetTime = value;
                OnPropertyChanged("SetTime");
            }
        }

        private decimal _ActTime;
        public decimal ActTime
        {
            get { return _ActTime; }
            set
            {
                _ActTime = value;
                OnPropertyChanged("ActTime");
            }
        }

        /// <summary>
        /// Current and power have only an actual value, with no set counterpart.
        /// </summary>
        private decimal _ActCurrent;
        public decimal ActCurrent
        {
            get { return _ActCurrent; }
            set
            {
                _ActCurrent = value;
                OnPropertyChanged("ActCurrent");
            }
        }


        private decimal _ActPower;
        public decimal ActPower
        {
            get { return _ActPower; }
            set
            {
                _ActPower = value;
                OnPropertyChanged("ActPower");
            }
        }
        #endregion

        /// <summary>
        /// IP, port, uid and pwd are copied into ClientOptions only in OnApplyTemplate; changing
        /// them later does not reconnect.
        /// </summary>
        public static readonly DependencyProperty IPProperty =
    DependencyProperty.Register("IP", typeof(string), typeof(ccMixerMonitor),
                                 new PropertyMetadata(string.Empty));
        public string IP
        {
            get { return (string)GetValue(IPProperty); }
            set { SetValue(IPProperty, value); }
        }

        public static readonly DependencyProperty portProperty =
    DependencyProperty.Register("port", typeof(int), typeof(ccMixerMonitor),
                                 new PropertyMetadata(0));
        public int port
        {
            get { return (int)GetValue(portProperty); }
            set { SetValue(portProperty, value); }
        }

        public static readonly DependencyProperty pwdProperty =
    DependencyProperty.Register("pwd", typeof(string), typeof(ccMixerMonitor),
                                 new PropertyMetadata(string.Empty));
        public string pwd
        {
            get { return (string)GetValue(pwdProperty); }
            set { SetValue(pwdProperty, value); }
        }


        public static readonly DependencyProperty uidProperty =
    DependencyProperty.Register("uid", typeof(string), typeof(ccMixerMonitor),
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
            DependencyProperty.Register("SubTopic", typeof(string), typeof(ccMixerMonitor),
                                 new PropertyMetadata(string.Empty));
        public string SubTopic
        {
            get { return (string)GetValue(SubTopicProperty); }
            set { SetValue(SubTopicProperty, value); }
        }

        public static readonly DependencyProperty formatProperty =
    DependencyProperty.Register("format", typeof(string), typeof(ccMixerMonitor),
                                 new PropertyMetadata(string.Empty));
        public string format
        {
            get { return (string)GetValue(formatProperty); }
            set { SetValue(formatProperty, value); }
        }



        /// <summary>
        /// Null until OnApplyTemplate succeeds outside design mode.
        /// </summary>
        private ICMQTT.ICClient icmqttRealTime;
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            if (!System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
            {
                // Set before the try, so the DataContext is replaced even when building the client
                // fails.
                this.DataContext = this;

                try
                {
                    // 模板再次应用时先断开原连接
                    if (icmqttRealTime != null)
                        icmqttRealTime.Close();
                    // The second argument is a topic string formatted from LineNo; the GUID client
                    // id keeps instances and successive template applications apart.
                    icmqttRealTime = new ICClient(new ClientOptions()
                    {
                        clientId = Guid.NewGuid().ToString(),
                        IP = IP,
                        port = port,
                        pwd = pwd,
                        uid = uid
                    }, string.Format("monitor/json/M/{0}/ProcessRealTime", LineNo));
                    // MessageReceived delivers the payload as a string; Connected and Disconnected
                    // share the parameterless DisconnectedEventHandler delegate.
                    icmqttRealTime.MessageReceived += new ICClient.AsyncCompleteEventHandler(icmqttSystem_MessageReceived);
                    icmqttRealTime.Disconnected += new ICClient.DisconnectedEventHandler(icmqttSystem_Disconnected);
                    icmqttRealTime.Connected += new ICClient.DisconnectedEventHandler(icmqttSystem_Connected);
                }
                catch (Exception e)
                {
                    // If the ICClient constructor throws, the error is logged and the field keeps
                    // the previous, already closed client.
                    global::Common.Log.GetIns().WriteErrorLog(e);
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
        /// Malformed JSON throws into the catch and is logged, and a payload that deserializes to
        /// null is ignored; in both cases the screen keeps the previous values.
        /// </summary>
        private void icmqttSystem_MessageReceived(string SubMsg)
        {
            try
            { 
                var jsonSerializer = new JsonSerializer();
                StringReader sr = new StringReader(SubMsg);
                // A default JsonSerializer is used, so properties absent from the JSON keep
                // whatever value MixerMonitor is constructed with, and those values are still
                // copied below.
                object o = jsonSerializer.Deserialize(new JsonTextReader(sr), typeof(MixerMonitor));
                MixerMonitor mixerMonitor = o as MixerMonitor;
                if (mixerMonitor != null)
                {
                    // Each assignment raises its own PropertyChanged, so bindings update one value
                    // at a time rather than as a single snapshot.
                    SetTemp = mixerMonitor.SetTemp;
                    ActTemp = mixerMonitor.ActTemp;

                    SetPressure = mixerMonitor.SetPressure;
                    ActPressure = mixerMonitor.ActPressure;

                    SetSpeed = mixerMonitor.SetSpeed;
                    ActSpeed = mixerMonitor.ActSpeed;

                    SetTime = mixerMonitor.SetTime;
                    ActTime = mixerMonitor.ActTime;

                    ActCurrent = mixerMonitor.ActCurrent;

                    ActPower = mixerMonitor.ActPower;
                }

            }
            catch (Exception ex)
            {
                // Logged and not rethrown, so the exception never propagates back into ICClient.
                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }

    }
}
