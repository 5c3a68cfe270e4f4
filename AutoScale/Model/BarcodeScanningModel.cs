namespace AutoScale.Model
{
    /// <summary>
    /// 条码验证结果：可投入该条码原料的料桶
    /// </summary>
    public class BarcodeScanningModel
    {
        public int ChannelType { get; set; }    //管道类型（秤）

        /// <summary>
        /// Filled from the PlcBucketNo column aliased as BucketNo.
        /// </summary>
        public int BucketNo { get; set; }       //PLC 桶号

        /// <summary>
        /// Filled from Tanks.BucketNo through the alias BucketNo2.
        /// </summary>
        public string BucketNo2 { get; set; }   //料桶编号
    }
}
