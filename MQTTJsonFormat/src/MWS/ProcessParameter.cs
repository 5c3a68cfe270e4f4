using System;

namespace MQTTJsonFormat.MWS
{
    /// <summary>
    /// 设定实绩工艺
    /// </summary>
    public class ProcessParameter
    {
        /// <summary>
        /// 类型
        /// 1：设定工序
        /// 2：实际工序
        /// </summary>
        public int Type { get; set; }
        /// <summary>
        /// 温度
        /// </summary>
        public decimal Temperature { get; set; }
        /// <summary>
        /// 压力
        /// </summary>
        public decimal Pressure { get; set; }
        /// <summary>
        /// 速度
        /// </summary>
        public decimal Speed { get; set; }
        /// <summary>
        /// 时间
        /// </summary>
        public decimal Time { get; set; }
        /// <summary>
        /// 电流
        /// </summary>
        public decimal Current { get; set; }
        /// <summary>
        /// 功率
        /// </summary>
        public decimal Power { get; set; }
    }
}
