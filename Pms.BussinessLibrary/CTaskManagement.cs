/*
 * Drives AGV task books through their steps, one pass per LoopProcess call. Each pass loads Ready
 * task books and their step books from the database into m_TaskBookCDic. For each registered book
 * it then checks cancellation and carrier state, advances completed steps, and sends the current
 * step's move, release or business action. Move requests made without an assigned AGV come back
 * through CarrierMoveCallBack_Start, which finds the book by token and binds the AGV to it.
 * Release steps may park an AGV in CGlobalData.m_NeedAppendCarrier, and CarrierOrderAppendDeal
 * later hands that AGV to a follow-on order or releases it. Finished or cancelled books and orders
 * are moved to history and dropped from the dictionary.
 */
using Pms.Common;
using Pms.Common.SystemConfig;
using Pms.Common.TaskDBInterface;
using Pms.Common.Share;
using Pms.Common.SystemEnum;
using Pms.Common.Utility;
using Pms.EventHost;
using ProjectManagingSystem;
using PmsCoreDB;
using PmsCoreDB.Model;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using PluginInterface;

namespace Pms.BussinessLibrary
{
    /// <summary>
    /// Keeps no state of its own besides the book dictionary; everything else carried between
    /// passes lives in the CGlobalData queues and the database rows.
    /// </summary>
    public sealed class CTaskManagement
    {
        /// <summary>
        /// Set on the first read of Instance; the private constructor keeps other code from
        /// creating a second object.
        /// </summary>
        private static CTaskManagement m_instance = null;

