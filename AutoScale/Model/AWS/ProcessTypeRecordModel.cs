namespace AutoScale.Model.AWS
{
    /// <summary>
    /// 工艺执行参数记录（ProcessTypeRecord 表）
    /// </summary>
    public class ProcessTypeRecordModel
    {
        /// <summary>
        /// The property names must match the @ parameters of the insert.
        /// </summary>
        public string WorkOrderNo { get; set; }     //工单号

        public int Batch { get; set; }              //批次

        public int ProcessType { get; set; }        //工艺类型

        public int ProcessSN { get; set; }          //工艺序号

        public string AttributeGroup { get; set; }  //属性组

        public string AttributeID { get; set; }     //属性编号

        public string AttributeName { get; set; }   //属性名称

        public string AttributeValue { get; set; }  //属性值
    }
}
