/*
 * Holds one record binding a material to a carrier for a task, as a serializable set of fields
 * behind plain get/set properties. It stores the material's ID, name, type, count, weight and
 * level, a batch number, two timestamps, a remark and ten reserved strings. A fresh instance has
 * TaskID null, every other string empty, every integer 0 and both dates at 1899-01-01. No property
 * validates, converts or stamps a value, so quantities and times are kept exactly as the caller
 * sets them.
 */
using System;
namespace PmsCoreDB.Model
{
	///  <summary>
    ///载具绑定物料信息
    ///  </summary>
    [Serializable()]
	public class PMS_mid_MaterialBinding
	{
		public PMS_mid_MaterialBinding()
		{}

        #region Model
        /// <summary>
        /// TaskID is the only string without an initializer, so it reads as null until assigned,
        /// while the other strings start as "".
        /// </summary>
        private string _taskid;
        /// <summary>
        /// CarrierID starts at 0, so a binding that was never given a carrier reads as 0.
        /// </summary>
        private int _carrierid=0;
        private string _materialid="";
        private string _materialname="";
        private int _materialtype=0;
        /// <summary>
        /// MaterialNumber, MaterialWeight and MaterialLevel are ints, so a fractional weight must
        /// be rounded or cut by the caller before it is stored.
        /// </summary>
        private int _materialnumber=0;
        private int _materialweight=0;
        private int _materiallevel=0;
        /// <summary>
        /// BatchNumber starts empty, so an unbatched material reads as "" rather than null.
        /// </summary>
        private string _batchnumber="";
        /// <summary>
        /// Both dates start at the 1899-01-01 placeholder; neither is set automatically when the
        /// record is created or changed.
        /// </summary>
        private DateTime _updatetime= Convert.ToDateTime("1899-01-01");
        private DateTime _createtime= Convert.ToDateTime("1899-01-01");
        private string _remark="";
        /// <summary>
        /// The ten reserved strings start empty and are stored and returned unchanged.
        /// </summary>
        private string _reserved1="";
        private string _reserved2="";
        private string _reserved3="";
        private string _reserved4="";
        private string _reserved5="";
        private string _reserved6="";
        private string _reserved7="";
        private string _reserved8="";
        private string _reserved9="";
        private string _reserved10="";
        public string TaskID
        {
            set{ _taskid=value;}
            get{return _taskid;}
        }
        public int CarrierID
        {
            set{ _carrierid=value;}
            get{return _carrierid;}
        }
        public string MaterialID
        {
            set{ _materialid=value;}
            get{return _materialid;}
        }
        public string MaterialName
        {
            set{ _materialname=value;}
            get{return _materialname;}
        }
        public int MaterialType
        {
            set{ _materialtype=value;}
            get{return _materialtype;}
        }
        public int MaterialNumber
        {
            set{ _materialnumber=value;}
            get{return _materialnumber;}
        }
        public int MaterialWeight
        {
            set{ _materialweight=value;}
            get{return _materialweight;}
        }
        public int MaterialLevel
        {
            set{ _materiallevel=value;}
            get{return _materiallevel;}
        }
        public string BatchNumber
        {
            set{ _batchnumber=value;}
            get{return _batchnumber;}
        }
        public DateTime UpDateTime
        {
            set{ _updatetime=value;}
            get{return _updatetime;}
        }
        public DateTime CreateTime
        {
            set{ _createtime=value;}
            get{return _createtime;}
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
        public string Reserved4
        {
            set{ _reserved4=value;}
            get{return _reserved4;}
        }
        public string Reserved5
        {
            set{ _reserved5=value;}
            get{return _reserved5;}
        }
        public string Reserved6
        {
            set{ _reserved6=value;}
            get{return _reserved6;}
        }
        public string Reserved7
        {
            set{ _reserved7=value;}
            get{return _reserved7;}
        }
        public string Reserved8
        {
            set{ _reserved8=value;}
            get{return _reserved8;}
        }
        public string Reserved9
        {
            set{ _reserved9=value;}
            get{return _reserved9;}
        }
        public string Reserved10
        {
            set{ _reserved10=value;}
            get{return _reserved10;}
        }
        #endregion Model

	}
}
