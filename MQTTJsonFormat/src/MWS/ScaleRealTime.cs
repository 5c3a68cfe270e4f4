/*
 * Reports live weighing for one bucket: the material, the set and accumulated values, the main and
 * middle scale readings with their alarms, and the suction and discharge flags.
 */
namespace MQTTJsonFormat.MWS
{
    /// <summary>
    /// 称量实时监控
    /// </summary>
    public class ScaleRealTime
    {
        public string BucketNo { get; set; }
        public string MaterialNo { get; set; }
        /// <summary>
        /// The weight is kept as text, while the set and scale values are decimals.
        /// </summary>
        public string MaterialWeight { get; set; }
        public decimal SetValue { get; set; }
        public decimal TotalMeteringValue { get; set; }
        public bool isSuction { get; set; }
        public bool isDischarge { get; set; }
        public bool isMiddleDischarge { get; set; }
        public decimal ScaleValue { get; set; }
        public decimal MiddleScaleValue { get; set; }
        public bool ScaleAlarm { get; set; }
        public bool MiddleScaleAlarm { get; set; }
    }
}
