/*
 * Shows a work-order schedule table of up to six rows for one line number, filled from MQTT JSON
 * messages. In OnApplyTemplate, ccWoSchedule builds six row objects and sets itself as
 * DataContext, so the template can bind to WorkOrderNotify_01 through _06 and the column titles.
 * It then builds a client for a topic derived from LineNo. Each message first blanks all six rows,
 * then deserializes a JSON array of MQTTJsonFormat.WoSchedule and copies the entries into the rows
 * in order. Rows are nested WoSchedule objects that raise PropertyChanged per field, so they
 * update in place, and Loaded and Unloaded open and close the client.
 */
using Common;
using ICMQTT;

namespace ScreenMonitor.MModule.cControl
{
    using MQTTJsonFormat;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Derives directly from Control and keys its default style to itself, so its template must
    /// come from a style for ccWoSchedule. The rows are exposed as properties, and the control
    /// itself does not implement change notification.
    /// </summary>
    public class ccWoSchedule : Control
    {
        public static readonly DependencyProperty LineNoProperty;
        /// <summary>
        /// Header texts for the table columns. The defaults are Chinese labels for serial number,
        /// work order number and batch, and any instance may override them.
        /// </summary>
        public static readonly DependencyProperty SerialTitleProperty;
        public static readonly DependencyProperty WorkOrderTitleProperty;
        public static readonly DependencyProperty BatchTitleProperty;

