namespace PluginInterface
{
    /// <summary>
    /// The edge is directed, so travel from StopVertex back to StartVertex needs a different edge
    /// with its own Number and weights. Number is the key for IRouteGraph.GetEdge and ContainsEdge.
    /// Routing uses FixedWeight or UserWeight, chosen by the userWeight flag of GetRouteWeight.
    /// </summary>
    public interface IRouteEdge
    {
        /// <summary>
        /// The physical index of edge.
        /// </summary>
        int Number { get; }
        /// <summary>
        /// The calculated weight used for routing.
        /// </summary>
        double FixedWeight { get; }
        /// <summary>
        /// The user modified weight used for routing.
        /// </summary>
        double UserWeight { get; }
        /// <summary>
        /// The starting vertex index of a directed edge.
        /// </summary>
        int StartVertex { get; }
        /// <summary>
        /// The stop vertex index of a directed edge.
        /// </summary>
        int StopVertex { get; }
        /// <summary>
        /// The heading direction of starting vertex.
        /// </summary>
        double StartDirection { get; }
        /// <summary>
        /// The carrier attitude of starting vertex.
        /// </summary>
        double StartAttitude { get; }
        /// <summary>
        /// The heading direction of stop vertex.
        /// </summary>
        double StopDirection { get; }
        /// <summary>
        /// The carrier attitude of stop vertex.
        /// </summary>
        double StopAttitude { get; }
        /// <summary>
        /// The rotation angle to start rotating.
        /// </summary>
        double Rotation { get; }
        /// <summary>
        /// The edge real length.
        /// </summary>
        double Length { get; }
        /// <summary>
        /// The edge type. NONE = 0; LINE = 1; CURVE = 2;
        /// </summary>
        ushort Type { get; }
        /// <summary>
        /// The distance to stop vertex to start releasing edge.
        /// </summary>
        double ReleaseDistance { get; }
    }
}
