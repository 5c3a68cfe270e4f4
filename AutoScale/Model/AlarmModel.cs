namespace AutoScale.Model
{
    /// <summary>
    /// 报警记录（AlarmRecord 表）
    /// </summary>
    public class AlarmModel
    {
        /// <summary>
        /// The value 40 separates scan alarms from scale alarms.
        /// </summary>
        public string AlarmGroup { get; set; }      //报警组（秤号，扫描报警为 40）

        public string AlarmCode { get; set; }       //报警代码

        public string AlarmMsg { get; set; }        //报警信息资源键

        public string AlarmNote { get; set; }       //备注（如扫描的条码）

        public string WorkOrderNo { get; set; }     //工单号

        public int Batch { get; set; }              //批次
    }
}
