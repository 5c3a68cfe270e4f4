using System;

namespace OPC.AutoWeighingSystem.Business.Common.SystemManage
{
    /// <summary>
    /// Holds the shared enums as nested types, so code outside refers to them as
    /// SystemEnum.RunningState and so on. Many of these values are integers exchanged with the
    /// controller or sent upstream, so renumbering, reordering or inserting a member without an
    /// explicit value changes what the other side receives.
    /// </summary>
    public class SystemEnum
    {
        #region 系统状态

        /// <summary>
        /// Values are IDLE = 0, Ready = 1, RUNNING = 2, Pause = 3, MANUAL = 4 and Error = 10. The
        /// first five are implicit, so inserting a member before MANUAL shifts every later one;
        /// Error keeps 10 because it is set explicitly.
        /// </summary>
        public enum RunningState
        {
            /// <summary>
            /// 空闲
            /// </summary>
            IDLE,

            /// <summary>
            /// Ready has the implicit value 1; any stored or compared integer depends on this
            /// position between IDLE and RUNNING.
            /// </summary>
            Ready,

            /// <summary>
            /// 正在运行中
            /// </summary>
            RUNNING,

            /// <summary>
            /// Pause has the implicit value 3 and MANUAL follows as 4; moving Pause changes both.
            /// </summary>
            Pause,
            /// <summary>
            /// 手动
            /// </summary>
            MANUAL,

            /// <summary>
            /// 报警状态
            /// </summary>
            Error = 10
        }
        #endregion

        #region 告警类型
        /// <summary>
        /// The values are spaced in tens (TimeOut 10, MeasuringSurplus 20, Overload 30, Abnormal
        /// 40, OtherAlarm 100), so a new alarm type can be given a free number between them without
        /// renumbering the rest.
        /// </summary>
        public enum AlarmEnum
        {
            /// <summary>
            /// None is 0, the default of an uninitialised AlarmEnum field, so a value that was
            /// never set reads as no alarm.
            /// </summary>
            None,
            /// <summary>
            /// 超时报警(通讯类)
            /// </summary>
            TimeOut = 10,

            /// <summary>
            /// 称量超差报警(设备类)
            /// </summary>
            MeasuringSurplus = 20,

            /// <summary>
            /// 范围外数据(设备类)
            /// </summary>
            Overload = 30,

            /// <summary>
            /// 异常报警(通讯类)
            /// </summary>
            Abnormal = 40,

            /// <summary>
            /// 其他报警
            /// </summary>
            OtherAlarm = 100
        }
        #endregion

        #region 开关量信号发送枚举

        /// <summary>
        /// The values run from 1 to 8 with A and B alternating: the odd values are the A-side
        /// signals and the even values are the B-side signals. For example, ADischarge = 7 and
        /// BDischarge = 8. 0 is not a member, so a default-initialised field of this type holds no
        /// named signal.
        /// </summary>
        public enum LightsSignalEnum
        {
            /// <summary>
            /// A叫料
            /// </summary>
            ACalledMaterial = 1,

            /// <summary>
            /// B叫料
            /// </summary>
            BCalledMaterial = 2,

            /// <summary>
            /// A秤称量模式
            /// </summary>
            AMeasurement = 3,

            /// <summary>
            /// B秤称量模式
            /// </summary>
            BMeasurement = 4,

            /// <summary>
            /// A放料允许
            /// </summary>
            ADischargeReady = 5,

            /// <summary>
            /// B放料允许
            /// </summary>
            BDischargeReady = 6,

            /// <summary>
            /// A放料
            /// </summary>
            ADischarge = 7,

            /// <summary>
            /// B放料
            /// </summary>
            BDischarge = 8
        }

        #endregion

        #region 称量信号枚举

        /// <summary>
        /// 称量信号
        /// </summary>
        public enum MeasuringSignalEnum
        {
            /// <summary>
            /// PLC就绪
            /// </summary>
            PLCReady = 1,

            /// <summary>
            /// 主秤称量标志1#~12#
            /// </summary>
            HostMeasuringFlag_NO_01,
            /// <summary>
            /// PLCReady is 1, so the main-scale flags continue implicitly as 2 through 13 (NO_01 =
            /// 2, NO_12 = 13). Inserting a member above this block shifts all twelve.
            /// </summary>
            HostMeasuringFlag_NO_02,
            HostMeasuringFlag_NO_03,
            HostMeasuringFlag_NO_04,
            HostMeasuringFlag_NO_05,
            HostMeasuringFlag_NO_06,
            HostMeasuringFlag_NO_07,
            HostMeasuringFlag_NO_08,
            HostMeasuringFlag_NO_09,
            HostMeasuringFlag_NO_10,
            HostMeasuringFlag_NO_11,
            HostMeasuringFlag_NO_12,

            /// <summary>
            /// 副秤称量标志1#~12#
            /// </summary>
            DeputyMeasuringFlag_NO_01 = 22,
            /// <summary>
            /// The deputy-scale flags restart at the explicit 22 and run 22 through 33, leaving 14
            /// to 21 unused between the main and deputy blocks.
            /// </summary>
            DeputyMeasuringFlag_NO_02,
            DeputyMeasuringFlag_NO_03,
            DeputyMeasuringFlag_NO_04,
            DeputyMeasuringFlag_NO_05,
            DeputyMeasuringFlag_NO_06,
            DeputyMeasuringFlag_NO_07,
            DeputyMeasuringFlag_NO_08,
            DeputyMeasuringFlag_NO_09,
            DeputyMeasuringFlag_NO_10,
            DeputyMeasuringFlag_NO_11,
            DeputyMeasuringFlag_NO_12,

            /// <summary>
            /// 液料称量标志1#~12#
            /// </summary>
            LiquidMeasuringFlag_NO_01 = 42,
            /// <summary>
            /// The liquid flags restart at the explicit 42 and run 42 through 53, leaving 34 to 41
            /// unused. Each block of twelve depends only on its first explicit value, so a
            /// thirteenth flag in one block cannot collide with the next block while the gap lasts.
            /// </summary>
            LiquidMeasuringFlag_NO_02,
            LiquidMeasuringFlag_NO_03,
            LiquidMeasuringFlag_NO_04,
            LiquidMeasuringFlag_NO_05,
            LiquidMeasuringFlag_NO_06,
            LiquidMeasuringFlag_NO_07,
            LiquidMeasuringFlag_NO_08,
            LiquidMeasuringFlag_NO_09,
            LiquidMeasuringFlag_NO_10,
            LiquidMeasuringFlag_NO_11,
            LiquidMeasuringFlag_NO_12
        }

        #endregion

        #region MES枚举

