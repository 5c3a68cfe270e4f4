namespace MQTTJsonFormat.AWS
{
    /// <summary>
    /// BucketType is a bool, so of the two lock codes in its summary the JSON carries only true or
    /// false. MaterialStock is text, so receivers parse it themselves.
    /// </summary>
    public class TankRealTime
    {
        /// <summary>
        /// 罐号
        /// </summary>
        public string TankNo { get; set; }
        /// <summary>
        /// 投料物料编码
        /// </summary>
        public string MaterialNo { get; set; }
        /// <summary>
        /// 投料物料库存
        /// </summary>
        public string MaterialStock { get; set; }
        /// <summary>
        /// 锁罐类型
        /// 00：人工锁罐 01：气动齿锁罐
        /// </summary>
        public bool BucketType { get; set; }
        /// <summary>
        /// 低料位
        /// </summary>
        public bool LowLevel { get; set; }
        /// <summary>
        /// 解锁
        /// </summary>
        public bool BucketUnLock { get; set; }
        /// <summary>
        /// 投料中
        /// </summary>
        public bool Measurement { get; set; }
    }
}
