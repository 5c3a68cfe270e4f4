namespace AutoScale.Model
{
    /// <summary>
    /// 工单状态与完成批次（写入 WorkOrder 表）
    /// </summary>
    public class WorkOrderModel
    {
        /// <summary>
        /// Null means every order in state 2 in UpdateWorkOrderResetState.
        /// </summary>
        public string WorkOrderNo { get; set; }     //工单号

        /// <summary>
        /// Null is written as NULL in UpdateWorkOrderState.
        /// </summary>
        public int? OrderState { get; set; }        //工单状态，见 OrderStateEnum

        public int FinishBatchNum { get; set; }     //已完成批次
    }
}
