/*
 * Holds observable state for the weighing screens: one object per storage bucket, a container of
 * twenty such buckets, three feed-bucket readings, and mixer process values. TanksNotify creates
 * twelve buckets on channel type 1 (numbers 1–12) and eight on channel type 3 (numbers 1–8). It
 * subscribes to each bucket's cover-closed event, so when any bucket's BucketLock goes from true
 * to false, the container raises a single BucketCoverClosed event. Every notifying setter raises
 * PropertyChanged even when the value is unchanged, so bindings refresh on each write.
 * MixerRealTimeValueNotify groups a high and a low set of mixer readings with a process
 * configuration for each, and disposes all four together.
 */
using System.ComponentModel;
using System;

namespace OPC.AutoWeighingSystem.Business.PropertyUI
{
    /// <summary>
    /// 料仓集合
    /// </summary>
    public class TanksNotify : INotifyPropertyChanged
    {
        #region 通知

        /// <summary>
        /// In this class only FoolProofingOpen raises this event; the bucket objects carry their
        /// own notifications.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with this container as sender; the string must match the property
        /// name exactly or bound views will not refresh.
        /// </summary>
        void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region 桶盖关闭触发事件

        /// <summary>
        /// Signature of the container-level event: channel type, bucket number, and an extra object
        /// that bucketCoverClosed always passes as null.
        /// </summary>
        public delegate void BucketCoverClosedEventArgs(int ChannelType, int BucketNO, object obj);

        /// <summary>
        /// Single subscription point for cover-closed on all twenty buckets; subscribers get the
        /// channel type and number of the bucket whose BucketLock just changed from true to false.
        /// </summary>
        public event BucketCoverClosedEventArgs BucketCoverClosed;

        #endregion

        /// <summary>
        /// Buckets on channel type 1. BarcodeScanning.OpenBucketJudge finds buckets by reflecting
        /// over every public property whose type is named TankNotify, so a property added here
        /// joins open-cover detection automatically. It must also be created and wired in the
        /// constructor and kept non-null, since that scan reads BucketLock from each value.
        /// </summary>
        public TankNotify TankNotify_N101 { get; set; }
        public TankNotify TankNotify_N102 { get; set; }
        public TankNotify TankNotify_N103 { get; set; }
        public TankNotify TankNotify_N104 { get; set; }
        public TankNotify TankNotify_N105 { get; set; }
        public TankNotify TankNotify_N106 { get; set; }
        public TankNotify TankNotify_N107 { get; set; }
        public TankNotify TankNotify_N108 { get; set; }
        public TankNotify TankNotify_N109 { get; set; }
        public TankNotify TankNotify_N110 { get; set; }
        public TankNotify TankNotify_N111 { get; set; }
        public TankNotify TankNotify_N112 { get; set; }

        /// <summary>
        /// Buckets on channel type 3, numbered 1 to 8. A bucket is identified by its channel type
        /// and number together, not by the number alone, because both groups reuse numbers 1 to 8.
        /// </summary>
        public TankNotify TankNotify_N301 { get; set; }
        public TankNotify TankNotify_N302 { get; set; }
        public TankNotify TankNotify_N303 { get; set; }
        public TankNotify TankNotify_N304 { get; set; }
        public TankNotify TankNotify_N305 { get; set; }
        public TankNotify TankNotify_N306 { get; set; }
        public TankNotify TankNotify_N307 { get; set; }
        public TankNotify TankNotify_N308 { get; set; }

        /// <summary>
        /// Starts false, so BarcodeScanning skips its alarm dialogs and alarm records until this is
        /// switched on.
        /// </summary>
        bool _FoolProofingOpen = false;

