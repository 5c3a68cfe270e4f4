using AutoScale.BLL;
using AutoScale.Model;
using System;

using OPC.AutoWeighingSystem.Business.Common.SystemManage;

namespace OPC.AutoWeighingSystem.Business.CustomModel
{
    /// <summary>
    /// 称类组配置类
    /// </summary>
    public class ScaleGroupParamModel
    {
        /// <summary>
        /// 称量类型
        /// </summary>
        public SystemEnum.ScaleType ScaleType { get; set; }
        /// <summary>
        /// 配方组接收到的配方号组名
        /// </summary>
        public String FormulaGroupName { get; set; }
        /// <summary>
        /// 读取配方重量设定值组名
        /// </summary>
        public String WeighingGroupName { get; set; }
        /// <summary>
        /// 读取管道重量设定值组名
        /// </summary>
        public string ConduitWeighingGroupName { get; set; }
        /// <summary>
        /// 配方组握手信号组名
        /// </summary>
        public String FormulaHandShakeGroupName { get; set; }
        /// <summary>
        /// 重量设定值组手握信号组名
        /// </summary>
        public String WeighingHandShakeGroupName { get; set; }
        /// <summary>
        /// 计量启动组名
        /// </summary>
        public String MeasurementStartGroupName { get; set; }
        /// <summary>
        /// 排料启动组名
        /// </summary>
        public String DischargeStartGroupName { get; set; }
        /// <summary>
        /// 中间仓排料启动组名
        /// </summary>
        public String MiddleDischargeStartGroupName { get; set; }

        /// <summary>
        /// 计量完成标志组名
        /// </summary>
        public String MeasurementFlagGroupName { get; set; }
        /// <summary>
        /// 排料完成标志组名
        /// </summary>
        public String DischargeFlagGroupName { get; set; }
        /// <summary>
        /// 物料呼叫完成标志组名
        /// </summary>
        public String CallFlagGroupName { get; set; }

        #region 扫码功能信号组名
        /// <summary>
        /// 扫码完成标志
        /// </summary>
        public String ScanBarcodeFlagGroupName { get; set; }
        /// <summary>
        /// 扫码开始信号
        /// </summary>
        public String ScanBarcodeStartGroupName { get; set; }
        #endregion
        

        /// <summary>
        /// 控制(配方下发，检斤，管道称量)架重置
        /// </summary>
        public String ControlResetGroupName { get; set; }

        /// <summary>
        /// 控制(配方下发，检斤，管道称量)重启 Or 重启下发完成
        /// </summary>
        public String RestartGroupName { get; set; }

        /// <summary>
        /// 是否是螺旋称
        /// </summary>
        public bool IsHelix { get; set; }
    }
}
