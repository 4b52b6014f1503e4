/*
 * Holds one warehouse row: its ID, name, status text, type, station, region position, material,
 * rack, product region and update time. It is a plain [Serializable] property bag with no logic.
 */
using System;
namespace PmsCoreDB.Model
{
	/// <summary>
	/// PMS_bas_Warehouse:实体类(属性说明自动提取数据库字段的描述信息)
	/// </summary>
	[Serializable]
	public class PMS_bas_Warehouse
	{
		public PMS_bas_Warehouse()
		{}
		#region Model
		/// <summary>
		/// WareHouseID is the only field without an initializer, so it is null until set. All other
		/// strings start empty, except the status.
		/// </summary>
		private string _warehouseid;
		private string _warehousename = "";
		/// <summary>
		/// The status starts as the text UnKnown rather than empty, so a new object can be told
		/// apart from one whose status was deliberately cleared.
		/// </summary>
		private string _warehousestatus = "UnKnown";
		private string _warehousetype = "";
		private int _stationid = 0;
		private string _regionid = "";
		private int _regionseq = 0;
		private string _materialid = "";
		private string _rackid = "";
        private string _productregion = "";
		/// <summary>
		/// Convert.ToDateTime parses the literal each time an instance is created, so UpdateTime
		/// holds this fixed early date until a real time is assigned.
		/// </summary>
		private DateTime _updatetime = Convert.ToDateTime("1899-01-01");
		public string WareHouseID
		{
			set{ _warehouseid=value;}
			get{return _warehouseid;}
		}
		public string WareHouseName
		{
			set{ _warehousename=value;}
			get{return _warehousename;}
		}
		public string WareHouseStatus
		{
			set{ _warehousestatus=value;}
			get{return _warehousestatus;}
		}
		public string WareHouseType
		{
			set{ _warehousetype=value;}
			get{return _warehousetype;}
		}
		public int StationID
		{
			set{ _stationid=value;}
			get{return _stationid;}
		}
		public string RegionID
		{
			set{ _regionid=value;}
			get{return _regionid;}
		}
		public int RegionSeq
		{
			set{ _regionseq=value;}
			get{return _regionseq;}
		}
		public string MaterialID
		{
			set{ _materialid=value;}
			get{return _materialid;}
		}
		public string RackID
		{
			set{ _rackid=value;}
			get{return _rackid;}
		}
		public string ProductRegion
		{
			set{ _productregion=value;}
			get{return _productregion;}
		}
		public DateTime UpdateTime
		{
			set{ _updatetime=value;}
			get{return _updatetime;}
		}
		#endregion Model

	}
}
