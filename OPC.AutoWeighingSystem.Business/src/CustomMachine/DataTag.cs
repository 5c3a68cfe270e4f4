namespace OPC.AutoWeighingSystem.Business.CustomMachine
{
    /// <summary>
    /// ClientHandle of the points in the groups "ScaleRealValue" (1-10) and "MeasuringSignals"
    /// (1-53) of OPCDeviceSettings.xml.
    /// </summary>
    public enum DataTag
    {
        /// <summary>
        /// 主机实时称量值
        /// </summary>
        RealWeightValue_Host = 1,
        /// <summary>
        /// 主机中间桶称量值
        /// </summary>
        MiddleWeightValue_Host = 2,
        /// <summary>
        /// 副机实时称量值
        /// </summary>
        RealWeightValue_Deputy = 3,
        /// <summary>
        /// 副机中间桶称量值
        /// </summary>
        MiddleWeightValue_Deputy = 4,
        /// <summary>
        /// 胶料实时称量值
        /// </summary>
        RealWeightValue_Rubber = 5,
        /// <summary>
        /// 胶料中间桶称量值
        /// </summary>
        MiddleWeightValue_Rubber = 6,
        /// <summary>
        /// 混炼胶余量称量值
        /// </summary>
        MixingRubber_Scale = 7,
        /// <summary>
        /// 主机补料称量值
        /// </summary>
        MiddleWeightValue_Host_PARTIAL = 8,
        /// <summary>
        /// 副机补料称量值
        /// </summary>
        MiddleWeightValue_Deputy_PARTIAL = 9,
        /// <summary>
        /// 胶料补料称量值
        /// </summary>
        MiddleWeightValue_Rubber_Partial = 10,

        /// <summary>
        /// 计量运行
        /// </summary>
        Run = 1,

        /// <summary>
        /// 主机第 1-12 个计量标志
        /// </summary>
        MeasuringStart_Host_NO_01 = 2,
        MeasuringStart_Host_NO_02 = 3,
        MeasuringStart_Host_NO_03 = 4,
        MeasuringStart_Host_NO_04 = 5,
        MeasuringStart_Host_NO_05 = 6,
        MeasuringStart_Host_NO_06 = 7,
        MeasuringStart_Host_NO_07 = 8,
        MeasuringStart_Host_NO_08 = 9,
        MeasuringStart_Host_NO_09 = 10,
        MeasuringStart_Host_NO_10 = 11,
        MeasuringStart_Host_NO_11 = 12,
        MeasuringStart_Host_NO_12 = 13,

        /// <summary>
        /// 副机第 1-12 个计量标志
        /// </summary>
        MeasuringStart_Deputy_NO_01 = 22,
        MeasuringStart_Deputy_NO_02 = 23,
        MeasuringStart_Deputy_NO_03 = 24,
        MeasuringStart_Deputy_NO_04 = 25,
        MeasuringStart_Deputy_NO_05 = 26,
        MeasuringStart_Deputy_NO_06 = 27,
        MeasuringStart_Deputy_NO_07 = 28,
        MeasuringStart_Deputy_NO_08 = 29,
        MeasuringStart_Deputy_NO_09 = 30,
        MeasuringStart_Deputy_NO_10 = 31,
        MeasuringStart_Deputy_NO_11 = 32,
        MeasuringStart_Deputy_NO_12 = 33,

        /// <summary>
        /// 胶料第 1-12 个计量标志
        /// </summary>
        MeasuringStart_Rubber_NO_01 = 42,
        MeasuringStart_Rubber_NO_02 = 43,
        MeasuringStart_Rubber_NO_03 = 44,
        MeasuringStart_Rubber_NO_04 = 45,
        MeasuringStart_Rubber_NO_05 = 46,
        MeasuringStart_Rubber_NO_06 = 47,
        MeasuringStart_Rubber_NO_07 = 48,
        MeasuringStart_Rubber_NO_08 = 49,
        MeasuringStart_Rubber_NO_09 = 50,
        MeasuringStart_Rubber_NO_10 = 51,
        MeasuringStart_Rubber_NO_11 = 52,
        MeasuringStart_Rubber_NO_12 = 53
    }
}
