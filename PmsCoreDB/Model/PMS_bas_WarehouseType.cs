/*
 * Maps a warehouse type name to a step-book template ID and a book-template behavior code, plus a
 * remark and reserved text. It holds only get/set properties.
 */
using System;
namespace PmsCoreDB.Model
{
	/// <summary>
	/// PMS_bas_WarehouseType:实体类(属性说明自动提取数据库字段的描述信息)
	/// </summary>
	[Serializable]
	public class PMS_bas_WarehouseType
	{
		public PMS_bas_WarehouseType()
		{}
		#region Model
		/// <summary>
		/// WarehouseType has no initializer and is null until set. The template ID and the strings
		/// start empty, and the behavior code starts at 0.
		/// </summary>
		private string _warehousetype;
		private string _stepbooktemplateid = "";
		private int _booktemplatebehavior = 0;
		private string _remark = "";
		private string _reserved1 = "";
		private string _reserved2 = "";
		private string _reserved3 = "";
		public string WarehouseType
		{
			set{ _warehousetype=value;}
			get{return _warehousetype;}
		}
		public string StepBookTemplateID
		{
			set{ _stepbooktemplateid=value;}
			get{return _stepbooktemplateid;}
		}
		public int BookTemplateBehavior
		{
			set{ _booktemplatebehavior=value;}
			get{return _booktemplatebehavior;}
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
