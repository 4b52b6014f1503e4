/*
 * Reconciles orders, task books and step books left in the working tables when the object is
 * constructed; LoopProcess does nothing afterwards. The configuration selects one of two paths.
 * AnalyzeTaskData archives finished work, lets COrderEventExecute decide what happens to each live
 * order, and reloads running task books into CTaskManagement. It also puts carriers that have no
 * reloaded task back into local dispatch mode, using CarrierDic to tell them apart.
 * RestoreTaskData first moves every task book and step book to history, then reclassifies each
 * order without reloading any task.
 */
using System;
using System.Collections.Generic;
using Maticsoft.DBUtility;
using Pms.Common.TaskDBInterface;
using PluginInterface;
using ProjectManagingSystem;

namespace Pms.BussinessLibrary.DataAnalyze
{
    public class CHistroyDataAnalyze
    {
        /// <summary>
        /// ContinueTask fills this with the carriers of reloaded task books, and AnalyzeTaskData
        /// reads it afterwards. Because Add throws on a repeated key, each carrier may belong to at
        /// most one reloaded task book.
        /// </summary>
        public Dictionary<int,bool> CarrierDic = new Dictionary<int, bool>();
        public CHistroyDataAnalyze()
        {
            // When RestartRecoveryOrder is set, running tasks are resumed; otherwise all books are
            // archived and orders are only reclassified.
            if (Pms.Common.SystemConfig.CConfigManager.Instance.SystemConfig.RestartRecoveryOrder)
            {
                AnalyzeTaskData();
            }
            else
            {
                RestoreTaskData();
            }
        }
        /// <summary>
        /// Does nothing; all recovery happens once, in the constructor.
        /// </summary>
        public void LoopProcess()
        {
        }

        private void AnalyzeTaskData()
        {
           
            List<PmsCoreDB.Model.PMS_mid_OrderData> TmpList = PmsCoreDB.DBHost.Instance.OrderData.GetModelList("");
            if (null != TmpList && TmpList.Count > 0)
            {
                foreach (var OrderData in TmpList)
                {
                    // Finished and cancelled orders have their task and step books archived first,
                    // then the order row itself.
                    if (OrderData.OrderState == (int)Pms.Common.SystemEnum.EOrderState.Finished ||
                        OrderData.OrderState == (int)Pms.Common.SystemEnum.EOrderState.Cancel)
                    {
                        DeleteTask(OrderData);
                        PmsCoreDB.DBHost.Instance.TransformOrderDataToHis(OrderData.OrderID);
                    }
                    else if (OrderData.OrderState == (int)Pms.Common.SystemEnum.EOrderState.Exception ||
                             OrderData.OrderState == (int)Pms.Common.SystemEnum.EOrderState.Exception_Finished)
                    {
                        // Orders already in either exception state are left as they are, together
                        // with their books.
                        continue;
                    }
                    else
                    {
                        // The integer result is compared against ERestartHisOrderExecuteType
                        // values. DEFAULT, Continue and any unmatched value all resume the order
                        // through ContinueTask.
                        int iTemp = Pms.EventHost.COrderEventExecute.Instance.RestartHisOrderExecute(OrderData);
                        if ((int)Pms.Common.SystemEnum.ERestartHisOrderExecuteType.DEFAULT == iTemp)
                        {
                            ContinueTask(OrderData);
                        }
                        else if ((int)Pms.Common.SystemEnum.ERestartHisOrderExecuteType.Exception == iTemp)
                        {
                            // The books are archived first, and the order is then flagged with the
                            // system-restart error code through SetOrderException.
                            DeleteTask(OrderData);
                            if (OrderData.OrderState != (int)Pms.Common.SystemEnum.EOrderState.Exception && OrderData.OrderState != (int)Pms.Common.SystemEnum.EOrderState.Exception_Finished)
                            {
                                OrderData.ErrorCode = (int)Pms.Common.SystemEnum.EErrorCode.ExecuteTask_SystemRestart;
                                CTaskExceptionManager.Instance.SetOrderException(OrderData);
                            }
                        }
                        else if ((int)Pms.Common.SystemEnum.ERestartHisOrderExecuteType.ReStart == iTemp)
                        {
                            // Archiving the books before resetting the state to WaitCreateTask
                            // leaves the order to start again with no old books attached.
                            DeleteTask(OrderData);
                            OrderReStart(OrderData);
                        }
                        else if ((int)Pms.Common.SystemEnum.ERestartHisOrderExecuteType.Delete == iTemp)
                        {
                            // The order is stamped with the restart error code, saved, and then
                            // moved to history together with its books.
                            DeleteTask(OrderData);
                            if (OrderData.OrderState != (int)Pms.Common.SystemEnum.EOrderState.Exception && OrderData.OrderState != (int)Pms.Common.SystemEnum.EOrderState.Exception_Finished)
                            {
                                OrderData.ErrorCode = (int)Pms.Common.SystemEnum.EErrorCode.ExecuteTask_SystemRestart;
                                PmsCoreDB.DBHost.Instance.OrderData.Update(OrderData);
                            }
                            PmsCoreDB.DBHost.Instance.TransformOrderDataToHis(OrderData.OrderID);
                        }
                        else if ((int)Pms.Common.SystemEnum.ERestartHisOrderExecuteType.Continue == iTemp)
                        {
                            ContinueTask(OrderData);
                        }
                        else
                        {
                            ContinueTask(OrderData);
                        }
                    }
                }
            }
            //恢复没有任务的小车调度模式
            int tmpdispatchresult = 0;
            // Carriers absent from CarrierDic had no task reloaded, so they are set to AGV_LOCAL;
            // the outcome is logged whether the call succeeds or not.
            foreach (ICarrier carrier in CAgvsInterface.Instance.Carriers.Carriers)
            {

                if (!CarrierDic.ContainsKey(carrier.Index))
                {
                    bool rtn =
                        ProjectManagingSystem.
                            CAgvsInterface.Instance.SetDispatchMode(carrier.Index, Pms.Common.Tools.CarrierEnum.DispatchModeValue.AGV_LOCAL,
                                out tmpdispatchresult);
                    string stemp = String.Format("小车无任务，恢复小车调度模式-{0}:carrerindex = {1},DispatchMode = 0", rtn ? "成功" : "失败",carrier.Index);
                    CAgvsInterface.AppendDebug("Carrier", stemp);
                }
            }
        }

