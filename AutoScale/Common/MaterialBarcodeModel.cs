using AutoScale.Model.AWS;

namespace Common
{
    /// <summary>
    /// 原料条码（MaterialBarcode 表）：入桶或胶料秤扫描时使用
    /// </summary>
    public class MaterialBarcodeModel
    {
        public string Barcode { get; set; }         //条码

        public string MaterialNo { get; set; }      //原料编号

        /// <summary>
        /// Matches Tanks.BucketNo, not the PLC number.
        /// </summary>
        public string BucketNo { get; set; }        //投入的料桶编号

        public string op1 { get; set; }             //操作员

        /// <summary>
        /// DbHelper skips this property; CheckRubberScaleBarcode reads its flags directly and needs
        /// it set.
        /// </summary>
        public RubberCheckModel rubberCheckModel { get; set; }  //胶料条码校验设置
    }
}
