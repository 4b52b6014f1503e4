/*
 * Provides one business-layer class per table. Each owns a private DAL object of the same name and
 * forwards calls to it, passing a key column name such as OrderGuid or TaskID alongside the value.
 * Some methods add rules of their own. The order and task-book Add methods fill an empty Guid,
 * step books always get a new Guid, UpdateState adds a state condition, and the template queries
 * pass a parameterised filter ordered by StepID. The classes at the end have no members.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace PmsCoreDB.BLL
{
    /// <summary>
    /// 行为定义
    /// </summary>
    public class PMS_bas_Behavior
    {
        /// <summary>
        /// A new DAL object is created along with every BLL object.
        /// </summary>
        private readonly DAL.PMS_bas_Behavior dal = new DAL.PMS_bas_Behavior();
        /// <summary>
        /// strWhere is passed to the DAL as given, with no parameters.
        /// </summary>
        public List<Model.PMS_bas_Behavior> GetModelList(string strWhere) { return dal.GetModelList(strWhere); }
    }

    /// <summary>
    /// 站点关联
    /// </summary>
    public class PMS_bas_StationIDRelated
    {
        private readonly DAL.PMS_bas_StationIDRelated dal = new DAL.PMS_bas_StationIDRelated();
        public List<Model.PMS_bas_StationIDRelated> GetModelList(string strWhere) { return dal.GetModelList(strWhere); }
    }

    /// <summary>
    /// 任务书模板
    /// </summary>
    public class PMS_bas_BookTemplate
    {
        private readonly DAL.PMS_bas_BookTemplate dal = new DAL.PMS_bas_BookTemplate();
        public List<string> GetTemplateID() { return dal.GetTemplateID(); }
        public List<Model.PMS_bas_BookTemplate> GetTaskTemplatebyTemplateID(string TemplateID)
        {
            // The template ID is bound as @TemplateID rather than written into the text, and rows
            // come back sorted by StepID, for example steps 1, 2, 3 in order.
            return dal.GetModelList("TemplateID=@TemplateID order by StepID", new SqlParameter("@TemplateID", TemplateID));
        }
    }

    /// <summary>
    /// 步骤书模板
    /// </summary>
    public class PMS_bas_StepBookTemplate
    {
        private readonly DAL.PMS_bas_StepBookTemplate dal = new DAL.PMS_bas_StepBookTemplate();
        public List<string> GetTemplateID() { return dal.GetTemplateID(); }
        public List<Model.PMS_bas_StepBookTemplate> GetTemplateListByTemplateID(string TemplateID)
        {
            // Uses the same parameterised filter and StepID ordering as the task-book template
            // query.
            return dal.GetModelList("TemplateID=@TemplateID order by StepID", new SqlParameter("@TemplateID", TemplateID));
        }
    }

    /// <summary>
    /// 库位
    /// </summary>
    public class PMS_bas_Warehouse
    {
        private readonly DAL.PMS_bas_Warehouse dal = new DAL.PMS_bas_Warehouse();
        /// <summary>
        /// Passes WareHouseID as the column; Update, Delete and GetModel below use the same column.
        /// </summary>
        public bool Exists(string WareHouseID) { return dal.Exists("WareHouseID", WareHouseID); }
        public bool Add(Model.PMS_bas_Warehouse model) { return dal.Add(model); }
        public bool Update(Model.PMS_bas_Warehouse model) { return dal.Update(model, "WareHouseID"); }
        public bool Delete(string WareHouseID) { return dal.Delete("WareHouseID", WareHouseID); }
        public Model.PMS_bas_Warehouse GetModel(string WareHouseID) { return dal.GetModel("WareHouseID", WareHouseID); }
        public List<Model.PMS_bas_Warehouse> GetModelList(string strWhere) { return dal.GetModelList(strWhere); }
    }

    /// <summary>
    /// 库位类型
    /// </summary>
    public class PMS_bas_WarehouseType
    {
        private readonly DAL.PMS_bas_WarehouseType dal = new DAL.PMS_bas_WarehouseType();
        public List<Model.PMS_bas_WarehouseType> GetModelList(string strWhere) { return dal.GetModelList(strWhere); }
    }

    /// <summary>
    /// 小车信息
    /// </summary>
    public class PMS_mid_CarriersInfo
    {
        private readonly DAL.PMS_mid_CarriersInfo dal = new DAL.PMS_mid_CarriersInfo();
        /// <summary>
        /// Carrier rows are looked up and updated by the CarrierIndex column.
        /// </summary>
        public bool Exists(int CarrierIndex) { return dal.Exists("CarrierIndex", CarrierIndex); }
        public bool Add(Model.PMS_mid_CarriersInfo model) { return dal.Add(model); }
        public bool Update(Model.PMS_mid_CarriersInfo model) { return dal.Update(model, "CarrierIndex"); }
        public DateTime GetUpDateTime(int CarrierIndex) { return dal.GetUpDateTime(CarrierIndex); }
        public bool DeleteByUpDateTime(DateTime UpDateTime) { return dal.DeleteByUpDateTime(UpDateTime); }
    }

    /// <summary>
    /// 当前运行订单
    /// </summary>
    public class PMS_mid_OrderData
    {
        private readonly DAL.PMS_mid_OrderData dal = new DAL.PMS_mid_OrderData();
        /// <summary>
        /// Exists and GetModel look up by OrderID, but Update keys on OrderGuid, so a model must
        /// carry its Guid to be updated.
        /// </summary>
        public bool Exists(string OrderID) { return dal.Exists("OrderID", OrderID); }
        /// <summary>
        /// 增加一条数据（OrderGuid 为空时新建）
        /// </summary>
        public bool Add(Model.PMS_mid_OrderData model)
        {
            // Only an empty OrderGuid is replaced, so a Guid set by the caller is kept. The new
            // Guid is written into the caller's own model, which can then be passed to Update.
            if (model.OrderGuid == Guid.Empty) model.OrderGuid = Guid.NewGuid();
            return dal.Add(model);
        }
        public bool Update(Model.PMS_mid_OrderData model) { return dal.Update(model, "OrderGuid"); }
        /// <summary>
        /// 数据库中的订单状态仍为 State 时才更新
        /// </summary>
        public bool UpdateState(Model.PMS_mid_OrderData model, int State)
        {
            // The where text matches only the row with this OrderGuid whose stored OrderState
            // still equals State; for example, UpdateState(model, 1) targets the row only while
            // its stored state is 1.
            return dal.Update(model, "OrderGuid=@OrderGuid and OrderState=@State", new SqlParameter("@State", State));
        }
        public Model.PMS_mid_OrderData GetModel(string OrderID) { return dal.GetModel("OrderID", OrderID); }
        public List<Model.PMS_mid_OrderData> GetModelList(string strWhere) { return dal.GetModelList(strWhere); }
        /// <summary>
        /// 续接订单（PrevOrderID 为该订单）
        /// </summary>
        public bool ExistsNextOrder(string OrderID) { return dal.Exists("PrevOrderID", OrderID); }
        /// <summary>
        /// Finds the order whose PrevOrderID is the given OrderID, that is, the order chained after
        /// it.
        /// </summary>
        public Model.PMS_mid_OrderData GetNextOrderModel(string OrderID) { return dal.GetModel("PrevOrderID", OrderID); }
        public DataTable GetDisplayTable(string strWhere) { return dal.GetDisplayTable(strWhere); }
        public List<Model.PMS_mid_OrderData> DataTableToList(DataTable dt) { return dal.DataTableToList(dt); }
    }

    /// <summary>
    /// 任务书
    /// </summary>
    public class PMS_mid_TaskBook
    {
        private readonly DAL.PMS_mid_TaskBook dal = new DAL.PMS_mid_TaskBook();
        /// <summary>
        /// Exists, Delete and GetModel use BookID, but Update keys on BookGuid.
        /// </summary>
        public bool Exists(string BookID) { return dal.Exists("BookID", BookID); }
        /// <summary>
        /// 增加一条数据（BookGuid 为空时新建）
        /// </summary>
        public bool Add(Model.PMS_mid_TaskBook model)
        {
            // An empty BookGuid is filled with a new one written back into the caller's model; a
            // Guid that is already set is kept.
            if (model.BookGuid == Guid.Empty) model.BookGuid = Guid.NewGuid();
            return dal.Add(model);
        }
        public bool Update(Model.PMS_mid_TaskBook model) { return dal.Update(model, "BookGuid"); }
        public bool Delete(string BookID) { return dal.Delete("BookID", BookID); }
        public Model.PMS_mid_TaskBook GetModel(string BookID) { return dal.GetModel("BookID", BookID); }
        public List<Model.PMS_mid_TaskBook> GetModelList(string strWhere) { return dal.GetModelList(strWhere); }
    }

    /// <summary>
    /// 步骤书
    /// </summary>
    public class PMS_mid_StepBook
    {
        private readonly DAL.PMS_mid_StepBook dal = new DAL.PMS_mid_StepBook();
        /// <summary>
        /// Step books are checked and updated by StepGuid; no BookID lookup is offered here.
        /// </summary>
        public bool Exists(Guid StepGuid) { return dal.Exists("StepGuid", StepGuid); }
        /// <summary>
        /// 增加一条数据，StepGuid 新建
        /// </summary>
        public bool AddEx(Model.PMS_mid_StepBook model)
        {
            // Unlike the order and task-book Add methods, AddEx always overwrites StepGuid. Any
            // Guid the caller set is discarded, and the model leaves this call carrying the new
            // value.
            model.StepGuid = Guid.NewGuid();
            return dal.Add(model);
        }
        public bool Update(Model.PMS_mid_StepBook model) { return dal.Update(model, "StepGuid"); }
        public List<Model.PMS_mid_StepBook> GetModelList(string strWhere) { return dal.GetModelList(strWhere); }
    }

    /// <summary>
    /// 物料绑定
    /// </summary>
    public class PMS_mid_MaterialBinding
    {
        private readonly DAL.PMS_mid_MaterialBinding dal = new DAL.PMS_mid_MaterialBinding();
        /// <summary>
        /// TaskID is the key for every member here. Material.UpdateToDB calls Exists and then picks
        /// Add or Update based on the result.
        /// </summary>
        public bool Exists(string TaskID) { return dal.Exists("TaskID", TaskID); }
        public bool Add(Model.PMS_mid_MaterialBinding model) { return dal.Add(model); }
        public bool Update(Model.PMS_mid_MaterialBinding model) { return dal.Update(model, "TaskID"); }
        public bool Delete(string TaskID) { return dal.Delete("TaskID", TaskID); }
        public bool DeleteAllData() { return dal.DeleteAllData(); }
        public Model.PMS_mid_MaterialBinding GetModel(string TaskID) { return dal.GetModel("TaskID", TaskID); }
        public List<Model.PMS_mid_MaterialBinding> GetModelList(string strWhere) { return dal.GetModelList(strWhere); }
    }

    /// <summary>
    /// 信号数据
    /// </summary>
    public class PMS_mid_SignalData { }

    /// <summary>
    /// 中间订单
    /// </summary>
    public class PMS_mid_MidOrderData
    {
        private readonly DAL.PMS_mid_MidOrderData dal = new DAL.PMS_mid_MidOrderData();
        /// <summary>
        /// Only an existence check by OrderID and an insert are offered for this table.
        /// </summary>
        public bool Exists(string OrderID) { return dal.Exists("OrderID", OrderID); }
        public bool Add(Model.PMS_mid_MidOrderData model) { return dal.Add(model); }
    }

    /// <summary>
    /// 历史订单
    /// </summary>
    public class PMS_his_HistoryOrderData
    {
        private readonly DAL.PMS_his_HistoryOrderData dal = new DAL.PMS_his_HistoryOrderData();
        /// <summary>
        /// History order rows are checked and deleted by OrderGuid but fetched by OrderID.
        /// </summary>
        public bool Exists(Guid OrderGuid) { return dal.Exists("OrderGuid", OrderGuid); }
        public bool Delete(Guid OrderGuid) { return dal.Delete("OrderGuid", OrderGuid); }
        /// <summary>
        /// The filter text goes straight to the DAL; the history task-book, step-book and mid-order
        /// classes do the same.
        /// </summary>
        public bool DeleteByWhere(string strWhere) { return dal.DeleteByWhere(strWhere); }
        public Model.PMS_his_HistoryOrderData GetModel(string OrderID) { return dal.GetModel("OrderID", OrderID); }
        /// <summary>
        /// Returns a DataSet rather than model objects.
        /// </summary>
        public DataSet GetList(string strWhere) { return dal.GetList(strWhere); }
    }

    /// <summary>
    /// 历史任务书
    /// </summary>
    public class PMS_his_HistoryTaskBook
    {
        private readonly DAL.PMS_his_HistoryTaskBook dal = new DAL.PMS_his_HistoryTaskBook();
        public bool Exists(Guid BookGuid) { return dal.Exists("BookGuid", BookGuid); }
        public bool Delete(Guid BookGuid) { return dal.Delete("BookGuid", BookGuid); }
        public bool DeleteByWhere(string strWhere) { return dal.DeleteByWhere(strWhere); }
    }

    /// <summary>
    /// 历史步骤书
    /// </summary>
    public class PMS_his_HistoryStepBook
    {
        private readonly DAL.PMS_his_HistoryStepBook dal = new DAL.PMS_his_HistoryStepBook();
        public bool Exists(Guid StepGuid) { return dal.Exists("StepGuid", StepGuid); }
        public bool Delete(Guid StepGuid) { return dal.Delete("StepGuid", StepGuid); }
        public bool DeleteByWhere(string strWhere) { return dal.DeleteByWhere(strWhere); }
    }

    /// <summary>
    /// 历史中间订单
    /// </summary>
    public class PMS_his_HistoryMidOrderData
    {
        private readonly DAL.PMS_his_HistoryMidOrderData dal = new DAL.PMS_his_HistoryMidOrderData();
        public bool DeleteByWhere(string strWhere) { return dal.DeleteByWhere(strWhere); }
    }

    /// <summary>
    /// 版本及 VLock 心跳
    /// </summary>
    public class PMS_sys_DBVersion
    {
        private readonly DAL.PMS_sys_DBVersion dal = new DAL.PMS_sys_DBVersion();
        /// <summary>
        /// Version rows are updated and fetched by their Version column.
        /// </summary>
        public bool Add(Model.PMS_sys_DBVersion model) { return dal.Add(model); }
        public bool Update(Model.PMS_sys_DBVersion model) { return dal.Update(model, "Version"); }
        public Model.PMS_sys_DBVersion GetModel(string Version) { return dal.GetModel("Version", Version); }
    }

    /// <summary>
    /// 操作日志
    /// </summary>
    public class PMS_sys_OperationLog
    {
        private readonly DAL.PMS_sys_OperationLog dal = new DAL.PMS_sys_OperationLog();
        public bool DeleteByWhere(string strWhere) { return dal.DeleteByWhere(strWhere); }
    }

    public class PMS_sys_UserInfo { }
    public class PMS_sys_PermissionSetting { }
    public class PMS_sys_LanguageKey { }
    public class PMS_sys_Language { }
    public class PMS_sys_MenuSetting { }
    public class PMS_sys_FormColumnSetting { }
}
