/*
 * Loads mixer process steps for work orders, and stores process data-collection and
 * execution-parameter records by work order and batch. DeletePossibleProcessRemains clears both
 * record tables for one batch, so a restarted batch does not keep rows from its earlier run when
 * records are added again.
 */
using System.Collections.Generic;
using System.Data;
using AutoScale.Model.AWS;

namespace AutoScale.BLL.AWS
{
    /// <summary>
    /// 密炼机工艺：WorkOrderProcess 表（工单工艺步骤）及工艺数采、执行参数记录
    /// </summary>
    public class B_Process
    {
        /// <summary>
        /// 工单的密炼工艺步骤，列与 ProcessConfigModel 的属性同名，按工单、SN 排序
        /// </summary>
        public DataSet GetWorkOrderMixerProcess(string[] WorkOrderNos)
        {
            // The numbers are joined with commas for FIND_IN_SET; for example {"A1","B2"} becomes
            // "A1,B2". An empty array gives "", which matches nothing. Condition is in backticks
            // because it is a reserved word in MySQL.
            return DbHelper.Query(
                "SELECT WorkOrderNo, SN, StepNo, ConfigCode, Type, MixingTime, Temperature, Speed, Pressure, `Condition`, TippingBucketTime, " +
                "DownTime, UpTime, P, I, D, MinRotatingSpeed, MaxRotatingSpeed, HighLowSpeed, IsLowMixer, WordCode, DischargeScale " +
                "FROM WorkOrderProcess WHERE FIND_IN_SET(WorkOrderNo, @WorkOrderNos) ORDER BY WorkOrderNo, SN",
                new { WorkOrderNos = string.Join(",", WorkOrderNos) });
        }

        /// <summary>
        /// 添加工艺数采记录
        /// </summary>
        /// <param name="inTransaction">true 时全部成功才提交</param>
        public void AddProcessDataCollection(List<ProcessDataCollectionModel> list, bool inTransaction)
        {
            // When inTransaction is false, each row is committed on its own, so the rows inserted
            // before a failure stay in the table.
            DbHelper.ExecuteEach("INSERT INTO ProcessDataCollection (WorkOrderNo, Batch, LineID, MachineType, ProcessType, AttributeID, AttributeName, AttributeValue) " +
                "VALUES (@WorkOrderNo, @Batch, @LineID, @MachineType, @ProcessType, @AttributeID, @AttributeName, @AttributeValue)", list, inTransaction);
        }

        /// <summary>
        /// 添加工艺执行参数记录
        /// </summary>
        /// <param name="inTransaction">true 时全部成功才提交</param>
        public void AddProcessTypeRecord(List<ProcessTypeRecordModel> list, bool inTransaction)
        {
            DbHelper.ExecuteEach("INSERT INTO ProcessTypeRecord (WorkOrderNo, Batch, ProcessType, ProcessSN, AttributeGroup, AttributeID, AttributeName, AttributeValue) " +
                "VALUES (@WorkOrderNo, @Batch, @ProcessType, @ProcessSN, @AttributeGroup, @AttributeID, @AttributeName, @AttributeValue)", list, inTransaction);
        }

        /// <summary>
        /// 删除该批次之前未处理完的工艺记录（批次重新开始时）
        /// </summary>
        public void DeletePossibleProcessRemains(string WorkOrderNo, int Batch)
        {
            // Both deletes run in one command, with the same work order and batch.
            DbHelper.Execute("DELETE FROM ProcessDataCollection WHERE WorkOrderNo = @WorkOrderNo AND Batch = @Batch; " +
                "DELETE FROM ProcessTypeRecord WHERE WorkOrderNo = @WorkOrderNo AND Batch = @Batch", new { WorkOrderNo, Batch });
        }
    }
}
