/*
 * Mirrors the local order table into the MariaDB order table. LoopProcess first checks the MariaDB
 * connection. When the connection is down it sleeps for five minutes. When it is up, it calls
 * SyncOrder only if ExistDB.ExistOrderData returns true. SyncOrder inserts local orders that
 * MariaDB lacks and updates changed fields of those it already has. It then deletes MariaDB rows
 * whose OrderID was not in the local list. The local table is the source of truth, and the only
 * state kept between calls is the last connection result.
 */
using System.Collections.Generic;
using PmsCoreDB;
using PmsCoreDB.Model;
using mariadbManager;
using mariadbManager.Model;
using mariadbManager.DBUtility;
using Pms.EventHost;
using mariadbManager.DBCheck;
using System.Threading;

namespace Pms.BussinessLibrary
{
    public sealed class CAGVSOrderSync
    {
        /// <summary>
        /// Result of the last connection check; it starts true and is overwritten at the start of
        /// every LoopProcess call.
        /// </summary>
        private bool _bHasMariadb = true;
        public CAGVSOrderSync()
        {

        }
        /// <summary>
        /// One pass of the sync loop, meant to be called repeatedly; when MariaDB is unreachable it
        /// blocks the calling thread for the whole sleep before returning.
        /// </summary>
        public void LoopProcess()
        {
            _bHasMariadb = DbHelperMySQL.CheckConnect();
            if (!_bHasMariadb)
            {
                Thread.Sleep(300 * 1000); //5分钟
            }
            else
            {

                // When the existence check fails, the pass returns at once without touching either
                // database.
                if (ExistDB.ExistOrderData())
                {

                    SyncOrder();
                }
            }

        }
        /// <summary>
        /// Two phases that must run in this order: upsert every local order while recording its
        /// OrderID, then delete every MariaDB order not recorded in the first phase.
        /// </summary>
        public void SyncOrder()     //将LOCAl 中订单同步到MARIA
        {
            // The empty filter loads every local order as a snapshot; orders added locally after
            // this call are picked up on the next pass.
            List<PMS_mid_OrderData> DBOrderDataList = DBHost.Instance.OrderData.GetModelList("");
            // Keep-list of OrderIDs seen locally; only key presence matters, and the deletion
            // phase reads it.
            Dictionary<string, bool> OrderDic = new Dictionary<string, bool>();
            foreach (PMS_mid_OrderData sDBOrder in DBOrderDataList)
            {
                bool _bUpdate = false;
                // Lookup by OrderID; null means the order is new to MariaDB and takes the insert
                // branch.
                t_porderdata sdbPOrderdata = CMariadbHost.Instance.Orderdata.GetModel(sDBOrder.OrderID);
                if (sdbPOrderdata != null)//Mariadb有相同订单编号，更新
                {
                    // Each field is compared separately, and a differing field is copied from
                    // local and marks the row dirty, so an unchanged order causes no Update call.
                    // Some names differ between the two models: OrderState maps to State and
                    // CalledTime to RequsetTime.
                    if (sdbPOrderdata.TaskID != sDBOrder.TaskID)
                    {
                        sdbPOrderdata.TaskID = sDBOrder.TaskID;
                        _bUpdate = true;
                    }
                    if (sdbPOrderdata.Carrier != sDBOrder.Carrier)
                    {
                        sdbPOrderdata.Carrier = sDBOrder.Carrier;
                        _bUpdate = true;
                    }
                    if (sdbPOrderdata.CarrierType != sDBOrder.CarrierType)
                    {
                        sdbPOrderdata.CarrierType = sDBOrder.CarrierType;
                        _bUpdate = true;
                    }
                    if (sdbPOrderdata.State != sDBOrder.OrderState)
                    {
                        sdbPOrderdata.State = sDBOrder.OrderState;
                        _bUpdate = true;
                    }
                    if (sdbPOrderdata.PosArr != sDBOrder.PosArr)
                    {
                        sdbPOrderdata.PosArr = sDBOrder.PosArr;
                        _bUpdate = true;
                    }
                    if (sdbPOrderdata.OrderType != sDBOrder.OrderType)
                    {
                        sdbPOrderdata.OrderType = sDBOrder.OrderType;
                        _bUpdate = true;
                    }
                    if (sdbPOrderdata.RequsetTime != sDBOrder.CalledTime)
                    {
                        sdbPOrderdata.RequsetTime = sDBOrder.CalledTime;
                        _bUpdate = true;
                    }
                    if (sdbPOrderdata.CreateTime != sDBOrder.CreateTime)
                    {
                        sdbPOrderdata.CreateTime = sDBOrder.CreateTime;
                        _bUpdate = true;
                    }
                    if (sdbPOrderdata.StartTime != sDBOrder.StartTime)
                    {
                        sdbPOrderdata.StartTime = sDBOrder.StartTime;
                        _bUpdate = true;
                    }
                    if (sdbPOrderdata.EndTime != sDBOrder.EndTime)
                    {
                        sdbPOrderdata.EndTime = sDBOrder.EndTime;
                        _bUpdate = true;
                    }
                    if (sdbPOrderdata.ErrorCode != sDBOrder.ErrorCode)
                    {
                        sdbPOrderdata.ErrorCode = sDBOrder.ErrorCode;
                        _bUpdate = true;
                    }
                    if (sdbPOrderdata.DisplayMessage != sDBOrder.DisplayMessage)
                    {
                        sdbPOrderdata.DisplayMessage = sDBOrder.DisplayMessage;
                        _bUpdate = true;
                    }
                    if (sdbPOrderdata.Remark != sDBOrder.Remark)
                    {
                        sdbPOrderdata.Remark = sDBOrder.Remark;
                        _bUpdate = true;
                    }
                    // Written once per order, and only when at least one of the thirteen compared
                    // fields differed.
                    if (_bUpdate)
                    {
                        CMariadbHost.Instance.Orderdata.Update(sdbPOrderdata);
                    }
                }
                else//Mariadb无相同订单编号，新增
                {
                    // The insert copies OrderID plus the same thirteen fields as the compare block
                    // above; a new synced field has to be added in both places.
                    sdbPOrderdata = new t_porderdata();
                    sdbPOrderdata.OrderID = sDBOrder.OrderID;
                    sdbPOrderdata.TaskID = sDBOrder.TaskID;
                    sdbPOrderdata.Carrier = sDBOrder.Carrier;
                    sdbPOrderdata.CarrierType = sDBOrder.CarrierType;
                    sdbPOrderdata.State = sDBOrder.OrderState;
                    sdbPOrderdata.PosArr = sDBOrder.PosArr;
                    sdbPOrderdata.OrderType = sDBOrder.OrderType;
                    sdbPOrderdata.RequsetTime = sDBOrder.CalledTime;
                    sdbPOrderdata.CreateTime = sDBOrder.CreateTime;
                    sdbPOrderdata.StartTime = sDBOrder.StartTime;
                    sdbPOrderdata.EndTime = sDBOrder.EndTime;
                    sdbPOrderdata.ErrorCode = sDBOrder.ErrorCode;
                    sdbPOrderdata.DisplayMessage = sDBOrder.DisplayMessage;
                    sdbPOrderdata.Remark = sDBOrder.Remark;

                    CMariadbHost.Instance.Orderdata.Add(sdbPOrderdata);
                }
                // Dictionary.Add throws ArgumentException if the same OrderID appears twice in the
                // local list, which ends the pass before the deletion phase runs.
                OrderDic.Add(sdbPOrderdata.OrderID, true);
            }

            //移除Mariadb中已经不存在的订单
            List<t_porderdata> sList = CMariadbHost.Instance.Orderdata.GetModelList("");
            // Example: local holds A and B while MariaDB holds A, B and C, so C is deleted. A
            // direct call with an empty local table deletes every MariaDB order.
            foreach (var item in sList)
            {
                if (!OrderDic.ContainsKey(item.OrderID))
                {
                    CMariadbHost.Instance.Orderdata.Delete(item.OrderID);
                }
            }
        }
    }
}
