namespace AutoScale.Model.AWS
{
    /// <summary>
    /// 称量记录（WeighingRecord / WeighingRealTime / RubberBarcodeRecord 表）
    /// </summary>
    public class WeighingRecordModel
    {
        public string WorkOrderNo { get; set; }     //工单号

        /// <summary>
        /// Compared with Tanks.ChannelType when stock is deducted.
        /// </summary>
        public string ScaleNo { get; set; }         //秤号（ScaleType 数值）

        public int Batch { get; set; }              //批次

        public int StepNo { get; set; }             //段号

        public int AreaNo { get; set; }             //区号

        /// <summary>
        /// Matched against Tanks.PlcBucketNo in AddRealTimeWeighingRecord.
        /// </summary>
        public int BucketNo { get; set; }           //PLC 桶号

        public string BucketGroupNo { get; set; }   //桶组

        public int ChannelNo { get; set; }          //管道号

        public string MaterialNo { get; set; }      //原料编号

        public decimal WeighingValue { get; set; }  //称量值

        public string Barcode { get; set; }         //原料条码

        public string StartTime { get; set; }       //开始计量时间

        public int HighSpeedTime { get; set; }      //快速时间（秒）

        public int LowSpeedTime { get; set; }       //慢速时间（秒）

        public string OperatorID { get; set; }      //操作员

        /// <summary>
        /// Bound as a parameter, but no column uses it.
        /// </summary>
        public int MeasurementIndex { get; set; }   //本段计量序号（不入库）

        public bool isLastMeter { get; set; }       //本段最后一次计量（不入库）

        /// <summary>
        /// Skipped by DbHelper as a class-type property.
        /// </summary>
        public RubberCheckModel rubberCheckModel { get; set; }  //胶料条码校验设置（不入库）
    }
}
