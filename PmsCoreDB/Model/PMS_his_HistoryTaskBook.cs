/*
 * Holds the archived record of one task book as a serializable bag of fields behind plain get/set
 * properties that never validate or derive values. It carries the order chain (parent, previous,
 * next), the book chain (next, special next, default next), carrier, priority and station numbers,
 * and four timestamps. Fresh instances start with every string except TaskID and OrderID set to
 * empty, every integer at 0, BookCanRun true, HasNextBook false and each date at 1899-01-01.
 * Keeping the linked IDs, flags and times consistent with each other is left to whoever fills the
 * object.
 */
using System;
namespace PmsCoreDB.Model
{
	///  <summary>
    ///历史任务数据
    ///  </summary>
    [Serializable()]
	public class PMS_his_HistoryTaskBook
	{
		public PMS_his_HistoryTaskBook()
		{}

        #region Model
        /// <summary>
        /// BookGuid has no initializer and stays Guid.Empty until assigned.
        /// </summary>
        private Guid _bookguid;
        /// <summary>
        /// TaskID and OrderID are the only strings without an initializer, so they read as null on
        /// a fresh instance while every other string reads as "".
        /// </summary>
        private string _taskid;
        private string _orderid;
        /// <summary>
        /// The linked order IDs start as empty strings, so an order with no parent, predecessor or
        /// successor reads as "" rather than null.
        /// </summary>
        private string _parentorderid="";
        private string _prevorderid="";
        private string _nextorderid="";
        private string _bookid="";
        /// <summary>
        /// A fresh book counts as runnable until a caller sets this to false.
        /// </summary>
        private bool _bookcanrun=true;
        /// <summary>
        /// The three next-book IDs are stored independently of HasNextBook; setting the flag does
        /// not check or fill any of them.
        /// </summary>
        private string _nextbookid="";
        private string _nextspecialbookid="";
        private string _nextdefaultbookid="";
        private int _booktemplatebehavior=0;
        private int _booktype=0;
        private int _bookstate=0;
        private bool _hasnextbook=false;
        private int _carrier=0;
        private int _carriertype=0;
        private int _token=0;
        /// <summary>
        /// Priority starts at 0 here, while PMS_mid_MidOrderData starts at 3 and PMS_mid_OrderData
        /// starts its OrderPriority at 1, so copying between them without setting priority keeps
        /// each class's own default.
        /// </summary>
        private int _priority=0;
        private string _warehouse="";
        private int _stationid=0;
        /// <summary>
        /// All four times start at the 1899-01-01 placeholder, parsed anew for each instance;
        /// EndTime is not updated when StartTime changes.
        /// </summary>
        private DateTime _createtime= Convert.ToDateTime("1899-01-01");
        private DateTime _calledtime= Convert.ToDateTime("1899-01-01");
        private DateTime _starttime= Convert.ToDateTime("1899-01-01");
        private DateTime _endtime= Convert.ToDateTime("1899-01-01");
        /// <summary>
        /// SettingTime is a plain int starting at 0; this class attaches no unit to it.
        /// </summary>
        private int _settingtime=0;
        private int _stepid=0;
        private int _errorcode=0;
        private string _remark="";
        /// <summary>
        /// The three reserved strings start empty and are stored and returned as given.
        /// </summary>
        private string _reserved1="";
        private string _reserved2="";
        private string _reserved3="";
        public Guid BookGuid
        {
            set{ _bookguid=value;}
            get{return _bookguid;}
        }
        public string TaskID
        {
            set{ _taskid=value;}
            get{return _taskid;}
        }
        public string OrderID
        {
            set{ _orderid=value;}
            get{return _orderid;}
        }
        public string ParentOrderID
        {
            set{ _parentorderid=value;}
            get{return _parentorderid;}
        }
        public string PrevOrderID
        {
            set{ _prevorderid=value;}
            get{return _prevorderid;}
        }
        public string NextOrderID
        {
            set{ _nextorderid=value;}
            get{return _nextorderid;}
        }
        public string BookID
        {
            set{ _bookid=value;}
            get{return _bookid;}
        }
        public bool BookCanRun
        {
            set{ _bookcanrun=value;}
            get{return _bookcanrun;}
        }
        public string NextBookID
        {
            set{ _nextbookid=value;}
            get{return _nextbookid;}
        }
        public string NextSpecialBookID
        {
            set{ _nextspecialbookid=value;}
            get{return _nextspecialbookid;}
        }
        public string NextDefaultBookID
        {
            set{ _nextdefaultbookid=value;}
            get{return _nextdefaultbookid;}
        }
        public int BookTemplateBehavior
        {
            set{ _booktemplatebehavior=value;}
            get{return _booktemplatebehavior;}
        }
        public int BookType
        {
            set{ _booktype=value;}
            get{return _booktype;}
        }
        public int BookState
        {
            set{ _bookstate=value;}
            get{return _bookstate;}
        }
        public bool HasNextBook
        {
            set{ _hasnextbook=value;}
            get{return _hasnextbook;}
        }
        public int Carrier
        {
            set{ _carrier=value;}
            get{return _carrier;}
        }
        public int CarrierType
        {
            set{ _carriertype=value;}
            get{return _carriertype;}
        }
        public int Token
        {
            set{ _token=value;}
            get{return _token;}
        }
        public int Priority
        {
            set{ _priority=value;}
            get{return _priority;}
        }
        public string WareHouse
        {
            set{ _warehouse=value;}
            get{return _warehouse;}
        }
        public int StationID
        {
            set{ _stationid=value;}
            get{return _stationid;}
        }
        public DateTime CreateTime
        {
            set{ _createtime=value;}
            get{return _createtime;}
        }
        public DateTime CalledTime
        {
            set{ _calledtime=value;}
            get{return _calledtime;}
        }
        public DateTime StartTime
        {
            set{ _starttime=value;}
            get{return _starttime;}
        }
        public DateTime EndTime
        {
            set{ _endtime=value;}
            get{return _endtime;}
        }
        public int SettingTime
        {
            set{ _settingtime=value;}
            get{return _settingtime;}
        }
        public int StepID
        {
            set{ _stepid=value;}
            get{return _stepid;}
        }
        public int ErrorCode
        {
            set{ _errorcode=value;}
            get{return _errorcode;}
        }
        public string Remark
        {
            set{ _remark=value;}
            get{return _remark;}
        }
        public string Reserved1
        {
            set{ _reserved1=value;}
            get{return _reserved1;}
        }
        public string Reserved2
        {
            set{ _reserved2=value;}
            get{return _reserved2;}
        }
        public string Reserved3
        {
            set{ _reserved3=value;}
            get{return _reserved3;}
        }
        #endregion Model

	}
}
