/*
 * Reports whether the database can be reached; when it is reachable but has no PMS_mid_OrderData
 * table, it first runs Schema/PmsCoreDB.sql from the assembly's folder.
 */
namespace PmsCoreDB.DBCheck
{
    public class PmsDB
    {
        private PmsDB()
        { }
        #region  Method
        /// <summary>
        /// 判断数据库是否可以连接
        /// </summary>
        public static bool Exist()
        {
            bool blnExist = Maticsoft.DBUtility.DbHelperSQL.CheckConnect();
            if (blnExist && !Maticsoft.DBUtility.DbHelperSQL.TabExists("PMS_mid_OrderData"))   //新数据库：按 Schema/PmsCoreDB.sql 建表
                Maticsoft.DBUtility.DbHelperSQL.ExecuteSql(System.IO.File.ReadAllText(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(new System.Uri(typeof(PmsDB).Assembly.CodeBase).LocalPath), "Schema", "PmsCoreDB.sql")));

            // Reflects the connection check only; running the script does not change the returned
            // value.
            return blnExist;
        }
        #endregion
    }
}
