/*
 * Puts task books and orders into error or cancelled states and logs each case. Most book-level
 * handlers set the book's ErrorCode and then call TaskStatus_Expection. That call marks the book
 * cancelled, saves it, removes it from CTaskManagement's in-memory dictionary and moves it and all
 * its follow-on books to history. It then marks the linked order row ERROR with the book's code.
 * Order-level handlers work directly on the order row: SetOrderException marks it ERROR without
 * moving it, and OrderCancel_Exception marks it cancelled and moves it to history.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using Pms.Common;
using Pms.Common.TaskDBInterface;
using Pms.Common.SystemConfig;
using PmsCoreDB;
using PmsCoreDB.Model;
using Pms.EventHost;
using Pms.Common.Tools;
using ProjectManagingSystem;
using Pms.Common.SystemEnum;
using SystemEnum = Pms.Common.SystemEnum;
using PluginInterface;
using Pms.Common.Share;

namespace Pms.BussinessLibrary
{
    public sealed class CTaskExceptionManager
    {
        private static CTaskExceptionManager m_instance;

        /// <summary>
        /// Lazily created on first access; the constructor is private, so this property is the only
        /// way to get an instance.
        /// </summary>
        public static CTaskExceptionManager Instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new CTaskExceptionManager();
                }
                return m_instance;
            }
        }

        private CTaskExceptionManager()
        {

        }

        /// <summary>
        /// 小车续接任务变更
        /// </summary>
        public void CarrierAppendOrderChanged(int Carrier, string strOldOrder, string NewOrder)
        {


            // Logging only; no book, order or carrier state is changed.
            string strLoginfo = $"AGVID = {Carrier},OldOrderID = {strOldOrder},NewOrderID = {NewOrder}";

            CAgvsInterface.AppendTaskDebug("小车续接任务变更", strLoginfo, CAgvsInterface.EDebugLevel.Info);
        }

        /// <summary>
        /// 重启加载任务失败
        /// </summary>
        public void ReStartLoadTaskBookFailed(CTaskBook taskBook)
        {
            // ErrorCode has to be set before TaskStatus_Expection, because that call copies it
            // onto the order row.
            taskBook.ErrorCode = SystemEnum.EErrorCode.ReStart_LoadTaskBook_Error;
            TaskStatus_Expection(taskBook);
            string strLoginfo = $"OrderID = {taskBook.OrderID},TaskID = {taskBook.TaskID},BookID = {taskBook.BookID}！";
            CAgvsInterface.AppendTaskDebug("重启加载任务失败", strLoginfo, CAgvsInterface.EDebugLevel.Info);
        }

        /// <summary>
        /// 获取小车信息失败
        /// </summary>
        public void GetCarrierFailed(CTaskBook taskBook)
        {
            taskBook.ErrorCode = SystemEnum.EErrorCode.GetCarrier_Error;
            TaskStatus_Expection(taskBook);
            string strLoginfo = $"OrderID = {taskBook.OrderID},TaskID = {taskBook.TaskID},BookID = {taskBook.BookID}！";
            CAgvsInterface.AppendTaskDebug("获取小车信息失败", strLoginfo, CAgvsInterface.EDebugLevel.Info);
        }

        public void LoadTaskBookFailed(CTaskBook taskBook)
        {
            taskBook.ErrorCode = SystemEnum.EErrorCode.LoadTaskBook_Error;
            TaskStatus_Expection(taskBook);
            string strLoginfo = $"OrderID = {taskBook.OrderID},TaskID = {taskBook.TaskID},BookID = {taskBook.BookID}！";
            CAgvsInterface.AppendTaskDebug("加载任务失败", strLoginfo, CAgvsInterface.EDebugLevel.Info);
        }

        public void SystemStepState_Exp(CTaskBook sTaskBook)
        {
            sTaskBook.ErrorCode = SystemEnum.EErrorCode.SystemStepState_Error;
            TaskStatus_Expection(sTaskBook);
        }

        public void CarrierStepState_Exp(CTaskBook sTaskBook)
        {
            sTaskBook.ErrorCode = SystemEnum.EErrorCode.CarrierStepState_Error;
            TaskStatus_Expection(sTaskBook);
        }

        public void ReSendTimesOut_Exp(CTaskBook sTaskBook)
        {
            sTaskBook.ErrorCode = SystemEnum.EErrorCode.ReSendTimesOut_Error;
            // The message is built before the book is cancelled and reads the current step's
            // station, vertex, behaviors and send-failure count.
            string strLoginfo = $"OrderID = {sTaskBook.OrderID},TaskID = {sTaskBook.TaskID},Station = {sTaskBook.StepBookDic[sTaskBook.StepID].StationID},Vertex = {sTaskBook.StepBookDic[sTaskBook.StepID].Vertex},Behavior = {sTaskBook.StepBookDic[sTaskBook.StepID].Behavior},AgvBehavior = {sTaskBook.StepBookDic[sTaskBook.StepID].AgvBehavior},FailTimes = {sTaskBook.StepBookDic[sTaskBook.StepID].SendSignalFailTimes}";
            TaskStatus_Expection(sTaskBook);
            CAgvsInterface.AppendTaskDebug("下发AGVS任务次数超限,任务异常", strLoginfo, CAgvsInterface.EDebugLevel.Info);

        }

        public void NextTaskBookNoExist_Exp(CTaskBook sTaskBook, Boolean NeedNewCarrier)
        {
            sTaskBook.ErrorCode = SystemEnum.EErrorCode.NextTaskBookNoExist_Error;
            TaskStatus_Expection(sTaskBook);
            string strLoginfo = $"TaskID = {sTaskBook.TaskID},BookID = {sTaskBook.BookID},NextBookID={sTaskBook.NextBookID},NeedNewCarrier = {NeedNewCarrier}！";
            CAgvsInterface.AppendTaskDebug("Fail_获取下一任务簿", strLoginfo, CAgvsInterface.EDebugLevel.Info);
        }

        public void OrderData_NoExist_Exp(CTaskBook sTaskBook)
        {
            // This handler logs first and sets the code before cancelling; the order row lookup in
            // SetOrderException does nothing if the row is missing.
            string strLoginfo = $"OrderID = {sTaskBook.OrderID},TaskID = {sTaskBook.TaskID},BookID = {sTaskBook.BookID},AGV = {sTaskBook.Carrier}";
            CAgvsInterface.AppendTaskDebug("数据库位未找到订单任务数据", strLoginfo, CAgvsInterface.EDebugLevel.Info);
            sTaskBook.ErrorCode = SystemEnum.EErrorCode.OrderData_NoExist_Error;
            TaskStatus_Expection(sTaskBook);
        }

        //已经订单执行 一般就是下一步不存在而异常终止 所以合成一个函数
        public void ExecutingOrder_Error(CTaskBook sTaskBook)
        {
            // No ErrorCode is set here, so the order receives whatever code the book already
            // carries.
            TaskStatus_Expection(sTaskBook);
            string strLoginfo = $"TaskID = {sTaskBook.TaskID},BookID = {sTaskBook.BookID},NextBookID = {sTaskBook.NextBookID}！";
            CAgvsInterface.AppendTaskDebug("订单执行异常", strLoginfo, CAgvsInterface.EDebugLevel.Info);
        }

        public void ExecuteBook_Error(CTaskBook sTaskBook)
        {
            sTaskBook.ErrorCode = SystemEnum.EErrorCode.ExecuteBook_Error;
            TaskStatus_Expection(sTaskBook);
            string strLoginfo = $"TaskID = {sTaskBook.TaskID},BookID = {sTaskBook.BookID},NextBookID = {sTaskBook.NextBookID}！";
            CAgvsInterface.AppendTaskDebug("任务簿执行错误", strLoginfo, CAgvsInterface.EDebugLevel.Info);
        }

        public void NextBookIDIsEmpty_Exp(CTaskBook sTaskBook)
        {
            sTaskBook.ErrorCode = SystemEnum.EErrorCode.NextBookIDIsEmpty_Error;
            TaskStatus_Expection(sTaskBook);
            string strLoginfo = $"TaskID = {sTaskBook.TaskID},BookID = {sTaskBook.BookID},NextBookID = {sTaskBook.NextBookID}！";
            CAgvsInterface.AppendTaskDebug("任务簿切换下一步错误", strLoginfo, CAgvsInterface.EDebugLevel.Info);
        }

        public void AgvOutSystem(PluginInterface.ICarrier Carrier, CTaskBook sTaskBook)
        {
            sTaskBook.ErrorCode = SystemEnum.EErrorCode.AgvOutSystem_Error;
            Carrier.LogicVariables[0] = 0;       //Agv下线后 小车会话任务会被清空 且 Agv下线后该会话信息无效 所以清除  故Token会为0
            // With RestartRecoveryOrder enabled, a carrier not already in AGV_LOCAL is switched to
            // it. Success or failure is only logged, and errCode is not read.
            if (CConfigManager.Instance.SystemConfig.RestartRecoveryOrder)      //Agv下线后强制设置为AGVS自动
            {
                if (CAgvsInterface.Instance.GetDispatchMode(Carrier) != CarrierEnum.DispatchModeValue.AGV_LOCAL)
                {
                    Int32 errCode;
                    Boolean ret = CAgvsInterface.Instance.SetDispatchMode(Carrier.Index, CarrierEnum.DispatchModeValue.AGV_LOCAL, out errCode);
                    string strLogInfo = $"小车下线，恢复小车调度模式-{(ret ? "成功" : "失败")}:carrerindex = {Carrier.Index},DispatchMode = {CarrierEnum.DispatchModeValue.AGV_LOCAL}";
                    CAgvsInterface.AppendDebug("Carrier", strLogInfo, CAgvsInterface.EDebugLevel.Info);
                }
            }
            TaskStatus_Expection(sTaskBook);
            string strLoginfo = $"OrderID = {sTaskBook.OrderID},BookID = {sTaskBook.BookID},AGVID = {sTaskBook.Carrier.ToString()},Token = {sTaskBook.Token}";
            CAgvsInterface.AppendTaskDebug("AGV下线", strLoginfo, CAgvsInterface.EDebugLevel.Info);
        }

        /// <summary>
        /// 小车半自动模式
        /// </summary>
        public Boolean TaskSwitchingSemiAuto(CTaskBook sTaskBook, int NewConnectionType)
        {
            // Always returns true after cancelling the book.
            sTaskBook.ErrorCode = SystemEnum.EErrorCode.Task_Switching_SemiAuto;
            TaskStatus_Expection(sTaskBook);
            string strLoginfo = $"OrderID = {sTaskBook.OrderID},BookID = {sTaskBook.BookID},ConnectionType = {sTaskBook.CarrierConnectionType},NewConnectionType = {NewConnectionType.ToString()}！";
            CAgvsInterface.AppendTaskDebug("小车切换半自动模式", strLoginfo, CAgvsInterface.EDebugLevel.Info);
            return true;
        }

        /// <summary>
        /// 任务次序异常
        /// </summary>
        public Boolean TaskChanged(CTaskBook sTaskBook, int NewTaskToken)
        {
            // Always returns true after cancelling the book.
            sTaskBook.ErrorCode = SystemEnum.EErrorCode.Task_Switching_SemiAuto;
            TaskStatus_Expection(sTaskBook);
            string strLoginfo = $"OrderID = {sTaskBook.OrderID},BookID = {sTaskBook.BookID},Token = {sTaskBook.Token},NewToken = {NewTaskToken}！";
            CAgvsInterface.AppendTaskDebug("任务更换", strLoginfo, CAgvsInterface.EDebugLevel.Info);
            return true;
        }

        /// <summary>
        /// Agv系统规则任务失败
        /// </summary>
        public void AgvsSystemOrderFault(CTaskBook sTaskBook)
        {
            // ErrorCode must already be on the book; GetTaskCarrier sets it just before calling.
            TaskStatus_Expection(sTaskBook);
            string strLoginfo = $"OrderID = {sTaskBook.OrderID},BookID = {sTaskBook.BookID},AGVID = {sTaskBook.Carrier},ErrorCode = {sTaskBook.ErrorCode}！";
            CAgvsInterface.AppendTaskDebug("AGVS系统规划任务失败", strLoginfo, CAgvsInterface.EDebugLevel.Info);
        }

        public void CheckOrderDataError(COrderData sOrderData)
        {
            // Used before any task book exists, so only the order is changed. The message and code
            // are set on the COrderData first, then SetOrderException works on the DB model taken
            // from it.
            sOrderData.ErrorCode = SystemEnum.EErrorCode.TaskType_Error;
            sOrderData.DisplayMessage = "任务创建前 任务信息检测不通过！";
            SetOrderException(sOrderData);
            string strLog = $"Check OrderData error, error Message:TaskTypeError!";
            CAgvsInterface.AppendDebug("Error", strLog, CAgvsInterface.EDebugLevel.Info);
        }

        public void TaskBookCreateError(COrderData sOrderData, string strMsg)
        {
            // strMsg is only logged; the order gets no new ErrorCode here.
            SetOrderException(sOrderData);
            string strLog = $"create taskbook error, error Message:" + strMsg;
            CAgvsInterface.AppendDebug("Error", strLog, CAgvsInterface.EDebugLevel.Info);

        }

        public void OrderCancel_Exception(string OrderID)
        {
            // Does nothing when no order row has this ID.
            PMS_mid_OrderData sDBOrderData = DBHost.Instance.OrderData.GetModel(OrderID);
            if (sDBOrderData != null)
            {
                OrderCancel_Exception(sDBOrderData);
            }
        }

        public void OrderCancel_Exception(COrderData sOrderData)
        {
            OrderCancel_Exception(sOrderData.GetDBModel());
        }

        public void OrderCancel_Exception(PMS_mid_OrderData sOrderData)
        {
            // The order is written with the cancelled flag, Cancel state and end time before it is
            // moved to history.
            sOrderData.OrderCanceled = true;
            sOrderData.OrderState = (Int32)EOrderState.Cancel;
            sOrderData.EndTime = DateTime.Now;
            DBHost.Instance.OrderData.Update(sOrderData);
            DBHost.Instance.TransformOrderDataToHis(sOrderData.OrderID);
        }

        public void StepBookCreateError(PMS_mid_TaskBook sTaskBook, string strMsg)
        {
            // Works on the stored book model, not the in-memory CTaskBook, so nothing is removed
            // from CTaskManagement's dictionary; the order takes the book's stored ErrorCode cast
            // to EErrorCode.
            sTaskBook.BookState = (int)ETaskBookState.CreateException;
            DBHost.Instance.TaskBook.Update(sTaskBook);
            TransformAllTaskBookToHis(sTaskBook);
            SetOrderException(sTaskBook.OrderID, (SystemEnum.EErrorCode)sTaskBook.ErrorCode);
            string strLog = $"create StepBook error, error Message:" + strMsg;
            CAgvsInterface.AppendDebug("Error", strLog, CAgvsInterface.EDebugLevel.Info);
        }

        private void SendExpextionToAGVS()
        {
        }

        /// <summary>
        /// 任务异常
        /// </summary>
        private void TaskStatus_Expection(CTaskBook sTaskBook)
        {
            // The order of steps matters: state and end time are set, the book is saved, removed
            // from memory, moved to history with its follow-on books, and then the order is marked
            // ERROR with the book's ErrorCode.
            sTaskBook.BookState = ETaskBookState.Cancel;
            sTaskBook.EndTime = DateTime.Now;
            sTaskBook.UpdateToDB();     //修改了状态 无论是取消还是什么时候 都要刷新
            RemoveMemoryTaskBook(sTaskBook.TaskID);

            TransformAllTaskBookToHis(sTaskBook.GetDBModel());
            SetOrderException(sTaskBook.OrderID, sTaskBook.ErrorCode);
        }

        public void TransformAllTaskBookToHis(PMS_mid_TaskBook sTaskBookModel)
        {
            // Step books are moved before their task book. Next books are then followed
            // depth-first, special before default, skipping empty IDs and IDs with no row.
            // Example: A with special B and default C, where B has special D, is handled A, B, D,
            // C.
            DBHost.Instance.TransformStepBookToHis(sTaskBookModel.BookGuid);
            DBHost.Instance.TransformTaskBookToHis(sTaskBookModel.BookGuid);
            if (sTaskBookModel.NextSpecialBookID != "")
            {
                PMS_mid_TaskBook sNTaskBookModel = DBHost.Instance.TaskBook.GetModel(sTaskBookModel.NextSpecialBookID);
                if (sNTaskBookModel != null)
                {
                    TransformAllTaskBookToHis(sNTaskBookModel);
                }
            }
            if (sTaskBookModel.NextDefaultBookID != "")
            {
                PMS_mid_TaskBook sNTaskBookModel = DBHost.Instance.TaskBook.GetModel(sTaskBookModel.NextDefaultBookID);
                if (sNTaskBookModel != null)
                {
                    TransformAllTaskBookToHis(sNTaskBookModel);
                }
            }
        }

        private void RemoveMemoryTaskBook(string TaskID)
        {
            CTaskBook sTaskBook;
            // A task that is not in memory is ignored.
            CTaskManagement.Instance.m_TaskBookCDic.TryRemove(TaskID, out sTaskBook);
        }

        public void SetOrderException(COrderData sOrderData)
        {
            SetOrderException(sOrderData.GetDBModel());
        }

        public void SetOrderException(string strOrderID, EErrorCode errorCode)
        {

            // Does nothing when the order row is missing; the enum is stored as its int value.
            PMS_mid_OrderData sDBOrderData = DBHost.Instance.OrderData.GetModel(strOrderID);
            if (sDBOrderData != null)
            {
                sDBOrderData.ErrorCode = (Int32)errorCode;
                SetOrderException(sDBOrderData);
            }
        }

        public void SetOrderException(PMS_mid_OrderData sOrderData)
        {
            // Every error path for an order ends here: it can no longer be cancelled, its state is
            // ERROR and its end time is now. Unlike a cancel, it is not moved to history.
            sOrderData.OrderCanCancel = false;
            sOrderData.OrderState = (Int32)EOrderState.ERROR;
            sOrderData.EndTime = DateTime.Now;
            DBHost.Instance.OrderData.Update(sOrderData);
        }
    }
}
