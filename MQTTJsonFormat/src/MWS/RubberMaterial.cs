namespace MQTTJsonFormat.MWS
{
    /// <summary>
    /// PlanValue and ActualValue are strings, so comparing them needs parsing. MeteringState holds
    /// 0, 1 or 2.
    /// </summary>
    public class RubberMaterial
    {
        public string MaterialNo { get; set; }
        /// <summary>
        /// 计划值
        /// </summary>
        public string PlanValue { get; set; }
        /// <summary>
        /// 实际
        /// </summary>
        public string ActualValue { get; set; }
        /// <summary>
        /// 称量状态
        /// 0：未计量
        /// 1：计量中
        /// 2：计量完成
        /// </summary>
        public int MeteringState { get; set; }
    }
}
