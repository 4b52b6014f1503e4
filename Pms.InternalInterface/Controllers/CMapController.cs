/*
 * Looks up a route station and returns its vertex through a ref parameter. Vertex is left
 * unchanged, with false returned, when GetStation gives null or something other than an
 * IRouteStation.
 */
using PluginInterface;
using ProjectManagingSystem;

namespace Pms.InternalInterface.Controllers
{
    /// <summary>
    /// 地图控制
    /// </summary>
    public sealed class CMapController
    {
        /// <summary>
        /// 取站点对应的顶点
        /// </summary>
        public bool GetStationVertex(int Station, ref int Vertex)
        {
            if (CAgvsInterface.Instance.Routes.GetStation(Station) is IRouteStation sStation)
            {
                Vertex = sStation.Vertex;
                return true;
            }
            return false;
        }
    }
}
