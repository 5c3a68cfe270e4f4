/*
 * Read-only queries on tank stock: the remaining quantity and most recent barcode of the tank
 * being metered, and the stock of every enabled tank.
 */
using System.Data;
using AutoScale.Model.AWS;

namespace AutoScale.BLL.AWS
{
    /// <summary>
    /// 料桶原料余量与条码
    /// </summary>
    public class B_MaterialAndTanks
    {
        /// <summary>
        /// 计量料桶的余量（表 0 列 MaterialQty）及最后入桶的条码（表 1 列 Barcode）
        /// </summary>
        public DataSet GetMaterialQty(BucketsModel model)
        {
            // Tanks are matched by PLC bucket number and material; table 1 holds at most one
            // barcode, the one with the latest InTime, and is empty if nothing has been put into
            // the tank.
            return DbHelper.Query("SELECT Qty AS MaterialQty FROM Tanks WHERE PlcBucketNo = @PlcBucketNo AND MaterialNo = @MaterialNo; " +
                "SELECT b.Barcode FROM MaterialBarcode b JOIN Tanks t ON t.BucketNo = b.BucketNo " +
                "WHERE t.PlcBucketNo = @PlcBucketNo AND t.MaterialNo = @MaterialNo ORDER BY b.InTime DESC LIMIT 1", model);
        }

        /// <summary>
        /// 启用料桶的库存：列 BucketNo、MaterialStock
        /// </summary>
        public DataSet GetMaterialStock()
        {
            // Disabled tanks are left out; rows are sorted by scale and then by channel.
            return DbHelper.Query("SELECT BucketNo, Qty AS MaterialStock FROM Tanks WHERE IsEnabled = 1 ORDER BY ChannelType, ChannelNo");
        }
    }
}
