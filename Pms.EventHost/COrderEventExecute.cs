/*
 * Wraps order data in event arguments, hands them to the order event handler singleton, and turns
 * the handler's result flags into return values for the caller. Methods that take only an order ID
 * first load the order row through DBHost; when no row is found they return a fixed value instead
 * of raising the event. IsOrderNeedCancel is the cancellation path: it checks the global
 * pending-cancel dictionary, may ask the carrier layer to cancel a move by token, and then reports
 * the outcome through OrderCancel. One instance is created on first use and shared by all callers.
 */
using System;
using System.Collections.Concurrent;

using Pms.EventLibrary.TaskEventArgs;
using ProjectManagingSystem;
using PmsCoreDB;
using PmsCoreDB.Model;
using Pms.Common;
using Pms.EventLibrary.TaskEvent;
using Pms.Common.Share;
using Pms.Common.TaskDBInterface;

namespace Pms.EventHost
{
    /// <summary>
    /// Stateless apart from the singleton fields, so every call works only on the data passed in or
    /// loaded by ID.
    /// </summary>
    public sealed class COrderEventExecute
    {
        ///<summary>
        ///唯一实例
        ///</summary>
        public static COrderEventExecute Instance
        {
            get
            {
                // Every access takes the lock, so two threads reaching the getter at the same time
                // still see only one instance.
                lock (m_instanceSyncLock)
                {
                    if (m_instance == null)
                    {
                        m_instance = new COrderEventExecute();
                    }
                    return m_instance;
                }
            }
        }
        ///<summary>
        ///显式声明构造函数
        ///</summary>
        private COrderEventExecute()
        {
        }


        #region 订单级别事件

        /// <summary>
        /// Returns the handler's IsSuccessed flag; CTaskBookCreate.CheckOrderData treats false as a
        /// refusal to create any task for the order.
        /// </summary>
        public bool OrderBeginCreate(COrderData sOrderData)
        {
            P_OrderEventArgs args = new P_OrderEventArgs(sOrderData);
            COrderEventHandler.Instance.OnOrderBeginCreate(args);
            if (args.IsSuccessed)
            {                
                return true;
            }
            else
            {                
                return false;
            }            
        }

