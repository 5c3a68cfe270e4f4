/*
 * A WPF control that shows stock levels for up to three material buckets on one mixer line,
 * received over MQTT. Applying the template creates three fresh Stock slots. Outside the designer
 * it then sets the control as its own DataContext and builds an ICMQTT client subscribed to the
 * line's BucketStock topic, closing any client left from a previous application. Each message
 * clears all three slots and refills them from a JSON array in list order, while Loaded and
 * Unloaded reopen and close the client.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Common;
using ICMQTT;

namespace ScreenMonitor.MModule.cControl
{
    public class ccMaterialStock : Control
    {
        #region ICMQTT Client
        /// <summary>
        /// Null until OnApplyTemplate runs outside design mode; the Loaded and Unloaded lambdas
        /// skip it while it is null.
        /// </summary>
        ICMQTT.ICClient icmqttRealTime;
        #endregion

        #region DependencyProperty
        //线体
        public static readonly DependencyProperty LineNoProperty =
            DependencyProperty.Register("LineNo", typeof(int), typeof(ccMaterialStock),
            new UIPropertyMetadata(0));
        /// <summary>
        /// Read only when the template is applied: LineNo 3 subscribes to
        /// monitor/json/M/3/BucketStock, and a later change has no effect until the template is
        /// applied again.
        /// </summary>
        public int LineNo
        {
            get { return (int)GetValue(LineNoProperty); }
            set { SetValue(LineNoProperty, value); }
        }
        #endregion
        #region DP属性
        /// <summary>
        /// Ip
        /// </summary>
        /// <returns></returns>
        public static readonly DependencyProperty IPProperty = DependencyProperty.Register("IP", typeof(string), typeof(ccMaterialStock), new PropertyMetadata(string.Empty));
        /// <summary>
        /// Ip
        /// </summary>
        /// <returns></returns>
        public string IP
        {
            // IP, port, uid and pwd are read once, when the client is constructed, and are passed
            // into its options unchanged.
            get { return (string)GetValue(IPProperty); }
            set { SetValue(IPProperty, value); }
        }
        /// <summary>
        /// 端口
        /// </summary>
        /// <returns></returns>
        public static readonly DependencyProperty portProperty = DependencyProperty.Register("port", typeof(int), typeof(ccMaterialStock), new PropertyMetadata(0));
        /// <summary>
        /// 端口
        /// </summary>
        /// <returns></returns>
        public int port
        {
            get { return (int)GetValue(portProperty); }
            set { SetValue(portProperty, value); }
        }

        /// <summary>
        /// 密码
        /// </summary>
        /// <returns></returns>
        public static readonly DependencyProperty pwdProperty = DependencyProperty.Register("pwd", typeof(string), typeof(ccMaterialStock), new PropertyMetadata(string.Empty));
        /// <summary>
        /// 密码
        /// </summary>
        /// <returns></returns>
        public string pwd
        {
            get { return (string)GetValue(pwdProperty); }
            set { SetValue(pwdProperty, value); }
        }

        /// <summary>
        /// 用户
        /// </summary>
        /// <returns></returns>
        public static readonly DependencyProperty uidProperty = DependencyProperty.Register("uid", typeof(string), typeof(ccMaterialStock), new PropertyMetadata(string.Empty));
        /// <summary>
        /// 用户
        /// </summary>
        /// <returns></returns>
        public string uid
        {
            get { return (string)GetValue(uidProperty); }
            set { SetValue(uidProperty, value); }
        }

        /// <summary>
        /// 订阅主题
        /// </summary>
        /// <returns></returns>
        public static readonly DependencyProperty SubTopicProperty = DependencyProperty.Register("SubTopic", typeof(string), typeof(ccMaterialStock), new PropertyMetadata(string.Empty));
        /// <summary>
        /// 订阅主题
        /// </summary>
        /// <returns></returns>
        public string SubTopic
        {
            get { return (string)GetValue(SubTopicProperty); }
            set { SetValue(SubTopicProperty, value); }
        }
        /// <summary>
        /// 移交格式,json或xml
        /// </summary>
        /// <returns></returns>
        public static readonly DependencyProperty formatProperty = DependencyProperty.Register("format", typeof(string), typeof(ccMaterialStock), new PropertyMetadata(string.Empty));
        /// <summary>
        /// 移交格式,json或xml
        /// </summary>
        /// <returns></returns>
        public string format
        {
            get { return (string)GetValue(formatProperty); }
            set { SetValue(formatProperty, value); }
        }
        #endregion
        static ccMaterialStock()
        {
            // Makes WPF look up the default style keyed by ccMaterialStock, so the control's
            // template comes from the theme style for this type.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ccMaterialStock), new FrameworkPropertyMetadata(typeof(ccMaterialStock)));
        }

        public ccMaterialStock()
        {
            // 卸载时断开 MQTT 连接，再次加载时重新连接
            Loaded += (s, e) => { if (icmqttRealTime != null) icmqttRealTime.Open(); };
            Unloaded += (s, e) => { if (icmqttRealTime != null) icmqttRealTime.Close(); };
        }
        #region 原材料库存
        /// <summary>
        /// Holds one bucket's number and stock, both as strings. Each setter raises
        /// PropertyChanged, so a binding to a Stock's BucketNo or MaterialStock refreshes in place.
        /// </summary>
        public class Stock : System.ComponentModel.INotifyPropertyChanged,IDisposable
        {
            public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
            private void OnPropertyChanged(string propertyName)
            {
                //PropertyChanged属性值发生变化时发出通知
                if (PropertyChanged != null)
                {
                    PropertyChanged(this,
                        new System.ComponentModel.PropertyChangedEventArgs(propertyName));
                }
            }
            /// <summary>
            /// 料桶编号
            /// </summary>
            private string _BucketNo = "";

            /// <summary>
            /// 料桶编号
            /// </summary>
            public string BucketNo
            {
                get { return _BucketNo; }
                set { _BucketNo = value; OnPropertyChanged("BucketNo"); }
            }

            /// <summary>
            /// 物料库存
            /// </summary>
            private string _MaterialStock = "";

            /// <summary>
            /// 物料库存
            /// </summary>
            public string MaterialStock
            {
                get { return _MaterialStock; }
                set { _MaterialStock = value; OnPropertyChanged("MaterialStock"); }
            }

            /// <summary>
            /// Clears both values through the setters so bound text goes blank. The object stays
            /// usable, and the message handler refills it after clearing.
            /// </summary>
            public void Dispose()
            {
                BucketNo = "";
                MaterialStock = "";
            }
        }
        /// <summary>
        /// The three slot properties raise no change notification: replacing a Stock object is not
        /// announced to bindings, while changes inside a Stock are.
        /// </summary>
        public Stock Stock_01
        {
            get;
            set;
        }

        public Stock Stock_02
        {
            get;
            set;
        }

        public Stock Stock_03
        {
            get;
            set;
        }
        #endregion
        public override void OnApplyTemplate()
        {
            //application of the control template has now taken place
            base.OnApplyTemplate();
            // The slots are created before the design-mode check, so they exist in the designer
            // too and before any message can arrive. Each template application replaces them with
            // empty instances.
            Stock_01 = new Stock();
            Stock_02 = new Stock();
            Stock_03 = new Stock();
            if (!System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
            {
                // Replaces any inherited DataContext, so source-less bindings in the template
                // resolve against this control and its Stock_01 to Stock_03 slots.
                this.DataContext = this;

                // If building or wiring the client throws, the error is logged; the slots already
                // exist and simply stay empty.
                try
                {
                    #region ICMQTT Client
                    // 模板再次应用时先断开原连接
                    if (icmqttRealTime != null)
                        icmqttRealTime.Close();
                    //实时
                    icmqttRealTime = new ICMQTT.ICClient(new ICMQTT.ClientOptions
                    {
                        clientId = Guid.NewGuid().ToString(),
                        IP = IP,
                        port = port,
                        pwd = pwd,
                        uid = uid
                    }, string.Format("monitor/json/M/{0}/BucketStock", LineNo));
                    //订阅消息
                    icmqttRealTime.MessageReceived += icmqttSystem_MessageReceived;
                    //断开连接
                    icmqttRealTime.Disconnected += icmqttSystem_Disconnected;
                    //连接
                    icmqttRealTime.Connected += icmqttSystem_Connected;
                    #endregion
                }
                catch (Exception ex)
                {
                    Log.GetIns().WriteErrorLog(ex, Log.LogType.Trace);
                }
            }
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
        }

        #region ICMQTT
        /// <summary>
        /// Connection state changes are subscribed but ignored; the slots keep whatever the last
        /// message left in them.
        /// </summary>
        private void icmqttSystem_Connected()
        {
        }

        private void icmqttSystem_Disconnected()
        {
        }

        /// <summary>
        /// Expects a JSON array of MaterialStock entries. Slots are filled by list position, not by
        /// BucketNo: entry 0 goes to Stock_01, entry 1 to Stock_02 and entry 2 to Stock_03, and
        /// later entries are dropped. Example: four entries fill three slots and ignore the fourth.
        /// Every slot is cleared first, so two entries fill Stock_01 and Stock_02 and leave
        /// Stock_03 empty.
        /// </summary>
        private void icmqttSystem_MessageReceived(string SubMsg)
        {
            try
            {
                // Clearing happens before parsing, so a malformed or null payload leaves all three
                // slots blank rather than showing the previous stock.
                Stock_01.Dispose();
                Stock_02.Dispose();
                Stock_03.Dispose();
                Newtonsoft.Json.JsonSerializer jSerializer = new Newtonsoft.Json.JsonSerializer();
                System.IO.StringReader sr = new System.IO.StringReader(SubMsg);
                object obj = jSerializer.Deserialize(new Newtonsoft.Json.JsonTextReader(sr), typeof(List<MQTTJsonFormat.MWS.MaterialStock>));
                List<MQTTJsonFormat.MWS.MaterialStock> dataModel = obj as List<MQTTJsonFormat.MWS.MaterialStock>;
                // A JSON null or an empty array leaves the cleared slots empty. A null payload or
                // malformed JSON throws and is logged.
                if (dataModel != null)
                {
                    // A null element in the array throws on dataModel[i] and is logged, leaving
                    // earlier slots filled and the later ones blank.
                    for (int i = 0; i < dataModel.Count; i++)
                    {
                        switch (i)
                        {
                            case 0:
                                Stock_01.BucketNo = dataModel[i].BucketNo;
                                Stock_01.MaterialStock = dataModel[i].Stock;
                                break;
                            case 1:
                                Stock_02.BucketNo = dataModel[i].BucketNo;
                                Stock_02.MaterialStock = dataModel[i].Stock;
                                break;
                            case 2:
                                Stock_03.BucketNo = dataModel[i].BucketNo;
                                Stock_03.MaterialStock = dataModel[i].Stock;
                                break;
                        }
                    }
                }
            }
            catch (Exception e2)
            {
                global::Common.Log.GetIns().WriteErrorLog(e2, global::Common.Log.LogType.Trace);
            }
        }
        #endregion
    }
}
