/*
 * Holds one column display setting for a form: the database column it names, the caption to show,
 * whether to show it and its sort position. Properties are plain get/set pairs. FormName and
 * DBColumnName start null, ShowColumnName starts empty, IsShow starts false and Sort starts at
 * zero, so a fresh instance describes a hidden column.
 */
using System;

namespace PmsCoreDB.Model
{
    /// <summary>
    /// 实体类PMS_sys_FormColumnSetting 。(属性说明自动提取数据库字段的描述信息)
    /// 窗口字段表
    /// </summary>
    [Serializable]
    public class PMS_sys_FormColumnSetting
    {
        public PMS_sys_FormColumnSetting()
        { }
        #region Model
        private string _formname;
        private string _dbcolumnname;
        private string _showcolumnname = "";
        private Boolean _isshow = false;
        /// <summary>
        /// Sort is a plain int with no range check, so equal or negative values are accepted as
        /// set.
        /// </summary>
        private int _sort = 0;
        /// <summary>
        /// 窗体名称
        /// </summary>
        public string FormName
        {
            set { _formname = value; }
            get { return _formname; }
        }
        /// <summary>
        /// DB列名称
        /// </summary>
        public string DBColumnName
        {
            set { _dbcolumnname = value; }
            get { return _dbcolumnname; }
        }
        /// <summary>
        /// 窗体显示的列名称
        /// </summary>
        public string ShowColumnName
        {
            set { _showcolumnname = value; }
            get { return _showcolumnname; }
        }
        /// <summary>
        /// 是否显示
        /// </summary>
        public Boolean IsShow
        {
            set { _isshow = value; }
            get { return _isshow; }
        }
        /// <summary>
        /// 排序
        /// </summary>
        public int Sort
        {
            set { _sort = value; }
            get { return _sort; }
        }
        #endregion Model

    }
}