        /// <summary>
        /// Most handshake signals come in pairs: an odd value starts or receives, and the following
        /// even value requests or completes. For example, HostFormulaDownLoadStart = 1 pairs with
        /// HostFormulaDownLoadRequest = 2, and ResetRecive = 47 pairs with ResetComplete = 48. Code
        /// that derives one member from the other by adding or subtracting 1 relies on this
        /// pairing.
        /// </summary>
        public enum PLCControlRealTimeEnum
        {
            /// <summary>
            /// 主配方下载开始
            /// </summary>
            HostFormulaDownLoadStart = 1,
            /// <summary>
            /// 主配方下载请求
            /// </summary>
            HostFormulaDownLoadRequest = 2,
            /// <summary>
            /// 副配方下载开始
            /// </summary>
            DeputyFormulaDownLoadStart = 3,
            /// <summary>
            /// 副配方下载请求
            /// </summary>
            DeputyFormulaDownLoadRequest = 4,
            /// <summary>
            /// 液料配方下载开始
            /// </summary>
            LiquidFormulaDownLoadStart = 5,
            /// <summary>
            /// 液料配方下载请求
            /// </summary>
            LiquidFormulaDownLoadRequest = 6,
            /// <summary>
            /// 胶片配方下载开始
            /// </summary>
            RubberFormulaDownLoadStart = 7,
            /// <summary>
            /// 胶片配方下载请求
            /// </summary>
            RubberFormulaDownLoadRequest = 8,
            /// <summary>
            /// 主数据上传开始
            /// </summary>
            HostDataUploadStart = 9,
            /// <summary>
            /// 主数据上传请求
            /// </summary>
            HostDataUploadRequest = 10,
            /// <summary>
            /// 副数据上传开始
            /// </summary>
            DeputyDataUploadStart = 11,
            /// <summary>
            /// 副数据上传请求
            /// </summary>
            DeputyDataUploadRequest = 12,
            /// <summary>
            /// 液料数据上传开始
            /// </summary>
            LiquidDataUploadStart = 13,
            /// <summary>
            /// 液料数据上传请求
            /// </summary>
            LiquidDataUploadRequest = 14,
            /// <summary>
            /// 胶片数据上传开始
            /// </summary>
            RubberDataUploadStart = 15,
            /// <summary>
            /// 胶片数据上传请求
            /// </summary>
            RubberDataUploadRequest = 16,
            /// <summary>
            /// 主称量开始接收
            /// </summary>
            HostMeasurementStartRecive = 17,
            /// <summary>
            /// 主称量开始完成
            /// </summary>
            HostMeasurementStartComplete = 18,
            /// <summary>
            /// 副称量开始接收
            /// </summary>
            DeputyMeasurementStartRecive = 19,
            /// <summary>
            /// 副称量开始完成
            /// </summary>
            DeputyMeasurementStartComplete = 20,
            /// <summary>
            /// 液料称量开始接收
            /// </summary>
            LiquidMeasurementStartRecive = 21,
            /// <summary>
            /// 液料称量开始完成
            /// </summary>
            LiquidMeasurementStartComplete = 22,
            /// <summary>
            /// 胶片称量开始接收
            /// </summary>
            RubberMeasurementStartRecive = 23,
            /// <summary>
            /// 胶片称量开始完成
            /// </summary>
            RubberMeasurementStartComplete = 24,
            /// <summary>
            /// 主秤段放料开始接收
            /// </summary>
            HostDischargeStartRecive = 25,
            /// <summary>
            /// 主秤段放料开始完成
            /// </summary>
            HostDischargeStartComplete = 26,
            /// <summary>
            /// 副秤段放料开始接收
            /// </summary>
            DeputyDischargeStartRecive = 27,
            /// <summary>
            /// 副秤段放料开始完成
            /// </summary>
            DeputyDischargeStartComplete = 28,
            /// <summary>
            /// 液料秤段放料开始接收
            /// </summary>
            LiquidDischargeStartRecive = 29,
            /// <summary>
            /// 液料秤段放料开始完成
            /// </summary>
            LiquidDischargeStartComplete = 30,
            /// <summary>
            /// 胶片秤段放料开始接收
            /// </summary>
            RubberDischargeStartRecive = 31,
            /// <summary>
            /// 胶片秤段放料开始完成
            /// </summary>
            RubberDischargeStartComplete = 32,
            /// <summary>
            /// 主补称秤段放料开始接收
            /// </summary>
            HostMiddleDischargeStartRecive = 33,
            /// <summary>
            /// 主补称秤段放料开始完成
            /// </summary>
            HostMiddleDischargeStartComplete = 34,
            /// <summary>
            /// 副补称秤段放料开始接收
            /// </summary>
            DeputyMiddleDischargeStartRecive = 35,
            /// <summary>
            /// 副补称秤段放料开始完成
            /// </summary>
            DeputyMiddleDischargeStartComplete = 36,
            /// <summary>
            /// 液料补称秤段放料开始接收
            /// </summary>
            LiquidMiddleDischargeStartRecive = 37,
            /// <summary>
            /// 液料补称秤段放料开始完成
            /// </summary>
            LiquidMiddleDischargeStartComplete = 38,
            /// <summary>
            /// 胶片补称秤段放料开始接收
            /// </summary>
            RubberMiddleDischargeStartRecive = 39,
            /// <summary>
            /// 胶片补称秤段放料开始完成
            /// </summary>
            RubberMiddleDischargeStartComplete = 40,
            /// <summary>
            /// A呼叫开始
            /// </summary>
            ACallStart = 41,
            /// <summary>
            /// A呼叫请求
            /// </summary>
            ACallRequest = 42,
            /// <summary>
            /// B呼叫开始
            /// </summary>
            BCallStart = 43,
            /// <summary>
            /// B呼叫请求
            /// </summary>
            BCallRequest = 44,
            /// <summary>
            /// A放料结束接收
            /// </summary>
            ADischargeEndRecive = 45,
            /// <summary>
            /// A放料结束完成
            /// </summary>
            ADischargeEndComplete = 46,
            /// <summary>
            /// 复位接收
            /// </summary>
            ResetRecive = 47,
            /// <summary>
            /// 复位完成
            /// </summary>
            ResetComplete = 48,
            /// <summary>
            /// 终止称量接收
            /// </summary>
            StopMeasurementRecive = 49,
            /// <summary>
            /// 终止称量完成
            /// </summary>
            StopMeasurementComplete = 50,
            /// <summary>
            /// B放料结束接收
            /// </summary>
            BDischargeEndRecive = 51,
            /// <summary>
            /// B放料结束完成
            /// </summary>
            BDischargeEndComplete = 52,
            /// <summary>
            /// 扫描条码请求接收
            /// </summary>
            ScanBarcodeRecive = 53,
            /// <summary>
            /// 扫描条码完成请求完成
            /// </summary>
            ScanBarcodeComplete = 54,
            /// <summary>
            /// 胶片呼叫开始
            /// </summary>
            RubberCallStart = 55,
            /// <summary>
            /// 胶片呼叫请求
            /// </summary>
            RubberCallRequest = 56,

            #region 称量设备

            /// <summary>
            /// 主秤自动模式
            /// </summary>
            MachineAuto = 83,

            /// <summary>
            /// 主秤手动模式
            /// </summary>
            MachineManual = 84,

            /// <summary>
            /// 主秤本地模式
            /// </summary>
            MachineLocal = 85,

            /// <summary>
            /// 主秤远程模式
            /// </summary>
            MachineRemote = 86,

            /// <summary>
            /// PC机就绪
            /// </summary>
            PCREADY = 200,

            /// <summary>
            /// 继电器暂停
            /// </summary>
            PAUSE = 201,

            /// <summary>
            /// 胶片秤自动模式
            /// </summary>
            RubberMachineAuto = 91,

            /// <summary>
            /// 胶片秤手动模式
            /// </summary>
            RubberMachineManual = 92,

            /// <summary>
            /// 胶片秤远程
            /// </summary>
            RubberLaser = 94,

            /// <summary>
            /// 胶片称上下片
            /// </summary>
            RubberDeliverLaser = 95,