        /// <summary>
        /// Creates every bucket before subscribing, so each bucket has its channel type and number
        /// fixed before any cover event can reach the container. One private handler serves all
        /// twenty buckets and tells them apart only by the arguments each bucket passes.
        /// </summary>
        public TanksNotify()
        {
            // Arguments are channel type then bucket number: N101 is channel 1 bucket 1, and N112
            // is channel 1 bucket 12.
            TankNotify_N101 = new TankNotify(1, 1);
            TankNotify_N102 = new TankNotify(1, 2);
            TankNotify_N103 = new TankNotify(1, 3);
            TankNotify_N104 = new TankNotify(1, 4);
            TankNotify_N105 = new TankNotify(1, 5);
            TankNotify_N106 = new TankNotify(1, 6);
            TankNotify_N107 = new TankNotify(1, 7);
            TankNotify_N108 = new TankNotify(1, 8);
            TankNotify_N109 = new TankNotify(1, 9);
            TankNotify_N110 = new TankNotify(1, 10);
            TankNotify_N111 = new TankNotify(1, 11);
            TankNotify_N112 = new TankNotify(1, 12);

            TankNotify_N301 = new TankNotify(3, 1);
            TankNotify_N302 = new TankNotify(3, 2);
            TankNotify_N303 = new TankNotify(3, 3);
            TankNotify_N304 = new TankNotify(3, 4);
            TankNotify_N305 = new TankNotify(3, 5);
            TankNotify_N306 = new TankNotify(3, 6);
            TankNotify_N307 = new TankNotify(3, 7);
            TankNotify_N308 = new TankNotify(3, 8);

            // Wiring happens only here, so if one of these properties is later replaced by a new
            // TankNotify, the new object is not subscribed and its cover-closed events never reach
            // the container.
            TankNotify_N101.bucketCoverClosed += new TankNotify.BucketCoverClosed(bucketCoverClosed);
            TankNotify_N102.bucketCoverClosed += new TankNotify.BucketCoverClosed(bucketCoverClosed);
            TankNotify_N103.bucketCoverClosed += new TankNotify.BucketCoverClosed(bucketCoverClosed);
            TankNotify_N104.bucketCoverClosed += new TankNotify.BucketCoverClosed(bucketCoverClosed);
            TankNotify_N105.bucketCoverClosed += new TankNotify.BucketCoverClosed(bucketCoverClosed);
            TankNotify_N106.bucketCoverClosed += new TankNotify.BucketCoverClosed(bucketCoverClosed);
            TankNotify_N107.bucketCoverClosed += new TankNotify.BucketCoverClosed(bucketCoverClosed);
            TankNotify_N108.bucketCoverClosed += new TankNotify.BucketCoverClosed(bucketCoverClosed);
            TankNotify_N109.bucketCoverClosed += new TankNotify.BucketCoverClosed(bucketCoverClosed);
            TankNotify_N110.bucketCoverClosed += new TankNotify.BucketCoverClosed(bucketCoverClosed);
            TankNotify_N111.bucketCoverClosed += new TankNotify.BucketCoverClosed(bucketCoverClosed);
            TankNotify_N112.bucketCoverClosed += new TankNotify.BucketCoverClosed(bucketCoverClosed);

            TankNotify_N301.bucketCoverClosed += new TankNotify.BucketCoverClosed(bucketCoverClosed);
            TankNotify_N302.bucketCoverClosed += new TankNotify.BucketCoverClosed(bucketCoverClosed);
            TankNotify_N303.bucketCoverClosed += new TankNotify.BucketCoverClosed(bucketCoverClosed);
            TankNotify_N304.bucketCoverClosed += new TankNotify.BucketCoverClosed(bucketCoverClosed);
            TankNotify_N305.bucketCoverClosed += new TankNotify.BucketCoverClosed(bucketCoverClosed);
            TankNotify_N306.bucketCoverClosed += new TankNotify.BucketCoverClosed(bucketCoverClosed);
            TankNotify_N307.bucketCoverClosed += new TankNotify.BucketCoverClosed(bucketCoverClosed);
            TankNotify_N308.bucketCoverClosed += new TankNotify.BucketCoverClosed(bucketCoverClosed);
        }

