namespace MQTTJsonFormat.SWS
{
    /// <summary>
    /// Both members are plain on/off signals. A missing JSON value reads as false.
    /// </summary>
    public class StorageBarrel
    {
        /// <summary>
        /// 翻斗门
        /// </summary>
        public bool ArrowToMiddleBucket { get; set; }
        /// <summary>
        /// 料位
        /// </summary>
        public bool Level { get; set; }
    }
}
