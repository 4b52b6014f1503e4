/*
 * Handles step books for CMD_LM_Position_60022. At creation it resolves the warehouse station's
 * third configured mid station and stores it in MidStation, with success or a TaskCreate104 error.
 * The started, executing and end hooks have empty bodies.
 */
using Pms.Common.SystemEnum;
using Pms.Common.Utility;
using Pms.EventLibrary.TaskEvent;
using Pms.EventLibrary.TaskEventArgs;

namespace Pms.StandEvent.StepBookEvent
{
    /// <summary>
    /// 给LM定位指令60022设置点位
    /// </summary>
    public class Behavior_60022 : BaseStepBookEvent
    {
        public Behavior_60022() : base((int)ECommand.CMD_LM_Position_60022)
        { }

        protected override void StepBookCreate(object sender, P_StepBookCreateEventArgs e)
        {
            e.MidStation = CSyetemVariables.GetMidStation3(e.Warehouse.StationID);
            // A result of 0 is the only failure case checked here. Any nonzero value, for example
            // 7, is accepted as the mid station.
            if (e.MidStation == 0)
            {
                e.errorcode = EErrorCode.TaskCreate104;
                e.strMsg = "活动站点【" + e.Warehouse.StationID.ToString() + "】关联活动站点3 配置有误！";
                e.IsSuccess = false;
            }
            else
                e.IsSuccess = true;
            // This is set on both branches, so this behavior never requests a new step.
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
