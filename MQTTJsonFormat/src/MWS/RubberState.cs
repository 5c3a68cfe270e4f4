namespace MQTTJsonFormat.MWS
{
    /// <summary>
    /// RubberBarcode may be null before a block is scanned. The three laser and discharge flags are
    /// independent of one another.
    /// </summary>
    public class RubberState
    {
        /// <summary>
        /// 胶块条码
        /// </summary>
        public string RubberBarcode { get; set; }
        /// <summary>
        /// 冷却秤
        /// </summary>
        public decimal ScaleValue { get; set; }
        /// <summary>
        /// 测数激光
        /// </summary>
        public bool RubberLaser { get; set; }
        /// <summary>
        /// 胶快出料激光
        /// </summary>        
        public bool DeliverRubberLaser { get; set; }
        /// <summary>
        /// 推至传送带
        /// </summary>
        public bool Discharge { get; set; }
    }
}