            #endregion
            /// <summary>
            /// 称量输送机
            /// </summary>
            MeasuringConveyor = 97,

            /// <summary>
            /// 进料输送机
            /// </summary>
            FeedingConveyor = 98,

            /// <summary>
            /// 进胶门开就位
            /// </summary>
            IntoTheRubbeDoorOpenInPlace = 99,

            /// <summary>
            /// 进胶门锁闭就位
            /// </summary>
            IntoTheRubbeDoorLockedInPlace = 100,

            /// <summary>
            /// 吊锤杆就位_上
            /// </summary>
            HeavyHammerInPlaceOn = 101,

            /// <summary>
            /// 吊锤杆就位_下
            /// </summary>
            HeavyHammerInPlaceOff = 102,

            /// <summary>
            /// 塑料门开就位
            /// </summary>
            PlasticDoorOpenInPlace = 103,

            /// <summary>
            /// 塑料门关就位
            /// </summary>
            PlasticDoorCloseInPlace = 104,

            /// <summary>
            /// 塑料门锁位
            /// </summary>
            PlasticDoorLockedInPlace = 105,

            /// <summary>
            /// 塑料门锁锁紧
            /// </summary>
            PlasticDoorLockInPlace = 106,

            /// <summary>
            /// 塑料门锁解锁
            /// </summary>
            PlasticDoorUnLockInPlace = 107,

            /// <summary>
            /// 电机停止
            /// </summary>
            TheMotorStop = 108,

            /// <summary>
            /// 电机运行
            /// </summary>
            TheMotorRunning = 109,
            /// <summary>
            /// 密炼机暂停
            /// </summary>
            MixerToSuspend = 110,
            /// <summary>
            /// 进胶门打开
            /// </summary>
            IntoTheRubberDoorOpen = 119,

            /// <summary>
            /// 进胶门关闭
            /// </summary>
            IntoTheRubberDoorClose = 120,
            /// <summary>
            /// 吊锤杆提升
            /// </summary>
            HeavyHammerRise = 121,

            /// <summary>
            /// 吊锤杆下降
            /// </summary>
            HeavyHammerDown = 122,

            /// <summary>
            /// 塑料门打开
            /// </summary>
            ThePlasticDoorOpens = 123,

            /// <summary>
            /// 塑料门关闭
            /// </summary>
            ThePlasticDoorClose = 124,
            /// <summary>
            /// 塑料门上锁
            /// </summary>
            RowOfPlasticDoorLock = 125,
            /// <summary>
            /// 塑料门解锁
            /// </summary>
            RowOfPlasticDoorUnLock = 126,

            /// <summary>
            /// 密炼机模式
            /// </summary>
            MixerModel = 137,

            /// <summary>
            /// 存料_OR
            /// </summary>
            ExistLatch = 138,

            /// <summary>
            /// 高速密炼机进料门_到位_打开
            /// </summary>
            HMixerFeedingDoorOpenEnough = 140,

            /// <summary>
            /// 高速密炼机进料门_到位_关闭
            /// </summary>
            HMixerFeedingDoorCloseEnough = 141,

            /// <summary>
            /// 高速密炼机放料门_到位_打开
            /// </summary>
            HDischargeDoorOpenEnough = 142,

            /// <summary>
            /// 高速密炼机放料门_到位_关闭
            /// </summary>
            HDischargeDoorCloseEnough = 143,

            /// <summary>
            /// 低速密炼机放料门_到位_打开
            /// </summary>
            LDischargeDoorOpenEnough = 144,

            /// <summary>
            /// 低速密炼机放料门_到位_关闭
            /// </summary>
            LDischargeDoorCloseEnough = 145,

            /// <summary>
            /// 放料模式
            /// </summary>
            HighLowMixerDischarge = 146,

            /// <summary>
            /// 手动加料完成
            /// </summary>
            HandFeedingComplete = 147,
            /// <summary>
            /// 手自动模式
            /// </summary>
            HighMixerControlMode = 148,

            /// <summary>
            /// 高转子
            /// </summary>
            HHostMotorRun = 149,

            /// <summary>
            /// 低转子
            /// </summary>
            LHostMotorRun = 150,

            /// <summary>
            /// 高密暂停
            /// </summary>
            HighMixerPause = 151,

            /// <summary>
            /// 低密暂停
            /// </summary>
            LowMixerPause = 152,

            /// <summary>
            /// 高密运行
            /// </summary>
            HighMixerRunning = 153,

            /// <summary>
            /// 高密高速
            /// </summary>
            HighMixerHighSpeed = 154,

            /// <summary>
            /// 低密运行状态
            /// </summary>
            LowMixerRunning = 155,
            /// <summary>
            /// 自动校秤开始
            /// </summary>
            AutoCalibrationStart = 202,
            /// <summary>
            /// 自动校秤请求
            /// </summary>
            AutoCalibrationRequest = 203
        }
        #endregion

        #region 放料状态
        /// <summary>
        /// Despite the type name, the members describe discharge mode: AutoDischarge = 0 and
        /// ManualDischarge = 1. A default-initialised field therefore reads as automatic discharge.
        /// </summary>
        public enum FormulaType
        {
            /// <summary>
            /// 自动放料
            /// </summary>
            AutoDischarge,

            /// <summary>
            /// 手动放料
            /// </summary>
            ManualDischarge,

            /// <summary>
            /// 主料（FormulaType "0"，胶料）：不由秤自动放料
            /// </summary>
            MainMaterial = ManualDischarge,

            /// <summary>
            /// 小料：由秤自动放料
            /// </summary>
            MinorMaterial = AutoDischarge,

            /// <summary>
            /// 缺料：不由秤自动放料
            /// </summary>
            LackMaterial = 2
        }

        #endregion

        #region 工艺类型及频率枚举

        /// <summary>
        /// The members from Default up to TemperatureRiseOfSlope take the implicit values 0 to 13.
        /// The high/low mixer steps then restart at the explicit 21 and run to 27, leaving 14 to 20
        /// unused. An insertion in the first block shifts only that block.
        /// </summary>
        public enum ProcessTypeEnum
        {
            /// <summary>
            /// Default is 0, so a process step whose type was never assigned compares equal to
            /// Default rather than to any real process.
            /// </summary>
            Default,
            /// <summary>
            /// 补料
            /// </summary>
            DischargingRubber,

            /// <summary>
            /// 主秤放料
            /// </summary>
            Discharging_Main,

            /// <summary>
            /// 副秤放料
            /// </summary>
            Discharging_Float,

            /// <summary>
            /// 塑炼
            /// </summary>
            Plastication,

            /// <summary>
            /// 混炼
            /// </summary>
            Mixing,

            /// <summary>
            /// 翻炼 
            /// </summary>
            TurningOverAndMixing,

            /// <summary>
            /// 清扫
            /// </summary>
            CleanUp,

            /// <summary>
            /// 顶栓上升
            /// </summary>
            TopRamUp,

            /// <summary>
            /// 顶栓浮动
            /// </summary>
            TopRamFloat,

            /// <summary>
            /// 放料
            /// </summary>
            Discharge,

            /// <summary>
            /// 投料
            /// </summary>
            HandFeeding,

            /// <summary>
            /// 恒温炼胶
            /// </summary>
            ThermostaticMixing,

            /// <summary>
            /// 升温及转速爬坡
            /// </summary>
            TemperatureRiseOfSlope,

