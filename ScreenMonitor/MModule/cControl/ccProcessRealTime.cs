/*
 * Shows the set-point and actual values of one line's current process step, together with its work
 * order and batch, updated from JSON objects received over MQTT. During initialization the control
 * creates two empty ProcessParameter holders and makes itself the DataContext. It then builds a
 * client for monitor/json/M/{LineNo}/ProcessRealTime using the shared AppSetting connection
 * values. Each message is deserialized into a ProcessRealTime, and its fields are copied into the
 * existing holders, so bindings to SetProcess and ActualProcess keep pointing at the same objects.
 * Work order and batch are plain properties that notify through the control's own
 * INotifyPropertyChanged.
 */
using ICMQTT;
using MQTTJsonFormat.MWS;
using Newtonsoft.Json;
using ScreenMonitor.MModule.tMC;
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace ScreenMonitor.MModule.cControl
{
    /// <summary>
    /// Combines dependency properties for the layout texts with INotifyPropertyChanged for the
    /// values that come from messages.
    /// </summary>
    public class ccProcessRealTime : Control, INotifyPropertyChanged
    {
        #region 依赖属性
        /// <summary>
        /// Read once in OnInitialized to build the topic. With LineNo 3 the subscription is
        /// monitor/json/M/3/ProcessRealTime, and setting LineNo after initialization does not move
        /// it.
        /// </summary>
        public static readonly DependencyProperty LineNoProperty = DependencyProperty.Register(nameof(LineNo), typeof(int), typeof(ccProcessRealTime), new UIPropertyMetadata(0));
        /// <summary>
        /// Column and row headers with default labels for the template; each can be overridden per
        /// instance.
        /// </summary>
        public static readonly DependencyProperty MixerTitleProperty = DependencyProperty.Register(nameof(MixerTitle), typeof(string), typeof(ccProcessRealTime), new UIPropertyMetadata("密炼机"));
        public static readonly DependencyProperty SettingTitleProperty = DependencyProperty.Register(nameof(SettingTitle), typeof(string), typeof(ccProcessRealTime), new UIPropertyMetadata("设定值"));
        public static readonly DependencyProperty ActualTitleProperty = DependencyProperty.Register(nameof(ActualTitle), typeof(string), typeof(ccProcessRealTime), new UIPropertyMetadata("实际值"));
        public static readonly DependencyProperty CurrentTitleProperty = DependencyProperty.Register(nameof(CurrentTitle), typeof(string), typeof(ccProcessRealTime), new UIPropertyMetadata("电流"));
        public static readonly DependencyProperty PowerTitleProperty = DependencyProperty.Register(nameof(PowerTitle), typeof(string), typeof(ccProcessRealTime), new UIPropertyMetadata("功率"));
        public static readonly DependencyProperty PressureTitleProperty = DependencyProperty.Register(nameof(PressureTitle), typeof(string), typeof(ccProcessRealTime), new UIPropertyMetadata("压力"));
        public static readonly DependencyProperty SpeedTitleProperty = DependencyProperty.Register(nameof(SpeedTitle), typeof(string), typeof(ccProcessRealTime), new UIPropertyMetadata("速度"));
        public static readonly DependencyProperty TemperatureTitleProperty = DependencyProperty.Register(nameof(TemperatureTitle), typeof(string), typeof(ccProcessRealTime), new UIPropertyMetadata("温度"));
        public static readonly DependencyProperty TimeTitleProperty = DependencyProperty.Register(nameof(TimeTitle), typeof(string), typeof(ccProcessRealTime), new UIPropertyMetadata("时间"));
        public static readonly DependencyProperty TypeTitleProperty = DependencyProperty.Register(nameof(TypeTitle), typeof(string), typeof(ccProcessRealTime), new UIPropertyMetadata("步骤"));

        public int LineNo
        {
            get { return (int)GetValue(LineNoProperty); }
            set { SetValue(LineNoProperty, value); }
        }

        public string MixerTitle
        {
            get { return (string)GetValue(MixerTitleProperty); }
            set { SetValue(MixerTitleProperty, value); }
        }

        public string SettingTitle
        {
            get { return (string)GetValue(SettingTitleProperty); }
            set { SetValue(SettingTitleProperty, value); }
        }

        public string ActualTitle
        {
            get { return (string)GetValue(ActualTitleProperty); }
            set { SetValue(ActualTitleProperty, value); }
        }

        public string CurrentTitle
        {
            get { return (string)GetValue(CurrentTitleProperty); }
            set { SetValue(CurrentTitleProperty, value); }
        }

        public string PowerTitle
        {
            get { return (string)GetValue(PowerTitleProperty); }
            set { SetValue(PowerTitleProperty, value); }
        }

        public string PressureTitle
        {
            get { return (string)GetValue(PressureTitleProperty); }
            set { SetValue(PressureTitleProperty, value); }
        }

        public string SpeedTitle
        {
            get { return (string)GetValue(SpeedTitleProperty); }
            set { SetValue(SpeedTitleProperty, value); }
        }

        public string TemperatureTitle
        {
            get { return (string)GetValue(TemperatureTitleProperty); }
            set { SetValue(TemperatureTitleProperty, value); }
        }

        public string TimeTitle
        {
            get { return (string)GetValue(TimeTitleProperty); }
            set { SetValue(TimeTitleProperty, value); }
        }

        public string TypeTitle
        {
            get { return (string)GetValue(TypeTitleProperty); }
            set { SetValue(TypeTitleProperty, value); }
        }

        #endregion

        #region 属性
        /// <summary>
        /// Work order and batch are replaced on every decoded message. Even when the payload omits
        /// them, they take whatever values the deserialized object holds.
        /// </summary>
        private string _WorkOrderNo = "";
        public string WorkOrderNo
        {
            get { return _WorkOrderNo; }
            set { _WorkOrderNo = value; OnPropertyChanged(nameof(WorkOrderNo)); }
        }
        private int _Batch = 0;
        public int Batch
        {
            get { return _Batch; }
            set { _Batch = value; OnPropertyChanged(nameof(Batch)); }
        }
        /// <summary>
        /// Both holders are created once in OnInitialized and never replaced. Messages update their
        /// fields in place, which is why these two properties need no change notification of their
        /// own.
        /// </summary>
        public ProcessParameter SetProcess { get; set; }
        public ProcessParameter ActualProcess { get; set; }
        #endregion

        #region 订阅
        /// <summary>
        /// Built in OnInitialized. It stays null in design mode or if construction threw.
        /// </summary>
        ICClient icmqttRealTime;
        #endregion

        /// <summary>
        /// Points the default style key at this type, so WPF looks up a theme style keyed to
        /// ccProcessRealTime for its template.
        /// </summary>
        static ccProcessRealTime()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccProcessRealTime), new FrameworkPropertyMetadata(typeof(ccProcessRealTime)));
        }

        /// <summary>
        /// Serves WorkOrderNo and Batch. The dependency properties above notify through WPF's own
        /// property system instead.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Initialization happens once per instance, so the holders and the client are each built a
        /// single time, unlike ccProcess, which rebuilds on every template application.
        /// </summary>
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            // The holders are created before the design-mode check, so the template has objects to
            // bind to in the designer too. They also already exist when the message handler first
            // uses them.
            SetProcess = new ProcessParameter();
            ActualProcess = new ProcessParameter();

            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                // Lets template bindings resolve paths such as SetProcess.Temperature or
                // MixerTitle against the control itself.
                this.DataContext = this;

                try
                {
                    ClientOptions options = new ClientOptions();
                    options.clientId = Guid.NewGuid().ToString();
                    // Connection values come from the shared AppSetting rather than from
                    // per-control properties, so every instance uses the same broker settings and
                    // only the topic differs.
                    options.IP = AppSetting.IP;
                    options.port = AppSetting.port;
                    options.pwd = AppSetting.pwd;
                    options.uid = AppSetting.uid;

                    // This class has no Loaded or Unloaded handlers, so the client is neither
                    // reopened nor closed as the control leaves or rejoins the visual tree.
                    icmqttRealTime = new ICClient(options, string.Format("monitor/json/M/{0}/ProcessRealTime", LineNo));
                    icmqttRealTime.MessageReceived += icmqttSystem_MessageReceived;
                    icmqttRealTime.Disconnected += icmqttSystem_Disconnected;
                    icmqttRealTime.Connected += icmqttSystem_Connected;
                }
                catch (Exception ex)
                {
                    // A failure here is logged and leaves the control with no client, so the
                    // displayed values stay at their defaults.
                    global::Common.Log.GetIns().WriteErrorLog(ex);
                }
            }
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
                var jsonSer = new JsonSerializer();
                var sr = new StringReader(SubMsg);
                // Expects a single JSON object, not an array. A JSON null yields a null object and
                // nothing is updated, while malformed text throws and is logged below.
                object o = jsonSer.Deserialize(new JsonTextReader(sr), typeof(ProcessRealTime));
                var process = o as ProcessRealTime;
                if (process != null)
                {
                    WorkOrderNo = process.WorkOrderNo;
                    Batch = process.Batch;

                    // A missing section leaves its previous values on screen. If a message carries
                    // only ActualProcess, the set-point fields keep what an earlier message gave
                    // them.
                    if (process.SetProcess != null)
                    {
                        // Each assignment raises its own PropertyChanged, so a bound view may
                        // refresh field by field in this order.
                        SetProcess.Current = process.SetProcess.Current;
                        SetProcess.Power = process.SetProcess.Power;
                        SetProcess.Pressure = process.SetProcess.Pressure;
                        SetProcess.Speed = process.SetProcess.Speed;
                        SetProcess.Temperature = process.SetProcess.Temperature;
                        SetProcess.Time = process.SetProcess.Time;
                        SetProcess.Type = process.SetProcess.Type;
                    }
                    if (process.ActualProcess != null)
                    {
                        ActualProcess.Current = process.ActualProcess.Current;
                        ActualProcess.Power = process.ActualProcess.Power;
                        ActualProcess.Pressure = process.ActualProcess.Pressure;
                        ActualProcess.Speed = process.ActualProcess.Speed;
                        ActualProcess.Temperature = process.ActualProcess.Temperature;
                        ActualProcess.Time = process.ActualProcess.Time;
                        ActualProcess.Type = process.ActualProcess.Type;
                    }
                }
            }
            catch (Exception e)
            {
                // An exception partway through leaves the fields assigned so far updated and the
                // rest unchanged.
                global::Common.Log.GetIns().WriteErrorLog(e);
            }
        }

        #region 子类
        /// <summary>
        /// One parameter set, used both for the target values and for the measured values. Type is
        /// an int and the six readings are decimals, all starting at 0.
        /// </summary>
        public class ProcessParameter : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;
            private void OnPropertyChanged(string propertyName)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
            /// <summary>
            /// Every setter raises PropertyChanged even when the new value equals the old one, so
            /// each applied message refreshes every bound field.
            /// </summary>
            private int _Type = 0;
            public int Type
            {
                get { return _Type; }
                set { _Type = value; OnPropertyChanged(nameof(Type)); }
            }
            private decimal _Temperature = 0;
            public decimal Temperature
            {
                get { return _Temperature; }
                set { _Temperature = value; OnPropertyChanged(nameof(Temperature)); }
            }
            private decimal _Pressure = 0;
            public decimal Pressure
            {
                get { return _Pressure; }
                set { _Pressure = value; OnPropertyChanged(nameof(Pressure)); }
            }
            private decimal _Speed = 0;
            public decimal Speed
            {
                get { return _Speed; }
                set { _Speed = value; OnPropertyChanged(nameof(Speed)); }
            }
            private decimal _Time = 0;
            public decimal Time
            {
                get { return _Time; }
                set { _Time = value; OnPropertyChanged(nameof(Time)); }
            }
            private decimal _Current = 0;
            public decimal Current
            {
                get { return _Current; }
                set { _Current = value; OnPropertyChanged(nameof(Current)); }
            }
            private decimal _Power = 0;
            public decimal Power
            {
                get { return _Power; }
                set { _Power = value; OnPropertyChanged(nameof(Power)); }
            }
        }
        #endregion
    }
}
