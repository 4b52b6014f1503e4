namespace PluginInterface
{
    /// <summary>
    /// SetVertexWeight changes only UserWeight. ResetVertexWeight copies FixedWeight back into it,
    /// after which both weights give the same route weight.
    /// </summary>
    public interface IRouteVertex
    {
        /// <summary>
        /// The physical index of vertex.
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
        /// The logic X coordinate position of vertex.
        /// </summary>
        double X { get; }
        /// <summary>
        /// The logic Y coordinate position of vertex.
        /// </summary>
        double Y { get; }
        /// <summary>
        /// The standard carrier attitude at the vertex.
        /// </summary>
        double Direction { get; }
    }
}
