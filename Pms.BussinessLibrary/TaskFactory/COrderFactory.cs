/*
 * Moves orders that are waiting to be created, and orders in AppendCreate, into WaitGenerateBook,
 * where the task book factory picks them up. LoopProcess runs GenerateTask first and then
 * GenerateAppendTask. Both read orders with a state filter followed by the configured
 * CreateOrderBy text, and both give an order a TaskID only when it has none. An order already
 * bound to a carrier is released only when that carrier is in the system, idle and holds no other
 * open order. Unbound orders are released one carrier type at a time.
 */
using PluginInterface;
using PmsCoreDB;
using PmsCoreDB.Model;
using Pms.EventHost;
using ProjectManagingSystem;
using Pms.Common.SystemConfig;
using System;
using System.Collections.Generic;
using System.Linq;
using Pms.Common.Utility;
using Pms.Common.TaskDBInterface;
using Pms.Common.SystemEnum;
using Pms.Common.Share;
using System.Collections.Concurrent;

namespace Pms.BussinessLibrary.TaskFactory
{
    //订单工厂。
    public sealed class COrderFactory:IOrderFactory
    {
        /// <summary>
        /// Rolling counter for the CreateTaskID suffix. It belongs to this instance alone.
        /// </summary>
        int _Num = 0;

        public COrderFactory()
        { 
            
        }

        ~COrderFactory()
        { 
            
        }


        public void LoopProcess()
        {
            GenerateTask();
            GenerateAppendTask();
        }

        public List<PMS_mid_OrderData> GetOrderData()
        {
            // The filter is the state condition, a space, then the configured CreateOrderBy text.
            // The row order this gives decides which order of a carrier or type GenerateTask meets
            // first.
            string strPrefix = "OrderState = " + (int)EOrderState.WaitCreateTask;
            strPrefix = strPrefix + " " + CConfigManager.Instance.SystemConfig.CreateOrderBy;
            return DBHost.Instance.OrderData.GetModelList(strPrefix);
        }

        public List<PMS_mid_OrderData> GetAppendOrderData()
        {

            string strPrefix = "OrderState = " + (int)EOrderState.AppendCreate;
            strPrefix = strPrefix + " " + CConfigManager.Instance.SystemConfig.CreateOrderBy;
            return DBHost.Instance.OrderData.GetModelList(strPrefix);
        }




