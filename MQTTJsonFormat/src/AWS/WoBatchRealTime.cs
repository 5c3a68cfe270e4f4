namespace MQTTJsonFormat.AWS
{
    /// <summary>
    /// Only ScaleNo is numeric. All weights and totals travel as strings and must be parsed before
    /// arithmetic. Batch is a string here but an int in SSWorkOrder and CurrentProduction.
    /// </summary>
    public class WoBatchRealTime
    {
        /// <summary>
        /// 称NO
        /// </summary>
        public int ScaleNo { get; set; }
        /// <summary>
        /// 设定重量
        /// </summary>
        public string SettingValue { get; set; }
        /// <summary>
        /// 工单编号
        /// </summary>
        public string WorkOrderNo { get; set; }
        /// <summary>
        /// 一次绑定
        /// </summary>
        public string Batch { get; set; }
        /// <summary>
        /// 设定总累计值
        /// </summary>
        public string SetTotalValue { get; set; }
        /// <summary>
        /// 实际总累计
        /// </summary>
        public string ActualTotalValue { get; set; }
        /// <summary>
        /// 投料失败
        /// </summary>
        public bool BatchAlarm { get; set; }
        /// <summary>
        /// 称实时值
        /// </summary>
        public string ScaleRealValue { get; set; }
    }
}
