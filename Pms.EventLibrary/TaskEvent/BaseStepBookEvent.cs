/*
 * Base class for step-book plugins tied to one Behavior code: the constructor registers four
 * virtual handlers under that code, so only step-book events raised for the same code reach the
 * subclass overrides.
 */
using Pms.EventLibrary.TaskEventArgs;



namespace Pms.EventLibrary.TaskEvent
{
    public class BaseStepBookEvent
    {
        protected BaseStepBookEvent(int Behavior)
        {
            // Each Register call picks its overload by delegate type, so each handler lands in its
            // own per-stage dictionary.
            CStepBookEventHandler.Instance.Register(Behavior, new StepBookCreateHandler(StepBookCreate));
            CStepBookEventHandler.Instance.Register(Behavior, new StepBookStartedHandler(StepBookStarted));
            CStepBookEventHandler.Instance.Register(Behavior, new StepBookExecutingHandler(StepBookExecuting));
            CStepBookEventHandler.Instance.Register(Behavior, new StepBookEndHandler(StepBookEnd));
        }

        protected virtual void StepBookCreate(object sender, P_StepBookCreateEventArgs e)
        {
        }

        protected virtual void StepBookStarted(object sender, P_StepBookExecuteEventArgs e)
        {
        }

        protected virtual void StepBookExecuting(object sender, P_StepBookExecuteEventArgs e)
        {
        }

        protected virtual void StepBookEnd(object sender, P_StepBookExecuteEventArgs e)
        {
        }
    }
}
