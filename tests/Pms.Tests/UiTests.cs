/*
 * Drives the plug-in's StatusForm and SimulatorOrder windows, opened through the "Pms" and "Debug"
 * menu items, by their own controls and checks the database and engine singletons. Run opens a
 * window and starts a timer that closes each MessageBoxForm and records its text in _Msgs. Click
 * returns only the messages one button press produced, and Add returns the one order row the press
 * stored. Orders, GridRow and His read the stored orders, the window's order grid and the history
 * table. Most tests end by asserting that no message box was shown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Maticsoft.DBUtility;
using Pms.BussinessLibrary;
using Pms.Common.Share;
using Pms.Common.SystemEnum;
using Pms.Common.TaskDBInterface;
using Pms.Common.Utility;
using Pms.InternalInterface.Controllers;
using Pms.InternalInterface.Enums;
using Pms.SystemUI;
using PmsCoreDB;
using PmsCoreDB.Model;
using PmsOrderTest;
using Xunit;

namespace Pms.Tests
{
    // The plug-in's two windows as the host's menu opens them (ToolStripClick), driven through their own controls. Needs DISPLAY.
    [Collection("PmsStart")]
    public class UiTests
    {
        readonly PmsStart _Pms;
        readonly List<string> _Msgs = new List<string>();   // message boxes the windows showed (read and closed)

        public UiTests(PmsStart pms)
        {
            _Pms = pms;
            DbHelperSQL.connectionString = pms.Db;
        }

        /// <summary>
        /// The timer is a Windows Forms timer, so it ticks only while messages are pumped (DoEvents
        /// in Wait and Click, or a modal loop); each tick reads the private msgbox_text field of
        /// every open MessageBoxForm and closes it. Single throws unless the menu item opened
        /// exactly one T. The finally closes the window even when the body fails, so the next test
        /// finds a single window again.
        /// </summary>
        void Run<T>(string menuItem, Action<T> body) where T : Form
        {
            using (var guard = new Timer { Interval = 50 })
            {
                guard.Tick += (s, e) =>
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(o => o.GetType().Name == "MessageBoxForm").ToList())
                    {
                        _Msgs.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                        box.Close();
                    }
                };
                guard.Start();
                _Pms.Plugin.ToolStripClick(menuItem);
                T form = Application.OpenForms.OfType<T>().Single();
                try
                {
                    Application.DoEvents();
                    body(form);
                }
                finally
                {
                    form.Close();
                    Application.DoEvents();
                }
            }
        }

        /// <summary>
        /// Searches child controls at any depth; Single throws if the name is missing or used
        /// twice.
        /// </summary>
        static T Find<T>(Form f, string name) where T : Control { return (T)f.Controls.Find(name, true).Single(); }

        /// <summary>
        /// Remembers how many messages there were, so only those raised by this click are returned.
        /// </summary>
        List<string> Click(Form f, string button)
        {
            int n = _Msgs.Count;
            Find<Button>(f, button).PerformClick();
            Application.DoEvents();
            return _Msgs.Skip(n).ToList();
        }

        static DataRow[] Orders()
        {
            // Reads both the active and the history table, so an order that already finished and
            // moved is still found.
            return DbHelperSQL.Query("select OrderID,PosArr,BookTemplateID from PMS_mid_OrderData union all select OrderID,PosArr,BookTemplateID from PMS_his_HistoryOrderData").Tables[0].Select();
        }

        // clicks an add button of the panel: the order it stored
        DataRow Add(Form f, string button)
        {
            // Single throws if the click stored no order or more than one.
            var before = new HashSet<string>(Orders().Select(r => (string)r[0]));
            Assert.Empty(Click(f, button));
            return Orders().Single(r => !before.Contains((string)r[0]));
        }

        static int GridRow(Form f, string orderId)
        {
            DataGridView grid = Find<DataGridView>(f, "dataGridView1");
            // Index of the first row whose first cell is orderId, or -1 if none.
            return Enumerable.Range(0, grid.Rows.Count).Where(i => grid.Rows[i].Cells[0].Value as string == orderId).DefaultIfEmpty(-1).First();
        }

        static PMS_his_HistoryOrderData His(string id) { return DBHost.Instance.HistoryOrderData.GetModel(id); }

        [Fact]
        public void PmsMenuOpensTheStatusWindowWhoseViewsListTheCurrentData()
        {
            string msg;
            EFailCode code;
            // Order V1 over four positions; the wait below needs its task book in the engine.
            Assert.True(new COrderDataController().OrderAdd("V1", new[] { "A1", "B1", "C1", "D1" }, 4, "BOOK4_R", out msg, out code), msg);
            Assert.True(PmsStart.Wait(() => CTaskManagement.Instance.m_TaskBookCDic.Count > 0));
            var book = new CTaskBook(new PMS_mid_TaskBook { TaskID = "N1", OrderID = "N1", BookCanRun = false, Remark = null }, new Dictionary<int, CStepBook>());
            Assert.True(CTaskManagement.Instance.m_TaskBookCDic.TryAdd("N1", book));   // text fields left null (a book the engine leaves)
            // Null text fields on a station relation and a behavior too; any message box this
            // caused would fail the Assert.Empty at the end.
            CSyetemVariables.StationIDRelatedDic[1].Remark = null;
            CSyetemVariables.BehaviorDic.Values.First().remark = null;
            // Each view's menu text mapped to the count its grid must show. The order matters: it
            // is compared with the menu items as a sequence.
            var source = new Dictionary<string, Func<int>>
            {
                { "执行中任务", () => CTaskManagement.Instance.m_TaskBookCDic.Count },
                { "活动站点关联", () => CSyetemVariables.StationIDRelatedDic.Count },
                { "行为码", () => CSyetemVariables.BehaviorDic.Count },
                { "库位类型", () => CSyetemVariables.WareHouseTypeList.Count },
                { "待续接任务", () => CGlobalData.m_NeedAppendCarrier.Count },
                { "任务AGV绑定", () => CTaskCarrierManager.Instance.m_TaskCarrier.Count },
                { "订单取消请求", () => CGlobalData.g_NeedCancelOrder.Count },
                { "任务模板", () => CSyetemVariables.TaskBookTemplateDic.Count },
                { "步骤模板", () => CSyetemVariables.StepBookTemplateDic.Count },
            };
            Run<StatusForm>("Pms", f =>
            {
                var grid = Find<DataGridView>(f, "MainDGV");
                Assert.True(PmsStart.Wait(() => Enumerable.Range(0, grid.Rows.Count).Any(i => grid.Rows[i].Cells[0].Value as string == "V1"), 5000));   // the running task book
                // Only the drop-down items carrying a Tag are data views.
                var views = ((ToolStripDropDownButton)Find<StatusStrip>(f, "MainStatusStrip").Items["dropbtnStatus"]).DropDownItems.OfType<ToolStripMenuItem>().Where(i => i.Tag != null).ToList();
                Assert.Equal(source.Keys, views.Select(i => i.Text));
                foreach (ToolStripMenuItem view in views)
                {
                    view.PerformClick();
                    // The expected count is read again on every poll, since the engine can change
                    // these collections while the view loads.
                    Assert.True(PmsStart.Wait(() => grid.Rows.Count == source[view.Text](), 5000), view.Text);
                    PmsStart.Wait(() => _Msgs.Count > 0, 1200);   // and a refresh of it
                }
            });
            // N1 is removed so it does not stay in the shared task book dictionary for later
            // tests.
            CTaskManagement.Instance.m_TaskBookCDic.TryRemove("N1", out book);
            Assert.Empty(_Msgs);
        }

        [Fact]
        public void DebugMenuOpensTheOrderPanelWhoseAddButtonsStoreOrdersThatTheEngineRuns()
        {
            Run<SimulatorOrder>("Debug", f =>
            {
                Assert.Equal(new object[] { "A1", "A2" }, Find<ComboBox>(f, "cb_1").Items.Cast<object>());   // warehouses of region A
                string[] pos = { "A2", "B1", "C1", "D2" };
                // cb_1 to cb_4 take A2, B1, C1, D2; button btN uses the first N of them.
                for (int i = 0; i < 4; i++) Find<ComboBox>(f, "cb_" + (i + 1)).SelectedItem = pos[i];
                var ids = new List<string>();
                // Example: n = 3 presses bt3 and expects PosArr A2,B1,C1 and BOOK3; n = -2 presses
                // bt2 with cbr ticked and expects A2,B1 and BOOK2_R.
                foreach (int n in new[] { 1, 2, 3, 4, -2 })   // -2: two points with "释放" ticked
                {
                    Find<CheckBox>(f, "cbr").Checked = n < 0;
                    DataRow order = Add(f, "bt" + Math.Abs(n));
                    Assert.Equal(pos.Take(Math.Abs(n)), ((string)order["PosArr"]).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                    Assert.Equal(n < 0 ? "BOOK2_R" : "BOOK" + n, order["BookTemplateID"]);
                    ids.Add((string)order["OrderID"]);
                    // Each new order must show in the panel's grid before the next one is added.
                    Assert.True(PmsStart.Wait(() => GridRow(f, ids.Last()) >= 0, 5000));
                }
                // Up to 60 s for all five orders to reach Finished in the history table.
                Assert.True(PmsStart.Wait(() => ids.All(id => His(id) != null && His(id).OrderState == (int)EOrderState.Finished), 60000));
            });
            Assert.Empty(_Msgs);
        }

        [Fact]
        public void OrderPanelAppendsListsWaitingAppendsCancelsAndDeletesExceptionOrders()
        {
            Run<SimulatorOrder>("Debug", f =>
            {
                Find<ComboBox>(f, "cb_1").SelectedItem = "A1";
                Find<ComboBox>(f, "cb_2").SelectedItem = "B1";
                // an order appended to a running one waits for it; at its end the front order keeps its AGV for it
                string front = (string)Add(f, "bt1")["OrderID"];
                // Typing the front order into cbAppendOrder makes btAp2 store the new two-point
                // order as appended to it.
                Find<ComboBox>(f, "cbAppendOrder").Text = front;
                string next = (string)Add(f, "btAp2")["OrderID"];
                Assert.Equal(front, DBHost.Instance.OrderData.GetModel(next).PrevOrderID);
                var waiting = Find<DataGridView>(f, "dgvWaitingAppendOrder");
                // Refreshes the waiting list on each poll until the front order shows up in
                // cbAppendOrder.
                Assert.True(PmsStart.Wait(() => { Click(f, "btGetWaitingAppendOrder"); return Find<ComboBox>(f, "cbAppendOrder").Items.Contains(front); }));
                // In dgvWaitingAppendOrder, column 1 holds the order and column 0 the AGV kept
                // waiting for it.
                Assert.Equal(front, waiting.Rows[0].Cells[1].Value);
                string carrier = (string)waiting.Rows[0].Cells[0].Value;
                Assert.True(PmsStart.Wait(() => His(next) != null && His(next).OrderState == (int)EOrderState.Finished));
                Assert.Equal(carrier, His(next).Carrier.ToString());   // the appended order ran on the waiting AGV

                // cancel the order selected in the grid: with the AGVs out of the system it stays cancellable
                _Pms.Group.SetInSystem(1, false);
                _Pms.Group.SetInSystem(2, false);
                try
                {
                    string c = (string)Add(f, "bt1")["OrderID"];
                    Assert.True(PmsStart.Wait(() => GridRow(f, c) >= 0));
                    // Raises the grid's protected cell-click handler by reflection with column 0
                    // of the order's row; this fills tbOrderID, as the next line checks.
                    typeof(DataGridView).GetMethod("OnCellContentClick", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(Find<DataGridView>(f, "dataGridView1"), new object[] { new DataGridViewCellEventArgs(0, GridRow(f, c)) });
                    Assert.Equal(c, Find<TextBox>(f, "tbOrderID").Text);
                    // Cancelling must show exactly one message box, whose text starts with that
                    // prefix.
                    Assert.StartsWith("取消成功", Click(f, "btCancelOrder").Single());
                    Assert.True(PmsStart.Wait(() => His(c) != null && His(c).OrderState == (int)EOrderState.Cancel));
                }
                finally
                {
                    _Pms.Group.SetInSystem(1, true);
                    _Pms.Group.SetInSystem(2, true);
                }

                // exception orders the engine left behind go to history
                Assert.True(DBHost.Instance.OrderData.Add(new PMS_mid_OrderData { OrderID = "E1", PosArr = "A1", PosArrLength = 1, BookTemplateID = "BOOK1",
                    OrderState = (int)EOrderState.ExceptionEnd, CreateTime = DateTime.Now, CalledTime = DateTime.Now }));
                // Deleting exception orders shows no message and moves E1 from the active table
                // into history.
                Assert.Empty(Click(f, "btDeleteExpOrder"));
                Assert.Null(DBHost.Instance.OrderData.GetModel("E1"));
                Assert.NotNull(His("E1"));
            });
        }

        [Fact]
        public void OrderPanelCarrierAndMaterialBindingTests()
        {
            Run<SimulatorOrder>("Debug", f =>
            {
                // The text box gets one comma-separated entry per carrier in the group.
                Click(f, "btCarrierTest");
                Assert.Equal(_Pms.Group.Count, Find<TextBox>(f, "tbCarrierTest").Text.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Length);
                Click(f, "btMaterialBindingTest");
                // The material binding test button stores a row under this key; two of its fields
                // are checked.
                PMS_mid_MaterialBinding m = DBHost.Instance.MaterialBinding.GetModel("123124124");
                Assert.Equal("1244", m.BatchNumber);
                Assert.Equal("gg", m.Reserved6);
            });
            // Both test buttons must run without any message box.
            Assert.Empty(_Msgs);
        }
    }
}
