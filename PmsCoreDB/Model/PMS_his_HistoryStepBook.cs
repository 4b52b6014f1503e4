/*
 * Holds the stored record of one step inside a task book. It is a serializable set of private
 * fields, each exposed through a plain get/set property with no checks or side effects. A new
 * instance starts with the step runnable and no next step. Every next-step ID and state integer
 * starts at 0, and each timestamp starts at 1899-01-01, so a time that was never recorded can be
 * told apart from a real one. Values are only stored and returned: no property reads another field
 * or derives one value from another.
 */
using System;
namespace PmsCoreDB.Model
{
	///  <summary>
    ///任务中步骤数据
    ///  </summary>
    [Serializable()]
	public class PMS_his_HistoryStepBook
	{
		public PMS_his_HistoryStepBook()
		{}

        #region Model
        /// <summary>
        /// Both Guid fields have no initializer, so they read as Guid.Empty until a caller assigns
        /// them.
        /// </summary>
        private Guid _stepguid;
        private Guid _bookguid;
        /// <summary>
        /// BookID and OrderID have no initializer and read back as null until set, unlike
        /// WareHouseID, which starts as an empty string; code comparing these IDs must allow for
        /// null on a fresh instance.
        /// </summary>
        private string _bookid;
        private string _orderid;
        private int _stepid;
        /// <summary>
        /// A newly built step counts as runnable, so a caller must set this to false to hold it
        /// back.
        /// </summary>
        private bool _stepcanrun=true;
        private bool _hasnextstep=false;
        /// <summary>
        /// The three next-step IDs all start at 0 and are independent of HasNextStep: setting that
        /// flag neither fills nor clears any of them.
        /// </summary>
        private int _nextstepid=0;
        private int _nextdefaultstepid=0;
        private int _nextspcialstepid=0;
        private int _carrierstepstate=0;
        private int _systemstepstate=0;
        private int _userstepstate=0;
        private string _warehouseid="";
        private int _stationid=0;
        private int _vertex=0;
        private int _agvbehavior=0;
        private int _behavior=0;
        /// <summary>
        /// Each instance parses this same date string again as it is constructed. The result marks
        /// a time not yet recorded, so a check for "unset" has to compare against 1899-01-01, not
        /// DateTime.MinValue.
        /// </summary>
        private DateTime _createtime= Convert.ToDateTime("1899-01-01");
        private DateTime _starttime= Convert.ToDateTime("1899-01-01");
        private DateTime _finishtime= Convert.ToDateTime("1899-01-01");
        /// <summary>
        /// A new record reports the last signal as successful with a fail count of 0. Nothing here
        /// increments SendSignalFailTimes, resets it, or keeps it in step with SendSignalSuccess or
        /// LastSendSignalTime.
        /// </summary>
        private bool _sendsignalsuccess=true;
        private int _sendsignalfailtimes=0;
        private DateTime _lastsendsignaltime= Convert.ToDateTime("1899-01-01");
        public Guid StepGuid
        {
            set{ _stepguid=value;}
            get{return _stepguid;}
        }
        public Guid BookGuid
        {
            set{ _bookguid=value;}
            get{return _bookguid;}
        }
        public string BookID
        {
            set{ _bookid=value;}
            get{return _bookid;}
        }
        public string OrderID
        {
            set{ _orderid=value;}
            get{return _orderid;}
        }
        public int StepID
        {
            set{ _stepid=value;}
            get{return _stepid;}
        }
        public bool StepCanRun
        {
            set{ _stepcanrun=value;}
            get{return _stepcanrun;}
        }
        public bool HasNextStep
        {
            set{ _hasnextstep=value;}
            get{return _hasnextstep;}
        }
        public int NextStepID
        {
            set{ _nextstepid=value;}
            get{return _nextstepid;}
        }
        public int NextDefaultStepID
        {
            set{ _nextdefaultstepid=value;}
            get{return _nextdefaultstepid;}
        }
        public int NextSpcialStepID
        {
            set{ _nextspcialstepid=value;}
            get{return _nextspcialstepid;}
        }
        public int CarrierStepState
        {
            set{ _carrierstepstate=value;}
            get{return _carrierstepstate;}
        }
        public int SystemStepState
        {
            set{ _systemstepstate=value;}
            get{return _systemstepstate;}
        }
        public int UserStepState
        {
            set{ _userstepstate=value;}
            get{return _userstepstate;}
        }
        public string WareHouseID
        {
            set{ _warehouseid=value;}
            get{return _warehouseid;}
        }
        public int StationID
        {
            set{ _stationid=value;}
            get{return _stationid;}
        }
        public int Vertex
        {
            set{ _vertex=value;}
            get{return _vertex;}
        }
        public int AgvBehavior
        {
            set{ _agvbehavior=value;}
            get{return _agvbehavior;}
        }
        public int Behavior
        {
            set{ _behavior=value;}
            get{return _behavior;}
        }
        public DateTime CreateTime
        {
            set{ _createtime=value;}
            get{return _createtime;}
        }
        public DateTime StartTime
        {
            set{ _starttime=value;}
            get{return _starttime;}
        }
        public DateTime FinishTime
        {
            set{ _finishtime=value;}
            get{return _finishtime;}
        }
        public bool SendSignalSuccess
        {
            set{ _sendsignalsuccess=value;}
            get{return _sendsignalsuccess;}
        }
        public int SendSignalFailTimes
        {
            set{ _sendsignalfailtimes=value;}
            get{return _sendsignalfailtimes;}
        }
        public DateTime LastSendSignalTime
        {
            set{ _lastsendsignaltime=value;}
            get{return _lastsendsignaltime;}
        }
        #endregion Model

	}
}
