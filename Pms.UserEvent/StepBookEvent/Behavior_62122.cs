/*
 * Step book handler that passes 62122 to the BaseStepBookEvent constructor. Only its start hook
 * acts: it sets error code 901, an error message and IsErrorReleaseAgv on the event args.
 */
using Pms.EventLibrary.TaskEvent;
using Pms.EventLibrary.TaskEventArgs;

namespace Pms.UserEvent.StepBookEvent
{
   public class Behavior_62122:BaseStepBookEvent
   {

       public Behavior_62122()
           : base(62122)
       {
       }

       protected override void StepBookCreate(object sender,
           P_StepBookCreateEventArgs e)
       {
       }

       protected override void StepBookStarted(object sender,
                                              P_StepBookExecuteEventArgs e)
       {
           // No condition is checked, so these values are written on every start of this step
           // book.
           e.ErrorCode = 901;
           e.ErrorMsg = "原因";
           e.IsErrorReleaseAgv = true;
       }

       protected override void StepBookExecuting(object sender,
                                             P_StepBookExecuteEventArgs e)
       {
       }

       protected override void StepBookEnd(object sender,
                                           P_StepBookExecuteEventArgs e)
       {
       }

   }
}
