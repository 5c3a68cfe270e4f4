/*
 * Three switches read by CheckRubberScaleBarcode; a false value turns off its check in the SQL.
 */
namespace AutoScale.Model.AWS
{
    /// <summary>
    /// 胶料条码校验设置
    /// </summary>
    public class RubberCheckModel
    {
        public bool BuckleWeight { get; set; }      //扣重：条码须有余量，称量后扣减

        public bool ExpirationDate { get; set; }    //校验有效期

        public bool Rescan { get; set; }            //禁止重复扫描：条码须未被扫描过
    }
}
