/*
 * Holds the process type of a mixer group together with the names of the groups used for formula,
 * start, reset, end, cancel, continue, completion, real-value, reset-signal and wait-for-discharge
 * exchange; CallSelectModel carries only a line number.
 */
using AutoScale.BLL;
using AutoScale.Model;
using System;

using OPC.AutoWeighingSystem.Business.Common.SystemManage;

namespace OPC.AutoWeighingSystem.Business.CustomModel
{
    /// <summary>
    /// 混炼机组配置类
    /// </summary>
    public class HighLowMixerGroupParamModel
    {
        /// <summary>
        /// 加工工艺类型
        /// </summary>
        public SystemEnum.HighProcessTypeEnum HighProcessTypeEnum { get; set; }
        /// <summary>
        /// These names are plain auto-properties with no default or check, so each stays null until
        /// assigned, and an unset or misspelled name is kept as given.
        /// </summary>
        public String MixerProcessFormulaGroupName { get; set; }
        public String MixerProcessStartGroupName { get; set; }
        public String MixerProcessResetGroupName { get; set; }
        public String MixerProcessEndGroupName { get; set; }
        public String MixerProcessCancelGroupName { get; set; }
        public String MixerProcessContinueGroupName { get; set; }
        public String ProcessCompleteGroupName { get; set; }
        public String ProcessRealValueGroupName { get; set; }
        public String MixerResetSignalGroupName { get; set; }
        /// <summary>
        /// 等待料斗排料组名
        /// </summary>
        public String HighMixerWaitDischargeGroupName { get; set; }
    }
    public class CallSelectModel
    {
        public String LineNo { get; set; }
    }
}
