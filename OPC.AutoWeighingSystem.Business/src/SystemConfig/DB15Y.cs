namespace OPC.AutoWeighingSystem.Business.SystemConfig
{
    /// <summary>
    /// ClientHandle of the points in the manual group of ucManualInterfaceL1Ex; the valve values
    /// equal the Tag of their image.
    /// </summary>
    public enum DB15Y
    {
        /// <summary>
        /// 吸风阀 1 开
        /// </summary>
        M_SEL_VALVE_I1_OPEN_S = 1,
        /// <summary>
        /// 吸风阀 2 开
        /// </summary>
        M_SEL_VALVE_I2_OPEN_S = 2,
        /// <summary>
        /// 吸风阀 3 开
        /// </summary>
        M_SEL_VALVE_I3_OPEN_S = 3,
        /// <summary>
        /// 吸风阀 4 开
        /// </summary>
        M_SEL_VALVE_I4_OPEN_S = 4,
        /// <summary>
        /// 吸风阀 5 开
        /// </summary>
        M_SEL_VALVE_I5_OPEN_S = 5,
        /// <summary>
        /// 吸风阀 6 开
        /// </summary>
        M_SEL_VALVE_I6_OPEN_S = 6,
        /// <summary>
        /// 吸风阀 7 开
        /// </summary>
        M_SEL_VALVE_I7_OPEN_S = 7,
        /// <summary>
        /// 吸风阀 8 开
        /// </summary>
        M_SEL_VALVE_I8_OPEN_S = 8,
        /// <summary>
        /// 吸风阀所在区号
        /// </summary>
        M_SEL_VALVE_AREA_NO = 17,
        /// <summary>
        /// 吸风阀所在 PLC 料仓号
        /// </summary>
        M_SEL_VALVE_NO = 18,
        /// <summary>
        /// 称量罐排气阀开
        /// </summary>
        M_RELEASERVALV_OPEN_LV_S = 14,
        /// <summary>
        /// 中继罐排气阀
        /// </summary>
        M_RELAYTANK_BLOWDOWN_VALVE_M_S_CHECK = 15,
        /// <summary>
        /// 液料吹气阀开
        /// </summary>
        M_BG_VALVE_C_OPEN_S = 16
    }
}
