// Stand-in for the external TCP area-lock server that MixTraffic's SocketClient talks to (JSON messages, each ended by 0x00).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LockServer
{
    /// <summary>
    /// 区域锁服务：一个区域同一时间只给一台AGV；工作锁占用的货架区域可再借给一台AGV绕行
    /// </summary>
    public class AreaLockServer
    {
        private TcpListener _Listener;
        private readonly List<TcpClient> _Clients = new List<TcpClient>();
        private readonly Dictionary<string, string> _Holders = new Dictionary<string, string>();
        private readonly HashSet<string> _WorkAreas = new HashSet<string>();
        private readonly Dictionary<string, string> _Borrowers = new Dictionary<string, string>();

        public void Start(int port)
        {
            _Listener = new TcpListener(IPAddress.Loopback, port);
            _Listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            _Listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            _Listener.Stop();
            lock (_Clients)
            {
                foreach (TcpClient client in _Clients)
                    client.Close();
            }
        }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    TcpClient client = _Listener.AcceptTcpClient();
                    lock (_Clients) _Clients.Add(client);
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (Exception) { }
        }

        private void Serve(TcpClient client)
        {
            try
            {
                NetworkStream stream = client.GetStream();
                BufferedStream reader = new BufferedStream(stream);
                List<byte> msg = new List<byte>();
                int b;
                while ((b = reader.ReadByte()) >= 0)
                {
                    if (b != 0)
                    {
                        msg.Add((byte)b);
                        continue;
                    }
                    byte[] reply = Encoding.UTF8.GetBytes(Handle(JObject.Parse(Encoding.UTF8.GetString(msg.ToArray()))) + "\0");
                    msg.Clear();
                    stream.Write(reply, 0, reply.Length);
                }
            }
            catch (Exception) { }
        }

        // inf: 2100 区域通行 2102 货架区域通行 2103 工作锁 2104 借道 2101/2105 释放 2110 强制释放
        private string Handle(JObject request)
        {
            string inf = (string)request["inf"];
            JObject param = (JObject)request["param"];
            string agv = (string)(param["equipmentUid"] ?? param["agvId"]);
            string area = (string)(param["sectionUid"] ?? param["areaId"]);
            int state = 1;
            lock (_Holders)
            {
                string holder, borrower;
                _Holders.TryGetValue(area, out holder);
                _Borrowers.TryGetValue(area, out borrower);
                if (inf == "2100" || inf == "2102" || inf == "2103")
                {
                    if (holder == null || holder == agv)
                    {
                        _Holders[area] = agv;
                        if (inf == "2103") _WorkAreas.Add(area); else _WorkAreas.Remove(area);
                    }
                    else
                        state = _WorkAreas.Contains(area) ? 3 : 6; // 3=其他AGV作业中 6=继续申请
                }
                else if (inf == "2104")
                {
                    if (holder == null || holder == agv || !_WorkAreas.Contains(area))
                        state = 6;
                    else if (borrower != null && borrower != agv)
                        state = 4; // 已被其他AGV借道
                    else
                        _Borrowers[area] = agv;
                }
                else
                {
                    if (holder == agv)
                    {
                        _Holders.Remove(area);
                        _WorkAreas.Remove(area);
                    }
                    if (borrower == agv)
                        _Borrowers.Remove(area);
                }
            }
            Console.WriteLine("{0} agv:{1} area:{2} -> state {3}", inf, agv, area, state);
            JObject reply = new JObject
            {
                ["type"] = 1,
                ["src"] = "lock-server",
                ["flag"] = request["flag"],
                ["inf"] = inf,
                ["param"] = new JObject { ["result"] = 1, ["state"] = state, ["msg"] = state == 1 ? "ok" : "wait" }
            };
            return reply.ToString(Formatting.None);
        }
    }
}
