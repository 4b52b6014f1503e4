/*
 * Holds a single keyword string behind a plain get/set property; it has no initializer, so a new
 * instance holds null until assigned.
 */
using System;

namespace PmsCoreDB.Model
{
    /// <summary>
    /// 实体类PMS_sys_LanguageKey 。(属性说明自动提取数据库字段的描述信息)
    /// 语言KEY表
    /// </summary>
    [Serializable]
    public class PMS_sys_LanguageKey
    {
        public PMS_sys_LanguageKey()
        { }
        #region Model
        private string _keyword;
        /// <summary>
        /// 关键词
        /// </summary>
        public string Keyword
        {
            set { _keyword = value; }
            get { return _keyword; }
        }
        #endregion Model

    }
}
