/*
 * Holds one operation log entry: who acted, from which IP and MAC strings, at what level, with
 * what type, module and business name, when, and free-form information. Properties are plain
 * get/set pairs with no checks, so the format of IP and MAC is not enforced. ID starts as
 * Guid.Empty and UserID as null. The other strings start empty, LogLevel starts at zero and
 * OperateTime starts at a fixed placeholder moment.
 */
using System;

namespace PmsCoreDB.Model
{
    /// <summary>
    /// 实体类PMS_sys_OperationLog 。(属性说明自动提取数据库字段的描述信息)
    /// 操作日志表
    /// </summary>
    [Serializable]
    public class PMS_sys_OperationLog
    {
        public PMS_sys_OperationLog()
        { }
        #region Model
        /// <summary>
        /// No Guid is generated here, so two entries stored without assigning ID both carry
        /// Guid.Empty.
        /// </summary>
        private Guid _id;
        private string _userid;
        private string _ip = "";
        private string _mac = "";
        /// <summary>
        /// LogLevel is an unchecked int, so values outside the two levels named in its comment are
        /// stored as given.
        /// </summary>
        private int _loglevel = 0;
        private string _type = "";
        private string _module = "";
        private string _businessname = "";
        /// <summary>
        /// The default is parsed by Convert.ToDateTime under the current culture and is not
        /// DateTime.MinValue.
        /// </summary>
        private DateTime _operatetime = Convert.ToDateTime("1899-01-01");
        private string _information = "";
        /// <summary>
        /// GUID
        /// </summary>
        public Guid ID
        {
            set { _id = value; }
            get { return _id; }
        }
        /// <summary>
        /// 账号
        /// </summary>
        public string UserID
        {
            set { _userid = value; }
            get { return _userid; }
        }
        /// <summary>
        /// IP地址
        /// </summary>
        public string IP
        {
            set { _ip = value; }
            get { return _ip; }
        }
        /// <summary>
        /// MAC地址
        /// </summary>
        public string MAC
        {
            set { _mac = value; }
            get { return _mac; }
        }
        /// <summary>
        /// 日志级别：0常用，1严重
        /// </summary>
        public int LogLevel
        {
            set { _loglevel = value; }
            get { return _loglevel; }
        }
        /// <summary>
        /// 操作类型：新增/修改/删除
        /// </summary>
        public string Type
        {
            set { _type = value; }
            get { return _type; }
        }
        /// <summary>
        /// 模块名称：快捷操作/视角下发/任务管理……
        /// </summary>
        public string Module
        {
            set { _module = value; }
            get { return _module; }
        }
        /// <summary>
        /// 业务名称：取消载具/批量挂起……
        /// </summary>
        public string BusinessName
        {
            set { _businessname = value; }
            get { return _businessname; }
        }
        /// <summary>
        /// 时间
        /// </summary>
        public DateTime OperateTime
        {
            set { _operatetime = value; }
            get { return _operatetime; }
        }
        /// <summary>
        /// 系统追踪的信息
        /// </summary>
        public string Information
        {
            set { _information = value; }
            get { return _information; }
        }
        #endregion Model

    }
}
