/*
 * Implements the host interfaces and wires up the user event classes. Initial runs an empty user
 * config step, then creates one order, task book, step book and system event object, in that
 * order. Each object is kept only in a local variable, so its effect must come from its
 * constructor; CSystemEvent, for example, subscribes to system start and close there.
 */
using Pms.EventLibrary;
using Pms.InternalInterface;
using Pms.UserEvent.TaskBookEvent;
using Pms.UserEvent.OrderEvent;
using Pms.UserEvent.SystemEvent;
using Pms.UserEvent.StepBookEvent;


namespace Pms.UserEvent
{
    public class CUserEventHost : IPmsEvent, IPmsInternalInterface
    {
        public CUserEventHost()
        {

        }

        /// <summary>
        /// Must run before the system raises its start event, or the CSystemEvent built here never
        /// sees it.
        /// </summary>
        public void Initial()
        {
            InitUserConfig();
            InitOrderEvent();
            InitTaskBookEvent();
            InitStepBookEvent();
            InitSystemEvent();
        }

        public void Dispose()
        {
        }

        private void InitUserConfig()
        {
        }

        private void InitSystemEvent()
        {
            CSystemEvent SystemEvent = new CSystemEvent();
        }

        private void InitStepBookEvent()
        {
            CStepBookEvent StepBookEvent = new CStepBookEvent();
        }

        private void InitTaskBookEvent()
        {
            CTaskBookEvent TaskBookEvent = new CTaskBookEvent();

        }

        private void InitOrderEvent()
        {
            COrderEvent OrderEvent = new COrderEvent();
        }

    }
}
