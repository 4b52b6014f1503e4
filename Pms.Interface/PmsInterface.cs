/*
 * Exposes order, carrier and warehouse operations as calls that each return a Result envelope
 * holding a numeric resCode, a message, a business code, a timestamp and JSON text in resData.
 * Order creation checks an incoming COrderInfo or MidOrderInfo against the warehouse and order
 * tables in DBHost before it writes the wrapped database model. Cancellation and carrier lookup go
 * through the two controllers each instance holds. Carrier queries merge live carrier state from
 * the controller with open orders, material bindings and alarms read per carrier, then serialize
 * the list with Newtonsoft.Json. Order and warehouse queries map database rows into result objects
 * with times formatted as "yyyy-MM-dd HH:mm:ss".
 */
using Pms.InternalInterface.Enums;
using Pms.InternalInterface.Controllers;
using Pms.InternalInterface.Models;
using Pms.Interface.ResultModels;
using System;
using System.Collections.Generic;
using System.Linq;
using PmsCoreDB;
using PmsCoreDB.Model;
using Newtonsoft.Json;
using Pms.Common.SystemEnum;

namespace Pms.Interface
{
    /// <summary>
    /// Apart from the two controllers, the class keeps no state between calls, and every method
    /// builds and returns its own fresh Result.
    /// </summary>
    public class CPmsInterface
    {
        /// <summary>
        /// 订单控制器
        /// </summary>
        private COrderDataController _OrderDataController = new COrderDataController();

        /// <summary>
        /// AGV控制器
        /// </summary>
        private CCarrierController _CarrierController = new CCarrierController();
        
        /// <summary>
        /// Does nothing, because both controllers are already created by their field initializers
        /// before this body runs.
        /// </summary>
        public CPmsInterface()
        {
            
        }

        /// <summary>
        /// 订单添加
        /// </summary>
        /// <param name="sOrderInfo"></param>
        /// <returns></returns>
        public Result OrderAdd(COrderInfo sOrderInfo)
        {
            // Result starts with resCode 3 from its declaration, which is not a member of
            // EResultCode, so each return path below sets resCode itself.
            Result sResult = new Result();
            // Local time to the second; every method stamps ResTime in this same format.
            sResult.ResTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            // BizCode carries the enum member's name as text, here "OrderAdd".
            sResult.BizCode = EBizCode.OrderAdd.ToString();
            //结果集赋值空字符串
            sResult.resData = "";
            //参数验证
            if(sOrderInfo.PosArrLength != sOrderInfo.PosArr.Length)
            {
                // PosArr is split again from its stored comma text on every read, with empty
                // pieces dropped. For example, a declared PosArrLength of 3 against stored text
                // "A,,B," gives only two points and fails here.
                sResult.resCode = (int)EResultCode.ParameterError; //参数错误
                sResult.resMsg = "ParameterError：PosArrLength not equal to PosArr.Count ";
                return sResult;
            }
            // Null and "" are rejected; a whitespace-only ID passes this check.
            if(sOrderInfo.OrderID == "" || sOrderInfo.OrderID == null)
            {
                sResult.resCode = (int)EResultCode.ParameterError; //参数错误
                sResult.resMsg = "ParameterError：OrderID can't be empty!";
                return sResult;
            }
            //验证PosArr内的点位是否都已在PMS系统添加
            foreach(var Pos in sOrderInfo.PosArr)
            {
                // The literal "default" skips the warehouse lookup. Every other point must already
                // exist in the warehouse table, and the first missing one is named in resMsg and
                // ends the call.
                if(Pos != "default")
                {
                    if (!DBHost.Instance.Warehouse.Exists(Pos))
                    {
                        sResult.resCode = (int)EResultCode.ParameterError; //参数错误
                        sResult.resMsg = string.Format("ParameterError：【{0}】 non-existent in Pms Warehouse！", Pos);
                        return sResult;
                    }
                }
                
            }
            // Duplicates are compared only against the live OrderData table, and this is the last
            // check before anything is written.
            if(DBHost.Instance.OrderData.Exists(sOrderInfo.OrderID))
            {
                sResult.resCode = (int)EResultCode.ParameterError; //参数错误
                sResult.resMsg = "ParameterError：OrderID duplication";
                return sResult;
            }
            // Both writes go through COrderInfo into the same record that GetDBModel returns, so
            // they become part of the stored row. Any state the caller supplied is replaced with
            // the zero value of EOrderState.
            sOrderInfo.CreateTime = DateTime.Now;
            sOrderInfo.OrderState = default(EOrderState);
            // The boolean from Add alone decides between Successed and Failed; resData stays ""
            // either way.
            if (DBHost.Instance.OrderData.Add(sOrderInfo.GetDBModel()))
            {
                sResult.resCode = (int)EResultCode.Successed; //请求成功
                sResult.resMsg = "Successed";
                return sResult;
            }
            else
            {
                sResult.resCode = (int)EResultCode.Failed; //请求失败
                sResult.resMsg = "Failed：Order addition failed, please try to re-invoke the interface, if it still fails, please contact AGV manufacturer for solution.";
                return sResult;
            }

        }

