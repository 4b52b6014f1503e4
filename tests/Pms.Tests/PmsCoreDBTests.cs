/*
 * Tests for the SQLite data layer behind the PMS order and task tables. Each test points the
 * static DbHelperSQL connection string at a new temporary database through FreshDb. Because that
 * string and DBHost.Instance are shared by every caller, each test must call FreshDb before it
 * touches the database. The tests cover table creation by the DBCheck classes, add, update, query
 * and delete through the DBHost accessors, moving rows from mid tables to history tables, and
 * reading the template and base tables.
 */
using System;
using System.IO;
using System.Linq;
using Maticsoft.DBUtility;
using PmsCoreDB;
using PmsCoreDB.DBCheck;
using PmsCoreDB.Model;
using Xunit;

namespace Pms.Tests
{
    public class PmsCoreDBTests
    {
        // a fresh database file, created as the start does (PmsEventHost.Initial -> PmsDB.Exist)
        static void FreshDb()
        {
            // A GUID file name gives each test an empty database, which PmsDB.Exist then creates.
            DbHelperSQL.connectionString = "Data Source=" + Path.Combine(Path.GetTempPath(), "pms_db_" + Guid.NewGuid().ToString("N") + ".db");
            Assert.True(PmsDB.Exist());
        }

        [Fact]
        public void DBCheckCreatesTablesOnceAndPmsDBTellsReachability()
        {
            FreshDb();
            // PmsDB.Exist creates the order table, while the four tables listed next stay absent
            // until their own DBCheck classes run.
            Assert.True(DbHelperSQL.TabExists("PMS_mid_OrderData"));
            string[] tables = { "PMS_mid_MidOrderData", "PMS_mid_SignalData", "PMS_mid_MaterialBinding", "PMS_his_HistoryMidOrderData" };
            Assert.All(tables, t => Assert.False(DbHelperSQL.TabExists(t)));
            Assert.All(new Func<bool>[] { T_MidOrderData.Exist, T_SignalData.Exist, T_MaterialBinding.Exist, T_HistoryMidOrderData.Exist }, exist => Assert.True(exist()));
            Assert.All(tables, t => Assert.True(DbHelperSQL.TabExists(t)));
            // A second round of Exist calls still returns true once the tables are there.
            Assert.True(T_MidOrderData.Exist() && T_SignalData.Exist() && T_MaterialBinding.Exist() && T_HistoryMidOrderData.Exist());

            var mid = new PMS_mid_MidOrderData { OrderID = "M1", PosQue = "A1,A2" };
            Assert.True(DBHost.Instance.MidOrderData.Add(mid));
            Assert.True(DBHost.Instance.MidOrderData.Exists("M1"));

            // The folder does not exist, so the database cannot be opened and Exist reports false.
            DbHelperSQL.connectionString = "Data Source=" + Path.Combine(Path.GetTempPath(), "no_such_dir_" + Guid.NewGuid().ToString("N"), "pms.db");
            Assert.False(PmsDB.Exist());
        }