        public static CTaskManagement Instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new CTaskManagement();
                }
                return m_instance;
            }
        }

        /// <summary>
        /// Books currently being driven, keyed by TaskID. GetTaskBook adds with TryAdd, so a TaskID
        /// already present is reported as a load failure rather than replaced. EndTaskExcuse,
        /// SetNextTaskBookStart and both cancel paths remove entries, and the move callback scans
        /// the values by token.
        /// </summary>
        public ConcurrentDictionary<string, CTaskBook> m_TaskBookCDic = new ConcurrentDictionary<string, CTaskBook>();

        private CTaskManagement()
        {
        }

        /// <summary>
        /// Loading runs first, so a book read in this pass is also driven by TaskDealFunc in the
        /// same pass. Append entries created by release steps are seen by CarrierOrderAppendDeal in
        /// this same call, but their next-order lookup waits for the 2000 ms interval that starts
        /// when they are added.
        /// </summary>
        public void LoopProcess()
        {
            GetTaskBook();
            TaskDealFunc();
            CarrierOrderAppendDeal();
            ExceptionOrderDeal();
        }

        /// <summary>
        /// Exception-state orders are offered to the OrderException event, oldest first and higher
        /// priority first among equal times. When the event returns true, the order becomes
        /// Exception_Finished and, if IsDeleteExOrder is set, is moved to history. When it returns
        /// false, the order stays in Exception and is offered again next pass.
        /// </summary>
        private void ExceptionOrderDeal()
        {
            string sqlWhereOfOrder = string.Format("OrderState = {0} order by CreateTime asc,OrderPriority desc", (int)EOrderState.Exception);
            List<PMS_mid_OrderData> orderDataList = DBHost.Instance.OrderData.GetModelList(sqlWhereOfOrder);
            foreach (PMS_mid_OrderData sOrderData in orderDataList)
            {
                if (COrderEventExecute.Instance.OrderException(sOrderData))
                {
                    sOrderData.OrderState = (int)EOrderState.Exception_Finished;
                    PmsCoreDB.DBHost.Instance.OrderData.Update(sOrderData);
                    if (CConfigManager.Instance.SystemConfig.IsDeleteExOrder)
                    {
                        DBHost.Instance.TransformOrderDataToHis(sOrderData.OrderID);
                        string msg = string.Format("OrderID = {0},BookID = {1},AGVID = {2},ErrorCode = {3}！", sOrderData.OrderID, sOrderData.BookID, sOrderData.Carrier, sOrderData.ErrorCode.ToString());
                        CAgvsInterface.AppendTaskDebug("任务异常，数据自动删除", msg, CAgvsInterface.EDebugLevel.Info);
                    }
                }
            }
        }

        /// <summary>
        /// Works through carriers waiting for a follow-on order. CheckAppendCarrier first drops
        /// entries for bad, unknown or offline carriers. A cancelled entry is removed only once
        /// ReleaseCarrier succeeds, so a failed release is retried next pass. Otherwise the next
        /// order is looked up at most once per 2000 ms per entry. If it is in WaitAppend, it takes
        /// over this entry's carrier and token; any other state ends the wait, and no next order
        /// restarts the interval.
        /// </summary>
        private void CarrierOrderAppendDeal()
        {
            foreach (NeedAppendCarrier sNeedAppendCarrier in CGlobalData.m_NeedAppendCarrier.Values)
            {
                if (!CheckAppendCarrier(sNeedAppendCarrier))
                {
                    continue;
                }

                if (sNeedAppendCarrier.CancelAppend)
                {
                    if (DownwardModule.Instance.ReleaseCarrier((ushort)sNeedAppendCarrier.Carrier, sNeedAppendCarrier.OrderID, "AppendRelease"))
                    {
                        NeedAppendCarrier sNeedAppendCarrier2;
                        CGlobalData.m_NeedAppendCarrier.TryRemove(sNeedAppendCarrier.Carrier, out sNeedAppendCarrier2);
                    }
                }
                else
                {
                    // LaskCheckTime is set when the entry is added and again after each lookup
                    // that finds no next order. Example: added at 10:00:00.000, a pass at
                    // 10:00:01.500 gives 1500 and skips; a pass at 10:00:02.100 gives 2100 and
                    // queries.
                    double timeSpan = (DateTime.Now - sNeedAppendCarrier.LaskCheckTime).TotalMilliseconds;
                    if (timeSpan > 2000)
                    {
                        PMS_mid_OrderData sOrderData = DBHost.Instance.OrderData.GetNextOrderModel(sNeedAppendCarrier.OrderID);
                        if (sOrderData != null)
                        {
                            if (sOrderData.OrderState == (int)EOrderState.WaitAppend)
                            {
                                // AppendCreate plus the inherited Carrier and Token bind the
                                // follow-on order to the waiting AGV. OrderCanCancel false means
                                // TaskDealFunc's cancel check, which needs it true, no longer runs
                                // for that order.
                                sOrderData.OrderState = (int)EOrderState.AppendCreate;
                                sOrderData.Carrier = sNeedAppendCarrier.Carrier;
                                sOrderData.Token = sNeedAppendCarrier.Token;
                                sOrderData.OrderCanCancel = false;
                                DBHost.Instance.OrderData.Update(sOrderData);
                                NeedAppendCarrier sNeedAppendCarrier2;
                                CGlobalData.m_NeedAppendCarrier.TryRemove(sNeedAppendCarrier.Carrier, out sNeedAppendCarrier2);
                                string msg = string.Format("AGVID = {0},OrderID = {1},AppendOrderID = {2},Token = {3},Time = {4}", sNeedAppendCarrier.Carrier.ToString(), sNeedAppendCarrier.OrderID, sOrderData.OrderID, sNeedAppendCarrier.Token.ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                                CAgvsInterface.AppendTaskDebug("任务已续接，移除续接队列", msg, CAgvsInterface.EDebugLevel.Info);
                            }
                            else
                            {
                                // The next order exists but is not waiting for an append, so the
                                // carrier is not kept for it; the entry is dropped without a
                                // release call here.
                                NeedAppendCarrier sNeedAppendCarrier3;
                                CGlobalData.m_NeedAppendCarrier.TryRemove(sNeedAppendCarrier.Carrier, out sNeedAppendCarrier3);
                                string msg = string.Format("AGVID = {0},OrderID = {1},Token = {2}", sNeedAppendCarrier.Carrier.ToString(), sNeedAppendCarrier.OrderID, sNeedAppendCarrier.Token.ToString());
                                CAgvsInterface.AppendTaskDebug("后续任务状态异常,移除任务续接", msg, CAgvsInterface.EDebugLevel.Info);
                            }
                        }
                        else
                        {
                            // No next order yet: the interval restarts and the entry keeps
                            // waiting.
                            sNeedAppendCarrier.LaskCheckTime = DateTime.Now;
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Returns true only for a carrier number other than SYS_DEFAULT_VALUE that the AGV
        /// interface knows and reports as in the system. Each failing case removes the entry from
        /// m_NeedAppendCarrier by its carrier key and logs it, so the caller only has to skip it.
        /// </summary>
        private bool CheckAppendCarrier(NeedAppendCarrier sNeedAppendCarrier)
        {
            if (sNeedAppendCarrier.Carrier != CSystemDefault.SYS_DEFAULT_VALUE)
            {
                ICarrier carrier = CAgvsInterface.Instance.Carriers.GetCarrier(sNeedAppendCarrier.Carrier);
                if (carrier != null)
                {
                    if (!carrier.InSystem)
                    {
                        NeedAppendCarrier sNeedAppendCarrier3;
                        CGlobalData.m_NeedAppendCarrier.TryRemove(sNeedAppendCarrier.Carrier, out sNeedAppendCarrier3);
                        string msg = string.Format("AGVID = {0},OrderID = {1},Token = {2}", sNeedAppendCarrier.Carrier.ToString(), sNeedAppendCarrier.OrderID, sNeedAppendCarrier.Token.ToString());
                        CAgvsInterface.AppendTaskDebug("小车下线,移除任务续接", msg, CAgvsInterface.EDebugLevel.Info);
                        return false;
                    }
                }
                else
                {
                    NeedAppendCarrier sNeedAppendCarrier2;
                    CGlobalData.m_NeedAppendCarrier.TryRemove(sNeedAppendCarrier.Carrier, out sNeedAppendCarrier2);
                    string msg = string.Format("AGVID = {0},OrderID = {1},Token = {2}", sNeedAppendCarrier.Carrier.ToString(), sNeedAppendCarrier.OrderID, sNeedAppendCarrier.Token.ToString());
                    CAgvsInterface.AppendTaskDebug("AGVS接口获取小车信息异常,移除任务续接", msg, CAgvsInterface.EDebugLevel.Info);
                    return false;
                }
            }
            else
            {
                NeedAppendCarrier sNeedAppendCarrier2;
                CGlobalData.m_NeedAppendCarrier.TryRemove(sNeedAppendCarrier.Carrier, out sNeedAppendCarrier2);
                string msg = string.Format("AGVID = {0},OrderID = {1},Token = {2}", sNeedAppendCarrier.Carrier.ToString(), sNeedAppendCarrier.OrderID, sNeedAppendCarrier.Token.ToString());
                CAgvsInterface.AppendTaskDebug("小车编号异常,移除任务续接", msg, CAgvsInterface.EDebugLevel.Info);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Loads every Ready task book, oldest first and by descending priority among equal times,
        /// builds its step dictionary and registers it. A book with a carrier number above zero
        /// takes its connection type from the AGV interface. An unknown carrier is reported through
        /// GetCarrierFailed, but the book is still registered. After a successful add, the book is
        /// started, the start event is raised, the current step is started when it has a behavior,
        /// and both are written back.
        /// </summary>
        private void GetTaskBook()
        {
            string sqlWhereOfTaskBook = string.Format("BookState in ({0}) order by CreateTime asc,Priority desc", (int)ETaskBookState.Ready);
            List<PMS_mid_TaskBook> taskBookList = DBHost.Instance.TaskBook.GetModelList(sqlWhereOfTaskBook);
            if (taskBookList == null)
            {
                return;
            }
            foreach (PMS_mid_TaskBook sTaskBook in taskBookList)
            {
                List<PMS_mid_StepBook> stepBookList = GetListByBookGuid(sTaskBook.BookGuid);
                // Keyed by StepID; Dictionary.Add throws if two step rows of one book share a
                // StepID.
                Dictionary<int, CStepBook> StepBookDic = new Dictionary<int, CStepBook>();
                foreach (PMS_mid_StepBook StepBook in stepBookList)
                {
                    CStepBook sCStepBook = new CStepBook(StepBook);
                    StepBookDic.Add(sCStepBook.StepID, sCStepBook);
                }
                CTaskBook sNewTaskBook = new CTaskBook(sTaskBook, StepBookDic);
                if (sNewTaskBook == null)
                {
                    return;
                }
                if (sNewTaskBook.Carrier > 0)
                {
                    ICarrier carrier = CAgvsInterface.Instance.Carriers.GetCarrier(sNewTaskBook.Carrier);
                    if (carrier == null)
                    {
                        CTaskExceptionManager.Instance.GetCarrierFailed(sNewTaskBook);
                    }
                    else
                    {
                        sNewTaskBook.CarrierConnectionType = CAgvsInterface.Instance.GetConnectionType(carrier);
                    }
                }
                // TryAdd fails when a book with this TaskID is already in the dictionary. The
                // existing object is kept, and the new one goes to LoadTaskBookFailed.
                if (m_TaskBookCDic.TryAdd(sNewTaskBook.TaskID, sNewTaskBook))
                {
                    sNewTaskBook.BookStart();
                    CTaskBookExecute.Instance.TaskBookStarted(sNewTaskBook);
                    // StepID is the book's current step and must exist as a key, because the
                    // dictionary indexer throws on a missing key. The step is started only when
                    // its Behavior differs from EOrderBehaviorOfAgvs.NONE.
                    if (sNewTaskBook.StepBookDic[sNewTaskBook.StepID] != null && sNewTaskBook.StepBookDic[sNewTaskBook.StepID].Behavior != (int)EOrderBehaviorOfAgvs.NONE)
                    {
                        sNewTaskBook.StepBookDic[sNewTaskBook.StepID].StepStart();
                        sNewTaskBook.StepBookDic[sNewTaskBook.StepID].UpdateToDB();
                    }
                    sNewTaskBook.UpdateToDB();
                    string msg = string.Format("OrderID = {0},TaskID = {1},BookID = {2}！", sNewTaskBook.OrderID, sNewTaskBook.TaskID, sNewTaskBook.BookID);
                    CAgvsInterface.AppendTaskDebug("加载任务成功", msg, CAgvsInterface.EDebugLevel.Info);
                }
                else
                {
                    CTaskExceptionManager.Instance.LoadTaskBookFailed(sNewTaskBook);
                }

            }
        }

        /// <summary>
        /// Fetches all step rows of a book; the Guid's string form is placed in quotes in the where
        /// clause.
        /// </summary>
        public List<PMS_mid_StepBook> GetListByBookGuid(Guid BookGuid)
        {
            string sqlWhereOfStepBook = "BookGuid = '" + BookGuid + "'";
            return DBHost.Instance.StepBook.GetModelList(sqlWhereOfStepBook);
        }

        /// <summary>
        /// Runs the current step of each registered book. Each book passes a chain of gates, and
        /// any gate that fails skips it for this pass: a requested cancellation, a task carrier
        /// that is not available, BookCanRun false, and CheckBookFinish, which also advances steps
        /// and ends books. A book that passes raises TaskBookExecuting and, when its step can run,
        /// sends the AGV action and dispatches the business behavior. Values is a snapshot, so
        /// removals during the loop do not disturb it.
        /// </summary>
        private void TaskDealFunc()
        {
            foreach (CTaskBook sTaskBook in m_TaskBookCDic.Values)
            {
                CAgvsInterface.AppendTaskDebug("TaskDealFunc", sTaskBook.OrderID + "-->run", CAgvsInterface.EDebugLevel.Debug);
                // The order row is read every pass so a cancel request is seen. Once an AGV is
                // bound, the callback or the append path sets OrderCanCancel false and this check
                // no longer applies.
                PMS_mid_OrderData sOrderDataOfCheckCancel = DBHost.Instance.OrderData.GetModel(sTaskBook.OrderID);
                if (sOrderDataOfCheckCancel != null && sOrderDataOfCheckCancel.OrderCanCancel)
                {
                    if (COrderEventExecute.Instance.IsOrderNeedCancel(sOrderDataOfCheckCancel.OrderID, sTaskBook.Token))
                    {
                        // A book holds a token of zero or less before FirstStepBookExecute obtains
                        // one and after a release sets -1, so it can be removed, cancelled and
                        // archived at once. With a positive token the book is left in place and
                        // skipped. CarrierMoveCallBack_Start removes books whose order is in
                        // g_NeedCancelOrder when that token's callback arrives.
                        if (sTaskBook.Token <= 0)
                        {
                            CTaskBook sTaskBook2;
                            m_TaskBookCDic.TryRemove(sTaskBook.TaskID, out sTaskBook2);
                            CTaskExceptionManager.Instance.OrderCancel_Exception(sOrderDataOfCheckCancel);
                            CTaskExceptionManager.Instance.TransformAllTaskBookToHis(sTaskBook.GetDBModel());

                            string msg = string.Format("OrderID = {0}", sOrderDataOfCheckCancel.OrderID);
                            CAgvsInterface.AppendTaskDebug("任务已取消-TaskManagement", msg, CAgvsInterface.EDebugLevel.Info);
                        }
                        CAgvsInterface.AppendTaskDebug("CheckOrderCanCancel", sTaskBook.OrderID + "-->failed", CAgvsInterface.EDebugLevel.Debug);
                        continue;
                    }
                }

                // The task carrier check applies only to books whose Carrier is not
                // SYS_DEFAULT_VALUE and whose Token is not -1, the value a release sets.
                if (sTaskBook.Carrier != CSystemDefault.SYS_DEFAULT_VALUE && sTaskBook.Token != -1)
                {
                    if (!CTaskCarrierManager.Instance.GetTaskCarrier(sTaskBook))
                    {
                        // RestartWaitCarrierRecovery only changes the debug text; the book is
                        // skipped either way.
                        if (sTaskBook.RestartWaitCarrierRecovery)
                        {
                            CAgvsInterface.AppendTaskDebug("CTaskCarrierManager.Instance.GetTaskCarrier", sTaskBook.OrderID + "-->Wait carrier Recovery", CAgvsInterface.EDebugLevel.Debug);
                        }
                        else
                        {
                            CAgvsInterface.AppendTaskDebug("CTaskCarrierManager.Instance.GetTaskCarrier", sTaskBook.OrderID + "-->failed", CAgvsInterface.EDebugLevel.Debug);
                        }
                        continue;
                    }
                }

                if (!sTaskBook.BookCanRun)
                {
                    CAgvsInterface.AppendTaskDebug("sTaskBook.BookCanRun", sTaskBook.OrderID + "-->failed", CAgvsInterface.EDebugLevel.Debug);
                    continue;
                }

                // True only while the book is unfinished and its current step still has work. When
                // a step is done and the next step is known, StepID is switched and true is
                // returned, so the new step runs in this same pass.
                if (!CheckBookFinish(sTaskBook))
                {
                    CAgvsInterface.AppendTaskDebug("CheckBookFinish", sTaskBook.OrderID + "-->failed", CAgvsInterface.EDebugLevel.Debug);
                    continue;
                }

                CTaskBookExecute.Instance.TaskBookExecuting(sTaskBook);

                // StepBookAgvExecute runs first for any step with an AGV behavior. The second call
                // in the LOAD, UNLOAD, IN and OUT cases then finds CarrierStepState already
                // WaitArrive after a successful send and does not send again. After a failed send,
                // the five-second wait in CheckSendTimes stops the second call.
                if (sTaskBook.StepBookDic[sTaskBook.StepID].StepCanRun)
                {

                    if (sTaskBook.StepBookDic[sTaskBook.StepID].AgvBehavior != (int)EOrderBehaviorOfAgvs.NONE)
                    {
                        StepBookAgvExecute(sTaskBook);
                    }

                    if (sTaskBook.StepBookDic[sTaskBook.StepID].Behavior != (int)EBusinessType.NONE)
                    {
                        // Only behaviors above CSystemDefault.Behavior_BOUNDARY are dispatched
                        // here. Lower non-NONE behaviors get no action in this method, but the
                        // step and book are still written back below.
                        if (sTaskBook.StepBookDic[sTaskBook.StepID].Behavior > CSystemDefault.Behavior_BOUNDARY)
                        {
                            switch (sTaskBook.StepBookDic[sTaskBook.StepID].Behavior)
                            {
                                // The four transport behaviors share one path: send or resend the
                                // AGV action, then finish the step once the carrier side reports
                                // success.
                                case (int)EBusinessType.LOAD:
                                    StepBookAgvExecute(sTaskBook);
                                    IsFinished(sTaskBook);
                                    break;
                                case (int)EBusinessType.UNLOAD:
                                    StepBookAgvExecute(sTaskBook);
                                    IsFinished(sTaskBook);
                                    break;
                                case (int)EBusinessType.IN:
                                    StepBookAgvExecute(sTaskBook);
                                    IsFinished(sTaskBook);
                                    break;
                                case (int)EBusinessType.OUT:
                                    StepBookAgvExecute(sTaskBook);
                                    IsFinished(sTaskBook);
                                    break;
                                // RELASE always releases the AGV, while RELASE_CHECKNEXT may keep
                                // it for a follow-on order.
                                case (int)EBusinessType.RELASE:
                                    ReleaseCarrier(sTaskBook);
                                    break;
                                case (int)EBusinessType.RELASE_CHECKNEXT:
                                    ReleaseCarrierOrAppend(sTaskBook);
                                    break;
                                // Any other business behavior goes to CStepBookExecute's event
                                // handler.
                                default:
                                    CStepBookExecute.Instance.EventDealFunc(sTaskBook);
                                    break;
                            }
                        }
                        // Written back after dispatch so that changes the handlers made to the
                        // step and the book are saved in this pass.
                        sTaskBook.StepBookDic[sTaskBook.StepID].UpdateToDB();
                        sTaskBook.UpdateToDB();
                    }
                }
            }
        }

        /// <summary>
        /// Finishes the current step successfully once the carrier side has reported success; until
        /// then the step is checked again next pass.
        /// </summary>
        private void IsFinished(CTaskBook sTaskBook)
        {
            if (sTaskBook.StepBookDic[sTaskBook.StepID].CarrierStepState == ECarrierStepBookState.CarrierStepStateExecuteSuccess)
            {
                sTaskBook.StepBookDic[sTaskBook.StepID].StepFinish(true);
            }
        }

        /// <summary>
        /// Decides whether the current step is executed this pass. A step marked for early
        /// termination ends the task and returns false. For an unfinished book, the system side
        /// (Behavior) and the carrier side (AgvBehavior) are checked: a side with no behavior
        /// counts as done, a success state marks it done, and an exception state is reported. With
        /// both sides done, it moves to the next step or asks TaskBookFinished whether the book may
        /// finish. A finished book is handed on to its next book or ends the order.
        /// </summary>
        private bool CheckBookFinish(CTaskBook sTaskBook)
        {
            if (sTaskBook.StepBookDic[sTaskBook.StepID].SystemStepState == ESystemStepBookState.ChangeStepToEarlyTerminate)
            {
                EndTaskExcuse(sTaskBook);
                string msg = string.Format("TaskID = {0},OrderID = {1}！", sTaskBook.TaskID, sTaskBook.OrderID);
                CAgvsInterface.AppendTaskDebug("任务提前终止", msg, CAgvsInterface.EDebugLevel.Info);
                return false;
            }

            if (sTaskBook.BookState != ETaskBookState.Finished)
            {
                bool CarrierStepAllOver = false;
                bool SystemStepAllOver = false;

                if (sTaskBook.StepBookDic[sTaskBook.StepID].Behavior != (int)EBusinessType.NONE)
                {
                    // An exception state is reported, and the side stays not done in this pass, so
                    // the step does not advance.
                    if (sTaskBook.StepBookDic[sTaskBook.StepID].SystemStepState == ESystemStepBookState.SystemStepStateExecuteException)
                    {
                        CTaskExceptionManager.Instance.SystemStepState_Exp(sTaskBook);
                    }
                    else if (sTaskBook.StepBookDic[sTaskBook.StepID].SystemStepState == ESystemStepBookState.SystemStepStateExecuteSuccess)
                    {
                        SystemStepAllOver = true;
                    }
                }
                else
                {
                    SystemStepAllOver = true;
                }

                if (sTaskBook.StepBookDic[sTaskBook.StepID].AgvBehavior != (int)EOrderBehaviorOfAgvs.NONE)
                {
                    if (sTaskBook.StepBookDic[sTaskBook.StepID].CarrierStepState == ECarrierStepBookState.CarrierStepStateExecuteException)
                    {
                        CTaskExceptionManager.Instance.CarrierStepState_Exp(sTaskBook);
                    }
                    else if (sTaskBook.StepBookDic[sTaskBook.StepID].CarrierStepState == ECarrierStepBookState.CarrierStepStateExecuteSuccess)
                    {
                        CarrierStepAllOver = true;
                    }

                }
                else
                {
                    CarrierStepAllOver = true;
                }

                // Example: with Behavior NONE, and AgvBehavior set with CarrierStepState success,
                // both flags are true and the step advances. If CarrierStepState were WaitArrive,
                // the carrier flag would stay false and the method would return true, so the step
                // is driven again.
                if (CarrierStepAllOver && SystemStepAllOver)
                {
                    //检查步骤是否需要节点，不需要则切换下一个节点,否则任务簿回调执行结束事件
                    if (sTaskBook.StepBookDic[sTaskBook.StepID].HasNextStep)
                    {
                        // HasNextStep with NextStepID still at SYS_DEFAULT_VALUE means the next
                        // step is not known yet. The book waits by returning false and is checked
                        // again next pass.
                        if (sTaskBook.StepBookDic[sTaskBook.StepID].NextStepID != CSystemDefault.SYS_DEFAULT_VALUE)
                        {
                            // StepID is switched first, so every reset below applies to the new
                            // step. Its send flag and counters, both state machines, its user
                            // state and its own NextStepID are cleared before StepStart, and then
                            // step and book are saved.
                            sTaskBook.StepID = sTaskBook.StepBookDic[sTaskBook.StepID].NextStepID;
                            sTaskBook.StepBookDic[sTaskBook.StepID].SendSignalSuccess = false;
                            sTaskBook.StepBookDic[sTaskBook.StepID].NextStepID = CSystemDefault.SYS_DEFAULT_VALUE;
                            sTaskBook.StepBookDic[sTaskBook.StepID].StartTime = CSystemDefault.SYS_DEFAULT_TIME;
                            sTaskBook.StepBookDic[sTaskBook.StepID].SendSignalFailTimes = CSystemDefault.SYS_DEFAULT_VALUE;
                            sTaskBook.StepBookDic[sTaskBook.StepID].CarrierStepState = ECarrierStepBookState.CarrierStepStateInitial;
                            sTaskBook.StepBookDic[sTaskBook.StepID].SystemStepState = ESystemStepBookState.SystemStepStateInitial;
                            sTaskBook.StepBookDic[sTaskBook.StepID].UserStepState = 0;
                            sTaskBook.StepBookDic[sTaskBook.StepID].StepStart();
                            sTaskBook.StepBookDic[sTaskBook.StepID].UpdateToDB();
                            sTaskBook.UpdateToDB();
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        // The finish event may refuse. The book then stays unfinished with both
                        // sides done, and the question is asked again next pass.
                        if (CTaskBookExecute.Instance.TaskBookFinished(sTaskBook))
                        {
                            sTaskBook.BookFinished();
                            sTaskBook.UpdateToDB();
                        }
                    }
                }
            }

            // Reached both by a book that just finished above and by one that finished on an
            // earlier pass but could not be handed on yet. In both cases, returning false keeps
            // TaskDealFunc from dispatching a step.
            if (sTaskBook.BookState == ETaskBookState.Finished)
            {
                //检查任务簿是否需要切换下一个任务簿
                if (sTaskBook.HasNextBook)
                {
                    // GetNextTaskBook may leave the book registered (WAIT, NO_NEXT), in which case
                    // it is tried again next pass.
                    GetNextTaskBook(sTaskBook);
                }
                else
                {
                    // The task ends only when the OrderFinished event agrees; otherwise the
                    // finished book stays registered and the event is asked again next pass.
                    if (COrderEventExecute.Instance.OrderFinished(sTaskBook.OrderID))
                    {
                        EndTaskExcuse(sTaskBook);
                    }
                }
                return false;
            }

            return true;
        }

        /// <summary>
        /// True when the database has a next order chained after this one; ReleaseCarrierOrAppend
        /// uses this to decide whether to keep the AGV.
        /// </summary>
        private bool CheckAppendOrder(string OredrID)
        {
            if (DBHost.Instance.OrderData.ExistsNextOrder(OredrID))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Records that the book's AGV should wait for the order's follow-on order, keyed by
        /// carrier number with the book's token and order. An existing entry for the same carrier
        /// is overwritten and the change of order is reported. Both times are set to now, which
        /// starts the 2000 ms lookup interval in CarrierOrderAppendDeal. Always returns true.
        /// </summary>
        private bool AddOrderToNeedAppendOrder(CTaskBook sTaskBook)
        {
            NeedAppendCarrier sNeedAppendCarrier = new NeedAppendCarrier();
            sNeedAppendCarrier.Carrier = sTaskBook.Carrier;
            sNeedAppendCarrier.Token = sTaskBook.Token;
            sNeedAppendCarrier.OrderID = sTaskBook.OrderID;
            sNeedAppendCarrier.LaskCheckTime = DateTime.Now;
            sNeedAppendCarrier.StartWaitTime = DateTime.Now;

            if (CGlobalData.m_NeedAppendCarrier.ContainsKey(sTaskBook.Carrier))
            {
                string OldOrderID = CGlobalData.m_NeedAppendCarrier[sTaskBook.Carrier].OrderID;
                CGlobalData.m_NeedAppendCarrier[sTaskBook.Carrier] = sNeedAppendCarrier;
                CTaskExceptionManager.Instance.CarrierAppendOrderChanged(sTaskBook.Carrier, OldOrderID, sTaskBook.OrderID);
            }
            else
            {
                CGlobalData.m_NeedAppendCarrier.TryAdd(sTaskBook.Carrier, sNeedAppendCarrier);
                string msg = string.Format("AGVID = {0},OrderID = {1},Token = {2}", sTaskBook.Carrier.ToString(), sTaskBook.OrderID, sTaskBook.Token.ToString());
                CAgvsInterface.AppendTaskDebug("小车添加任务续接", msg, CAgvsInterface.EDebugLevel.Info);
            }
            return true;
        }

        /// <summary>
        /// Ends a task, whether it completed or was terminated early. The book is dropped, its step
        /// books and all task books of its TaskID go to history, the order is marked finished and
        /// archived, and the task carrier entry for the book's carrier is removed.
        /// </summary>
        private void EndTaskExcuse(CTaskBook sTaskBook)
        {
            CTaskBook sTaskBook2;
            m_TaskBookCDic.TryRemove(sTaskBook.TaskID, out sTaskBook2);
            DBHost.Instance.TransformStepBookToHis(sTaskBook.BookGuid);
            DBHost.Instance.TransformAllTaskBookToHis(sTaskBook.TaskID);
            OrderDataFinishExecute(sTaskBook.OrderID);

            CTaskCarrier sTaskCarrier;
            CTaskCarrierManager.Instance.m_TaskCarrier.TryRemove(sTaskBook.Carrier, out sTaskCarrier);

            string msg = string.Format("TaskID = {0},OrderID = {1}！", sTaskBook.TaskID, sTaskBook.OrderID);
            CAgvsInterface.AppendTaskDebug("Success_任务完成", msg, CAgvsInterface.EDebugLevel.Info);
        }

        /// <summary>
        /// Sets the order Finished with an end time and moves it to history. A missing order is
        /// skipped, and any exception is logged rather than thrown, so EndTaskExcuse carries on.
        /// </summary>
        private void OrderDataFinishExecute(string OrderID)
        {
            try
            {
                PMS_mid_OrderData sOrderData = DBHost.Instance.OrderData.GetModel(OrderID);
                if (sOrderData != null)
                {
                    sOrderData.OrderState = (int)EOrderState.Finished;
                    sOrderData.EndTime = DateTime.Now;
                    DBHost.Instance.OrderData.Update(sOrderData);
                    DBHost.Instance.TransformOrderDataToHis(OrderID);
                }
            }
            catch (Exception Error)
            {
                string msg = "";
                msg = string.Format("OrderDataFinishExecute Error:\r\n OrderID = {0},Message = {1},StackTrace = {2}！", OrderID, Error.Message, Error.StackTrace);
                CAgvsInterface.AppendDebug("Error", msg, CAgvsInterface.EDebugLevel.Info);
            }
        }

        /// <summary>
        /// Handles the release-or-keep step. With no follow-on order, the OrderCarrierRelease event
        /// decides. A result of 0 releases the AGV, 1 keeps it in the append queue, and any other
        /// value reports the order as missing and releases. With a follow-on order, the AGV is
        /// always queued. The step finishes only on success; a failed release leaves it unfinished
        /// and it is retried next pass.
        /// </summary>
        private bool ReleaseCarrierOrAppend(CTaskBook sTaskBook)
        {
            if (!CheckAppendOrder(sTaskBook.OrderID))
            {
                int nRet = COrderEventExecute.Instance.OrderCarrierRelease(sTaskBook.OrderID);
                if (nRet == 0)
                {
                    if (DownwardModule.Instance.ReleaseCarrier((ushort)sTaskBook.Carrier, sTaskBook.OrderID, "Task"))
                    {
                        // Token -1 marks the book as no longer holding the AGV, which makes
                        // TaskDealFunc skip its task carrier check.
                        sTaskBook.Token = -1;
                        sTaskBook.StepBookDic[sTaskBook.StepID].StepFinish(true);
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else if (nRet == 1)
                {
                    string msg = string.Format("OrderID = {0},TaskID = {1},BookID = {2},AGV = {3}", sTaskBook.OrderID, sTaskBook.TaskID, sTaskBook.BookID, sTaskBook.Carrier);
                    AddOrderToNeedAppendOrder(sTaskBook);
                    sTaskBook.StepBookDic[sTaskBook.StepID].StepFinish(true);
                    CAgvsInterface.AppendTaskDebug("调事件返回值=1，不释放AGV，添加续接队列回", msg, CAgvsInterface.EDebugLevel.Info);
                    return true;
                }
                else
                {
                    CTaskExceptionManager.Instance.OrderData_NoExist_Exp(sTaskBook);

                    if (DownwardModule.Instance.ReleaseCarrier((ushort)sTaskBook.Carrier, sTaskBook.OrderID, "Task"))
                    {
                        sTaskBook.Token = -1;
                        sTaskBook.StepBookDic[sTaskBook.StepID].StepFinish(true);
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            else
            {
                if (AddOrderToNeedAppendOrder(sTaskBook))
                {
                    sTaskBook.StepBookDic[sTaskBook.StepID].StepFinish(true);
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Plain release: on success Token becomes -1 and the step finishes; on failure nothing
        /// changes and the step is tried again next pass.
        /// </summary>
        private bool ReleaseCarrier(CTaskBook sTaskBook)
        {
            if (DownwardModule.Instance.ReleaseCarrier((ushort)sTaskBook.Carrier, sTaskBook.OrderID, "Task"))
            {
                sTaskBook.Token = -1;
                sTaskBook.StepBookDic[sTaskBook.StepID].StepFinish(true);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Gate for sending to the AGV system. Once failures exceed ReSendToAgvsTimes, the timeout
        /// exception is raised and sending stops. After at least one failure, a new send waits
        /// until more than 5 seconds have passed since the last one. Example: with 2 failures,
        /// assuming 2 does not exceed the limit, a last failure 3 s ago gives false and one 6 s ago
        /// gives true.
        /// </summary>
        private bool CheckSendTimes(CTaskBook sTaskBook)
        {
            if (sTaskBook.StepBookDic[sTaskBook.StepID].SendSignalFailTimes > CSystemDefault.ReSendToAgvsTimes)
            {
                CTaskExceptionManager.Instance.ReSendTimesOut_Exp(sTaskBook);
                return false;
            }
            else
            {
                if (sTaskBook.StepBookDic[sTaskBook.StepID].SendSignalFailTimes >= 1 && (DateTime.Now - sTaskBook.StepBookDic[sTaskBook.StepID].LastSendSignalTime).TotalSeconds <= 5)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Sends the current step's AGV action only while the carrier side is Initial or ReSend and
        /// CheckSendTimes allows it. A book with Carrier 0 has no AGV yet and requests one through
        /// FirstStepBookExecute; otherwise the assigned AGV is ordered directly. Any other carrier
        /// state returns false.
        /// </summary>
        private bool StepBookAgvExecute(CTaskBook sTaskBook)
        {
            if (sTaskBook.StepBookDic[sTaskBook.StepID].CarrierStepState == ECarrierStepBookState.CarrierStepStateInitial
                || sTaskBook.StepBookDic[sTaskBook.StepID].CarrierStepState == ECarrierStepBookState.CarrierStepStateReSend)
            {
                if (!CheckSendTimes(sTaskBook))
                {
                    return false;
                }

                if (sTaskBook.Carrier == 0)
                {
                    return FirstStepBookExecute(sTaskBook);
                }
                else
                {
                    return OtherStepBookExecute(sTaskBook);
                }
            }

            return false;
        }

        /// <summary>
        /// Requests a move without naming an AGV. The token comes back through the out parameter
        /// straight into sTaskBook.Token, and the AGV is bound later in CarrierMoveCallBack_Start.
        /// A missing order row returns false before anything is sent. Otherwise it returns true
        /// whether or not the send succeeded; the outcome is kept in SendSignalSuccess and the fail
        /// counter.
        /// </summary>
        private bool FirstStepBookExecute(CTaskBook sTaskBook)
        {
            string msg = "";
            int failcode;
            DateTime t1 = DateTime.Now;
            PMS_mid_OrderData sOrderData = DBHost.Instance.OrderData.GetModel(sTaskBook.OrderID);
            if (sOrderData == null)
            {
                msg = string.Format("OrderID = {0},TaskID = {1},BookID = {2},AGV = {3}", sTaskBook.OrderID, sTaskBook.TaskID, sTaskBook.BookID, sTaskBook.Carrier);
                CAgvsInterface.AppendTaskDebug("从数据库获取任务数据错误", msg, CAgvsInterface.EDebugLevel.Info);
                return false;
            }

            sTaskBook.StepBookDic[sTaskBook.StepID].SendSignalSuccess =
                MoveToStation(sTaskBook.StepBookDic[sTaskBook.StepID].StationID,
                                                    sTaskBook.StepBookDic[sTaskBook.StepID].Vertex,
                                                    sTaskBook.StepBookDic[sTaskBook.StepID].AgvBehavior,
                                                    sTaskBook.Priority,
                                                    out sTaskBook.Token, out failcode,
                                                    (ushort)sTaskBook.CarrierType);
            if (sTaskBook.StepBookDic[sTaskBook.StepID].SendSignalSuccess)
            {
                // The task book, now holding the token returned by the request, is written before
                // the step's counters and state change.
                sTaskBook.UpdateToDB();
                sTaskBook.StepBookDic[sTaskBook.StepID].SendSignalFailTimes = 0;
                sTaskBook.StepBookDic[sTaskBook.StepID].CarrierStepState = ECarrierStepBookState.CarrierStepStateWaitArrive;
                sTaskBook.StepBookDic[sTaskBook.StepID].UpdateToDB();
                DateTime t2 = DateTime.Now;
                msg = string.Format("OrderID = {0},TaskID = {1},BookID = {2},Station = {3},Vertex = {4},AGVType = {5},AgvBehavior = {6},Behavior = {7},Token = {8},t1 = {9},t2 = {10}", sTaskBook.OrderID, sTaskBook.TaskID, sTaskBook.BookID, sTaskBook.StepBookDic[sTaskBook.StepID].StationID, sTaskBook.StepBookDic[sTaskBook.StepID].Vertex, sTaskBook.CarrierType, sTaskBook.StepBookDic[sTaskBook.StepID].AgvBehavior, sTaskBook.StepBookDic[sTaskBook.StepID].Behavior, sTaskBook.Token, t1.ToString("ss:fff"), t2.ToString("ss:fff"));
                CAgvsInterface.AppendTaskDebug("Success_订单任务", msg, CAgvsInterface.EDebugLevel.Info);
                // When Carrier equals SYS_DEFAULT_VALUE, the order is marked WaitAssignCarrier;
                // the started event is raised in either case.
                if (sTaskBook.Carrier == CSystemDefault.SYS_DEFAULT_VALUE)
                {
                    sOrderData.OrderState = (int)EOrderState.WaitAssignCarrier;
                    DBHost.Instance.OrderData.Update(sOrderData);
                }
                COrderEventExecute.Instance.OrderStarted(new COrderData(sOrderData));
            }
            else
            {
                // A failed send counts up and stamps the time, which CheckSendTimes uses for the 5
                // second wait and the resend limit.
                sTaskBook.StepBookDic[sTaskBook.StepID].SendSignalFailTimes++;
                sTaskBook.StepBookDic[sTaskBook.StepID].LastSendSignalTime = DateTime.Now;
                sTaskBook.StepBookDic[sTaskBook.StepID].UpdateToDB();
                msg = string.Format("OrderID = {0},TaskID = {1},BookID = {2},Station = {3},Vertex = {4},AGVType = {5},AgvBehavior = {6},Behavior = {7},FailCode = {8},FailTimes = {9}", sTaskBook.OrderID, sTaskBook.TaskID, sTaskBook.BookID, sTaskBook.StepBookDic[sTaskBook.StepID].StationID, sTaskBook.StepBookDic[sTaskBook.StepID].Vertex, sTaskBook.CarrierType, sTaskBook.StepBookDic[sTaskBook.StepID].AgvBehavior, sTaskBook.StepBookDic[sTaskBook.StepID].Behavior, failcode, sTaskBook.StepBookDic[sTaskBook.StepID].SendSignalFailTimes);
                CAgvsInterface.AppendTaskDebug("Fail_订单任务", msg, CAgvsInterface.EDebugLevel.Info);
            }
            return true;
        }

        /// <summary>
        /// Orders the already assigned AGV to the current step's station or vertex. On success the
        /// fail counter resets, the step waits for arrival and is started, and the order, when
        /// found, is marked Moving. Failures are counted as in FirstStepBookExecute, and true is
        /// returned in both cases.
        /// </summary>
        private bool OtherStepBookExecute(CTaskBook sTaskBook)
        {
            string msg = "";
            int failcode;
            sTaskBook.StepBookDic[sTaskBook.StepID].SendSignalSuccess =
                                     MoveToStationByAGVID(sTaskBook.Carrier,
                                                                        (ushort)sTaskBook.StepBookDic[sTaskBook.StepID].StationID,
                                                                        (ushort)sTaskBook.StepBookDic[sTaskBook.StepID].Vertex,
                                                                         (ushort)sTaskBook.StepBookDic[sTaskBook.StepID].AgvBehavior,
                                                                        out failcode);
            if (sTaskBook.StepBookDic[sTaskBook.StepID].SendSignalSuccess)
            {

                sTaskBook.StepBookDic[sTaskBook.StepID].SendSignalFailTimes = 0;
                sTaskBook.StepBookDic[sTaskBook.StepID].CarrierStepState = ECarrierStepBookState.CarrierStepStateWaitArrive;
                sTaskBook.StepBookDic[sTaskBook.StepID].StepStart();
                sTaskBook.StepBookDic[sTaskBook.StepID].UpdateToDB();
                PMS_mid_OrderData sOrderData = DBHost.Instance.OrderData.GetModel(sTaskBook.OrderID);
                if (sOrderData != null)
                {
                    sOrderData.OrderState = (int)EOrderState.Moving;
                    DBHost.Instance.OrderData.Update(sOrderData);
                }
                msg = string.Format("OrderID = {0},TaskID = {1},BookID = {2},Station = {3},Vertex = {4},AGVType = {5},AgvBehavior = {6},Behavior = {7},Carrier = {8}", sTaskBook.OrderID, sTaskBook.TaskID, sTaskBook.BookID, sTaskBook.StepBookDic[sTaskBook.StepID].StationID, sTaskBook.StepBookDic[sTaskBook.StepID].Vertex, sTaskBook.CarrierType, sTaskBook.StepBookDic[sTaskBook.StepID].AgvBehavior, sTaskBook.StepBookDic[sTaskBook.StepID].Behavior, sTaskBook.Carrier);
                CAgvsInterface.AppendTaskDebug("Success_AGV步骤任务", msg, CAgvsInterface.EDebugLevel.Info);
            }
            else
            {
                sTaskBook.StepBookDic[sTaskBook.StepID].SendSignalFailTimes++;
                sTaskBook.StepBookDic[sTaskBook.StepID].LastSendSignalTime = DateTime.Now;
                sTaskBook.StepBookDic[sTaskBook.StepID].UpdateToDB();
                msg = string.Format("OrderID = {0},TaskID = {1},BookID = {2},Station = {3},Vertex = {4},AGVType = {5},AgvBehavior = {6},Behavior = {7},Carrier = {8},FailCode = {9},FailTimes = {10}", sTaskBook.OrderID, sTaskBook.TaskID, sTaskBook.BookID, sTaskBook.StepBookDic[sTaskBook.StepID].StationID, sTaskBook.StepBookDic[sTaskBook.StepID].Vertex, sTaskBook.CarrierType, sTaskBook.StepBookDic[sTaskBook.StepID].AgvBehavior, sTaskBook.StepBookDic[sTaskBook.StepID].Behavior, sTaskBook.Carrier, failcode, sTaskBook.StepBookDic[sTaskBook.StepID].SendSignalFailTimes);
                CAgvsInterface.AppendTaskDebug("Fail_AGV步骤任务", msg, CAgvsInterface.EDebugLevel.Info);
            }
            return true;
        }

        /// <summary>
        /// A NONE behavior means a plain move to a vertex; any other behavior moves to a station
        /// and performs that behavior there.
        /// </summary>
        private bool MoveToStationByAGVID(int Carrier, int stationID, int Vertex, int AgvBehavior, out int failCode)
        {
            if (AgvBehavior == (int)EOrderBehaviorOfAgvs.NONE)
            {
                return ProjectManagingSystem.CAgvsInterface.Instance.Carriers.MoveToVertex(Carrier, Vertex, out failCode);
            }
            else
            {
                return ProjectManagingSystem.CAgvsInterface.Instance.Carriers.MoveToStation(Carrier, stationID, AgvBehavior, out failCode);
            }
        }

        /// <summary>
        /// Asks the AGV system to pick an AGV and move it. CarrierType 0 leaves the AGV type open,
        /// and any other value restricts the request to that type. A NONE behavior selects a vertex
        /// move; otherwise it is a station move. CarrierMoveCallBack_Start is registered as the
        /// callback, and the returned token identifies the request.
        /// </summary>
        private bool MoveToStation(int stationID, int Vertex, int AgvBehavior, int priority, out int token, out int failcode, ushort CarrierType = 0)
        {
            CarrierMoveCallBack sCallBackFunc = new PluginInterface.CarrierMoveCallBack(CarrierMoveCallBack_Start);
            if (CarrierType == 0)
            {
                if (AgvBehavior == (int)EOrderBehaviorOfAgvs.NONE)
                {
                    return ProjectManagingSystem.CAgvsInterface.Instance.Carriers.MoveToVertex(Vertex, sCallBackFunc, priority, out  token, out failcode);
                }
                else
                {
                    return ProjectManagingSystem.CAgvsInterface.Instance.Carriers.MoveToStation(stationID, AgvBehavior, sCallBackFunc, priority, out token, out failcode);

                }
            }
            else
            {
                if (AgvBehavior == (int)EOrderBehaviorOfAgvs.NONE)
                {
                    return ProjectManagingSystem.CAgvsInterface.Instance.Carriers.MoveToVertex(CarrierType, Vertex, sCallBackFunc, priority, out  token, out failcode);
                }
                else
                {
                    return ProjectManagingSystem.CAgvsInterface.Instance.Carriers.MoveToStation(CarrierType, stationID, AgvBehavior, sCallBackFunc, priority, out token, out failcode);

                }
            }
        }

        /// <summary>
        /// Called by the AGV interface for a requested move, with the request token and, when one
        /// was chosen, the carrier. It finds the book holding that token. If the order is pending
        /// cancellation, the AGV is released when assigned without failure, and the book and cancel
        /// entry are removed. Otherwise the carrier is bound: the book and order take this carrier
        /// and token, the order becomes Moving and not cancellable, and the assignment event is
        /// raised. Exceptions are logged, not passed back.
        /// </summary>
        private void CarrierMoveCallBack_Start(PluginInterface.ICarrierMoveArgs args)
        {
            try
            {
                string msg = "";
                if (args.Carrier != null)
                {
                    msg = "Token = " + args.Token + ",AGVID=" + args.Carrier.Index;
                }
                else
                {
                    msg = "Token = " + args.Token;
                }
                CAgvsInterface.AppendTaskDebug("回调任务开始", msg, CAgvsInterface.EDebugLevel.Info);

                bool getTaskBook = false;
                // The loop stops at the first book holding the token.
                foreach (CTaskBook sTaskBook in m_TaskBookCDic.Values)
                {
                    if (sTaskBook.Token == args.Token)
                    {
                        getTaskBook = true;
                        PMS_mid_OrderData sOrderData = DBHost.Instance.OrderData.GetModel(sTaskBook.OrderID);
                        if (sOrderData != null && CGlobalData.g_NeedCancelOrder.ContainsKey(sOrderData.OrderID))
                        {

                            // A release is sent only when a carrier came back with FailCode 0; the
                            // book is removed and cancelled either way.
                            if (args.Carrier != null && args.FailCode == 0)
                            {
                                DownwardModule.Instance.ReleaseCarrier(Convert.ToUInt16(args.Carrier.Index), sTaskBook.OrderID, "Task");
                                sTaskBook.Token = -1;
                                msg = string.Format("OrderID = {0},TaskID = {1},AGVID = {2},Token = {3}", sTaskBook.OrderID, sTaskBook.TaskID, args.Carrier.Index.ToString(), args.Token.ToString());
                                CAgvsInterface.AppendTaskDebug("回调释放", msg, CAgvsInterface.EDebugLevel.Info);
                            }

                            CTaskBook sTaskBook2;
                            m_TaskBookCDic.TryRemove(sTaskBook.TaskID, out sTaskBook2);
                            CTaskExceptionManager.Instance.OrderCancel_Exception(sOrderData);
                            CTaskExceptionManager.Instance.TransformAllTaskBookToHis(sTaskBook.GetDBModel());
                            CNeedCancelOrder sNeedCancelOrder;
                            CGlobalData.g_NeedCancelOrder.TryRemove(sOrderData.OrderID, out sNeedCancelOrder);

                            msg = string.Format("OrderID = {0},TaskID = {1},Token = {2}", sTaskBook.OrderID, sTaskBook.TaskID, args.Token.ToString());
                            CAgvsInterface.AppendTaskDebug("任务已取消-回调取消", msg, CAgvsInterface.EDebugLevel.Info);
                        }
                        else if (args.Carrier != null)
                        {
                            // Slot 0 of the carrier's logic variables is set to the token before
                            // WriteLogicValueOfOrder is called for this carrier below.
                            args.Carrier.LogicVariables[0] = args.Token;
                            sTaskBook.Carrier = Convert.ToUInt16(args.Carrier.Index);
                            sTaskBook.StepBookDic[sTaskBook.StepID].StepStart();
                            sTaskBook.UpdateToDB();
                            sTaskBook.StepBookDic[sTaskBook.StepID].UpdateToDB();
                            sTaskBook.CarrierConnectionType = CAgvsInterface.Instance.GetConnectionType(args.Carrier);

                            if (sOrderData != null)
                            {
                                sOrderData.OrderCanCancel = false;
                                sOrderData.Token = args.Token;
                                sOrderData.OrderState = (int)EOrderState.Moving;
                                sOrderData.Carrier = sTaskBook.Carrier;
                                if (DBHost.Instance.OrderData.Update(sOrderData))
                                {
                                    DBHost.Instance.OrderData.Update(sOrderData);
                                }
                                COrderEventExecute.Instance.OrderAssignedCarrier(new COrderData(sOrderData));
                            }

                            int failCode;
                            DownwardModule.Instance.WriteLogicValueOfOrder(args.Carrier.Index, out failCode);
                            msg = string.Format("OrderID = {0},TaskID = {1},AGVID = {2},Token = {3},LogicVariables_0 = {4}", sTaskBook.OrderID, sTaskBook.TaskID, args.Carrier.Index.ToString(), args.Token.ToString(), args.Carrier.LogicVariables[0].ToString());
                            CAgvsInterface.AppendTaskDebug("成功派车", msg, CAgvsInterface.EDebugLevel.Info);
                        }
                        break;
                    }
                }
                // A carrier with no matching book is released at once; the log reuses the token
                // message built at the start.
                if (!getTaskBook)
                {
                    if (args.Carrier != null)
                        ProjectManagingSystem.DownwardModule.Instance.ReleaseCarrier(Convert.ToUInt16(args.Carrier.Index), "未找到匹配的任务信息，释放小车", "Task");
                    CAgvsInterface.AppendTaskDebug("没有匹配到任务信息", msg, CAgvsInterface.EDebugLevel.Info);
                }
            }
            catch (Exception Error)
            {
                string msg = "CarrierMoveCallBack_Start回调异常：" + Error.Message + Error.StackTrace;
                CAgvsInterface.AppendDebug("Error", msg, CAgvsInterface.EDebugLevel.Info);
            }
        }

        /// <summary>
        /// Asks the task book event handler what follows a finished book. START_MAINTAIN starts the
        /// next book with a new AGV, and CONTINUE starts it with the same AGV and token; both need
        /// a non-empty NextBookID. UNKNOW_ERROR is reported. WAIT, NO_NEXT and other results leave
        /// the book registered, so CheckBookFinish calls this again next pass.
        /// </summary>
        private void GetNextTaskBook(CTaskBook sTaskBook)
        {
            string msg = "";
            switch (CTaskBookExecute.Instance.EventDealFunc(sTaskBook, ref msg))
            {
                case CTaskBookExecute.EventDealReturnStatus.START_MAINTAIN:
                    if (sTaskBook.NextBookID != "")
                    {
                        sTaskBook.UpdateToDB();
                        SetNextTaskBookStart(sTaskBook, true);
                    }
                    else
                    {
                        CTaskExceptionManager.Instance.NextBookIDIsEmpty_Exp(sTaskBook);
                    }
                    break;
                case CTaskBookExecute.EventDealReturnStatus.CONTINUE:
                    if (sTaskBook.NextBookID != "")
                    {
                        sTaskBook.UpdateToDB();
                        SetNextTaskBookStart(sTaskBook, false);
                    }
                    else
                    {
                        CTaskExceptionManager.Instance.NextBookIDIsEmpty_Exp(sTaskBook);
                    }
                    break;
                case CTaskBookExecute.EventDealReturnStatus.UNKNOW_ERROR:
                    CTaskExceptionManager.Instance.ExecuteBook_Error(sTaskBook);
                    break;
                case CTaskBookExecute.EventDealReturnStatus.WAIT:
                    break;
                case CTaskBookExecute.EventDealReturnStatus.NO_NEXT:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Hands over from a finished book to its next book. The next row gets either carrier and
        /// token 0, which later sends it through FirstStepBookExecute for a new AGV, or this book's
        /// carrier and token. When the next book belongs to another order, the current order is
        /// finished and archived. The current steps and book go to history and the book leaves the
        /// dictionary. The next row is written last, in state Execute with a start time, and a
        /// missing next row is reported instead.
        /// </summary>
        private void SetNextTaskBookStart(CTaskBook sTaskBook, bool NeedNewCarrier)
        {
            PMS_mid_TaskBook sNextTaskBook = DBHost.Instance.TaskBook.GetModel(sTaskBook.NextBookID);
            if (sNextTaskBook != null)
            {
                if (NeedNewCarrier)
                {
                    sNextTaskBook.Carrier = 0;
                    sNextTaskBook.Token = 0;
                }
                else
                {
                    sNextTaskBook.Carrier = sTaskBook.Carrier;
                    sNextTaskBook.Token = sTaskBook.Token;
                }

                sNextTaskBook.StartTime = DateTime.Now;
                sNextTaskBook.BookState = (int)ETaskBookState.Execute;
                if (sTaskBook.OrderID != sNextTaskBook.OrderID)
                {
                    sTaskBook.NextOrderID = sNextTaskBook.OrderID;
                    OrderFinishExecute(sTaskBook.OrderID);
                }
                sTaskBook.UpdateToDB();
                DBHost.Instance.TransformStepBookToHis(sTaskBook.BookGuid);
                CTaskBook sTaskBook2;
                // If the book was already removed from the dictionary, the archive still runs with
                // the local book's Guid, and a failure is logged instead of success.
                if (!m_TaskBookCDic.TryRemove(sTaskBook.TaskID, out sTaskBook2))
                {
                    DBHost.Instance.TransformTaskBookToHis(sTaskBook.BookGuid);
                    string msg = string.Format("TaskID = {0},BookID = {1},NeedNewCarrier = {2}！", sTaskBook.TaskID, sTaskBook.BookID, NeedNewCarrier);
                    CAgvsInterface.AppendTaskDebug("Fail_任务簿完成", msg, CAgvsInterface.EDebugLevel.Info);
                }
                else
                {
                    DBHost.Instance.TransformTaskBookToHis(sTaskBook2.BookGuid);
                    string msg = string.Format("TaskID = {0},BookID = {1},NeedNewCarrier = {2}！", sTaskBook2.TaskID, sTaskBook2.BookID, NeedNewCarrier);
                    CAgvsInterface.AppendTaskDebug("Success_任务簿完成", msg, CAgvsInterface.EDebugLevel.Info);
                }
                DBHost.Instance.TaskBook.Update(sNextTaskBook);
            }
            else
            {
                CTaskExceptionManager.Instance.NextTaskBookNoExist_Exp(sTaskBook, NeedNewCarrier);
            }
        }

        /// <summary>
        /// Same steps as OrderDataFinishExecute but without the null check: a missing order throws
        /// on the field access, and the catch logs it.
        /// </summary>
        private void OrderFinishExecute(string OrderID)
        {
            try
            {
                PMS_mid_OrderData sOrderData = DBHost.Instance.OrderData.GetModel(OrderID);
                sOrderData.OrderState = (int)EOrderState.Finished;
                sOrderData.EndTime = DateTime.Now;
                DBHost.Instance.OrderData.Update(sOrderData);
                DBHost.Instance.TransformOrderDataToHis(OrderID);
            }
            catch (Exception Error)
            {
                string msg = "";
                msg = string.Format("OrderFinishExecute Error:\r\n OrderID = {0},Message = {1},StackTrace = {2}！", OrderID, Error.Message, Error.StackTrace);
                CAgvsInterface.AppendDebug("Error", msg, CAgvsInterface.EDebugLevel.Info);
            }
        }
    }
}