            /// <summary>
            /// This member and the six after it carry explicit values 21 to 27 in a fixed sequence:
            /// manual feed, sub-material feed, main-material feed, high-speed mixing, high-speed
            /// discharge, low-speed mixing, low-speed discharge. The numbers do not depend on the
            /// implicit block above.
            /// </summary>
            HighManualFeedin = 21, //手动投入
            /// <summary>
            /// HighRubberFeedin is 22, placed between the manual-feed value of 21 and the main-feed
            /// value of 23.
            /// </summary>
            HighRubberFeedin = 22, //副料投入
            HighMainFeedin = 23, // 主料投入
            /// <summary>
            /// HighMixed is 24 and HighDischarge follows as 25; the high-speed mixer steps occupy
            /// 21 to 25.
            /// </summary>
            HighMixed = 24, //高密混炼
            HighDischarge = 25, // 高密放料
            /// <summary>
            /// The low-speed mixer steps occupy 26 and 27 only; there is no low-speed feed step in
            /// this enum.
            /// </summary>
            LowMixed = 26,     //低密混炼
            LowDischarge = 27, //低密放料
        }
        /// <summary>
        /// 段工艺参数枚举
        /// </summary>
        public enum ProcessParameterEnum
        {
            /// <summary>
            /// 类型
            /// </summary>
            Type = 1,

            /// <summary>
            /// 密炼时间
            /// </summary>
            MixingTime,

            /// <summary>
            /// 温度
            /// </summary>
            Temperature,

            /// <summary>
            /// 速度
            /// </summary>
            Speed,

            /// <summary>
            /// 气压
            /// </summary>
            Pressure,

            /// <summary>
            /// 条件
            /// </summary>
            Condition,

            /// <summary>
            /// 倾卸时间
            /// </summary>
            TippingBucketTime,

            /// <summary>
            /// 顶栓下降
            /// </summary>
            DownTime,

            /// <summary>
            /// 顶栓上升
            /// </summary>
            UpTime,

            /// <summary>
            /// 电流
            /// </summary>
            Current,

            /// <summary>
            /// 功率
            /// </summary>
            Power,
        }

        /// <summary>
        /// 段工序进度枚举
        /// </summary>
        public enum ProcessStepStateEnum
        {
            /// <summary>
            /// 未开始
            /// </summary>
            Default,

            /// <summary>
            /// 运行中
            /// </summary>
            Running,

            /// <summary>
            /// 完成结束
            /// </summary>
            Complete,

            /// <summary>
            /// 进行中（即运行中）
            /// </summary>
            OnGoing = Running,
        }
        #endregion

        /// <summary>
        /// The values 0 to 6 follow the order of a section: download, weigh, discharge, discharge
        /// complete, then check, discharge and complete the make-up weighing. TimeFormula is set
        /// apart at 100 so that it cannot collide with any later step added to that sequence.
        /// </summary>
        public enum SectionFormulaEnum
        {
            /// <summary>
            /// 下载配方
            /// </summary>
            DownloadFormula = 0,
            /// <summary>
            /// 称量
            /// </summary>
            Metering=1,
            /// <summary>
            /// 放料
            /// </summary>
            Discharge=2,
            /// <summary>
            /// 放料完成
            /// </summary>
            DischargeComplete=3,
            /// <summary>
            /// 补称检测
            /// </summary>
            MiddleChecking = 4,
            /// <summary>
            /// 补称投入
            /// </summary>
            MiddleDischarge = 5,
            /// <summary>
            /// 补称投入完成
            /// </summary>
            MiddleDischargeComplete = 6, 
            /// <summary>
            /// 时间段
            /// </summary>
            TimeFormula = 100
        }
        #region MES推送报警值
        /// <summary>
        /// The numbering is in blocks. Main scale: 1 to 8, then 10, then over-tolerance 1# to 12#
        /// as 11 to 22, then zone-one powder level 1# to 12# as 23 to 34. Deputy scale: 35 to 42,
        /// then 44, then 45 to 56, then 57 to 68. Liquid: 69 to 76, then over-tolerance 79 to 90,
        /// then zone-one liquid level 1# to 8# as 91 to 98. Values 9, 43, 77 and 78 are unused.
        /// </summary>
        public enum AlarmMessageEnum
        {
            /// <summary>
            /// 主秤超时报警
            /// </summary>
            HostTimeout = 1,
            /// <summary>
            /// 主秤风机过载报警
            /// </summary>
            HostBlowerOverload ,
            /// <summary>
            /// 主秤振荡电机过载报警
            /// </summary>
            HostVibrationMotorOverload,
            /// <summary>
            /// 主称读值超范围报警
            /// </summary>
            HostSaidReadValueOverRange,
            /// <summary>
            /// 主秤通讯异常报警
            /// </summary>
            HostCommunicationAnomaly ,
            /// <summary>
            /// 主秤中转斗运动电机过载报警
            /// </summary>
            HostMiddleBucketMotionMotorOverload,
            /// <summary>
            /// 主称报废
            /// </summary>
            HostScrap,
            /// <summary>
            /// 主秤中转斗报废
            /// </summary>
            HostmiddleBucketScrap,

            /// <summary>
            /// 一区除尘器电机过载电机过载报警
            /// </summary>
            DustCollectorMotorOfZoneOneOverload = 10,
            /// <summary>
            /// 主秤称量超差1#正公差报警
            /// </summary>
            HostMeteringOverproof_NO_01,
            /// <summary>
            /// 主秤称量超差2#正公差报警
            /// </summary>
            HostMeteringOverproof_NO_02,
            /// <summary>
            /// 主秤称量超差3#正公差报警
            /// </summary>
            HostMeteringOverproof_NO_03,
            /// <summary>
            /// 主秤称量超差4#正公差报警
            /// </summary>
            HostMeteringOverproof_NO_04,
            /// <summary>
            /// 主秤称量超差5#正公差报警
            /// </summary>
            HostMeteringOverproof_NO_05,
            /// <summary>
            /// 主秤称量超差6#正公差报警
            /// </summary>
            HostMeteringOverproof_NO_06,
            /// <summary>
            /// 主秤称量超差7#正公差报警
            /// </summary>
            HostMeteringOverproof_NO_07,
            /// <summary>
            /// 主秤称量超差8#正公差报警
            /// </summary>
            HostMeteringOverproof_NO_08,
            /// <summary>
            /// 主秤称量超差9#正公差报警
            /// </summary>
            HostMeteringOverproof_NO_09,
            /// <summary>
            /// 主秤称量超差10#正公差报警
            /// </summary>
            HostMeteringOverproof_NO_10,
            /// <summary>
            /// 主秤称量超差11#正公差报警
            /// </summary>
            HostMeteringOverproof_NO_11,
            /// <summary>
            /// 主秤称量超差12#正公差报警
            /// </summary>
            HostMeteringOverproof_NO_12,
            /// <summary>
            /// 一区粉料料位1# 低限报警
            /// </summary>
            OneAreaLowDataLevel_NO_01,
            /// <summary>
            /// 一区粉料料位2# 低限报警
            /// </summary>
            OneAreaLowDataLevel_NO_02,
            /// <summary>
            /// 一区粉料料位3# 低限报警
            /// </summary>
            OneAreaLowDataLevel_NO_03,
            /// <summary>
            /// 一区粉料料位4# 低限报警
            /// </summary>
            OneAreaLowDataLevel_NO_04,
            /// <summary>
            /// 一区粉料料位5# 低限报警
            /// </summary>
            OneAreaLowDataLevel_NO_05,
            /// <summary>
            /// 一区粉料料位6# 低限报警
            /// </summary>
            OneAreaLowDataLevel_NO_06,
            /// <summary>
            /// 一区粉料料位7# 低限报警
            /// </summary>
            OneAreaLowDataLevel_NO_07,
            /// <summary>
            /// 一区粉料料位8# 低限报警
            /// </summary>
            OneAreaLowDataLevel_NO_08,
            /// <summary>
            /// 一区粉料料位9# 低限报警
            /// </summary>
            OneAreaLowDataLevel_NO_09,
            /// <summary>
            /// 一区粉料料位10# 低限报警
            /// </summary>
            OneAreaLowDataLevel_NO_10,
            /// <summary>
            /// 一区粉料料位11# 低限报警
            /// </summary>
            OneAreaLowDataLevel_NO_11,
            /// <summary>
            /// 一区粉料料位12# 低限报警
            /// </summary>
            OneAreaLowDataLevel_NO_12,


