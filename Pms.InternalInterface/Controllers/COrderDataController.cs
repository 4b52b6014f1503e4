/*
 * Validates, stores and queries AGV transport orders, and also records the latest AGV position
 * reports. The paths that create an order (both OrderAdd overloads and the OrderAppend overload
 * taking a COrderInfo) run CheckNewOrder and only then insert through DBHost.Instance.OrderData,
 * while the ExistsOrderAdd overloads run the same check and stop there. Cancel and append-cancel
 * requests do not change order rows: they add or flag entries in the shared CGlobalData
 * dictionaries g_NeedCancelOrder and m_NeedAppendCarrier. Most public methods report through a
 * bool plus out strMsg and EFailCode, and the read methods return an empty list rather than null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Pms.InternalInterface.Enums;
using Pms.InternalInterface.Models;
using PmsCoreDB;
using Pms.Common.Utility;
using Pms.Common;
using Pms.Common.Share;
using PmsCoreDB.Model;
using ProjectManagingSystem;
using System.Data;
using Pms.Common.SystemEnum;

namespace Pms.InternalInterface.Controllers
{
    /// <summary>
    /// 订单数据控制
    /// </summary>
    public sealed class COrderDataController
    {       
        #region "创建订单"
        /// <summary>
        /// 新建订单
        /// </summary>
        /// <param name="OrderID">订单ID</param>
        /// <param name="PosArr">运输任务列表</param>
        /// <param name="PosArrLength">运输任务列表数</param>
        /// <param name="BookTemplateID">任务模板ID</param>
        /// <param name="strMsg">反馈信息</param>
        /// <param name="failCode">反馈代码</param>
        /// <returns>是否创建成功</returns>
        public bool OrderAdd(string OrderID, string[] PosArr, int PosArrLength, string BookTemplateID, out string strMsg, out EFailCode failCode)
        {
            // PosArr must be non-null here, because string.Join runs on it before any validation
            // does.
            string strdebug = string.Format("OrderDataController->OrderAdd1:OrderID ={0},posArr = [{1}],PosArrLength={2},BookTemplateID={3}", OrderID, string.Join("、", PosArr), PosArrLength, BookTemplateID);
            CAgvsInterface.AppendDebug("InternalInterface", strdebug, CAgvsInterface.EDebugLevel.Info);
            COrderInfo sOrderInfo = new COrderInfo();
            sOrderInfo.OrderID = OrderID;
            sOrderInfo.PosArr = PosArr;
            sOrderInfo.PosArrLength = PosArrLength;
            sOrderInfo.BookTemplateID = BookTemplateID;
            // CreateTime and CalledTime get the same moment, and state Wait puts the order in the
            // set GetDefaultOrder reads, ranked there by OrderPriority and then CalledTime.
            sOrderInfo.CreateTime = System.DateTime.Now;
            sOrderInfo.CalledTime = System.DateTime.Now;
            sOrderInfo.OrderState = EOrderState.Wait;//创建时状态为：等候生成

            // On rejection, strMsg and failCode are passed on exactly as CheckNewOrder set them,
            // and nothing is written.
            if (!this.CheckNewOrder(sOrderInfo, out strMsg, out failCode))
            {
                return false;
            }

            try
            {
                // A false return from Add maps to AddDBFailed, while an exception from building
                // the model or from the insert maps to Error with the exception text in strMsg.
                if (DBHost.Instance.OrderData.Add(sOrderInfo.GetDBModel()))
                {
                    failCode = EFailCode.Successed;
                    strMsg = "成功";
                    return true;
                }
                else
                {
                    failCode = EFailCode.AddDBFailed;
                    strMsg = "失败：任务添加失败，请尝试重新调用接口，如果还是失败联系AGV厂家解决！";
                    return false;
                }

            }
            catch (Exception ex)
            {
                failCode = EFailCode.Error;
                strMsg = ex.StackTrace+ex.ToString();
                return false;
            }

        }

        /// <summary>
        /// 新建订单
        /// </summary>
        /// <param name="sOrderInfo">订单信息</param>
        /// <param name="strMsg">反馈信息</param>
        /// <param name="failCode">反馈代码</param>
        /// <returns>是否创建成功</returns>
        public bool OrderAdd(COrderInfo sOrderInfo, out string strMsg, out EFailCode failCode)
        {
            // This overload takes a caller-built COrderInfo, so OrderState, CalledTime and
            // PrevOrderID stay as the caller set them.
            string strdebug = string.Format("OrderDataController->OrderAdd2:COrderInfo ={0}", sOrderInfo.ToString());
            CAgvsInterface.AppendDebug("InternalInterface", strdebug, CAgvsInterface.EDebugLevel.Info);
            if (!this.CheckNewOrder(sOrderInfo, out strMsg, out failCode))
            {
                return false;
            }
       
            // Only CreateTime is overwritten, and only after validation passes.
            sOrderInfo.CreateTime = System.DateTime.Now;
            try
            {
                if (DBHost.Instance.OrderData.Add(sOrderInfo.GetDBModel()))
                {
                    failCode = EFailCode.Successed;                    
                    strMsg = "成功";
                    return true;
                }
                else
                {
                    failCode = EFailCode.AddDBFailed;
                    strMsg = "失败：任务添加失败，请尝试重新调用接口，如果还是失败联系AGV厂家解决！";
                    return false;
                }
               
            }
            catch (Exception ex)
            {
                failCode = EFailCode.Error;
                strMsg = ex.StackTrace+ex.ToString();
                return false;
            }
        }

        /// <summary>
        /// 接受AGV反馈坐标信息
        /// </summary>
        /// <param name="agvId"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="angle"></param>
        /// <returns></returns>
        public bool SendLocation(int agvId, double x, double y, double angle)
        {
            string debugMsg = "";
            // The existing entry is changed in place, so any code holding that LocationInfo object
            // sees the new pose. The in-place property writes compile only because LocationInfo is
            // a reference type.
            if (CGlobalData.locationInfo.ContainsKey(agvId))
            {
                CGlobalData.locationInfo[agvId].X = x;
                CGlobalData.locationInfo[agvId].Y = y;
                CGlobalData.locationInfo[agvId].Angle = angle;
            }
            else
            {
                CGlobalData.LocationInfo info = new CGlobalData.LocationInfo();
                info.AgvID = agvId;
                info.X = x;
                info.Y = y;
                info.Angle = angle;
                // The first report for an AGV creates its entry, and the method returns true
                // whether it updated or inserted.
                CGlobalData.locationInfo.TryAdd(agvId, info);
            }
            // The received pose goes to the task debug log, not to the InternalInterface log the
            // order methods use.
            debugMsg = "AGV编号：" + agvId + ",坐标X=" + x + ",坐标Y=" + y + ",角度=" + angle;
            CAgvsInterface.AppendTaskDebug("接收的坐标信息", debugMsg, CAgvsInterface.EDebugLevel.Info);
            return true;
        }

        #endregion

        #region "Dockin/PalletOut"

        /// <summary>
        /// 检验新增任务参数是否正确（新建订单）
        /// </summary>
        /// <param name="OrderID">订单ID</param>
        /// <param name="PosArr">运输任务列表</param>
        /// <param name="PosArrLength">运输任务列表数</param>
        /// <param name="BookTemplateID">任务模板ID</param>
        /// <param name="strMsg">反馈信息</param>
        /// <param name="failCode">反馈代码</param>
        /// <returns>是否检验通过</returns>
        public bool ExistsOrderAdd(string OrderID, string[] PosArr, int PosArrLength, string BookTemplateID, out string strMsg, out EFailCode failCode)
        {
            // This builds the same COrderInfo as the first OrderAdd overload but only validates
            // it, and it logs at Debug level instead of Info.
            string strdebug = string.Format("OrderDataController->ExistsOrderAdd1:OrderID ={0},posArr = [{1}],PosArrLength={2},BookTemplateID={3}", OrderID, string.Join("、", PosArr), PosArrLength, BookTemplateID);
            CAgvsInterface.AppendDebug("InternalInterface", strdebug, CAgvsInterface.EDebugLevel.Debug);
            COrderInfo sOrderInfo = new COrderInfo();
            sOrderInfo.OrderID = OrderID;
            sOrderInfo.PosArr = PosArr;
            sOrderInfo.PosArrLength = PosArrLength;
            sOrderInfo.BookTemplateID = BookTemplateID;
            sOrderInfo.CreateTime = System.DateTime.Now;
            sOrderInfo.CalledTime = System.DateTime.Now;
            sOrderInfo.OrderState = EOrderState.Wait;//创建时状态为：等候生成

            if (!this.CheckNewOrder(sOrderInfo, out strMsg, out failCode))
            {
                return false;
            }

            // Success here means only that an insert would pass CheckNewOrder now. Nothing is
            // stored, so a later OrderAdd can still fail on a duplicate OrderID.
            failCode = EFailCode.Successed;
            strMsg = "成功";
            return true;

        }
        #endregion


        #region "ExistsOrder"
        /// <summary>
        /// 检验新增任务参数是否正确（订单信息）
        /// </summary>
        /// <param name="sOrderInfo">订单信息</param>
        /// <param name="strMsg">反馈信息</param>
        /// <param name="failCode">反馈代码</param>
        /// <returns>是否检验通过</returns>
        public bool ExistsOrderAdd(COrderInfo sOrderInfo, out string strMsg, out EFailCode failCode)
        {
            // The check-only form of the second OrderAdd overload. The caller's object is not
            // modified.
            string strdebug = string.Format("OrderDataController->ExistsOrderAdd2:COrderInfo ={0}", sOrderInfo.ToString());
            CAgvsInterface.AppendDebug("InternalInterface", strdebug, CAgvsInterface.EDebugLevel.Debug);
            if (!this.CheckNewOrder(sOrderInfo, out strMsg, out failCode))
            {
                return false;
            }

            failCode = EFailCode.Successed;
            strMsg = "成功";
            return true;
        }
        #endregion

        #region "OrderCancel"


        /// <summary>
        /// 取消订单
        /// </summary>
        /// <param name="OrderID">订单ID</param>
        /// <param name="strMsg">反馈信息</param>
        /// <param name="failCode">反馈代码</param>
        /// <returns>是否取消成功</returns>
        public bool OrderCancel(string OrderID, out string strMsg, out EFailCode failCode)
        {
            string strdebug = string.Format("OrderDataController->OrderCancel:OrderID ={0}", OrderID);
            CAgvsInterface.AppendDebug("InternalInterface", strdebug, CAgvsInterface.EDebugLevel.Info);

            CNeedCancelOrder NeedCancelOrder;
            // Only the live order table is searched, so an order that exists only in history
            // reports as not existing.
            PMS_mid_OrderData orderModel = DBHost.Instance.OrderData.GetModel(OrderID);

            // The rejections are checked in this order: missing, Abnormal, already Cancel (which
            // has its own code, OrderIsCanceled), then OrderCanCancel false, which means the AGV
            // is already carrying it.
            if (orderModel == null)
            {
                failCode = EFailCode.Failed;
                strMsg = string.Format("Order does not exist , cannot be cancelled。");
                return false;
            }
            else if (orderModel.OrderState == (int)EOrderState.Abnormal)
            {
                failCode = EFailCode.Failed;
                strMsg = string.Format("The order has been abnormal，cannot be cancelled。");
                return false;
            }
            else if (orderModel.OrderState == (int)EOrderState.Cancel)
            {
                failCode = EFailCode.OrderIsCanceled;
                strMsg = string.Format("The order has been cancelled。");
                return false;
            }
            else if (orderModel.OrderCanCancel == false)
            {
                failCode = EFailCode.Failed;
                strMsg = string.Format("Order 《{0}》，《{1}》, The agv is already in transit，Cancellation is not allowed，If there is a need to cancel，", OrderID, orderModel.Carrier);
                strMsg = strMsg + string.Format("Please go to Task AGV，Cancel with an offline button");
                return false;
            }

            // Acceptance only queues the request in g_NeedCancelOrder keyed by OrderID. A repeat
            // request keeps the first entry and its AddTime and still returns true.
            if (CGlobalData.g_NeedCancelOrder.ContainsKey(OrderID) == false)
            {
                NeedCancelOrder = new CNeedCancelOrder();
                NeedCancelOrder.OrderID = OrderID;
                NeedCancelOrder.AddTime = System.DateTime.Now;
                CGlobalData.g_NeedCancelOrder.TryAdd(OrderID, NeedCancelOrder);
                strMsg = string.Format("order 《{0}》,Successful acceptance of requests。", OrderID);
            }
            else
            {
                strMsg = string.Format("order 《{0}》,Repeated receipt of requests。", OrderID);
            }

            // An accepted request reports EFailCode.Default, not Successed, so callers should
            // judge success by the bool result.
            failCode = EFailCode.Default;

            return true;
        }
        #endregion

        #region "OrderAppend"
        /// <summary>
        /// 续接订单
        /// </summary>
        /// <param name="OrderID">前置订单ID</param>
        /// <param name="AppendOrderID">续接订单ID</param>
        /// <param name="strMsg">反馈信息</param>
        /// <param name="failCode">反馈代码</param>
        /// <returns>是否续接成功</returns>
        public bool OrderAppend(string OrderID, string AppendOrderID, out string strMsg, out EFailCode failCode)
        {

            #region "参数校验"

            string strdebug = string.Format("OrderDataController->OrderAppend1:OrderID ={0},AppendOrderID={1}", OrderID, AppendOrderID);
            CAgvsInterface.AppendDebug("InternalInterface", strdebug, CAgvsInterface.EDebugLevel.Info);
            // The front order can be missing from the live table and still be appendable if a
            // NeedAppendCarrier with the same OrderID is waiting in m_NeedAppendCarrier.
            PMS_mid_OrderData orderModel = DBHost.Instance.OrderData.GetModel(OrderID);
            if (orderModel == null)
            {
                bool bCanAppend = false;
                // Linear scan over the shared carriers; the first match is enough.
                foreach (NeedAppendCarrier AppendCarrier in CGlobalData.m_NeedAppendCarrier.Values)
                {
                    if (OrderID == AppendCarrier.OrderID)
                    {
                        bCanAppend = true;
                        break;
                    }
                }

                // If the order is in neither the table nor the carrier list, the method reports
                // FrontOrderNoExist.
                if (bCanAppend == false)
                {
                    failCode = EFailCode.FrontOrderNoExist;
                    strMsg = "前置任务不存在!";
                    return false;
                }
            }
            else
            {
                //检验前置订单状态
                if (CheckFrontOrder(orderModel, out strMsg, out failCode) == false)
                {
                    return false;
                }
            }





            //检验后续订单信息
            PMS_mid_OrderData AppendOrderInfo = DBHost.Instance.OrderData.GetModel(AppendOrderID);
            // The follow-up must already exist in the live table in state WaitAppend. The second
            // OrderAppend overload inserts rows in exactly that state.
            if (CheckAppendOrder(AppendOrderInfo, out strMsg, out failCode) == false)
            {
                return false;
            }
            #endregion

            // The link is written only on the follow-up row, through PrevOrderID. The front
            // order's NextOrderID, which CheckFrontOrder reads, is not set here.
            AppendOrderInfo.PrevOrderID = OrderID;

            // A failed update leaves the follow-up unlinked and reports AppendError.
            if (DBHost.Instance.OrderData.Update(AppendOrderInfo) == false)
            {
                failCode = EFailCode.AppendError;
                strMsg = "失败：后续任务更新进数据库失败，请尝试重新调用接口，如果还是失败联系AGV厂家解决！";
                return false;
            }

            strMsg = "续接成功!";
            failCode = EFailCode.Successed;
            return true;
        }


        #endregion


        #region  "设置订单为优先单"
        /// <summary>
        /// 将订单优先任务
        /// </summary>
        /// <param name="OrderID">BCS订单号</param>
        /// <param name="Priority">优先级</param>
        /// <param name="strMsg">反馈信息</param>
        /// <param name="failCode">反馈代码</param>
        /// <returns>是否通过</returns>
        public bool SetOrderPriority(string OrderID, int Priority, out string strMsg, out EFailCode failCode)
        {
            string strdebug = string.Format("OrderDataController->SetOrderPriority:OrderID ={0},Priority={1}", OrderID, Priority);
            CAgvsInterface.AppendDebug("InternalInterface", strdebug, CAgvsInterface.EDebugLevel.Info);
            // Lookup is in the live table only.
            PMS_mid_OrderData orderModel = DBHost.Instance.OrderData.GetModel(OrderID);

            if (orderModel == null)
            {
                failCode = EFailCode.Failed;
                strMsg = "任务不存在!";
                return false;
            }
            else if (orderModel.OrderState > (int)EOrderState.Wait)
            {
                failCode = EFailCode.Failed;
                strMsg = "任务已生成 ,不能修改优先级!";
                return false;
            }

            // Higher values are picked earlier, since GetDefaultOrder sorts OrderPriority
            // descending.
            orderModel.OrderPriority = Priority;
            // UpdateState is given the order's own current state, so only the new priority
            // actually changes.
            if (DBHost.Instance.OrderData.UpdateState(orderModel, orderModel.OrderState))
            {
                failCode = EFailCode.Successed;
                strMsg = "设置成功!";
                return true;
            }
            else
            {
                failCode = EFailCode.Failed;
                strMsg = "设置失败!";
                return false;
            }
        }

        #endregion








        /// <summary>
        /// 续接订单
        /// </summary>
        /// <param name="OrderID">前置订单ID</param>
        /// <param name="AppendOrderInfo">订单信息</param>
        /// <param name="strMsg">反馈信息</param>
        /// <param name="failCode">反馈代码</param>
        /// <returns>是否续接成功</returns>
        public bool OrderAppend(string OrderID, COrderInfo AppendOrderInfo, out string strMsg, out EFailCode failCode)
        {
            #region "参数验证"
            // AppendOrderInfo must be non-null, since ToString is called on it before any check.
            string strdebug = string.Format("OrderDataController->OrderAppend2:OrderID ={0},AppendOrderInfo={1}", OrderID, AppendOrderInfo.ToString());
            CAgvsInterface.AppendDebug("InternalInterface", strdebug, CAgvsInterface.EDebugLevel.Info);

            // The front order is validated exactly as in the ID-based overload: the live table
            // first, then the waiting carriers.
            PMS_mid_OrderData orderModel = DBHost.Instance.OrderData.GetModel(OrderID);
            if (orderModel == null)
            {
                bool bCanAppend = false;

                foreach (NeedAppendCarrier AppendCarrier in CGlobalData.m_NeedAppendCarrier.Values)
                {
                    if (OrderID == AppendCarrier.OrderID)
                    {
                        bCanAppend = true;
                        break;
                    }
                }

                if (bCanAppend == false)
                {
                    failCode = EFailCode.FrontOrderNoExist;
                    strMsg = "前置任务不存在!";
                    return false;
                }
            }
            else
            {
                if (CheckFrontOrder(orderModel, out strMsg, out failCode) == false)
                {
                    return false;
                }
            }

            //检验后续订单信息
            if (!this.CheckNewOrder(AppendOrderInfo, out strMsg, out failCode))
            {
                return false;
            }
            #endregion

            // It is stored already linked and in state WaitAppend. That is the state
            // CheckAppendOrder requires, and it keeps the row out of GetDefaultOrder's Wait list.
            AppendOrderInfo.PrevOrderID = OrderID;
            AppendOrderInfo.OrderState = EOrderState.WaitAppend;
            try
            {
                // A false return from Add maps to AppendError, while an exception maps to Error
                // with the exception text.
                if (!DBHost.Instance.OrderData.Add(AppendOrderInfo.GetDBModel()))
                {
                    failCode = EFailCode.AppendError;
                    strMsg = "失败：后续任务插入数据库失败，请尝试重新调用接口，如果还是失败联系AGV厂家解决！";
                    return false;
                }
              

            }
            catch (Exception ex)
            {
                failCode = EFailCode.Error;
                strMsg = ex.StackTrace + ex.ToString();
                return false;
            }
            strMsg = "续接成功!";
            failCode = EFailCode.Successed;
            return true;
        }


        #region "GetOrderList"
        /// <summary>
        /// 获取订单列表
        /// </summary>
        /// <param name="strWhere">查询条件</param>
        /// <param name="strOrderBy">排序条件</param>
        /// <param name="OrderDataList">查询结果</param>
        /// <param name="failcode">反馈代码</param>
        /// <returns>是否获取成功</returns>
        public bool GetOrderList(string strWhere, string strOrderBy, out List<OrderData> OrderDataList, out EFailCode failcode)
        {
            // Both arguments are joined into the query text as they are, so strOrderBy must carry
            // its own "order by" keyword and any spacing it needs.
            string strdebug = string.Format("OrderDataController->GetOrderList:strWhere ={0},strOrderBy={1}", strWhere, strOrderBy);
            CAgvsInterface.AppendDebug("InternalInterface", strdebug, CAgvsInterface.EDebugLevel.Debug);

            OrderDataList = new List<OrderData>();
            List<PMS_mid_OrderData> orderList;
            try
            {
                // When there is no condition but there is a sort, " 1 = 1 " is put in front so the
                // sort follows a valid predicate. For example, "" and " order by OrderID" become "
                // 1 = 1  order by OrderID", while two empty strings pass "" through.
                if (strWhere == "" && strOrderBy != "")
                {
                    orderList = DBHost.Instance.OrderData.GetModelList(" 1 = 1 " + strOrderBy);
                }
                else
                {
                    orderList = DBHost.Instance.OrderData.GetModelList(strWhere + strOrderBy);
                }

            }
            catch
            {
                // A query exception returns Error with an empty list.
                failcode = EFailCode.Error;
                return false;
            }

            // A null result from the query gives an empty list that still reports Successed.
            if (orderList != null)
            {
                foreach (PMS_mid_OrderData orderdata in orderList)
                {
                    OrderDataList.Add(new OrderData(orderdata));
                }
            }
            failcode = EFailCode.Successed;
            return true;
        }
        #endregion


        #region  "取消续接"
        /// <summary>
        /// 取消续接任务
        /// </summary>
        /// <param name="PrevOrderID">前置任务编号</param>
        /// <returns>2：无此ID的待续接任务  1：成功</returns>
        public int CancelAppendOrder(string PrevOrderID, out string strMsg)
        {
            string strdebug = string.Format("OrderDataController->CancelAppendOrder:PrevOrderID = {0}", PrevOrderID);
            CAgvsInterface.AppendDebug("InternalInterface", strdebug, CAgvsInterface.EDebugLevel.Info);

            // Only the first carrier whose OrderID matches is flagged. The entry stays in the
            // dictionary, and GetAllWaitingAppendOrderList then skips it.
            foreach (NeedAppendCarrier AppendCarrier in CGlobalData.m_NeedAppendCarrier.Values)
            {
                if (AppendCarrier.OrderID == PrevOrderID)
                {
                    AppendCarrier.CancelAppend = true;
                    strMsg = "成功";
                    return 1;
                }
            }

            strMsg = string.Format("PrevOrderID = {0},无此ID的待续接任务", PrevOrderID);
            // Return code 2 covers both an empty carrier list and no match.
            return 2;
        }
        #endregion

        #region "GetAllWaitingAppendOrderList"
        /// <summary>
        /// 等待续接的订单列表
        /// </summary>
        /// <param name="WaitingppendOrderList">需续接的订单列表</param>
        /// <returns>bool</returns>
        public bool GetAllWaitingAppendOrderList(out List<CWaitingppendOrder> WaitingppendOrderList)
        {
            string strdebug = string.Format("OrderDataController->GetAllWaitingAppendOrderList:");
            CAgvsInterface.AppendDebug("InternalInterface", strdebug, CAgvsInterface.EDebugLevel.Debug);

            bool bRet = false;

            WaitingppendOrderList = new List<CWaitingppendOrder>();

            // Carriers flagged by CancelAppendOrder are left out.
            foreach (NeedAppendCarrier AppendCarrier in CGlobalData.m_NeedAppendCarrier.Values)
            {
                if (AppendCarrier.CancelAppend)
                {
                    continue;
                }

                CWaitingppendOrder WaitingppendOrder = new CWaitingppendOrder();

                WaitingppendOrder.OrderID = AppendCarrier.OrderID;
                WaitingppendOrder.StartTime = AppendCarrier.StartWaitTime;
                WaitingppendOrder.Carrier = AppendCarrier.Carrier;
                WaitingppendOrderList.Add(WaitingppendOrder);
                bRet = true;
            }

            // The result is true only if at least one carrier was listed, so false means an empty
            // list, not an error.
            return bRet;
        }
        /// <summary>
        /// 订单发生变化
        /// </summary>
        private void OrderChange()
        {

        }

        #endregion

        #region "取单个订单"
        /// <summary>
        /// 获取订单信息
        /// </summary>
        /// <param name="OrderID">订单ID</param>
        /// <returns>订单信息，获取失败时为null</returns>
        public OrderData GetOrder(string OrderID, out string strMsg, out EFailCode failcode)
        {
            string strdebug = string.Format("OrderDataController->GetOrder:OrderID={0}", OrderID);
            CAgvsInterface.AppendDebug("InternalInterface", strdebug, CAgvsInterface.EDebugLevel.Debug);
            // The live table is searched first. If nothing is found, the history table is searched
            // by exact OrderID, with single quotes doubled inside the literal.
            PMS_mid_OrderData orderModel = DBHost.Instance.OrderData.GetModel(OrderID);
            if (orderModel != null)
            {
                OrderData orderData = new OrderData(orderModel);

                strMsg = "成功";
                failcode = EFailCode.Successed;
                return orderData;
            }
            else
            {
                //为获取到时有可能为历史任务，需要判断下
                DataTable dt = DBHost.Instance.HistoryOrderData.GetList(" OrderID = '" + (OrderID ?? "").Replace("'", "''") + "'").Tables[0];

                // Only the first matching history row is returned. It is mapped through
                // OrderData.DataTableToList, so history columns must fit PMS_mid_OrderData.
                if (dt != null && dt.Rows.Count > 0)
                {
                    orderModel = DBHost.Instance.OrderData.DataTableToList(dt)[0];
                    OrderData orderData = new OrderData(orderModel);
                    strMsg = "成功:历史任务";
                    failcode = EFailCode.Successed;
                    return orderData;
                }
                else
                {
                    // Returns null together with Failed when the order is found in neither table.
                    strMsg = "失败";
                    failcode = EFailCode.Failed;
                    return null;
                }

            }
        }
        #endregion

        #region  "GetDefaultOrder"
        /// <summary>
        /// 获取当前订单信息
        /// </summary>
        /// <param name="OrderList">订单列表</param>
        /// <returns>是否获取成功</returns>
        public bool GetDefaultOrder(out List<OrderData> OrderList)
        {
            string strdebug = string.Format("OrderDataController->GetDefaultOrder:");
            CAgvsInterface.AppendDebug("InternalInterface", strdebug, CAgvsInterface.EDebugLevel.Debug);

            OrderList = new List<OrderData>();

            try
            {
                // The query selects orders in state Wait, highest OrderPriority first; among equal
                // priorities the earliest CalledTime comes first. For example, priority 5 called
                // at 10:00 comes before priority 5 called at 09:59, which in turn comes before
                // priority 3.
                string w = "OrderState = " + (int)EOrderState.Wait;
                w = w + " order by OrderPriority desc, CalledTime asc";
                List<PMS_mid_OrderData> orderList = DBHost.Instance.OrderData.GetModelList(w);
                if (orderList != null && orderList.Count > 0)
                {

                    foreach (PMS_mid_OrderData orderModel in orderList)
                    {
                        OrderData orderData = new OrderData(orderModel);
                        OrderList.Add(orderData);
                    }
                }
                // True with an empty list when no order is waiting; false only when the query
                // throws.
                return true;
            }
            catch
            {
                return false;
            }


        }
        #endregion

        #region "GetCurrentOrder"
        /// <summary>
        /// 获取当前订单信息
        /// </summary>
        /// <param name="OrderList">订单列表</param>
        /// <returns>是否获取成功</returns>
        public bool GetCurrentOrder(out List<OrderData> OrderList)
        {
            string strdebug = string.Format("OrderDataController->GetCurrentOrder:");
            CAgvsInterface.AppendDebug("InternalInterface", strdebug, CAgvsInterface.EDebugLevel.Debug);

            OrderList = new List<OrderData>();

            try
            {
                // Unlike GetDefaultOrder, no state filter and no sort are applied.
                List<PMS_mid_OrderData> orderList = DBHost.Instance.OrderData.GetModelList("");
                if (orderList != null && orderList.Count > 0)
                {

                    foreach (PMS_mid_OrderData orderModel in orderList)
                    {
                        OrderData orderData = new OrderData(orderModel);
                        OrderList.Add(orderData);
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion


        #region "GetHistroyOrder"
        /// <summary>
        /// 获取历史订单信息
        /// </summary>
        /// <param name="StartTime">开始时间</param>
        /// <param name="EndTime">结束时间</param>
        /// <param name="HisOrderList">订单列表</param>
        /// <returns>bool</returns>
        public bool GetHistroyOrder(DateTime StartTime, DateTime EndTime, out List<OrderData> HisOrderList)
        {
            string strdebug = string.Format("OrderDataController->GetHistroyOrder:");
            CAgvsInterface.AppendDebug("InternalInterface", strdebug, CAgvsInterface.EDebugLevel.Debug);

            HisOrderList = new List<OrderData>();

            try
            {
                // Both bounds are formatted to whole seconds and SQL BETWEEN includes both ends.
                // For example, an EndTime of 12:00:00.900 becomes '12:00:00', so rows later within
                // that second are left out.
                string w = string.Format(" CreateTime betWeen '{0}' and '{1}' ", StartTime.ToString("yyyy-MM-dd HH:mm:ss"), EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
                w = w + " order by OrderID";
                DataSet da = DBHost.Instance.HistoryOrderData.GetList(w);
                // History rows are mapped through the live table's DataTableToList, so both tables
                // need matching columns.
                List<PMS_mid_OrderData> orderList = DBHost.Instance.OrderData.DataTableToList(da.Tables[0]);
                if (orderList != null && orderList.Count > 0)
                {

                    foreach (PMS_mid_OrderData orderModel in orderList)
                    {
                        OrderData orderData = new OrderData(orderModel);
                        HisOrderList.Add(orderData);
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion

        #region "CheckAppendOrder"
        /// <summary>
        /// 检查后续任务是否可以续接
        /// </summary>
        /// <param name="sAppendOrderData">后续任务</param>
        /// <param name="strMsg">反馈信息</param>
        /// <param name="failCode">反馈代码</param>
        /// <returns>检验是否通过</returns>
        private bool CheckAppendOrder(PMS_mid_OrderData sAppendOrderData, out string strMsg, out EFailCode failCode)
        {
            strMsg = "";
            failCode = EFailCode.Default;
            // A missing follow-up reports FrontOrderNoExist, the same code used for a missing
            // front order; only strMsg tells the two apart.
            if (sAppendOrderData == null)
            {
                failCode = EFailCode.FrontOrderNoExist;
                strMsg = "后续任务不存在!";
                return false;
            }
            else if (sAppendOrderData.OrderState != (int)EOrderState.WaitAppend)
            {
                failCode = EFailCode.AppendError;
                // The message shows the required state as its number, not as its name.
                strMsg = string.Format("《{0}》续接任务状态错误，后续订单任务状态为《{1}》才可以续接。", sAppendOrderData.OrderID, (int)EOrderState.WaitAppend);
                return false;
            }

            return true;
        }

        #endregion

        #region "Common private"

        /// <summary>
        /// 检验新订单是否合法
        /// </summary>
        /// <param name="sOrderInfo">订单信息</param>
        /// <param name="strMsg">反馈信息</param>
        /// <param name="failCode">反馈代码</param>
        /// <returns>是否合法</returns>
        private bool CheckNewOrder(COrderInfo sOrderInfo, out string strMsg, out EFailCode failCode)
        {
            strMsg = "";
            failCode = EFailCode.Default;
            // PosArr must be non-null, because Length is read before any other check.
            string[] posarr = sOrderInfo.PosArr;

            // The checks run cheapest first: count match, non-empty OrderID, then one warehouse
            // lookup per position, then the duplicate check.
            if (posarr.Length != sOrderInfo.PosArrLength)
            {
                failCode = EFailCode.ParameterError;
                strMsg = "参数错误：PosListCount不等于PosList的点位数量!";
                return false;
            }

            if (sOrderInfo.OrderID == "" || sOrderInfo.OrderID == null)
            {
                failCode = EFailCode.ParameterError;
                strMsg = "参数错误：OrderID不能为空!";
                return false;
            }

            foreach (string strPos in posarr)
            {
                // The literal "default" position is accepted without any lookup. For example,
                // {"A1","default"} with PosArrLength 2 queries only A1, and the first unknown
                // position ends the loop.
                if (strPos != "default")
                {
                    if (DBHost.Instance.Warehouse.Exists(strPos) == false)
                    {
                        failCode = EFailCode.ParameterError;
                        strMsg = string.Format("参数错误：Pos【{0}】不存在！", strPos);
                        return false;
                    }
                }
            }

            // Duplicates are checked against the live table only, so an OrderID that now exists
            // only in history can be reused.
            if (DBHost.Instance.OrderData.Exists(sOrderInfo.OrderID))
            {
                failCode = EFailCode.ParameterError;
                strMsg = "参数错误：已有相同OrderID的任务";
                return false;
            }

            return true;
        }


        /// <summary>
        /// 检查前置订单状态
        /// </summary>
        /// <param name="sOrderData">前置订单</param>
        /// <param name="strMsg">反馈信息</param>
        /// <param name="failCode">反馈代码</param>
        /// <returns>检验是否通过</returns>
        private bool CheckFrontOrder(PMS_mid_OrderData sOrderData, out string strMsg, out EFailCode failCode)
        {
            strMsg = "";
            failCode = EFailCode.Default;

            // A front order takes at most one follow-up. Only an exact empty string counts as
            // having none, so a null NextOrderID is rejected too.
            if (sOrderData.NextOrderID != "")
            {
                failCode = EFailCode.AppendError;
                strMsg = string.Format("前置任务《{0}》已有后续任务《{1}》!", sOrderData.OrderID, sOrderData.NextOrderID);
                return false;
            }

            return true;
        }
        /// <summary>
        /// 新订单比续接订单更早完成
        /// </summary>
        /// <returns>检验是否通过</returns>
        private bool OrderEarlierFinished()
        {

            return true;
        }

        /// <summary>
        /// 后续任务路径
        /// </summary>
        /// <returns>检验是否通过</returns>
        private bool OrderAppendPoint()
        {
            return true;
        }
        #endregion
    }
}
