/*
 * Reads tank configuration from the Tanks table: all channels of one machine, or the enabled tanks
 * with their stock.
 */
using System.Data;

namespace AutoScale.BLL.AWS
{
    /// <summary>
    /// 料桶配置（Tanks 表）：ChannelType 为秤（1 主秤，2 副秤，3 液料秤），ChannelNo 为进料管道
    /// </summary>
    public class B_TanksConfig
    {
        /// <summary>
        /// 设备的料桶管道：BucketNo、ChannelType、ChannelNo、PlcBucketNo、AreaNo、MaterialNo、IsEnabled
        /// </summary>
        public DataSet GetMachineChannels(int MachineID)
        {
            // Disabled tanks are included here, with IsEnabled, unlike GetTanksAndQty.
            return DbHelper.Query("SELECT BucketNo, ChannelType, ChannelNo, PlcBucketNo, AreaNo, MaterialNo, IsEnabled FROM Tanks " +
                "WHERE MachineID = @MachineID ORDER BY ChannelType, ChannelNo", new { MachineID });
        }

        /// <summary>
        /// 启用料桶及库存：BucketNo、ChannelNo、MaterialNo、PlcBucketNo、ChannelType、Qty
        /// </summary>
        public DataTable GetTanksAndQty()
        {
            // Only enabled tanks are returned, sorted by scale and then by channel.
            return DbHelper.Query("SELECT BucketNo, ChannelNo, MaterialNo, PlcBucketNo, ChannelType, Qty FROM Tanks " +
                "WHERE IsEnabled = 1 ORDER BY ChannelType, ChannelNo").Tables[0];
        }
    }
}
