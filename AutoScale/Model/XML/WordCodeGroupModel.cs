/*
 * Plain data holder that pairs one group name with a list of WordCodeModel entries; nothing here
 * fills it.
 */
using System.Collections.Generic;

namespace AutoScale.Model.XML
{
    /// <summary>
    /// 词库组（窗体或表名）及其控件代码
    /// </summary>
    public class WordCodeGroupModel
    {
        public string GroupName { get; set; }                           //组名

        public List<WordCodeModel> ListWordCodeModels { get; set; }     //组内条目
    }
}
