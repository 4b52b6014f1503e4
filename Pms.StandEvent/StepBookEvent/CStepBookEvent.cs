/*
 * Constructing this class creates one instance of each of the nine step-book behaviors. Each
 * behavior's constructor passes its command code to BaseStepBookEvent.
 */
using Pms.EventLibrary.TaskEvent;
using Pms.EventLibrary.TaskEventArgs;

namespace Pms.StandEvent.StepBookEvent
{
    public class CStepBookEvent
    {
        public CStepBookEvent()
        {
            this.Register();
        }
        private void Register()
        {
            // These instances exist only as locals in Register, and nothing in this class keeps a
            // reference to them after it returns.
            Behavior_60020 behavior_60020 = new Behavior_60020();
            Behavior_60021 behavior_60021 = new Behavior_60021();
            Behavior_60022 behavior_60022 = new Behavior_60022();
            Behavior_60026 behavior_60026 = new Behavior_60026();
            Behavior_60027 behavior_60027 = new Behavior_60027();
            Behavior_60028 behavior_60028 = new Behavior_60028();
            Behavior_60029 behavior_60029 = new Behavior_60029();
            Behavior_60036 behavior_60036 = new Behavior_60036();
            Behavior_60041 behavior_60041 = new Behavior_60041();
        }
    }
}