        /// <summary>
        /// True when an order of exactly this CarrierType is already in WaitGenerateBook,
        /// WaitAssignCarrier or GenerateStepBook. GenerateTask then holds back a new unbound order
        /// of that type.
        /// </summary>
        private bool HasNeedCarrierTask(int CarrierType)
        {

            string strPrefix = string.Format(" OrderState in ({0},{1},{2}) and CarrierType = {3}",(int)EOrderState.WaitGenerateBook,(int)EOrderState.WaitAssignCarrier,(int)EOrderState.GenerateStepBook,CarrierType);

            var OrderList = DBHost.Instance.OrderData.GetModelList(strPrefix);
            if (OrderList.Count > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The ID is a 12-digit yyMMddHHmmss timestamp, the literal FF and a 5-digit counter. The
        /// counter is incremented first, so the first ID ends in 00001. Past 99999 it is reset to
        /// 0, and that ID ends in 00000.
        /// </summary>
        private string CreateTaskID()
        {
            _Num++;
            if (_Num > 99999)
            {
                _Num = 0;
            }
            return DateTime.Now.ToString("yyMMddHHmmss") + "FF" + _Num.ToString("00000");
        }



        private void GenerateAppendTask()
        {
           var OrderList = GetAppendOrderData();
           foreach (var OrderData in OrderList)
           {
               OrderData.OrderState = (int)EOrderState.WaitGenerateBook;
               if (OrderData.TaskID == "")
               {
                   OrderData.TaskID = CreateTaskID();
               }
               DBHost.Instance.OrderData.Update(OrderData);
           }
        }

        /// <summary>
        /// Orders are walked in CreateOrderBy order. Both collections below live only for this
        /// call, so every skip is forgotten by the next pass.
        /// </summary>
        private void GenerateTask()
        {
            var OrderList = GetOrderData();
            // Only the key is used: it marks a carrier type whose first unbound order has already
            // been looked at in this pass.
            ConcurrentDictionary<int, bool> HasAssignSameTypeOrder = new ConcurrentDictionary<int, bool>();
            // Holds carriers whose earlier order was deferred in this pass. Later orders for the
            // same carrier are skipped so that they cannot overtake it.
            List<int> WaitAssignCarrierIDList = new List<int>();
            foreach (var OrderData in OrderList)
            {
                if (OrderData.OrderCanCancel)
                {
                    if (COrderEventExecute.Instance.IsOrderNeedCancel(OrderData.OrderID))
                    {
                        
                        CTaskExceptionManager.Instance.OrderCancel_Exception(OrderData);
                        string msg = string.Format("OrderID = {0}",OrderData.OrderID);
                        CAgvsInterface.AppendTaskDebug("任务已取消-OrderFactory", msg, CAgvsInterface.EDebugLevel.Info);
                        continue;
                    }
                }

                //已经存在的订单
                if (OrderData.Carrier != CSystemDefault.SYS_DEFAULT_VALUE)
                {
                    ICarrier carrier = CAgvsInterface.Instance.Carriers.GetCarrier(OrderData.Carrier);
                    if (carrier == null)
                    {
                        string msg = string.Format("未查询到指定小车,不生成, orderID = {0}, Carrier = {1}", OrderData.OrderID, OrderData.Carrier);
                        CAgvsInterface.AppendDebug("Create", msg, CAgvsInterface.EDebugLevel.Debug);
                        continue;
                    }

                    // A carrier is added only after one of its orders is deferred below. An
                    // unknown carrier therefore does not block its later orders.
                    if (WaitAssignCarrierIDList.Contains(OrderData.Carrier))
                    {
                        string msg = string.Format("当任务不是最早的一个任务,不生成 orderID = {0}", OrderData.OrderID);
                        CAgvsInterface.AppendDebug("Create", msg, CAgvsInterface.EDebugLevel.Debug);
                        continue;
                    }

                    if (!carrier.InSystem)
                    {
                        WaitAssignCarrierIDList.Add(OrderData.Carrier);
                        string msg = string.Format("当任务小车不在系统中,不生成, orderID = {0}, Carrier = {1}", OrderData.OrderID,OrderData.Carrier);
                        CAgvsInterface.AppendDebug("Create", msg, CAgvsInterface.EDebugLevel.Debug);
                        continue;
                    }


                    if (carrier.SystemOrderState != (int)ECarrierState.WaitTask
                        && carrier.SystemOrderState != (int)ECarrierState.Free)
                    {

                        WaitAssignCarrierIDList.Add(OrderData.Carrier);
                        string msg = string.Format("当任务小车不在空闲状态,不生成, orderID = {0}, Carrier = {1},SystemOrderState = {2}", OrderData.OrderID, OrderData.Carrier,carrier.SystemOrderState);
                        CAgvsInterface.AppendDebug("Create", msg, CAgvsInterface.EDebugLevel.Debug);
                        continue;
                    }


                    // True when the carrier still owns another order in an open state; this order
                    // then waits.
                    if (CheckCarrierPrevTaskIsFinish(OrderData.Carrier))
                    {
                        WaitAssignCarrierIDList.Add(OrderData.Carrier);
                        string msg = string.Format("当任务小车正在执行其他任务,不生成, orderID = {0}, Carrier = {1}", OrderData.OrderID, OrderData.Carrier);
                        CAgvsInterface.AppendDebug("Create", msg, CAgvsInterface.EDebugLevel.Debug);
                        continue;
                    }



                    OrderData.OrderState = (int)EOrderState.WaitGenerateBook;
                    if (OrderData.TaskID == "")
                    {
                        OrderData.TaskID = CreateTaskID();
                    }
                    DBHost.Instance.OrderData.Update(OrderData);
                }
                else //新建订单
                {
                    // Only the first unbound order of each CarrierType is considered. Its key is
                    // added before the free-carrier check, so if that order is held back, later
                    // orders of the same type also wait for the next pass.
                    if (HasAssignSameTypeOrder.ContainsKey(OrderData.CarrierType))
                    {
                        continue;
                    }

                    HasAssignSameTypeOrder.TryAdd(OrderData.CarrierType, false);

                    if (HasFreeCarrier(OrderData.CarrierType))
                    {
                        if (HasNeedCarrierTask(OrderData.CarrierType))
                        {
                            continue;
                        }

                        OrderData.OrderState = (int)EOrderState.WaitGenerateBook;
                        if (OrderData.TaskID == "")
                        {
                            OrderData.TaskID = CreateTaskID();
                        }
                        DBHost.Instance.OrderData.UpdateState(OrderData, (int)EOrderState.WaitCreateTask);
                    }
                }
            }
        }

 

        private bool CheckCarrierPrevTaskIsFinish(int CarrierID)
        {
            // The order being checked is still in WaitCreateTask, which is not one of these four
            // states, so it never matches itself.
            string strPrefix = string.Format(" Carrier = {0} and OrderState  in ({1},{2},{3},{4}) ", CarrierID, (int)EOrderState.WaitGenerateBook, (int)EOrderState.WaitAssignCarrier, (int)EOrderState.WaitTask, (int)EOrderState.WaitCheck);
            var OrderList = DBHost.Instance.OrderData.GetModelList(strPrefix);
            if (OrderList.Count > 0)
            {
                return true;
            }
            return false;
        }



        /// <summary>
        /// CarrierType is a bitmask in which bit n stands for Carrier.Type n. Example: CarrierType
        /// 6 (binary 110) matches carriers of Type 1 and 2 but not Type 0. When
        /// CheckAgvsCarrierState is off, every type passes.
        /// </summary>
        private bool HasFreeCarrier(int CarrierType)
        {
            if (!CConfigManager.Instance.SystemConfig.CheckAgvsCarrierState)
            {
                return true;
            }

            foreach (var Carrier in CAgvsInterface.Instance.Carriers.Carriers)
            {
                if (Carrier.InSystem && Carrier.SystemOrderSource != (int)ECarrierOrderSource.AssignAssist)
                {
                    if (CarrierType == CSystemDefault.SYS_DEFAULT_VALUE)
                    {
                        return true;
                    }
                    int value = (CarrierType >> Carrier.Type) & 1;
                    if (value == 1)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

    }




}
