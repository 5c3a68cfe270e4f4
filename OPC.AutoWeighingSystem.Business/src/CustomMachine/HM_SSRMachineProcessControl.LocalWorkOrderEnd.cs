/*
 * Ends the local work order only when both the weighing part and the rubber part are finished. The
 * part named by isScale counts as done, and the other part is checked from its batch counters.
 * When both are done, it writes the order state, logs, and resets PC Ready through
 * PCControlReset(false).
 */
using System;
using System.Collections;
using Common;
using AutoScale.Model;

namespace OPC.AutoWeighingSystem.Business.CustomMachine
{
    public partial class HM_SSRMachineProcessControl
    {
        /// <summary>
        /// 本地端工单结束：isScale 为 true 时称量部分已完成所有批次，为 false 时胶料部分已完成。
        /// 本地端且两部分都完成时，写工单状态并下 PC Ready OFF；远端由密炼工艺在最后一批完成时结束工单。
        /// </summary>
        /// <param name="isScale">true：称量结束，false：胶料结束</param>
        protected void LocalWorkOrderEnd(bool isScale)
        {
            try
            {
                if (!MachineParametersNotify.Loacl)
                    return;

                // When rubber ends (isScale false), weighing counts as done once FinishBatch no
                // longer exceeds CurrentBatch, e.g. 3 and 3.
                bool scaleEnd = isScale || !(CurrentWorkOrder.FinishBatch > CurrentWorkOrder.CurrentBatch);
                bool rubberEnd = !isScale || !SystemSetting.RubberScaleExist
                    || (CurrentRubberWorkOrder.FinishBatch <= CurrentRubberWorkOrder.CurrentRubberBatch && CurrentRubberWorkOrder.listRubberSectionFormulas.Count == 0);
                if (scaleEnd && rubberEnd)
                {
                    // A short order still counts as Complete when isComplete is set; e.g. Batch
                    // 10, FinishBatch 8 and isComplete false give Error.
                    this.OnUpdateWorkOrderState(new AutoScale.Model.WorkOrderModel() { OrderState = CurrentWorkOrder.FinishBatch >= CurrentWorkOrder.Batch ? (int)OrderStateEnum.Complete : CurrentWorkOrder.isComplete ? (int)OrderStateEnum.Complete : (int)OrderStateEnum.Error, WorkOrderNo = CurrentWorkOrder.WorkOrderNo });

                    arrLog = new ArrayList();
                    arrLog.Add("本地端工单结束，PC Ready 讯号 OFF 启动");
                    Log.GetIns().WriteReadmeLog(arrLog, LogType.生产日志.Code);
                    this.PCControlReset(false);
                }
            }
            catch (Exception exp)
            {
                Log.GetIns().WriteErrorLog(exp, LogType.异常日志.Code);
            }
        }
    }
}