            /// <summary>
            /// 副秤超时报警
            /// </summary>
            DeputyTimeout = 35,
            /// <summary>
            /// 副秤风机过载报警
            /// </summary>
            DeputyBlowerOverload,
            /// <summary>
            /// 副秤振荡电机过载报警
            /// </summary>
            DeputyVibrationMotorOverload,
            /// <summary>
            /// 副称读值超范围报警
            /// </summary>
            DeputySaidReadValueOverRange,
            /// <summary>
            /// 副秤通讯异常报警
            /// </summary>
            DeputyCommunicationAnomaly,
            /// <summary>
            /// 副秤中转斗运动电机过载报警
            /// </summary>
            DeputyMiddleBucketMotionMotorOverload,
            /// <summary>
            /// 副秤报废
            /// </summary>
            DeputyScrap,
            /// <summary>
            /// 副秤中转斗报废
            /// </summary>
            DeputymiddleBucketScrap,

            /// <summary>
            /// 二区除尘电机过载报警
            /// </summary>
            DustCollectorMotorOfZoneTwoOverload = 44,
            /// <summary>
            /// 副秤称量超差1#正公差报警
            /// </summary>
            DeputyMeteringOverproof_NO_01,
            /// <summary>
            /// 副秤称量超差2#正公差报警
            /// </summary>
            DeputyMeteringOverproof_NO_02,
            /// <summary>
            /// 副秤称量超差3#正公差报警
            /// </summary>
            DeputyMeteringOverproof_NO_03,
            /// <summary>
            /// 副秤称量超差4#正公差报警
            /// </summary>
            DeputyMeteringOverproof_NO_04,
            /// <summary>
            /// 副秤称量超差5#正公差报警
            /// </summary>
            DeputyMeteringOverproof_NO_05,
            /// <summary>
            /// 副秤称量超差6#正公差报警
            /// </summary>
            DeputyMeteringOverproof_NO_06,
            /// <summary>
            /// 副秤称量超差7#正公差报警
            /// </summary>
            DeputyMeteringOverproof_NO_07,
            /// <summary>
            /// 副秤称量超差8#正公差报警
            /// </summary>
            DeputyMeteringOverproof_NO_08,
            /// <summary>
            /// 副秤称量超差9#正公差报警
            /// </summary>
            DeputyMeteringOverproof_NO_09,
            /// <summary>
            /// 副秤称量超差10#正公差报警
            /// </summary>
            DeputyMeteringOverproof_NO_10,
            /// <summary>
            /// 副秤称量超差11#正公差报警
            /// </summary>
            DeputyMeteringOverproof_NO_11,
            /// <summary>
            /// 副秤称量超差12#正公差报警
            /// </summary>
            DeputyMeteringOverproof_NO_12,
            /// <summary>
            /// 二区粉料料位1# 低限报警
            /// </summary>
            TwoAreaLowDataLevel_NO_01,
            /// <summary>
            /// 二区粉料料位2# 低限报警
            /// </summary>
            TwoAreaLowDataLevel_NO_02,
            /// <summary>
            /// 二区粉料料位3# 低限报警
            /// </summary>
            TwoAreaLowDataLevel_NO_03,
            /// <summary>
            /// 二区粉料料位4# 低限报警
            /// </summary>
            TwoAreaLowDataLevel_NO_04,
            /// <summary>
            /// 二区粉料料位5# 低限报警
            /// </summary>
            TwoAreaLowDataLevel_NO_05,
            /// <summary>
            /// 二区粉料料位6# 低限报警
            /// </summary>
            TwoAreaLowDataLevel_NO_06,
            /// <summary>
            /// 二区粉料料位7# 低限报警
            /// </summary>
            TwoAreaLowDataLevel_NO_07,
            /// <summary>
            /// 二区粉料料位8# 低限报警
            /// </summary>
            TwoAreaLowDataLevel_NO_08,
            /// <summary>
            /// 二区粉料料位9# 低限报警
            /// </summary>
            TwoAreaLowDataLevel_NO_09,
            /// <summary>
            /// 二区粉料料位10# 低限报警
            /// </summary>
            TwoAreaLowDataLevel_NO_10,
            /// <summary>
            /// 二区粉料料位11# 低限报警
            /// </summary>
            TwoAreaLowDataLevel_NO_11,
            /// <summary>
            /// 二区粉料料位12# 低限报警
            /// </summary>
            TwoAreaLowDataLevel_NO_12,




            /// <summary>
            /// 液料超时报警
            /// </summary>
            LiquidTimeout = 69,
            /// <summary>
            /// 液料电机过载报警
            /// </summary>
            LiquidMotorOverload,
            /// <summary>
            /// 供料压力不足报警
            /// </summary>
            StressShortage,
            /// <summary>
            /// 液料读值超范围报警
            /// </summary>
            LiquidSaidReadValueOverRange,
            /// <summary>
            /// 液料通讯异常报警
            /// </summary>
            LiquidCommunicationAnomaly,
            /// <summary>
            /// 急停报警 
            /// </summary>
            EmergencyStop,
            /// <summary>
            /// 液料称报废
            /// </summary>
            LiquidScrap,
            /// <summary>
            /// 液料中转斗报废
            /// </summary>
            LiquidmiddleBucketScrap,

            /// <summary>
            /// 液料称量超差1#正公差报警
            /// </summary>
            LiquidMeteringOverproof_NO_01 = 79,
            /// <summary>
            /// 液料称量超差2#正公差报警
            /// </summary>
            LiquidMeteringOverproof_NO_02,
            /// <summary>
            /// 液料称量超差3#正公差报警
            /// </summary>
            LiquidMeteringOverproof_NO_03,
            /// <summary>
            /// 液料称量超差4#正公差报警
            /// </summary>
            LiquidMeteringOverproof_NO_04,
            /// <summary>
            /// 液料称量超差5#正公差报警
            /// </summary>
            LiquidMeteringOverproof_NO_05,
            /// <summary>
            /// 液料称量超差6#正公差报警
            /// </summary>
            LiquidMeteringOverproof_NO_06,
            /// <summary>
            /// 液料称量超差7#正公差报警
            /// </summary>
            LiquidMeteringOverproof_NO_07,
            /// <summary>
            /// 液料称量超差8#正公差报警
            /// </summary>
            LiquidMeteringOverproof_NO_08,
            /// <summary>
            /// 液料称量超差9#正公差报警
            /// </summary>
            LiquidMeteringOverproof_NO_09,
            /// <summary>
            /// 液料称量超差10#正公差报警
            /// </summary>
            LiquidMeteringOverproof_NO_10,
            /// <summary>
            /// 液料称量超差11#正公差报警
            /// </summary>
            LiquidMeteringOverproof_NO_11,
            /// <summary>
            /// 液料称量超差12#正公差报警
            /// </summary>
            LiquidMeteringOverproof_NO_12,



