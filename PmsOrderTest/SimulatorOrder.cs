/*
 * Lets an operator create, chain, cancel and inspect test orders through the order controller and
 * the core database host. On load, a 100 ms timer starts re-reading the order display table into
 * the upper grid, and Init fills four point drop-downs with warehouse IDs from regions A to D.
 * Each add or append button builds a COrderInfo from the first N drop-downs, using a session
 * counter plus the time of day as its ID and a template picked by N and the release check box. It
 * then passes the order to OrderAdd or OrderAppend. Append buttons need a front order ID from the
 * list filled by the waiting-append button, and cancel uses an ID filled by clicking a row of the
 * upper grid.
 */
using Pms.InternalInterface.Controllers;
using Pms.InternalInterface.Enums;
using Pms.InternalInterface.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace PmsOrderTest
{
    public partial class SimulatorOrder : Form
    {
        /// <summary>
        /// One controller instance, created with the form, is shared by every add, append and
        /// cancel handler.
        /// </summary>
        private COrderDataController _OrderDataController = new COrderDataController();
        /// <summary>
        /// Session sequence counter, incremented before each order is built, so the first order of
        /// a session gets the prefix "00001".
        /// </summary>
        private int _num = 0;
        public SimulatorOrder()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Rebuilds the four point lists. Clearing them first means a second call replaces the
        /// entries instead of duplicating them. cb_1 gets region A, cb_2 region B, cb_3 region C
        /// and cb_4 region D, each sorted by warehouse ID.
        /// </summary>
        private void Init()
        {
            cb_1.Items.Clear();
            cb_2.Items.Clear();
            cb_3.Items.Clear();
            cb_4.Items.Clear();

            // The sort clause rides inside the where text given to GetModelList. Because the lists
            // are DropDownList style, only these IDs can be picked, and an empty region leaves
            // that list empty, so its Text stays empty.
            string strWhere = "RegionID = 'A' order by WareHouseID";
            List<PmsCoreDB.Model.PMS_bas_Warehouse> modelList1 = PmsCoreDB.DBHost.Instance.Warehouse.GetModelList(strWhere);
            foreach (PmsCoreDB.Model.PMS_bas_Warehouse warehouse in modelList1)
            {
                cb_1.Items.Add(warehouse.WareHouseID);
            }

            strWhere = "RegionID = 'B' order by WareHouseID";
            List<PmsCoreDB.Model.PMS_bas_Warehouse> modelList2 = PmsCoreDB.DBHost.Instance.Warehouse.GetModelList(strWhere);

            foreach (PmsCoreDB.Model.PMS_bas_Warehouse warehouse in modelList2)
            {
                cb_2.Items.Add(warehouse.WareHouseID);
            }

            strWhere = "RegionID = 'C' order by WareHouseID";
            List<PmsCoreDB.Model.PMS_bas_Warehouse> modelList3 = PmsCoreDB.DBHost.Instance.Warehouse.GetModelList(strWhere);
            foreach (PmsCoreDB.Model.PMS_bas_Warehouse warehouse in modelList3)
            {
                cb_3.Items.Add(warehouse.WareHouseID);
            }

            strWhere = "RegionID = 'D' order by WareHouseID";
            List<PmsCoreDB.Model.PMS_bas_Warehouse> modelList4 = PmsCoreDB.DBHost.Instance.Warehouse.GetModelList(strWhere);
            foreach (PmsCoreDB.Model.PMS_bas_Warehouse warehouse in modelList4)
            {
                cb_4.Items.Add(warehouse.WareHouseID);
            }
        }
        /// <summary>
        /// These four fields carry the grid's selection and scroll position across ticks, because
        /// rebinding the grid to a new table resets both.
        /// </summary>
        int selectRowIndexOfordersDataGridView;//当前单元格行号
        int selectColumnIndexOfordersDataGridView;//当前单元格列号
        int scrollingRowIndexOfordersDataGridView;//第一显示行号
        int scrollingColumnIndexOfordersDataGridView;//第一显示列号
        /// <summary>
        /// Reloads the whole order display table on every tick and rebinds it. A null table leaves
        /// the grid untouched. The position is saved before rebinding and restored afterwards.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            DataTable dtOrderData = PmsCoreDB.DBHost.Instance.OrderData.GetDisplayTable("");
            if (dtOrderData != null)
            {
                // CurrentCell is null on an empty grid, so the saved position is only refreshed
                // when there are cells to read it from; otherwise the previous values are kept.
                if (dataGridView1.CurrentCell != null && dataGridView1.RowCount != 0 && dataGridView1.ColumnCount != 0)
                {
                    selectRowIndexOfordersDataGridView = dataGridView1.CurrentCell.RowIndex;//当前单元格行号
                    selectColumnIndexOfordersDataGridView = dataGridView1.CurrentCell.ColumnIndex;//当前单元格列号
                    scrollingRowIndexOfordersDataGridView = dataGridView1.FirstDisplayedScrollingRowIndex;//第一显示行号
                    scrollingColumnIndexOfordersDataGridView = dataGridView1.FirstDisplayedScrollingColumnIndex;//第一显示列号
                }
                dataGridView1.DataSource = dtOrderData;
                int rowCount, columnCount;
                rowCount = dataGridView1.RowCount;
                columnCount = dataGridView1.ColumnCount;
                if (rowCount != 0 && columnCount != 0)
                {
                    // Restores the position only if all four saved indexes still fit the new
                    // table. For example, row 7 selected and a new table of 5 rows means the
                    // restore is skipped and the grid keeps its default position.
                    if (selectRowIndexOfordersDataGridView < rowCount && selectColumnIndexOfordersDataGridView < columnCount
                        && scrollingRowIndexOfordersDataGridView < rowCount && scrollingColumnIndexOfordersDataGridView < columnCount)
                    {
                        dataGridView1.CurrentCell = dataGridView1.Rows[selectRowIndexOfordersDataGridView].Cells[selectColumnIndexOfordersDataGridView];//设置当前单元格
                        dataGridView1.FirstDisplayedScrollingRowIndex = scrollingRowIndexOfordersDataGridView;//第一显示行号
                        dataGridView1.FirstDisplayedScrollingColumnIndex = scrollingColumnIndexOfordersDataGridView;//第一显示列号
                    }
                }
            }
        }

        /// <summary>
        /// A WinForms timer ticks on the UI thread, so although it is enabled before Init, the
        /// first tick cannot run until Load returns. The 100 ms interval means up to ten table
        /// reads per second.
        /// </summary>
        private void SimulatorOrder_Load(object sender, EventArgs e)
        {
            timer1.Interval = 100;
            timer1.Enabled = true;
            Init();
        }

        /// <summary>
        /// Single-point order from cb_1. The template number matches the point count, and the "_R"
        /// variant is used when the release box is checked. Success shows nothing, because the new
        /// row appears on the next timer tick; failure shows the controller's message.
        /// </summary>
        private void bt1_Click(object sender, EventArgs e)
        {
            _num++;
            COrderInfo order = new COrderInfo();
            // ID is the counter padded to five digits plus the time to milliseconds. For example,
            // _num 12 at 14:05:09.123 gives "00012-140509123".
            order.OrderID = _num.ToString("00000") + "-" + DateTime.Now.ToString("HHmmssfff");
            order.PosArr = new string[] { cb_1.Text.ToString() };
            // PosArrLength is set by hand and must equal the number of entries in PosArr.
            order.PosArrLength = 1;
            order.CalledTime = System.DateTime.Now;
            if (cbr.Checked)
            {
                order.BookTemplateID = "BOOK1_R";
            }
            else
            {
                order.BookTemplateID = "BOOK1";
            }
            order.OrderState = Pms.Common.SystemEnum.EOrderState.Wating;
            EFailCode failCode;
            string faillInfo;
            if (_OrderDataController.OrderAdd(order, out faillInfo, out failCode))
            {
            }
            else
            {
                MessageBox.Show(faillInfo);
            }
        }

        /// <summary>
        /// Same as bt1_Click, but with points from cb_1 and cb_2 and the BOOK2 templates.
        /// </summary>
        private void bt2_Click(object sender, EventArgs e)
        {
            _num++;
            COrderInfo order = new COrderInfo();
            order.OrderID = _num.ToString("00000") + "-" + DateTime.Now.ToString("HHmmssfff");
            order.PosArr = new string[] { cb_1.Text.ToString(), cb_2.Text.ToString() };
            order.PosArrLength = 2;
            order.CalledTime = System.DateTime.Now;
            if (cbr.Checked)
            {
                order.BookTemplateID = "BOOK2_R";
            }
            else
            {
                order.BookTemplateID = "BOOK2";
            }
            order.OrderState = Pms.Common.SystemEnum.EOrderState.Wating;
            EFailCode failCode;
            string faillInfo;
            if (_OrderDataController.OrderAdd(order, out faillInfo, out failCode))
            {
            }
            else
            {
                MessageBox.Show(faillInfo);
            }
        }

        /// <summary>
        /// Same as bt1_Click, but with points from cb_1 to cb_3 and the BOOK3 templates.
        /// </summary>
        private void bt3_Click(object sender, EventArgs e)
        {
            _num++;
            COrderInfo order = new COrderInfo();
            order.OrderID = _num.ToString("00000") + "-" + DateTime.Now.ToString("HHmmssfff");
            order.PosArr = new string[] { cb_1.Text.ToString(), cb_2.Text.ToString(), cb_3.Text.ToString() };
            order.PosArrLength = 3;
            order.CalledTime = System.DateTime.Now;
            if (cbr.Checked)
            {
                order.BookTemplateID = "BOOK3_R";
            }
            else
            {
                order.BookTemplateID = "BOOK3";
            }
            order.OrderState = Pms.Common.SystemEnum.EOrderState.Wating;
            EFailCode failCode;
            string faillInfo;
            if (_OrderDataController.OrderAdd(order, out faillInfo, out failCode))
            {
            }
            else
            {
                MessageBox.Show(faillInfo);
            }
        }

        /// <summary>
        /// Same as bt1_Click, but with points from cb_1 to cb_4 and the BOOK4 templates.
        /// </summary>
        private void bt4_Click(object sender, EventArgs e)
        {
            _num++;
            COrderInfo order = new COrderInfo();
            order.OrderID = _num.ToString("00000") + "-" + DateTime.Now.ToString("HHmmssfff");
            order.PosArr = new string[] { cb_1.Text.ToString(), cb_2.Text.ToString(), cb_3.Text.ToString(), cb_4.Text.ToString() };
            order.PosArrLength = 4;
            order.CalledTime = System.DateTime.Now;
            if (cbr.Checked)
            {
                order.BookTemplateID = "BOOK4_R";
            }
            else
            {
                order.BookTemplateID = "BOOK4";
            }
            order.OrderState = Pms.Common.SystemEnum.EOrderState.Wating;
            EFailCode failCode;
            string faillInfo;
            if (_OrderDataController.OrderAdd(order, out faillInfo, out failCode))
            {
            }
            else
            {
                MessageBox.Show(faillInfo);
            }
        }

        /// <summary>
        /// Moves every order in the ExceptionEnd state to history, one TransformOrderDataToHis call
        /// per order.
        /// </summary>
        private void btDeleteExpOrder_Click(object sender, EventArgs e)
        {
            // The enum is cast to byte so the where clause compares against the stored numeric
            // state rather than the enum name.
            string strWhere = string.Format(" OrderState = {0}", (byte)(Pms.Common.SystemEnum.EOrderState.ExceptionEnd));
            List<PmsCoreDB.Model.PMS_mid_OrderData> orderDataList = PmsCoreDB.DBHost.Instance.OrderData.GetModelList(strWhere);
            foreach (PmsCoreDB.Model.PMS_mid_OrderData orderData in orderDataList)
            {
                PmsCoreDB.DBHost.Instance.TransformOrderDataToHis(orderData.OrderID);
            }
        }

        /// <summary>
        /// Clears both the grid and the ID list before reloading, so repeated clicks do not pile up
        /// entries. If the controller returns false, both stay empty.
        /// </summary>
        private void btGetWaitingAppendOrder_Click(object sender, EventArgs e)
        {
            dgvWaitingAppendOrder.Rows.Clear();
            cbAppendOrder.Items.Clear();
            List<CWaitingppendOrder> temlList = null;
            if (_OrderDataController.GetAllWaitingAppendOrderList(out temlList))
            {
                for (int i = 0; i < temlList.Count; i++)
                {
                    // The three strings fill the grid columns in their designer order: Carrier,
                    // OrderID, StartTime.
                    string[] s = { temlList[i].Carrier.ToString(), temlList[i].OrderID.ToString(), temlList[i].StartTime.ToString("yyyy-MM-dd HH:mm:ss") };
                    cbAppendOrder.Items.Add(temlList[i].OrderID);
                    dgvWaitingAppendOrder.Rows.Add(s);   //数据添加到datagrideview列行
                }
            }
        }
        /// <summary>
        /// Only rejects empty text. The ID box is an editable drop-down, so a typed ID that is not
        /// in the list passes here and is left for OrderAppend to judge.
        /// </summary>
        private bool CheckfrontOrderID()
        {
            if (cbAppendOrder.Text == "")
            {
                MessageBox.Show("请选择前置订单ID");
                return false;
            }
            return true;
        }
        /// <summary>
        /// Builds the same single-point order as bt1_Click but chains it behind the chosen front
        /// order through OrderAppend.
        /// </summary>
        private void btAp1_Click(object sender, EventArgs e)
        {
            if (CheckfrontOrderID() == false)
            {
                return;
            }
            string frontOrderID = cbAppendOrder.Text.Trim();
            _num++;
            COrderInfo order = new COrderInfo();
            order.OrderID = _num.ToString("00000") + "-" + DateTime.Now.ToString("HHmmssfff");
            order.PosArr = new string[] { cb_1.Text.ToString() };
            order.PosArrLength = 1;
            order.CalledTime = System.DateTime.Now;
            if (cbr.Checked)
            {
                order.BookTemplateID = "BOOK1_R";
            }
            else
            {
                order.BookTemplateID = "BOOK1";
            }
            order.OrderState = Pms.Common.SystemEnum.EOrderState.Wating;
            EFailCode failCode;
            string faillInfo;
            if (_OrderDataController.OrderAppend(frontOrderID, order, out faillInfo, out failCode))
            {
                // On success the list of choices is emptied, so the waiting list must be fetched
                // again before picking another front order from it.
                cbAppendOrder.Items.Clear();
            }
            else
            {
                MessageBox.Show(faillInfo);
            }
        }

        /// <summary>
        /// Two-point append: the same flow as btAp1_Click, with cb_1, cb_2 and the BOOK2 templates.
        /// </summary>
        private void btAp2_Click(object sender, EventArgs e)
        {
            if (CheckfrontOrderID() == false)
            {
                return;
            }
            string frontOrderID = cbAppendOrder.Text.Trim();
            _num++;
            COrderInfo order = new COrderInfo();
            order.OrderID = _num.ToString("00000") + "-" + DateTime.Now.ToString("HHmmssfff");
            order.PosArr = new string[] { cb_1.Text.ToString(), cb_2.Text.ToString() };
            order.PosArrLength = 2;
            order.CalledTime = System.DateTime.Now;
            if (cbr.Checked)
            {
                order.BookTemplateID = "BOOK2_R";
            }
            else
            {
                order.BookTemplateID = "BOOK2";
            }
            order.OrderState = Pms.Common.SystemEnum.EOrderState.Wating;
            EFailCode failCode;
            string faillInfo;
            if (_OrderDataController.OrderAppend(frontOrderID, order, out faillInfo, out failCode))
            {
                cbAppendOrder.Items.Clear();
            }
            else
            {
                MessageBox.Show(faillInfo);
            }
        }

        /// <summary>
        /// Three-point append: the same flow as btAp1_Click, with cb_1 to cb_3 and the BOOK3
        /// templates.
        /// </summary>
        private void btAp3_Click(object sender, EventArgs e)
        {
            if (CheckfrontOrderID() == false)
            {
                return;
            }
            string frontOrderID = cbAppendOrder.Text.Trim();
            _num++;
            COrderInfo order = new COrderInfo();
            order.OrderID = _num.ToString("00000") + "-" + DateTime.Now.ToString("HHmmssfff");
            order.PosArr = new string[] { cb_1.Text.ToString(), cb_2.Text.ToString(), cb_3.Text.ToString() };
            order.PosArrLength = 3;
            order.CalledTime = System.DateTime.Now;
            if (cbr.Checked)
            {
                order.BookTemplateID = "BOOK3_R";
            }
            else
            {
                order.BookTemplateID = "BOOK3";
            }
            order.OrderState = Pms.Common.SystemEnum.EOrderState.Wating;
            EFailCode failCode;
            string faillInfo;
            if (_OrderDataController.OrderAppend(frontOrderID, order, out faillInfo, out failCode))
            {
                cbAppendOrder.Items.Clear();
            }
            else
            {
                MessageBox.Show(faillInfo);
            }

        }
        /// <summary>
        /// Four-point append: the same flow as btAp1_Click, with cb_1 to cb_4 and the BOOK4
        /// templates.
        /// </summary>
        private void btAp4_Click(object sender, EventArgs e)
        {
            if (CheckfrontOrderID() == false)
            {
                return;
            }
            string frontOrderID = cbAppendOrder.Text.Trim();
            _num++;
            COrderInfo order = new COrderInfo();
            order.OrderID = _num.ToString("00000") + "-" + DateTime.Now.ToString("HHmmssfff");
            order.PosArr = new string[] { cb_1.Text.ToString(), cb_2.Text.ToString(), cb_3.Text.ToString(), cb_4.Text.ToString() };
            order.PosArrLength = 4;
            order.CalledTime = System.DateTime.Now;
            if (cbr.Checked)
            {
                order.BookTemplateID = "BOOK4_R";
            }
            else
            {
                order.BookTemplateID = "BOOK4";
            }
            order.OrderState = Pms.Common.SystemEnum.EOrderState.Wating;
            EFailCode failCode;
            string faillInfo;
            if (_OrderDataController.OrderAppend(frontOrderID, order, out faillInfo, out failCode))
            {
                cbAppendOrder.Items.Clear();
            }
            else
            {
                MessageBox.Show(faillInfo);
            }
        }

        /// <summary>
        /// Copies the first column of the clicked row into the cancel box. Header clicks have
        /// RowIndex -1 and are ignored, as are null cells.
        /// </summary>
        private void dataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            int rowIndex = e.RowIndex;
            if (rowIndex >= 0)
            {
                if (dataGridView1.Rows[rowIndex].Cells[0].Value != null)
                {
                    tbOrderID.Text = dataGridView1.Rows[rowIndex].Cells[0].Value.ToString();
                }
            }
        }

        /// <summary>
        /// Sends the trimmed ID to OrderCancel. The controller's info text is shown on both
        /// outcomes, prefixed with a success or failure note.
        /// </summary>
        private void btCancelOrder_Click(object sender, EventArgs e)
        {
            if (tbOrderID.Text != "")
            {
                string orderID = tbOrderID.Text.Trim();
                EFailCode failCode;
                string faillInfo;
                if (_OrderDataController.OrderCancel(orderID, out faillInfo, out failCode))
                {
                    MessageBox.Show("取消成功：" + faillInfo);
                }
                else
                {
                    MessageBox.Show("取消失败：" + faillInfo);
                }
            }
            else
            {
                MessageBox.Show("订单号为空！");
            }
        }

        private void btCreateTableTest_Click(object sender, EventArgs e)
        {
        }

        CCarrierController _CarrierController = new CCarrierController();
        /// <summary>
        /// Joins each carrier's SystemOrderState with a trailing comma, so three carriers give
        /// "a,b,c,". When GetAllCarrier returns false, the text box keeps its previous content.
        /// </summary>
        private void btCarrierTest_Click(object sender, EventArgs e)
        {
            IEnumerable<CCarrier> allUnfinishCarrier = null;
            if (_CarrierController.GetAllCarrier(out allUnfinishCarrier))
            {
                String s = "";
                foreach (var kv in allUnfinishCarrier)
                {
                    s = s + kv.SystemOrderState + ",";
                }
                tbCarrierTest.Text = s;
            }
        }

        CTaskMaterialController _TaskMaterialController = new CTaskMaterialController();
        /// <summary>
        /// Binds a fixed material record to task ID "123124124" and then reads the material back
        /// for the same ID. Both calls write into r and failCode, and neither result is displayed.
        /// </summary>
        private void btMaterialBindingTest_Click(object sender, EventArgs e)
        {
            EFailCode failCode;
            Material materialBinding = new Material();
            materialBinding.BatchNumber = "1244";
            materialBinding.Reserved1 = "asfaf";
            materialBinding.Reserved2 = "as";
            materialBinding.Reserved3 = "fgg";
            materialBinding.Reserved4 = "zz";
            materialBinding.Reserved5 = "t";
            materialBinding.Reserved6 = "gg";
            bool r = _TaskMaterialController.BindingTaskMaterial("123124124", materialBinding,out failCode);
            Material materialGet = new Material();
            r = _TaskMaterialController.GetTaskMaterial("123124124", out materialGet, out failCode);
        }

        private void btArrtoString_Click(object sender, EventArgs e)
        {
        }

        private void btstringToArr_Click(object sender, EventArgs e)
        {
        }
    }
}
