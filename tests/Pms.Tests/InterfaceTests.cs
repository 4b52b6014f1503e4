/*
 * Tests the web API and the internal-interface controllers against a new database file per test
 * instance. Each file is seeded with warehouses A1 (station 1) and A2 (station 3), with fresh
 * simulated carriers and an AuxiliaryObject attached to the `CAgvsInterface` singleton. The first
 * instance starts the ServiceHost on a free loopback port, and all later instances reuse it
 * through the static Api address and HttpClient. Route tests post JSON through Call, which
 * requires HTTP 200 and returns the Result envelope; the business outcome is read from resCode and
 * resMsg. Controller tests call the Pms.InternalInterface classes directly and check the database
 * and shared queues.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using FleetServer;
using Maticsoft.DBUtility;
using Newtonsoft.Json;
using Pms.Common.Share;
using Pms.Common.SystemEnum;
using Pms.Interface.ResultModels;
using Pms.InternalInterface.Controllers;
using Pms.InternalInterface.Enums;
using Pms.InternalInterface.Models;
using Pms.WebApiHost;
using PmsCoreDB;
using PmsCoreDB.DBCheck;
using PmsCoreDB.Model;
using ProjectManagingSystem;
using Xunit;

namespace Pms.Tests
{
    // Pms.WebApiHost Web API on a running ServiceHost -> Pms.Interface CPmsInterface -> Pms.InternalInterface controllers -> DB / simulated carriers
    public class InterfaceTests : IDisposable
    {
        /// <summary>
        /// One client serves every test in the process.
        /// </summary>
        static readonly HttpClient Http = new HttpClient();
        /// <summary>
        /// Null until the first constructor starts the host. Being static, it stops later instances
        /// from starting a second host.
        /// </summary>
        static string Api;
        readonly CarrierGroup _Group;
        readonly AuxiliaryObject _Aux = new AuxiliaryObject();
        readonly DBHost db = DBHost.Instance;

        public InterfaceTests()
        {
            DbHelperSQL.connectionString = "Data Source=" + Path.Combine(Path.GetTempPath(), "pms_web_" + Guid.NewGuid().ToString("N") + ".db");
            Assert.True(PmsDB.Exist());
            // These two tables are checked besides the ones PmsDB checks, so the mid-order and
            // material-binding routes have their tables.
            T_MidOrderData.Exist(); T_MaterialBinding.Exist();   // as Pms.SystemEvent's table check at the start
            // These two warehouses are the only valid positions in the order tests; ZZ is rejected
            // against them.
            DbHelperSQL.ExecuteSql("insert into PMS_bas_Warehouse(WareHouseID,WareHouseName,StationID) values('A1','in',1),('A2','out',3)");
            CGlobalData.g_NeedCancelOrder.Clear();
            CGlobalData.m_NeedAppendCarrier.Clear();
            RouteGraph routes = RouteGraph.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Map.txt"));
            _Group = new CarrierGroup(routes, 20);
            if (CAgvsInterface.Instance == null) new CAgvsInterface();
            CAgvsInterface.Instance.Routes = routes;
            CAgvsInterface.Instance.Carriers = _Group;
            // Alarms sent through the fleet-server interface are recorded in _Aux, where the alarm
            // test reads them.
            CAgvsInterface.Instance.Auxiliaries = _Aux;
            if (Api == null)
            {
                // Port 0 lets the OS choose a free port, which is read and released before the
                // host binds it.
                var l = new TcpListener(IPAddress.Loopback, 0);
                l.Start();
                ushort port = (ushort)((IPEndPoint)l.LocalEndpoint).Port;
                l.Stop();
                new ServiceHost().StartService(port);
                Api = "http://127.0.0.1:" + port + "/api/";
            }
        }

        public void Dispose()
        {
            _Group.Stop();
        }

        static Result Call(string route, object body = null)
        {
            // A null body is sent as empty content. A string such as "O1" is serialized as a JSON
            // string, and an int such as 1 as a bare number.
            string json = body == null ? "" : JsonConvert.SerializeObject(body);
            // Blocks on the request. An HTTP status other than 200 fails the test; business errors
            // are still returned as 200 with a nonzero resCode.
            HttpResponseMessage r = Http.PostAsync(Api + route, new StringContent(json, Encoding.UTF8, "application/json")).Result;
            Assert.Equal(HttpStatusCode.OK, r.StatusCode);
            return JsonConvert.DeserializeObject<Result>(r.Content.ReadAsStringAsync().Result);
        }

        static object Order(string id, string pos, int len, string callTime = "2024-05-01 08:00:00")
        {
            // CallTime is a string so tests can pass an unparsable one. Priority 3 is checked back
            // as OrderPriority.
            return new { OrderID = id, PosArr = pos, PosArrLength = len, CallTime = callTime, Priority = 3, CarrierType = 0, OrderState = 0 };
        }

        static T Data<T>(Result r)
        {
            // resData carries JSON text, which is deserialized a second time into the requested
            // type.
            return JsonConvert.DeserializeObject<T>(r.resData);
        }

        [Fact]
        public void OrderAddRoutesStoreAValidOrder()
        {
            Result r = Call("Agv/OrderAdd", Order("O1", "A1,A2", 2));
            Assert.Equal((int)Pms.Interface.EResultCode.Successed, r.resCode);
            Assert.Equal("OrderAdd", r.BizCode);
            PMS_mid_OrderData o = db.OrderData.GetModel("O1");
            Assert.Equal(new[] { "A1", "A2" }, o.PosArr.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
            Assert.Equal((int)EOrderState.WaitCreateTask, o.OrderState);   // what COrderFactory picks up
            Assert.Equal(new DateTime(2024, 5, 1, 8, 0, 0), o.CalledTime);
            Assert.Equal(3, o.OrderPriority);

            Assert.Equal(0, Call("Order/OrderAdd", Order("O2", "default", 1)).resCode);
            Assert.Equal((int)EOrderState.WaitCreateTask, db.OrderData.GetModel("O2").OrderState);
        }

        [Fact]
        public void OrderAddRoutesRejectBadOrders()
        {
            Call("Agv/OrderAdd", Order("O1", "A1", 1));
            foreach (string route in new[] { "Agv/OrderAdd", "Order/OrderAdd" })
            {
                Result r = Call(route, Order("X", "A1", 1, "not a time"));
                Assert.True(r.resCode == 2 && r.resMsg.Contains("Calledtime"), r.resMsg);
                r = Call(route, Order("X", "A1,A2", 1));
                Assert.True(r.resCode == 2 && r.resMsg.Contains("PosArrLength"), r.resMsg);
                r = Call(route, Order("X", "A1,ZZ", 2));
                Assert.True(r.resCode == 2 && r.resMsg.Contains("【ZZ】"), r.resMsg);
                r = Call(route, Order("O1", "A2", 1));
                Assert.True(r.resCode == 2 && r.resMsg.Contains("duplication"), r.resMsg);
            }
            // Only the first order, O1, may have been stored.
            Assert.Single(db.OrderData.GetModelList(""));
        }

        [Fact]
        public void MidOrderAddStoresAMidOrder()
        {
            Result r = Call("Agv/MidOrderAdd", new { OrderID = "M1", PosArr = "A1,default", PosArrLength = 2, Type = "IN" });
            Assert.Equal(0, r.resCode);
            Assert.True(db.MidOrderData.Exists("M1"));
            // An empty OrderID is rejected with resCode 2.
            Assert.Equal(2, Call("Agv/MidOrderAdd", new { OrderID = "", PosArr = "A1", PosArrLength = 1 }).resCode);
        }

        [Fact]
        public void OrderCancelQueuesTheCancelForTheTaskManagement()
        {
            Call("Agv/OrderAdd", Order("O1", "A1", 1));
            Result r = Call("Agv/OrderCancel", "O1");
            Assert.Equal(0, r.resCode);
            Assert.True(CGlobalData.g_NeedCancelOrder.ContainsKey("O1"));
            Assert.Equal(1, Call("Agv/OrderCancel", "NONE").resCode);
        }

        [Fact]
        public void GetOrderReadsLiveAndHistoryOrders_GetCurrentOrderListsLiveOnes()
        {
            Call("Agv/OrderAdd", Order("O1", "A1", 1));
            Call("Agv/OrderAdd", Order("O2", "A2", 1));
            // Order O1 gets a state and carrier written directly. GetOrder must report the carrier
            // as the string "2".
            DbHelperSQL.ExecuteSql("update PMS_mid_OrderData set OrderState = 5, Carrier = 2 where OrderID = 'O1'");
            // Order O2 is moved to history, so GetOrder reads it from there and GetCurrentOrder
            // must no longer list it.
            db.TransformOrderDataToHis("O2");

            Result r = Call("Agv/GetOrder", "O1");
            ResultOrderData live = Data<ResultOrderInfo>(r).ResultTaskDataList.Single();
            Assert.True(r.resMsg.Contains("OrderData") && live.Status == 5 && live.AgvID == "2", r.resMsg);
            r = Call("Agv/GetOrder", "O2");
            Assert.Contains("HistoryOrderData", r.resMsg);
            Assert.Equal("O2", Data<ResultOrderInfo>(r).ResultTaskDataList.Single().OrderID);
            Assert.Equal(1, Call("Agv/GetOrder", "NONE").resCode);

            r = Call("Agv/GetCurrentOrder");
            Assert.Equal(new[] { "O1" }, Data<ResultOrderInfo>(r).ResultTaskDataList.Select(o => o.OrderID));
        }

        [Fact]
        public void GetCarrierAndGetAllCarrierReportTheSimulatedCarriers()
        {
            Call("Agv/OrderAdd", Order("O1", "A1", 1));
            // Binding carrier 1 to order O1, to a material and to alarm 77 lets one GetCarrier
            // call show all three.
            DbHelperSQL.ExecuteSql("update PMS_mid_OrderData set OrderState = 5, Carrier = 1 where OrderID = 'O1'");
            db.MaterialBinding.Add(new PMS_mid_MaterialBinding { TaskID = "T1", CarrierID = 1, MaterialID = "MAT1" });
            ((Carrier)_Group.GetCarrier(1)).Alarms.Add(new AlarmData { alarmId = 77 });

            ResultAgvData agv = Data<ResultCarrierInfo>(Call("Agv/GetCarrier", 1)).ResultAgvDataList.Single();
            Assert.Equal(1, agv.AgvID);
            Assert.Equal(6, agv.GraphVertex);
            Assert.Equal("O1", agv.OrderID);
            Assert.Equal(new[] { "MAT1" }, agv.MaterialIDList);
            Assert.Equal(77, agv.alarmList.Single().alarmId);
            // An unknown carrier number returns resCode 1.
            Assert.Equal(1, Call("Agv/GetCarrier", 99).resCode);

            List<ResultAgvData> all = Data<ResultCarrierInfo>(Call("Agv/GetAllCarrier")).ResultAgvDataList;
            Assert.Equal(new[] { 1, 2 }, all.Select(a => a.AgvID));
            // A carrier with no order reports an empty OrderID rather than null.
            Assert.Equal(new[] { "O1", "" }, all.Select(a => a.OrderID));
            Assert.Equal(10, all[1].GraphVertex);
        }

        [Fact]
        public void GetAllWarehouseListsTheWarehouses()
        {
            List<ResultWarehouse> list = Data<List<ResultWarehouse>>(Call("Agv/GetAllWarehouse"));
            // Sorted before comparing so the result does not depend on the order rows come back
            // in.
            Assert.Equal(new[] { "A1:in:1", "A2:out:3" }, list.Select(w => w.ID + ":" + w.Name + ":" + w.stationID).OrderBy(s => s));
        }

        [Fact]
        public void WarehouseControllerAddsUpdatesListsAndDeletes()
        {
            var c = new CWarehouseController();
            EFailCode code;
            Warehouse w;
            Assert.True(c.Add(new Warehouse { WareHouseID = "W9", StationID = 5 }, out code));
            Assert.False(c.Add(new Warehouse { WareHouseID = "W9" }, out code));
            Assert.Equal(EFailCode.AddDuplicate, code);
            Assert.True(c.UpDate(new Warehouse { WareHouseID = "W9", StationID = 6, WareHouseStatus = "FULLLOAD" }, out code));
            Assert.True(c.GetModel("W9", out w, out code) && w.StationID == 6 && w.WareHouseStatus == "FULLLOAD");
            List<Warehouse> list;
            Assert.True(c.GetModelList("", " order by WareHouseID desc", out list, out code));
            Assert.Equal(new[] { "W9", "A2", "A1" }, list.Select(x => x.WareHouseID));
            Assert.True(c.Delete("W9", out w, out code) && w.StationID == 6);
            Assert.False(c.Delete("W9", out w, out code));
            Assert.Equal(EFailCode.NoExist, code);
        }

        [Fact]
        public void TaskMaterialControllerBindsReadsUnbindsAndResets()
        {
            var c = new CTaskMaterialController();
            EFailCode code;
            Material m;
            Assert.True(c.BindingTaskMaterial("T1", new Material { BatchNumber = "B1", Reserved6 = "r6" }, out code));
            Assert.True(c.BindingTaskMaterial("T1", new Material { BatchNumber = "B2" }, out code));   // bound again: updated
            Assert.True(c.BindingTaskMaterial("T2", new Material { BatchNumber = "B3" }, out code));
            Assert.True(c.GetTaskMaterial("T1", out m, out code) && m.BatchNumber == "B2");
            List<Material> all;
            Assert.True(c.GetAllTaskMaterial(out all, out code) && all.Count == 2);
            Assert.True(c.UnBindingTaskMaterial("T1", out m, out code) && m.TaskID == "T1");
            Assert.False(c.GetTaskMaterial("T1", out m, out code));
            Assert.True(c.ResetTaskMaterialBinding(out code));
            Assert.True(c.GetAllTaskMaterial(out all, out code) && all.Count == 0);
        }

        [Fact]
        public void TaskBookControllerChangesOnlyWaitingBooks()
        {
            db.TaskBook.Add(new PMS_mid_TaskBook { BookID = "B1", BookState = (int)EBookState.Default });
            db.TaskBook.Add(new PMS_mid_TaskBook { BookID = "B2", BookState = (int)ETaskBookState.Start });
            var c = new CTaskBookController();
            EFailCode code;
            Assert.True(c.SetBookBehavior("B1", 3, out code));
            Assert.True(c.SetBookWarehouse("B1", "A2", out code));
            PMS_mid_TaskBook b = db.TaskBook.GetModel("B1");
            Assert.True(b.BookTemplateBehavior == 3 && b.WareHouse == "A2");
            Assert.False(c.SetBookWarehouse("B2", "A2", out code));
            Assert.Equal(EFailCode.StateError, code);
            Assert.False(c.SetBookBehavior("NONE", 1, out code));
            Assert.Equal(EFailCode.NoExist, code);
        }

        [Fact]
        public void AlarmControllerReportsToTheFleetServer()
        {
            new CAlarmController().ReportAlarm(5, 1, "a", "b", "c", "d", "e", "f");
            // The eight arguments reach the fleet server as one entry of strings, in call order.
            Assert.Equal(new[] { "5", "1", "a", "b", "c", "d", "e", "f" }, _Aux.Alarms.Single());
        }

        [Fact]
        public void OrderDataControllerAppendsSetsPriorityAndListsWaitingAndHistory()
        {
            var c = new COrderDataController();
            string msg;
            EFailCode code;
            Assert.True(c.OrderAdd("O1", new[] { "A1" }, 1, "BOOK1", out msg, out code), msg);
            Assert.True(c.SetOrderPriority("O1", 9, out msg, out code));
            Assert.Equal(9, db.OrderData.GetModel("O1").OrderPriority);

            // a carrier waits after front order OX (already gone from the order table): an order is appended to it
            CGlobalData.m_NeedAppendCarrier[1] = new NeedAppendCarrier { Carrier = 1, OrderID = "OX" };
            List<CWaitingppendOrder> waiting;
            Assert.True(c.GetAllWaitingAppendOrderList(out waiting));
            Assert.Equal("OX:1", waiting.Select(x => x.OrderID + ":" + x.Carrier).Single());
            var append = new COrderInfo { OrderID = "O2", PosArr = new[] { "A2" }, PosArrLength = 1, BookTemplateID = "BOOK1" };
            Assert.True(c.OrderAppend("OX", append, out msg, out code), msg);
            PMS_mid_OrderData o2 = db.OrderData.GetModel("O2");
            // An appended order is stored in WaitAppend with its front order as PrevOrderID.
            Assert.True(o2.OrderState == (int)EOrderState.WaitAppend && o2.PrevOrderID == "OX");
            Assert.False(c.OrderAppend("NONE", new COrderInfo { OrderID = "O3" }, out msg, out code));
            Assert.Equal(EFailCode.FrontOrderNoExist, code);

            // the waiting order is moved behind O1; O1 itself is no waiting order
            Assert.True(c.OrderAppend("O1", "O2", out msg, out code), msg);
            Assert.Equal("O1", db.OrderData.GetModel("O2").PrevOrderID);
            // Order O1 is not a waiting order, so it cannot be moved behind O2.
            Assert.False(c.OrderAppend("O2", "O1", out msg, out code));
            Assert.Equal(EFailCode.AppendError, code);

            // Once the state is set to 3 directly in the table, the controller refuses to change
            // the priority.
            DbHelperSQL.ExecuteSql("update PMS_mid_OrderData set OrderState = 3 where OrderID = 'O1'");
            Assert.False(c.SetOrderPriority("O1", 1, out msg, out code));

            db.TransformOrderDataToHis("O1");
            List<OrderData> his;
            // Order O1 was just moved to history, so a window of one hour either side of now finds
            // it, while a window one to two days ago finds nothing.
            Assert.True(c.GetHistroyOrder(DateTime.Now.AddHours(-1), DateTime.Now.AddHours(1), out his));
            Assert.Equal("O1", his.Single().OrderID);
            Assert.True(c.GetHistroyOrder(DateTime.Now.AddDays(-2), DateTime.Now.AddDays(-1), out his));
            Assert.Empty(his);
        }
    }
}
