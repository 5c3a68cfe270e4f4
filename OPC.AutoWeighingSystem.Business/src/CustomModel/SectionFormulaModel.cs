/*
 * Represents one feeding section of a formula run: it ties a work order, formula and current batch
 * to a section number, a discharge order, a state and a feed interval, and owns the
 * FormulaDetailModel rows in listFormulaDetails. That list is created empty with the object, so it
 * is never null unless reassigned. No property checks ranges or raises change notifications.
 */
using OPC.AutoWeighingSystem.Business.Common.SystemManage;
using System.Collections.Generic;

namespace OPC.AutoWeighingSystem.Business.CustomModel
{
    /// <summary>
    /// 加料段实体
    /// </summary>
    public class SectionFormulaModel
    {
        /// <summary>
        /// 生产工单号
        /// </summary>
        public string WorkOrderNo
        {
            get;
            set;
        }

        /// <summary>
        /// 生产配方号
        /// </summary>
        public string FormulaNo
        {
            get;
            set;
        }

        /// <summary>
        /// 当前混炼批次
        /// </summary>
        public int CurrentBatch
        {
            get;
            set;
        }

        /// <summary>
        /// 段
        /// </summary>
        public int Section
        {
            get;
            set;
        }

        /// <summary>
        /// 排料顺序
        /// </summary>
        public int DischargeIndex
        {
            // Plain int; nothing here keeps DischargeIndex unique or ordered across the sections
            // of one formula.
            get;
            set;
        }


        /// <summary>
        /// 段状态
        /// </summary>
        public SystemEnum.SectionFormulaEnum sectionFormulaState
        {
            get;
            set;
        }

        /// <summary>
        /// 投补料段间隔
        /// </summary>
        public int Interval
        {
            // Stored as given, with no unit or range check.
            get;
            set;
        }
        
        /// <summary>
        /// 子集配方
        /// </summary>
        public List<FormulaDetailModel> listFormulaDetails
            = new List<FormulaDetailModel>();
    }
}
