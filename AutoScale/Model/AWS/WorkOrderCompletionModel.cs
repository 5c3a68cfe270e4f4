namespace AutoScale.Model.AWS
{
    /// <summary>
    /// 批次完成记录（WorkOrderCompletion 表）
    /// </summary>
    public class WorkOrderCompletionModel
    {
        public string WorkOrderNo { get; set; }     //工单号

        /// <summary>
        /// One row is written per completed batch.
        /// </summary>
        public int Batch { get; set; }              //完成批次

        public decimal BatchWeight { get; set; }    //批次重量
    }
}
