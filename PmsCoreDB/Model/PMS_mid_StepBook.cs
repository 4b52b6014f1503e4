/*
 * Holds one row of a step record as a plain data object. Each property reads and writes its own
 * private field with no checks, so any value passes straight through, including null or a negative
 * number. Defaults come from the field initializers, which run before the empty constructor body.
 * A new instance has StepCanRun true, HasNextStep false, every numeric id and state zero, and the
 * timestamp fields set to one fixed placeholder moment. Every field is a Guid, string, int, bool
 * or DateTime, so the Serializable attribute covers the whole object.
 */
using System;

namespace PmsCoreDB.Model
{
    /// <summary>
    /// 实体类PMS_mid_StepBook 。(属性说明自动提取数据库字段的描述信息)
    /// 步骤书本表(步骤方案)
    /// </summary>
    [Serializable]
    public class PMS_mid_StepBook
    {
        /// <summary>
        /// The body is empty; all starting values come from the field initializers, so a new
        /// default belongs there rather than here.
        /// </summary>
        public PMS_mid_StepBook()
        { }
        #region Model
        /// <summary>
        /// Both Guid fields have no initializer and hold Guid.Empty until a caller assigns them;
        /// nothing in this class generates a new Guid.
        /// </summary>
        private Guid _stepguid;
        private Guid _bookguid;
        /// <summary>
        /// BookID and OrderID have no initializer and start as null, unlike WareHouseID, which
        /// starts as an empty string, so readers must handle both null and empty.
        /// </summary>
        private string _bookid;
        private string _orderid;
        private int _stepid;
        private Boolean _stepcanrun = true;
        /// <summary>
        /// HasNextStep starts false and the three next-step ids start at zero. The class does not
        /// keep these in step with each other: setting an id does not set the flag, and clearing
        /// the flag does not reset the ids.
        /// </summary>
        private Boolean _hasnextstep = false;
        private int _nextstepid = 0;
        private int _nextdefaultstepid = 0;
        private int _nextspcialstepid = 0;
        /// <summary>
        /// The three state fields are independent ints that start at zero; this class defines no
        /// meaning for their values and does not combine them.
        /// </summary>
        private int _carrierstepstate = 0;
        private int _systemstepstate = 0;
        private int _userstepstate = 0;
        private string _warehouseid = "";
        private int _stationid = 0;
        private int _vertex = 0;
        private int _agvbehavior = 0;
        private int _behavior = 0;
        /// <summary>
        /// Each of these defaults is parsed from the same string literal by Convert.ToDateTime
        /// under the current culture, once per instance. The result is not DateTime.MinValue, so
        /// code that tests whether CreateTime, StartTime, FinishTime or LastSendSignalTime was ever
        /// set must compare against this placeholder.
        /// </summary>
        private DateTime _createtime = Convert.ToDateTime("1899-01-01");
        private DateTime _starttime = Convert.ToDateTime("1899-01-01");
        private DateTime _finishtime = Convert.ToDateTime("1899-01-01");
        private Boolean _sendsignalsuccess = true;
        private int _sendsignalfailtimes = 0;
        private DateTime _lastsendsignaltime = Convert.ToDateTime("1899-01-01");
        public Guid StepGuid
        {
            set { _stepguid = value; }
            get { return _stepguid; }
        }
        public Guid BookGuid
        {
            set { _bookguid = value; }
            get { return _bookguid; }
        }
        public string BookID
        {
            set { _bookid = value; }
            get { return _bookid; }
        }
        public string OrderID
        {
            set { _orderid = value; }
            get { return _orderid; }
        }
        public int StepID
        {
            set { _stepid = value; }
            get { return _stepid; }
        }
        /// <summary>
        /// 本节点可运行，否则挂起
        /// </summary>
        public Boolean StepCanRun
        {
            set { _stepcanrun = value; }
            get { return _stepcanrun; }
        }
        /// <summary>
        /// 判断是否有下一步书本
        /// </summary>
        public Boolean HasNextStep
        {
            set { _hasnextstep = value; }
            get { return _hasnextstep; }
        }
        /// <summary>
        /// 下一个步骤书本ID
        /// </summary>
        public int NextStepID
        {
            set { _nextstepid = value; }
            get { return _nextstepid; }
        }
        /// <summary>
        /// 下一个视角书本模板（系统智能推荐）
        /// </summary>
        public int NextDefaultStepID
        {
            set { _nextdefaultstepid = value; }
            get { return _nextdefaultstepid; }
        }
        /// <summary>
        /// 下一个智能书本模板（人工指定）
        /// </summary>
        public int NextSpcialStepID
        {
            set { _nextspcialstepid = value; }
            get { return _nextspcialstepid; }
        }
        /// <summary>
        /// 载具步骤状态
        /// </summary>
        public int CarrierStepState
        {
            set { _carrierstepstate = value; }
            get { return _carrierstepstate; }
        }
        /// <summary>
        /// 系统步骤状态
        /// </summary>
        public int SystemStepState
        {
            set { _systemstepstate = value; }
            get { return _systemstepstate; }
        }
        /// <summary>
        /// 人工步骤状态
        /// </summary>
        public int UserStepState
        {
            set { _userstepstate = value; }
            get { return _userstepstate; }
        }
        /// <summary>
        /// 库区
        /// </summary>
        public string WareHouseID
        {
            set { _warehouseid = value; }
            get { return _warehouseid; }
        }
        /// <summary>
        /// 站点ID
        /// </summary>
        public int StationID
        {
            set { _stationid = value; }
            get { return _stationid; }
        }
        /// <summary>
        /// 走行点
        /// </summary>
        public int Vertex
        {
            set { _vertex = value; }
            get { return _vertex; }
        }
        /// <summary>
        /// AGV动作
        /// </summary>
        public int AgvBehavior
        {
            set { _agvbehavior = value; }
            get { return _agvbehavior; }
        }
        /// <summary>
        /// 步骤行为
        /// </summary>
        public int Behavior
        {
            set { _behavior = value; }
            get { return _behavior; }
        }
        public DateTime CreateTime
        {
            set { _createtime = value; }
            get { return _createtime; }
        }
        public DateTime StartTime
        {
            set { _starttime = value; }
            get { return _starttime; }
        }
        public DateTime FinishTime
        {
            set { _finishtime = value; }
            get { return _finishtime; }
        }
        /// <summary>
        /// 【废弃不用】
        /// </summary>
        public Boolean SendSignalSuccess
        {
            set { _sendsignalsuccess = value; }
            get { return _sendsignalsuccess; }
        }
        /// <summary>
        /// 【废弃不用】
        /// </summary>
        public int SendSignalFailTimes
        {
            set { _sendsignalfailtimes = value; }
            get { return _sendsignalfailtimes; }
        }
        /// <summary>
        /// 【废弃不用】
        /// </summary>
        public DateTime LastSendSignalTime
        {
            set { _lastsendsignaltime = value; }
            get { return _lastsendsignaltime; }
        }
        #endregion Model

    }
}
