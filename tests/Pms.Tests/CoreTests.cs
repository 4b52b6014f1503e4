/*
 * Runs the PMS core against a new temporary database file per test and checks four things: system
 * variables load from the base tables, config XML files get defaults and are read back, registered
 * behaviours are called through the event hub, and books and orders survive a round trip through
 * UpdateToDB. Three nested handler classes write to the shared static Calls list, and the event
 * test compares that list, in order, with the calls it expects. Reading the Events field first
 * creates those handlers before any event is raised.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using CaltaRel.SystemLog;
using FleetServer;
using Maticsoft.DBUtility;
using Pms.Common.Share;
using Pms.Common.SystemConfig;
using Pms.Common.SystemEnum;
using Pms.Common.TaskDBInterface;
using Pms.Common.Utility;
using Pms.EventHost;
using Pms.EventLibrary.TaskEvent;
using Pms.EventLibrary.TaskEventArgs;
using PmsCoreDB;
using PmsCoreDB.DBCheck;
using PmsCoreDB.Model;
using ProjectManagingSystem;
using Xunit;

namespace Pms.Tests
{
    public class CoreTests
    {
        /// <summary>
        /// Shared log of handler calls, compared in order at the end of the event test. The order
        /// handlers record only order CO1, so the O1 order from the round-trip test never shows up
        /// here.
        /// </summary>
        static readonly List<string> Calls = new List<string>();

        /// <summary>
        /// Handles behaviour 61001, the number the step template uses. Setting MidStation to 5 is
        /// what later makes the created step's StationID 5. Setting IsDefaultNext to false leads
        /// the test to expect NextStepID 3, the special next step, instead of the default 2.
        /// </summary>
        class StepEvent : BaseStepBookEvent
        {
            public StepEvent() : base(61001) { }
            protected override void StepBookCreate(object sender, P_StepBookCreateEventArgs e) { Calls.Add("Create " + e.Warehouse.StationID); e.MidStation = 5; }
            protected override void StepBookStarted(object sender, P_StepBookExecuteEventArgs e) { Calls.Add("Started " + e.TaskBook.OrderID + " " + e.StepBook.StepID); }
            protected override void StepBookExecuting(object sender, P_StepBookExecuteEventArgs e) { Calls.Add("Executing"); }
            protected override void StepBookEnd(object sender, P_StepBookExecuteEventArgs e) { Calls.Add("End"); e.IsDefaultNext = false; }
        }

        /// <summary>
        /// Handles behaviour 61002. It records the order, warehouse and template step, so the
        /// failed W9 creation also leaves a line in Calls.
        /// </summary>
        class TaskEvent : BaseTaskBookEvent
        {
            public TaskEvent() : base(61002) { }
            protected override void TaskBookCreate(object sender, P_TaskBookCreateEventArgs e) { Calls.Add("BookCreate " + e.OrderData.OrderID + " " + e.Warehouse + " " + e.BookTemplate.StepID); }
            protected override void TaskBookStarted(object sender, P_TaskBookExecuteEventArgs e) { Calls.Add("BookStarted " + e.TaskBook.BookID); }
        }

        class OrderEvent : BaseOrderEvent
        {
            /// <summary>
            /// PosArr[1] is the second position of "W1,W2", so the expected line is "Finished W2".
            /// </summary>
            protected override void OrderFinished(object sender, P_OrderEventArgs e) { if (e.OrderData.OrderID == "CO1") Calls.Add("Finished " + e.OrderData.PosArr[1]); }
            protected override void OrderCanceled(object sender, P_OrderEventArgs e) { if (e.OrderData.OrderID == "CO1") Calls.Add("Canceled " + e.IsCancelSuccess); }
        }

        /// <summary>
        /// Constructing the handlers here passes 61001 and 61002 to their base classes before any
        /// test raises an event.
        /// </summary>
        static readonly object Events = new object[] { new StepEvent(), new TaskEvent(), new OrderEvent() };

        static DBHost FreshDb()
        {
            // A GUID in the file name gives each test its own empty database, even though DBHost
            // is a singleton.
            DbHelperSQL.connectionString = "Data Source=" + Path.Combine(Path.GetTempPath(), "pms_core_" + Guid.NewGuid().ToString("N") + ".db");
            Assert.True(PmsDB.Exist());
            return DBHost.Instance;
        }

        [Fact]
        public void SystemVariablesLoadFromDatabase()
        {
            FreshDb();
            // Behaviour 60020 gets value 'Flow'. Warehouse type Rack maps to step template S1
            // under book behaviour 60010. Station 10 is related to stations 11, 12 and 13 at
            // vertexes 21, 22 and 23. Template S1 has steps 1 and 2.
            DbHelperSQL.ExecuteSql("insert into PMS_bas_Behavior(Behavior, Value, Type, Standard) values (60020, 'Flow', 2, 1);" +
                "insert into PMS_bas_WarehouseType(WarehouseType, StepBookTemplateID, BookTemplateBehavior) values ('Rack', 'S1', 60010);" +
                "insert into PMS_bas_StationIDRelated(StationID, RelatedStationID1, RelatedVertex1, RelatedStationID2, RelatedVertex2, RelatedStationID3, RelatedVertex3) values (10, 11, 21, 12, 22, 13, 23);" +
                "insert into PMS_bas_BookTemplate(TemplateID, StepID, Behavior, NextSpecialStep, NextDefaultStep) values ('BOOK1', 1, 60010, 0, 0);" +
                "insert into PMS_bas_StepBookTemplate(TemplateID, StepID, Behavior, AgvBehavior, NextDefaultStep, NextSpecialStep) values ('S1', 1, 60020, 0, 2, 0);" +
                "insert into PMS_bas_StepBookTemplate(TemplateID, StepID, Behavior, AgvBehavior, NextDefaultStep, NextSpecialStep) values ('S1', 2, 0, 1, 0, 0)");
            // These dictionaries are static and outlive a test, so they are cleared first. That
            // way the assertions see only what the constructor below loads from this database.
            CSyetemVariables.BehaviorDic.Clear(); CSyetemVariables.StationIDRelatedDic.Clear();
            CSyetemVariables.TaskBookTemplateDic.Clear(); CSyetemVariables.StepBookTemplateDic.Clear();
            // Only the constructor's side effect on the static dictionaries is used; the instance
            // is dropped.
            new CSyetemVariables();

            Assert.Equal("Flow", CSyetemVariables.BehaviorDic[60020].Value);
            Assert.Equal("S1", CSyetemVariables.GetStepBookTemplateID("Rack", 60010));
            // A known warehouse type with an unmatched behaviour, 60011, gives an empty string,
            // not null.
            Assert.Equal("", CSyetemVariables.GetStepBookTemplateID("Rack", 60011));
            // Station 10 yields mid stations 11, 12, 13 and vertexes 21, 22, 23. The unknown
            // station 99 yields 0. Each value is cast to int before comparison.
            Assert.Equal(new[] { 11, 12, 13, 21, 22, 23, 0 }, new[] { CSyetemVariables.GetMidStation1(10), CSyetemVariables.GetMidStation2(10), CSyetemVariables.GetMidStation3(10),
                CSyetemVariables.GetMidVertex1(10), CSyetemVariables.GetMidVertex2(10), CSyetemVariables.GetMidVertex3(10), CSyetemVariables.GetMidStation1(99) }.Select(v => (int)v));
            Assert.Equal(60010, CSyetemVariables.TaskBookTemplateDic["BOOK1"].BookTemplateList.Single().Behavior);
            // Sorting makes the check independent of the order in which the steps were loaded.
            Assert.Equal(new[] { 1, 2 }, CSyetemVariables.StepBookTemplateDic["S1"].StepBookTemplateList.Select(t => t.StepID).OrderBy(i => i));
        }

        /// <summary>
        /// Overwrites the named file, so the next Init reads exactly this config object.
        /// </summary>
        static void WriteXml<T>(string dir, string file, T config)
        {
            using (var writer = new StreamWriter(Path.Combine(dir, file))) new XmlSerializer(typeof(T)).Serialize(writer, config);
        }

        [Fact]
        public void ConfigManagerWritesDefaultsAndReadsTheFiles()
        {
            // The config folder sits under PMS/Config beside the assembly holding CConfigManager.
            // Deleting it first forces Init to write the default files.
            string dir = Path.Combine(Path.GetDirectoryName(typeof(CConfigManager).Assembly.Location), "PMS", "Config");
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
            CConfigManager.Instance.Init();
            using (var reader = new StreamReader(Path.Combine(dir, "SystemConfig.xml")))
                Assert.Equal("Pms,Debug", ((CSystemConfig)new XmlSerializer(typeof(CSystemConfig)).Deserialize(reader)).MenuNames);
            Assert.True(File.Exists(Path.Combine(dir, "WebApiConfig.xml")) && File.Exists(Path.Combine(dir, "SleepConfig.xml")));

            WriteXml(dir, "SystemConfig.xml", new CSystemConfig { IsDeleteExOrder = true, HisLogSize = 100 });
            WriteXml(dir, "WebApiConfig.xml", new CWebApiConfig { WebApiPort = 62300 });
            WriteXml(dir, "SleepConfig.xml", new CSleepConfig { IsStart = true });
            CConfigManager.Instance.Init();
            Assert.True(CConfigManager.Instance.SystemConfig.IsDeleteExOrder && CConfigManager.Instance.SleepConfig.IsStart);
            Assert.Equal(5, CConfigManager.Instance.SystemConfig.HisLogSize);   // 超出 5-50 的值回到 5
            // The clamped size is carried into CLog in megabytes: 5 × 1048576 = 5242880 bytes.
            Assert.Equal(5 * 1048576, CLog.FILE_BACK_LENGTH);
            Assert.Equal(62300, CConfigManager.Instance.WebApiConfig.WebApiPort);

            // Writing default objects back and calling Init again shows that Init rereads the
            // files rather than keeping the earlier true value.
            WriteXml(dir, "SystemConfig.xml", new CSystemConfig());
            WriteXml(dir, "WebApiConfig.xml", new CWebApiConfig());
            WriteXml(dir, "SleepConfig.xml", new CSleepConfig());
            CConfigManager.Instance.Init();
            Assert.False(CConfigManager.Instance.SystemConfig.IsDeleteExOrder);

            // a file that can't be read stays as it is, not overwritten by the defaults
            string[] files = { "SystemConfig.xml", "WebApiConfig.xml", "SleepConfig.xml" };
            foreach (string file in files) File.WriteAllText(Path.Combine(dir, file), "<IsStart>true");
            // Init returns normally on these malformed files; the test would stop here if it
            // threw.
            CConfigManager.Instance.Init();
            Assert.All(files, file => Assert.Equal("<IsStart>true", File.ReadAllText(Path.Combine(dir, file))));
            // Removing the folder lets later runs start again from missing files.
            Directory.Delete(dir, true);
        }

        [Fact]
        public void EventHubCallsRegisteredBehaviours()
        {
            Assert.NotNull(Events);
            Calls.Clear();
            var db = FreshDb();
            // Route station 5 lies at vertex 7. The test expects step creation to find this vertex
            // through the CAgvsInterface whose Routes is set here, although that instance is not
            // kept.
            var routes = new RouteGraph();
            routes.StationDic[5] = new RouteStation { Number = 5, Vertex = 7 };
            new CAgvsInterface { Routes = routes };
            // Warehouse W1 sits at station 9, which becomes the "Create 9" line.
            db.Warehouse.Add(new PMS_bas_Warehouse { WareHouseID = "W1", StationID = 9 });
            db.OrderData.Add(new PMS_mid_OrderData { OrderID = "CO1", TaskID = "T1", PosArr = "W1,W2" });

            // 步骤书创建: 行为给出中间站点, 步骤书取该站点及其导航点
            bool newStep = false; PMS_mid_StepBook step; EErrorCode err; string msg;
            var stepTemplate = new PMS_bas_StepBookTemplate { TemplateID = "S1", StepID = 1, Behavior = 61001, AgvBehavior = 1 };
            // The template's behaviour 61001 selects StepEvent. The step then takes station 5 from
            // the handler's MidStation and vertex 7 from the route graph.
            Assert.True(CStepBookCreate.Instance.EventDealFunc(stepTemplate, db.Warehouse.GetModel("W1"), ref newStep, out step, out err, out msg));
            Assert.True(newStep && err == EErrorCode.Success && step.StationID == 5 && step.Vertex == 7 && step.WareHouseID == "W1");

            // 任务书创建
            var order = new COrderData(db.OrderData.GetModel("CO1"));
            PMS_mid_TaskBook bookModel;
            var bookTemplate = new PMS_bas_BookTemplate { TemplateID = "B1", StepID = 1, Behavior = 61002, NextDefaultStep = 2 };
            // Book ids are built from task id and step: task T1 with step 1 gives "T1_1", and
            // NextDefaultStep 2 gives "T1_2".
            Assert.True(CTaskBookCreate.Instance.EventDealFunc("W1", order, bookTemplate, out err, out msg, out bookModel));
            Assert.True(bookModel.BookID == "T1_1" && bookModel.NextDefaultBookID == "T1_2" && bookModel.HasNextBook && bookModel.WareHouse == "W1");
            // Warehouse W9 does not exist, so creation fails. The expected log still holds
            // "BookCreate CO1 W9 1", so the handler runs before this failure is reported.
            Assert.False(CTaskBookCreate.Instance.EventDealFunc("W9", order, bookTemplate, out err, out msg, out bookModel));
            Assert.Equal(EErrorCode.T_WAREHOUSE_NO_EXIST, err);

            // 任务书/步骤书执行
            bookModel = new PMS_mid_TaskBook { BookID = "T1_1", OrderID = "CO1", StepID = 1, BookTemplateBehavior = 61002, NextDefaultBookID = "T1_2" };
            var stepModel = new PMS_mid_StepBook { StepID = 1, Behavior = 61001, HasNextStep = true, NextDefaultStepID = 2, NextSpcialStepID = 3 };
            var book = new CTaskBook(bookModel, new Dictionary<int, CStepBook> { { 1, new CStepBook(stepModel) } });
            Assert.True(CTaskBookExecute.Instance.TaskBookStarted(book));
            book.StepBookDic[1].StepStart();
            // After three passes the expected log holds "Started CO1 1", "Executing" and "End",
            // once each and in that order.
            for (int i = 0; i < 3; i++) CStepBookExecute.Instance.EventDealFunc(book);
            Assert.Equal(ESystemStepBookState.SystemStepStateExecuteSuccess, book.StepBookDic[1].SystemStepState);
            Assert.Equal(3, stepModel.NextStepID);   // 行为选择了特殊下一步
            // With an ordinary book behaviour the result is CONTINUE, and the next book is the
            // default "T1_2".
            Assert.Equal(CTaskBookExecute.EventDealReturnStatus.CONTINUE, CTaskBookExecute.Instance.EventDealFunc(book, ref msg));
            Assert.Equal("T1_2", book.NextBookID);
            // The same book with template behaviour START_BOOK gives START_MAINTAIN instead.
            bookModel.BookTemplateBehavior = (int)ETaskBookBehavior.START_BOOK;
            Assert.Equal(CTaskBookExecute.EventDealReturnStatus.START_MAINTAIN, CTaskBookExecute.Instance.EventDealFunc(book, ref msg));

            // 订单事件与取消
            Assert.True(COrderEventExecute.Instance.OrderFinished("CO1"));
            // An order is reported as needing cancellation only once it is in g_NeedCancelOrder.
            // The positive check also removes the entry and raises the cancel handler, which logs
            // "Canceled True".
            Assert.False(COrderEventExecute.Instance.IsOrderNeedCancel("CO1"));
            CGlobalData.g_NeedCancelOrder.TryAdd("CO1", new CNeedCancelOrder { OrderID = "CO1" });
            Assert.True(COrderEventExecute.Instance.IsOrderNeedCancel("CO1"));
            Assert.False(CGlobalData.g_NeedCancelOrder.ContainsKey("CO1"));

            // Any extra call, missing call or change of order fails this comparison.
            Assert.Equal(new[] { "Create 9", "BookCreate CO1 W1 1", "BookCreate CO1 W9 1", "BookStarted T1_1", "Started CO1 1", "Executing", "End",
                "Finished W2", "Canceled True" }, Calls);
        }

        [Fact]
        public void BooksAndOrderRoundTripThroughUpdateToDB()
        {
            var db = FreshDb();
            // PosArr "W1,W2" with PosArrLength 2 comes back from COrderData as a two-element
            // array.
            db.OrderData.Add(new PMS_mid_OrderData { OrderID = "O1", PosArr = "W1,W2", PosArrLength = 2 });
            var order = new COrderData(db.OrderData.GetModel("O1"));
            Assert.Equal(new[] { "W1", "W2" }, order.PosArr);
            order.OrderState = EOrderState.WaitTask;
            order.ErrorCode = EErrorCode.TaskType_Error;
            Assert.True(order.UpdateToDB());
            // The test expects TaskType_Error to be stored as the number 1002.
            Assert.Equal(new[] { (int)EOrderState.WaitTask, 1002 }, new[] { db.OrderData.GetModel("O1").OrderState, db.OrderData.GetModel("O1").ErrorCode });

            // 步骤书工厂写 Called, 任务管理按 Ready 载入
            var row = new PMS_mid_TaskBook { BookID = "T1_1", TaskID = "T1", OrderID = "O1", StepID = 1, BookState = (int)EBookState.Called };
            db.TaskBook.Add(row);
            // The step is tied to the book through the row's BookGuid, which the step load below
            // filters on.
            db.StepBook.AddEx(new PMS_mid_StepBook { BookGuid = row.BookGuid, BookID = "T1_1", StepID = 1, HasNextStep = true, NextDefaultStepID = 2 });
            // Single() needs exactly one row whose state matches Ready, so the Called state
            // written above must count as Ready.
            var loaded = db.TaskBook.GetModelList("BookState in (" + (int)ETaskBookState.Ready + ")").Single();
            // Steps are keyed by StepID, which is why step 1 is reached as StepBookDic[1] below.
            var book = new CTaskBook(loaded, db.StepBook.GetModelList("BookGuid = '" + loaded.BookGuid + "'").ToDictionary(s => s.StepID, s => new CStepBook(s)));
            book.BookStart();
            book.Token = 42;
            book.Carrier = 3;
            book.StepBookDic[1].StepStart();
            // The carrier state is set to Finish before StepFinish(true). The test expects it
            // saved as CarrierStepStateExecuteSuccess, and NextStepID saved as the default 2.
            book.StepBookDic[1].CarrierStepState = ECarrierStepBookState.Finish;
            book.StepBookDic[1].StepFinish(true);
            Assert.True(book.UpdateToDB() && book.StepBookDic[1].UpdateToDB());

            // Once the started book is saved, no row is left in Ready state.
            Assert.Empty(db.TaskBook.GetModelList("BookState in (" + (int)ETaskBookState.Ready + ")"));
            var saved = db.TaskBook.GetModel("T1_1");
            Assert.True(saved.BookState == (int)ETaskBookState.Start && saved.Token == 42 && saved.Carrier == 3);
            var savedStep = db.StepBook.GetModelList("BookID = 'T1_1'").Single();
            Assert.Equal(ESystemStepBookState.SystemStepStateExecuteSuccess, (ESystemStepBookState)savedStep.SystemStepState);
            Assert.Equal(ECarrierStepBookState.CarrierStepStateExecuteSuccess, (ECarrierStepBookState)savedStep.CarrierStepState);
            Assert.Equal(2, savedStep.NextStepID);

            // BookFinished only changes the book in memory; the Finished state reaches the table
            // through the following UpdateToDB.
            book.BookFinished();
            book.UpdateToDB();
            Assert.Equal((int)ETaskBookState.Finished, db.TaskBook.GetModel("T1_1").BookState);
        }
    }
}
