/*
 * Reads the multilingual word bank: the texts of one form's controls in the current UI language,
 * every code with all its language texts, and the code of each control grouped by form or table.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using AutoScale.Model.XML;
using Common;

namespace AutoScale.BLL
{
    /// <summary>
    /// 词库：WordCode 表存各代码每种语言的文字，WordCodeGroup 表存各组（窗体、表）控件对应的代码
    /// </summary>
    public class B_WordBank
    {
        /// <summary>
        /// 窗体的多语言文字：列 ControlName、ControlText，语言为当前线程的 UI 语言
        /// </summary>
        /// <param name="FormName">窗体名称（组名）</param>
        public DataTable GetMultiLanguageWords(string FormName)
        {
            // The culture name, for example "zh-CN", must equal LanguageCode exactly; there is no
            // fallback, so an unmatched language gives an empty table.
            return DbHelper.Query(
                "SELECT g.ControlName, w.LanguageText AS ControlText FROM WordCodeGroup g " +
                "JOIN WordCode w ON w.Code = g.Code WHERE g.GroupName = @FormName AND w.LanguageCode = @LanguageCode",
                new { FormName, LanguageCode = Thread.CurrentThread.CurrentUICulture.Name }).Tables[0];
        }

        /// <summary>
        /// 所有代码的各语言文字
        /// </summary>
        public List<WordCodeModel> GetWordCodeDetail()
        {
            // Rows are mapped onto WordCodeModel by column name.
            return new ConvertHelper<WordCodeModel>().ConvertToList(
                DbHelper.Query("SELECT Code, LanguageCode, LanguageText FROM WordCode ORDER BY Code, LanguageCode").Tables[0]);
        }

        /// <summary>
        /// 各组及组内控件的代码
        /// </summary>
        public List<WordCodeGroupModel> GetWordCodeGroupDetail()
        {
            // Grouping is done in memory; the SQL order makes the groups alphabetical. Only Code
            // and ControlName are filled, and a NULL value in these columns makes the string casts
            // throw.
            return DbHelper.Query("SELECT GroupName, ControlName, Code FROM WordCodeGroup ORDER BY GroupName, ControlName").Tables[0].Rows
                .Cast<DataRow>().GroupBy(r => (string)r["GroupName"]).Select(g => new WordCodeGroupModel
                {
                    GroupName = g.Key,
                    ListWordCodeModels = g.Select(r => new WordCodeModel
                    {
                        Code = (string)r["Code"],
                        ControlName = (string)r["ControlName"]
                    }).ToList()
                }).ToList();
        }
    }
}
