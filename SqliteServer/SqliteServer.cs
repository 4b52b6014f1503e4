/*
 * Wraps a single SQLite file in helpers that open the connection, run SQL, then close it again,
 * with errors printed to the console instead of thrown. SQLiteSettingFile builds on it as a
 * name-to-text store: it creates or reads the Settings table once at construction and keeps every
 * row in memory as a SettingBlock. Saving or dropping a setting only changes the block and marks
 * it modified. ApplySetting then writes all modified blocks in one transaction and clears their
 * flags only when that transaction commits.
 */
using System;
using System.Collections.Generic;
using System.Data;
 
namespace SqliteServer
{
	/// <summary>
	/// Holds one connection, but every execute method opens it and closes it again within the same
	/// call.
	/// </summary>
	public class SQLiteBase : IDisposable
	{
		public string FileFullPath { get { return _FileFullPath; } }
		public string ConnString  { get { return _ConnString; } }
		private string _FileFullPath = string.Empty;
		private string _ConnString = string.Empty;

		private System.Data.SQLite.SQLiteConnection _SqlCon = null;
		private System.Data.SQLite.SQLiteConnection SqlCon { get { return _SqlCon; } }
		public SQLiteBase(string path)
		{
			// A relative path is appended to the application base directory.
			if (!System.IO.Path.IsPathRooted(path)) path = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory + path);
			_FileFullPath = path;
			_ConnString = "Data Source =" + FileFullPath;
			_SqlCon = new System.Data.SQLite.SQLiteConnection(ConnString);
		}
		public void Dispose()
		{
			// The connection is disposed here and is not recreated, so the object cannot run SQL
			// after Dispose.
			SqlCon.Dispose();
		}
		public bool TableExist(string table)
		{
			// A null result from a failed query counts as "not found" below, so errors read as a
			// missing table.
			string SqlQuery = string.Format("SELECT count(*) FROM sqlite_master WHERE type='table' AND name='{0}'", EscapeLiteral(table));
			object ScalarResult = ExecuteQueryObject(SqlQuery);
			if (ScalarResult != null && Convert.ToInt32(ScalarResult) > 0) {
				return true;
			}
			else return false;
		}
		public void TableDrop(string table) {
			string SqlQuery = string.Format("Drop Table {0}", table);
			ExecuteNonQuery(SqlQuery);
		}

		// 转义SQL字符串常量中的单引号
		internal static string EscapeLiteral(string value)
		{
			// Doubles each quote so the value can sit inside '...' literals, e.g. it's becomes
			// it''s.
			return value == null ? null : value.Replace("'", "''");
		}

		// 执行多条语句，多条SQL语句时使用事务，速度快
		public int ExecuteTransaction(List<string> sqls)
		{
			// Returns -1 when the open fails or any statement fails; otherwise it returns the sum
			// of affected rows, which is 0 for an empty list.
			int Change = -1;
			try {
				SqlCon.Open();
			}
			catch ( Exception e ) {
				Console.WriteLine("SQLite错误! \r\n数据文件：{0}\r\n错误信息：{1}", FileFullPath, e.Message);
				return Change;
			}
			Change = 0;
			using (System.Data.SQLite.SQLiteTransaction trans = SqlCon.BeginTransaction()) {
				foreach (var oneSql in sqls) {
					try {
					using System.Data.SQLite.SQLiteCommand command = new System.Data.SQLite.SQLiteCommand(oneSql, SqlCon);
						Change += command.ExecuteNonQuery();
					} catch ( Exception e ) {
						Console.WriteLine("SQLite错误! \r\n数据文件：{0}\r\n错误信息：{1}", FileFullPath,e.Message);
						// Stops at the first failure and skips Commit, so disposing the
						// transaction discards the earlier statements too.
						Change = -1;
						break;
					}
				}
				if (Change >= 0) trans.Commit();
			}
			try {
				SqlCon.Close();
			}
			catch ( Exception e ) {
				Console.WriteLine("SQLite错误! \r\n数据文件：{0}\r\n错误信息：{1}", FileFullPath, e.Message);
				return Change;
			}
			return Change;
		}

