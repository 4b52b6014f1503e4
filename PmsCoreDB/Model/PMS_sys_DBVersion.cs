/*
 * Holds a version record as two strings and a remark, each exposed through a plain get/set
 * property. Version and ProVer start null while Remark starts empty, and nothing here parses or
 * compares the version text.
 */
using System;

namespace PmsCoreDB.Model
{
    /// <summary>
    /// 实体类PMS_sys_DBVersion 。(属性说明自动提取数据库字段的描述信息)
    /// 数据库版本表
    /// </summary>
    [Serializable]
    public class PMS_sys_DBVersion
    {
        public PMS_sys_DBVersion()
        { }
        #region Model
        private string _version;
        private string _prover;
        private string _remark = "";
        /// <summary>
        /// 制度文件版本号
        /// </summary>
        public string Version
        {
            set { _version = value; }
            get { return _version; }
        }
        /// <summary>
        /// 基础程序版本
        /// </summary>
        public string ProVer
        {
            set { _prover = value; }
            get { return _prover; }
        }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            set { _remark = value; }
            get { return _remark; }
        }
        #endregion Model

    }
}