            /// <summary>
            /// 一区液料料位1# 低限报警
            /// </summary>
            OneAreaLiquidLowDataLevel_NO_01 = 91,
            /// <summary>
            /// 一区液料料位2# 低限报警
            /// </summary>
            OneAreaLiquidLowDataLevel_NO_02,
            /// <summary>
            /// 一区液料料位3# 低限报警
            /// </summary>
            OneAreaLiquidLowDataLevel_NO_03,
            /// <summary>
            /// 一区液料料位4# 低限报警
            /// </summary>
            OneAreaLiquidLowDataLevel_NO_04,
            /// <summary>
            /// 一区液料料位5# 低限报警
            /// </summary>
            OneAreaLiquidLowDataLevel_NO_05,
            /// <summary>
            /// 一区液料料位6# 低限报警
            /// </summary>
            OneAreaLiquidLowDataLevel_NO_06,
            /// <summary>
            /// 一区液料料位7# 低限报警
            /// </summary>
            OneAreaLiquidLowDataLevel_NO_07,
            /// <summary>
            /// 一区液料料位8# 低限报警
            /// </summary>
            OneAreaLiquidLowDataLevel_NO_08,

            /// <summary>
            /// 一区控制箱故障报警
            /// </summary>
            OneAreaControlBoxError,
            /// <summary>
            /// 一区振动电机过载报警
            /// </summary>
            OneAreaVibrationMotorOverload,
            /// <summary>
            /// 一区搅拌电机过载报警
            /// </summary>
            OneAreaStirMotorOverload,
            /// <summary>
            /// 一区油循环电机过载报警
            /// </summary>
            OneAreaOilingMotorOverload,
            /// <summary>
            /// 一区除尘器满
            /// </summary>
            OneAreaPrecipitronFull,
            /// <summary>
            /// 二区除尘器满
            /// </summary>
            TwoAreaPrecipitronFull,

            /// <summary>
            /// A线喂料机过载报警
            /// </summary>
            A_LineFeedOverload,
            /// <summary>
            /// B线喂料机过载报警
            /// </summary>
            B_LineFeedOverload,
            /// <summary>
            /// A线粉料异常
            /// </summary>
            A_LinePowderPartialError,

            /// <summary>
            /// A线液料异常
            /// </summary>
            A_LineLiquidPartialError,

            /// <summary>
            /// B线粉料异常
            /// </summary>
            B_LinePowderPartialError,

            /// <summary>
            /// B线液料异常
            /// </summary>
            B_LineLiquidPartialError,

            /// <summary>
            /// 主秤风机过载
            /// </summary>
            HostFanOverload,
            /// <summary>
            /// 副秤风机过载
            /// </summary>
            DeputyFanOverload,

            /// <summary>
            /// 主称报废
            /// </summary>
            HostDischargeError,

            /// <summary>
            /// 主秤中转斗报废
            /// </summary>
            HostMiddleBucketDischargeError,


            /// <summary>
            /// 副称报废
            /// </summary>
            DeputyDischargeError,

            /// <summary>
            /// 副秤中转斗报废
            /// </summary>
            DeputyMiddleBucketDischargeError,

            /// <summary>
            /// 液料称报废
            /// </summary>
            LiquidDischargeError,

            /// <summary>
            /// 液料中转斗报废
            /// </summary>
            LiquidMiddleBucketDischargeError,

            /// <summary>
            /// 一区料箱通讯故障
            /// </summary>
            OneAreaMaterialBoxCommunicationError,

            /// <summary>
            /// 一区阀箱通讯故障
            /// </summary>
            OneAreaValveBoxCommunicationError,
            /// <summary>
            /// 二区料箱通讯故障
            /// </summary>
            TwoAreaMaterialBoxCommunicationError,

            /// <summary>
            /// 二区阀箱通讯故障
            /// </summary>
            TwoAreaValveBoxCommunicationError,
            /// <summary>
            /// 胶片机通讯故障
            /// </summary>
            RubberCommunicationError,

            /// <summary>
            /// 胶片秤通讯异常
            /// </summary>
            RubberScaleMeterCommunicationAbnormal,

            /// <summary>
            /// 二区液料料位1# 低限报警
            /// </summary>
            TwoAreaLiquidLowDataLevel_NO_01 = 125,
            /// <summary>
            /// 二区液料料位2# 低限报警
            /// </summary>
            TwoAreaLiquidLowDataLevel_NO_02,
            /// <summary>
            /// 二区液料料位3# 低限报警
            /// </summary>
            TwoAreaLiquidLowDataLevel_NO_03,
            /// <summary>
            /// 二区液料料位4# 低限报警
            /// </summary>
            TwoAreaLiquidLowDataLevel_NO_04,
            /// <summary>
            /// 二区液料料位5# 低限报警
            /// </summary>
            TwoAreaLiquidLowDataLevel_NO_05,
            /// <summary>
            /// 二区液料料位6# 低限报警
            /// </summary>
            TwoAreaLiquidLowDataLevel_NO_06,
            /// <summary>
            /// 二区液料料位7# 低限报警
            /// </summary>
            TwoAreaLiquidLowDataLevel_NO_07,
            /// <summary>
            /// 二区液料料位8# 低限报警
            /// </summary>
            TwoAreaLiquidLowDataLevel_NO_08,

            /// <summary>
            /// 二区控制箱故障报警
            /// </summary>
            TwoAreaControlBoxError,
            /// <summary>
            /// 二区振动电机过载报警
            /// </summary>
            TwoAreaVibrationMotorOverload,
            /// <summary>
            /// 二区搅拌电机过载报警
            /// </summary>
            TwoAreaStirMotorOverload,
            /// <summary>
            /// 二区油循环电机过载报警
            /// </summary>
            TwoAreaOilingMotorOverload,
            
            
            /// <summary>
            /// 胶片机急停
            /// </summary>
            RubberEmergencyStop,
            /// <summary>
            /// 胶片机电机过载
            /// </summary>
            RubberMotorOverload1,
            /// <summary>
            /// 送进机电机过载
            /// </summary>
            RubberMotorOverload2,
            /// <summary>
            /// 升降机电机过载
            /// </summary>
            RubberMotorOverload3,
            /// <summary>
            /// 胶片秤报废
            /// </summary>
            RubberScrap,
            /// <summary>
            /// 胶片秤中转斗报废
            /// </summary>
            RubberDeliveryScrap,
            /// <summary>
            /// 胶片秤称量超时
            /// </summary>
            RubberMeasurementTimeout,

