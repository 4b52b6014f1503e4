/*
 * Handles step books for CMD_CLOSED_INORIG_60041. At creation it looks up the warehouse station's
 * vertex in the map through a new CMapController. If found, the step book is set to that vertex
 * with StationID cleared. The started, executing and end hooks do nothing.
 */
using Pms.Common.SystemEnum;
using Pms.EventLibrary.TaskEvent;
using Pms.EventLibrary.TaskEventArgs;
using Pms.InternalInterface.Controllers;

namespace Pms.StandEvent.StepBookEvent
{
    /// <summary>
    /// Lgv取货进关60041行为
    /// </summary>
    public class Behavior_60041 : BaseStepBookEvent
    {
        public Behavior_60041() : base((int)ECommand.CMD_CLOSED_INORIG_60041)
        { }

        protected override void StepBookCreate(object sender, P_StepBookCreateEventArgs e)
        {
            int vertex=0;
            Pms.InternalInterface.Controllers.CMapController mp = new CMapController();
            // When the station has no vertex in the map, creation fails with TaskCreate106 and a
            // message naming the station id. For example, station 40 gives a message containing
            // 40.
            if (!mp.GetStationVertex(e.Warehouse.StationID, ref vertex))
            {
                e.errorcode=EErrorCode.TaskCreate106;
                e.strMsg = "地图中不存在，库位的活动站点【"+e.Warehouse.StationID.ToString()+"】！";
                e.IsSuccess = false;
                // Returning here skips the IsCreateNewStep assignment below, so that flag is set
                // only when a vertex was found.
                return;
            }
            else
            {
                e.StepBook.Vertex = vertex;
                e.StepBook.StationID = 0;
                e.IsSuccess = true;
            }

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
