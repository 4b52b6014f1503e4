/*
 * Holds one user account: an auto id, account id and name, password and audit password strings, a
 * permission string, a validity window, who last modified it and when, and an active flag.
 * Properties are plain get/set pairs. UserID, Passwd and Permission start null, while UserName,
 * AuditPassword and ModifyUser start empty, and Active starts true.
 */
using System;

namespace PmsCoreDB.Model
{
    /// <summary>
    /// 实体类PMS_sys_UserInfo 。(属性说明自动提取数据库字段的描述信息)
    /// 用户信息
    /// </summary>
    [Serializable]
    public class PMS_sys_UserInfo
    {
        public PMS_sys_UserInfo()
        { }
        #region Model
        /// <summary>
        /// AutoID starts at zero and nothing here assigns it, so a fresh instance holds zero until
        /// a value is set.
        /// </summary>
        private int _autoid;
        private string _userid;
        /// <summary>
        /// Passwd and AuditPassword are stored and returned exactly as given; the class applies no
        /// transformation on set or get.
        /// </summary>
        private string _passwd;
        private string _permission;
        private string _username = "";
        private string _auditpassword = "";
        /// <summary>
        /// StartTime and EndTime both start at the same placeholder moment, so a fresh instance has
        /// a zero-length window. Nothing here checks that EndTime is not before StartTime, and
        /// Active is not tied to the window.
        /// </summary>
        private DateTime _starttime = Convert.ToDateTime("1899-01-01");
        private DateTime _endtime = Convert.ToDateTime("1899-01-01");
        private string _modifyuser = "";
        private DateTime _modifytime = Convert.ToDateTime("1899-01-01");
        private Boolean _active = true;
        /// <summary>
        /// 自增ID
        /// </summary>
        public int AutoID
        {
            set { _autoid = value; }
            get { return _autoid; }
        }
        /// <summary>
        /// 账户名称
        /// </summary>
        public string UserName
        {
            set { _username = value; }
            get { return _username; }
        }
        /// <summary>
        /// 账户ID
        /// </summary>
        public string UserID
        {
            set { _userid = value; }
            get { return _userid; }
        }
        /// <summary>
        /// 密码
        /// </summary>
        public string Passwd
        {
            set { _passwd = value; }
            get { return _passwd; }
        }
        /// <summary>
        /// 审核密码
        /// </summary>
        public string AuditPassword
        {
            set { _auditpassword = value; }
            get { return _auditpassword; }
        }
        /// <summary>
        /// 许可权限
        /// </summary>
        public string Permission
        {
            set { _permission = value; }
            get { return _permission; }
        }
        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime StartTime
        {
            set { _starttime = value; }
            get { return _starttime; }
        }
        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime EndTime
        {
            set { _endtime = value; }
            get { return _endtime; }
        }
        /// <summary>
        /// 修改人
        /// </summary>
        public string ModifyUser
        {
            set { _modifyuser = value; }
            get { return _modifyuser; }
        }
        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime ModifyTime
        {
            set { _modifytime = value; }
            get { return _modifytime; }
        }
        /// <summary>
        /// 生效
        /// </summary>
        public Boolean Active
        {
            set { _active = value; }
            get { return _active; }
        }
        #endregion Model

    }
}
