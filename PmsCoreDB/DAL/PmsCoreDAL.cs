/*
 * Declares one data access class per table by closing DALBase over the model type of the same
 * name. Each class inherits the generic insert, update, delete and query methods. A few classes
 * add queries of their own: a display column list, a time lookup and purge for carrier rows, a
 * full-table delete, and distinct template IDs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Maticsoft.DBUtility;

namespace PmsCoreDB.DAL
{
    /// <summary>
    /// The table used is named after the Model type given to DALBase, not after this class.
    /// </summary>
    public class PMS_bas_Behavior : DALBase<Model.PMS_bas_Behavior> { }
    public class PMS_bas_StationIDRelated : DALBase<Model.PMS_bas_StationIDRelated> { }
    public class PMS_bas_Warehouse : DALBase<Model.PMS_bas_Warehouse> { }
    public class PMS_bas_WarehouseType : DALBase<Model.PMS_bas_WarehouseType> { }
    public class PMS_mid_TaskBook : DALBase<Model.PMS_mid_TaskBook> { }
    public class PMS_mid_StepBook : DALBase<Model.PMS_mid_StepBook> { }
    public class PMS_mid_MidOrderData : DALBase<Model.PMS_mid_MidOrderData> { }
    public class PMS_his_HistoryOrderData : DALBase<Model.PMS_his_HistoryOrderData> { }
    public class PMS_his_HistoryTaskBook : DALBase<Model.PMS_his_HistoryTaskBook> { }
    public class PMS_his_HistoryStepBook : DALBase<Model.PMS_his_HistoryStepBook> { }
    public class PMS_his_HistoryMidOrderData : DALBase<Model.PMS_his_HistoryMidOrderData> { }
    public class PMS_sys_DBVersion : DALBase<Model.PMS_sys_DBVersion> { }
    public class PMS_sys_OperationLog : DALBase<Model.PMS_sys_OperationLog> { }

    public class PMS_mid_OrderData : DALBase<Model.PMS_mid_OrderData>
    {
        /// <summary>
        /// 列表显示用的数据（不含 OrderGuid）
        /// </summary>
        public DataTable GetDisplayTable(string strWhere)
        {
            // Skip(1) drops the first entry of Props, so the column left out is whichever property
            // GetProperties lists first. strWhere is pasted into the SQL without parameters, just
            // as in GetList.
            string strSql = "select " + string.Join(",", Props.Skip(1).Select(p => p.Name)) + " from " + TableName;
            if (strWhere.Trim() != "")
            {
                strSql += " where " + strWhere;
            }
            return DbHelperSQL.Query(strSql).Tables[0];
        }
    }

    public class PMS_mid_CarriersInfo : DALBase<Model.PMS_mid_CarriersInfo>
    {
        public DateTime GetUpDateTime(int CarrierIndex)
        {
            return Convert.ToDateTime(DbHelperSQL.GetSingle("select UpDateTime from " + TableName + " where CarrierIndex=@CarrierIndex", Param("CarrierIndex", CarrierIndex)));
        }

        public bool DeleteByUpDateTime(DateTime UpDateTime)
        {
            // Deletes only rows strictly older than the given time, so rows stamped exactly
            // UpDateTime stay. The result is false when nothing was old enough.
            return DbHelperSQL.ExecuteSql("delete from " + TableName + " where UpDateTime<@UpDateTime", Param("UpDateTime", UpDateTime)) > 0;
        }
    }

    public class PMS_mid_MaterialBinding : DALBase<Model.PMS_mid_MaterialBinding>
    {
        /// <summary>
        /// 删除全部数据（表为空也算成功）
        /// </summary>
        public bool DeleteAllData()
        {
            // ExecuteSql returns the affected row count, which is 0 for an empty table. Comparing
            // with >= 0 therefore reports true in that case.
            return DbHelperSQL.ExecuteSql("delete from " + TableName) >= 0;
        }
    }

    public class PMS_bas_BookTemplate : DALBase<Model.PMS_bas_BookTemplate>
    {
        public List<string> GetTemplateID()
        {
            DataSet ds = DbHelperSQL.Query("select distinct TemplateID from " + TableName);
            // r[0] is the single TemplateID column. A NULL TemplateID turns into an empty string
            // through DBNull's ToString, and distinct keeps at most one such entry.
            return ds.Tables[0].Rows.Cast<DataRow>().Select(r => r[0].ToString()).ToList();
        }
    }

    public class PMS_bas_StepBookTemplate : DALBase<Model.PMS_bas_StepBookTemplate>
    {
        public List<string> GetTemplateID()
        {
            DataSet ds = DbHelperSQL.Query("select distinct TemplateID from " + TableName);
            return ds.Tables[0].Rows.Cast<DataRow>().Select(r => r[0].ToString()).ToList();
        }
    }
}
