/*
 * Gives a read-only view over a live ICarrier. Each property forwards to the underlying carrier on
 * every read, so two reads can differ as the carrier changes. The constructor is internal, so
 * outside code gets instances only from this assembly, for example from CCarrierController.
 */
using PluginInterface;

namespace Pms.InternalInterface.Models
{
    /// <summary>
    /// 运载工具（AGV）实时信息
    /// </summary>
    public class CCarrier
    {
        private ICarrier BaseCarrier;

        public int Index { get { return BaseCarrier.Index; } }
        public int BatteryLevel { get { return BaseCarrier.BatteryLevel; } }
        public int GraphVertex { get { return BaseCarrier.GraphVertex; } }
        public int GraphEdge { get { return BaseCarrier.GraphEdge; } }
        public double GraphOffset { get { return BaseCarrier.GraphOffset; } }
        public double MovementX { get { return BaseCarrier.MovementX; } }
        public double MovementY { get { return BaseCarrier.MovementY; } }
        public bool Online { get { return BaseCarrier.Online; } }
        public bool InSystem { get { return BaseCarrier.InSystem; } }
        public bool TrafficBlocked { get { return BaseCarrier.TrafficBlocked; } }
        public int SystemOrderState { get { return BaseCarrier.SystemOrderState; } }

        internal CCarrier(ICarrier sCarrier)
        {
            BaseCarrier = sCarrier;
        }
    }
}