        /// <summary>
        /// Runs the same checks in the same order as OrderAdd and differs only in the stored state.
        /// Passing 0 matches OrderAdd's default(EOrderState), and any other number is stored as
        /// given. BizCode is still "OrderAdd", so the Result does not show which of the two methods
        /// ran.
        /// </summary>
        public Result OrderAdd2(COrderInfo sOrderInfo,int orderstate)
        {
            Result sResult = new Result();
            sResult.ResTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            sResult.BizCode = EBizCode.OrderAdd.ToString();
            //结果集赋值空字符串
            sResult.resData = "";
            //参数验证
            if (sOrderInfo.PosArrLength != sOrderInfo.PosArr.Length)
            {
                sResult.resCode = (int)EResultCode.ParameterError; //参数错误
                sResult.resMsg = "ParameterError：PosArrLength not equal to PosArr.Count ";
                return sResult;
            }
            if (sOrderInfo.OrderID == "" || sOrderInfo.OrderID == null)
            {
                sResult.resCode = (int)EResultCode.ParameterError; //参数错误
                sResult.resMsg = "ParameterError：OrderID can't be empty!";
                return sResult;
            }
            //验证PosArr内的点位是否都已在PMS系统添加
            foreach (var Pos in sOrderInfo.PosArr)
            {
                if(Pos != "default")
                {
                    if (!DBHost.Instance.Warehouse.Exists(Pos))
                    {
                        sResult.resCode = (int)EResultCode.ParameterError; //参数错误
                        sResult.resMsg = string.Format("ParameterError：【{0}】 non-existent in Pms Warehouse！", Pos);
                        return sResult;
                    }
                }    
            }
            if (DBHost.Instance.OrderData.Exists(sOrderInfo.OrderID))
            {
                sResult.resCode = (int)EResultCode.ParameterError; //参数错误
                sResult.resMsg = "ParameterError：OrderID duplication";
                return sResult;
            }
            sOrderInfo.CreateTime = DateTime.Now;
            // A C# enum cast accepts any int, including numbers with no named member, and the
            // value is then stored through OrderState's int conversion.
            sOrderInfo.OrderState = (EOrderState)orderstate;
            if (DBHost.Instance.OrderData.Add(sOrderInfo.GetDBModel()))
            {
                sResult.resCode = (int)EResultCode.Successed; //请求成功
                sResult.resMsg = "Successed";
                return sResult;
            }
            else
            {
                sResult.resCode = (int)EResultCode.Failed; //请求失败
                sResult.resMsg = "Failed：Order addition failed, please try to re-invoke the interface, if it still fails, please contact AGV manufacturer for solution.";
                return sResult;
            }

        }
        /// <summary>
        /// 中间订单添加
        /// </summary>
        /// <returns></returns>
        public Result MidOrderAdd(MidOrderInfo sMidOrder)
        {
            Result sResult = new Result();
            sResult.ResTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            sResult.BizCode = EBizCode.MidOrderAdd.ToString();
            //结果集赋值空字符串
            sResult.resData = "";
            // All points arrive as one comma-separated string. Empty pieces are dropped, so "A,B,"
            // and "A,,B" both give two points.
            string[] PosQues = sMidOrder.PosQue.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            //参数验证
            if (sMidOrder.PosQueLength != PosQues.Length)
            {
                // PosQueLength must equal that split count; for example, "A,B,C" needs 3.
                sResult.resCode = (int)EResultCode.ParameterError; //参数错误
                sResult.resMsg = "ParameterError：PosArrLength not equal to PosArr.Count ";
                return sResult;
            }
            //验证PosArr内的点位是否都已在PMS系统添加
            foreach (var Pos in PosQues)
            {
                // As in OrderAdd, "default" is exempt, and the first point missing from the
                // warehouse table ends the call.
                if(Pos != "default") 
                {
                    if (!DBHost.Instance.Warehouse.Exists(Pos))
                    {
                        sResult.resCode = (int)EResultCode.ParameterError; //参数错误
                        sResult.resMsg = string.Format("ParameterError：【{0}】 non-existent in Pms Warehouse！", Pos);
                        return sResult;
                    }
                }       
            }
            // The duplicate lookup uses MidOrderData rather than OrderData, so only mid orders are
            // compared. OrderID is not checked for null or "" in this method.
            if (DBHost.Instance.MidOrderData.Exists(sMidOrder.OrderID))
            {
                sResult.resCode = (int)EResultCode.ParameterError; //参数错误
                sResult.resMsg = "ParameterError：OrderID duplication";
                return sResult;
            }
            // The record is written with whatever CreateTime, State and other times the caller
            // set; this method fills none of them.
            if (DBHost.Instance.MidOrderData.Add(sMidOrder.GetDBModel()))
            {
                sResult.resCode = (int)EResultCode.Successed; //请求成功
                sResult.resMsg = "Successed";
                return sResult;
            }
            else
            {
                sResult.resCode = (int)EResultCode.Failed; //请求失败
                sResult.resMsg = "Failed：MIDOrder addition failed, please try to re-invoke the interface, if it still fails, please contact AGV manufacturer for solution.";
                return sResult;
            }

        }
        /// <summary>
        /// 订单取消
        /// </summary>
        /// <param name="OrderID"></param>
        /// <returns></returns>
        public Result OrderCancel(string OrderID)
        {
            // resMsg is filled directly by the controller through the out argument, so the message
            // on both success and failure comes from OrderCancel. The returned FailCode is not
            // copied into the Result, and resData keeps its "" default.
            Result sResult = new Result();
            EFailCode FailCode;
            if(_OrderDataController.OrderCancel(OrderID,out sResult.resMsg, out FailCode))
            {
                sResult.resCode = (int)EResultCode.Successed;
            }
            else
            {
                sResult.resCode = (int)EResultCode.Failed;
            }
            // The timestamp is taken after the cancel call returns, not before it.
            sResult.ResTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            sResult.BizCode = EBizCode.CancelTask.ToString();
            return sResult;
        }
                        
