/*
 * Links one station ID to three related slots, each pairing a station ID with a vertex number. The
 * class holds only get/set properties and is marked [Serializable].
 */
using System;
namespace PmsCoreDB.Model
{
	/// <summary>
	/// PMS_bas_StationIDRelated:实体类(属性说明自动提取数据库字段的描述信息)
	/// </summary>
	[Serializable]
	public class PMS_bas_StationIDRelated
	{
		public PMS_bas_StationIDRelated()
		{}
		#region Model
		private int _stationid;
		/// <summary>
		/// The three slots are separate fields, not a collection, so readers must check slots 1, 2
		/// and 3 one by one. A slot that was never set reads 0 for both its station and its vertex,
		/// and all strings start empty.
		/// </summary>
		private int _relatedstationid1 = 0;
		private int _relatedvertex1 = 0;
		private int _relatedstationid2 = 0;
		private int _relatedvertex2 = 0;
		private int _relatedstationid3 = 0;
		private int _relatedvertex3 = 0;
		private string _remark = "";
		private string _reserved1 = "";
		private string _reserved2 = "";
		private string _reserved3 = "";
		public int StationID
		{
			set{ _stationid=value;}
			get{return _stationid;}
		}
		public int RelatedStationID1
		{
			set{ _relatedstationid1=value;}
			get{return _relatedstationid1;}
		}
		public int RelatedVertex1
		{
			set{ _relatedvertex1=value;}
			get{return _relatedvertex1;}
		}
		public int RelatedStationID2
		{
			set{ _relatedstationid2=value;}
			get{return _relatedstationid2;}
		}
		public int RelatedVertex2
		{
			set{ _relatedvertex2=value;}
			get{return _relatedvertex2;}
		}
		public int RelatedStationID3
		{
			set{ _relatedstationid3=value;}
			get{return _relatedstationid3;}
		}
		public int RelatedVertex3
		{
			set{ _relatedvertex3=value;}
			get{return _relatedvertex3;}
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
