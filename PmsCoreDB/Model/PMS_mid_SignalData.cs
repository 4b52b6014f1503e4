/*
 * Holds the control signals for one task as nine numbered slots, each an integer state paired with
 * the time of that state, plus a creation time, a remark and three reserved strings. All fields
 * sit behind plain get/set properties on a serializable class, with no checks or side effects. A
 * fresh instance has TaskID null, every signal state 0 and every time at 1899-01-01. A state and
 * its time are paired only by their shared number, so a caller that changes a state must set the
 * matching time as well.
 */
using System;
namespace PmsCoreDB.Model
{
	///  <summary>
    ///任务控制信号
    ///  </summary>
    [Serializable()]
	public class PMS_mid_SignalData
	{
		public PMS_mid_SignalData()
		{}

        #region Model
        /// <summary>
        /// TaskID has no initializer and reads as null until set; the other strings start as "".
        /// </summary>
        private string _taskid;
        /// <summary>
        /// Each state starts at 0 with its time at the 1899-01-01 placeholder; for example, setting
        /// SignalState3 to 1 leaves SignalTime3 at 1899-01-01 until it is assigned.
        /// </summary>
        private int _signalstate1=0;
        private DateTime _signaltime1= Convert.ToDateTime("1899-01-01");
        private int _signalstate2=0;
        private DateTime _signaltime2= Convert.ToDateTime("1899-01-01");
        private int _signalstate3=0;
        private DateTime _signaltime3= Convert.ToDateTime("1899-01-01");
        private int _signalstate4=0;
        private DateTime _signaltime4= Convert.ToDateTime("1899-01-01");
        private int _signalstate5=0;
        private DateTime _signaltime5= Convert.ToDateTime("1899-01-01");
        private int _signalstate6=0;
        private DateTime _signaltime6= Convert.ToDateTime("1899-01-01");
        private int _signalstate7=0;
        private DateTime _signaltime7= Convert.ToDateTime("1899-01-01");
        private int _signalstate8=0;
        private DateTime _signaltime8= Convert.ToDateTime("1899-01-01");
        private int _signalstate9=0;
        private DateTime _signaltime9= Convert.ToDateTime("1899-01-01");
        /// <summary>
        /// CreateTime also starts at the placeholder date and is not stamped when the object is
        /// constructed.
        /// </summary>
        private DateTime _createtime= Convert.ToDateTime("1899-01-01");
        private string _remark="";
        /// <summary>
        /// The reserved strings start empty and are stored and returned unchanged.
        /// </summary>
        private string _reserved1="";
        private string _reserved2="";
        private string _reserved3="";
        public string TaskID
        {
            set{ _taskid=value;}
            get{return _taskid;}
        }
        /// <summary>
        /// The nine slots are separate properties rather than an array, so code that scans all
        /// signals has to name each slot from 1 to 9.
        /// </summary>
        public int SignalState1
        {
            set{ _signalstate1=value;}
            get{return _signalstate1;}
        }
        public DateTime SignalTime1
        {
            set{ _signaltime1=value;}
            get{return _signaltime1;}
        }
        public int SignalState2
        {
            set{ _signalstate2=value;}
            get{return _signalstate2;}
        }
        public DateTime SignalTime2
        {
            set{ _signaltime2=value;}
            get{return _signaltime2;}
        }
        public int SignalState3
        {
            set{ _signalstate3=value;}
            get{return _signalstate3;}
        }
        public DateTime SignalTime3
        {
            set{ _signaltime3=value;}
            get{return _signaltime3;}
        }
        public int SignalState4
        {
            set{ _signalstate4=value;}
            get{return _signalstate4;}
        }
        public DateTime SignalTime4
        {
            set{ _signaltime4=value;}
            get{return _signaltime4;}
        }
        public int SignalState5
        {
            set{ _signalstate5=value;}
            get{return _signalstate5;}
        }
        public DateTime SignalTime5
        {
            set{ _signaltime5=value;}
            get{return _signaltime5;}
        }
        public int SignalState6
        {
            set{ _signalstate6=value;}
            get{return _signalstate6;}
        }
        public DateTime SignalTime6
        {
            set{ _signaltime6=value;}
            get{return _signaltime6;}
        }
        public int SignalState7
        {
            set{ _signalstate7=value;}
            get{return _signalstate7;}
        }
        public DateTime SignalTime7
        {
            set{ _signaltime7=value;}
            get{return _signaltime7;}
        }
        public int SignalState8
        {
            set{ _signalstate8=value;}
            get{return _signalstate8;}
        }
        public DateTime SignalTime8
        {
            set{ _signaltime8=value;}
            get{return _signaltime8;}
        }
        public int SignalState9
        {
            set{ _signalstate9=value;}
            get{return _signalstate9;}
        }
        public DateTime SignalTime9
        {
            set{ _signaltime9=value;}
            get{return _signaltime9;}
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
        #endregion Model

	}
}
