namespace AutoScale.Model.AWS
{
    /// <summary>
    /// 中间复称记录（WeighingRecheckRecord 表）
    /// </summary>
    public class WeighingRecheckRecordModel
    {
        public string WorkOrderNo { get; set; }     //工单号

        public int Batch { get; set; }              //批次

        /// <summary>
        /// Stored as text, unlike the int ScaleNo of AutoCalibrateScaleModel.
        /// </summary>
        public string ScaleNo { get; set; }         //秤号

        public int StepNo { get; set; }             //段号

        public decimal WeighingValue { get; set; }  //复称重量
    }
}