        /// <summary>
        /// Assigns every static DependencyProperty field once per type, including the connection
        /// fields declared at the end of the class.
        /// </summary>
        static ccWoSchedule()
        {
            LineNoProperty = DependencyProperty.Register("LineNo", typeof(int), typeof(ccWoSchedule), new UIPropertyMetadata(0));
            SerialTitleProperty = DependencyProperty.Register("SerialTitle", typeof(string), typeof(ccWoSchedule), new UIPropertyMetadata("序号"));
            WorkOrderTitleProperty = DependencyProperty.Register("WorkOrderTitle", typeof(string), typeof(ccWoSchedule), new UIPropertyMetadata("工单编号"));
            BatchTitleProperty = DependencyProperty.Register("BatchTitle", typeof(string), typeof(ccWoSchedule), new UIPropertyMetadata("批次"));

            IPProperty = DependencyProperty.Register("IP", typeof(string), typeof(ccWoSchedule), new PropertyMetadata(string.Empty));
            portProperty = DependencyProperty.Register("port", typeof(int), typeof(ccWoSchedule), new PropertyMetadata(0));
            pwdProperty = DependencyProperty.Register("pwd", typeof(string), typeof(ccWoSchedule), new PropertyMetadata(string.Empty));
            uidProperty = DependencyProperty.Register("uid", typeof(string), typeof(ccWoSchedule), new PropertyMetadata(string.Empty));
            SubTopicProperty = DependencyProperty.Register("SubTopic", typeof(string), typeof(ccWoSchedule), new PropertyMetadata(string.Empty));
            formatProperty = DependencyProperty.Register("format", typeof(string), typeof(ccWoSchedule), new PropertyMetadata(string.Empty));
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ccWoSchedule), new FrameworkPropertyMetadata(typeof(ccWoSchedule)));
        }

        /// <summary>
        /// Both handlers do nothing until OnApplyTemplate creates a client, and Open is called from
        /// nowhere else in this class.
        /// </summary>
        public ccWoSchedule()
        {
            // 卸载时断开 MQTT 连接，再次加载时重新连接
            Loaded += (s, e) => { if (icmqttRealTime != null) icmqttRealTime.Open(); };
            Unloaded += (s, e) => { if (icmqttRealTime != null) icmqttRealTime.Close(); };
        }


        /// <summary>
        /// Line number in the topic. It is read only in OnApplyTemplate, so later changes do not
        /// retarget an existing client.
        /// </summary>
        public int LineNo
        {
            get
            {
                return (int)this.GetValue(ccWoSchedule.LineNoProperty);
            }
            set
            {
                this.SetValue(ccWoSchedule.LineNoProperty, value);
            }
        }
        public string SerialTitle
        {
            get
            {
                return (string)this.GetValue(ccWoSchedule.SerialTitleProperty);
            }
            set
            {
                this.SetValue(ccWoSchedule.SerialTitleProperty, value);
            }
        }

        public string WorkOrderTitle
        {
            get
            {
                return (string)this.GetValue(ccWoSchedule.WorkOrderTitleProperty);
            }
            set
            {
                this.SetValue(ccWoSchedule.WorkOrderTitleProperty, value);
            }
        }

        public string BatchTitle
        {
            get
            {
                return (string)this.GetValue(ccWoSchedule.BatchTitleProperty);
            }
            set
            {
                this.SetValue(ccWoSchedule.BatchTitleProperty, value);
            }
        }
        /// <summary>
        /// Six fixed row slots bound by the template. They stay null until OnApplyTemplate assigns
        /// them, and the message handler dereferences them without checks. It can do so because the
        /// handler is attached only to clients created after the rows are assigned.
        /// </summary>
        public WoSchedule WorkOrderNotify_01 { get; set; }

        public WoSchedule WorkOrderNotify_02 { get; set; }

        public WoSchedule WorkOrderNotify_03 { get; set; }

        public WoSchedule WorkOrderNotify_04 { get; set; }

        public WoSchedule WorkOrderNotify_05 { get; set; }

        public WoSchedule WorkOrderNotify_06 { get; set; }

        /// <summary>
        /// Broker settings are copied into ClientOptions when the template is applied. Later
        /// changes take effect only after the template is applied again.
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
            // Rows are rebuilt before the design-mode check, so the designer also gets six empty
            // rows. Reapplying the template replaces them with fresh blank instances.
            WorkOrderNotify_01 = new WoSchedule();
            WorkOrderNotify_02 = new WoSchedule();
            WorkOrderNotify_03 = new WoSchedule();
            WorkOrderNotify_04 = new WoSchedule();
            WorkOrderNotify_05 = new WoSchedule();
            WorkOrderNotify_06 = new WoSchedule();
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                // A self DataContext lets the template bind by name to the row slots and title
                // properties. It is set outside the try, so it holds even if client setup fails.
                this.DataContext = this;
                try
                {
                    // 模板再次应用时先断开原连接
                    if (icmqttRealTime != null)
                        icmqttRealTime.Close();
                    // Example: LineNo 4 gives monitor/json/M/4/WoSchedule. A new GUID client id is
                    // generated each time the template is applied.
                    this.icmqttRealTime = new ICClient(new ClientOptions
                    {
                        clientId = Guid.NewGuid().ToString(),
                        IP = this.IP,
                        port = this.port,
                        pwd = this.pwd,
                        uid = this.uid
                    }, string.Format("monitor/json/M/{0}/WoSchedule", this.LineNo));



                    // Handlers are attached after the rows exist, so any message from this client
                    // finds all six rows assigned.
                    icmqttRealTime.MessageReceived += new ICClient.AsyncCompleteEventHandler(this.icmqttSystem_MessageReceived);
                    icmqttRealTime.Disconnected += new ICClient.DisconnectedEventHandler(this.icmqttSystem_Disconnected);
                    icmqttRealTime.Connected += new ICClient.DisconnectedEventHandler(this.icmqttSystem_Connected);
                }
                catch (Exception exception)
                {
                    // Client setup failures are logged and swallowed, and the rows remain blank.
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
        /// Expects a JSON array. A null payload or malformed JSON throws and is logged, and JSON
        /// null leaves the rows empty.
        /// </summary>
        private void icmqttSystem_MessageReceived(string SubMsg)
        {
            try
            {
                // Clearing happens before parsing, which is why a failed parse or an empty array
                // leaves the table blank rather than still showing the previous schedule.
                WorkOrderNotify_01.Dispose();
                WorkOrderNotify_02.Dispose();
                WorkOrderNotify_03.Dispose();
                WorkOrderNotify_04.Dispose();
                WorkOrderNotify_05.Dispose();
                WorkOrderNotify_06.Dispose();
                JsonSerializer serializer = new JsonSerializer();
                StringReader textReader = new StringReader(SubMsg);
                // Fully qualified because, inside this class, the bare name WoSchedule means the
                // nested row class.
                object obj2 = serializer.Deserialize(new JsonTextReader(textReader), typeof(List<MQTTJsonFormat.WoSchedule>));

                var workOrderList = obj2 as List<MQTTJsonFormat.WoSchedule>;

                if (workOrderList != null)
                {
                    // Entry i fills slot i+1, so entries 0 to 5 fill slots 01 to 06 and any
                    // entries after the sixth are ignored. A list shorter than six leaves the
                    // later slots empty.
                    for (var i = 0; i < workOrderList.Count; i++)
                    {
                        // Each case copies the same five payload fields into a different slot. A
                        // seventh row would need a new property, a new instance in
                        // OnApplyTemplate, a new Dispose call above and a new case here.
                        switch (i)
                        {
                            case 0:
                                // SerialNo is the 1-based position in the message, not a payload
                                // field: entry 0 shows 1 and entry 5 shows 6.
                                WorkOrderNotify_01.SerialNo = (i + 1).ToString();
                                WorkOrderNotify_01.WorkOrderNo = workOrderList[i].WorkOrderNo;
                                WorkOrderNotify_01.Batch = workOrderList[i].Batch;
                                WorkOrderNotify_01.FormulaName = workOrderList[i].FormulaName;
                                WorkOrderNotify_01.FormulaNo = workOrderList[i].FormulaNo;
                                // OrderState is copied as an int. Each assignment raises
                                // PropertyChanged on the row, so the bound cells update one field
                                // at a time.
                                WorkOrderNotify_01.OrderState = workOrderList[i].OrderState;
                                break;
                            case 1:
                                WorkOrderNotify_02.SerialNo = (i + 1).ToString();
                                WorkOrderNotify_02.WorkOrderNo = workOrderList[i].WorkOrderNo;
                                WorkOrderNotify_02.Batch = workOrderList[i].Batch;
                                WorkOrderNotify_02.FormulaName = workOrderList[i].FormulaName;
                                WorkOrderNotify_02.FormulaNo = workOrderList[i].FormulaNo;
                                WorkOrderNotify_02.OrderState = workOrderList[i].OrderState;
                                break;
                            case 2:
                                WorkOrderNotify_03.SerialNo = (i + 1).ToString();
                                WorkOrderNotify_03.WorkOrderNo = workOrderList[i].WorkOrderNo;
                                WorkOrderNotify_03.Batch = workOrderList[i].Batch;
                                WorkOrderNotify_03.FormulaName = workOrderList[i].FormulaName;
                                WorkOrderNotify_03.FormulaNo = workOrderList[i].FormulaNo;
                                WorkOrderNotify_03.OrderState = workOrderList[i].OrderState;
                                break;
                            case 3:
                                WorkOrderNotify_04.SerialNo = (i + 1).ToString();
                                WorkOrderNotify_04.WorkOrderNo = workOrderList[i].WorkOrderNo;
                                WorkOrderNotify_04.Batch = workOrderList[i].Batch;
                                WorkOrderNotify_04.FormulaName = workOrderList[i].FormulaName;
                                WorkOrderNotify_04.FormulaNo = workOrderList[i].FormulaNo;
                                WorkOrderNotify_04.OrderState = workOrderList[i].OrderState;

                                break;
                            case 4:
                                WorkOrderNotify_05.SerialNo = (i + 1).ToString();
                                WorkOrderNotify_05.WorkOrderNo = workOrderList[i].WorkOrderNo;
                                WorkOrderNotify_05.Batch = workOrderList[i].Batch;
                                WorkOrderNotify_05.FormulaName = workOrderList[i].FormulaName;
                                WorkOrderNotify_05.FormulaNo = workOrderList[i].FormulaNo;
                                WorkOrderNotify_05.OrderState = workOrderList[i].OrderState;
                                break;
                            case 5:
                                WorkOrderNotify_06.SerialNo = (i + 1).ToString();
                                WorkOrderNotify_06.WorkOrderNo = workOrderList[i].WorkOrderNo;
                                WorkOrderNotify_06.Batch = workOrderList[i].Batch;
                                WorkOrderNotify_06.FormulaName = workOrderList[i].FormulaName;
                                WorkOrderNotify_06.FormulaNo = workOrderList[i].FormulaNo;
                                WorkOrderNotify_06.OrderState = workOrderList[i].OrderState;
                                break;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // The error is logged and the message dropped, and rows blanked above stay blank.
                Log.GetIns().WriteErrorLog(exception, Log.LogType.All);
            }
        }

        /// <summary>
        /// Row model for one table line. Each setter raises PropertyChanged, even when the value is
        /// unchanged, so a row object can be bound once and refilled in place.
        /// </summary>
        public class WoSchedule : INotifyPropertyChanged, IDisposable
        {
            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// Silent when nothing is bound. The names passed in must match the property names used
            /// by the template bindings.
            /// </summary>
            private void OnPropertyChanged(string propertyName)
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }

            /// <summary>
            /// Fields start empty and OrderState starts at 0, the same values Dispose restores, so
            /// a new row and a cleared row look alike.
            /// </summary>
            string _SerialNo = "";
            public string SerialNo
            {
                get { return _SerialNo; }
                set { _SerialNo = value; OnPropertyChanged("SerialNo"); }
            }

            string _WorkOrderNo = "";
            public string WorkOrderNo
            {
                get { return _WorkOrderNo; }
                set { _WorkOrderNo = value; OnPropertyChanged("WorkOrderNo"); }
            }

            string _FormulaNo = "";
            public string FormulaNo
            {
                get { return _FormulaNo; }
                set { _FormulaNo = value; OnPropertyChanged("FormulaNo"); }
            }

            string _FormulaName = "";
            public string FormulaName
            {
                get { return _FormulaName; }
                set { _FormulaName = value; OnPropertyChanged("FormulaName"); }
            }

            string _Batch = "";
            public string Batch
            {
                get { return _Batch; }
                set { _Batch = value; OnPropertyChanged("Batch"); }
            }

            int _OrderState = 0;
            public int OrderState
            {
                get { return _OrderState; }
                set { _OrderState = value; OnPropertyChanged("OrderState"); }
            }

            /// <summary>
            /// Resets every field to its default rather than releasing resources, so the row stays
            /// usable and is refilled by the next message. Repeated calls only raise the same
            /// notifications again.
            /// </summary>
            public void Dispose()
            {
                Batch = "";
                WorkOrderNo = "";
                SerialNo = "";
                OrderState = 0;
                FormulaName = "";
                FormulaNo = "";
            }
        };

        /// <summary>
        /// Current client. It is null until OnApplyTemplate builds one and is replaced each time
        /// the template is applied, after the old one is closed.
        /// </summary>
        private ICClient icmqttRealTime;
        public static readonly DependencyProperty IPProperty;
        public static readonly DependencyProperty portProperty;
        public static readonly DependencyProperty pwdProperty;
        public static readonly DependencyProperty SubTopicProperty;
        public static readonly DependencyProperty uidProperty;
        public static readonly DependencyProperty formatProperty;
    }
}
