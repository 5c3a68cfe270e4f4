namespace AutoScale.Model.AWS
{
    /// <summary>
    /// 计量中的料桶，用于查询桶内原料余量与条码
    /// </summary>
    public class BucketsModel
    {
        public int AreaNo { get; set; }             //区号

        public string MaterialNo { get; set; }      //原料编号

        /// <summary>
        /// Matched against Tanks.PlcBucketNo.
        /// </summary>
        public int PlcBucketNo { get; set; }        //PLC 桶号

        public string BucketGroup { get; set; }     //桶组
    }
}