		// 执行多条语句
		public int ExecuteNonQuery(List<string> sqls)
		{
			int Change = -1;
			// Unlike ExecuteTransaction, an empty list returns -1 here rather than 0.
			if (sqls.Count < 1) return Change;

			try {
				SqlCon.Open();
			}
			catch ( Exception e ) {
				Console.WriteLine("SQLite错误! \r\n数据文件：{0}\r\n错误信息：{1}", FileFullPath, e.Message);
				SqlCon.Close();
				return Change;
			}
			Change = 0;

			// There is no transaction: a failing statement is logged and skipped, the rest still
			// run, and its rows are simply not counted.
			foreach(var oneSql in sqls) {
				try {
					using System.Data.SQLite.SQLiteCommand command = new System.Data.SQLite.SQLiteCommand(oneSql, SqlCon);
					Change += command.ExecuteNonQuery();
				} catch ( Exception e ) {
					Console.WriteLine("SQLite错误! \r\n数据文件：{0}\r\n错误信息：{1}", FileFullPath, e.Message);
				}
			}
			try {
				SqlCon.Close();
			}
			catch ( Exception e ) {
				Console.WriteLine("SQLite错误! \r\n数据文件：{0}\r\n错误信息：{1}", FileFullPath, e.Message);
				return Change;
			}
			return Change;
		}

		// 执行单条语句 ExecuteNonQuery可以执行insert delete update等涉及修改数据的Sql语句。
		public int ExecuteNonQuery(string sql)
		{
			// Returns -1 on any error; the catch closes the connection only if it was left open.
			int Change = -1;
			try {
				SqlCon.Open();
				using System.Data.SQLite.SQLiteCommand command = new System.Data.SQLite.SQLiteCommand(sql, SqlCon);
				Change = command.ExecuteNonQuery();
				SqlCon.Close();
			}
			catch ( Exception e ) {
				Console.WriteLine("SQLite错误! \r\n数据文件：{0}\r\n错误信息：{1}", FileFullPath, e.Message);
				if ( SqlCon.State == ConnectionState.Open) SqlCon.Close();
			}
			return Change;
		}

		// 执行单条语句 ExecuteScalar执行查询语句，并返回查询所返回的结果集中第一行的第一列。忽略其它行和列。
		public object ExecuteQueryObject(string sql)
		{
			// A null return means either a failed query or a query whose scalar result was null,
			// and callers cannot tell the two apart.
			object Result = null;
			try {
				SqlCon.Open();
				using System.Data.SQLite.SQLiteCommand command = new System.Data.SQLite.SQLiteCommand(sql, SqlCon);
				Result = command.ExecuteScalar();
				SqlCon.Close();
			}
			catch ( Exception e ) {
				Console.WriteLine("SQLite错误! \r\n数据文件：{0}\r\n错误信息：{1}", FileFullPath, e.Message);
				if (SqlCon.State == ConnectionState.Open) SqlCon.Close();
			}
			return Result;
		}

