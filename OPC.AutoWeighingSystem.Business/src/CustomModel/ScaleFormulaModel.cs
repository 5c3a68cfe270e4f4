/*
 * Groups a formula's sections in listSectionFormulas with its type and scale classification; the
 * list is created empty with the object, so sections can be added without a null check.
 * FormulaType is a free string while ScaleFormulaType is an enum, and nothing here relates the
 * two.
 */
using OPC.AutoWeighingSystem.Business.Common.SystemManage;
using System.Collections.Generic;

namespace OPC.AutoWeighingSystem.Business.CustomModel
{
    /// <summary>
    /// 配方实体
    /// </summary>
    public class ScaleFormulaModel
    {
        /// <summary>
        /// 子集配方
        /// </summary>
        public List<SectionFormulaModel> listSectionFormulas
            = new List<SectionFormulaModel>();

        /// <summary>
        /// 配方类型
        /// </summary>
        public string FormulaType
        {
            get;
            set;
        }

        #region 批量称类配方标志信息
        /// <summary>
        /// 称流号类型
        /// </summary>
        public SystemEnum.ScaleType ScaleType
        {
            get;
            set;
        }

        /// <summary>
        /// 配方类型
        /// </summary>
        public SystemEnum.FormulaType ScaleFormulaType
        {
            get;
            set;
        }


        #endregion
    }
}
