namespace PluginInterface
{
    /// <summary>
    /// Number is the key for GetStation. Vertex refers to a vertex and is looked up with GetVertex
    /// or ContainsVertex, not with the station methods.
    /// </summary>
    public interface IRouteStation
    {
        /// <summary>
        /// The physical index of station.
        /// </summary>
        int Number { get; }
        /// <summary>
        /// The logic vertex the station associates.
        /// </summary>
        int Vertex { get; }
        /// <summary>
        /// The type of the station. NONE = 0; LOAD = 1; UNLOAD = 2; ENERGY = 3; BACKUP = 4; EXPENSE = 5; HIDE = 6;
        /// </summary>
        int Type { get; }
    }
}
