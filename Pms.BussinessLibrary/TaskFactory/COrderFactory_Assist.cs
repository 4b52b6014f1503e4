/*
 * Releases orders with a cross-type assist rule: when a carrier type is short of carriers, one of
 * its orders may be moved to another type that has spare ones. LoopProcess first releases every
 * order already bound to a carrier and every AppendCreate order to WaitGenerateBook. It then calls
 * GetTaskStatistics, which rebuilds per-type counts of carriers and open orders and releases at
 * most one unbound order per call. The statistics dictionary and the _Num TaskID counter are
 * instance state, and the dictionary is cleared and refilled on every call.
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
    public sealed class COrderFactory_Assist : IOrderFactory
    {
        /// <summary>
        /// Per-type snapshot rebuilt by GetTaskStatistics. The counts come from carriers and open
        /// orders; the limits and assist flags come from the AssistList config.
        /// </summary>
        class TaskStatistics
        {

            //是否允许支援其他小车
            bool _CanAssist = false;
            /// <summary>
            /// A type may lend carriers only when assist is enabled for it, it has at least
            /// AssistFreeLimit free carriers, none of its own orders are open and it has carriers
            /// at all. Example: a limit of 2 with 3 free, 0 orders and 5 total gives true; one open
            /// order makes it false.
            /// </summary>
            public bool CanAssist
            {
                get
                {
                    if (_CanAssist && FreeCarrierNum >= AssistFreeLimit && TaskNum == 0 && this.TotalCarrierNum > 0)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                set
                {
                    _CanAssist = value;
                }
            }

            /// <summary>
            /// More orders of this type may be released while free carriers outnumber its orders
            /// that are already past WaitCreateTask. Example: 3 free and 2 waiting gives true; 2
            /// free and 2 waiting gives false.
            /// </summary>
            public bool CanAddTask
            {
                get
                {
                    if (FreeCarrierNum > WaitAssignTask)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }


            //是否需要支援
            bool _NeedAssist = false;
            /// <summary>
            /// A type asks for help only when this is enabled, it has no free carriers and it has
            /// more than MinOrderNum_NeedAssist open orders. Example: a threshold of 2 with 3 open
            /// orders and 0 free gives true.
            /// </summary>
            public bool NeedAssist
            {
                get
                {
                    if (_NeedAssist && FreeCarrierNum <= 0 && TaskNum > MinOrderNum_NeedAssist)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                set
                {
                    _NeedAssist = value;
                }
            }
            /// <summary>
            /// The dictionary key. For carrier entries it is 2 to the power of the carrier's Type;
            /// for a type that has orders but no carriers it is the order's CarrierType.
            /// </summary>
            public int Type = 0;
            public int TotalCarrierNum = 0;
            /// <summary>
            /// Counts carriers that are in the system and not on an AssignAssist order; their
            /// working state is not looked at.
            /// </summary>
            public int FreeCarrierNum = 0;
            public List<int> FreeCarrierList = new List<int>();
            public int AssistFreeLimit = 0;
            /// <summary>
            /// Open orders of this type that are already past WaitCreateTask.
            /// </summary>
            public int WaitAssignTask = 0;
            /// <summary>
            /// All open orders of this type, including those still in WaitCreateTask.
            /// </summary>
            public int TaskNum = 0;

            public List<int> CarrierType_AssistFrom = new List<int>();
            public int MinOrderNum_NeedAssist = 0;
        }
        /// <summary>
        /// An order's CarrierType must equal a key exactly to be counted, so a CarrierType with
        /// several bits set gets its own entry with no carriers.
        /// </summary>
        Dictionary<int, TaskStatistics> TaskStatisticsDic = new Dictionary<int, TaskStatistics>();

        public COrderFactory_Assist()
        { 
    
        }

        int _Num = 0;

        /// <summary>
        /// The two releases run before the statistics are taken. The orders they move to
        /// WaitGenerateBook are therefore already counted in WaitAssignTask.
        /// </summary>
        public void LoopProcess()
        {
            GenerateTask();
            GenerateAppendTask();
            GetTaskStatistics();
        }

        public List<PMS_mid_OrderData> GetOrderData()
        {
            // Only orders already bound to a carrier are read here; unbound orders are left for
            // GetTaskStatistics.
            string strPrefix = "OrderState = " + (int)EOrderState.WaitCreateTask + " and Carrier != 0";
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
        /// The ID is a 12-digit timestamp, FF and a 5-digit counter. The counter is incremented
        /// first and is reset to 0 once it passes 99999.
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
         foreach( var OrderData in OrderList)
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
        /// Counts carriers per type bit, counts open orders per CarrierType, copies the assist
        /// config, then tries to release one order. Everything runs under one catch that only logs,
        /// so a release already saved stays in the database.
        /// </summary>
        private void GetTaskStatistics()
        {
            try
            {
                TaskStatisticsDic.Clear();
                foreach (var Carrier in CAgvsInterface.Instance.Carriers.Carriers)
                {

                    // Converts the carrier's type to its bit value, the form an order's
                    // CarrierType uses. Example: Type 3 gives key 8.
                    int Type = (int)Math.Pow(2, Carrier.Type);

                    if (TaskStatisticsDic.ContainsKey(Type))
                    {

                        TaskStatisticsDic[Type].TotalCarrierNum++;

                        if (Carrier.InSystem && Carrier.SystemOrderSource != (int)ECarrierOrderSource.AssignAssist)
                        {
                            TaskStatisticsDic[Type].FreeCarrierNum++;
                            TaskStatisticsDic[Type].FreeCarrierList.Add(Carrier.Index);

                        }
                    }
                    else
                    {
                        TaskStatistics TaskStatisticsData = new TaskStatistics();
                        if (Carrier.InSystem && Carrier.SystemOrderSource != (int)ECarrierOrderSource.AssignAssist)
                        {
                            TaskStatisticsData.FreeCarrierNum = 1;
                            TaskStatisticsData.FreeCarrierList.Add(Carrier.Index);

                        }
                        TaskStatisticsData.TotalCarrierNum = 1;
                        TaskStatisticsData.Type = Type;
                        TaskStatisticsDic.Add(TaskStatisticsData.Type, TaskStatisticsData);
                    }

                }

                // Reads open orders in all four pre-assignment states, highest OrderPriority first
                // and then earliest CalledTime. This order decides which order is released below.
                string strPrefix = string.Format(" OrderState in ({0},{1},{2},{3})  order by OrderPriority desc, CalledTime asc ", (int)EOrderState.WaitCreateTask, (int)EOrderState.WaitGenerateBook, (int)EOrderState.WaitAssignCarrier, (int)EOrderState.GenerateStepBook);
                var TaskList = DBHost.Instance.OrderData.GetModelList(strPrefix);
                if (TaskList.Count > 0)
                {
                    foreach (var Task in TaskList)
                    {
                        if (TaskStatisticsDic.ContainsKey(Task.CarrierType))
                        {
                            TaskStatisticsDic[Task.CarrierType].TaskNum++;
                            if (Task.OrderState != (int)EOrderState.WaitCreateTask)
                            {
                                TaskStatisticsDic[Task.CarrierType].WaitAssignTask++;
                            }
                        }
                        else
                        {
                            // This type has orders but no carriers. With zero carriers its
                            // CanAssist and CanAddTask stay false, so only NeedAssist can apply to
                            // it.
                            TaskStatistics TaskStatisticsData = new TaskStatistics();
                            TaskStatisticsData.TaskNum = 1;
                            TaskStatisticsData.Type = Task.CarrierType;
                            if (Task.OrderState != (int)EOrderState.WaitCreateTask)
                            {
                                TaskStatisticsData.WaitAssignTask = 1;
                            }
                            TaskStatisticsDic.Add(TaskStatisticsData.Type, TaskStatisticsData);

                        }

                    }

                }

                // Config reaches only types that already have an entry; AssistList rows for other
                // types are ignored this round.
                foreach (var Assist in CConfigManager.Instance.SystemConfig.AssistList)
                {
                    if (TaskStatisticsDic.ContainsKey(Assist.CarrierType))
                    {
                        TaskStatisticsDic[Assist.CarrierType].CanAssist = Assist.CanAssistOthers;
                        TaskStatisticsDic[Assist.CarrierType].AssistFreeLimit = Assist.FreeAgvNum_AssistOthers;
                        TaskStatisticsDic[Assist.CarrierType].NeedAssist = Assist.NeedAssist;
                        TaskStatisticsDic[Assist.CarrierType].CarrierType_AssistFrom = Assist.CarrierType_AssistFrom;
                        TaskStatisticsDic[Assist.CarrierType].MinOrderNum_NeedAssist = Assist.MinOrderNum_NeedAssist;

                    }
                }

                


                // Orders are walked in priority order and the loop stops after the first release,
                // so each call moves at most one order.
                if (TaskList.Count > 0)
                {
                    foreach (var Task in TaskList)
                    {

                        if (!TaskStatisticsDic.ContainsKey(Task.CarrierType))
                        {
                        }
                        else
                        {
                            TaskStatistics TaskData = TaskStatisticsDic[Task.CarrierType];
                            // An order that needs no help stays on its own type and is released
                            // only when CanAddTask holds; otherwise the loop goes on to the next
                            // order.
                            if (!TaskData.NeedAssist)
                            {

                                if(TaskData.CanAddTask)
                                {
                                    Task.OrderState = (int)EOrderState.WaitGenerateBook;
                                    if (Task.TaskID == "")
                                    {
                                        Task.TaskID = CreateTaskID();
                                    }
                                    DBHost.Instance.OrderData.UpdateState(Task, (int)EOrderState.WaitCreateTask);
                                    break;
                                }
                         
                            }
                            else
                            {
                                // An order that needs help is retyped to the first type in
                                // CarrierType_AssistFrom that has an entry and whose CanAssist
                                // holds. If no type qualifies, the order is left as it is and the
                                // next order is tried.
                                if (TaskData.CarrierType_AssistFrom != null && TaskData.CarrierType_AssistFrom.Count > 0)
                                {
                                    bool hasDeal = false;
                                    foreach( var val in TaskData.CarrierType_AssistFrom)
                                    {
                                        if (!TaskStatisticsDic.ContainsKey(val))
                                        {
                                            continue;
                                        }
                                        else
                                        {
                                            if (TaskStatisticsDic[val].CanAssist == false)
                                            {
                                                continue;
                                            }
                                            // The original type is kept only for the log line; the
                                            // saved order carries the helping type from here on.
                                            var OrigalType = Task.CarrierType;
                                            Task.CarrierType = val;
                                            Task.OrderState = (int)EOrderState.WaitGenerateBook;
                                            if (Task.TaskID == "")
                                            {
                                                Task.TaskID = CreateTaskID();
                                            }
                                            DBHost.Instance.OrderData.UpdateState(Task, (int)EOrderState.WaitCreateTask);

                                            string msg = string.Format("选择小车跨区支援OrderID = {0},被支援类型小车类型={1},支援小车类型为={2}", Task.OrderID, OrigalType, val);
                                            CAgvsInterface.AppendDebug("Assist", msg, CAgvsInterface.EDebugLevel.Info);
                                            hasDeal = true;
                                            break;
                                        }

                                    }

                                    // Also ends the outer order loop, which keeps releases to one
                                    // per call.
                                    if(hasDeal)
                                    {
                                        break;
                                    }

                                }
                            }

                        }
                    }

                }
            }
            catch (Exception ex)
            {
                string msg = "GetTaskStatistics Error：" + ex.Message + ex.StackTrace;
                CAgvsInterface.AppendDebug("Error", msg, CAgvsInterface.EDebugLevel.Info);
            }
        }

        private void GenerateTask()
        {
            var OrderList = GetOrderData();
            foreach (var OrderData in OrderList)
            {
                if (OrderData.OrderCanCancel)
                {
                    if (COrderEventExecute.Instance.IsOrderNeedCancel(OrderData.OrderID))
                    {

                        CTaskExceptionManager.Instance.OrderCancel_Exception(OrderData);
                        string msg = string.Format("OrderID = {0}", OrderData.OrderID);
                        CAgvsInterface.AppendTaskDebug("任务已取消-OrderFactory", msg, CAgvsInterface.EDebugLevel.Info);
                        continue;
                    }
                }

                //已经存在的订单
                if (OrderData.Carrier != CSystemDefault.SYS_DEFAULT_VALUE)
                {

                    OrderData.OrderState = (int)EOrderState.WaitGenerateBook;
                    if (OrderData.TaskID == "")
                    {
                        OrderData.TaskID = CreateTaskID();
                    }
                    DBHost.Instance.OrderData.Update(OrderData);
      
                }
            }
        }


        /// <summary>
        /// Tests bit Carrier.Type of CarrierType. Example: CarrierType 5 (binary 101) matches Types
        /// 0 and 2. SYS_DEFAULT_VALUE matches any carrier that is in the system and not on an
        /// AssignAssist order.
        /// </summary>
        private bool HasFreeCarrier(int CarrierType)
        {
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
