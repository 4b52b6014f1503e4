/*
 * Starts the PMS plug-in once on a fresh database file and checks what that start produced.
 * PmsStart seeds the database, writes the Web API and sleep config files, clears singleton state
 * left by other tests, gives the plug-in a route graph and carrier group, and calls Initial. xUnit
 * shares that one instance with every class in the "PmsStart" collection. At the end it reaches
 * the worker threads and Web API host by reflection through the CSystemEvent handler and stops
 * them. StartTests checks the tables, variables, port, threads and a full order run after start,
 * and that disposing the plug-in raises SystemClosed once.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Xml.Serialization;
using FleetServer;
using Maticsoft.DBUtility;
using Pms.BussinessLibrary;
using Pms.Common.Share;
using Pms.Common.SystemConfig;
using Pms.Common.Utility;
using Pms.EventLibrary.SystemEvent;
using Pms.InternalInterface.Controllers;
using Pms.InternalInterface.Enums;
using PmsCoreDB;
using PmsCoreDB.DBCheck;
using ProjectManagingSystem;
using Xunit;

namespace Pms.Tests
{
    // The PMS started once as the fleet server starts it (stand-ins in, Initial()), on a database holding the order-test seed.
    // StartTests and UiTests share it; at the end its worker threads are stopped so that later tests own the engine again.
    public class PmsStart : IDisposable
    {
        public readonly CAgvsInterface Plugin = new CAgvsInterface();
        public readonly CarrierGroup Group;
        public readonly ushort Port;
        /// <summary>
        /// A new Guid in the file name gives each fixture its own database, so no earlier run's
        /// rows are reused.
        /// </summary>
        public readonly string Db = "Data Source=" + Path.Combine(Path.GetTempPath(), "pms_start_" + Guid.NewGuid().ToString("N") + ".db");
        public bool Started;

        public PmsStart()
        {
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            // The connection string is static, so from here on every DbHelperSQL and DBHost call
            // in the process uses this file; each test class sets it again in its constructor.
            DbHelperSQL.connectionString = Db;
            Assert.True(PmsDB.Exist());   // a first start made the tables; then the seed of the README went in
            DbHelperSQL.ExecuteSql(File.ReadAllText(Path.Combine(bin, "OrderTestSeed.sql")));
            // Relates station 1 to station 2; UiTests relies on this row when it reads
            // StationIDRelatedDic[1].
            DbHelperSQL.ExecuteSql("insert into PMS_bas_StationIDRelated(StationID,RelatedStationID1,RelatedVertex1) values(1,2,2)");
            // Binding to port 0 lets the OS pick a free port; the listener is stopped at once so
            // the Web API can bind the same port.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            Port = (ushort)((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            Directory.CreateDirectory(Path.Combine(bin, "PMS", "Config"));
            // Written before Initial so that start reads this port;
            // InitialStartsThePmsOnTheDatabase compares CConfigManager's port with it.
            using (var w = new StreamWriter(Path.Combine(bin, "PMS", "Config", "WebApiConfig.xml")))
            {
                new XmlSerializer(typeof(CWebApiConfig)).Serialize(w, new CWebApiConfig { WebApiPort = Port });
            }
            // a sleep time (no new orders taken) of one hour that doesn't hold now nor midnight
            TimeSpan now = DateTime.Now.TimeOfDay, sleep = now.Hours < 12 ? now.Add(TimeSpan.FromHours(1)) : now.Subtract(TimeSpan.FromHours(2));
            // Worked example: at 09:30 the sleep runs 10:30–11:30; at 15:00 it runs 13:00–14:00;
            // at 23:50 it runs 21:50–22:50. None of these windows holds the current time or
            // crosses midnight, so new orders are still taken.
            using (var w = new StreamWriter(Path.Combine(bin, "PMS", "Config", "SleepConfig.xml")))
            {
                new XmlSerializer(typeof(CSleepConfig)).Serialize(w, new CSleepConfig { IsStart = true, startTime = sleep.ToString(@"hh\:mm"), endTime = sleep.Add(TimeSpan.FromHours(1)).ToString(@"hh\:mm") });
            }
            // state other tests left in the singletons
            CSyetemVariables.TaskBookTemplateDic.Clear();
            CSyetemVariables.StepBookTemplateDic.Clear();
            CTaskManagement.Instance.m_TaskBookCDic.Clear();
            CTaskCarrierManager.Instance.m_TaskCarrier.Clear();
            CGlobalData.g_NeedCancelOrder.Clear();
            CGlobalData.m_NeedAppendCarrier.Clear();
            // Subscribed before Initial so the result of start is caught; Started is what the
            // first test asserts.
            CSystemEventHandler.Instance.SystemStarted += (s, ok) => Started = ok;
            // The same graph goes to the carrier group and to the plug-in, so both work on one
            // map.
            RouteGraph routes = RouteGraph.Load(Path.Combine(bin, "Map.txt"));
            Group = new CarrierGroup(routes, 50);
            Plugin.Routes = routes;
            Plugin.Carriers = Group;
            Plugin.Auxiliaries = new AuxiliaryObject();
            // Runs last, once the database, config files, cleared singletons and SystemStarted
            // handler are all in place.
            Plugin.Initial();
        }

        // Pms.SystemEvent's CSystemEvent, as SystemStarting's handler
        public object SystemEvent
        {
            get
            {
                // Reads the private SystemStarting delegate and takes its last subscriber of type
                // CSystemEvent, so if several were added the newest wins; Last throws if there is
                // none.
                var d = (Delegate)typeof(CSystemEventHandler).GetField("SystemStarting", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(CSystemEventHandler.Instance);
                return d.GetInvocationList().Select(x => x.Target).Last(t => t.GetType().FullName == "Pms.SystemEvent.SystemEvent.CSystemEvent");
            }
        }

        public Thread[] Workers
        {
            // Every non-null Thread field of the CSystemEvent handler; the start test expects
            // five, all alive.
            get { return SystemEvent.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance).Where(f => f.FieldType == typeof(Thread)).Select(f => (Thread)f.GetValue(SystemEvent)).Where(t => t != null).ToArray(); }
        }

        /// <summary>
        /// Polls until() every 50 ms until it returns true or ms (default 30 s) has passed, then
        /// returns false. DoEvents pumps the Windows Forms message queue on each round, so timers
        /// and open forms on the test thread keep running while it waits.
        /// </summary>
        public static bool Wait(Func<bool> until, int ms = 30000)
        {
            for (DateTime end = DateTime.Now.AddMilliseconds(ms); DateTime.Now < end; Thread.Sleep(50))
            {
                System.Windows.Forms.Application.DoEvents();
                if (until()) return true;
            }
            return false;
        }

        public void Dispose()
        {
            // Stops the worker threads, then closes the Web API server found in the private
            // _ServiceHost field, then stops the carrier group.
            foreach (Thread t in Workers) t.Abort();
            var host = (Pms.WebApiHost.ServiceHost)SystemEvent.GetType().GetField("_ServiceHost", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(SystemEvent);
            host.server.CloseAsync().Wait();
            Group.Stop();
        }
    }

    /// <summary>
    /// xUnit creates one PmsStart for all classes marked with this collection, runs those classes
    /// one after another, and disposes it after the last.
    /// </summary>
    [CollectionDefinition("PmsStart")]
    public class PmsStartCollection : ICollectionFixture<PmsStart> { }

    [Collection("PmsStart")]
    public class StartTests
    {
        readonly PmsStart _Pms;

        public StartTests(PmsStart pms)
        {
            _Pms = pms;
            DbHelperSQL.connectionString = pms.Db;
        }

        [Fact]
        public void InitialStartsThePmsOnTheDatabase()
        {
            Assert.True(_Pms.Started);
            foreach (string name in new[] { "Pms.UserEvent", "Pms.StandEvent", "Pms.SystemEvent" })
            {
                Assert.Contains(AppDomain.CurrentDomain.GetAssemblies(), a => a.GetName().Name == name);
            }
            // SystemStarting: the tables no schema file holds, the system variables, the Web API port from the config, the worker threads
            foreach (string t in new[] { "PMS_mid_MaterialBinding", "PMS_mid_SignalData", "PMS_mid_MidOrderData", "PMS_his_HistoryMidOrderData" })
            {
                Assert.True(DbHelperSQL.TabExists(t), t);
            }
            Assert.Equal(8, CSyetemVariables.TaskBookTemplateDic.Count);
            Assert.Equal(_Pms.Port, CConfigManager.Instance.WebApiConfig.WebApiPort);
            using (var http = new HttpClient())
            {
                // Any reply containing resCode shows the Web API is listening on the configured
                // port.
                Assert.Contains("resCode", http.GetStringAsync("http://127.0.0.1:" + _Pms.Port + "/api/Agv/GetCurrentOrder").Result);
            }
            Assert.Equal(5, _Pms.Workers.Length);
            Assert.All(_Pms.Workers, t => Assert.True(t.IsAlive));
            string msg;
            EFailCode code;
            // Order S1 over two positions with template BOOK2_R; the message is the assertion text
            // if it is refused.
            Assert.True(new COrderDataController().OrderAdd("S1", new[] { "A1", "D1" }, 2, "BOOK2_R", out msg, out code), msg);
            Assert.True(PmsStart.Wait(() => DBHost.Instance.HistoryOrderData.GetModel("S1") != null));
            Assert.Equal(7, DBHost.Instance.HistoryOrderData.GetModel("S1").OrderState);   // Finished
            // Rows for carriers 1 and 2 show the carrier information has been written.
            Assert.True(PmsStart.Wait(() => DBHost.Instance.CarriersInfo.Exists(1) && DBHost.Instance.CarriersInfo.Exists(2)));
            // the VLock row is kept fresh: a second PMS on this database would now be refused (PmsEventHost reads it so)
            var vlock = DBHost.Instance.DBVersion.GetModel("VLock");
            // ProVer holds a timestamp; it must lie within 5 s of the database clock.
            Assert.True((DBHost.Instance.GetDBTime() - DateTime.Parse(vlock.ProVer)).TotalSeconds <= 5);
        }

        [Fact]
        public void DisposeRaisesSystemClosed()
        {
            int closed = 0;
            SystemClosedHandler h = s => closed++;
            CSystemEventHandler.Instance.SystemClosed += h;
            // The handler is removed right after, so only this one call counts and exactly one
            // raise is expected.
            _Pms.Plugin.Dispose();
            CSystemEventHandler.Instance.SystemClosed -= h;
            Assert.Equal(1, closed);
        }
    }
}
