namespace MQTTJsonFormat
{
    /// <summary>
    /// Each state is a separate flag, so nothing here keeps pairs such as Auto and Manual, or Local
    /// and Remote, from both being true in one message.
    /// </summary>
    public class RealTimeSystem
    {
        /// <summary>
        /// 在线，待机
        /// </summary>
        public bool Ready { get;set; }
        /// <summary>
        /// 暂停
        /// </summary>
        public bool Pause { get; set; }
        /// <summary>
        /// 生产
        /// </summary>
        public bool Measurement { get; set; }
        /// <summary>
        /// 设备故障
        /// </summary>
        public bool PLCError { get; set; }
        /// <summary>
        /// 系统故障
        /// </summary>
        public bool PCError { get; set; }
        /// <summary>
        /// 自动
        /// </summary>
        public bool Auto { get; set; }
        /// <summary>
        /// 手动
        /// </summary>
        public bool Manual { get; set; }
        /// <summary>
        /// 本地
        /// </summary>
        public bool Local { get; set; }
        /// <summary>
        /// 远程
        /// </summary>
        public bool Remote { get; set; }
    }
}
