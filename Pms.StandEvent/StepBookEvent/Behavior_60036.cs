/*
 * Handles step books for CMD_RELEASE_CARRIER_60036. StepBookCreate has an empty body. When the
 * step starts, the task's carrier is released through DownwardModule for the task's order, and the
 * result is written to the execute args. The executing and end hooks are empty.
 */
using Pms.Common.SystemEnum;
using Pms.Common.Utility;
using Pms.EventLibrary.TaskEvent;
using Pms.EventLibrary.TaskEventArgs;
using System.Threading.Tasks;

namespace Pms.StandEvent.StepBookEvent
{
    /// <summary>
    /// 释放小车指令60036行为
    /// </summary>
    public class Behavior_60036 : BaseStepBookEvent
    {
        public Behavior_60036() : base((int)ECommand.CMD_RELEASE_CARRIER_60036)
        { }

        protected override void StepBookCreate(object sender, P_StepBookCreateEventArgs e)
        {
           
        }
        protected override void StepBookStarted(object sender, P_StepBookExecuteEventArgs e)
        {
            #region 释放小车
            // The carrier number is cast to ushort and passed with the order id and the label
            // "Task". A true result stores the command code in ErrorCode, sets an explanatory
            // message and marks success. A false result only clears IsSuccessed.
            if (ProjectManagingSystem.DownwardModule.Instance.ReleaseCarrier((ushort)e.TaskBook.Carrier, e.TaskBook.OrderID,"Task") == true)
            {
                e.ErrorCode = (int)ECommand.CMD_RELEASE_CARRIER_60036;
                e.ErrorMsg = "调用60036行为，设置任务异常，并释放小车。";
                e.IsSuccessed = true;
            }
            else
            {
                e.IsSuccessed = false;
            }
            #endregion
        }

        protected override void StepBookExecuting(object sender, P_StepBookExecuteEventArgs e)
        {
        }

        protected override void StepBookEnd(object sender, P_StepBookExecuteEventArgs e)
        {
        }
    }
}
