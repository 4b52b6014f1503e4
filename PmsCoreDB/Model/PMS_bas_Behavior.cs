/*
 * Holds one behavior row as plain get/set properties with no logic. It is marked [Serializable] so
 * the runtime can serialize its fields.
 */
using System;
namespace PmsCoreDB.Model
{
	/// <summary>
	/// PMS_bas_Behavior:实体类(属性说明自动提取数据库字段的描述信息)
	/// </summary>
	[Serializable]
	public class PMS_bas_Behavior
	{
		public PMS_bas_Behavior()
		{}
		#region Model
		/// <summary>
		/// Behavior has no initializer and stays 0 until set. Every string starts empty rather than
		/// null, and Standard starts true.
		/// </summary>
		private int _behavior;
        private string _value = "";
		private int _type = 0;
		private bool _standard = true;
        private string _displaymessage = "";
        private string _remark = "";
		private string _reserved1 = "";
		private string _reserved2 = "";
		private string _reserved3 = "";
		public int Behavior
		{
			set{ _behavior=value;}
			get{return _behavior;}
		}
		public string Value
		{
			set{ _value=value;}
			get{return _value;}
		}
		public int Type
		{
			set{ _type=value;}
			get{return _type;}
		}
		public bool Standard
		{
			set{ _standard=value;}
			get{return _standard;}
		}
		public string DisplayMessage
		{
			set{ _displaymessage=value;}
			get{return _displaymessage;}
		}
		/// <summary>
		/// Unlike Remark in the other models, this property is lowercase, so any lookup by property
		/// name needs this exact casing.
		/// </summary>
		public string remark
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