        public bool OrderAssignedCarrier(COrderData sOrderData)
        {
            P_OrderEventArgs args = new P_OrderEventArgs(sOrderData);
            COrderEventHandler.Instance.OnOrderAssignedCarrier(args);
            if (args.IsSuccessed)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Passes the handler's ExecuteCode through unchanged, so the meaning of each code is set
        /// by the handler rather than by this method.
        /// </summary>
        public int RestartHisOrderExecute(PMS_mid_OrderData sOrderModel)
        {
            P_RestartHisOrderExecuteEventArgs args = new P_RestartHisOrderExecuteEventArgs(new COrderData(sOrderModel));
            COrderEventHandler.Instance.OnRestartHisOrderExecute(args);
            return args.ExecuteCode;
        }

        /// <summary>
        /// CTaskBookCreate.GetTaskTemplateID relies on this result; false there stops template
        /// selection for the order.
        /// </summary>
        public bool OrderTemplateSelecting(COrderData sOrderData)
        {
            P_OrderEventArgs args = new P_OrderEventArgs(sOrderData);
            COrderEventHandler.Instance.OnOrderTemplateSelecting(args);
            if (args.IsSuccessed)
            {
                return true;
            }
            else
            {
                return false;
            }            
        }

        public bool OrderStarted(COrderData sOrderData)
        {
            P_OrderEventArgs args = new P_OrderEventArgs(sOrderData);
            COrderEventHandler.Instance.OnOrderStarted(args);
            if (args.IsSuccessed)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    
        /// <summary>
        /// Returns false at once when the order is not in g_NeedCancelOrder. With a positive token,
        /// the vehicle's move is cancelled first and the result follows CancelMove. With token 0 or
        /// below there is no move to stop, so the cancel event is raised as successful.
        /// </summary>
        public bool IsOrderNeedCancel(string OrderID,int Token = 0)
        {
            if (CGlobalData.g_NeedCancelOrder.ContainsKey(OrderID))
            {
                
                // Example: Token 7 takes this branch and calls CancelMove(7); Token 0 or -1 skips
                // the carrier layer entirely.
                if (Token > 0)
                {
                    string Msg = string.Format("OrderID = {0},Token = {1}", OrderID, Token);
                    CAgvsInterface.AppendTaskDebug("CancelMove", Msg, CAgvsInterface.EDebugLevel.DEBUG_LEVEL_MAX);
                    try
                    {
                        int result = 0;
                        //  调用下行模块 撤销正在执行的小车动作
                        if (CAgvsInterface.Instance.Carriers.CancelMove(Token, out result))
                        {                            
                            try
                            {
                                // True is returned after CancelMove succeeds, even when the cancel
                                // event below throws, because the vehicle has already stopped.
                                OrderCancel(OrderID, true);
                                CAgvsInterface.AppendTaskDebug("调用CancelMove成功", Msg, CAgvsInterface.EDebugLevel.DEBUG_LEVEL_MAX);
                                return true;

                            }
                            catch (Exception ex)
                            {
                                CAgvsInterface.AppendDebug("Error", "调用CancelMove成功，取消事件异常" + Msg + ex.ToString(), CAgvsInterface.EDebugLevel.DEBUG_LEVEL_MAX);
                                return true;
                            }
                        }
                        else
                        {
                            // The handler is told the cancel failed through CancelSuccess false,
                            // and the method falls through to return false.
                            OrderCancel(OrderID, false);
                            CAgvsInterface.AppendTaskDebug("调用CancelMove失败", Msg, CAgvsInterface.EDebugLevel.DEBUG_LEVEL_MAX);
                        }
                    }
                    catch(Exception ex)//调用CancelMove异常
                    {
                        OrderCancel(OrderID, false);
                        CAgvsInterface.AppendDebug("Error", "调用CancelMove异常" + Msg + ex.ToString(), CAgvsInterface.EDebugLevel.DEBUG_LEVEL_MAX);
                    }
                    // The dictionary entry is not removed on this path, whatever CancelMove
                    // returned.
                    return false;
                }
                else
                {
                    string Msg = string.Format("OrderID = {0},Token = {1}", OrderID, Token);
                    CAgvsInterface.AppendTaskDebug("取消任务成功", Msg, CAgvsInterface.EDebugLevel.DEBUG_LEVEL_MAX);
                    
                    try
                    {
                        // The event is raised before the entry is removed, so if OrderCancel
                        // throws, the entry stays and a later call tries again.
                        OrderCancel(OrderID, true);
                        CNeedCancelOrder removedOrder;
                        CGlobalData.g_NeedCancelOrder.TryRemove(OrderID, out removedOrder);

                        return true;

                    }
                    catch (Exception ex)
                    {
                        CAgvsInterface.AppendDebug("Error", "取消任务异常" + Msg + ex.ToString(), CAgvsInterface.EDebugLevel.DEBUG_LEVEL_MAX);
                    }
                    return false;
                }
                
            }
            else
            {
                return false;
            }
        }
                
        public bool OrderException(PMS_mid_OrderData sOrderDataModel)
        {
            COrderData sOrderData = new COrderData(sOrderDataModel);
            P_OrderEventArgs args = new P_OrderEventArgs(sOrderData);
            COrderEventHandler.Instance.OnOrderException(args);
            if (args.IsSuccessed)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// When the order row no longer exists, this returns true without raising the event, so a
        /// missing order counts as already handled. CancelSuccess reaches the handler through
        /// args.IsCancelSuccess.
        /// </summary>
        public bool OrderCancel(string OrderID,bool CancelSuccess)
        {
            PMS_mid_OrderData sOrderDataModel = DBHost.Instance.OrderData.GetModel(OrderID);
            if (sOrderDataModel != null)
            {
                COrderData sOrderData = new COrderData(sOrderDataModel);
                P_OrderEventArgs args = new P_OrderEventArgs(sOrderData);
                args.IsCancelSuccess = CancelSuccess;
                COrderEventHandler.Instance.OnOrderCanceled(args);
                if (args.IsSuccessed)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Same lookup pattern as OrderCancel: a missing order row returns true and no finished
        /// event is raised.
        /// </summary>
        public bool OrderFinished(string OrderID)
        {
            PMS_mid_OrderData sOrderDataModel = DBHost.Instance.OrderData.GetModel(OrderID);
            if (sOrderDataModel != null)
            {
                COrderData sOrderData = new COrderData(sOrderDataModel);
                P_OrderEventArgs args = new P_OrderEventArgs(sOrderData);
                COrderEventHandler.Instance.OnOrderFinished(args);
                if (args.IsSuccessed)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return true;
            }
        }
        /// <summary>
        /// 订单正在执行
        /// </summary>
        /// <param name="OrderID">订单号</param>
        /// <returns>0：正常状态; 1:出现异常情况，需要关小车回平衡</returns>
        public int Order_Executing(string OrderID)
        {
            // Returns the handler's ExecutingCode; a missing order row gives 0, the normal state
            // in the summary above.
            PMS_mid_OrderData sOrderDataModel = DBHost.Instance.OrderData.GetModel(OrderID);
            if (sOrderDataModel != null)
            {
                COrderData sOrderData = new COrderData(sOrderDataModel);
                p_Order_ExecutingEvent args = new p_Order_ExecutingEvent(sOrderData);
                COrderEventHandler.Instance.OnOrder_Executing(args);
                return args.ExecutingCode;
            }
            else
            {
                return 0; 
            }
        }
        /// <summary>
        /// Result codes: 0 when the handler succeeds, 1 when it reports failure, 2 when no order
        /// row exists for the ID.
        /// </summary>
        public int OrderCarrierRelease(string OrderID)
        {
            PMS_mid_OrderData sOrderDataModel = DBHost.Instance.OrderData.GetModel(OrderID);
            if (sOrderDataModel != null)
            {
                COrderData sOrderData = new COrderData(sOrderDataModel);
                P_OrderEventArgs args = new P_OrderEventArgs(sOrderData);
                COrderEventHandler.Instance.OnOrderCarrierNeedRelease(args);
                if (args.IsSuccessed)
                {
                    return 0;
                }
                else
                {
                    return 1;
                }
            }
            else
            {
                return 2;
            }
        }
        #endregion
        
        ///<summary>
        ///唯一实例
        ///</summary>
        private static COrderEventExecute m_instance;
        ///<summary>
        ///产生实例时锁定对象
        ///</summary>
        private static object m_instanceSyncLock = new Object();
    }
}