        /// <summary>
        /// Nothing is deleted here directly: every task book and then every step book matching the
        /// order's OrderID is moved to history by BookGuid.
        /// </summary>
        private void DeleteTask(PmsCoreDB.Model.PMS_mid_OrderData sOrderData)
        {
            string strWhere = string.Format("OrderID = '{0}'", sOrderData.OrderID);
            List<PmsCoreDB.Model.PMS_mid_TaskBook> TaskList = PmsCoreDB.DBHost.Instance.TaskBook.GetModelList(strWhere);
            if (null != TaskList && TaskList.Count > 0)
            {
                foreach (var bookData in TaskList)
                {
                    PmsCoreDB.DBHost.Instance.TransformTaskBookToHis(bookData.BookGuid);
                }
            }
            List<PmsCoreDB.Model.PMS_mid_StepBook> StepList = PmsCoreDB.DBHost.Instance.StepBook.GetModelList(strWhere);
            if (null != StepList && StepList.Count > 0)
            {
                foreach (var Model in StepList)
                {
                    PmsCoreDB.DBHost.Instance.TransformStepBookToHis(Model.BookGuid);
                }
            }
        }

        private void ContinueTask(PmsCoreDB.Model.PMS_mid_OrderData sOrderData)
        {
            // Orders whose books have not been generated yet return without change.
            if (sOrderData.OrderState == (int)Pms.Common.SystemEnum.EOrderState.WaitCreateTask ||
                sOrderData.OrderState == (int)Pms.Common.SystemEnum.EOrderState.WaitGenerateBook ||
                sOrderData.OrderState == (int)Pms.Common.SystemEnum.EOrderState.GenerateStepBook)
            {
                return;
            }
            // Only task books in the Start state for this order are reloaded; books in other
            // states stay in the table untouched.
            string strWhere = string.Format("BookState = {0} and  OrderID = '{1}'", (int)Pms.Common.SystemEnum.ETaskBookState.Start, sOrderData.OrderID);

            List<PmsCoreDB.Model.PMS_mid_TaskBook> TaskList = PmsCoreDB.DBHost.Instance.TaskBook.GetModelList(strWhere);
            if (null == TaskList) return;
            foreach (var taskmodel in TaskList)
            {

                //加载TaskBook.S

                var tmpStepList = GetListByBookGuid(taskmodel.BookGuid);

                // Step books are keyed by StepID, so two steps with the same StepID in one book
                // make Add throw.
                var dataDic = new Dictionary<int, Pms.Common.TaskDBInterface.CStepBook>();
                foreach (var step in tmpStepList)
                {
                    var _tempstep = new Pms.Common.TaskDBInterface.CStepBook(step);
                    dataDic.Add(_tempstep.StepID, _tempstep);
                }

                var _tmptaskBook = new Pms.Common.TaskDBInterface.CTaskBook(taskmodel, dataDic);
                if (null == _tmptaskBook) return;

               
                // TryAdd fails when the TaskID is already registered; that case is reported
                // through ReStartLoadTaskBookFailed and the book is not resumed.
                if (
                    Pms.BussinessLibrary.CTaskManagement.Instance.m_TaskBookCDic.TryAdd(_tmptaskBook.TaskID, _tmptaskBook
                        ))
                {
                    // Only the current step, selected by the task's StepID, is restarted, and only
                    // when it involves an AGV behaviour. Its carrier step state is reset, the step
                    // is started again and it is saved.
                    if (_tmptaskBook.StepBookDic[_tmptaskBook.StepID]!=null&& _tmptaskBook.StepBookDic[_tmptaskBook.StepID].AgvBehavior != (int)Pms.Common.SystemEnum.EOrderBehaviorOfAgvs.NONE)
                    {
                        _tmptaskBook.StepBookDic[_tmptaskBook.StepID].CarrierStepStateRestart();
                        _tmptaskBook.StepBookDic[_tmptaskBook.StepID].StepStart();
                        _tmptaskBook.StepBookDic[_tmptaskBook.StepID].UpdateToDB();
                    }
                    //恢复小车操作权限
                    if (_tmptaskBook.Carrier!=0&&_tmptaskBook.Token!=-1)
                    {
                        _tmptaskBook.Token = 0;
                        _tmptaskBook.RestartWaitCarrierRecovery = true;
                        _tmptaskBook.UpdateToDB();

                        CarrierDic.Add(_tmptaskBook.Carrier,true);

                        sOrderData.Token = 0;
                        PmsCoreDB.DBHost.Instance.OrderData.Update(sOrderData);
                    }

                    string strTemp = string.Format("OrderID = {0},TaskID = {1},BookID = {2}！", _tmptaskBook.OrderID, _tmptaskBook.TaskID, _tmptaskBook.BookID);
                    CAgvsInterface.AppendTaskDebug("重启加载任务成功", strTemp);
                }
                else
                {
                    CTaskExceptionManager.Instance.ReStartLoadTaskBookFailed(_tmptaskBook);
                }
                //加载TaskBook.E
            }
        }

