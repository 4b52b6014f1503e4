/*
 * Holds one translation entry that ties a language and a keyword to display text, plus a remark
 * and three reserved strings, all exposed as plain get/set properties. Language starts null while
 * every other string starts empty, so an unset Displayword reads as an empty string rather than
 * null. Nothing here checks that the keyword exists as a key record.
 */
using System;

namespace PmsCoreDB.Model
{
    /// <summary>
    /// 实体类PMS_sys_Language 。(属性说明自动提取数据库字段的描述信息)
    /// 语言表
    /// </summary>
    [Serializable]
    public class PMS_sys_Language
    {
        public PMS_sys_Language()
        { }
        #region Model
        private string _language;
        /// <summary>
        /// Keyword defaults to an empty string, unlike the Keyword of the key record, which starts
        /// null, so matching the two on fresh instances compares an empty string with null.
        /// </summary>
        private string _keyword = "";
        private string _displayword = "";
        private string _remark = "";
        private string _reserved1 = "";
        private string _reserved2 = "";
        private string _reserved3 = "";
        /// <summary>
        /// 语言种类
        /// </summary>
        public string Language
        {
            set { _language = value; }
            get { return _language; }
        }
        /// <summary>
        /// 关键词
        /// </summary>
        public string Keyword
        {
            set { _keyword = value; }
            get { return _keyword; }
        }
        /// <summary>
        /// 显示文字
        /// </summary>
        public string Displayword
        {
            set { _displayword = value; }
            get { return _displayword; }
        }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            set { _remark = value; }
            get { return _remark; }
        }
        /// <summary>
        /// 保留字
        /// </summary>
        public string Reserved1
        {
            set { _reserved1 = value; }
            get { return _reserved1; }
        }
        /// <summary>
        /// 保留字
        /// </summary>
        public string Reserved2
        {
            set { _reserved2 = value; }
            get { return _reserved2; }
        }
        /// <summary>
        /// 保留字
        /// </summary>
        public string Reserved3
        {
            set { _reserved3 = value; }
            get { return _reserved3; }
        }
        #endregion Model

    }
}