        [Fact]
        public void DBHostReadsAndWritesOrdersWarehousesAndBooks()
        {
            FreshDb();
            var db = DBHost.Instance;
            // GetDBTime is expected to match the local clock to within 5 seconds.
            Assert.True(Math.Abs((db.GetDBTime() - DateTime.Now).TotalSeconds) < 5);

            Assert.True(db.OrderData.Add(new PMS_mid_OrderData { OrderID = "O1", PosArr = "A1", CalledTime = new DateTime(2024, 5, 1, 8, 0, 0) }));
            Assert.True(db.OrderData.Add(new PMS_mid_OrderData { OrderID = "O2", PrevOrderID = "O1", OrderState = 3 }));
            PMS_mid_OrderData order = db.OrderData.GetModel("O1");
            // Add gives the order a GUID even though none was set.
            Assert.NotEqual(Guid.Empty, order.OrderGuid);
            Assert.Equal(new DateTime(2024, 5, 1, 8, 0, 0), order.CalledTime);
            order.OrderState = 2; order.OrderCanCancel = true;
            Assert.True(db.OrderData.Update(order));
            order.OrderPriority = 5;
            Assert.False(db.OrderData.UpdateState(order, 0));   // 数据库中状态已不是 0
            // With 2, the state already stored, UpdateState succeeds and also writes the priority
            // of 5 that was set after the last Update.
            Assert.True(db.OrderData.UpdateState(order, 2));
            Assert.Equal(5, db.OrderData.GetModelList("OrderState = 2 and OrderCanCancel = 1 order by CalledTime").Single().OrderPriority);
            // O2 names O1 as its previous order, so O1 has a next order and O2 has none.
            Assert.True(db.OrderData.ExistsNextOrder("O1") && !db.OrderData.ExistsNextOrder("O2"));
            Assert.Equal("O2", db.OrderData.GetNextOrderModel("O1").OrderID);
            Assert.Equal("OrderID", db.OrderData.GetDisplayTable("").Columns[0].ColumnName);
            Assert.True(db.OrderData.Exists("O2"));

            Assert.True(db.Warehouse.Add(new PMS_bas_Warehouse { WareHouseID = "W1", RegionID = "A", StationID = 7 }));
            var ware = db.Warehouse.GetModel("W1");
            ware.WareHouseStatus = "Full";
            Assert.True(db.Warehouse.Update(ware));
            Assert.Equal("Full", db.Warehouse.GetModelList("RegionID = 'A' order by WareHouseID")[0].WareHouseStatus);
            Assert.True(db.Warehouse.Delete("W1"));
            Assert.False(db.Warehouse.Exists("W1"));

            var book = new PMS_mid_TaskBook { BookID = "B1", OrderID = "O1", TaskID = "T1" };
            Assert.True(db.TaskBook.Add(book));
            book.BookState = 4;
            Assert.True(db.TaskBook.Update(book));
            Assert.Equal(4, db.TaskBook.GetModel("B1").BookState);

            var step = new PMS_mid_StepBook { BookGuid = book.BookGuid, BookID = "B1", StepID = 1 };
            // The step is not stored yet, so its GUID is not found.
            Assert.False(db.StepBook.Exists(step.StepGuid));
            Assert.True(db.StepBook.AddEx(step));
            Assert.True(db.StepBook.AddEx(new PMS_mid_StepBook { BookGuid = book.BookGuid, BookID = "B1", StepID = 2 }));
            step.SendSignalSuccess = true;
            Assert.True(db.StepBook.Exists(step.StepGuid) && db.StepBook.Update(step));
            var steps = db.StepBook.GetModelList("BookGuid = '" + book.BookGuid + "' order by StepID");
            // The steps come back in StepID order as the where clause requests, and the first
            // keeps the GUID and the flag from its Update.
            Assert.Equal(new[] { 1, 2 }, steps.Select(s => s.StepID));
            Assert.True(steps[0].SendSignalSuccess && steps[0].StepGuid == step.StepGuid);

            Assert.True(db.TaskBook.Exists("B1") && db.TaskBook.Delete("B1"));
            // GetModel returns null for a deleted book.
            Assert.Null(db.TaskBook.GetModel("B1"));
        }

