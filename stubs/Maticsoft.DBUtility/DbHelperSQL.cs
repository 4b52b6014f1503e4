// Stand-in for Maticsoft.DBUtility.DbHelperSQL (Maticsoft's SQL Server helper): runs the project's SQL on SQLite through System.Data.SQLite.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Data.SQLite;
using System.IO;
using System.Text.RegularExpressions;

namespace Maticsoft.DBUtility
{
    /// <summary>
    /// 数据访问抽象基础类（SQLite 代替 SQL Server）
    /// </summary>
    public static class DbHelperSQL
    {
        //数据库连接字符串(web.config/app.config appSettings "ConnectionString")，例如 "Data Source=pms.db"
        public static string connectionString = ConfigurationManager.AppSettings["ConnectionString"] ?? "Data Source=pms.db";

        #region 公用方法
        public static bool TabExists(string TableName)
        {
            // Looks the table up in sqlite_master, unlike the Maticsoft helper, which queries SQL
            // Server's system tables.
            object obj = GetSingle("select count(*) from sqlite_master where type='table' and name=@name", new SqlParameter("@name", TableName));
            return Convert.ToInt32(obj) > 0;
        }

        public static bool Exists(string strSql, params SqlParameter[] cmdParms)
        {
            object obj = GetSingle(strSql, cmdParms);
            return obj != null && Convert.ToInt32(obj) != 0;
        }

        /// <summary>
        /// 判断数据库是否可以连接
        /// </summary>
        public static bool CheckConnect()
        {
            try
            {
                using (SQLiteConnection connection = Open())
                {
                    return connection.State == ConnectionState.Open;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion

        #region  执行SQL语句
        /// <summary>
        /// 执行SQL语句（可多条，以 ; 隔开），返回影响的记录数
        /// </summary>
        public static int ExecuteSql(string SQLString, params SqlParameter[] cmdParms)
        {
            // Splits the text at semicolons outside quotes, runs the parts in one transaction and
            // clamps negative counts to zero. The Maticsoft helper sends the whole text as one
            // SqlCommand and returns ExecuteNonQuery unchanged.
            using (SQLiteConnection connection = Open())
            using (SQLiteTransaction trans = connection.BeginTransaction())
            {
                int rows = 0;
                foreach (string sql in Rewrite(SQLString))
                {
                    using (SQLiteCommand cmd = Command(sql, connection, cmdParms))
                    {
                        rows += Math.Max(0, cmd.ExecuteNonQuery());
                    }
                }
                trans.Commit();
                return rows;
            }
        }

        /// <summary>
        /// 执行一条计算查询结果语句，返回查询结果（object）
        /// </summary>
        public static object GetSingle(string SQLString, params SqlParameter[] cmdParms)
        {
            using (SQLiteConnection connection = Open())
            using (SQLiteCommand cmd = Command(string.Join(";", Rewrite(SQLString)), connection, cmdParms))
            {
                object obj = cmd.ExecuteScalar();
                return (obj == null || obj == DBNull.Value) ? null : obj;
            }
        }

        /// <summary>
        /// 执行查询语句，返回DataSet
        /// </summary>
        public static DataSet Query(string SQLString, params SqlParameter[] cmdParms)
        {
            using (SQLiteConnection connection = Open())
            using (SQLiteCommand cmd = Command(string.Join(";", Rewrite(SQLString)), connection, cmdParms))
            using (SQLiteDataAdapter da = new SQLiteDataAdapter(cmd))
            {
                DataSet ds = new DataSet();
                da.Fill(ds, "ds");
                return ds;
            }
        }
        #endregion

        private static SQLiteConnection Open()
        {
            SQLiteConnectionStringBuilder builder = new SQLiteConnectionStringBuilder(connectionString);
            if (!Path.IsPathRooted(builder.DataSource))
                builder.DataSource = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, builder.DataSource);
            builder.BinaryGUID = false;   // uniqueidentifier 以文本保存，可与 '...' 比较
            builder.DefaultTimeout = 30;   // 多个线程同时访问时等待锁
            builder.BusyTimeout = 30000;   // 毫秒，SQLite 的忙等待
            builder.JournalMode = SQLiteJournalModeEnum.Wal;
            SQLiteConnection connection = new SQLiteConnection(builder.ToString());
            connection.Open();
            return connection;
        }

        private static SQLiteCommand Command(string sql, SQLiteConnection connection, SqlParameter[] cmdParms)
        {
            SQLiteCommand cmd = new SQLiteCommand(sql, connection);
            if (cmdParms != null)
            {
                foreach (SqlParameter p in cmdParms)
                {
                    object value = p.Value ?? DBNull.Value;
                    if (value is Guid) value = value.ToString();
                    cmd.Parameters.Add(new SQLiteParameter(p.ParameterName, value));
                }
            }
            return cmd;
        }

        /// <summary>
        /// 只改写项目SQL中SQL Server特有的写法，其余原样交给SQLite
        /// </summary>
        private static List<string> Rewrite(string SQLString)
        {
            List<string> list = new List<string>();
            bool quoted = false;
            int start = 0;
            for (int i = 0; i <= SQLString.Length; i++)
            {
                if (i < SQLString.Length && SQLString[i] == '\'') quoted = !quoted;
                if (i < SQLString.Length && (quoted || SQLString[i] != ';')) continue;
                string sql = SQLString.Substring(start, i - start);
                start = i + 1;
                // Extended-property, lock-escalation and named DEFAULT ... FOR constraint
                // statements are dropped without running, and COLLATE, filegroups, CLUSTERED,
                // [dbo]. and GETDATE() are rewritten. SQL Server would receive the text unchanged.
                if (Regex.IsMatch(sql, @"^\s*(EXEC\s+(sys\.)?sp_addextendedproperty|ALTER\s+TABLE.*\bSET\s*\(\s*LOCK_ESCALATION|ALTER\s+TABLE.*\bADD\s+CONSTRAINT.*\bDEFAULT\b.*\bFOR\b)", RegexOptions.IgnoreCase | RegexOptions.Singleline))
                    continue;
                sql = Regex.Replace(sql, @"\bCOLLATE\s+\w+", "", RegexOptions.IgnoreCase);
                sql = Regex.Replace(sql, @"\bWITH\s*\([^)]*\)\s*ON\s*\[PRIMARY\]", "", RegexOptions.IgnoreCase);
                sql = Regex.Replace(sql, @"\bON\s*\[PRIMARY\]", "", RegexOptions.IgnoreCase);
                sql = Regex.Replace(sql, @"\b(NON)?CLUSTERED\b", "", RegexOptions.IgnoreCase);
                sql = Regex.Replace(sql, @"\[dbo\]\.", "", RegexOptions.IgnoreCase);
                sql = Regex.Replace(sql, @"\bGETDATE\s*\(\s*\)", "datetime('now','localtime')", RegexOptions.IgnoreCase);
                if (sql.Trim().Length > 0) list.Add(sql);
            }
            return list;
        }
    }
}
