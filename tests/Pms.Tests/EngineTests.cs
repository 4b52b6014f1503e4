/*
 * Tests the order engine end to end against a new database file for each test instance, seeded
 * with book templates, warehouse types and warehouses. Each test adds order rows and then calls
 * Run, which drives the order, task-book, step-book and task-management loops in that order until
 * a condition holds. The checks then read the live tables, the history tables and the simulated
 * carriers. The engine's singletons, static caches and global queues outlive a test instance, so
 * the constructor must point the connection string at the new file and clear them before any loop
 * runs. The `CAgvsInterface` singleton is likewise re-pointed at fresh routes and carriers by
 * NewFleet.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using FleetServer;
using Maticsoft.DBUtility;
using Pms.BussinessLibrary;
using Pms.BussinessLibrary.DataAnalyze;
using Pms.BussinessLibrary.TaskFactory;
using Pms.Common;
using Pms.Common.Share;
using Pms.Common.SystemConfig;
using Pms.Common.SystemEnum;
using Pms.Common.Tools;
using Pms.Common.Utility;
using Pms.EventLibrary.TaskEvent;
using Pms.EventLibrary.TaskEventArgs;
using PmsCoreDB;
using PmsCoreDB.DBCheck;
using PmsCoreDB.Model;
using ProjectManagingSystem;
using Xunit;

namespace Pms.Tests
{
    // Pms.BussinessLibrary engine: orders -> task books -> step books -> simulated carriers -> history, driven by the loops Pms.SystemEvent's threads run.
    public class EngineTests : IDisposable
    {
        // book behaviour 1 = drop (AGV unload + release), 2 = pick (AGV load), 3 = drop + release-or-append,
        // 4 = via the mid station/vertex of station 6 (Pms.StandEvent behaviours 60020, 60026), then release by 60036; one warehouse type per behaviour;
        // 5 and 6 (step behaviour 60099): a plant event that throws while the task book or the step book is made
        const string Seed =
            "insert into PMS_bas_BookTemplate(TemplateID,StepID,Behavior,NextSpecialStep,NextDefaultStep) values('ONE',1,1,0,0),('TWO',1,2,0,2),('TWO',2,1,0,0),('APP',1,3,0,0),('MID',1,4,0,0),('BADT',1,5,0,0),('BADS',1,6,0,0);" +
            "insert into PMS_bas_WarehouseType(WarehouseType,StepBookTemplateID,BookTemplateBehavior) values('TD','S_DROP',1),('TP','S_PICK',2),('TA','S_APP',3),('TM','S_MID',4),('TD','S_BAD',6);" +
            "insert into PMS_bas_StepBookTemplate(TemplateID,StepID,Behavior,AgvBehavior,NextDefaultStep,NextSpecialStep) values" +
            "('S_DROP',1,0,2,2,0),('S_DROP',2,{0},0,0,0),('S_PICK',1,0,1,0,0),('S_APP',1,0,2,2,0),('S_APP',2,{1},0,0,0)," +
            "('S_MID',1,60020,0,2,0),('S_MID',2,0,1,3,0),('S_MID',3,60026,0,4,0),('S_MID',4,0,2,5,0),('S_MID',5,60036,0,0,0),('S_BAD',1,60099,0,0,0);" +
            "insert into PMS_bas_StationIDRelated(StationID,RelatedStationID1,RelatedVertex1) values(6,5,8);" +
            "insert into PMS_bas_Warehouse(WareHouseID,WareHouseType,StationID) values('W1','TP',1),('W2','TD',3),('W4','TA',4),('W3','TM',6)";

        // Pms.StandEvent's behaviours, registered once as PmsEventHost registers them (IPmsEvent.Initial)
        static readonly bool StandEvents = Register();
        /// <summary>
        /// Runs once, from the initializer of StandEvents. Tests that depend on these handlers read
        /// StandEvents first, so registration has happened before they add orders.
        /// </summary>
        static bool Register()
        {
            new Pms.StandEvent.CStandEventHost().Initial();
            // Template BADT uses book behaviour 5, so building order X1's task book reaches this
            // throwing handler.
            CTaskBookEventHandler.Instance.Register(5, (TaskBookCreateHandler)((s, e) => { throw new InvalidOperationException("task book"); }));
            // Step behaviour 60099 is step 1 of S_BAD, which warehouse type TD uses for book
            // behaviour 6. Template BADS has behaviour 6 with W2 (type TD), so building X2's step
            // book throws here.
            CStepBookEventHandler.Instance.Register(60099, (StepBookCreateHandler)((s, e) => { throw new InvalidOperationException("step book"); }));
            return true;
        }

        /// <summary>
        /// NewFleet replaces this group, and Dispose stops it. It is not readonly because the
        /// restart test swaps it in mid-test.
        /// </summary>
        CarrierGroup _Group;
        /// <summary>
        /// Each test instance gets its own factory objects, and Run calls them. The engine's shared
        /// state lives in the singletons cleared in the constructor, not in these objects.
        /// </summary>
        readonly IOrderFactory _OrderFactory = new COrderFactory();
        readonly CTaskBookFactory _TaskBookFactory = new CTaskBookFactory();
        readonly CStepBookFactory _StepBookFactory = new CStepBookFactory();

        public EngineTests()
        {
            // A new GUID in the file name ("N" format gives 32 hex digits, no hyphens) keeps rows
            // from leaking between tests. This must be set before anything below touches the
            // database.
            DbHelperSQL.connectionString = "Data Source=" + Path.Combine(Path.GetTempPath(), "pms_engine_" + Guid.NewGuid().ToString("N") + ".db");
            // The test stops here if PmsDB does not report the tables as present in the new file;
            // the seed inserts below need them.
            Assert.True(PmsDB.Exist());
            // Placeholder {0} becomes step 2 of S_DROP and {1} becomes step 2 of S_APP. Splitting
            // on ';' yields five insert statements, and the last one has no trailing semicolon, so
            // no empty statement is run.
            foreach (string sql in string.Format(Seed, (int)EBusinessType.RELASE, (int)EBusinessType.RELASE_CHECKNEXT).Split(';'))
            {
                DbHelperSQL.ExecuteSql(sql);
            }
            // These static dictionaries would otherwise still hold the previous test's templates.
            // Only the side effect of the constructor call below is used; the new instance is
            // discarded.
            CSyetemVariables.TaskBookTemplateDic.Clear();
            CSyetemVariables.StepBookTemplateDic.Clear();
            CSyetemVariables.StationIDRelatedDic.Clear();
            new CSyetemVariables();
            // Books, carrier assignments and the cancel and append queues are process-wide, so
            // leftovers from an earlier test are dropped here.
            CTaskManagement.Instance.m_TaskBookCDic.Clear();
            CTaskCarrierManager.Instance.m_TaskCarrier.Clear();
            CGlobalData.g_NeedCancelOrder.Clear();
            CGlobalData.m_NeedAppendCarrier.Clear();
            NewFleet();
        }

        public void Dispose()
        {
            // Stops whichever group is current, including the one NewFleet created a second time
            // in the restart test.
            _Group.Stop();
        }

        // the fleet server (re)started: fresh simulated carriers on the map
        void NewFleet()
        {
            // Stops the old carriers before replacing them, so two groups do not run at once.
            if (_Group != null) _Group.Stop();
            RouteGraph routes = RouteGraph.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Map.txt"));
            _Group = new CarrierGroup(routes, 20);
            // The singleton is created only once per process. Later test instances reuse it and
            // replace only its routes and carriers.
            if (CAgvsInterface.Instance == null) new CAgvsInterface();   // the fleet server loads the plug-in
            CAgvsInterface.Instance.Routes = routes;
            CAgvsInterface.Instance.Carriers = _Group;
        }

        // one round of Pms.SystemEvent's TaskFactoryThread and TaskManagementThread, until the condition holds
        bool Run(Func<bool> until, int timeoutMs = 10000)
        {
            // The deadline is fixed up front. The default of 10 seconds is raised to 15 by the
            // append test.
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
            while (DateTime.Now < end)
            {
                // Same data path as in production: orders become task books, task books become
                // step books, and task management sends moves. One pass can therefore advance a
                // new order by several stages.
                _OrderFactory.LoopProcess();
                _TaskBookFactory.LoopProcess();
                _StepBookFactory.LoopProcess();
                CTaskManagement.Instance.LoopProcess();
                // The condition is checked only after a full pass, so a true result always follows
                // at least one complete round of all four loops.
                if (until()) return true;
                // Gives the simulated carriers time to advance between passes.
                Thread.Sleep(20);
            }
            return false;
        }

        static void AddOrder(string id, string pos, string template, EOrderState state = EOrderState.WaitCreateTask, string prev = "")
        {
            // PosArrLength is derived from the comma count, e.g. "W1,W2" gives 2. prev is the
            // front order's ID and is used only by WaitAppend orders.
            Assert.True(DBHost.Instance.OrderData.Add(new PMS_mid_OrderData { OrderID = id, PosArr = pos, PosArrLength = pos.Split(',').Length, BookTemplateID = template,
                OrderState = (int)state, OrderCanCancel = true, PrevOrderID = prev, CreateTime = DateTime.Now, CalledTime = DateTime.Now }));
        }

        /// <summary>
        /// Returns null when the order has not reached history; tests use that as "not finished
        /// yet".
        /// </summary>
        static PMS_his_HistoryOrderData His(string id) { return DBHost.Instance.HistoryOrderData.GetModel(id); }

        /// <summary>
        /// Null means the order has left the live table, e.g. after cancel or delete-on-exception.
        /// </summary>
        static PMS_mid_OrderData Mid(string id) { return DBHost.Instance.OrderData.GetModel(id); }

        /// <summary>
        /// Reads the first column of every row as an int. With "select 1 … union all" queries each
        /// row becomes a 1, so an empty array means every listed table is empty.
        /// </summary>
        static int[] Column(string sql) { return DbHelperSQL.Query(sql).Tables[0].Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r[0])).ToArray(); }

        // the carrier the fleet server gave the order, once the move callback has written it to the task book
        int CarrierOf(string id)
        {
            _Group.StepMilliseconds = 300;   // slow enough that the carrier is still on its way when the test acts on it
            // FirstOrDefault yields 0 both when no book row exists and when no carrier has been
            // written yet. Either way the loop keeps waiting.
            Func<int> carrier = () => Column("select Carrier from PMS_mid_TaskBook where OrderID = '" + id + "'").FirstOrDefault();
            Assert.True(Run(() => carrier() != 0));
            return carrier();
        }

        [Fact]
        public void OneAndTwoPointOrdersRunStepByStepIntoHistory()
        {
            AddOrder("P1", "W2", "ONE");
            AddOrder("P2", "W1,W2", "TWO");
            Assert.True(Run(() => His("P1") != null && His("P2") != null));
            Assert.Equal((int)EOrderState.Finished, His("P1").OrderState);
            Assert.Equal((int)EOrderState.Finished, His("P2").OrderState);
            Assert.Equal(new[] { (int)ETaskBookState.Finished, (int)ETaskBookState.Finished, (int)ETaskBookState.Finished }, Column("select BookState from PMS_his_HistoryTaskBook"));
            Assert.Equal(Enumerable.Repeat((int)ESystemStepBookState.SystemStepStateExecuteSuccess, 5), Column("select SystemStepState from PMS_his_HistoryStepBook"));
            Assert.Empty(Column("select 1 from PMS_mid_OrderData union all select 1 from PMS_mid_TaskBook union all select 1 from PMS_mid_StepBook"));
            // Every carrier must be uncontrolled after the drops' release steps.
            Assert.All(_Group.Carriers, c => Assert.False(((Carrier)c).Controlled));
        }

        [Fact]
        public void AnOrderOrBookThatThrowsEndsInTheExceptionPathAndTheNextOrderRuns()
        {
            Assert.True(StandEvents);
            AddOrder("X1", "W2", "BADT");
            AddOrder("X2", "W2", "BADS");
            AddOrder("X3", "W2", "ONE");
            Assert.True(Run(() => His("X3") != null));
            Assert.Equal((int)EErrorCode.CreateBook_Error, Mid("X1").ErrorCode);
            Assert.Equal((int)EErrorCode.CreateStepBook_Error, Mid("X2").ErrorCode);
            // With the default configuration, failed orders stay in the live table in
            // Exception_Finished.
            Assert.Equal(new[] { (int)EOrderState.Exception_Finished, (int)EOrderState.Exception_Finished }, new[] { Mid("X1").OrderState, Mid("X2").OrderState });
            Assert.Empty(Column("select 1 from PMS_mid_TaskBook union all select 1 from PMS_mid_StepBook"));
        }

        [Fact]
        public void StandardBehavioursSetMidStationAndVertexAndReleaseTheCarrier()
        {
            Assert.True(StandEvents);
            AddOrder("M1", "W3", "MID");
            Assert.True(Run(() => Mid("M1").OrderState == (int)EOrderState.Exception_Finished));
            DataTable steps = DbHelperSQL.Query("select StepID, StationID, Vertex from PMS_his_HistoryStepBook order by StepID").Tables[0];
            // Each string is "StepID StationID Vertex" from the history step books, compared in
            // StepID order.
            Assert.Equal(new[] { "1 5 7", "3 0 8", "4 6 9", "5 0 0" }, steps.Rows.Cast<DataRow>().Select(r => r[0] + " " + r[1] + " " + r[2]));
            Assert.Equal((int)EErrorCode.SystemStepState_Error, Mid("M1").ErrorCode);
            // The release step must leave every carrier uncontrolled with its first logic variable
            // back at 0.
            Assert.All(_Group.Carriers, c => Assert.True(!((Carrier)c).Controlled && c.LogicVariables[0] == 0));
        }

        [Fact]
        public void QueuedCancelIsDoneWhereTheCodeMeetsTheOrder()
        {
            AddOrder("C1", "W2", "ONE");
            CGlobalData.g_NeedCancelOrder.TryAdd("C1", new CNeedCancelOrder { OrderID = "C1" });
            _OrderFactory.LoopProcess();
            Assert.Equal((int)EOrderState.Cancel, His("C1").OrderState);
            Assert.True(His("C1").OrderCanceled);
            Assert.Null(Mid("C1"));
            Assert.Empty(CGlobalData.g_NeedCancelOrder);

            // books made, not yet loaded: the task management cancels it before the first move
            AddOrder("C2", "W2", "ONE");
            _OrderFactory.LoopProcess();
            _TaskBookFactory.LoopProcess();
            _StepBookFactory.LoopProcess();
            // The cancel is queued only after the books exist, so the single task-management pass
            // below is the one that meets it.
            CGlobalData.g_NeedCancelOrder.TryAdd("C2", new CNeedCancelOrder { OrderID = "C2" });
            CTaskManagement.Instance.LoopProcess();
            Assert.Equal((int)EOrderState.Cancel, His("C2").OrderState);
            Assert.Empty(Column("select 1 from PMS_mid_TaskBook union all select 1 from PMS_mid_StepBook"));
            Assert.Empty(CTaskManagement.Instance.m_TaskBookCDic);

            // first move sent, no carrier free: the fleet server's answer to CancelMove (its move callback) ends it
            CConfigManager.Instance.SystemConfig.CheckAgvsCarrierState = false;
            _Group.SetInSystem(1, false);
            _Group.SetInSystem(2, false);
            AddOrder("C3", "W2", "ONE");
            // A token above 0 on a book shows the move was sent.
            Assert.True(Run(() => CTaskManagement.Instance.m_TaskBookCDic.Values.Any(b => b.Token > 0)));
            CGlobalData.g_NeedCancelOrder.TryAdd("C3", new CNeedCancelOrder { OrderID = "C3" });
            // The queue empties only when the move callback answering CancelMove finishes the
            // cancel.
            Assert.True(Run(() => CGlobalData.g_NeedCancelOrder.IsEmpty));
            // CConfigManager's config is shared by all tests, so the flag is put back before the
            // assertions can fail.
            CConfigManager.Instance.SystemConfig.CheckAgvsCarrierState = true;
            Assert.Equal((int)EOrderState.Cancel, His("C3").OrderState);
            Assert.Empty(CTaskManagement.Instance.m_TaskBookCDic);
        }

        [Fact]
        public void WaitAppendOrderTakesTheCarrierLeftByReleaseCheckNext()
        {
            AddOrder("A1", "W4", "APP");
            AddOrder("A2", "W2", "ONE", EOrderState.WaitAppend, "A1");
            Assert.True(Run(() => His("A2") != null, 15000));
            Assert.Equal((int)EOrderState.Finished, His("A1").OrderState);
            Assert.Equal((int)EOrderState.Finished, His("A2").OrderState);
            // the carrier and move token (session) of the front order's book
            Assert.Equal(Column("select Carrier from PMS_his_HistoryTaskBook where OrderID = 'A1' union all select Token from PMS_his_HistoryTaskBook where OrderID = 'A1'"),
                new[] { His("A2").Carrier, His("A2").Token });
            // Rules out the case where both sides are just unset zeros.
            Assert.NotEqual(0, His("A2").Carrier);
            Assert.Empty(CGlobalData.m_NeedAppendCarrier);
        }

        [Fact]
        public void CarrierOutOfSystemOrFaultPutsTheOrderIntoTheExceptionPath()
        {
            // With IsDeleteExOrder false, the failed order stays in the live table; only its book
            // moves to history, as Cancel.
            CConfigManager.Instance.SystemConfig.IsDeleteExOrder = false;
            AddOrder("E1", "W2", "ONE");
            int carrier = CarrierOf("E1");
            _Group.SetInSystem(carrier, false);
            Assert.True(Run(() => Mid("E1").OrderState == (int)EOrderState.Exception_Finished));
            Assert.Equal((int)EErrorCode.AgvOutSystem_Error, Mid("E1").ErrorCode);
            Assert.Equal(new[] { (int)ETaskBookState.Cancel }, Column("select BookState from PMS_his_HistoryTaskBook"));
            // The carrier goes back into the system so the next part has carriers to use.
            _Group.SetInSystem(carrier, true);

            CConfigManager.Instance.SystemConfig.IsDeleteExOrder = true;
            AddOrder("E2", "W2", "ONE");
            carrier = CarrierOf("E2");
            ((Carrier)_Group.GetCarrier(carrier)).SystemOrderFault = CarrierEnum.TaskFaultInfo.PATH_NOT_ACCESSIBLE_OR_SAME;
            Assert.True(Run(() => His("E2") != null));
            // With IsDeleteExOrder true, the faulted order ends up in history with the fault's
            // error code and is removed from the live table.
            Assert.Equal((int)EErrorCode.AGVSystemOrderFault_PATH_NOT_ACCESSIBLE_OR_SAME, His("E2").ErrorCode);
            Assert.Null(Mid("E2"));
            CConfigManager.Instance.SystemConfig.IsDeleteExOrder = false;

            // the carrier switches to semi-auto while it operates at the station: the order stays in the exception path
            AddOrder("E3", "W2", "ONE");
            Carrier semiAuto = (Carrier)_Group.GetCarrier(CarrierOf("E3"));
            // Waits until the carrier reports it is operating at the station before switching its
            // connection state.
            SpinWait.SpinUntil(() => semiAuto.OrderState == Carrier.ORDER_OPERATING, 10000);
            semiAuto.ConnectionState = 1;
            // One task-management pass is enough to move the order into the exception path.
            CTaskManagement.Instance.LoopProcess();
            Assert.Equal((int)EOrderState.Exception_Finished, Mid("E3").OrderState);
            Assert.Equal((int)EErrorCode.Task_Switching_SemiAuto, Mid("E3").ErrorCode);
        }

        [Fact]
        public void RestartRecoversRunningBooksAsConfiguredAndAsTheUserEventSays()
        {
            AddOrder("R1", "W2", "ONE");
            CarrierOf("R1");
            // the PMS and the fleet server stop; R2 waits in the database; a new start
            CTaskManagement.Instance.m_TaskBookCDic.Clear();
            CTaskCarrierManager.Instance.m_TaskCarrier.Clear();
            AddOrder("R2", "W2", "ONE");
            NewFleet();
            // ExecuteCode 3 for R2 and 4 for every other order. The assertions below check the
            // outcome of each.
            RestartHisOrderExecuteHandler userEvent = (s, e) => e.ExecuteCode = e.OrderData.OrderID == "R2" ? 3 : 4;
            COrderEventHandler.Instance.RestartHisOrderExecute += userEvent;
            CConfigManager.Instance.SystemConfig.RestartRecoveryOrder = true;
            try
            {
                // Constructing the analyzer performs the restart analysis over the books and
                // orders left in the database.
                new CHistroyDataAnalyze();
            }
            finally
            {
                // Unhooked and reset in finally, so later tests see neither the handler nor the
                // recovery flag even if the analysis throws.
                COrderEventHandler.Instance.RestartHisOrderExecute -= userEvent;
                CConfigManager.Instance.SystemConfig.RestartRecoveryOrder = false;
            }
            Assert.NotNull(His("R2"));
            Pms.Common.TaskDBInterface.CTaskBook book = CTaskManagement.Instance.m_TaskBookCDic.Values.Single();
            // R1 is recovered as the only book, with its token cleared, and waits for its carrier.
            // The run below must then finish it.
            Assert.Equal("R1", book.OrderID); Assert.Equal(0, book.Token); Assert.True(book.RestartWaitCarrierRecovery);
            Assert.True(Run(() => His("R1") != null));
            Assert.Equal((int)EOrderState.Finished, His("R1").OrderState);

            // without recovery a new start moves all books to history and puts running orders into the exception path
            AddOrder("R3", "W2", "ONE");
            CarrierOf("R3");
            // Only the book dictionary is cleared this time, and no new fleet is made before the
            // analysis.
            CTaskManagement.Instance.m_TaskBookCDic.Clear();
            new CHistroyDataAnalyze();
            Assert.Equal((int)EOrderState.Exception, Mid("R3").OrderState);
            Assert.Equal((int)EErrorCode.ExecuteTask_SystemRestart, Mid("R3").ErrorCode);
            Assert.Empty(Column("select 1 from PMS_mid_TaskBook union all select 1 from PMS_mid_StepBook"));
        }

        [Fact]
        public void DataAnalyzeKeepsTheLockAndPrunesHistoryAndLogs_CarrierInfoFollowsTheCarriers()
        {
            // The log folder is resolved relative to the assembly that holds CLog, under PMS\Log.
            string logDir = Path.Combine(Path.GetDirectoryName(typeof(CaltaRel.SystemLog.CLog).Assembly.Location), "PMS", "Log");
            Directory.CreateDirectory(logDir);
            string oldLog = Path.Combine(logDir, "old.txt");
            File.WriteAllText(oldLog, "x");
            File.SetLastWriteTime(oldLog, DateTime.Now.AddDays(-40));
            DbHelperSQL.ExecuteSql(string.Format("insert into PMS_his_HistoryOrderData(OrderGuid,OrderID,CalledTime) values('{0}','OLD','2000-01-01 00:00:00'),('{1}','NEW','{2:yyyy-MM-dd HH:mm:ss}')",
                Guid.NewGuid(), Guid.NewGuid(), DateTime.Now));
            CDataAnalyze analyze = new CDataAnalyze();
            analyze.LoopProcess();
            analyze.LoopProcess();
            Assert.False(File.Exists(oldLog));
            Assert.Null(His("OLD"));
            Assert.NotNull(His("NEW"));
            // The VLock row's ProVer must hold a time written within the last 5 seconds.
            Assert.True((DateTime.Now - DateTime.Parse(DBHost.Instance.DBVersion.GetModel("VLock").ProVer)).TotalSeconds < 5);

            CCarrierManagement carriers = new CCarrierManagement();
            carriers.LoopProcess();
            // Carrier 1 starts at vertex 6 and carrier 2 at vertex 10 on the map.
            Assert.Equal(new[] { 6, 10 }, Column("select GraphVertex from PMS_mid_CarriersInfo order by CarrierIndex"));
            ((Carrier)_Group.GetCarrier(1)).GraphVertex = 7;
            // Spaces the two carrier passes more than a second apart; the second pass must write
            // carrier 1's new vertex 7.
            Thread.Sleep(1100);
            carriers.LoopProcess();
            Assert.Equal(new[] { 7, 10 }, Column("select GraphVertex from PMS_mid_CarriersInfo order by CarrierIndex"));
        }
    }
}
