using System.Collections.Generic;

namespace PluginInterface
{
    /// <summary>
    /// Every lookup and weight setter takes a physical index, the Number of the item, not a
    /// position in Vertexes, Edges or Stations. This interface does not fix what GetVertex, GetEdge
    /// or GetStation return for an unknown index, so check with the matching Contains method first.
    /// Setting a user weight only affects GetRouteWeight calls made with userWeight true. For
    /// example, an edge with FixedWeight 10 set to 50 counts as 50 only when userWeight is true.
    /// After ResetEdgeWeight it counts as 10 either way. The weight out value is meaningful only
    /// after a true return.
    /// </summary>
    public interface IRouteGraph
    {
        /// <summary>
        /// Get the count of vertices in the graph.
        /// </summary>
        int VertexCount { get; }
        /// <summary>
        /// Get the count of edges in the graph.
        /// </summary>
        int EdgeCount { get; }
        /// <summary>
        /// Get the count of stations in the graph.
        /// </summary>
        int StationCount { get; }
        /// <summary>
        /// Get all vertices.
        /// </summary>
        IEnumerable<IRouteVertex> Vertexes { get; }
        /// <summary>
        /// Get all edges.
        /// </summary>
        IEnumerable<IRouteEdge> Edges { get; }
        /// <summary>
        /// Get all stations.
        /// </summary>
        IEnumerable<IRouteStation> Stations { get; }

        /// <summary>
        /// Check whether a vertex is in the graph by physical index.
        /// </summary>
        /// <param name="index">vertex's physical index.</param>
        bool ContainsVertex(int index);
        /// <summary>
        /// Get a vertex from the graph by physical index.
        /// </summary>
        /// <param name="index">vertex's physical index.</param>
        IRouteVertex GetVertex(int index);
        /// <summary>
        /// Check whether an edge is in the graph by physical index.
        /// </summary>
        /// <param name="index">edge's physical index.</param>
        bool ContainsEdge(int index);
        /// <summary>
        /// Get an edge from the graph by physical index.
        /// </summary>
        /// <param name="index">edge's physical index.</param>
        IRouteEdge GetEdge(int index);
        /// <summary>
        /// Check whether a station is in the graph by physical index.
        /// </summary>
        /// <param name="index">station's physical index.</param>
        bool ContainsStation(int index);
        /// <summary>
        /// Get a station from the graph by physical index.
        /// </summary>
        /// <param name="index">station's physical index.</param>
        IRouteStation GetStation(int index);
        /// <summary>
        /// Get the weight of the shortest path from start to stop.
        /// </summary>
        /// <param name="start">The start point of path.</param>
        /// <param name="dir">The direction degree from start to stop.</param>
        /// <param name="type">The type of the shortest path.</param>
        /// <param name="userWeight">True to calculate the weight with user weight, false to use fixed weight.</param>
        /// <param name="weight">The weight of the shortest path.</param>
        bool GetRouteWeight(int start, double dir, int stop, int type, bool userWeight, out double weight, out int failcode);
        /// <summary>
        /// Modify the user weight of a vertex.
        /// </summary>
        /// <param name="index">vertex's physical index.</param>
        bool SetVertexWeight(int index, double weight, out int failcode);
        /// <summary>
        /// Modify the user weight of a edge.
        /// </summary>
        /// <param name="index">edge's physical index.</param>
        bool SetEdgeWeight(int index, double weight, out int failcode);
        /// <summary>
        /// Reset the user weight of a vertex to the same as fixed weight.
        /// </summary>
        /// <param name="index">vertex's physical index.</param>
        bool ResetVertexWeight(int index, out int failcode);
        /// <summary>
        /// Reset the user weight of a edge to the same as fixed weight.
        /// </summary>
        /// <param name="index">edge's physical index.</param>
        bool ResetEdgeWeight(int index, out int failcode);
    }
}
