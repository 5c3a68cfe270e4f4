namespace AutoScale.Model.XML
{
    /// <summary>
    /// 词库条目：代码的某一语言文字，或组内控件对应的代码
    /// </summary>
    public class WordCodeModel
    {
        /// <summary>
        /// Plain settable properties; nothing here checks that Code, ControlName or LanguageCode is
        /// set.
        /// </summary>
        public string Code { get; set; }            //词代码

        public string ControlName { get; set; }     //控件名称

        public string LanguageCode { get; set; }    //语言（如 zh-CN）

        public string LanguageText { get; set; }    //文字
    }
}
