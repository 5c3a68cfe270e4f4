namespace AutoScale.Model
{
    /// <summary>
    /// 自动校秤状态
    /// </summary>
    public enum CalibrateStateEnum
    {
        /// <summary>
        /// The values are 0, 1 and 2 in declaration order; reordering the members changes the
        /// numbers.
        /// </summary>
        CalibrateStart,         //待校秤
        CalibrateWriteStart,    //校秤中（已写入 PLC）
        CalibrateEnd            //校秤结束
    }
}
