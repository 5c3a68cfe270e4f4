namespace MQTTJsonFormat.MWS
{
    /// <summary>
    /// 密炼机状态机状态
    /// </summary>
    public class MixerState
    {
        /// <summary>
        /// 加料门下开到位预控
        /// </summary>
        public  bool FeedingDoorOpenEnough { get; set; }
        /// <summary>
        /// 上顶栓上升到位预控
        /// </summary>
        public bool TopRamUpEnough { get; set; }
        /// <summary>
        /// 开放料门下开到位预控
        /// </summary>
        public bool OpenDischargeDoorEnough { get; set; }

    }
}
