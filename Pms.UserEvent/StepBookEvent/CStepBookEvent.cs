/*
 * Empty step book holder; CUserEventHost.Initial creates it and then discards it.
 */
namespace Pms.UserEvent.StepBookEvent
{
    /// <summary>
    /// 步骤簿事件类
    /// </summary>
    public class CStepBookEvent
    {
        #region Constructors (1) 

        public CStepBookEvent()
        {
        }

        #endregion Constructors 
    }
}