		public DataTable ExecuteQueryTable(string sql) {
			DataSet dataSet = new DataSet();
			// Returns only the first result table, or null when the query fails or yields none.
			DataTable table = null;
			try
			{
				SqlCon.Open();
				System.Data.SQLite.SQLiteDataAdapter adapter = new System.Data.SQLite.SQLiteDataAdapter(sql, SqlCon);
				adapter.Fill(dataSet);
				SqlCon.Close();
				if (dataSet != null && dataSet.Tables.Count > 0) {
					table = dataSet.Tables[0];
				}
			}
			catch ( Exception e )
			{
				Console.WriteLine("SQLite错误! \r\n数据文件：{0}\r\n错误信息：{1}", FileFullPath, e.Message);
				if (SqlCon.State == ConnectionState.Open) SqlCon.Close();
			}
			return table;
		}
	}

	/// <summary>
	/// Reads are served from the in-memory dictionary, so rows written to the table by other code
	/// after construction are not seen.
	/// </summary>
	public class SQLiteSettingFile
	{
		public SQLiteBase SQLiteBase { get { return _SQLiteBase; } }
		private SQLiteBase _SQLiteBase;
		///<summary>
		/// 设置名称
		///</summary>

		private string TableName = "Settings";

		private Dictionary<string, SettingBlock> _Settings;
		private Dictionary<string, SettingBlock> Settings { get { return _Settings; } }

		public SQLiteSettingFile(string path)
		{
			_Settings = new Dictionary<string, SettingBlock>();
			_SQLiteBase = new SQLiteBase(path);
			InitialTable();
		}

		public bool DropSetting(string name)
		{
			if (Settings.ContainsKey(name)) {
				SettingBlock setting = Settings[name];
				// A dropped block stays in the dictionary so WriteData can emit its DELETE;
				// LoadSetting hides it in the meantime.
				setting.Drop();
				return true;
			}
			else {
				return false;
			}
		}
		public bool SaveSetting(string name, string content)
		{
			if (Settings.ContainsKey(name)) {
				SettingBlock setting = Settings[name];
				// Returns false when the content is unchanged on a live setting; SetContent also
				// revives a dropped one.
				return setting.SetContent(content);
			}
			else {
				// New blocks start with Modificated set, so the next ApplySetting inserts them.
				Settings[name] = new SettingBlock(name, content);
				return true;
			}
		}
		public bool LoadSetting(string name, out string content)
		{
			if (Settings.ContainsKey(name) && !Settings[name].Dropped) {
				content = Settings[name].Content;
				return true;
			}
			else {
				content = "";
				return false;
			}
		}



		public void ApplySetting()
		{
			WriteData();
		}

		private void InitialTable()
		{
			// A fresh table has no rows to load; otherwise the existing rows fill the cache.
			if ( !SQLiteBase.TableExist(TableName) ) {
				string SqlQuery = String.Format(
					@"CREATE TABLE {0} (
                            Name             STRING   NOT NULL
                                                        UNIQUE,
                            Content          STRING   NOT NULL
                                                        DEFAULT """",
                            CreationTime     DATETIME NOT NULL
                                                        DEFAULT (datetime('now', 'localtime')),
                            ModificationTime DATETIME NOT NULL
                                                        DEFAULT (datetime('now', 'localtime')) 
                            )", TableName);
				SQLiteBase.ExecuteNonQuery(SqlQuery);
			} else {
				ReadData();
			}
		}

		private void ReadData()
		{
			string SqlQuery = string.Format("SELECT Name, Content FROM {0}", TableName);
			DataTable Table = SQLiteBase.ExecuteQueryTable(SqlQuery);
			if (Table == null) return;
			foreach (DataRow row in Table.Rows) {
				string Name = row["Name"].ToString();
				string Content = row["Content"].ToString();
				Settings[Name] = new SettingBlock(Name, Content);
				// Loaded rows already match the table, so clearing the flag keeps them out of the
				// next write.
				Settings[Name].Saved();
			}
		}
		
		private void WriteData()
		{
			List<string> Querys = new List<string>();
			List<SettingBlock> Blocks = new List<SettingBlock>();
			foreach (SettingBlock one in Settings.Values) {
				if (one.Modificated) {
					string SqlQuery = null;
					if (one.Dropped) {
						SqlQuery = String.Format("DELETE FROM {0} WHERE Name = '{1}';", TableName, SQLiteBase.EscapeLiteral(one.Name));
					} else {
						// The upsert depends on the UNIQUE Name column: for a new name the INSERT
						// adds the row, and for an existing name it is ignored. Either way the
						// UPDATE then sets the content and stamps ModificationTime.
						SqlQuery = String.Format("INSERT OR IGNORE INTO {0} (Name, Content) VALUES ('{1}', '{2}'); UPDATE {0} SET Content='{2}', ModificationTime=datetime('now', 'localtime') WHERE Name='{1}';"
							, TableName, SQLiteBase.EscapeLiteral(one.Name), SQLiteBase.EscapeLiteral(one.Content));
					}
					Querys.Add(SqlQuery);
					Blocks.Add(one);
				}
			}
			// Flags are cleared only when the transaction reports success, so a failed write is
			// retried on the next ApplySetting.
			if (SQLiteBase.ExecuteTransaction(Querys) >= 0)
				Blocks.ForEach(block => block.Saved());
		}
	}
	
	/// <summary>
	/// Tracks one setting's content plus two flags: whether it differs from the table, and whether
	/// it should be deleted from it.
	/// </summary>
	class SettingBlock
	{
		public string Name { get { return _Name; } }
		public string Content { get { return _Content; } }
		public bool Modificated { get { return _Modificated; } }
		public bool Dropped { get { return _Dropped; } }

		private string _Name = "";
		private string _Content = "";

		private bool _Modificated = true;
		private bool _Dropped = false;

		public SettingBlock(string name, string content)
		{
			_Name = name;
			_Content = content;
		}
		public bool SetContent(string content)
		{
			// Setting the same content again on a dropped block still counts as a change, because
			// the row has to be re-inserted.
			if (content != Content || Dropped) {
				_Dropped = false;
				_Content = content;
				_Modificated = true;
				return true;
			} else return false;
		}
		public void Drop()
		{
			// Repeated drops leave the flags unchanged.
			if (!Dropped) {
				_Dropped = true;
				_Modificated = true;
			}
		}

		public void Saved()
		{
			// Dropped stays true after a saved delete, so the block remains hidden until
			// SetContent revives it.
			_Modificated = false;
		}
	}
}
