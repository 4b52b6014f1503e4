/*
 * Shows in-memory runtime state in a read-only grid, one view at a time, chosen from a drop-down
 * on the status strip. Each StatusType value has one GridViewContent subclass: UpdateHeader builds
 * a fresh DataTable with that view's columns, and UpdateData reconciles that table in place
 * against a shared source collection such as CTaskManagement, CSyetemVariables, CGlobalData or
 * CTaskCarrierManager. The form binds the current table to MainDGV, and a one-second timer calls
 * UpdateData on the same table so the grid follows the source without being rebuilt. Switching
 * views disposes the old table and builds a new one before the first fill. ShowForm keeps at most
 * one instance open through a static field.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Pms.Common;
using Pms.Common.Utility;
using Pms.Common.Share;
using Pms.Common.SystemEnum;
using Pms.Common.TaskDBInterface;
using Pms.BussinessLibrary;
using PmsCoreDB.Model;
using CaltaRel.SystemLog;

namespace Pms.SystemUI
{
    public partial class StatusForm : Form
    {
        /// <summary>
        /// Base for the per-view adapters: subclasses set Type in their constructor, and UpdateData
        /// only accepts a table whose TableName equals Type.ToString(), which is the name
        /// UpdateHeader gives the tables it builds.
        /// </summary>
        private abstract class GridViewContent : IDisposable
        {
            public DataGridView MainDGV { get { return _MainDGV; } }
            /// <summary>
            /// Set once by each subclass constructor; its text doubles as the table name that pairs
            /// an UpdateHeader table with UpdateData.
            /// </summary>
            public StatusType Type { get; protected set; }


            /// <summary>
            /// Called for every adapter by InitialGridViewContents, so MainDGV returns the form's
            /// grid after that call and null before it or after Dispose.
            /// </summary>
            public void SetManager(DataGridView dgv)
            {
                _MainDGV = dgv;
            }
            /// <summary>
            /// Returns a new, unbound table each call; the form owns it, binds it to the grid and
            /// disposes it when the view changes.
            /// </summary>
            public abstract DataTable UpdateHeader();
            /// <summary>
            /// Changes the given table in place so the bound grid sees only the rows and cells that
            /// changed; does nothing for a null table or one built for another view.
            /// </summary>
            public abstract void UpdateData(DataTable table);

            #region Implement IDisposable

            /// <summary>
            /// Runs the subclass cleanup first, while the grid reference is still set, then drops
            /// the reference.
            /// </summary>
            public void Dispose()
            {
                OnDispose();
                _MainDGV = null;
            }

            public abstract void OnDispose();
            #endregion

            #region virable

            /// <summary>
            /// Backing field for MainDGV; null until SetManager is called.
            /// </summary>
            private DataGridView _MainDGV = null;

            #endregion

        }

        /// <summary>
        /// Adapter for the task book view, mirroring CTaskManagement.Instance.m_TaskBookCDic with
        /// one row per task book and 30 columns.
        /// </summary>
        private class GridViewContent01 : GridViewContent
        {
            public GridViewContent01()
            {
                Type = StatusType.执行中任务;
            }
            public override void OnDispose()
            {

            }
            /// <summary>
            /// Two-pass reconcile: first walk existing rows, refreshing those whose task ID is
            /// still in the source and deleting the rest; then append a row for every source entry
            /// not seen in the first pass.
            /// </summary>
            public override void UpdateData(DataTable table)
            {
                if (table == null) return;
                // Guards against a table from a different view, since the column indexes below
                // only fit the table built by this class's UpdateHeader.
                if (table.TableName != this.Type.ToString()) return;
                // Used as a set of task IDs already kept in the table; the bool value carries no
                // meaning.
                Dictionary<string, bool> taskIDRemap = new Dictionary<string, bool>();
                // Walks backwards so RemoveAt(i) only shifts rows already visited. Example: rows
                // [A, B, A] with source {A, C}: i=2 keeps and refreshes A, i=1 drops B, i=0 drops
                // the second A, then the append pass adds C, giving [A, C].
                for (int i = table.Rows.Count - 1; i >= 0; i--)
                {
                    // Column 3 is the task ID column from UpdateHeader; every index in this method
                    // must stay in step with that column order and with the array in the append
                    // pass.
                    string id = table.Rows[i][3].ToString();
                    CTaskBook book;
                    // Fetches the book once and reuses it for every cell comparison below.
                    if (CTaskManagement.Instance.m_TaskBookCDic.TryGetValue(id,out book))
                    {
                        // A task ID seen earlier in this walk means a duplicate row, which is
                        // removed in the else branch so each task shows once.
                        if (!taskIDRemap.ContainsKey(id))
                        {

                            // Each cell is written only when it differs, so unchanged cells raise
                            // no change events in the bound grid. A null string is stored by the
                            // DataTable as DBNull, and "as string" turns DBNull back into null, so
                            // a null property compares equal to its stored cell and is not
                            // rewritten each tick.
                            if ((table.Rows[i][0] as string) != book.OrderID)
                                table.Rows[i][0] = book.OrderID;
                            if ((table.Rows[i][1] as string) != book.ParentOrderID)
                                table.Rows[i][1] = book.ParentOrderID;
                            if ((table.Rows[i][2] as string) != book.PrevOrderID)
                                table.Rows[i][2] = book.PrevOrderID;
                            if ((table.Rows[i][4] as string) != book.BookID)
                                table.Rows[i][4] = book.BookID;
                            // Value-type cells are unboxed with a direct cast, so the stored value
                            // must be exactly the column's type, which holds for values written by
                            // this class.
                            if ((int)table.Rows[i][5] != book.BookType)
                                table.Rows[i][5] = book.BookType;
                            // The column is typed ETaskBookState, so the cell unboxes straight to
                            // the enum for comparison.
                            if ((ETaskBookState)table.Rows[i][6] != book.BookState)
                                table.Rows[i][6] = book.BookState;
                            if ((int)table.Rows[i][7] != book.BookTemplateBehavior)
                                table.Rows[i][7] = book.BookTemplateBehavior;
                            if ((bool)table.Rows[i][8] != book.BookCanRun)
                                table.Rows[i][8] = book.BookCanRun;
                            if ((bool)table.Rows[i][9] != book.HasNextBook)
                                table.Rows[i][9] = book.HasNextBook;
                            if ((table.Rows[i][10] as string) != book.NextBookID)
                                table.Rows[i][10] = book.NextBookID;
                            if ((table.Rows[i][11] as string) != book.NextDefaultBookID)
                                table.Rows[i][11] = book.NextDefaultBookID;
                            if ((table.Rows[i][12] as string) != book.NextSpecialBookID)
                                table.Rows[i][12] = book.NextSpecialBookID;
                            if ((int)table.Rows[i][13] != book.Carrier)
                                table.Rows[i][13] = book.Carrier;
                            if ((int)table.Rows[i][14] != book.CarrierType)
                                table.Rows[i][14] = book.CarrierType;
                            if ((int)table.Rows[i][15] != book.Token)
                                table.Rows[i][15] = book.Token;
                            if ((int)table.Rows[i][16] != book.Priority)
                                table.Rows[i][16] = book.Priority;
                            if ((table.Rows[i][17] as string) != book.WareHouse)
                                table.Rows[i][17] = book.WareHouse;
                            if ((int)table.Rows[i][18] != book.StationID)
                                table.Rows[i][18] = book.StationID;
                            // DateTime cells compare by value, so a time that has not moved leaves
                            // the cell alone.
                            if ((DateTime)table.Rows[i][19] != book.CreateTime)
                                table.Rows[i][19] = book.CreateTime;
                            if ((DateTime)table.Rows[i][20] != book.CalledTime)
                                table.Rows[i][20] = book.CalledTime;
                            if ((DateTime)table.Rows[i][21] != book.StartTime)
                                table.Rows[i][21] = book.StartTime;
                            if ((DateTime)table.Rows[i][22] != book.EndTime)
                                table.Rows[i][22] = book.EndTime;
                            if ((int)table.Rows[i][23] != book.StepID)
                                table.Rows[i][23] = book.StepID;
                            if ((EErrorCode)table.Rows[i][24] != book.ErrorCode)
                                table.Rows[i][24] = book.ErrorCode;
                            if ((table.Rows[i][25] as string) != book.Remark)
                                table.Rows[i][25] = book.Remark;
                            if ((table.Rows[i][26] as string) != book.Reserved1)
                                table.Rows[i][26] = book.Reserved1;
                            if ((table.Rows[i][27] as string) != book.Reserved2)
                                table.Rows[i][27] = book.Reserved2;
                            if ((table.Rows[i][28] as string) != book.Reserved3)
                                table.Rows[i][28] = book.Reserved3;
                            // The step books are flattened to one comma-separated string using
                            // each value's ToString, and compared as a whole string.
                            string stepbooks = string.Join(", ", book.StepBookDic.Values);
                            if ((string)table.Rows[i][29] != stepbooks)
                                table.Rows[i][29] = stepbooks;
                            // Records the ID so later duplicates are dropped and the append pass
                            // skips this book.
                            taskIDRemap.Add(id, true);
                        }
                        else
                        {
                            table.Rows.RemoveAt(i);
                        }
                    }
                    else
                    {
                        // The task is no longer in the source, so its row is removed.
                        table.Rows.RemoveAt(i);
                    }
                }
                // Appends books that had no row yet; matching uses the book's TaskID, the same
                // value the first pass read from column 3.
                foreach (var item in CTaskManagement.Instance.m_TaskBookCDic.Values)
                {
                    if (taskIDRemap.ContainsKey(item.TaskID)) continue;
                    // Values must follow UpdateHeader's column order exactly; Rows.Add assigns
                    // them by position, and a value that cannot be converted to its column's type
                    // throws.
                    table.Rows.Add(new object[] {
                        item.OrderID,
                        item.ParentOrderID,
                        item.PrevOrderID,
                        item.TaskID,
                        item.BookID,
                        item.BookType,
                        item.BookState,
                        item.BookTemplateBehavior,
                        item.BookCanRun,
                        item.HasNextBook,
                        item.NextBookID,
                        item.NextDefaultBookID,
                        item.NextSpecialBookID,
                        item.Carrier,
                        item.CarrierType,
                        item.Token,
                        item.Priority,
                        item.WareHouse,
                        item.StationID,
                        item.CreateTime,
                        item.CalledTime,
                        item.StartTime,
                        item.EndTime,
                        item.StepID,
                        item.ErrorCode,
                        item.Remark,
                        item.Reserved1,
                        item.Reserved2,
                        item.Reserved3,
                        string.Join(", ",item.StepBookDic.Values)
                    });
                }
            }
            /// <summary>
            /// Builds the empty 30-column table for this view; column headers are the display names
            /// shown in the grid.
            /// </summary>
            public override DataTable UpdateHeader()
            {
                DataTable result = new DataTable();
                // Naming the table after Type is what lets UpdateData accept it later.
                result.TableName = this.Type.ToString();
                result.Columns.Add("订单号", typeof(string));
                result.Columns.Add("父订单号", typeof(string));
                result.Columns.Add("前置订单号", typeof(string));
                result.Columns.Add("任务号", typeof(string));
                result.Columns.Add("任务簿号", typeof(string));
                result.Columns.Add("任务簿类型", typeof(int));
                result.Columns.Add("任务簿状态", typeof(ETaskBookState));
                result.Columns.Add("任务模板行为码", typeof(int));
                result.Columns.Add("可执行", typeof(bool));
                result.Columns.Add("是否有下一步", typeof(bool));
                result.Columns.Add("下一步", typeof(string));
                result.Columns.Add("正常下一步", typeof(string));
                result.Columns.Add("特殊下一步", typeof(string));
                result.Columns.Add("小车", typeof(int));
                result.Columns.Add("小车类型", typeof(int));
                result.Columns.Add("小车任务凭证", typeof(int));
                result.Columns.Add("优先级", typeof(int));
                result.Columns.Add("库位号", typeof(string));
                result.Columns.Add("活动站点", typeof(int));
                result.Columns.Add("创建时间", typeof(DateTime));
                result.Columns.Add("请求时间", typeof(DateTime));
                result.Columns.Add("开始时间", typeof(DateTime));
                result.Columns.Add("结束时间", typeof(DateTime));
                result.Columns.Add("步骤号", typeof(int));
                result.Columns.Add("错误码", typeof(EErrorCode));
                result.Columns.Add("备注", typeof(string));
                result.Columns.Add("保留1", typeof(string));
                result.Columns.Add("保留2", typeof(string));
                result.Columns.Add("保留3", typeof(string));
                result.Columns.Add("步骤簿", typeof(string));
                return result;
            }
        }

        /// <summary>
        /// Adapter for the station relation view, mirroring CSyetemVariables.StationIDRelatedDic
        /// keyed by station ID in column 0.
        /// </summary>
        private class GridViewContent02 : GridViewContent
        {
            public GridViewContent02()
            {
                Type = StatusType.活动站点关联;
            }
            public override void OnDispose()
            {

            }
            /// <summary>
            /// Same keep, refresh, drop and append reconcile as the task book view, keyed by
            /// integer station ID.
            /// </summary>
            public override void UpdateData(DataTable table)
            {
                if (table == null) return;
                if (table.TableName != this.Type.ToString()) return;
                Dictionary<int, bool> stationIDRemap = new Dictionary<int, bool>();
                for (int i = table.Rows.Count - 1; i >= 0; i--)
                {
                    // Column 0 is typed int, so the cell unboxes directly to the station ID.
                    int id = (int)table.Rows[i][0];
                    if (CSyetemVariables.StationIDRelatedDic.ContainsKey(id))
                    {
                        if (!stationIDRemap.ContainsKey(id))
                        {
                            // Each comparison looks the entry up again by ID; the values compared
                            // and written are the current ones in the shared dictionary.
                            if ((int)table.Rows[i][1] != CSyetemVariables.StationIDRelatedDic[id].RelatedStationID1)
                            {
                                table.Rows[i][1] = CSyetemVariables.StationIDRelatedDic[id].RelatedStationID1;
                            }
                            if ((int)table.Rows[i][2] != CSyetemVariables.StationIDRelatedDic[id].RelatedVertex1)
                            {
                                table.Rows[i][2] = CSyetemVariables.StationIDRelatedDic[id].RelatedVertex1;
                            }
                            if ((int)table.Rows[i][3] != CSyetemVariables.StationIDRelatedDic[id].RelatedStationID2)
                            {
                                table.Rows[i][3] = CSyetemVariables.StationIDRelatedDic[id].RelatedStationID2;
                            }
                            if ((int)table.Rows[i][4] != CSyetemVariables.StationIDRelatedDic[id].RelatedVertex2)
                            {
                                table.Rows[i][4] = CSyetemVariables.StationIDRelatedDic[id].RelatedVertex2;
                            }
                            if ((int)table.Rows[i][5] != CSyetemVariables.StationIDRelatedDic[id].RelatedStationID3)
                            {
                                table.Rows[i][5] = CSyetemVariables.StationIDRelatedDic[id].RelatedStationID3;
                            }
                            if ((int)table.Rows[i][6] != CSyetemVariables.StationIDRelatedDic[id].RelatedVertex3)
                            {
                                table.Rows[i][6] = CSyetemVariables.StationIDRelatedDic[id].RelatedVertex3;
                            }
                            if ((table.Rows[i][7] as string) != CSyetemVariables.StationIDRelatedDic[id].Remark)
                            {
                                table.Rows[i][7] = CSyetemVariables.StationIDRelatedDic[id].Remark;
                            }
                            if ((table.Rows[i][8] as string) != CSyetemVariables.StationIDRelatedDic[id].Reserved1)
                            {
                                table.Rows[i][8] = CSyetemVariables.StationIDRelatedDic[id].Reserved1;
                            }
                            if ((table.Rows[i][9] as string) != CSyetemVariables.StationIDRelatedDic[id].Reserved2)
                            {
                                table.Rows[i][9] = CSyetemVariables.StationIDRelatedDic[id].Reserved2;
                            }
                            if ((table.Rows[i][10] as string) != CSyetemVariables.StationIDRelatedDic[id].Reserved3)
                            {
                                table.Rows[i][10] = CSyetemVariables.StationIDRelatedDic[id].Reserved3;
                            }
                            // Marks the station as present so duplicates are dropped and the
                            // append pass skips it.
                            stationIDRemap.Add(id, true);
                        }
                        else
                        {
                            // Duplicate station row: removed, and the continue moves to the next
                            // lower index.
                            table.Rows.RemoveAt(i);
                            continue;
                        }
                    }
                    else
                    {
                        table.Rows.RemoveAt(i);
                    }
                }
                // Adds stations missing from the table; skipping uses the entry's StationID, the
                // same value the first pass read from column 0.
                foreach (var item in CSyetemVariables.StationIDRelatedDic.Values)
                {
                    if (stationIDRemap.ContainsKey(item.StationID)) continue;
                    // Eleven values in the same order as the header columns.
                    table.Rows.Add(new object[]{
                            item.StationID,
                            item.RelatedStationID1,
                            item.RelatedVertex1,
                            item.RelatedStationID2,
                            item.RelatedVertex2,
                            item.RelatedStationID3,
                            item.RelatedVertex3,
                            item.Remark,
                            item.Reserved1,
                            item.Reserved2,
                            item.Reserved3
                        });
                }
            }
            /// <summary>
            /// Builds the empty 11-column table: a station, three pairs of related station and
            /// vertex, remark and three reserved fields.
            /// </summary>
            public override DataTable UpdateHeader()
            {
                DataTable result = new DataTable();
                result.TableName = this.Type.ToString();
                result.Columns.Add("活动站点", typeof(int));
                result.Columns.Add("关联活动站点1", typeof(int));
                result.Columns.Add("关联导航点1", typeof(int));
                result.Columns.Add("关联活动站点2", typeof(int));
                result.Columns.Add("关联导航点2", typeof(int));
                result.Columns.Add("关联活动站点3", typeof(int));
                result.Columns.Add("关联导航点3", typeof(int));
                result.Columns.Add("备注", typeof(string));
                result.Columns.Add("保留1", typeof(string));
                result.Columns.Add("保留2", typeof(string));
                result.Columns.Add("保留3", typeof(string));
                return result;
            }
        }

        /// <summary>
        /// Adapter for the behavior code view, mirroring CSyetemVariables.BehaviorDic keyed by
        /// integer code in column 0.
        /// </summary>
        private class GridViewContent03 : GridViewContent
        {
            public GridViewContent03()
            {
                Type = StatusType.行为码;
            }
            public override void OnDispose()
            {

            }
            /// <summary>
            /// Same reconcile pattern: refresh matching rows cell by cell, drop duplicates and
            /// codes no longer in the dictionary, then append new codes.
            /// </summary>
            public override void UpdateData(DataTable table)
            {
                if (table == null) return;
                if (table.TableName != this.Type.ToString()) return;
                Dictionary<int, bool> behaviorRemap = new Dictionary<int, bool>();
                for (int i = table.Rows.Count - 1; i >= 0; i--)
                {
                    // The behavior code in column 0 is the dictionary key used for the lookup.
                    int id = (int)table.Rows[i][0];
                    if (CSyetemVariables.BehaviorDic.ContainsKey(id))
                    {
                        if (!behaviorRemap.ContainsKey(id))
                        {
                            if ((table.Rows[i][1] as string) != CSyetemVariables.BehaviorDic[id].Value)
                            {
                                table.Rows[i][1] = CSyetemVariables.BehaviorDic[id].Value;
                            }
                            if ((int)table.Rows[i][2] != CSyetemVariables.BehaviorDic[id].Type)
                            {
                                table.Rows[i][2] = CSyetemVariables.BehaviorDic[id].Type;
                            }
                            if ((bool)table.Rows[i][3] != CSyetemVariables.BehaviorDic[id].Standard)
                            {
                                table.Rows[i][3] = CSyetemVariables.BehaviorDic[id].Standard;
                            }
                            if ((table.Rows[i][4] as string) != CSyetemVariables.BehaviorDic[id].DisplayMessage)
                            {
                                table.Rows[i][4] = CSyetemVariables.BehaviorDic[id].DisplayMessage;
                            }
                            if ((table.Rows[i][5] as string) != CSyetemVariables.BehaviorDic[id].remark)
                            {
                                table.Rows[i][5] = CSyetemVariables.BehaviorDic[id].remark;
                            }
                            if ((table.Rows[i][6] as string) != CSyetemVariables.BehaviorDic[id].Reserved1)
                            {
                                table.Rows[i][6] = CSyetemVariables.BehaviorDic[id].Reserved1;
                            }
                            if ((table.Rows[i][7] as string) != CSyetemVariables.BehaviorDic[id].Reserved2)
                            {
                                table.Rows[i][7] = CSyetemVariables.BehaviorDic[id].Reserved2;
                            }
                            if ((table.Rows[i][8] as string) != CSyetemVariables.BehaviorDic[id].Reserved3)
                            {
                                table.Rows[i][8] = CSyetemVariables.BehaviorDic[id].Reserved3;
                            }
                            // Marks the code as kept so later duplicates are dropped and the
                            // append pass skips it.
                            behaviorRemap.Add(id, true);
                        }
                        else
                        {
                            table.Rows.RemoveAt(i);
                            continue;
                        }
                    }
                    else
                    {
                        table.Rows.RemoveAt(i);
                    }
                }
                foreach (var item in CSyetemVariables.BehaviorDic.Values)
                {
                    // Skips codes already kept, matching on the entry's Behavior value.
                    if (behaviorRemap.ContainsKey(item.Behavior)) continue;
                    table.Rows.Add(new object[]{
                            item.Behavior,
                            item.Value,
                            item.Type,
                            item.Standard,
                            item.DisplayMessage,
                            item.remark,
                            item.Reserved1,
                            item.Reserved2,
                            item.Reserved3
                        });
                }
            }
            /// <summary>
            /// Builds the empty 9-column table; column order must match the cell indexes and append
            /// array above.
            /// </summary>
            public override DataTable UpdateHeader()
            {
                DataTable result = new DataTable();
                result.TableName = this.Type.ToString();
                result.Columns.Add("行为码", typeof(int));
                result.Columns.Add("含义", typeof(string));
                result.Columns.Add("行为码类型", typeof(int));
                result.Columns.Add("是否是标准行为码", typeof(bool));
                result.Columns.Add("显示信息", typeof(string));
                result.Columns.Add("备注", typeof(string));
                result.Columns.Add("保留1", typeof(string));
                result.Columns.Add("保留2", typeof(string));
                result.Columns.Add("保留3", typeof(string));
                return result;
            }
        }

        /// <summary>
        /// Adapter for the warehouse type view, whose rows come from
        /// CSyetemVariables.WareHouseTypeList.
        /// </summary>
        private class GridViewContent04 : GridViewContent
        {
            public GridViewContent04()
            {
                Type = StatusType.库位类型;
            }
            public override void OnDispose()
            {

            }
            /// <summary>
            /// After the null and table-name guards this returns without touching rows, so the grid
            /// keeps the rows filled in by UpdateHeader when the view was selected.
            /// </summary>
            public override void UpdateData(DataTable table)
            {
                if (table == null) return;
                if (table.TableName != this.Type.ToString()) return;

            }
            private void ContainsType()
            {
            }
            /// <summary>
            /// Unlike the other views, this header method also fills the rows, one per entry in
            /// WareHouseTypeList, so the contents are read each time the view is selected.
            /// </summary>
            public override DataTable UpdateHeader()
            {
                DataTable result = new DataTable();
                result.TableName = this.Type.ToString();
                result.Columns.Add("库位类型", typeof(string));
                result.Columns.Add("步骤模板ID", typeof(string));
                result.Columns.Add("任务簿行为", typeof(int));
                result.Columns.Add("备注", typeof(string));
                result.Columns.Add("保留1", typeof(string));
                result.Columns.Add("保留2", typeof(string));
                result.Columns.Add("保留3", typeof(string));
                foreach (PMS_bas_WarehouseType item in CSyetemVariables.WareHouseTypeList)
                {
                    // Seven values in the order of the columns added just above.
                    result.Rows.Add(new object[]{
                            item.WarehouseType,
                            item.StepBookTemplateID,
                            item.BookTemplateBehavior,
                            item.Remark,
                            item.Reserved1,
                            item.Reserved2,
                            item.Reserved3
                        });
                }
                return result;
            }
        }

        /// <summary>
        /// Adapter for the waiting carrier view, mirroring CGlobalData.m_NeedAppendCarrier keyed by
        /// carrier number in column 0.
        /// </summary>
        private class GridViewContent05 : GridViewContent
        {
            public GridViewContent05()
            {
                Type = StatusType.待续接任务;
            }
            public override void OnDispose()
            {

            }
            /// <summary>
            /// Same reconcile pattern over carriers: refresh token, order ID and the two times,
            /// drop rows whose carrier has left the dictionary or repeats, then append new
            /// carriers.
            /// </summary>
            public override void UpdateData(DataTable table)
            {
                if (table == null) return;
                if (table.TableName != this.Type.ToString()) return;
                Dictionary<int, bool> carrierRemap = new Dictionary<int, bool>();
                for (int i = table.Rows.Count - 1; i >= 0; i--)
                {
                    int id = (int)table.Rows[i][0];
                    NeedAppendCarrier carrier;
                    // One lookup per row; the fetched entry supplies every cell compared below.
                    if (CGlobalData.m_NeedAppendCarrier.TryGetValue(id, out carrier))
                    {
                        if (!carrierRemap.ContainsKey(id))
                        {
                            if ((int)table.Rows[i][1] != carrier.Token)
                            {
                                table.Rows[i][1] = carrier.Token;
                            }
                            // Column 2 holds the order ID; the header labels it as the previous
                            // order number.
                            if ((string)table.Rows[i][2] != carrier.OrderID)
                            {
                                table.Rows[i][2] = carrier.OrderID;
                            }
                            if ((DateTime)table.Rows[i][3] != carrier.LaskCheckTime)
                            {
                                table.Rows[i][3] = carrier.LaskCheckTime;
                            }
                            if ((DateTime)table.Rows[i][4] != carrier.StartWaitTime)
                            {
                                table.Rows[i][4] = carrier.StartWaitTime;
                            }
                            carrierRemap.Add(id, true);
                        }
                        else
                        {
                            table.Rows.RemoveAt(i);
                            continue;
                        }
                    }
                    else
                    {
                        table.Rows.RemoveAt(i);
                    }
                }
                foreach (var item in CGlobalData.m_NeedAppendCarrier.Values)
                {
                    // Skips carriers already kept in the first pass, matching on the entry's
                    // Carrier value.
                    if (carrierRemap.ContainsKey(item.Carrier)) continue;
                    table.Rows.Add(new object[]{
                            item.Carrier,
                            item.Token,
                            item.OrderID,
                            item.LaskCheckTime,
                            item.StartWaitTime
                        });
                }
            }
            /// <summary>
            /// Builds the empty 5-column table; column order matches the indexes used above.
            /// </summary>
            public override DataTable UpdateHeader()
            {
                DataTable result = new DataTable();
                result.TableName = this.Type.ToString();
                result.Columns.Add("小车", typeof(int));
                result.Columns.Add("小车任务凭证", typeof(int));
                result.Columns.Add("前置订单号", typeof(string));
                result.Columns.Add("检查时间", typeof(DateTime));
                result.Columns.Add("插入时间", typeof(DateTime));
                return result;
            }
        }

        /// <summary>
        /// Adapter for the task-to-vehicle binding view, mirroring
        /// CTaskCarrierManager.Instance.m_TaskCarrier keyed by carrier in column 0.
        /// </summary>
        private class GridViewContent06 : GridViewContent
        {
            public GridViewContent06()
            {
                Type = StatusType.任务AGV绑定;
            }
            public override void OnDispose()
            {

            }
            /// <summary>
            /// Same reconcile pattern: each bound carrier shows once, with its task ID and start
            /// time kept current.
            /// </summary>
            public override void UpdateData(DataTable table)
            {
                if (table == null) return;
                if (table.TableName != this.Type.ToString()) return;
                Dictionary<int, bool> carrierRemap = new Dictionary<int, bool>();
                for (int i = table.Rows.Count - 1; i >= 0; i--)
                {
                    int id = (int)table.Rows[i][0];
                    CTaskCarrier carrier;
                    // Rows for carriers no longer bound are removed in the else branch.
                    if (CTaskCarrierManager.Instance.m_TaskCarrier.TryGetValue(id, out carrier))
                    {
                        if (!carrierRemap.ContainsKey(id))
                        {
                            if ((string)table.Rows[i][1] != carrier.TaskID)
                            {
                                table.Rows[i][1] = carrier.TaskID;
                            }
                            if ((DateTime)table.Rows[i][2] != carrier.StartTime)
                            {
                                table.Rows[i][2] = carrier.StartTime;
                            }
                            carrierRemap.Add(id, true);
                        }
                        else
                        {
                            table.Rows.RemoveAt(i);
                            continue;
                        }
                    }
                    else
                    {
                        table.Rows.RemoveAt(i);
                    }
                }
                foreach (var item in CTaskCarrierManager.Instance.m_TaskCarrier.Values)
                {
                    // Appends carriers bound since the last pass, matching on the entry's Carrier
                    // value.
                    if (carrierRemap.ContainsKey(item.Carrier)) continue;
                    table.Rows.Add(new object[]{
                            item.Carrier,
                            item.TaskID,
                            item.StartTime
                        });
                }
            }
            /// <summary>
            /// Builds the empty 3-column table: carrier, task ID and start time.
            /// </summary>
            public override DataTable UpdateHeader()
            {
                DataTable result = new DataTable();
                result.TableName = this.Type.ToString();
                result.Columns.Add("小车", typeof(int));
                result.Columns.Add("任务号", typeof(string));
                result.Columns.Add("开始时间", typeof(DateTime));
                return result;
            }
        }

        /// <summary>
        /// Adapter for the order cancel request view, mirroring CGlobalData.g_NeedCancelOrder keyed
        /// by order ID string in column 0.
        /// </summary>
        private class GridViewContent07 : GridViewContent
        {
            public GridViewContent07()
            {
                Type = StatusType.订单取消请求;
            }
            public override void OnDispose()
            {

            }
            /// <summary>
            /// Same reconcile pattern with a string key; only the request time can change in a kept
            /// row.
            /// </summary>
            public override void UpdateData(DataTable table)
            {
                if (table == null) return;
                if (table.TableName != this.Type.ToString()) return;
                Dictionary<string, bool> cancelOrderIDRemap = new Dictionary<string, bool>();
                for (int i = table.Rows.Count - 1; i >= 0; i--)
                {
                    string id = (string)table.Rows[i][0];
                    CNeedCancelOrder cancel;
                    // An order whose cancel request is gone from the dictionary loses its row.
                    if (CGlobalData.g_NeedCancelOrder.TryGetValue(id, out cancel))
                    {
                        if (!cancelOrderIDRemap.ContainsKey(id))
                        {
                            if ((DateTime)table.Rows[i][1] != cancel.AddTime)
                            {
                                table.Rows[i][1] = cancel.AddTime;
                            }
                            cancelOrderIDRemap.Add(id, true);
                        }
                        else
                        {
                            table.Rows.RemoveAt(i);
                            continue;
                        }
                    }
                    else
                    {
                        table.Rows.RemoveAt(i);
                    }
                }
                foreach (var item in CGlobalData.g_NeedCancelOrder.Values)
                {
                    // Skips orders already kept, matching on the entry's OrderID.
                    if (cancelOrderIDRemap.ContainsKey(item.OrderID)) continue;
                    table.Rows.Add(new object[]{
                            item.OrderID,
                            item.AddTime
                        });
                }
            }
            /// <summary>
            /// Builds the empty 2-column table: order ID and request time.
            /// </summary>
            public override DataTable UpdateHeader()
            {
                DataTable result = new DataTable();
                result.TableName = this.Type.ToString();
                result.Columns.Add("订单号", typeof(string));
                result.Columns.Add("请求时间", typeof(DateTime));
                return result;
            }
        }

        /// <summary>
        /// Adapter for the task template view, mirroring CSyetemVariables.TaskBookTemplateDic with
        /// one row per template ID.
        /// </summary>
        private class GridViewContent08 : GridViewContent
        {
            public GridViewContent08()
            {
                Type = StatusType.任务模板;
            }
            public override void OnDispose()
            {

            }
            /// <summary>
            /// Same reconcile pattern; a kept row's content cell is rebuilt as a joined string each
            /// pass and rewritten only when the text changes.
            /// </summary>
            public override void UpdateData(DataTable table)
            {
                if (table == null) return;
                if (table.TableName != this.Type.ToString()) return;
                Dictionary<string, bool> templateIDRemap = new Dictionary<string, bool>();
                for (int i = table.Rows.Count - 1; i >= 0; i--)
                {
                    string id = (string)table.Rows[i][0];
                    if (CSyetemVariables.TaskBookTemplateDic.ContainsKey(id))
                    {

                        if (!templateIDRemap.ContainsKey(id))
                        {
                            // Joins the template's entries with ", " using each entry's ToString,
                            // so the cell shows the whole template on one line.
                            string books = string.Join(", ", CSyetemVariables.TaskBookTemplateDic[id].BookTemplateList);
                            if ((string)table.Rows[i][1] != books)
                            {
                                table.Rows[i][1] = books;
                            }
                            templateIDRemap.Add(id, true);
                        }
                        else
                        {
                            table.Rows.RemoveAt(i);
                            continue;
                        }
                    }
                    else
                    {
                        table.Rows.RemoveAt(i);
                    }
                }
                // The append pass keys each entry by the TemplateID of its first list element,
                // reading index 0, so each template list is expected to hold at least one entry.
                foreach (var item in CSyetemVariables.TaskBookTemplateDic.Values)
                {
                    if (templateIDRemap.ContainsKey(item.BookTemplateList[0].TemplateID)) continue;
                    table.Rows.Add(new object[]{
                            item.BookTemplateList[0].TemplateID,
                            string.Join(", ", item.BookTemplateList)
                        });
                }
            }
            /// <summary>
            /// Builds the empty 2-column table: template ID and joined content.
            /// </summary>
            public override DataTable UpdateHeader()
            {
                DataTable result = new DataTable();
                result.TableName = this.Type.ToString();
                result.Columns.Add("任务模板号", typeof(string));
                result.Columns.Add("内容", typeof(string));
                return result;
            }
        }

        /// <summary>
        /// Adapter for the step template view, mirroring CSyetemVariables.StepBookTemplateDic in
        /// the same way as the task template view.
        /// </summary>
        private class GridViewContent09 : GridViewContent
        {
            public GridViewContent09()
            {
                Type = StatusType.步骤模板;
            }
            public override void OnDispose()
            {

            }
            public override void UpdateData(DataTable table)
            {
                if (table == null) return;
                if (table.TableName != this.Type.ToString()) return;
                Dictionary<string, bool> templateIDRemap = new Dictionary<string, bool>();
                for (int i = table.Rows.Count - 1; i >= 0; i--)
                {
                    string id = (string)table.Rows[i][0];
                    if (CSyetemVariables.StepBookTemplateDic.ContainsKey(id))
                    {
                        if (!templateIDRemap.ContainsKey(id))
                        {
                            // Joins the step template list into one comma-separated string for
                            // comparison with the stored cell.
                            string books = string.Join(", ", CSyetemVariables.StepBookTemplateDic[id].StepBookTemplateList);
                            if ((string)table.Rows[i][1] != books)
                            {
                                table.Rows[i][1] = books;
                            }
                            templateIDRemap.Add(id, true);
                        }
                        else
                        {
                            table.Rows.RemoveAt(i);
                            continue;
                        }
                    }
                    else
                    {
                        table.Rows.RemoveAt(i);
                    }
                }
                foreach (var item in CSyetemVariables.StepBookTemplateDic.Values)
                {
                    // As in the task template view, the ID of a new row comes from the first
                    // element of the entry's list.
                    if (templateIDRemap.ContainsKey(item.StepBookTemplateList[0].TemplateID)) continue;
                    table.Rows.Add(new object[]{
                            item.StepBookTemplateList[0].TemplateID,
                            string.Join(", ", item.StepBookTemplateList)
                        });
                }
            }
            /// <summary>
            /// Builds the empty 2-column table: step template ID and joined content.
            /// </summary>
            public override DataTable UpdateHeader()
            {
                DataTable result = new DataTable();
                result.TableName = this.Type.ToString();
                result.Columns.Add("步骤模板号", typeof(string));
                result.Columns.Add("内容", typeof(string));
                return result;
            }
        }

        /// <summary>
        /// One value per view; each value's text serves as the table name, the drop-down menu text
        /// and the status label text, and InitialGridViewContents maps each value to its adapter.
        /// </summary>
        private enum StatusType
        {
            执行中任务,
            活动站点关联,
            行为码,
            库位类型,
            待续接任务,
            任务AGV绑定,
            订单取消请求,
            任务模板,
            步骤模板
        }

        /// <summary>
        /// Filled once on load by InitialGridViewContents; every StatusType value has an entry, so
        /// indexing by Status finds an adapter.
        /// </summary>
        private Dictionary<StatusType, GridViewContent> GridViewContents = null;

        #region System Code

        #region View Control

        /// <summary>
        /// Opens the single shared instance, or brings the existing one back from minimized and to
        /// the front.
        /// </summary>
        public static void ShowForm()
        {
            if (StaticForm == null)
            {
                StaticForm = new StatusForm();
                // Clears StaticForm when the window closes, so the next ShowForm creates a new
                // form instead of touching a disposed one.
                StaticForm.FormClosed += new FormClosedEventHandler(MainForm_FormClosed);
                StaticForm.Show();
            }
            else
            {
                if (StaticForm.WindowState == FormWindowState.Minimized)
                {
                    StaticForm.WindowState = FormWindowState.Normal;
                }
                StaticForm.Activate();
            }
        }

        /// <summary>
        /// Does nothing when no instance is open; closing raises FormClosed, which resets
        /// StaticForm.
        /// </summary>
        public static void CloseForm()
        {
            if (StaticForm != null)
            {
                StaticForm.Close();
            }
        }

        /// <summary>
        /// The one open instance, or null when none is shown.
        /// </summary>
        private static StatusForm StaticForm = null;

        #endregion

        #region Common

        /// <summary>
        /// The table bound to MainDGV for the current view; replaced and disposed on each view
        /// change.
        /// </summary>
        DataTable CurrentTable = null;
        /// <summary>
        /// Set by SetTips to its time argument.
        /// </summary>
        private int TipsCount = 0;


        /// <summary>
        /// Location and size of the form as last seen in the normal window state.
        /// </summary>
        private Rectangle RealBound = new Rectangle();
        /// <summary>
        /// The view on show; starts at the task book view and changes only through SetStatus.
        /// </summary>
        private StatusType Status = StatusType.执行中任务;

        #endregion

        public StatusForm()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Creates the adapters, sets grid display options, binds and fills the first table, then
        /// starts the refresh timer, so the first tick comes after a table exists.
        /// </summary>
        private void InitialDateGridView()
        {
            InitialGridViewContents();
            MainDGV.RowHeadersVisible = false;
            // Column widths follow the content of every cell, header included, so widths may shift
            // as rows change.
            MainDGV.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            MainDGV.AllowUserToResizeColumns = false;
            MainDGV.AllowUserToResizeRows = false;
            MainDGV.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            MainDGV.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            MainDGV.ScrollBars = ScrollBars.Both;
            UpdateHeaderData();
            UpdateMainData();
            // Timer interval is 1000 ms from the designer, so the grid is reconciled about once a
            // second.
            TmRenew.Start();
        }
        /// <summary>
        /// Builds one adapter per StatusType and hands each the form's grid.
        /// </summary>
        private void InitialGridViewContents()
        {
            GridViewContents = new Dictionary<StatusType, GridViewContent>();
            GridViewContents[StatusType.执行中任务] = new GridViewContent01();
            GridViewContents[StatusType.活动站点关联] = new GridViewContent02();
            GridViewContents[StatusType.行为码] = new GridViewContent03();
            GridViewContents[StatusType.库位类型] = new GridViewContent04();
            GridViewContents[StatusType.待续接任务] = new GridViewContent05();
            GridViewContents[StatusType.任务AGV绑定] = new GridViewContent06();
            GridViewContents[StatusType.订单取消请求] = new GridViewContent07();
            GridViewContents[StatusType.任务模板] = new GridViewContent08();
            GridViewContents[StatusType.步骤模板] = new GridViewContent09();

            foreach (GridViewContent item in GridViewContents.Values)
            {
                item.SetManager(MainDGV);
            }
        }
        /// <summary>
        /// Swaps in a fresh empty table for the current view. The grid is unbound first so it never
        /// points at a disposed table.
        /// </summary>
        private void UpdateHeaderData()
        {
            MainDGV.DataSource = null;
            if (CurrentTable != null)
            {
                CurrentTable.Dispose();
                CurrentTable = null;
            }
            // The new table carries the current view's name, which UpdateData checks before
            // filling.
            CurrentTable = GridViewContents[Status].UpdateHeader();
            MainDGV.DataSource = CurrentTable;
        }
        /// <summary>
        /// Fills or refreshes the bound table for the current view; any exception is reported and
        /// logged instead of leaving the timer handler.
        /// </summary>
        private void UpdateMainData()
        {
            try
            {
                GridViewContents[Status].UpdateData(CurrentTable);
            }
            catch (Exception ex)
            {
                // The message holds the exception text and stack trace, and is both shown and
                // written to the log.
                string errinfo= "内存数据显示异常" + ex.Message + "\r\n" + ex.StackTrace;
                // Stops the timer while the modal box is open so further ticks do not raise more
                // error boxes, then restarts it once the box is dismissed.
                TmRenew.Stop();
                MessageBox.Show(errinfo);
                TmRenew.Start();
                // Logged under the "FromError" category after the timer restarts.
                CLog.Instance.WriteLog("FromError", errinfo);
            }
        }
        #endregion

        #region Event Handle

        /// <summary>
        /// Each tick refreshes the current view's table in place.
        /// </summary>
        private void TmRenew_Tick(object sender, EventArgs e)
        {
            UpdateMainData();
        }

        /// <summary>
        /// Load order matters: bounds are recorded, the status label is set, the grid and timer are
        /// set up, and last the view items are added to the drop-down.
        /// </summary>
        private void SystemStatusForm_Load(object sender, EventArgs e)
        {
            UpdateReadBound();
            StartTips();
            InitialDateGridView();
            InitialStatus();
        }

        private void SystemStatusForm_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        /// <summary>
        /// Static so it can be attached in ShowForm; it clears the shared instance reference.
        /// </summary>
        private static void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            StaticForm = null;
        }

        private void SystemStatusForm_FormClosed(object sender, FormClosedEventArgs e)
        {

        }

        #endregion

        #region Tips

        private void StartTips()
        {
            UpdateStatusName();
        }
        /// <summary>
        /// Uses 2000 as the default time value.
        /// </summary>
        private void SetTips(string str, Color color)
        {
            SetTips(str, color, 2000);
        }
        /// <summary>
        /// Shows the text in the event label in the given color and stores the time in TipsCount.
        /// </summary>
        private void SetTips(string str, Color color, int time)
        {
            mlbStatusEvent.Text = str;
            mlbStatusEvent.ForeColor = color;
            TipsCount = time;
        }
        /// <summary>
        /// Shows the current view's enum name in the status strip label.
        /// </summary>
        private void UpdateStatusName()
        {
            mlbStatusName.Text = Status.ToString();
        }
        #endregion

        #region Bound Change
        /// <summary>
        /// Copies the window's current position and size into RealBound.
        /// </summary>
        private void UpdateReadBound()
        {
            RealBound.Location = this.Location;
            RealBound.Size = this.Size;
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Only the normal state is recorded, so minimizing or maximizing leaves the last
            // normal bounds in RealBound.
            if (WindowState == FormWindowState.Normal)
            {
                UpdateReadBound();
            }
        }
        #endregion

        /// <summary>
        /// Adds one menu item per StatusType value after the designer items (the top-most toggle
        /// and separator), each tagged with its enum value.
        /// </summary>
        private void InitialStatus()
        {
            Array statusValues = Enum.GetValues(typeof(StatusType));
            foreach (var value in statusValues)
            {
                ToolStripMenuItem menu = new ToolStripMenuItem(value.ToString());
                menu.Click += StatusItem_Click;
                // The boxed enum in Tag is what StatusItem_Click reads back to pick the view.
                menu.Tag = value;
                dropbtnStatus.DropDownItems.Add(menu);
            }
        }

        /// <summary>
        /// Ignores senders that are not menu items or whose Tag is not a StatusType.
        /// </summary>
        private void StatusItem_Click(object sender, EventArgs e)
        {
            if (sender is ToolStripMenuItem)
            {
                ToolStripMenuItem menu = sender as ToolStripMenuItem;
                if (menu.Tag is StatusType)
                {
                    SetStatus((StatusType)menu.Tag);
                }
            }
        }

        /// <summary>
        /// Switches the view: updates the label, builds and binds the new empty table, then fills
        /// it at once instead of waiting for the next tick.
        /// </summary>
        private void SetStatus(StatusType status)
        {
            // Picking the view already shown keeps the current table as it is.
            if (Status == status) return;
            Status = status;
            UpdateStatusName();
            UpdateHeaderData();
            UpdateMainData();
        }

        /// <summary>
        /// Flips the window's always-on-top state and mirrors it in the menu check mark.
        /// </summary>
        private void ToolMenuTopMost_Click(object sender, EventArgs e)
        {
            TopMost = !TopMost;
            ToolMenuTopMost.Checked = TopMost;
        }

        private void MainDGV_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

        }
    }
}
