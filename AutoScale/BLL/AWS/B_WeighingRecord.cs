/*
 * Writes weighing, recheck, batch-completion and calibration records. Real-time weighings also
 * subtract the weighed value from tank stock, and rubber weighings from the barcode's remaining
 * quantity. The three weighing tables share one column list, filled from WeighingRecordModel; its
 * extra simple properties are bound as parameters but not used, and its nested class property is
 * skipped by DbHelper.Command.
 */
using System.Collections.Generic;
using AutoScale.Model;
using AutoScale.Model.AWS;

namespace AutoScale.BLL.AWS
{
    /// <summary>
    /// 称量、复称、批次完成、校秤记录
    /// </summary>
    public class B_WeighingRecord
    {
        /// <summary>
        /// The column and VALUES list shared by WeighingRecord, WeighingRealTime and
        /// RubberBarcodeRecord, so all three tables need these columns.
        /// </summary>
        private const string WeighingColumns = "(WorkOrderNo, ScaleNo, Batch, StepNo, AreaNo, BucketNo, BucketGroupNo, ChannelNo, MaterialNo, WeighingValue, Barcode, StartTime, HighSpeedTime, LowSpeedTime, OperatorID) " +
            "VALUES (@WorkOrderNo, @ScaleNo, @Batch, @StepNo, @AreaNo, @BucketNo, @BucketGroupNo, @ChannelNo, @MaterialNo, @WeighingValue, @Barcode, @StartTime, @HighSpeedTime, @LowSpeedTime, @OperatorID)";

        /// <summary>
        /// 添加批次称量记录
        /// </summary>
        public void AddWeighingRecord(List<WeighingRecordModel> list)
        {
            // ExecuteEach defaults to a transaction, so either the whole list is inserted or none
            // of it is.
            DbHelper.ExecuteEach("INSERT INTO WeighingRecord " + WeighingColumns, list);
        }

        /// <summary>
        /// 添加实时称量记录，并从称量的料桶（秤、PLC 桶号、原料）扣减库存
        /// </summary>
        public void AddRealTimeWeighingRecord(WeighingRecordModel model)
        {
            // BucketNo here is the PLC bucket number, matched against PlcBucketNo, and ScaleNo is
            // matched against ChannelType. For example, a WeighingValue of 2.5 on a Qty of 100
            // leaves 97.5. If no tank matches, the record is still inserted and no stock changes.
            DbHelper.Execute("INSERT INTO WeighingRealTime " + WeighingColumns + "; " +
                "UPDATE Tanks SET Qty = Qty - @WeighingValue WHERE ChannelType = @ScaleNo AND PlcBucketNo = @BucketNo AND MaterialNo = @MaterialNo", model);
        }

        /// <summary>
        /// 添加胶料条码称量记录
        /// </summary>
        public void AddRubberBarcode(WeighingRecordModel model)
        {
            DbHelper.Execute("INSERT INTO RubberBarcodeRecord " + WeighingColumns, model);
        }

        /// <summary>
        /// 胶料扣重：从条码余量扣减称量值
        /// </summary>
        public void AddRubberRealTimeWeighingRecord(WeighingRecordModel model)
        {
            // Subtracts the weighed value from the barcode's Qty; this record is written to
            // MaterialBarcode, not to a weighing table.
            DbHelper.Execute("UPDATE MaterialBarcode SET Qty = Qty - @WeighingValue WHERE Barcode = @Barcode", model);
        }

        /// <summary>
        /// 添加中间复称记录
        /// </summary>
        public void AddWeighingRecheckRecord(List<WeighingRecheckRecordModel> list)
        {
            // All rechecks in the list are inserted in one transaction.
            DbHelper.ExecuteEach("INSERT INTO WeighingRecheckRecord (WorkOrderNo, Batch, ScaleNo, StepNo, WeighingValue) " +
                "VALUES (@WorkOrderNo, @Batch, @ScaleNo, @StepNo, @WeighingValue)", list);
        }

        /// <summary>
        /// 添加批次完成记录
        /// </summary>
        public void AddWorkOrderCompletion(WorkOrderCompletionModel model)
        {
            // One row per completed batch, with the batch weight.
            DbHelper.Execute("INSERT INTO WorkOrderCompletion (WorkOrderNo, Batch, BatchWeight) VALUES (@WorkOrderNo, @Batch, @BatchWeight)", model);
        }

        /// <summary>
        /// 添加自动校秤记录
        /// </summary>
        public void AddAutoCheckScaleRecord(List<AutoCalibrateScaleModel> list)
        {
            // CalibrateState is not among the columns, so it is not stored; the list is inserted
            // as one transaction.
            DbHelper.ExecuteEach("INSERT INTO AutoCalibrateRecord (ScaleNo, CalibrateType, CalibrateTypeTxt, SetValue, CalibrateRealValue, Tolerance, IsError, CalibrateStartTime, CalibrateEndTime) " +
                "VALUES (@ScaleNo, @CalibrateType, @CalibrateTypeTxt, @SetValue, @CalibrateRealValue, @Tolerance, @IsError, @CalibrateStartTime, @CalibrateEndTime)", list);
        }
    }
}
