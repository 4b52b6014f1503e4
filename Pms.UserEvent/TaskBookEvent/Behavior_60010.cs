/*
 * Task book handler that passes 60010 to the BaseTaskBookEvent constructor and overrides its
 * create, start, executing, finished and changed hooks. Every hook is empty, so the event args
 * pass through unchanged.
 */
using Pms.EventLibrary.TaskEvent;
using Pms.EventLibrary.TaskEventArgs;

namespace Pms.UserEvent.TaskBookEvent
{
    public class Behavior_60010 : BaseTaskBookEvent
    {
        public Behavior_60010()
            : base(60010)
        {
        }

        /// <summary>
        /// Create receives P_TaskBookCreateEventArgs; the other four hooks receive
        /// P_TaskBookExecuteEventArgs.
        /// </summary>
        protected override void TaskBookCreate(object sender,
          P_TaskBookCreateEventArgs e)
        {
        }

        protected override void TaskBookStarted(object sender,
            P_TaskBookExecuteEventArgs e)
        {
        }

        protected override void TaskBookExecuting(object sender,
            P_TaskBookExecuteEventArgs e)
        {
        }

        protected override void TaskBookFinished(object sender,
            P_TaskBookExecuteEventArgs e)
        {
        }

        protected override void TaskBookChanged(object sender,
            P_TaskBookExecuteEventArgs e)
        {
        }
    }
}