            /// <summary>
            /// 密炼机进胶门动作异常
            /// </summary>
            MixerRubberFeedingGateAbnormal,
            /// <summary>
            /// 密炼机顶栓动作异常
            /// </summary>
            MixerTopRamAbnormal,
            /// <summary>
            /// 密炼机卸料门动作异常
            /// </summary>
            MixerDischargeGateAbnormal,
            /// <summary>
            /// 密炼机卸料门门闩动作异常
            /// </summary>
            MixerDischargeGateBoltAbnormal,
            /// <summary>
            /// 密炼机混炼温度超高
            /// </summary>
            MixerTemperatureTooHigh,
            /// <summary>
            /// 密炼机混炼电流超高
            /// </summary>
            MixerCurrentTooHigh,
            /// <summary>
            /// 密炼机通讯异常
            /// </summary>
            MixerCommunicationAbnormal,
            /// <summary>
            /// 密炼机混炼功率超高
            /// </summary>
            MixerPowerTooHigh,
            /// <summary>
            /// 条件不满足，投料未完成
            /// </summary>
            ConditionsNotSatisfied,
            /// <summary>
            /// 高速密炼机通讯异常
            /// </summary>
            MixerHighCommunicationAbnormal,

            /// <summary>
            /// 主风机#1电机过载     
            /// </summary>
            TheMainFanMotorOverload_01 = 161,
            /// <summary>
            /// 主风机#2电机过载     
            /// </summary>
            TheMainFanMotorOverload_02 = 162,
            /// <summary>
            /// 主风机#3电机过载     
            /// </summary>
            TheMainFanMotorOverload_03 = 163,
            /// <summary>
            /// 副风机#1电机过载     
            /// </summary>
            TheDeputyFanMotorOverload_01 = 164,
            /// <summary>
            /// 副风机#2电机过载     
            /// </summary>
            TheDeputyFanMotorOverload_02 = 165,
            /// <summary>
            /// 副风机#3电机过载     
            /// </summary>
            TheDeputyFanMotorOverload_03 = 166,
            /// <summary>
            /// 主风机#1压力过载     
            /// </summary>
            TheMainFanPressureOverload_01 = 167,
            /// <summary>
            /// 主风机#2压力过载     
            /// </summary>
            TheMainFanPressureOverload_02 = 168,
            /// <summary>
            /// 主风机#3压力过载     
            /// </summary>
            TheMainFanPressureOverload_03 = 169,
            /// <summary>
            /// 副风机#1压力过载     
            /// </summary>
            TheDeputyFanPressureOverload_01 = 170,
            /// <summary>
            /// 副风机#2压力过载     
            /// </summary>
            TheDeputyFanPressureOverload_02 = 171,
            /// <summary>
            /// 副风机#3压力过载     
            /// </summary>
            TheDeputyFanPressureOverload_03 = 172,

            /// <summary>
            /// 主秤螺旋电机过载
            /// </summary>
            TheMainSpiralMotorOverload = 173,
            /// <summary>
            /// 主秤搅拌电机过载
            /// </summary>
            TheMainStirMotorOverload = 174,
            /// <summary>
            /// 副秤螺旋电机过载
            /// </summary>
            TheDeputySpiralMotorOverload = 175,
            /// <summary>
            /// 副秤搅拌电机过载
            /// </summary>
            TheDeputyStirMotorOverload = 176,
            /// <summary>
            /// 主变频器过载
            /// </summary>
            TheMainInverterOverload = 177,
            /// <summary>
            /// 副变频器过载
            /// </summary>
            TheDeputyInverterOverload = 178,
            /// <summary>
            /// 吸附罩通道异常
            /// </summary>
            AbsorptionSystemAbnormal = 179,
            /// <summary>
            /// 主秤头罩变频通讯异常
            /// </summary>
            Host_FrequencyConverterCommunicationAbnormal = 180,
            /// <summary>
            /// 副秤头罩变频通讯异常
            /// </summary>
            Deputy_FrequencyConverterCommunicationAbnormal = 181,

            /// <summary>
            /// 电控箱一区通讯故障
            /// </summary>
            ElectricBoxCommunicationError = 183,
            /// <summary>
            /// 高密炼机进料门故障
            /// </summary>
            HMixerFeedingDoorAbnormal = 185,
            /// <summary>
            /// 高密炼机放料门故障
            /// </summary>
            HDischargeDoorAbnormal = 186,
            /// <summary>
            /// 低密炼机放料门故障
            /// </summary>
            LDischargeDoorAbnormal = 187,
            /// <summary>
            /// 高密炼机电机故障报警
            /// </summary>
            HMotorAbnormal = 188,
            /// <summary>
            /// 低密炼机电机故障报警
            /// </summary>
            LMotorAbnormal = 189,
            /// <summary>
            /// 高密炼机电流超高报警
            /// </summary>
            HMixerCurrentTooHigh = 190,
            /// <summary>
            /// 低密炼机电流超高报警
            /// </summary>
            LMixerCurrentTooHigh = 191,
            /// <summary>
            /// 高密炼机温度超高报警
            /// </summary>
            HMixerTemperatureTooHigh = 192,
            /// <summary>
            /// 低密炼机温度超高报警
            /// </summary>
            LMixerTemperatureTooHigh = 193,
            /// <summary>
            /// 条件不满足 高密投料未完成
            /// </summary>
            HighConditionsNotSatisfied = 194,
            /// <summary>
            /// 条件不满足 低密投料未完成
            /// </summary>
            LowConditionsNotSatisfied = 195,
            /// <summary>
            /// 称量通讯异常
            /// </summary>
            ScaleCommunicationAbnormal = 196,

            /// <summary>
            /// 高密炼机通讯异常
            /// </summary>
            HMixerCommunicationAbnormal = 197,

            /// <summary>
            /// 高密等待放料
            /// </summary>
            HWaitDischarge = 198,


            /// <summary>
            /// 主秤 1#螺旋料仓低料位报警
            /// </summary>
            HostSpiralStorageBucketLowbinlevel_01=199,
            /// <summary>
            /// 主秤 2#螺旋料仓低料位报警
            /// </summary>
            HostSpiralStorageBucketLowbinlevel_02 ,
            /// <summary>
            /// 主秤 3#螺旋料仓低料位报警
            /// </summary>
            HostSpiralStorageBucketLowbinlevel_03 ,
            /// <summary>
            /// 主秤 4#螺旋料仓低料位报警
            /// </summary>
            HostSpiralStorageBucketLowbinlevel_04 ,
            /// <summary>
            /// 主秤 5#螺旋料仓低料位报警
            /// </summary>
            HostSpiralStorageBucketLowbinlevel_05 ,
            /// <summary>
            /// 主秤 6#螺旋料仓低料位报警
            /// </summary>
            HostSpiralStorageBucketLowbinlevel_06 ,
            /// <summary>
            /// 主秤 7#螺旋料仓低料位报警
            /// </summary>
            HostSpiralStorageBucketLowbinlevel_07 ,
            /// <summary>
            /// 主秤 8#螺旋料仓低料位报警
            /// </summary>
            HostSpiralStorageBucketLowbinlevel_08 ,
            /// <summary>
            /// 主秤 9#螺旋料仓低料位报警
            /// </summary>
            HostSpiralStorageBucketLowbinlevel_09 ,
            /// <summary>
            /// 主秤 10#螺旋料仓低料位报警
            /// </summary>
            HostSpiralStorageBucketLowbinlevel_10 ,
            /// <summary>
            /// 主秤 11#螺旋料仓低料位报警
            /// </summary>
            HostSpiralStorageBucketLowbinlevel_11 ,
            /// <summary>
            /// 主秤 12#螺旋料仓低料位报警
            /// </summary>
            HostSpiralStorageBucketLowbinlevel_12,


