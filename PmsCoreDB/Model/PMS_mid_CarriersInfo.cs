/*
 * Holds the latest known state of one carrier as a serializable set of fields behind plain get/set
 * properties: status, type, battery level, online and in-system flags, position, graph vertex,
 * order state and traffic blocking. A fresh instance has every integer at 0, every flag false,
 * OrderID empty, the three movement values at 0M and UpDateTime at 1899-01-01. No property stamps
 * UpDateTime or links one field to another, so callers must set the update time themselves
 * whenever they change the other values.
 */
using System;
namespace PmsCoreDB.Model
{
	///  <summary>
    ///载具当前信息
    ///  </summary>
    [Serializable()]
	public class PMS_mid_CarriersInfo
	{
		public PMS_mid_CarriersInfo()
		{}

        #region Model
        /// <summary>
        /// CarrierIndex has no initializer but, as an int, still starts at 0, the same value as
        /// every other integer field here.
        /// </summary>
        private int _carrierindex;
        private int _status=0;
        /// <summary>
        /// OrderID starts as an empty string, so a carrier with no order reads as "" rather than
        /// null.
        /// </summary>
        private string _OrderID="";
        private int _type=0;
        private bool _insystem=false;
        private int _warningbit=0;
        private int _batterylevel=0;
        /// <summary>
        /// Online and InSystem are separate flags, both false at first; setting one does not change
        /// the other.
        /// </summary>
        private bool _online=false;
        private int _movementstate=0;
        /// <summary>
        /// The X, Y and attitude values are decimals starting at 0M and keep exactly the values a
        /// caller assigns, with no rounding here.
        /// </summary>
        private decimal _movementx=0M;
        private decimal _movementy=0M;
        private decimal _movementattitude=0M;
        private int _graphvertex=0;
        private int _systemorderstate=0;
        private int _systemordersource=0;
        private int _systemorderfault=0;
        /// <summary>
        /// TrafficBlocked and TrafficBlockingType are independent; clearing the flag leaves the
        /// last blocking type in place.
        /// </summary>
        private bool _trafficblocked=false;
        private int _trafficblockingtype=0;
        /// <summary>
        /// UpDateTime starts at the 1899-01-01 placeholder until a caller records a real update
        /// time.
        /// </summary>
        private DateTime _updatetime=Convert.ToDateTime("1899-01-01");
        public int CarrierIndex
        {
            set{ _carrierindex=value;}
            get{return _carrierindex;}
        }
        public int Status
        {
            set{ _status=value;}
            get{return _status;}
        }
        public string OrderID
        {
            set{ _OrderID=value;}
            get{return _OrderID;}
        }
        public int Type
        {
            set{ _type=value;}
            get{return _type;}
        }
        public bool InSystem
        {
            set{ _insystem=value;}
            get{return _insystem;}
        }
        public int WarningBit
        {
            set{ _warningbit=value;}
            get{return _warningbit;}
        }
        public int BatteryLevel
        {
            set{ _batterylevel=value;}
            get{return _batterylevel;}
        }
        public bool Online
        {
            set{ _online=value;}
            get{return _online;}
        }
        public int MovementState
        {
            set{ _movementstate=value;}
            get{return _movementstate;}
        }
        public decimal MovementX
        {
            set{ _movementx=value;}
            get{return _movementx;}
        }
        public decimal MovementY
        {
            set{ _movementy=value;}
            get{return _movementy;}
        }
        public decimal MovementAttitude
        {
            set{ _movementattitude=value;}
            get{return _movementattitude;}
        }
        public int GraphVertex
        {
            set{ _graphvertex=value;}
            get{return _graphvertex;}
        }
        public int SystemOrderState
        {
            set{ _systemorderstate=value;}
            get{return _systemorderstate;}
        }
        public int SystemOrderSource
        {
            set{ _systemordersource=value;}
            get{return _systemordersource;}
        }
        public int SystemOrderFault
        {
            set{ _systemorderfault=value;}
            get{return _systemorderfault;}
        }
        public bool TrafficBlocked
        {
            set{ _trafficblocked=value;}
            get{return _trafficblocked;}
        }
        public int TrafficBlockingType
        {
            set{ _trafficblockingtype=value;}
            get{return _trafficblockingtype;}
        }
        public DateTime UpDateTime
        {
            set{ _updatetime=value;}
            get{return _updatetime;}
        }
        #endregion Model

	}
}
