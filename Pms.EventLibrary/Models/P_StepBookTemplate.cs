/*
 * Wraps a PMS_bas_StepBookTemplate as read-only properties that read the wrapped template on each
 * call; it carries AgvBehavior in addition to the fields P_BookTemplate exposes.
 */
using PmsCoreDB.Model;

namespace Pms.EventLibrary.Models
{
    public class P_StepBookTemplate
    {
        /// <summary>
        /// Assigned only in the constructor; no property writes to it.
        /// </summary>
        PMS_bas_StepBookTemplate BaseStepBookTemplate;
        public int Behavior
        {
            get { return BaseStepBookTemplate.Behavior; }
        }
        public int AgvBehavior
        {
            get { return BaseStepBookTemplate.AgvBehavior; }
        }
        public string TemplateID
        {
            get { return BaseStepBookTemplate.TemplateID; }
        }
        public int StepID
        {
            get { return BaseStepBookTemplate.StepID; }
        }
        /// <summary>
        /// NextDefaultStep and NextSpecialStep are both passed through; nothing here picks between
        /// them.
        /// </summary>
        public int NextDefaultStep
        {
            get { return BaseStepBookTemplate.NextDefaultStep; }
        }
        public int NextSpecialStep
        {
            get { return BaseStepBookTemplate.NextSpecialStep; }
        }
        public string Remark
        {
            get { return BaseStepBookTemplate.Remark; }
        }

        public P_StepBookTemplate(PMS_bas_StepBookTemplate sStepBookTemplate)
        {
            BaseStepBookTemplate = sStepBookTemplate;
        }
    }
}
