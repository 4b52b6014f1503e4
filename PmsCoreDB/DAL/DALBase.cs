/*
 * Generic data access for SQL Server through DbHelperSQL. The table name is the model type's name,
 * and the columns are its public properties, read once per closed T by reflection. Add, Update,
 * Exists, Delete and GetModel build SQL text from those names and pass the values as @-prefixed
 * parameters made by Param. Any strWhere text is pasted into the SQL exactly as given. Reads go
 * through Query, and DataRowToModel turns each row back into a T by matching column names to
 * property names.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using Maticsoft.DBUtility;

namespace PmsCoreDB.DAL
{
    /// <summary>
    /// 数据访问类通用部分：表名即 Model 类名，列即 Model 的属性
    /// </summary>
    public class DALBase<T> where T : new()
    {
        protected static readonly string TableName = typeof(T).Name;
        /// <summary>
        /// The order of this array sets the column order in the insert and update text and the
        /// order of the parameters from Params, so both stay aligned.
        /// </summary>
        protected static readonly PropertyInfo[] Props = typeof(T).GetProperties();

        protected static SqlParameter Param(string column, object value)
        {
            // A null value is sent as DBNull.Value, so it writes SQL NULL. The parameter name is
            // the column name with @ in front, for example Name gives @Name.
            return new SqlParameter("@" + column, value ?? DBNull.Value);
        }

        protected static SqlParameter[] Params(T model, params SqlParameter[] extra)
        {
            // Makes one parameter per property, in Props order, and then appends the extra ones,
            // such as the whereParms given to Update.
            return Props.Select(p => Param(p.Name, p.GetValue(model, null))).Concat(extra).ToArray();
        }

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(string column, object value)
        {
            // The column name goes into the SQL text and also names the parameter, so it must be a
            // real column of the table.
            return DbHelperSQL.Exists("select count(1) from " + TableName + " where " + column + "=@" + column, Param(column, value));
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(T model)
        {
            // Every property is written, including any key column. For a model with properties A
            // and B this gives: insert into Model(A,B) values (@A,@B).
            string strSql = "insert into " + TableName + "(" + string.Join(",", Props.Select(p => p.Name)) + ") values (" + string.Join(",", Props.Select(p => "@" + p.Name)) + ")";
            return DbHelperSQL.ExecuteSql(strSql, Params(model)) > 0;
        }

        /// <summary>
        /// 更新一条数据（strWhere 中的参数由 whereParms 给出）
        /// </summary>
        public bool Update(T model, string strWhere, params SqlParameter[] whereParms)
        {
            string strSql = "update " + TableName + " set " + string.Join(",", Props.Select(p => p.Name + "=@" + p.Name)) + " where " + strWhere;
            // Params makes a parameter for every property, so strWhere may refer to any property
            // as @Name. whereParms only needs to supply any other placeholders.
            return DbHelperSQL.ExecuteSql(strSql, Params(model, whereParms)) > 0;
        }

        /// <summary>
        /// 按主键更新一条数据
        /// </summary>
        public bool Update(T model, string column)
        {
            // The where clause reuses the parameter that Params already made for this property, so
            // the row is picked by the model's own value. For example, column Id gives where
            // Id=@Id with @Id set to model.Id. The key column is also set to that same value.
            return Update(model, column + "=@" + column, new SqlParameter[0]);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(string column, object value)
        {
            return DbHelperSQL.ExecuteSql("delete from " + TableName + " where " + column + "=@" + column, Param(column, value)) > 0;
        }

        /// <summary>
        /// 按条件删除数据
        /// </summary>
        public bool DeleteByWhere(string strWhere)
        {
            // strWhere goes into the SQL text as is, with no parameters.
            return DbHelperSQL.ExecuteSql("delete from " + TableName + " where " + strWhere) > 0;
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public T GetModel(string column, object value)
        {
            DataSet ds = DbHelperSQL.Query("select * from " + TableName + " where " + column + "=@" + column, Param(column, value));
            // If several rows match, only the first is used. If none match, the result is
            // default(T).
            return ds.Tables[0].Rows.Count > 0 ? DataRowToModel(ds.Tables[0].Rows[0]) : default(T);
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList(string strWhere, params SqlParameter[] cmdParms)
        {
            string strSql = "select * from " + TableName;
            // A blank or all-space strWhere selects the whole table. A null strWhere throws at
            // Trim.
            if (strWhere.Trim() != "")
            {
                strSql += " where " + strWhere;
            }
            return DbHelperSQL.Query(strSql, cmdParms);
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public List<T> GetModelList(string strWhere, params SqlParameter[] cmdParms)
        {
            return DataTableToList(GetList(strWhere, cmdParms).Tables[0]);
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public List<T> DataTableToList(DataTable dt)
        {
            return dt.Rows.Cast<DataRow>().Select(DataRowToModel).ToList();
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public T DataRowToModel(DataRow row)
        {
            T model = new T();
            foreach (PropertyInfo p in Props)
            {
                // A property with no matching column, or whose cell is NULL, keeps the value that
                // new T() gave it.
                if (!row.Table.Columns.Contains(p.Name) || row[p.Name] == DBNull.Value) continue;
                object value = row[p.Name];
                // Guid gets its own branch because Convert.ChangeType cannot turn a string into a
                // Guid. Text such as a GUID string stored in a char column is parsed with new Guid
                // instead.
                if (p.PropertyType == typeof(Guid))
                    value = value is Guid ? value : new Guid(value.ToString());
                else
                    value = Convert.ChangeType(value, p.PropertyType);
                p.SetValue(model, value, null);
            }
            return model;
        }
    }
}
