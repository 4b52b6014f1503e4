/*
 * Handles step books for CMD_FLOW_60021 the same way as the 60020 behavior, except that the lookup
 * uses the second configured mid station. StepBookCreate writes the result and the success flags
 * into the create args. The other three hooks do nothing.
 */
using Pms.Common.SystemEnum;
using Pms.Common.Utility;
using Pms.EventLibrary.TaskEvent;
using Pms.EventLibrary.TaskEventArgs;

namespace Pms.StandEvent.StepBookEvent
{
    /// <summary>
    /// Lgv流动Cmd:60021行为
    /// </summary>
    public class Behavior_60021 : BaseStepBookEvent
    {
        public Behavior_60021() : base((int)ECommand.CMD_FLOW_60021)
        { }


        protected override void StepBookCreate(object sender, P_StepBookCreateEventArgs e)
        {
            e.MidStation = CSyetemVariables.GetMidStation2(e.Warehouse.StationID);
            // A result of 0 means mid station 2 is not set for this station, which is reported as
            // TaskCreate104.
            if (e.MidStation == 0)
            {
                e.errorcode = EErrorCode.TaskCreate104;
                e.strMsg = "活动站点【" + e.Warehouse.StationID.ToString() + "】关联活动站点2 配置有误！";
                e.IsSuccess = false;
            }
            else
                e.IsSuccess = true;
            // This is false on both the success and the failure path, so no new step is requested
            // for this command.
            e.IsCreateNewStep = false;
        }
        protected override void StepBookStarted(object sender, P_StepBookExecuteEventArgs e)
        {
        }

        protected override void StepBookExecuting(object sender, P_StepBookExecuteEventArgs e)
        {
        }

        protected override void StepBookEnd(object sender, P_StepBookExecuteEventArgs e)
        {
        }
    }
}
