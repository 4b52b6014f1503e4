/*
 * Holds one permission definition: a permission name, Chinese and English form names, a numeric
 * level, the selectable levels for an audited user, a remark and three reserved strings. Each
 * property reads and writes its own field without checks. Every string field here, Permission
 * included, starts as an empty string rather than null, and PermissionLevel starts at zero.
 */
using System;

namespace PmsCoreDB.Model
{
    /// <summary>
    /// 实体类PMS_sys_PermissionSetting 。(属性说明自动提取数据库字段的描述信息)
    /// 权限设置表
    /// </summary>
    [Serializable]
    public class PMS_sys_PermissionSetting
    {
        public PMS_sys_PermissionSetting()
        { }
        #region Model
        /// <summary>
        /// Permission starts empty, while the Permission of the user record starts null, so
        /// comparing a fresh user record with a fresh setting compares null with an empty string.
        /// </summary>
        private string _permission = "";
        private string _cnformname = "";
        private string _enformname = "";
        /// <summary>
        /// PermissionLevel is an int while AuditPermissionLevel is a string, so the audit levels
        /// are kept as text; nothing here parses that text or checks it against PermissionLevel.
        /// </summary>
        private int _permissionlevel = 0;
        private string _auditpermissionlevel = "";
        private string _remark = "";
        private string _reserved1 = "";
        private string _reserved2 = "";
        private string _reserved3 = "";
        /// <summary>
        /// 权限的名称
        /// </summary>
        public string Permission
        {
            set { _permission = value; }
            get { return _permission; }
        }
        /// <summary>
        /// 中文窗体名称
        /// </summary>
        public string CNFormName
        {
            set { _cnformname = value; }
            get { return _cnformname; }
        }
        /// <summary>
        /// 英文窗体名称
        /// </summary>
        public string ENFormName
        {
            set { _enformname = value; }
            get { return _enformname; }
        }
        /// <summary>
        /// 权限等级
        /// </summary>
        public int PermissionLevel
        {
            set { _permissionlevel = value; }
            get { return _permissionlevel; }
        }
        /// <summary>
        /// 被审核人的可选权限等级
        /// </summary>
        public string AuditPermissionLevel
        {
            set { _auditpermissionlevel = value; }
            get { return _auditpermissionlevel; }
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