        /// <summary>
        /// Forwards a bucket's cover-closed to BucketCoverClosed with null as the extra object. It
        /// runs synchronously inside the BucketLock setter, and the catch rethrows, so an exception
        /// from any subscriber propagates back to whoever assigned BucketLock.
        /// </summary>
        private void bucketCoverClosed(int ChannelType, int BucketNo)
        {
            try
            {
                if (BucketCoverClosed != null)
                    BucketCoverClosed(ChannelType, BucketNo, null);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// 扫描验证控制(关闭桶盖时,是否验证条码)
        /// </summary>
        public bool FoolProofingOpen
        {
            get { return _FoolProofingOpen; }
            set
            {
                if (_FoolProofingOpen != value)
                {
                    _FoolProofingOpen = value;
                }
                // Sits outside the change check, so assigning the current value still notifies.
                OnPropertyChanged("FoolProofingOpen");
            }
        }
    }


    /// <summary>
    /// 单桶实时集合
    /// </summary>
    public class TankNotify : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Backing fields start as empty strings or false, so bound views show blank text rather
        /// than null before the first update.
        /// </summary>
        string _MaterialNo = "";
        bool _BucketLock = false;
        /// <summary>
        /// Weight is held as display text, not a number, so callers format it before assignment and
        /// readers must parse it.
        /// </summary>
        string _BucketStock = "";
        bool _LowLevel = false;
        string _ChannelNo = "";

        /// <summary>
        /// 构造函数
        /// </summary>
        public TankNotify(int ChannelType, int BucketNo)
        {
            // Channel type and number identify the bucket in cover-closed events and in
            // OpenBucketJudge; they are plain auto-properties and raise no PropertyChanged.
            this.ChannelType = ChannelType;
            this.BucketNo = BucketNo;
        }

        #region 通知

        /// <summary>
        /// Raised by MaterialNo, BucketLock, BucketStock, LowLevel and ChannelNo on every write,
        /// including the writes made by Dispose; ChannelType and BucketNo never raise it.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region 桶盖关闭触发事件

        /// <summary>
        /// Per-bucket event signature; TanksNotify turns it into its own three-argument event.
        /// </summary>
        public delegate void BucketCoverClosed(int ChannelType, int BucketNo);

        public event BucketCoverClosed bucketCoverClosed;

        #endregion

        /// <summary>
        /// 管道类型
        /// </summary>
        public int ChannelType { get; set; }

        /// <summary>
        /// 料桶编号
        /// </summary>
        public int BucketNo { get; set; }

        /// <summary>
        /// 物料编码
        /// </summary>
        public string MaterialNo
        {
            get { return _MaterialNo; }
            set
            {
                if (_MaterialNo != value)
                {
                    _MaterialNo = value;
                }
                OnPropertyChanged("MaterialNo");
            }
        }

        /// <summary>
        /// 桶盖状态
        /// </summary>
        public bool BucketLock
        {
            get { return _BucketLock; }
            set
            {
                // Only a real change is stored and can raise the cover event; writing the same
                // value again just repeats PropertyChanged.
                if (_BucketLock != value)
                {
                    _BucketLock = value;

                    // Only the true-to-false transition fires bucketCoverClosed, and
                    // OpenBucketJudge in the scanning code counts a bucket as open while this is
                    // true. Example: setting true then false fires once, and setting false then
                    // false fires nothing.
                    if (value == false)
                    {
                        if (bucketCoverClosed != null)
                        {
                            // The field already holds the new value when handlers run, so they
                            // read false. If a handler throws, the PropertyChanged below is not
                            // raised for this write.
                            bucketCoverClosed(ChannelType, BucketNo);
                        }
                    }
                }
                OnPropertyChanged("BucketLock");
            }
        }

        /// <summary>
        /// 桶内物料重量
        /// </summary>
        public string BucketStock
        {
            get { return _BucketStock; }
            set
            {
                if (_BucketStock != value)
                {
                    _BucketStock = value;
                }
                OnPropertyChanged("BucketStock");
            }
        }

        /// <summary>
        /// 手动开门 低位报警
        /// </summary>
        public bool LowLevel
        {
            get { return _LowLevel; }
            set
            {
                if (_LowLevel != value)
                {
                    _LowLevel = value;
                }
                OnPropertyChanged("LowLevel");
            }
        }

        /// <summary>
        /// 管道编号
        /// </summary>
        public string ChannelNo
        {
            get { return _ChannelNo; }
            set
            {
                if (_ChannelNo != value)
                {
                    _ChannelNo = value;
                }
                OnPropertyChanged("ChannelNo");
            }
        }

        /// <summary>
        /// Resets the values through the setters, so each reset raises PropertyChanged. ChannelType
        /// and BucketLock are left unchanged, so disposing never fires the cover-closed event.
        /// Subscriptions stay attached and the object remains usable afterwards.
        /// </summary>
        public void Dispose()
        {
            BucketNo = 0;
            MaterialNo = "";
            LowLevel = false;
            BucketStock = "";
            ChannelNo = "";
        }
    }

    /// <summary>
    /// 进料桶1-3集合
    /// </summary>
    public class MaterialStockNotify : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// All six start as null rather than empty until first set; Dispose sets them to empty
        /// strings.
        /// </summary>
        string _BucketNo1;              //进料桶1
        string _MaterialStock1;         //进料桶1内物料重量
        string _BucketNo2;              //进料桶2
        string _MaterialStock2;         //进料桶2内物料重量
        string _BucketNo3;              //进料桶3
        string _MaterialStock3;         //进料桶3内物料重量

        #region 通知

        public event PropertyChangedEventHandler PropertyChanged;
        void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion 

        /// <summary>
        /// These setters store and notify without comparing, so every write raises PropertyChanged.
        /// </summary>
        public string BucketNo1
        {
            get { return _BucketNo1; }
            set
            {
                _BucketNo1 = value;
                OnPropertyChanged("BucketNo1");
            }
        }
        public string MaterialStock1
        {
            get { return _MaterialStock1; }
            set
            {
                _MaterialStock1 = value;
                OnPropertyChanged("MaterialStock1");
            }
        }
        public string BucketNo2
        {
            get { return _BucketNo2; }
            set
            {
                _BucketNo2 = value;
                OnPropertyChanged("BucketNo2");
            }
        }
        public string MaterialStock2
        {
            get { return _MaterialStock2; }
            set
            {
                _MaterialStock2 = value;
                OnPropertyChanged("MaterialStock2");
            }
        }
        public string BucketNo3
        {
            get { return _BucketNo3; }
            set
            {
                _BucketNo3 = value;
                OnPropertyChanged("BucketNo3");
            }
        }
        public string MaterialStock3
        {
            get { return _MaterialStock3; }
            set
            {
                _MaterialStock3 = value;
                OnPropertyChanged("MaterialStock3");
            }
        }

