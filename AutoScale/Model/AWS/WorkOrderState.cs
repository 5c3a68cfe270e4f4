namespace AutoScale.Model.AWS
{
    /// <summary>
    /// 工单状态（WorkOrder.OrderState），与 OrderStateEnum 取值相同：2 执行中，3 完成，4 未完成即停止
    /// </summary>
    public enum WorkOrderState
    {
        Runing = 2,         //执行中
        Execute = 2,        //执行中
        Complete = 3,       //完成
        Completed = 3,      //完成
        NextTask = 4,       //未完成，转下一工单
        PartFeeding = 4     //部分投料后停止
    }
}
