/*
 * Base class for task-book plugins bound to one Behavior code: the constructor registers five
 * virtual handlers under that code, and overrides receive only the task-book events raised for
 * that code.
 */
using Pms.EventLibrary.TaskEventArgs;


namespace Pms.EventLibrary.TaskEvent
{
    public class BaseTaskBookEvent
    {
        protected BaseTaskBookEvent(int Behavior)
        {
            // The registry overload is chosen by delegate type. Because the delegates bind virtual
            // methods, the subclass overrides are what run. Every new instance adds another set of
            // registrations.
            CTaskBookEventHandler.Instance.Register(Behavior, new TaskBookCreateHandler(TaskBookCreate));
            CTaskBookEventHandler.Instance.Register(Behavior, new TaskBookStartedHandler(TaskBookStarted));
            CTaskBookEventHandler.Instance.Register(Behavior, new TaskBookExecutingHandler(TaskBookExecuting));
            CTaskBookEventHandler.Instance.Register(Behavior, new TaskBookFinishedHandler(TaskBookFinished));
            CTaskBookEventHandler.Instance.Register(Behavior, new TaskBookChangedHandler(TaskBookChanged));
        }

        protected virtual void TaskBookCreate(object sender, P_TaskBookCreateEventArgs e)
        {
        }

        protected virtual void TaskBookStarted(object sender, P_TaskBookExecuteEventArgs e)
        {
        }

        protected virtual void TaskBookExecuting(object sender, P_TaskBookExecuteEventArgs e)
        {
        }

        protected virtual void TaskBookFinished(object sender, P_TaskBookExecuteEventArgs e)
        {
        }

        protected virtual void TaskBookChanged(object sender, P_TaskBookExecuteEventArgs e)
        {
        }
    }
}
