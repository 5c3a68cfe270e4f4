/*
 * Checks a barcode scanned at the rubber scale against its material and the selected check
 * settings, and counts each scan.
 */
using Common;

namespace AutoScale.BLL.AWS
{
    /// <summary>
    /// 胶料秤条码校验（MaterialBarcode 表）
    /// </summary>
    public class B_MaterialBarcode
    {
        /// <summary>
        /// 条码属于该原料，且按校验设置：未过期、有余量（扣重）、未扫描过（禁止重复扫描）
        /// </summary>
        public bool CheckRubberScaleBarcode(MaterialBarcodeModel model)
        {
            // Each flag passed as false (0) turns its condition off. For example, with Rescan true
            // and ScanCount 2 the count is 0 and the result is false. COUNT(*) comes back as a
            // 64-bit integer, hence the cast to long.
            return (long)DbHelper.Query("SELECT COUNT(*) FROM MaterialBarcode WHERE Barcode = @Barcode AND MaterialNo = @MaterialNo " +
                "AND (@ExpirationDate = 0 OR ExpireTime >= NOW()) AND (@BuckleWeight = 0 OR Qty > 0) AND (@Rescan = 0 OR ScanCount = 0)",
                new
                {
                    model.Barcode,
                    model.MaterialNo,
                    model.rubberCheckModel.ExpirationDate,
                    model.rubberCheckModel.BuckleWeight,
                    model.rubberCheckModel.Rescan
                }).Tables[0].Rows[0][0] > 0;
        }

        /// <summary>
        /// 记录条码已被胶料秤扫描
        /// </summary>
        public bool UpdateRubberScaleBarcode(MaterialBarcodeModel model)
        {
            // Returns false when no row has this barcode.
            return DbHelper.Execute("UPDATE MaterialBarcode SET ScanCount = ScanCount + 1, LastScanTime = NOW() WHERE Barcode = @Barcode", model) > 0;
        }
    }
}
