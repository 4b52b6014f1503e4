/*
 * Holds one menu entry: its identifying name, display text, module name, visibility and two sort
 * keys, each as a plain get/set property. MenuName has no initializer and starts null, and the
 * other strings start empty. IsShow starts false and both sort keys start at zero, so a fresh
 * instance is hidden.
 */
using System;

namespace PmsCoreDB.Model
{
    /// <summary>
    /// 实体类PMS_sys_MenuSetting 。(属性说明自动提取数据库字段的描述信息)
    /// 菜单表
    /// </summary>
    [Serializable]
    public class PMS_sys_MenuSetting
    {
        public PMS_sys_MenuSetting()
        { }
        #region Model
        private string _menuname;
        private string _displaymenuname = "";
        private string _modulename = "";
        private Boolean _isshow = false;
        /// <summary>
        /// The parent and child sort keys are separate ints with no range check, and this class
        /// holds no link from a child menu to its parent, so that grouping is not kept here.
        /// </summary>
        private int _parentmenusort = 0;
        private int _childmenusort = 0;
        /// <summary>
        /// 菜单名称，唯一标识
        /// </summary>
        public string MenuName
        {
            set { _menuname = value; }
            get { return _menuname; }
        }
        /// <summary>
        /// 菜单显示名称
        /// </summary>
        public string DisplayMenuName
        {
            set { _displaymenuname = value; }
            get { return _displaymenuname; }
        }
        /// <summary>
        /// 模块名称
        /// </summary>
        public string ModuleName
        {
            set { _modulename = value; }
            get { return _modulename; }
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
        /// 父类菜单排序
        /// </summary>
        public int ParentMenuSort
        {
            set { _parentmenusort = value; }
            get { return _parentmenusort; }
        }
        /// <summary>
        /// 子类菜单排序
        /// </summary>
        public int ChildMenuSort
        {
            set { _childmenusort = value; }
            get { return _childmenusort; }
        }
        #endregion Model

    }
}