        [Fact]
        public void TransformMovesMidRowsToHistory()
        {
            FreshDb();
            var db = DBHost.Instance;
            db.OrderData.Add(new PMS_mid_OrderData { OrderID = "O1", CreateTime = new DateTime(2024, 1, 2) });
            var b1 = new PMS_mid_TaskBook { BookID = "B1", TaskID = "T1" };
            var b2 = new PMS_mid_TaskBook { BookID = "B2", TaskID = "T2" };
            var b3 = new PMS_mid_TaskBook { BookID = "B3", TaskID = "T2" };
            db.TaskBook.Add(b1); db.TaskBook.Add(b2); db.TaskBook.Add(b3);
            db.StepBook.AddEx(new PMS_mid_StepBook { BookGuid = b1.BookGuid, StepID = 1 });
            db.StepBook.AddEx(new PMS_mid_StepBook { BookGuid = b1.BookGuid, StepID = 2 });

            db.TransformOrderDataToHis("O1");
            // Book B1 is moved by its GUID. The next call moves every book with task T2, which is
            // both B2 and B3.
            db.TransformTaskBookToHis(b1.BookGuid);
            db.TransformAllTaskBookToHis("T2");
            // Both steps of B1 are moved, and the history table then holds 2 rows for that book.
            db.TransformStepBookToHis(b1.BookGuid);

            Assert.Empty(db.OrderData.GetModelList(""));
            Assert.Empty(db.TaskBook.GetModelList(""));
            Assert.Empty(db.StepBook.GetModelList(""));
            Assert.Equal(new DateTime(2024, 1, 2), db.HistoryOrderData.GetModel("O1").CreateTime);
            // DataTableToList from the order accessor also reads rows from the history table.
            Assert.Equal("O1", db.OrderData.DataTableToList(db.HistoryOrderData.GetList(" OrderID = 'O1'").Tables[0]).Single().OrderID);
            Assert.True(db.HistoryTaskBook.Exists(b1.BookGuid) && db.HistoryTaskBook.Exists(b2.BookGuid) && db.HistoryTaskBook.Exists(b3.BookGuid));
            Assert.Equal(2, Convert.ToInt32(DbHelperSQL.GetSingle("select count(*) from PMS_his_HistoryStepBook where BookGuid = '" + b1.BookGuid + "'")));

            // 再次归档同一订单：旧的历史行先被删除
            db.OrderData.Add(db.OrderData.DataTableToList(db.HistoryOrderData.GetList("").Tables[0])[0]);
            // Archiving the same order ID again still leaves a single history row.
            db.TransformOrderDataToHis("O1");
            Assert.Single(db.HistoryOrderData.GetList("").Tables[0].Rows);
            // The only row has CreateTime 2024-01-02, which is earlier than the cutoff, so the
            // table ends up empty.
            Assert.True(db.HistoryOrderData.DeleteByWhere(" [CreateTime] < '2024-01-03 00:00:00'"));
            Assert.Empty(db.HistoryOrderData.GetList("").Tables[0].Rows);
        }

        [Fact]
        public void TemplatesAndBaseTablesReadForSystemVariables()
        {
            FreshDb();
            DbHelperSQL.ExecuteSql("insert into PMS_bas_Behavior(Behavior, Value, Type, Standard) values (1, 'Load', 0, 1);" +
                "insert into PMS_bas_WarehouseType(WarehouseType, StepBookTemplateID, BookTemplateBehavior) values ('Rack', 'S1', 3);" +
                "insert into PMS_bas_StationIDRelated(StationID, RelatedStationID1, RelatedVertex1) values (10, 11, 12);" +
                "insert into PMS_bas_BookTemplate(TemplateID, StepID, Behavior, NextSpecialStep, NextDefaultStep) values ('BOOK1', 2, 20, 0, 0);" +
                "insert into PMS_bas_BookTemplate(TemplateID, StepID, Behavior, NextSpecialStep, NextDefaultStep) values ('BOOK1', 1, 10, 0, 2);" +
                "insert into PMS_bas_BookTemplate(TemplateID, StepID, Behavior, NextSpecialStep, NextDefaultStep) values ('BOOK2', 1, 10, 0, 0);" +
                "insert into PMS_bas_StepBookTemplate(TemplateID, StepID, Behavior, AgvBehavior, NextDefaultStep, NextSpecialStep) values ('S1', 1, 5, 6, 2, 0)");
            var db = DBHost.Instance;
            var behavior = db.Behavior.GetModelList("").Single();
            // Standard is stored as 1 and read back as true.
            Assert.True(behavior.Behavior == 1 && behavior.Value == "Load" && behavior.Standard);
            Assert.Equal(3, db.WarehouseType.GetModelList("").Single().BookTemplateBehavior);
            Assert.Equal(12, db.StationIDRelated.GetModelList("").Single().RelatedVertex1);
            Assert.Equal(new[] { "BOOK1", "BOOK2" }, db.BookTemplate.GetTemplateID().OrderBy(s => s));
            // Step 2 of BOOK1 was inserted before step 1, so the 10, 20 result shows the rows come
            // back in step order, not insert order.
            Assert.Equal(new[] { 10, 20 }, db.BookTemplate.GetTaskTemplatebyTemplateID("BOOK1").Select(t => t.Behavior));
            Assert.Equal(new[] { "S1" }, db.StepBookTemplate.GetTemplateID());
            Assert.Equal(6, db.StepBookTemplate.GetTemplateListByTemplateID("S1").Single().AgvBehavior);
        }
    }
}
