namespace MQTTJsonFormat
{
    /// <summary>
    /// 工单计划
    /// </summary>
    public class WoSchedule
    {
        /// <summary>
        /// 工单序列号
        /// </summary>
        public string SerialNo { get; set; }

        /// <summary>
        /// 作业编号
        /// </summary>
        public string WorkOrderNo { get; set; }

        /// <summary>
        /// 配方编号
        /// </summary>
        public string FormulaNo { get; set; }

        /// <summary>
        /// 配方名称
        /// </summary>
        public string FormulaName { get; set; }

        /// <summary>
        /// 一次绑定
        /// </summary>
        public string Batch { get; set; }

        /// <summary>
        /// 状态
        /// 0：未开始 1：进行中 2：已完成
        /// </summary>
        public int OrderState { get; set; }
       

    }
}
