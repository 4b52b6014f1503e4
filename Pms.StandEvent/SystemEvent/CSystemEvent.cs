/*
 * Subscribes to CSystemEventHandler.Instance.SystemStarted on construction. The handler checks the
 * start flag but does nothing in either case.
 */
using Pms.EventLibrary.SystemEvent;

namespace Pms.StandEvent.SystemEvent
{
   public class  CSystemEvent
    {
        public CSystemEvent()
        {
            CSystemEventHandler.Instance.SystemStarted += Instance_SystemStarted;
        }

        private void Instance_SystemStarted(object sender,bool StartSuccess)
        {
            if (StartSuccess)
            {

            }
        }
    }
}
