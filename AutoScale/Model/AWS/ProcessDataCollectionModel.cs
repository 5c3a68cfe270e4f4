namespace AutoScale.Model.AWS
{
    /// <summary>
    /// 工艺数采记录（ProcessDataCollection 表）
    /// </summary>
    public class ProcessDataCollectionModel
    {
        /// <summary>
        /// The property names must match the @ parameters of the insert.
        /// </summary>
        public string WorkOrderNo { get; set; }     //工单号

        public int Batch { get; set; }              //批次

        public int LineID { get; set; }             //线号

        public int MachineType { get; set; }        //设备类型

        public int ProcessType { get; set; }        //工艺类型

        public string AttributeID { get; set; }     //属性编号

        public string AttributeName { get; set; }   //属性名称

        public string AttributeValue { get; set; }  //属性值
    }
}
