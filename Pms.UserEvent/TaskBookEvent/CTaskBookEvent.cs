/*
 * Empty task book holder that CUserEventHost.Initial creates and then discards.
 */
namespace Pms.UserEvent.TaskBookEvent
{
    /// <summary>
    /// 作业簿事件类
    /// </summary>
    public class CTaskBookEvent
    {
        #region Constructors (1) 

        public CTaskBookEvent()
        {
        }

        #endregion Constructors 
    }
}
