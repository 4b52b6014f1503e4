/*
 * Owns one NHibernate session factory and hands out sessions from it. The factory is built in one
 * of two ways: for SQL Server from an address and port, using fixed database and account fields,
 * or for a SQLite file from a path. Both load the fluent mappings in this assembly, such as the
 * CommonCluster map. When no factory exists, the session property builds the SQLite one lazily
 * from the stored connection string, so a session request after close rebuilds it. Static helpers
 * hash strings with MD5 and run stored procedures on a session's connection.
 */
using System;
using System.Text;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Reflection;
using FluentNHibernate;
using FluentNHibernate.Cfg;
using FluentNHibernate.Cfg.Db;
using NHibernate;
using NHibernate.SqlCommand;
using NHibernate.Dialect;
using NHibernate.Cfg;
using NHibernate.Cache;
using MixTraffic;

namespace MixTraffic
{
    public class DataHelper
    {
        private ISessionFactory m_factory = null;
        private object obj = new object();
        private string m_databaseAddress;
        private int m_databasePort;
        private static readonly string databaseName = "fleet_map";
        private static readonly string databaseAccount = "agvuser";
        private static readonly string accountPassword = "<db-password>";

        private string _connectionString;

        /// <summary>
        /// Double-checked locking: the outer test skips the lock once a factory exists, and the
        /// inner test stops two threads from both building one. Each access opens a new session,
        /// which the caller must dispose.
        /// </summary>
        public ISession session
        {
            get
            {
                if (m_factory == null)
                {
                    lock (obj)
                    {
                        if (m_factory == null)
                        {
                            try
                            {
                                m_factory = createSessionFactory();
                            }
                            catch (Exception)
                            {
                                throw;
                            }
                        }
                    }
                }
                return this.m_factory.OpenSession();
            }
        }
        public static bool OutputSQLString
        {
            get;
            set;
        }
        public DataHelper()
        {
        }

        /// <summary>
        /// Disposes any previous factory before the five-argument overload replaces it with a SQL
        /// Server factory that uses the fixed database name, account and password fields.
        /// </summary>
        public void initialize(string dbAddress, int dbPort)
        {
            m_databaseAddress = dbAddress;
            m_databasePort = dbPort;

            try
            {
                if (m_factory != null)
                    m_factory.Dispose();
                initialize(dbAddress, dbPort, databaseName, databaseAccount, accountPassword);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Whether the file exists is recorded before the factory is built. The schema script
        /// Plugins/MixTraffic/CommonCluster.sql therefore runs only for a database that was missing
        /// at call time. The connection string is kept for later lazy rebuilds through session.
        /// </summary>
        public void initialize(string path)
        {
            bool missing = !System.IO.File.Exists(path);
            _connectionString = "Data Source =" + path;
            try
            {
                if (m_factory != null)
                    m_factory.Dispose();
                m_factory = createSessionFactory();
                if (missing)
                    using (var sess = m_factory.OpenSession())
                        sess.CreateSQLQuery(System.IO.File.ReadAllText(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Plugins/MixTraffic/CommonCluster.sql"))).ExecuteUpdate();
            }
            catch (Exception)
            {
                throw;
            }
        }

        public void initialize(string strDatabaseServer, int databasePort, string strDatabaseName,
           string strUserName, string strPassword)
        {
            try
            {
                // The server is written as "host,port"; for example, port 1433 gives
                // Server=host,1433.
                string connectionString = string.Format("Server={0},{1};Database={2};Uid={3};Pwd={4};", strDatabaseServer, databasePort, strDatabaseName, strUserName, strPassword);
                FluentConfiguration configure = Fluently.Configure()
                    .Database(MsSqlConfiguration.MsSql2008.ConnectionString(connectionString));

                Assembly curAssembly = Assembly.GetExecutingAssembly();
                Configuration cfg = configure
                    .Mappings(m => m.FluentMappings.AddFromAssembly(curAssembly))
                    .BuildConfiguration();
                m_factory = cfg.BuildSessionFactory();
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// After close, the next session access rebuilds a SQLite factory from the last stored
        /// connection string.
        /// </summary>
        public void close()
        {
            if (m_factory != null)
            {
                m_factory.Close();
                m_factory = null;
            }
        }

        /// <summary>
        /// Builds a SQLite factory from _connectionString with SqlStatementInterceptor attached.
        /// Any configuration or mapping failure is rethrown to the caller.
        /// </summary>
        private ISessionFactory createSessionFactory()
        {
            try
            {
                FluentConfiguration configure = Fluently.Configure()
                    .Database(SQLiteConfiguration.Standard.ConnectionString(_connectionString));

                Assembly curAssembly = Assembly.GetExecutingAssembly();
                Configuration cfg = configure
                    .Mappings(m => m.FluentMappings.AddFromAssembly(curAssembly))
                    .ExposeConfiguration(f => f.SetInterceptor(new SqlStatementInterceptor()))
                    .BuildConfiguration();
                return cfg.BuildSessionFactory();
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Hashes the UTF-8 bytes with MD5 and returns Base64 text. The 16-byte digest always
        /// encodes to 24 characters ending in "==".
        /// </summary>
        public static string md5Encrypt(string strSource)
        {
            byte[] btSources = System.Text.Encoding.UTF8.GetBytes(strSource);
            MD5 md5 = new MD5CryptoServiceProvider();
            byte[] destination = md5.ComputeHash(btSources);
            return Convert.ToBase64String(destination);

        }

        /// <summary>
        /// Returns each prepared statement unchanged, so the SQL that NHibernate sends passes
        /// through as it is.
        /// </summary>
        public class SqlStatementInterceptor : EmptyInterceptor
        {
            public override SqlString OnPrepareStatement(SqlString sql)
            {
                try
                {
                }
                catch
                {
                }
                return sql;
            }
        }

        /// <summary>
        /// Keys of both tables must be strings, because the foreach casts them. Output parameters
        /// start with the values from outParams, and after execution each output value is written
        /// back into outParams under its name. When outParams is null, no output parameters are
        /// created, so the write-back loop never touches it.
        /// </summary>
        public static void executeStoreProcedure(ISession session, string procedureName, Hashtable inParams, Hashtable outParams)
        {
            try
            {
                using IDbCommand idc = session.Connection.CreateCommand();
                idc.CommandText = procedureName;
                idc.CommandType = CommandType.StoredProcedure;

                if (inParams != null)
                {
                    foreach (string key in inParams.Keys)
                    {
                        IDbDataParameter dp = idc.CreateParameter();
                        dp.Direction = ParameterDirection.Input;
                        dp.ParameterName = key;
                        dp.Value = inParams[key];
                        idc.Parameters.Add(dp);
                    }

                }
                if (outParams != null)
                {
                    foreach (string key in outParams.Keys)
                    {
                        IDbDataParameter dp = idc.CreateParameter();
                        dp.Direction = ParameterDirection.Output;
                        dp.ParameterName = key;
                        dp.Value = outParams[key];
                        idc.Parameters.Add(dp);
                    }
                }
                idc.ExecuteNonQuery();
                foreach (IDbDataParameter dp in idc.Parameters)
                {
                    if (dp.Direction == ParameterDirection.Output)
                        outParams[dp.ParameterName] = dp.Value;
                }
            }
            catch
            {
                throw;
            }
        }
    }
}
