/*
 * Wraps a PMS_bas_BookTemplate and exposes its behavior, template ID, step ID, default and special
 * next steps and remark as read-only properties. Each getter reads the wrapped object's member
 * when it is called, so the wrapper keeps no values of its own.
 */
using PmsCoreDB.Model;

namespace Pms.EventLibrary.Models
{
    public class P_BookTemplate
    {
        /// <summary>
        /// Assigned once by the constructor; every property reads through it and none writes to it.
        /// </summary>
        PMS_bas_BookTemplate BaseBookTemplate;
        public int Behavior
        {
            get { return BaseBookTemplate.Behavior; }
        }
        public string TemplateID
        {
            get { return BaseBookTemplate.TemplateID; }
        }
        public int StepID
        {
            get { return BaseBookTemplate.StepID; }
        }
        public int NextDefaultStep
        {
            get { return BaseBookTemplate.NextDefaultStep; }
        }
        public int NextSpecialStep
        {
            get { return BaseBookTemplate.NextSpecialStep; }
        }
        public string Remark
        {
            get { return BaseBookTemplate.Remark; }
        }

        public P_BookTemplate(PMS_bas_BookTemplate sBookTemplate)
        {
            BaseBookTemplate = sBookTemplate;
        }
    }
}
