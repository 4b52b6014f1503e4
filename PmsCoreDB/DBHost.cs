/*
 * Gives one shared access point to the business-layer objects for each PMS table, and moves
 * finished rows from the live mid tables into their his history tables. Callers reach everything
 * through Instance. Each table property creates its BLL object on first read and returns that same
 * object afterwards. Each Transform method runs three steps in order. First it deletes history
 * rows whose keys match the live rows about to move. Then it copies the live rows with
 * insert…select *. Last, it deletes the live rows, but only when the copy affected at least one
 * row. Because select * fills the history table by column position, each history table must list
 * its columns in the same order as its live table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PmsCoreDB.BLL;
using Maticsoft.DBUtility;
using PmsCoreDB.Model;
using PmsCoreDB.DAL;

namespace PmsCoreDB
{
    /// <summary>
    /// 实现单个数据实例访问
    /// </summary>
    public class DBHost
    {
        /// <summary>
        /// The single instance, created on the first read of Instance and never replaced
        /// afterwards.
        /// </summary>
        static private DBHost m_instance;
        /// <summary>
        /// Guards the null check and the creation in Instance, so two threads reading Instance at
        /// the same moment cannot each build a DBHost.
        /// </summary>
        static private object m_instanceSyncLock = new object();
        /// <summary>
        /// Every read takes the lock, even once the instance exists, so each access costs one lock.
        /// </summary>
        static public DBHost Instance
        {
            get
            {
                lock (m_instanceSyncLock)
                {
                    if (m_instance == null) m_instance = new DBHost();
                    return m_instance;
                }
            }
        }

        /// <summary>
        /// Private, so Instance is the only way to obtain a DBHost.
        /// </summary>
        private DBHost()
        {
        }

        /// <summary>
        /// Every table accessor below follows one pattern: the backing field stays null until the
        /// first read, then holds a new BLL object that all later reads return. These getters take
        /// no lock, unlike Instance.
        /// </summary>
        PmsCoreDB.BLL.PMS_bas_Behavior _Behavior;
        public PmsCoreDB.BLL.PMS_bas_Behavior Behavior
        {
            get
            {
                if (_Behavior == null)
                    _Behavior = new PmsCoreDB.BLL.PMS_bas_Behavior();
                return _Behavior;
            }
        }

        PmsCoreDB.BLL.PMS_bas_StationIDRelated _StationIDRelated;
        public PmsCoreDB.BLL.PMS_bas_StationIDRelated StationIDRelated
        {
            get
            {
                if (_StationIDRelated == null)
                    _StationIDRelated = new PmsCoreDB.BLL.PMS_bas_StationIDRelated();
                return _StationIDRelated;
            }
        }

        PmsCoreDB.BLL.PMS_bas_BookTemplate _BookTemplate;
        public PmsCoreDB.BLL.PMS_bas_BookTemplate BookTemplate
        {
            get
            {
                if (_BookTemplate == null)
                    _BookTemplate = new PmsCoreDB.BLL.PMS_bas_BookTemplate();
                return _BookTemplate;
            }
        }

        PmsCoreDB.BLL.PMS_bas_StepBookTemplate _StepBookTemplate;
        public PmsCoreDB.BLL.PMS_bas_StepBookTemplate StepBookTemplate
        {
            get
            {
                if (_StepBookTemplate == null)
                    _StepBookTemplate = new PmsCoreDB.BLL.PMS_bas_StepBookTemplate();
                return _StepBookTemplate;
            }
        }

        PmsCoreDB.BLL.PMS_bas_Warehouse _Warehouse;
        public PmsCoreDB.BLL.PMS_bas_Warehouse Warehouse
        {
            get
            {
                if (_Warehouse == null)
                    _Warehouse = new PmsCoreDB.BLL.PMS_bas_Warehouse();
                return _Warehouse;
            }
        }

        PmsCoreDB.BLL.PMS_bas_WarehouseType _WarehouseType;
        public PmsCoreDB.BLL.PMS_bas_WarehouseType WarehouseType
        {
            get
            {
                if (_WarehouseType == null)
                    _WarehouseType = new PmsCoreDB.BLL.PMS_bas_WarehouseType();
                return _WarehouseType;
            }
        }

        PmsCoreDB.BLL.PMS_mid_CarriersInfo _CarriersInfo;
        public PmsCoreDB.BLL.PMS_mid_CarriersInfo CarriersInfo
        {
            get
            {
                if (_CarriersInfo == null)
                    _CarriersInfo = new PmsCoreDB.BLL.PMS_mid_CarriersInfo();
                return _CarriersInfo;
            }
        }

        PmsCoreDB.BLL.PMS_mid_OrderData _OrderData;
        public PmsCoreDB.BLL.PMS_mid_OrderData OrderData
        {
            get
            {
                if (_OrderData == null)
                    _OrderData = new PmsCoreDB.BLL.PMS_mid_OrderData();
                return _OrderData;
            }
        }

        PmsCoreDB.BLL.PMS_mid_TaskBook _TaskBook;
        public PmsCoreDB.BLL.PMS_mid_TaskBook TaskBook
        {
            get
            {
                if (_TaskBook == null)
                    _TaskBook = new PmsCoreDB.BLL.PMS_mid_TaskBook();
                return _TaskBook;
            }
        }
        PmsCoreDB.BLL.PMS_mid_StepBook _StepBook;
        public PmsCoreDB.BLL.PMS_mid_StepBook StepBook
        {
            get
            {
                if (_StepBook == null)
                    _StepBook = new PmsCoreDB.BLL.PMS_mid_StepBook();
                return _StepBook;
            }
        }

        PmsCoreDB.BLL.PMS_mid_MaterialBinding _MaterialBinding;
        public PmsCoreDB.BLL.PMS_mid_MaterialBinding MaterialBinding
        {
            get
            {
                if (_MaterialBinding == null)
                    _MaterialBinding = new PmsCoreDB.BLL.PMS_mid_MaterialBinding();
                return _MaterialBinding;
            }
        }

        PmsCoreDB.BLL.PMS_mid_SignalData _SignalData;
        public PmsCoreDB.BLL.PMS_mid_SignalData SignalData
        {
            get
            {
                if (_SignalData == null)
                    _SignalData = new PmsCoreDB.BLL.PMS_mid_SignalData();
                return _SignalData;
            }
        }

        /// <summary>
        /// The history accessors are used by the Transform methods below to test for, and remove,
        /// history rows before the copy.
        /// </summary>
        PmsCoreDB.BLL.PMS_his_HistoryOrderData _HistoryOrderData;
        public PmsCoreDB.BLL.PMS_his_HistoryOrderData HistoryOrderData
        {
            get
            {
                if (_HistoryOrderData == null)
                    _HistoryOrderData = new PmsCoreDB.BLL.PMS_his_HistoryOrderData();
                return _HistoryOrderData;
            }
        }

        PmsCoreDB.BLL.PMS_his_HistoryTaskBook _HistoryTaskBook;
        public PmsCoreDB.BLL.PMS_his_HistoryTaskBook HistoryTaskBook
        {
            get
            {
                if (_HistoryTaskBook == null)
                    _HistoryTaskBook = new PmsCoreDB.BLL.PMS_his_HistoryTaskBook();
                return _HistoryTaskBook;
            }
        }

        PmsCoreDB.BLL.PMS_his_HistoryStepBook _HistoryStepBook;
        public PmsCoreDB.BLL.PMS_his_HistoryStepBook HistoryStepBook
        {
            get
            {
                if (_HistoryStepBook == null)
                    _HistoryStepBook = new PmsCoreDB.BLL.PMS_his_HistoryStepBook();
                return _HistoryStepBook;
            }
        }

        PmsCoreDB.BLL.PMS_sys_DBVersion _DBVersion;
        public PmsCoreDB.BLL.PMS_sys_DBVersion DBVersion
        {
            get
            {
                if (_DBVersion == null)
                    _DBVersion = new PmsCoreDB.BLL.PMS_sys_DBVersion();
                return _DBVersion;
            }
        }

        PmsCoreDB.BLL.PMS_sys_UserInfo _UserInfo;
        public PmsCoreDB.BLL.PMS_sys_UserInfo UserInfo
        {
            get
            {
                if (_UserInfo == null)
                    _UserInfo = new PmsCoreDB.BLL.PMS_sys_UserInfo();
                return _UserInfo;
            }
        }

        PmsCoreDB.BLL.PMS_sys_PermissionSetting _PermissionSetting;
        public PmsCoreDB.BLL.PMS_sys_PermissionSetting PermissionSetting
        {
            get
            {
                if (_PermissionSetting == null)
                    _PermissionSetting = new PmsCoreDB.BLL.PMS_sys_PermissionSetting();
                return _PermissionSetting;
            }
        }

        PmsCoreDB.BLL.PMS_sys_OperationLog _OperationLog;
        public PmsCoreDB.BLL.PMS_sys_OperationLog OperationLog
        {
            get
            {
                if (_OperationLog == null)
                    _OperationLog = new PmsCoreDB.BLL.PMS_sys_OperationLog();
                return _OperationLog;
            }
        }

        PmsCoreDB.BLL.PMS_sys_LanguageKey _LanguageKey;
        public PmsCoreDB.BLL.PMS_sys_LanguageKey LanguageKey
        {
            get
            {
                if (_LanguageKey == null)
                    _LanguageKey = new PmsCoreDB.BLL.PMS_sys_LanguageKey();
                return _LanguageKey;
            }
        }

        PmsCoreDB.BLL.PMS_sys_Language _Language;
        public PmsCoreDB.BLL.PMS_sys_Language Language
        {
            get
            {
                if (_Language == null)
                    _Language = new PmsCoreDB.BLL.PMS_sys_Language();
                return _Language;
            }
        }

        PmsCoreDB.BLL.PMS_mid_MidOrderData _MidOrderData;
        public PmsCoreDB.BLL.PMS_mid_MidOrderData MidOrderData
        {
            get
            {
                if (_MidOrderData == null)
                    _MidOrderData = new PmsCoreDB.BLL.PMS_mid_MidOrderData();
                return _MidOrderData;
            }
        }


        PmsCoreDB.BLL.PMS_his_HistoryMidOrderData _HistoryMidOrderData;
        public PmsCoreDB.BLL.PMS_his_HistoryMidOrderData HistoryMidOrderData
        {
            get
            {
                if (_HistoryMidOrderData == null)
                    _HistoryMidOrderData = new PmsCoreDB.BLL.PMS_his_HistoryMidOrderData();
                return _HistoryMidOrderData;
            }
        }

        PmsCoreDB.BLL.PMS_sys_MenuSetting _MenuSetting;
        public PmsCoreDB.BLL.PMS_sys_MenuSetting MenuSetting
        {
            get
            {
                if (_MenuSetting == null)
                    _MenuSetting = new PmsCoreDB.BLL.PMS_sys_MenuSetting();
                return _MenuSetting;
            }
        }

        PmsCoreDB.BLL.PMS_sys_FormColumnSetting _ColumnSetting;
        public PmsCoreDB.BLL.PMS_sys_FormColumnSetting ColumnSetting
        {
            get
            {
                if (_ColumnSetting == null)
                    _ColumnSetting = new PmsCoreDB.BLL.PMS_sys_FormColumnSetting();
                return _ColumnSetting;
            }
        }


        /// <summary>
        /// Reads the database server's clock with GETDATE(), not the local machine's, and converts
        /// the single scalar returned by GetSingle with Convert.ToDateTime.
        /// </summary>
        public DateTime GetDBTime()
        {
            return Convert.ToDateTime(DbHelperSQL.GetSingle("select GETDATE()"));
        }

        /// <summary>
        /// Moves every task-book row carrying the given TaskID from PMS_mid_TaskBook into
        /// PMS_his_HistoryTaskBook.
        /// </summary>
        public void TransformAllTaskBookToHis(string TaskID)
        {
            // Null becomes an empty string, and each single quote is doubled so the ID can sit
            // inside a quoted SQL literal; for example A'1 becomes A''1. Both the lookup and the
            // two SQL statements below use this escaped value.
            string taskId = (TaskID ?? "").Replace("'", "''");
            System.Collections.Generic.List<PmsCoreDB.Model.PMS_mid_TaskBook> list = TaskBook.GetModelList("TaskID = '" + taskId + "'");
            // For each live book, any history row with the same BookGuid is removed first, so
            // after the copy that BookGuid appears in history only once.
            foreach (PmsCoreDB.Model.PMS_mid_TaskBook book in list)
            {
                if (HistoryTaskBook.Exists(book.BookGuid))
                {
                    HistoryTaskBook.Delete(book.BookGuid);
                }
            }

            // One statement copies all matching rows. It inserts by column position, so both
            // tables must share their column order.
            string strSql = " insert into PMS_his_HistoryTaskBook select * from PMS_mid_TaskBook where TaskID = '" + taskId + "'";
            // The live rows are deleted only when the copy reports more than zero affected rows.
            // If nothing was copied, the live table is left as it was.
            if (DbHelperSQL.ExecuteSql(strSql) > 0)
            {
                strSql = " delete from PMS_mid_TaskBook where TaskID = '" + taskId + "'";
                DbHelperSQL.ExecuteSql(strSql);
            }
        }

        /// <summary>
        /// Moves a single task-book row, chosen by BookGuid, into history. Concatenating a Guid
        /// uses its hyphenated text form, which holds no quote, so it needs no escaping.
        /// </summary>
        public void TransformTaskBookToHis(System.Guid BookGuid)
        {
            // Clears any earlier history copy of this book, so the insert below leaves exactly one
            // history row for the GUID.
            if (HistoryTaskBook.Exists(BookGuid))
            {
                HistoryTaskBook.Delete(BookGuid);
            }

            string strSql = " insert into PMS_his_HistoryTaskBook select * from PMS_mid_TaskBook where BookGuid = '" + BookGuid + "'";
            // Deletes the live row only after the copy reports at least one affected row.
            if (DbHelperSQL.ExecuteSql(strSql) > 0)
            {
                strSql = " delete from PMS_mid_TaskBook where BookGuid = '" + BookGuid + "'";
                DbHelperSQL.ExecuteSql(strSql);
            }
        }

        /// <summary>
        /// Moves every step row belonging to one book, matched by BookGuid, from PMS_mid_StepBook
        /// into PMS_his_HistoryStepBook.
        /// </summary>
        public void TransformStepBookToHis(System.Guid BookGuid)
        {
            // The text is passed to GetModelList as a where condition. One book can have several
            // steps, so the result may hold many rows.
            System.Collections.Generic.List<PmsCoreDB.Model.PMS_mid_StepBook> list = StepBook.GetModelList("BookGuid = '" + BookGuid + "'");
            // History rows are cleared by each step's own StepGuid, not by BookGuid, so earlier
            // history steps of this book whose GUIDs are not among the live rows stay in place.
            foreach (PmsCoreDB.Model.PMS_mid_StepBook book in list)
            {
                if (HistoryStepBook.Exists(book.StepGuid))
                {
                    HistoryStepBook.Delete(book.StepGuid);
                }
            }

            string strSql = " insert into PMS_his_HistoryStepBook select * from PMS_mid_StepBook where BookGuid = '" + BookGuid + "'";
            // Copies every step of the book in one statement. The live steps are removed only if
            // at least one was copied.
            if (DbHelperSQL.ExecuteSql(strSql) > 0)
            {
                strSql = " delete from PMS_mid_StepBook where BookGuid = '" + BookGuid + "'";
                DbHelperSQL.ExecuteSql(strSql);
            }
        }

        /// <summary>
        /// 把同一个OrderID相关的数据都Transform到History中
        /// </summary>
        public void TransformOrderDataToHis(string OrderID)
        {
            // Null becomes empty and single quotes are doubled, as in TransformAllTaskBookToHis,
            // before the ID is placed in quoted SQL.
            string orderId = (OrderID ?? "").Replace("'", "''");
            List<PmsCoreDB.Model.PMS_mid_OrderData> orderlists = OrderData.GetModelList("OrderID = '" + orderId + "'");
            // One OrderID can match several rows, each with its own OrderGuid. The history row for
            // every one of these GUIDs is removed before the copy.
            foreach (PmsCoreDB.Model.PMS_mid_OrderData order in orderlists)
            {
                if (HistoryOrderData.Exists(order.OrderGuid))
                {
                    HistoryOrderData.Delete(order.OrderGuid);
                }
            }
            string strSql = " insert into PMS_his_HistoryOrderData select * from PMS_mid_OrderData where OrderID = '" + orderId + "'";
            // Removes the live orders only when the insert copied at least one row.
            if (DbHelperSQL.ExecuteSql(strSql) > 0)
            {
                strSql = " delete from PMS_mid_OrderData where OrderID = '" + orderId + "'";
                DbHelperSQL.ExecuteSql(strSql);
            }
        }

    }
}
