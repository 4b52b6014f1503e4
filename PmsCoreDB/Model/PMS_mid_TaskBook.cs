/*
 * Holds one row of a task record as a plain data object whose properties each read and write one
 * private field, with no validation or side effects. Field initializers run before the empty
 * constructor and give most strings an empty default, BookCanRun true, HasNextBook false, numeric
 * fields zero and the four timestamps one fixed placeholder moment. TaskID and OrderID have no
 * initializer and start null, and BookGuid starts as Guid.Empty. Links to other records are
 * carried only as string ids, and nothing here checks that they point to an existing record. All
 * fields are value types or strings, so the Serializable attribute covers the whole object.
 */
using System;

namespace PmsCoreDB.Model
{
    /// <summary>
    /// 实体类PMS_mid_TaskBook 。(属性说明自动提取数据库字段的描述信息)
    /// 任务书本表(动作书本方案)
    /// </summary>
    [Serializable]
    public class PMS_mid_TaskBook
    {
        /// <summary>
        /// The body is empty; any new default belongs in a field initializer.
        /// </summary>
        public PMS_mid_TaskBook()
        { }
        #region Model
        private Guid _bookguid;
        /// <summary>
        /// TaskID and OrderID stay null until assigned, while the other string fields start empty,
        /// so a fresh instance yields null for these two and an empty string for the rest.
        /// </summary>
        private string _taskid;
        private string _orderid;
        /// <summary>
        /// A fresh instance holds empty strings in all three order-chain fields; nothing here
        /// checks that a parent, previous or next id differs from OrderID itself.
        /// </summary>
        private string _parentorderid = "";
        private string _prevorderid = "";
        private string _nextorderid = "";
        /// <summary>
        /// BookID is typed string and is independent of BookGuid; setting one does not change the
        /// other.
        /// </summary>
        private string _bookid = "";
        private Boolean _bookcanrun = true;
        /// <summary>
        /// HasNextBook is not derived from these ids. It starts false and stays false unless set,
        /// even when NextBookID, NextSpecialBookID or NextDefaultBookID is non-empty.
        /// </summary>
        private string _nextbookid = "";
        private string _nextspecialbookid = "";
        private string _nextdefaultbookid = "";
        private int _booktemplatebehavior = 0;
        private int _booktype = 0;
        private int _bookstate = 0;
        private Boolean _hasnextbook = false;
        private int _carrier = 0;
        private int _carriertype = 0;
        private int _token = 0;
        private int _priority = 0;
        private string _warehouse = "";
        private int _stationid = 0;
        /// <summary>
        /// Each timestamp default is parsed from the same literal by Convert.ToDateTime under the
        /// current culture, so it differs from DateTime.MinValue. Code that tests whether
        /// CalledTime, StartTime or EndTime was filled must compare against this placeholder.
        /// </summary>
        private DateTime _createtime = Convert.ToDateTime("1899-01-01");
        private DateTime _calledtime = Convert.ToDateTime("1899-01-01");
        private DateTime _starttime = Convert.ToDateTime("1899-01-01");
        private DateTime _endtime = Convert.ToDateTime("1899-01-01");
        /// <summary>
        /// SettingTime is a plain int that starts at zero and is kept separate from the DateTime
        /// fields; no unit is defined in this class.
        /// </summary>
        private int _settingtime = 0;
        /// <summary>
        /// StepID starts at zero and is not checked against any step record when set.
        /// </summary>
        private int _stepid = 0;
        /// <summary>
        /// ErrorCode starts at zero; this class defines no code values.
        /// </summary>
        private int _errorcode = 0;
        private string _remark = "";
        /// <summary>
        /// The three reserved strings start empty and carry no behaviour here.
        /// </summary>
        private string _reserved1 = "";
        private string _reserved2 = "";
        private string _reserved3 = "";
        public Guid BookGuid
        {
            set { _bookguid = value; }
            get { return _bookguid; }
        }
        public string TaskID
        {
            set { _taskid = value; }
            get { return _taskid; }
        }
        /// <summary>
        /// 【请求号】
        /// </summary>
        public string OrderID
        {
            set { _orderid = value; }
            get { return _orderid; }
        }
        /// <summary>
        /// 父请求号
        /// </summary>
        public string ParentOrderID
        {
            set { _parentorderid = value; }
            get { return _parentorderid; }
        }
        /// <summary>
        /// 前序请求号
        /// </summary>
        public string PrevOrderID
        {
            set { _prevorderid = value; }
            get { return _prevorderid; }
        }
        /// <summary>
        /// 下一个请求号
        /// </summary>
        public string NextOrderID
        {
            set { _nextorderid = value; }
            get { return _nextorderid; }
        }
        /// <summary>
        /// 书本GUID
        /// </summary>
        public string BookID
        {
            set { _bookid = value; }
            get { return _bookid; }
        }
        /// <summary>
        /// 子书本是否可运行，否则挂起
        /// </summary>
        public Boolean BookCanRun
        {
            set { _bookcanrun = value; }
            get { return _bookcanrun; }
        }
        /// <summary>
        /// 下一个任务书本ID
        /// </summary>
        public string NextBookID
        {
            set { _nextbookid = value; }
            get { return _nextbookid; }
        }
        /// <summary>
        /// 下一个智能书本ID
        /// </summary>
        public string NextSpecialBookID
        {
            set { _nextspecialbookid = value; }
            get { return _nextspecialbookid; }
        }
        /// <summary>
        /// 下一个默认书本ID
        /// </summary>
        public string NextDefaultBookID
        {
            set { _nextdefaultbookid = value; }
            get { return _nextdefaultbookid; }
        }
        /// <summary>
        /// 书本行为（移动……）
        /// </summary>
        public int BookTemplateBehavior
        {
            set { _booktemplatebehavior = value; }
            get { return _booktemplatebehavior; }
        }
        /// <summary>
        /// 书本类型（半成品，空载具，上行空栈板，默认为半成品）
        /// </summary>
        public int BookType
        {
            set { _booktype = value; }
            get { return _booktype; }
        }
        /// <summary>
        /// 书本状态
        /// </summary>
        public int BookState
        {
            set { _bookstate = value; }
            get { return _bookstate; }
        }
        /// <summary>
        /// 判断是否有下一步书本
        /// </summary>
        public Boolean HasNextBook
        {
            set { _hasnextbook = value; }
            get { return _hasnextbook; }
        }
        /// <summary>
        /// 产品载具ID
        /// </summary>
        public int Carrier
        {
            set { _carrier = value; }
            get { return _carrier; }
        }
        /// <summary>
        /// 产品载具类型
        /// </summary>
        public int CarrierType
        {
            set { _carriertype = value; }
            get { return _carriertype; }
        }
        /// <summary>
        /// 产品载具号
        /// </summary>
        public int Token
        {
            set { _token = value; }
            get { return _token; }
        }
        /// <summary>
        /// 任务优先级
        /// </summary>
        public int Priority
        {
            set { _priority = value; }
            get { return _priority; }
        }
        /// <summary>
        /// 库区
        /// </summary>
        public string WareHouse
        {
            set { _warehouse = value; }
            get { return _warehouse; }
        }
        /// <summary>
        /// 起始站点
        /// </summary>
        public int StationID
        {
            set { _stationid = value; }
            get { return _stationid; }
        }
        public DateTime CreateTime
        {
            set { _createtime = value; }
            get { return _createtime; }
        }
        public DateTime CalledTime
        {
            set { _calledtime = value; }
            get { return _calledtime; }
        }
        public DateTime StartTime
        {
            set { _starttime = value; }
            get { return _starttime; }
        }
        public DateTime EndTime
        {
            set { _endtime = value; }
            get { return _endtime; }
        }
        public int SettingTime
        {
            set { _settingtime = value; }
            get { return _settingtime; }
        }
        /// <summary>
        /// 当前走到的步骤ID
        /// </summary>
        public int StepID
        {
            set { _stepid = value; }
            get { return _stepid; }
        }
        /// <summary>
        /// 错误代码
        /// </summary>
        public int ErrorCode
        {
            set { _errorcode = value; }
            get { return _errorcode; }
        }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            set { _remark = value; }
            get { return _remark; }
        }
        /// <summary>
        /// 保留字
        /// </summary>
        public string Reserved1
        {
            set { _reserved1 = value; }
            get { return _reserved1; }
        }
        /// <summary>
        /// 保留字
        /// </summary>
        public string Reserved2
        {
            set { _reserved2 = value; }
            get { return _reserved2; }
        }
        /// <summary>
        /// 保留字
        /// </summary>
        public string Reserved3
        {
            set { _reserved3 = value; }
            get { return _reserved3; }
        }
        #endregion Model

    }
}
