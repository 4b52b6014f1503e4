// Stand-in for the AGV fleet server's route graph (the server commands real machines and is not rebuilt): read from Map.txt.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PluginInterface;

namespace FleetServer
{
    public class RouteVertex : IRouteVertex
    {
        public int Number { get; set; }
        public double X { get; set; }
        public double Y { get; set; }
        public double FixedWeight { get { throw new NotSupportedException(); } }
        public double UserWeight { get { throw new NotSupportedException(); } }
        public double Direction { get { throw new NotSupportedException(); } }
    }

    public class RouteEdge : IRouteEdge
    {
        public int Number { get; set; }
        public int StartVertex { get; set; }
        public int StopVertex { get; set; }
        public double FixedWeight { get { throw new NotSupportedException(); } }
        public double UserWeight { get { throw new NotSupportedException(); } }
        public double StartDirection { get { throw new NotSupportedException(); } }
        public double StartAttitude { get { throw new NotSupportedException(); } }
        public double StopDirection { get { throw new NotSupportedException(); } }
        public double StopAttitude { get { throw new NotSupportedException(); } }
        public double Rotation { get { throw new NotSupportedException(); } }
        public double Length { get { throw new NotSupportedException(); } }
        public ushort Type { get { throw new NotSupportedException(); } }
        public double ReleaseDistance { get { throw new NotSupportedException(); } }
    }

    public class RouteStation : IRouteStation
    {
        public int Number { get; set; }
        public int Vertex { get; set; }
        public int Type { get; set; }
    }

    public class RouteGraph : IRouteGraph
    {
        public Dictionary<int, RouteVertex> VertexDic = new Dictionary<int, RouteVertex>();
        public Dictionary<int, RouteEdge> EdgeDic = new Dictionary<int, RouteEdge>();
        public Dictionary<int, RouteStation> StationDic = new Dictionary<int, RouteStation>();
        /// <summary>
        /// 区域号 -> 区域内的点
        /// </summary>
        public Dictionary<string, List<int>> Areas = new Dictionary<string, List<int>>();
        /// <summary>
        /// 模拟小车: index, type, vertex
        /// </summary>
        public List<int[]> CarrierList = new List<int[]>();

        public static RouteGraph Load(string path)
        {
            RouteGraph graph = new RouteGraph();
            foreach (string line in File.ReadAllLines(path))
            {
                string[] s = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (s.Length == 0 || s[0].StartsWith("#"))
                {
                    continue;
                }
                switch (s[0])
                {
                    case "vertex":
                        graph.VertexDic[int.Parse(s[1])] = new RouteVertex { Number = int.Parse(s[1]), X = double.Parse(s[2]), Y = double.Parse(s[3]) };
                        break;
                    case "edge":
                        graph.EdgeDic[int.Parse(s[1])] = new RouteEdge { Number = int.Parse(s[1]), StartVertex = int.Parse(s[2]), StopVertex = int.Parse(s[3]) };
                        break;
                    case "station":
                        graph.StationDic[int.Parse(s[1])] = new RouteStation { Number = int.Parse(s[1]), Vertex = int.Parse(s[2]), Type = int.Parse(s[3]) };
                        break;
                    case "area":
                        graph.Areas[s[1]] = s[2].Split(',').Select(int.Parse).ToList();
                        break;
                    case "carrier":
                        graph.CarrierList.Add(new[] { int.Parse(s[1]), int.Parse(s[2]), int.Parse(s[3]) });
                        break;
                }
            }
            return graph;
        }

        /// <summary>
        /// 最短路径(按边数), 返回经过的点(不含起点), 不可达返回null
        /// </summary>
        public List<int> FindPath(int start, int stop)
        {
            Dictionary<int, int> prev = new Dictionary<int, int> { { start, start } };
            Queue<int> queue = new Queue<int>();
            queue.Enqueue(start);
            while (queue.Count > 0 && !prev.ContainsKey(stop))
            {
                int v = queue.Dequeue();
                foreach (RouteEdge edge in EdgeDic.Values)
                {
                    int next = edge.StartVertex == v ? edge.StopVertex : (edge.StopVertex == v ? edge.StartVertex : 0);
                    if (next != 0 && !prev.ContainsKey(next))
                    {
                        prev[next] = v;
                        queue.Enqueue(next);
                    }
                }
            }
            if (!prev.ContainsKey(stop))
            {
                return null;
            }
            List<int> path = new List<int>();
            for (int v = stop; v != start; v = prev[v])
            {
                path.Insert(0, v);
            }
            return path;
        }

        public int GetEdgeNumber(int v1, int v2)
        {
            RouteEdge edge = EdgeDic.Values.FirstOrDefault(e => (e.StartVertex == v1 && e.StopVertex == v2) || (e.StartVertex == v2 && e.StopVertex == v1));
            return edge == null ? 0 : edge.Number;
        }

        public int VertexCount { get { return VertexDic.Count; } }
        public int EdgeCount { get { return EdgeDic.Count; } }
        public int StationCount { get { return StationDic.Count; } }
        public IEnumerable<IRouteVertex> Vertexes { get { return VertexDic.Values; } }
        public IEnumerable<IRouteEdge> Edges { get { return EdgeDic.Values; } }
        public IEnumerable<IRouteStation> Stations { get { return StationDic.Values; } }

        public bool ContainsVertex(int index)
        {
            return VertexDic.ContainsKey(index);
        }

        public IRouteVertex GetVertex(int index)
        {
            RouteVertex vertex;
            return VertexDic.TryGetValue(index, out vertex) ? vertex : null;
        }

        public bool ContainsEdge(int index)
        {
            return EdgeDic.ContainsKey(index);
        }

        public IRouteEdge GetEdge(int index)
        {
            RouteEdge edge;
            return EdgeDic.TryGetValue(index, out edge) ? edge : null;
        }

        public bool ContainsStation(int index)
        {
            return StationDic.ContainsKey(index);
        }

        public IRouteStation GetStation(int index)
        {
            RouteStation station;
            return StationDic.TryGetValue(index, out station) ? station : null;
        }

        public bool GetRouteWeight(int start, double dir, int stop, int type, bool userWeight, out double weight, out int failcode) { throw new NotSupportedException(); }
        public bool SetVertexWeight(int index, double weight, out int failcode) { throw new NotSupportedException(); }
        public bool SetEdgeWeight(int index, double weight, out int failcode) { throw new NotSupportedException(); }
        public bool ResetVertexWeight(int index, out int failcode) { throw new NotSupportedException(); }
        public bool ResetEdgeWeight(int index, out int failcode) { throw new NotSupportedException(); }
    }
}
