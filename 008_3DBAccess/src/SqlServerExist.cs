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
            bool blnExist = false;

            blnExist = Maticsoft.DBUtility.DbHelperSQL.CheckConnect();

            return blnExist;
        }
        #endregion
    }
}