        /// <summary>
        /// The Guid is inserted in its default hyphenated text form to build the filter on
        /// BookGuid.
        /// </summary>
        public List<PmsCoreDB.Model.PMS_mid_StepBook> GetListByBookGuid(Guid BookGuid)
        {
            string strTemp =
                "BookGuid = '" + BookGuid + "'";
            return PmsCoreDB.DBHost.Instance.StepBook.GetModelList(strTemp);
        }

        private void RestoreTaskData()
        {
            try
            {
                // All task books and step books are archived before any order is examined, so none
                // of the branches below sees a live book.
                TransformTaskBook();
                TranFormTaskStepBook();

                List<PmsCoreDB.Model.PMS_mid_OrderData> OrderDataList =
                        PmsCoreDB.DBHost.Instance.OrderData.GetModelList("");
                if (null != OrderDataList && OrderDataList.Count > 0)
                {
                    foreach (var Model in OrderDataList)
                    {
                        // The same decision codes as in AnalyzeTaskData apply; DEFAULT and
                        // unmatched values fall through to DefaultExecute.
                        int iTemp = Pms.EventHost.COrderEventExecute.Instance.RestartHisOrderExecute(Model);

                        if ((int)Pms.Common.SystemEnum.ERestartHisOrderExecuteType.DEFAULT == iTemp)
                        {
                            DefaultExecute(Model);
                        }
                        else if ((int)Pms.Common.SystemEnum.ERestartHisOrderExecuteType.Exception == iTemp)
                        {
                            // Only the Exception state skips the marking here, so orders in
                            // Exception_Finished are passed to SetOrderException as well.
                            if (Model.OrderState != (int)Pms.Common.SystemEnum.EOrderState.Exception)
                            {
                                Model.ErrorCode = (int)Pms.Common.SystemEnum.EErrorCode.ExecuteTask_SystemRestart;
                                CTaskExceptionManager.Instance.SetOrderException(Model);
                            }
                        }
                        else if ((int)Pms.Common.SystemEnum.ERestartHisOrderExecuteType.ReStart == iTemp)
                        {
                            OrderReStart(Model);
                        }
                        else if ((int)Pms.Common.SystemEnum.ERestartHisOrderExecuteType.Delete == iTemp)
                        {
                            if (Model.OrderState != (int)Pms.Common.SystemEnum.EOrderState.Exception)
                            {
                                Model.ErrorCode = (int)Pms.Common.SystemEnum.EErrorCode.ExecuteTask_SystemRestart;
                                PmsCoreDB.DBHost.Instance.OrderData.Update(Model);
                            }
                            
                                PmsCoreDB.DBHost.Instance.TransformOrderDataToHis(Model.OrderID);
                            
                            
                        }
                        else
                        {
                            DefaultExecute(Model);
                        }

                    }
                }
            }
            catch (Exception e)
            {
                // Any exception ends the loop, so the orders after the failing one are left
                // unprocessed for this start-up.
                string strTemp = @"任务初始化异常：" + e.Message + e.StackTrace;
                CAgvsInterface.AppendDebug("Error",strTemp);
            }
        }

