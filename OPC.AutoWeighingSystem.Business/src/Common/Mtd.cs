namespace Common
{
    /// <summary>
    /// 机台称类型：ScaleType 每个字符为一台称的类型（P 粉料，L 液料），依次为主称、副称……
    /// 由启动程序按 SystemSetting.ScaleType 设定。
    /// </summary>
    public static class Mtd
    {
        /// <summary>
        /// 各称类型，如 "PL"
        /// </summary>
        private static string _ScaleType = "";
        public static string ScaleType
        {
            get { return _ScaleType; }
            set { _ScaleType = value; }
        }

        /// <summary>
        /// 主称类型
        /// </summary>
        public static string MasterScaleType
        {
            get { return ScaleType.Length > 0 ? ScaleType.Substring(0, 1) : ""; }
        }

        /// <summary>
        /// 副称类型
        /// </summary>
        public static string AssistantScaleType
        {
            get { return ScaleType.Length > 1 ? ScaleType.Substring(1, 1) : ""; }
        }
    }
}
