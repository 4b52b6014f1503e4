/*
 * Tests for the MixTraffic plug-in, which sits between a carrier group and an area lock server and
 * decides when carriers may enter a locked area. The constructor gives the plug-in a settings file
 * pointing at a loopback port picked once per test class, and then starts the lock server there.
 * Start loads a four-vertex line map, builds the carrier group, attaches the plug-in and sends the
 * carriers off. WaitFor and FirstInArea poll carrier positions until the expected grant shows.
 * Some tests replace the lock server with GrantAll, a listener that grants everything, to exercise
 * how replies are framed. Others check the socket client, the settings default, the log lock and
 * the SQL Server helper on their own.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using FleetServer;
using LockServer;
using MixTraffic;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Pms.Tests
{
    // MixTraffic joined as the fleet server joins it, with the lock server and fleet server stand-ins.
    // The plug-in asks the lock server every 3 s: each test takes about 7 s.
    public class MixTrafficTests : IDisposable
    {
        static readonly string Dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Plugins/MixTraffic/");
        /// <summary>
        /// Static, so every test in the class uses the same port, which is also the one written
        /// into the settings file.
        /// </summary>
        static readonly int Port = FreePort();
        readonly AreaLockServer _Server = new AreaLockServer();
        readonly MixTrafficPlugin _Plugin = new MixTrafficPlugin();
        CarrierGroup _Group;
        TcpListener _Fake;

        public MixTrafficTests()
        {
            Directory.CreateDirectory(Dir + "Config");
            File.WriteAllText(Dir + "Config/IPPortSetting.xml", "<SettingData><ServerIpAddress>127.0.0.1</ServerIpAddress><ServerPort>" + Port + "</ServerPort></SettingData>");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CommonCluster.sql"), Dir + "CommonCluster.sql", true);
            // Removing the map database means no clusters exist unless a test creates them, as the
            // cluster test does.
            File.Delete(Dir + "fleet_map.db");
            _Server.Start(Port);
        }

        public void Dispose()
        {
            // The plug-in is stopped first so that it no longer asks a server that is shutting
            // down.
            _Plugin.Dispose();
            _Group?.Stop();
            _Server.Stop();
            _Fake?.Stop();
        }

        static int FreePort()
        {
            // Binding to port 0 lets the system pick a free port. The listener is released right
            // away so that the caller can bind that port.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        // Line 1-2-3-4 (edges 1-3), the area is vertex 3; carrier 1 at 2 heads for 3, carrier 2 at 4 for target2: both reach the area at once.
        void Start(string area, int target2)
        {
            // Each line of the map text declares a vertex, an edge, the area at vertex 3, or a
            // carrier at its starting vertex.
            string map = Path.GetTempFileName();
            File.WriteAllText(map, "vertex 1 0 0\nvertex 2 1 0\nvertex 3 2 0\nvertex 4 3 0\nedge 1 1 2\nedge 2 2 3\nedge 3 3 4\n"
                + "area " + area + " 3\ncarrier 1 0 2\ncarrier 2 0 4\n");
            RouteGraph routes = RouteGraph.Load(map);
            File.Delete(map);
            _Group = new CarrierGroup(routes, 200);
            // Routes and Carriers are assigned before Initial, in the order the fleet server uses
            // according to the class comment.
            _Plugin.Routes = routes;
            _Plugin.Carriers = _Group;
            _Plugin.Initial();
            Move(1, 3);
            // A target of 0 leaves carrier 2 standing at vertex 4.
            if (target2 > 0) Move(2, target2);
        }

        void Move(int index, int vertex)
        {
            int failcode;
            Assert.True(_Group.MoveToVertex(index, vertex, out failcode));
        }

        Carrier Agv(int index)
        {
            return (Carrier)_Group.GetCarrier(index);
        }

        static void WaitFor(Func<bool> condition)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // Polls every 50 ms for up to 12 seconds; the final check after the loop asserts, so a
            // condition still false at the deadline fails the test.
            while (!condition() && watch.Elapsed.TotalSeconds < 12)
                Thread.Sleep(50);
            Assert.True(condition());
        }

        [Fact]
        public void AreaIsGrantedToOneCarrierAndTheOtherWaitsForTheRelease()
        {
            Start("1-1", 3);
            // Carrier indexes are 1 and 2, so 3 - first gives the other one: 3 - 1 = 2 and 3 - 2 =
            // 1.
            int first = FirstInArea(), second = 3 - first;
            Assert.Contains("1-1", Agv(first).GrantedAreas);
            // Waiting a second gives the second carrier time to advance, so the next check shows
            // it is really being held back.
            Thread.Sleep(1000);
            Assert.NotEqual(3, Agv(second).GraphVertex);
            // The holder leaves toward its own end of the line, which frees vertex 3: carrier 1
            // goes back to vertex 1, and carrier 2 to vertex 4.
            Move(first, first == 1 ? 1 : 4);
            WaitFor(() => Agv(second).GraphVertex == 3);
            Assert.Contains("1-1", Agv(second).GrantedAreas);
        }

        // both ask for the area at once: either may get it first
        int FirstInArea()
        {
            WaitFor(() => Agv(1).GraphVertex == 3 || Agv(2).GraphVertex == 3);
            // If both were somehow at vertex 3, carrier 1 is reported.
            return Agv(1).GraphVertex == 3 ? 1 : 2;
        }

        [Fact]
        public void LocksOfACarrierThatLeavesTheSystemAreForcedFree()
        {
            Start("1-1", 3);
            int first = FirstInArea();
            // Taking the holder out of the system must release its locks without it ever leaving
            // vertex 3.
            _Group.SetInSystem(first, false);
            WaitFor(() => Agv(3 - first).GraphVertex == 3);
        }

        [Fact]
        public void CarrierWorkingInAClusterLetsAnotherPassBy()
        {
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + Dir + "fleet_map.db"))
            {
                conn.Open();
                // The cluster row is added after the table script so that the plug-in finds
                // cluster 3-1 when it initializes.
                new SQLiteCommand(File.ReadAllText(Dir + "CommonCluster.sql")
                    + "INSERT INTO CommonCluster (ID, WorkVertices, Edges, HoldingDuration) VALUES ('3-1', '3', '2,3', 7);", conn).ExecuteNonQuery();
            }
            Start("3-1", 0);
            WaitFor(() => Agv(1).GraphVertex == 3);
            // Carrier 2 goes from vertex 4 to vertex 1 along edges 3 and 2, straight through the
            // vertex where carrier 1 is working.
            Move(2, 1);
            WaitFor(() => Agv(2).GraphVertex == 1);
            Assert.Equal(3, Agv(1).GraphVertex);
            Assert.Contains("3-1", Agv(1).GrantedAreas);
            // The passing carrier is granted the cluster's edges but not the cluster itself, which
            // stays with carrier 1.
            Assert.Equal(new[] { 2, 3 }, Agv(2).GrantedEdges);
            Assert.DoesNotContain("3-1", Agv(2).GrantedAreas);
        }

        // In place of the lock server: grants every request, each reply written by write.
        void GrantAll(Action<NetworkStream, byte[]> write)
        {
            // The real server must give up the port before the fake listener can take the same
            // one. ReuseAddress lets it bind again immediately.
            _Server.Stop();
            _Fake = new TcpListener(IPAddress.Loopback, Port);
            _Fake.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            _Fake.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        NetworkStream stream = _Fake.AcceptTcpClient().GetStream();
                        new Thread(() =>
                        {
                            try
                            {
                                List<byte> msg = new List<byte>();
                                // Requests end with a zero byte, and bytes are collected until it
                                // arrives. A read of -1 means the client closed the connection.
                                for (int b; (b = stream.ReadByte()) >= 0; )
                                {
                                    if (b != 0) { msg.Add((byte)b); continue; }
                                    string flag = (string)JObject.Parse(Encoding.UTF8.GetString(msg.ToArray()))["flag"];
                                    msg.Clear();
                                    // Each reply echoes the request's flag so that the client can
                                    // match it. The result and state of 1 stand for the grant this
                                    // helper gives.
                                    write(stream, Encoding.UTF8.GetBytes("{\"type\":1,\"flag\":\"" + flag + "\",\"param\":{\"result\":1,\"state\":1}}\0"));
                                }
                            }
                            catch (Exception) { }
                        }) { IsBackground = true }.Start();
                    }
                }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
        }

        [Fact]
        public void EmptyFrameBeforeAReplyDoesNotStopTheReceiving()
        {
            // The extra leading zero sends an empty frame ahead of each real reply.
            GrantAll((stream, reply) => stream.Write(new byte[] { 0 }.Concat(reply).ToArray(), 0, reply.Length + 1));
            Start("1-1", 0);
            WaitFor(() => Agv(1).GraphVertex == 3);
        }

        [Fact]
        public void ReplySplitOverTwoReceivesIsRead()
        {
            GrantAll((stream, reply) =>
            {
                // The reply is cut after 20 bytes with a 200 ms gap, so the client has to join two
                // receives into one message.
                stream.Write(reply, 0, 20);
                Thread.Sleep(200);
                stream.Write(reply, 20, reply.Length - 20);
            });
            Start("1-1", 0);
            WaitFor(() => Agv(1).GraphVertex == 3);
        }

        [Fact]
        public void SendWithNoServerReportsFailure()
        {
            // The port is free, so nothing is listening there and the send must return false.
            SocketClient client = new SocketClient("127.0.0.1", FreePort());
            client.Socket_create_connect();
            Assert.False(client.SendData(Encoding.UTF8.GetBytes("{}\0")));
        }

        [Fact]
        public void MissingSettingsFileGivesTheDefaultServer()
        {
            File.Delete(Dir + "Config/IPPortSetting.xml");
            // the setting is read once: read it first in a new domain
            AppDomain domain = AppDomain.CreateDomain("Settings", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                domain.DoCallBack(() => AppDomain.CurrentDomain.SetData("port", IPPortSetting.ServerPort));
                // The default is taken from a new SettingData, so the test follows whatever
                // default that class holds.
                Assert.Equal(new SettingData().ServerPort, domain.GetData("port"));
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        [Fact]
        public void LogFileThatCannotBeMadeLeavesTheLogFree()
        {
            Directory.CreateDirectory(Dir + "Log/Blocked.txt"); // a folder where the log file would go: making the file throws
            CLog.Instance.WriteLog("Blocked", "x");
            Thread other = new Thread(() => CLog.Instance.WriteLog("Other", "x"));
            other.Start();
            // The join succeeds only if the failed write did not leave the log's lock held.
            Assert.True(other.Join(5000));
        }

        // No SQL Server here: a listener that closes the connection stands for it; the SQL Server client must reach it.
        static void ReachesSqlServer(Action<DataHelper, int> initialize)
        {
            TcpListener server = new TcpListener(IPAddress.Loopback, 0);
            server.Start();
            Task<TcpClient> accepted = server.AcceptTcpClientAsync();
            // The accepted connection is closed at once, so the SQL client fails the handshake and
            // throws.
            accepted.ContinueWith(t => t.Result.Close());
            Assert.Throws<SqlException>(() => initialize(new DataHelper(), ((IPEndPoint)server.LocalEndpoint).Port));
            // A completed accept proves that the client connected to this port rather than failing
            // before it tried.
            Assert.True(accepted.IsCompleted);
            server.Stop();
        }

        [Fact]
        public void AddressAndPortInitializeGoesToThatServer()
        {
            ReachesSqlServer((helper, port) => helper.initialize("127.0.0.1", port));
        }

        [Fact]
        public void ServerAndCredentialsInitializeGoesToThatServer()
        {
            ReachesSqlServer((helper, port) => helper.initialize("127.0.0.1", port, "fleet_map", "agvuser", "pw"));
        }
    }
}
