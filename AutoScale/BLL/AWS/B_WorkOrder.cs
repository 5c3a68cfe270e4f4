/*
 * Reads work-order formula details and updates work-order state and finished batches in the
 * WorkOrder table. The shared SQL joins each work order to its formula rows, so one order gives
 * one row per formula line, and CurrentBatch reports FinishBatchNum. The update methods return
 * true only if at least one row changed.
 */
using System.Data;
using AutoScale.Model;

namespace AutoScale.BLL.AWS
{
    /// <summary>
    /// 工单：WorkOrder 表（工单、状态、完成批次）与 WorkOrderFormula 表（工单配方明细）
    /// </summary>
    public class B_WorkOrder
    {
        /// <summary>
        /// 工单配方明细的列，与 FormulaDetailModel 的属性同名；CurrentBatch 为已完成批次
        /// </summary>
        private const string FormulaDetailSql =
            "SELECT w.BU_Code, w.LineNo, w.WorkOrderNo, w.FormulaNo, w.FormulaName, w.Batch, w.FinishBatchNum AS CurrentBatch, w.StartBatch, " +
            "f.FormulaType, f.Section, f.`Interval`, f.Sequence, f.MaterialNo, f.MaterialName, f.MaterialType, f.SetValue, f.AreaNo, f.BarrelNo, " +
            "f.ConduitNo, f.ConduitNoSort, f.BucketNo, f.BucketGroupNo, f.Speed, f.`Drop`, f.StopValue, f.OverproofUp, f.OverproofDown, f.Inch " +
            "FROM WorkOrder w JOIN WorkOrderFormula f ON f.WorkOrderNo = w.WorkOrderNo ";

        /// <summary>
        /// 产线上未完成工单的配方明细，执行中的工单在前，其余按下发时间
        /// </summary>
        /// <param name="LineNos">产线号</param>
        public DataSet GetWorkOrderDetail(string[] LineNos)
        {
            // Only state 3 is left out. OrderState = 2 gives 1 or 0, so sorting it DESC puts
            // orders in progress first, then the rest by CreateTime. The rows of each order stay
            // together, sorted by type, section and sequence.
            return DbHelper.Query(FormulaDetailSql +
                "WHERE FIND_IN_SET(w.LineNo, @LineNos) AND w.OrderState <> 3 " +
                "ORDER BY w.OrderState = 2 DESC, w.CreateTime, w.WorkOrderNo, f.FormulaType, f.Section, f.Sequence",
                new { LineNos = string.Join(",", LineNos) });
        }

        /// <summary>
        /// 修改后的工单配方明细
        /// </summary>
        public DataSet GetUpdateFormulaDetail(string WorkOrderNo)
        {
            // Reads one order again after a change, whatever its state.
            return DbHelper.Query(FormulaDetailSql + "WHERE w.WorkOrderNo = @WorkOrderNo ORDER BY f.FormulaType, f.Section, f.Sequence",
                new { WorkOrderNo });
        }

        /// <summary>
        /// 更新工单状态
        /// </summary>
        public bool UpdateWorkOrderState(WorkOrderModel model)
        {
            // UpdateTime is set to the database time together with the new state.
            return DbHelper.Execute("UPDATE WorkOrder SET OrderState = @OrderState, UpdateTime = NOW() WHERE WorkOrderNo = @WorkOrderNo", model) > 0;
        }

        /// <summary>
        /// 复归：执行中的工单回到下发状态（model 无工单号时为全部执行中的工单）
        /// </summary>
        public bool UpdateWorkOrderResetState(WorkOrderModel model)
        {
            // A null WorkOrderNo is bound as DBNull, so the IS NULL test matches every order in
            // state 2. The result is false when no order is in progress.
            return DbHelper.Execute("UPDATE WorkOrder SET OrderState = 1, UpdateTime = NOW() " +
                "WHERE OrderState = 2 AND (@WorkOrderNo IS NULL OR WorkOrderNo = @WorkOrderNo)", model) > 0;
        }

        /// <summary>
        /// 更新工单完成批次
        /// </summary>
        public bool UpdateWorkOrderFinishBatch(WorkOrderModel model)
        {
            // FinishBatchNum is replaced by the given value, not added to.
            return DbHelper.Execute("UPDATE WorkOrder SET FinishBatchNum = @FinishBatchNum, UpdateTime = NOW() WHERE WorkOrderNo = @WorkOrderNo", model) > 0;
        }
    }
}
