/*
 * One step of a step-book template, with a step number, a behavior code, an AGV behavior code and
 * two next-step numbers. ToString prints all of these in one line.
 */
using System;
namespace PmsCoreDB.Model
{
	/// <summary>
	/// PMS_bas_StepBookTemplate:实体类(属性说明自动提取数据库字段的描述信息)
	/// </summary>
	[Serializable]
	public class PMS_bas_StepBookTemplate
	{
		public PMS_bas_StepBookTemplate()
		{}
		#region Model
		private string _templateid;
		/// <summary>
		/// Unlike PMS_bas_BookTemplate, StepID and Behavior start at an explicit 0. Only TemplateID
		/// stays null until set.
		/// </summary>
		private int _stepid = 0;
		private int _behavior = 0;
		private int _agvbehavior = 0;
		private int _nextdefaultstep = 0;
		private int _nextspecialstep = 0;
		private string _remark = "";
		public string TemplateID
		{
			set{ _templateid=value;}
			get{return _templateid;}
		}
		public int StepID
		{
			set{ _stepid=value;}
			get{return _stepid;}
		}
		public int Behavior
		{
			set{ _behavior=value;}
			get{return _behavior;}
		}
		public int AgvBehavior
		{
			set{ _agvbehavior=value;}
			get{return _agvbehavior;}
		}
		public int NextDefaultStep
		{
			set{ _nextdefaultstep=value;}
			get{return _nextdefaultstep;}
		}
		public int NextSpecialStep
		{
			set{ _nextspecialstep=value;}
			get{return _nextspecialstep;}
		}
		public string Remark
		{
			set{ _remark=value;}
			get{return _remark;}
		}
		#endregion Model
        /// <summary>
        /// The format is (StepID:Behavior-AgvBehavior,NextDefaultStep-NextSpecialStep,Remark). For
        /// example, step 2, behavior 5, AGV 1, default 3, special 0 and remark x give
        /// (2:5-1,3-0,x).
        /// </summary>
        public override string ToString()
        {
            return String.Format("({0}:{1}-{2},{3}-{4},{5})", this.StepID, this.Behavior, this.AgvBehavior, this.NextDefaultStep, this.NextSpecialStep, this.Remark);
        }

    }
}
