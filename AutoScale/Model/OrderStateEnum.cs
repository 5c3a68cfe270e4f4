namespace AutoScale.Model
{
    /// <summary>
    /// 工单状态（WorkOrder.OrderState）：1 下发待执行，2 执行中，3 完成，4 未完成即停止，5 异常结束。
    /// 只有完成(3)的工单不再被读取执行。
    /// </summary>
    public enum OrderStateEnum
    {
        Executeing = 2,     //执行中
        Running = 2,        //执行中
        Complete = 3,       //完成
        Completed = 3,      //完成
        Stoped = 4,         //未完成即停止
        Error = 5           //异常结束
    }
}