        /// <summary>
        /// Clears all six values through the setters, raising six PropertyChanged events; the
        /// object remains usable.
        /// </summary>
        public void Dispose()
        {
            BucketNo1 = "";
            BucketNo2 = "";
            BucketNo3 = "";
            MaterialStock1 = "";
            MaterialStock2 = "";
            MaterialStock3 = "";
        }
    }

    /// <summary>
    /// 搅拌机实时工艺集合
    /// </summary>
    public class MixerRealTimeParameterNotify : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Readings start at zero; each setter stores the value and notifies without comparing.
        /// </summary>
        decimal _Pressure = 0;              //压力
        decimal _Speed = 0;                 //速度
        decimal _Temperature = 0;           //温度
        decimal _Current = 0;               //电流
        decimal _Power = 0;                 //功率
        decimal _Time = 0;                  //搅拌时间

        #region 通知
        public event PropertyChangedEventHandler PropertyChanged; void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        } 
        #endregion
        /// <summary>
        /// 己搅拌时间
        /// </summary>
        public TimeSpan OrderRankTimeSpan { get; set; }

        /// <summary>
        /// OrderRank and OrderRankTimeSpan are plain auto-properties, so changing them raises no
        /// PropertyChanged.
        /// </summary>
        public int OrderRank { get; set; }

        /// <summary>
        /// 压力
        /// </summary>
        public decimal Pressure
        {
            get { return _Pressure; }
            set
            {
                _Pressure = value;
                OnPropertyChanged("Pressure");
            }
        }

        /// <summary>
        /// 速度
        /// </summary>
        public decimal Speed
        {
            get { return _Speed; }
            set
            {
                _Speed = value;
                OnPropertyChanged("Speed");
            }
        }

        /// <summary>
        /// 温度
        /// </summary>
        public decimal Temperature
        {
            get { return _Temperature; }
            set
            {
                _Temperature = value;
                OnPropertyChanged("Temperature");
            }
        }

        /// <summary>
        /// 电流
        /// </summary>
        public decimal Current
        {
            get { return _Current; }
            set
            {
                _Current = value;
                OnPropertyChanged("Current");
            }
        }

        /// <summary>
        /// 功率
        /// </summary>
        public decimal Power
        {
            get { return _Power; }
            set
            {
                _Power = value;
                OnPropertyChanged("Power");
            }
        }

        /// <summary>
        /// 搅拌时间
        /// </summary>
        public decimal Time
        {
            get { return _Time; }
            set
            {
                _Time = value;
                OnPropertyChanged("Time");
            }
        }

        /// <summary>
        /// Does nothing: the readings keep their values, even though
        /// MixerRealTimeValueNotify.Dispose calls this.
        /// </summary>
        public void Dispose()
        {

        }
    }

    /// <summary>
    /// Pairs the high and low mixer readings with a ProcessConfigNotify for each. Its own
    /// PropertyChanged is never raised by the code here, because all four members are
    /// auto-properties.
    /// </summary>
    public class MixerRealTimeValueNotify : INotifyPropertyChanged, IDisposable
    {
        #region 通知

        public event PropertyChangedEventHandler PropertyChanged;
        void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion 

        /// <summary>
        /// 搅拌机高段实时工艺集合
        /// </summary>
        public MixerRealTimeParameterNotify mixerRealTimeParameterNotify { get; set; }
        public ProcessConfigNotify CurrentProcessConfig { get; set; }

        /// <summary>
        /// 搅拌机低段实时工艺集合
        /// </summary>
        public MixerRealTimeParameterNotify mixerLowRealTimeParameterNotify { get; set; }
        public ProcessConfigNotify CurrentLowProcessConfig { get; set; }

        /// <summary>
        /// Creates all four members so they are non-null from construction; Dispose depends on that
        /// and calls each one without a null check.
        /// </summary>
        public MixerRealTimeValueNotify()
        {
            mixerRealTimeParameterNotify = new MixerRealTimeParameterNotify();
            CurrentProcessConfig = new ProcessConfigNotify();
            mixerLowRealTimeParameterNotify = new MixerRealTimeParameterNotify();
            CurrentLowProcessConfig = new ProcessConfigNotify();
        }

        /// <summary>
        /// Disposes the children but keeps the same instances, so views bound to them stay
        /// attached.
        /// </summary>
        public void Dispose()
        {
            mixerRealTimeParameterNotify.Dispose();
            CurrentProcessConfig.Dispose();
            mixerLowRealTimeParameterNotify.Dispose();
            CurrentLowProcessConfig.Dispose();
        }
    }
}
