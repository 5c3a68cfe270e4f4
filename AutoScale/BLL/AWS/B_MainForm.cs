/*
 * Data access for the main screen: stores alarms, checks a scanned raw-material barcode against
 * the enabled tanks that hold its material, books that barcode into a tank, and finds the tank
 * behind a scale channel in manual mode. IsValidBarcode is the check that comes before
 * AddBarcodeToBucket, which itself checks neither duplicates nor expiry.
 */
using System.Collections.Generic;
using System.Data;
using AutoScale.Model;
using Common;

namespace AutoScale.BLL.AWS
{
    /// <summary>
    /// 主界面数据：报警记录、原料条码入桶防呆、手动模式的料桶
    /// </summary>
    public class B_MainForm
    {
        /// <summary>
        /// 添加设备报警记录
        /// </summary>
        public void AddAlarmMsg(AlarmModel model)
        {
            DbHelper.Execute("INSERT INTO AlarmRecord (AlarmGroup, AlarmCode, AlarmMsg, AlarmNote, WorkOrderNo, Batch) " +
                "VALUES (@AlarmGroup, @AlarmCode, @AlarmMsg, @AlarmNote, @WorkOrderNo, @Batch)", model);
        }

        /// <summary>
        /// 添加扫描报警记录（与设备报警同表）
        /// </summary>
        public void AddAlarmLog(AlarmModel model)
        {
            // Scan alarms go to the same AlarmRecord table and differ only in the field values the
            // caller sets.
            AddAlarmMsg(model);
        }

        /// <summary>
        /// 验证原料条码：返回可投入的启用料桶；
        /// ErrorNo 91 无此条码，92 无对应料桶，93 条码已入桶（重复），94 条码过期
        /// </summary>
        public List<BarcodeScanningModel> IsValidBarcode(string Barcode, ref int ErrorNo)
        {
            // Two statements give two tables: table 0 holds the barcode's status flags, and table
            // 1 holds the enabled tanks for its material. The comparisons come back from the
            // database as 1 or 0; a NULL ExpireTime gives NULL, which is read as not expired.
            DataSet ds = DbHelper.Query("SELECT BucketNo IS NOT NULL AS InBucket, ExpireTime < NOW() AS Expired FROM MaterialBarcode WHERE Barcode = @Barcode; " +
                "SELECT t.ChannelType, t.PlcBucketNo AS BucketNo, t.BucketNo AS BucketNo2 FROM MaterialBarcode b JOIN Tanks t ON t.MaterialNo = b.MaterialNo " +
                "WHERE b.Barcode = @Barcode AND t.IsEnabled = 1 ORDER BY t.ChannelType, t.ChannelNo", new { Barcode });
            List<BarcodeScanningModel> list = new ConvertHelper<BarcodeScanningModel>().ConvertToList(ds.Tables[1]);
            // The checks run in this order, so an unknown barcode is reported as 91 before
            // anything else; a barcode whose material has a tank, and that is both already in a
            // bucket and expired, is reported as 93.
            if (ds.Tables[0].Rows.Count == 0)
                ErrorNo = 91;
            else if (list.Count == 0)
                ErrorNo = 92;
            else if (ds.Tables[0].Rows[0]["InBucket"].ToString() == "1")
                ErrorNo = 93;
            else if (ds.Tables[0].Rows[0]["Expired"].ToString() == "1")
                ErrorNo = 94;
            else
                return list;
            // On any error the list is empty and ErrorNo holds the code; on success ErrorNo is
            // left as the caller passed it.
            return new List<BarcodeScanningModel>();
        }

        /// <summary>
        /// 条码原料投入料桶：记录入桶并把条码余量加入料桶库存
        /// </summary>
        public void AddBarcodeToBucket(MaterialBarcodeModel model)
        {
            // Both statements run as one command: first the barcode's Qty is added to the tank
            // with that BucketNo, then the barcode is marked as being in that bucket.
            DbHelper.Execute("UPDATE Tanks t JOIN MaterialBarcode b ON b.Barcode = @Barcode SET t.Qty = t.Qty + b.Qty " +
                "WHERE t.BucketNo = @BucketNo; " +
                "UPDATE MaterialBarcode SET BucketNo = @BucketNo, op1 = @op1, InTime = NOW() WHERE Barcode = @Barcode", model);
        }

        /// <summary>
        /// 手动模式下秤的进料管道对应的料桶：列 AreaNo、PlcBucketNo
        /// </summary>
        public DataTable GetBucketNoForManualMode(int ScaleNo, int ChannelNo)
        {
            // The scale number is matched against the ChannelType column, which holds the scale in
            // the Tanks table.
            return DbHelper.Query("SELECT AreaNo, PlcBucketNo FROM Tanks WHERE ChannelType = @ScaleNo AND ChannelNo = @ChannelNo",
                new { ScaleNo, ChannelNo }).Tables[0];
        }
    }
}