            /// <summary>
            /// 副秤 1#螺旋料仓低料位报警
            /// </summary>
            DeputySpiralStorageBucketLowbinlevel_01,
            /// <summary>
            /// 副秤 2#螺旋料仓低料位报警
            /// </summary>
            DeputySpiralStorageBucketLowbinlevel_02,
            /// <summary>
            /// 副秤 3#螺旋料仓低料位报警
            /// </summary>
            DeputySpiralStorageBucketLowbinlevel_03,
            /// <summary>
            /// 副秤 4#螺旋料仓低料位报警
            /// </summary>
            DeputySpiralStorageBucketLowbinlevel_04,
            /// <summary>
            /// 副秤 5#螺旋料仓低料位报警
            /// </summary>
            DeputySpiralStorageBucketLowbinlevel_05,
            /// <summary>
            /// 副秤 6#螺旋料仓低料位报警
            /// </summary>
            DeputySpiralStorageBucketLowbinlevel_06,
            /// <summary>
            /// 副秤 7#螺旋料仓低料位报警
            /// </summary>
            DeputySpiralStorageBucketLowbinlevel_07,
            /// <summary>
            /// 副秤 8#螺旋料仓低料位报警
            /// </summary>
            DeputySpiralStorageBucketLowbinlevel_08,
            /// <summary>
            /// 副秤 9#螺旋料仓低料位报警
            /// </summary>
            DeputySpiralStorageBucketLowbinlevel_09,
            /// <summary>
            /// 副秤 10#螺旋料仓低料位报警
            /// </summary>
            DeputySpiralStorageBucketLowbinlevel_10,
            /// <summary>
            /// 副秤 11#螺旋料仓低料位报警
            /// </summary>
            DeputySpiralStorageBucketLowbinlevel_11,
            /// <summary>
            /// 副秤 12#螺旋料仓低料位报警
            /// </summary>
            DeputySpiralStorageBucketLowbinlevel_12,
            /// <summary>
            /// 主秤皮重校准上下限检查异常
            /// </summary>
            HostCalibrateUpDownAbnormal,
            /// <summary>
            /// 副秤皮重校准上下限检查异常
            /// </summary>
            DeputyCalibrateUpDownAbnormal,
            /// <summary>
            /// 液料秤皮重校准上下限检查异常
            /// </summary>
            LiquidCalibrateUpDownAbnormal,
            /// <summary>
            /// 校秤系统PLC通讯异常
            /// </summary>
            CalibratePlcCommunicationAbnormal,

            /// <summary>
            /// 喂料机过载
            /// </summary>
            FeedingMotorOverload,
            /// <summary>
            /// 防漏失料
            /// </summary>
            FeedingProofingCommunicationError,
            /// <summary>
            /// OPC连接异常
            /// </summary>
            OPCConnectionState=1000
        }
        #endregion


        #region MES状态

        /// <summary>
        /// The values 1 to 10 come in the order main, main make-up, deputy, deputy make-up, liquid,
        /// liquid make-up, rubber, then the three correction values for main, deputy and liquid.
        /// The rubber scale has no make-up or correction entry.
        /// </summary>
        public enum ScaleRealValueEnum
        {
            /// <summary>
            /// 主称重量
            /// </summary>
            HostScaleValue = 1,

            /// <summary>
            /// 主补称重量
            /// </summary>
            HostMiddleScaleValue,

            /// <summary>
            /// 副称重量
            /// </summary>
            DeputyScaleValue,

            /// <summary>
            /// 副补称重量
            /// </summary>
            DeputyMiddleScaleValue,

            /// <summary>
            /// 液料称重量
            /// </summary>
            LiquidScaleValue,

            /// <summary>
            /// 液料补称重量
            /// </summary>
            LiquidMiddleScaleValue,

            /// <summary>
            /// 胶片称重量
            /// </summary>
            RubberScaleValue,

            /// <summary>
            /// 主称量纠正值
            /// </summary>
            HostReweighingValue,

            /// <summary>
            /// 副称量纠正值
            /// </summary>
            DeputyReweighingValue,

            /// <summary>
            /// 液料称量纠正值
            /// </summary>
            LiquidReweighingValue,
        }

        #endregion

        #region 称枚举
        /// <summary>
        /// 称枚举
        /// </summary>
        public enum ScaleType
        {
            /// <summary>
            /// The values are RubberScale = 0, HostScale = 1, DeputyScale = 2 and LiquidScale = 3.
            /// This order differs from the main, deputy, liquid, rubber order used by the signal
            /// enums, so a ScaleType cannot be used as an index into those groups without mapping
            /// it.
            /// </summary>
            RubberScale,//胶片秤
            /// <summary>
            /// HostScale is 1, not 0; a default-initialised ScaleType field is RubberScale.
            /// </summary>
            HostScale,//主称
            DeputyScale,//副称
            /// <summary>
            /// LiquidScale is the last member at 3; adding a scale after it does not shift the
            /// existing values.
            /// </summary>
            LiquidScale//液料秤
        }
        #endregion

        #region 称量枚举
        /// <summary>
        /// 称量状态
        /// </summary>
        public enum MeteringEnum
        {
            /// <summary>
            /// 未开始
            /// </summary>
            WaitMetering,
            /// <summary>
            /// 称量中
            /// </summary>
            Metering,
            /// <summary>
            /// 称量完成
            /// </summary>
            MeteringComplete
        }
        #endregion

        #region 放料枚举
        /// <summary>
        /// 放料枚举
        /// </summary>
        public enum ProcessExecute
        {
            /// <summary>
            /// 放料继续
            /// </summary>
            ProcessContinue,
            /// <summary>
            /// 放料跳过
            /// </summary>
            ProcessSkip,
            /// <summary>
            /// 放料结束
            /// </summary>
            ProcessCancel
        }
        #endregion

        #region 扫码枚举
        /// <summary>
        /// 扫描状态
        /// </summary>
        public enum BarcodeScanEnum
        {
            /// <summary>
            /// 未开始
            /// </summary>
            NotScanning,
            /// <summary>
            /// 扫描完成
            /// </summary>
            ScanComplete,
            /// <summary>
            /// 等待称量
            /// </summary>
            WaitScanning
        }
        #endregion

        #region 打开弹窗
        /// <summary>
        /// 打开弹窗
        /// </summary>
        public enum ShowDialogEnum
        {
            /// <summary>
            /// 系统配置
            /// </summary>
            SystemConfig = 1,
            /// <summary>
            /// 系统配置2
            /// </summary>
            SystemConfig2=2,
            /// <summary>
            /// 工厂配置
            /// </summary>
            FactoryConfig=3,
            /// <summary>
            /// 校秤
            /// </summary>
            Calibration = 4,
            /// <summary>
            /// 工厂螺杆配置
            /// </summary>
            FactoryScrewConfig = 5,
            /// <summary>
            /// 防呆配置
            /// </summary>
            FoolProofing=6
        }
        #endregion

        #region 密炼機類型
        /// <summary>
        /// 密炼機類型
        /// </summary>
        public enum HighProcessTypeEnum
        {
            /// <summary>
            /// HighProcess = 0 is the default for an uninitialised field, and LowProcess = 1.
            /// </summary>
            HighProcess,//高速密炼机
            /// <summary>
            /// The trailing comma after LowProcess is permitted in C# and does not add a member.
            /// </summary>
            LowProcess,//低速密炼机
        }
        #endregion
    }
}