        private void DefaultExecute(PmsCoreDB.Model.PMS_mid_OrderData sOrderData)
        {
            // Age is counted from CalledTime. An order called 30 hours ago gives 1.25 days and
            // takes the older branch, where any unfinished state becomes an exception.
            double _daysInterval = (DateTime.Now - sOrderData.CalledTime).TotalDays;

            

            if (_daysInterval > 1)
            {
                switch (sOrderData.OrderState)
                {
                   
                    case (int)Pms.Common.SystemEnum.EOrderState.Finished:
                    case (int)Pms.Common.SystemEnum.EOrderState.Cancel:
                    case (int)Pms.Common.SystemEnum.EOrderState.Exception:
                        PmsCoreDB.DBHost.Instance.TransformOrderDataToHis(sOrderData.OrderID);
                        break;
                    default:
                        sOrderData.ErrorCode = (int)Pms.Common.SystemEnum.EErrorCode.ExecuteTask_SystemRestart;
                        CTaskExceptionManager.Instance.SetOrderException(sOrderData);
                        break;
                }
            }
            else
            {
                switch (sOrderData.OrderState)
                {
                    // Orders still waiting to be created or appended are left for normal
                    // processing.
                    case (int)Pms.Common.SystemEnum.EOrderState.WaitCreateTask:
                    case (int)Pms.Common.SystemEnum.EOrderState.WaitAppend:
                        break;
                    // Orders that were in the middle of book generation are reset to
                    // WaitCreateTask so their books are built again.
                    case (int)Pms.Common.SystemEnum.EOrderState.WaitGenerateBook:
                    case (int)Pms.Common.SystemEnum.EOrderState.GenerateStepBook:
                    case (int)Pms.Common.SystemEnum.EOrderState.AppendCreate:
                        OrderReStart(sOrderData);
                        break;
                    case (int)Pms.Common.SystemEnum.EOrderState.Finished:
                    case (int)Pms.Common.SystemEnum.EOrderState.Cancel:
                    case (int)Pms.Common.SystemEnum.EOrderState.Exception:
                        PmsCoreDB.DBHost.Instance.TransformOrderDataToHis(sOrderData.OrderID);
                        break;
                    // Any other recent state, including a running order or Exception_Finished, is
                    // flagged as an exception with the restart error code.
                    default:
                        sOrderData.ErrorCode = (int)Pms.Common.SystemEnum.EErrorCode.ExecuteTask_SystemRestart;
                        CTaskExceptionManager.Instance.SetOrderException(sOrderData);
                        break;
                }
            }
        }

        private void TransformTaskBook()
        {
            // Each task book row is moved to history one at a time, by its BookGuid.
            List<PmsCoreDB.Model.PMS_mid_TaskBook> TaskList = PmsCoreDB.DBHost.Instance.TaskBook.GetModelList("");
            if (null != TaskList && TaskList.Count > 0)
            {
                foreach (var bookData in TaskList)
                {
                    PmsCoreDB.DBHost.Instance.TransformTaskBookToHis(bookData.BookGuid);
                }
            }
        }

        private void TranFormTaskStepBook()
        {
            // SELECT * copies whole rows, so the history table must have the same columns in the
            // same order as the working table.
            string sql = " insert into PMS_his_HistoryStepBook select * from PMS_mid_StepBook";
            // The working table is cleared only when the copy reports a positive row count; if
            // nothing was copied, no delete is issued.
            if (0 < DbHelperSQL.ExecuteSql(sql))
            {
                sql = " delete from PMS_mid_StepBook";
                DbHelperSQL.ExecuteSql(sql);
            }
        }

        private void OrderReStart(PmsCoreDB.Model.PMS_mid_OrderData sOrderData)
        {

            // Only the state changes, and the other fields are saved as they are; every caller
            // archives the order's books before this call.
            sOrderData.OrderState = (int)Pms.Common.SystemEnum.EOrderState.WaitCreateTask;
            PmsCoreDB.DBHost.Instance.OrderData.Update(sOrderData);
        }
    }
}
