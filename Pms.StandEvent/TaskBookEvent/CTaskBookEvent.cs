/*
 * The constructor has an empty body, so creating this class does nothing.
 */
using Pms.EventLibrary.TaskEvent;
using Pms.EventLibrary.TaskEventArgs;

namespace Pms.StandEvent.TaskBookEvent
{
    public class CTaskBookEvent 
    {
        public CTaskBookEvent()
        {


        }
    }
}
