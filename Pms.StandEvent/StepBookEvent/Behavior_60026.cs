/*
 * Handles step books for CMD_LM_Position_60026. StepBookCreate asks CSyetemVariables for the first
 * mid vertex of the warehouse's station. On success, the step book is pointed at that vertex
 * instead of a station. The started, executing and end hooks are empty.
 */
using Pms.Common.SystemEnum;
using Pms.Common.Utility;
using Pms.EventLibrary.TaskEvent;
using Pms.EventLibrary.TaskEventArgs;

namespace Pms.StandEvent.StepBookEvent
{
    /// <summary>
    /// 给LM定位指令60026设置点位
    /// </summary>
    public class Behavior_60026 : BaseStepBookEvent
    {
        public Behavior_60026() : base((int)ECommand.CMD_LM_Position_60026)
        { }

        protected override void StepBookCreate(object sender, P_StepBookCreateEventArgs e)
        {
            int vertex = 0;
            vertex = CSyetemVariables.GetMidVertex1(e.Warehouse.StationID);
            // A result of 0 means no vertex 1 is configured, which gives TaskCreate104. For
            // example, a lookup returning 305 sets StepBook.Vertex to 305 and StationID to 0.
            if (vertex == 0)
            {
                e.errorcode = EErrorCode.TaskCreate104;
                e.strMsg = "活动站点【" + e.Warehouse.StationID.ToString() + "】关联导航点1 配置有误！";
                e.IsSuccess = false;
            }
            else
            {
                e.StepBook.Vertex = vertex;
                e.StepBook.StationID = 0;
                e.IsSuccess = true;
            }
            // This is set after both branches, so this handler always requests a new step.
            e.IsCreateNewStep = true;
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
