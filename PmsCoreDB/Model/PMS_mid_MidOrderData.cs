/*
 * Holds the basic data of one order as a serializable set of fields behind plain get/set
 * properties. Type, state and schedule are kept as text, a position queue is kept as a string
 * beside a separate length, and fifteen free-form text parameters are included. A fresh instance
 * has OrderID null, every other string empty, PosQueLength and CarrierType 0, Priority 3 and all
 * four dates at 1899-01-01. The properties never parse, check or derive values, so keeping related
 * fields consistent falls to the caller.
 */
using System;
namespace PmsCoreDB.Model
{
	///  <summary>
    ///订单基础数据
    ///  </summary>
    [Serializable()]
	public class PMS_mid_MidOrderData
	{
		public PMS_mid_MidOrderData()
		{}

        #region Model
        /// <summary>
        /// OrderID has no initializer and reads as null until set; every other string here starts
        /// as "".
        /// </summary>
        private string _orderid;
        /// <summary>
        /// Type, State and Schedule are strings here, whereas PMS_mid_OrderData keeps its order
        /// state and type as ints, so moving values between the two classes needs a conversion by
        /// the caller.
        /// </summary>
        private string _type="";
        private string _state="";
        private string _schedule="";
        /// <summary>
        /// PosQue and PosQueLength are not linked: assigning a new PosQue leaves PosQueLength at
        /// its old value, which is 0 for a fresh instance, until the caller sets it too.
        /// </summary>
        private string _posque="";
        private int _posquelength=0;
        private int _carriertype=0;
        /// <summary>
        /// Priority starts at 3, unlike the 1 in PMS_mid_OrderData and the 0 in
        /// PMS_his_HistoryTaskBook.
        /// </summary>
        private int _priority=3;
        /// <summary>
        /// All four dates start at the 1899-01-01 placeholder, parsed again for every new instance.
        /// </summary>
        private DateTime _calledtime= Convert.ToDateTime("1899-01-01");
        private DateTime _createtime= Convert.ToDateTime("1899-01-01");
        private DateTime _starttime= Convert.ToDateTime("1899-01-01");
        private DateTime _endtime= Convert.ToDateTime("1899-01-01");
        /// <summary>
        /// The fifteen parameter strings start empty and are stored and returned as given, with no
        /// parsing.
        /// </summary>
        private string _parameter1="";
        private string _parameter2="";
        private string _parameter3="";
        private string _parameter4="";
        private string _parameter5="";
        private string _parameter6="";
        private string _parameter7="";
        private string _parameter8="";
        private string _parameter9="";
        private string _parameter10="";
        private string _parameter11="";
        private string _parameter12="";
        private string _parameter13="";
        private string _parameter14="";
        private string _parameter15="";
        public string OrderID
        {
            set{ _orderid=value;}
            get{return _orderid;}
        }
        public string Type
        {
            set{ _type=value;}
            get{return _type;}
        }
        public string State
        {
            set{ _state=value;}
            get{return _state;}
        }
        public string Schedule
        {
            set{ _schedule=value;}
            get{return _schedule;}
        }
        public string PosQue
        {
            set{ _posque=value;}
            get{return _posque;}
        }
        public int PosQueLength
        {
            set{ _posquelength=value;}
            get{return _posquelength;}
        }
        public int CarrierType
        {
            set{ _carriertype=value;}
            get{return _carriertype;}
        }
        public int Priority
        {
            set{ _priority=value;}
            get{return _priority;}
        }
        public DateTime CalledTime
        {
            set{ _calledtime=value;}
            get{return _calledtime;}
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
        public DateTime EndTime
        {
            set{ _endtime=value;}
            get{return _endtime;}
        }
        public string Parameter1
        {
            set{ _parameter1=value;}
            get{return _parameter1;}
        }
        public string Parameter2
        {
            set{ _parameter2=value;}
            get{return _parameter2;}
        }
        public string Parameter3
        {
            set{ _parameter3=value;}
            get{return _parameter3;}
        }
        public string Parameter4
        {
            set{ _parameter4=value;}
            get{return _parameter4;}
        }
        public string Parameter5
        {
            set{ _parameter5=value;}
            get{return _parameter5;}
        }
        public string Parameter6
        {
            set{ _parameter6=value;}
            get{return _parameter6;}
        }
        public string Parameter7
        {
            set{ _parameter7=value;}
            get{return _parameter7;}
        }
        public string Parameter8
        {
            set{ _parameter8=value;}
            get{return _parameter8;}
        }
        public string Parameter9
        {
            set{ _parameter9=value;}
            get{return _parameter9;}
        }
        public string Parameter10
        {
            set{ _parameter10=value;}
            get{return _parameter10;}
        }
        public string Parameter11
        {
            set{ _parameter11=value;}
            get{return _parameter11;}
        }
        public string Parameter12
        {
            set{ _parameter12=value;}
            get{return _parameter12;}
        }
        public string Parameter13
        {
            set{ _parameter13=value;}
            get{return _parameter13;}
        }
        public string Parameter14
        {
            set{ _parameter14=value;}
            get{return _parameter14;}
        }
        public string Parameter15
        {
            set{ _parameter15=value;}
            get{return _parameter15;}
        }
        #endregion Model

	}
}
