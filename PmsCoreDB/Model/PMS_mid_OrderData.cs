/*
 * Holds the live processing data of one running order as a serializable set of fields behind plain
 * get/set properties. It covers the order chain, state, type, priority and cancel flags; the task,
 * book and template it runs; the carrier, its token, state and warning bits; a position array with
 * its length; timestamps; an error code; and message and spare text fields. A fresh instance has
 * OrderID null, every other string empty, every integer 0 except OrderPriority at 1, both cancel
 * flags false and each date at 1899-01-01. No property enforces a link between related fields.
 */
using System;
namespace PmsCoreDB.Model
{
	///  <summary>
    ///当前运行订单过程数据
    ///  </summary>
    [Serializable()]
	public class PMS_mid_OrderData
	{
		public PMS_mid_OrderData()
		{}

        #region Model
        /// <summary>
        /// OrderGuid has no initializer and stays Guid.Empty until assigned.
        /// </summary>
        private Guid _orderguid;
        /// <summary>
        /// OrderID is the only string without an initializer, so it reads as null on a fresh
        /// instance.
        /// </summary>
        private string _orderid;
        /// <summary>
        /// The parent, previous and next order IDs start as "", so an unlinked order reads as empty
        /// rather than null.
        /// </summary>
        private string _parentorderid="";
        private string _prevorderid="";
        private string _nextorderid="";
        private int _orderstate=0;
        private int _ordertype=0;
        /// <summary>
        /// OrderPriority starts at 1, which differs from the defaults of the other order classes.
        /// </summary>
        private int _orderpriority=1;
        /// <summary>
        /// OrderCanCancel and OrderCanceled are independent flags, both false at first; setting
        /// OrderCanceled to true does not consult OrderCanCancel.
        /// </summary>
        private bool _ordercancancel=false;
        private bool _ordercanceled=false;
        private string _taskid="";
        private string _bookid="";
        private int _bookstate=0;
        /// <summary>
        /// Carrier, Token and CarrierType all start at 0; nothing here ties the token to a
        /// particular carrier.
        /// </summary>
        private int _carrier=0;
        private int _token=0;
        private int _carriertype=0;
        private int _carrierstate=0;
        private int _carrierwarningbit=0;
        /// <summary>
        /// PosArrLength is not derived from PosArr: assigning a new PosArr leaves the length at its
        /// old value, 0 for a fresh instance, until the caller sets both.
        /// </summary>
        private int _posarrlength=0;
        private string _posarr="";
        private string _booktemplateid="";
        /// <summary>
        /// All four dates start at the 1899-01-01 placeholder and are never stamped automatically.
        /// </summary>
        private DateTime _createtime= Convert.ToDateTime("1899-01-01");
        private DateTime _calledtime= Convert.ToDateTime("1899-01-01");
        private DateTime _starttime= Convert.ToDateTime("1899-01-01");
        private DateTime _endtime= Convert.ToDateTime("1899-01-01");
        /// <summary>
        /// ErrorCode starts at 0, and DisplayMessage does not change when the error code changes.
        /// </summary>
        private int _errorcode=0;
        /// <summary>
        /// DisplayMessage, OtherOrderData and Remark start empty and are stored exactly as given.
        /// </summary>
        private string _displaymessage="";
        private string _otherorderdata="";
        private string _remark="";
        private string _reserved1="";
        private string _reserved2="";
        private string _reserved3="";
        public Guid OrderGuid
        {
            set{ _orderguid=value;}
            get{return _orderguid;}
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
        public int OrderState
        {
            set{ _orderstate=value;}
            get{return _orderstate;}
        }
        public int OrderType
        {
            set{ _ordertype=value;}
            get{return _ordertype;}
        }
        public int OrderPriority
        {
            set{ _orderpriority=value;}
            get{return _orderpriority;}
        }
        public bool OrderCanCancel
        {
            set{ _ordercancancel=value;}
            get{return _ordercancancel;}
        }
        public bool OrderCanceled
        {
            set{ _ordercanceled=value;}
            get{return _ordercanceled;}
        }
        public string TaskID
        {
            set{ _taskid=value;}
            get{return _taskid;}
        }
        public string BookID
        {
            set{ _bookid=value;}
            get{return _bookid;}
        }
        public int BookState
        {
            set{ _bookstate=value;}
            get{return _bookstate;}
        }
        public int Carrier
        {
            set{ _carrier=value;}
            get{return _carrier;}
        }
        public int Token
        {
            set { _token = value; }
            get { return _token; }
        }
        public int CarrierType
        {
            set{ _carriertype=value;}
            get{return _carriertype;}
        }
        public int CarrierState
        {
            set{ _carrierstate=value;}
            get{return _carrierstate;}
        }
        public int CarrierWarningBit
        {
            set{ _carrierwarningbit=value;}
            get{return _carrierwarningbit;}
        }
        public int PosArrLength
        {
            set{ _posarrlength=value;}
            get{return _posarrlength;}
        }
        public string PosArr
        {
            set{ _posarr=value;}
            get{return _posarr;}
        }
        public string BookTemplateID
        {
            set{ _booktemplateid=value;}
            get{return _booktemplateid;}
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
        public int ErrorCode
        {
            set{ _errorcode=value;}
            get{return _errorcode;}
        }
        public string DisplayMessage
        {
            set{ _displaymessage=value;}
            get{return _displaymessage;}
        }
        public string OtherOrderData
        {
            set{ _otherorderdata=value;}
            get{return _otherorderdata;}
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