        /// <summary>
        /// 查询指定Carrier实时信息
        /// </summary>
        /// <param name="AgvID">Agv编号</param>
        /// <returns></returns>
        public Result GetCarrier(int AgvID)
        {
            Result sResult = new Result();
            ResultCarrierInfo sResultCarrierInfo = new ResultCarrierInfo();
            CCarrier sCarrier;
            // On a false return, resData still holds a serialized empty wrapper,
            // {"ResultAgvDataList":[]}, so a caller can always parse resData.
            if (!_CarrierController.GetCarrier(AgvID, out sCarrier))
            {
                sResult.resCode = (int)EResultCode.Failed; //请求失败
                sResult.resMsg = "failed：No Agv was queried！";
                sResult.resData = JsonConvert.SerializeObject(sResultCarrierInfo);
            }
            else
            {
                //查询当前Agv是否有订单
                var OrderDataList = DBHost.Instance.OrderData.GetModelList(string.Format("Carrier = {0} and OrderState < {1}",
                    AgvID.ToString(),(int)EOrderState.Finished));
                //初始化
                ResultAgvData sResultAgvData = new ResultAgvData();
                // The open-order query above selects this carrier's orders whose numeric
                // OrderState is below Finished, with both numbers formatted into the filter text.
                sResultAgvData.BatteryLevel = sCarrier.BatteryLevel;
                sResultAgvData.AgvID = sCarrier.Index;
                sResultAgvData.GraphEdge = sCarrier.GraphEdge;
                sResultAgvData.GraphOffset = sCarrier.GraphOffset;
                sResultAgvData.GraphVertex = sCarrier.GraphVertex;
                sResultAgvData.Online = sCarrier.Online;
                sResultAgvData.InSystem = sCarrier.InSystem;
                // The list is created before the binding query, so it serializes as [] when the
                // carrier has no bindings.
                sResultAgvData.MaterialIDList = new List<string>();
                //查询当前Agv的货物绑定信息
                var MaterialBindingList = DBHost.Instance.MaterialBinding.GetModelList(string.Format("CarrierID = {0} ",AgvID.ToString()));
                // Each binding row for the carrier adds its MaterialID in the order returned, and
                // duplicates are kept.
                if (MaterialBindingList != null && MaterialBindingList.Count > 0)
                {
                    foreach(var MaterialBinding in MaterialBindingList)
                    {
                        sResultAgvData.MaterialIDList.Add(MaterialBinding.MaterialID);
                    }
                }
                if (OrderDataList != null && OrderDataList.Count > 0)
                {
                    // Only the first open order returned is reported. With a null or empty result,
                    // OrderID stays unassigned and serializes as null, whereas GetAllCarrier sets
                    // "" in that case.
                    sResultAgvData.OrderID = OrderDataList[0].OrderID.ToString();
                }
                // The carrier's coordinates are converted to float for the result.
                sResultAgvData.MovementX = (float)sCarrier.MovementX;
                sResultAgvData.MovementY = (float)sCarrier.MovementY;
                sResultAgvData.TrafficBlocked = sCarrier.TrafficBlocked;
                List<CAlarmData> AlarmList;
                int failcode;
                // The failure code from GetCarrierAlarm2 is ignored. On failure alarmList becomes
                // an empty list, so the JSON never carries null there.
                if (_CarrierController.GetCarrierAlarm2(AgvID, out AlarmList, out failcode))
                {
                    sResultAgvData.alarmList = AlarmList;
                }
                else
                {
                    sResultAgvData.alarmList = new List<CAlarmData>();
                }
                // A single carrier is still wrapped in the same list object GetAllCarrier uses, so
                // both calls give resData the same shape.
                sResultCarrierInfo.ResultAgvDataList.Add(sResultAgvData);
                sResult.resCode = (int)EResultCode.Successed; //请求成功
                sResult.resMsg = "Successed";
                sResult.resData = JsonConvert.SerializeObject(sResultCarrierInfo);
            }
            sResult.ResTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            sResult.BizCode = EBizCode.GetCarrier.ToString();
            return sResult;
        }
        /// <summary>
        /// 查询全部Agv实时信息
        /// </summary>
        /// <returns></returns>
        public Result GetAllCarrier()
        {
            Result sResult = new Result();
            ResultCarrierInfo sResultCarrierInfo = new ResultCarrierInfo();
            IEnumerable<CCarrier> AllCarrier;
            if(!_CarrierController.GetAllCarrier(out AllCarrier))
            {
                // This failure has the same shape as in GetCarrier: Failed, with an empty
                // serialized wrapper in resData.
                sResult.resCode = (int)EResultCode.Failed; //请求失败
                sResult.resMsg = "failed：No Agv was queried！";
                sResult.resData = JsonConvert.SerializeObject(sResultCarrierInfo);
            }
            else
            {
                // Each carrier costs two database queries plus one alarm call. For example, 10
                // carriers mean 20 queries and 10 alarm calls.
                foreach (CCarrier sCarrier in AllCarrier)
                {
                    //查询当前Agv是否有订单
                    var OrderDataList = DBHost.Instance.OrderData.GetModelList(string.Format("Carrier = {0} and OrderState < {1}",
                        sCarrier.Index.ToString(), (int)EOrderState.Finished));
                    //初始化
                    ResultAgvData sResultAgvData = new ResultAgvData();
                    sResultAgvData.BatteryLevel = sCarrier.BatteryLevel;
                    sResultAgvData.AgvID = sCarrier.Index;
                    sResultAgvData.GraphEdge = sCarrier.GraphEdge;
                    sResultAgvData.GraphOffset = sCarrier.GraphOffset;
                    sResultAgvData.GraphVertex = sCarrier.GraphVertex;
                    sResultAgvData.Online = sCarrier.Online;
                    sResultAgvData.InSystem = sCarrier.InSystem;
                    sResultAgvData.MaterialIDList = new List<string>();
                    //查询当前Agv的货物绑定信息
                    var MaterialBindingList = DBHost.Instance.MaterialBinding.GetModelList(string.Format("CarrierID = {0} ",sCarrier.Index.ToString()));
                    if (MaterialBindingList != null && MaterialBindingList.Count > 0)
                    {
                        foreach (var MaterialBinding in MaterialBindingList)
                        {
                            sResultAgvData.MaterialIDList.Add(MaterialBinding.MaterialID);
                        }
                    }
                    if (OrderDataList != null && OrderDataList.Count > 0)
                    {
                        sResultAgvData.OrderID = OrderDataList[0].OrderID.ToString();
                    }
                    else
                    {
                        // Here a carrier without an open order gets "" rather than null.
                        sResultAgvData.OrderID = "";
                    }
                    
                    sResultAgvData.MovementX = (float)sCarrier.MovementX;
                    sResultAgvData.MovementY = (float)sCarrier.MovementY;
                    sResultAgvData.TrafficBlocked = sCarrier.TrafficBlocked;
                    List < CAlarmData > AlarmList;
                    int failcode;
                    if(_CarrierController.GetCarrierAlarm2(sCarrier.Index,out AlarmList,out failcode))
                    {
                        sResultAgvData.alarmList = AlarmList;
                    }
                    else
                    {
                        sResultAgvData.alarmList = new List<CAlarmData>();
                    }
                    sResultCarrierInfo.ResultAgvDataList.Add(sResultAgvData);
                }
                // Successed is set whenever the controller returned true, even when AllCarrier
                // held no carriers; resData is then {"ResultAgvDataList":[]}.
                sResult.resCode = (int)EResultCode.Successed; //请求成功
                sResult.resMsg = "Successed";
                sResult.resData = JsonConvert.SerializeObject(sResultCarrierInfo);
            }
            sResult.ResTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            sResult.BizCode = EBizCode.GetAllCarrier.ToString();
            return sResult;
        }
        public Result GetOrder(string OrderID)
        {
            Result sResult = new Result();
            ResultOrderInfo sResultOrderInfo = new ResultOrderInfo();
            // The live order table is searched first, and the history table is consulted only when
            // no row is found there.
            PMS_mid_OrderData sOrderData = DBHost.Instance.OrderData.GetModel(OrderID);
            if(sOrderData == null)
            {
                PMS_his_HistoryOrderData sHistoryOrderData = DBHost.Instance.HistoryOrderData.GetModel(OrderID);
                if(sHistoryOrderData != null)
                {
                    ResultOrderData sResultOrderData = new ResultOrderData();
                    sResultOrderData.OrderID = sHistoryOrderData.OrderID;
                    // Times use the response format; a DateTime left at its default prints as
                    // "0001-01-01 00:00:00".
                    sResultOrderData.CalledTime = sHistoryOrderData.CalledTime.ToString("yyyy-MM-dd HH:mm:ss");
                    sResultOrderData.StartTime = sHistoryOrderData.StartTime.ToString("yyyy-MM-dd HH:mm:ss");
                    sResultOrderData.EndTime = sHistoryOrderData.EndTime.ToString("yyyy-MM-dd HH:mm:ss");
                    sResultOrderData.OtherOrderData = sHistoryOrderData.OtherOrderData;
                    sResultOrderData.AgvID = sHistoryOrderData.Carrier.ToString();
                    sResultOrderData.Status = sHistoryOrderData.OrderState;
                    sResultOrderInfo.ResultTaskDataList.Add(sResultOrderData);
                    sResult.resCode = (int)EResultCode.Successed;
                    // The resMsg suffix tells the caller which table answered: "HistoryOrderData！"
                    // here and "OrderData！" for the live table.
                    sResult.resMsg = "Successed：HistoryOrderData！";
                    sResult.resData = JsonConvert.SerializeObject(sResultOrderInfo);
                }
                else
                {
                    // Neither table has the ID, so the result is Failed with resData
                    // {"ResultTaskDataList":[]}.
                    sResult.resCode = (int)EResultCode.Failed;
                    sResult.resMsg = "Failed：No information was queried！";
                    sResult.resData = JsonConvert.SerializeObject(sResultOrderInfo);
                }
            }
            else
            {
                ResultOrderData sResultOrderData = new ResultOrderData();
                sResultOrderData.OrderID = sOrderData.OrderID;
                sResultOrderData.CalledTime = sOrderData.CalledTime.ToString("yyyy-MM-dd HH:mm:ss");
                sResultOrderData.StartTime = sOrderData.StartTime.ToString("yyyy-MM-dd HH:mm:ss");
                sResultOrderData.EndTime = sOrderData.EndTime.ToString("yyyy-MM-dd HH:mm:ss");
                sResultOrderData.OtherOrderData = sOrderData.OtherOrderData;
                sResultOrderData.AgvID = sOrderData.Carrier.ToString();
                sResultOrderData.Status = sOrderData.OrderState;
                sResultOrderInfo.ResultTaskDataList.Add(sResultOrderData);
                sResult.resCode = (int)EResultCode.Successed;
                sResult.resMsg = "Successed：OrderData！";
                sResult.resData = JsonConvert.SerializeObject(sResultOrderInfo);
            }
            sResult.ResTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            sResult.BizCode = EBizCode.GetOrder.ToString();
            return sResult;
        }
        public Result GetCurrentOrder()
        {
            Result sResult = new Result();
            ResultOrderInfo sResultOrderInfo = new ResultOrderInfo();
            // The filter string is passed through unchanged. Only a null list counts as failure;
            // an empty list yields Successed with an empty ResultTaskDataList.
            var sList = DBHost.Instance.OrderData.GetModelList("");
            if (sList != null)
            {
                foreach (var sOrderData in sList)
                {
                    ResultOrderData sResultOrderData = new ResultOrderData();
                    sResultOrderData.OrderID = sOrderData.OrderID;
                    sResultOrderData.CalledTime = sOrderData.CalledTime.ToString("yyyy-MM-dd HH:mm:ss");
                    sResultOrderData.StartTime = sOrderData.StartTime.ToString("yyyy-MM-dd HH:mm:ss");
                    sResultOrderData.EndTime = sOrderData.EndTime.ToString("yyyy-MM-dd HH:mm:ss");
                    sResultOrderData.OtherOrderData = sOrderData.OtherOrderData;
                    sResultOrderData.AgvID = sOrderData.Carrier.ToString();
                    sResultOrderData.Status = sOrderData.OrderState;
                    sResultOrderInfo.ResultTaskDataList.Add(sResultOrderData);
                }
                sResult.resCode = (int)EResultCode.Successed;
                sResult.resMsg = "Successed";
                sResult.resData = JsonConvert.SerializeObject(sResultOrderInfo);
            }
            else
            {
                sResult.resCode = (int)EResultCode.Failed;
                sResult.resMsg = "Failed：No information was queried！";
                sResult.resData = JsonConvert.SerializeObject(sResultOrderInfo);
            }
            sResult.ResTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            sResult.BizCode = EBizCode.GetCurrentOrder.ToString();
            return sResult;
        }
        public Result GetAllWarehouse()
        {
            Result sResult = new Result();
            List<ResultWarehouse> sResultWarehouseList = new List<ResultWarehouse>();
            // Unlike the other queries, resData here is a bare JSON array of ResultWarehouse
            // objects, not an object that wraps a list.
            var sList = DBHost.Instance.Warehouse.GetModelList("");
            if (sList != null)
            {
                foreach (var sWarehouse in sList)
                {
                    ResultWarehouse sResultWarehouse = new ResultWarehouse();
                    sResultWarehouse.ID = sWarehouse.WareHouseID;
                    sResultWarehouse.Name = sWarehouse.WareHouseName;
                    sResultWarehouse.stationID = sWarehouse.StationID;
                    sResultWarehouse.status = sWarehouse.WareHouseStatus;
                    // Each warehouse row carries at most one MaterialID. Null or "" leaves
                    // MaterialIDList as the empty list from its initializer; otherwise the list
                    // holds exactly that one ID.
                    if (sWarehouse.MaterialID != null&& sWarehouse.MaterialID != "")
                    {
                        sResultWarehouse.MaterialIDList.Add(sWarehouse.MaterialID);
                    }
                    sResultWarehouse.UpdateTime =sWarehouse.UpdateTime.ToString("yyyy-MM-dd HH:mm:ss");
                    sResultWarehouseList.Add(sResultWarehouse);
                }
                sResult.resCode = (int)EResultCode.Successed;
                sResult.resMsg = "Successed";
                sResult.resData = JsonConvert.SerializeObject(sResultWarehouseList);
            }
            else
            {
                sResult.resCode = (int)EResultCode.Failed;
                sResult.resMsg = "Failed：No information was queried！";
                sResult.resData = JsonConvert.SerializeObject(sResultWarehouseList);
            }
            sResult.ResTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            sResult.BizCode = EBizCode.GetAllWarehouse.ToString();
            return sResult;
        }


    }
}
