/*
 * Moves the current step of a task book forward one state per call. It reads the step's
 * SystemStepState, raises the matching step event for the step's behavior, and then writes the
 * next state from the event result. The normal path is Started, then Executing, then EndStep, then
 * StepFinish. An early-finish request leads to ChangeStepToEarlyTerminate, and a nonzero ErrorCode
 * leads to AbnormalTermination, which can release the vehicle first. When the handler sets none of
 * these flags the state is left unchanged, so the same event is raised again on the next call.
 */
using System;
using System.Collections.Concurrent;
using ProjectManagingSystem;
using Pms.Common;
using Pms.EventLibrary.TaskEvent;
using Pms.EventLibrary.TaskEventArgs;
using Pms.Common.TaskDBInterface;

namespace Pms.EventHost
{
    public class CStepBookExecute
    {
        #region 订单步骤模板触发事件        
        ///<summary>
        ///唯一实例
        ///</summary>
        public static CStepBookExecute Instance
        {
            get
            {
                lock (m_instanceSyncLock)
                {
                    if (m_instance == null)
                    {
                        m_instance = new CStepBookExecute();
                    }
                    return m_instance;
                }
            }
        }
        #region 步骤开始


        /// <summary>
        /// 步骤执行事件
        /// </summary>
        /// <param name="sTaskBook">步骤模板</param>
        /// <returns>总是返回true</returns>
        public bool EventDealFunc(CTaskBook sTaskBook)
        {
            // One argument object is built per call and passed to whichever of the three events
            // the current state selects.
            P_StepBookExecuteEventArgs args = new P_StepBookExecuteEventArgs(sTaskBook);
            switch (sTaskBook.StepBookDic[sTaskBook.StepID].SystemStepState)
            {
                case Common.SystemEnum.ESystemStepBookState.Started://开始前
                    CStepBookEventHandler.Instance.OnStepBookStarted(
                        sTaskBook.StepBookDic[sTaskBook.StepID].Behavior, args);
                    // Checks run in a fixed order: early finish first, then ErrorCode, then
                    // IsSuccessed. A handler that sets both early finish and an error code
                    // therefore ends in early termination, without releasing the vehicle.
                    if (args.IsEarlyFinishedOrder)
                    {                        
                        sTaskBook.StepBookDic[sTaskBook.StepID].SystemStepState = Common.SystemEnum.ESystemStepBookState.ChangeStepToEarlyTerminate;
                        string DebugMsg = string.Format("OrderID = {0},StepID = {1},BookID = {2},Behavior = {3}", sTaskBook.OrderID,
                            sTaskBook.StepID, sTaskBook.BookID, sTaskBook.StepBookDic[sTaskBook.StepID].Behavior);
                        CAgvsInterface.AppendTaskDebug("步骤开始事件设置提前终止任务", DebugMsg, CAgvsInterface.EDebugLevel.DEBUG_LEVEL_MAX);
                    }
                    else if (args.ErrorCode != 0)
                    {                        
                        string DebugMsg = string.Format("OrderID = {0},StepID = {1},BookID = {2},Behavior = {3}, ErrorCode = {4}, ErrorMsg = {5}", sTaskBook.OrderID,
                            sTaskBook.StepID, sTaskBook.BookID, sTaskBook.StepBookDic[sTaskBook.StepID].Behavior, args.ErrorCode,args.ErrorMsg);
                        CAgvsInterface.AppendTaskDebug("步骤事件开始异常", DebugMsg, CAgvsInterface.EDebugLevel.DEBUG_LEVEL_MAX);
                        // Only when the handler asks for it is the carrier released. Carrier is
                        // cast to ushort for the call, and Token becomes -1 afterwards, so a later
                        // positive-token check no longer matches.
                        if(args.IsErrorReleaseAgv)
                        {
                            //释放小车
                            DownwardModule.Instance.ReleaseCarrier((ushort)sTaskBook.Carrier, sTaskBook.OrderID, "Task");
                            sTaskBook.Token = -1;
                            DebugMsg += string.Format("释放小车={0}", sTaskBook.Carrier);
                        }
                        // This second entry repeats the first with the release note appended when
                        // a vehicle was freed.
                        CAgvsInterface.AppendTaskDebug("步骤事件开始异常", DebugMsg, CAgvsInterface.EDebugLevel.DEBUG_LEVEL_MAX);
                        // The failed state is set after the release, so the step is marked
                        // terminated whether or not a vehicle was freed.
                        sTaskBook.StepBookDic[sTaskBook.StepID].SystemStepState = Common.SystemEnum.ESystemStepBookState.AbnormalTermination;
                    }
                    else if (args.IsSuccessed)//设置开始成功
                    {                        
                        string DebugMsg = string.Format("OrderID = {0},StepID = {1},BookID = {2},Behavior = {3}", sTaskBook.OrderID,
                            sTaskBook.StepID, sTaskBook.BookID, sTaskBook.StepBookDic[sTaskBook.StepID].Behavior);
                        CAgvsInterface.AppendTaskDebug("步骤事件开始成功", DebugMsg, CAgvsInterface.EDebugLevel.DEBUG_LEVEL_MAX);
                        // The next call raises the executing event instead of the start event.
                        sTaskBook.StepBookDic[sTaskBook.StepID].SystemStepState = Common.SystemEnum.ESystemStepBookState.Executing;
                    }
                    break;
                // Same flag order as the start branch; only success here moves the step on, to
                // EndStep.
                case Common.SystemEnum.ESystemStepBookState.Executing://开始中
                    CStepBookEventHandler.Instance.OnStepBookExecuting(
                        sTaskBook.StepBookDic[sTaskBook.StepID].Behavior, args);
                    if (args.IsEarlyFinishedOrder)
                    {
                        sTaskBook.StepBookDic[sTaskBook.StepID].SystemStepState = Common.SystemEnum.ESystemStepBookState.ChangeStepToEarlyTerminate;
                        string DebugMsg = string.Format("OrderID = {0},StepID = {1},BookID = {2},Behavior = {3}", sTaskBook.OrderID,
                            sTaskBook.StepID, sTaskBook.BookID, sTaskBook.StepBookDic[sTaskBook.StepID].Behavior);
                        CAgvsInterface.AppendTaskDebug("步骤执行中事件设置提前终止任务", DebugMsg, CAgvsInterface.EDebugLevel.DEBUG_LEVEL_MAX);
                    }
                    else if (args.ErrorCode != 0)
                    {
                        string DebugMsg = string.Format("OrderID = {0},StepID = {1},BookID = {2},Behavior = {3}, ErrorCode = {4}, ErrorMsg = {5}", sTaskBook.OrderID,
                            sTaskBook.StepID, sTaskBook.BookID, sTaskBook.StepBookDic[sTaskBook.StepID].Behavior, args.ErrorCode, args.ErrorMsg);
                       if (args.IsErrorReleaseAgv)
                        {
                            //释放小车
                            DownwardModule.Instance.ReleaseCarrier((ushort)sTaskBook.Carrier, sTaskBook.OrderID, "Task");
                            sTaskBook.Token = -1;
                            DebugMsg += string.Format("释放小车={0}", sTaskBook.Carrier);
                        }
                        CAgvsInterface.AppendTaskDebug("步骤事件执行异常", DebugMsg, CAgvsInterface.EDebugLevel.DEBUG_LEVEL_MAX);
                        sTaskBook.StepBookDic[sTaskBook.StepID].SystemStepState = Common.SystemEnum.ESystemStepBookState.AbnormalTermination;
                    }
                    else if (args.IsSuccessed)//设置开始成功
                    {
                        string DebugMsg = string.Format("OrderID = {0},StepID = {1},BookID = {2},Behavior = {3}", sTaskBook.OrderID,
                            sTaskBook.StepID, sTaskBook.BookID, sTaskBook.StepBookDic[sTaskBook.StepID].Behavior);
                        CAgvsInterface.AppendTaskDebug("步骤事件执行成功", DebugMsg, CAgvsInterface.EDebugLevel.DEBUG_LEVEL_MAX);
                        // The next call raises the end event for this step.
                        sTaskBook.StepBookDic[sTaskBook.StepID].SystemStepState = Common.SystemEnum.ESystemStepBookState.EndStep;
                    }
                                    
                    break;
                // The last event for a step: on success the state is not set here, and StepFinish
                // takes over.
                case Common.SystemEnum.ESystemStepBookState.EndStep://执行完成
                    CStepBookEventHandler.Instance.OnStepBookEnd(
                        sTaskBook.StepBookDic[sTaskBook.StepID].Behavior, args);
                    if (args.IsEarlyFinishedOrder)
                    {
                        sTaskBook.StepBookDic[sTaskBook.StepID].SystemStepState = Common.SystemEnum.ESystemStepBookState.ChangeStepToEarlyTerminate;
                        string DebugMsg = string.Format("OrderID = {0},StepID = {1},BookID = {2},Behavior = {3}", sTaskBook.OrderID,
                            sTaskBook.StepID, sTaskBook.BookID, sTaskBook.StepBookDic[sTaskBook.StepID].Behavior);
                        CAgvsInterface.AppendTaskDebug("步骤结束事件设置提前终止任务", DebugMsg, CAgvsInterface.EDebugLevel.DEBUG_LEVEL_MAX);
                    }
                    else if (args.ErrorCode != 0)
                    {
                        string DebugMsg = string.Format("OrderID = {0},StepID = {1},BookID = {2},Behavior = {3}, ErrorCode = {4}, ErrorMsg = {5}", sTaskBook.OrderID,
                            sTaskBook.StepID, sTaskBook.BookID, sTaskBook.StepBookDic[sTaskBook.StepID].Behavior, args.ErrorCode, args.ErrorMsg);
                        if (args.IsErrorReleaseAgv)
                        {
                            //释放小车
                            DownwardModule.Instance.ReleaseCarrier((ushort)sTaskBook.Carrier, sTaskBook.OrderID, "Task");
                            sTaskBook.Token = -1;
                            DebugMsg += string.Format("释放小车={0}", sTaskBook.Carrier);
                        }
                        CAgvsInterface.AppendTaskDebug("步骤事件完成异常", DebugMsg, CAgvsInterface.EDebugLevel.DEBUG_LEVEL_MAX);
                        sTaskBook.StepBookDic[sTaskBook.StepID].SystemStepState = Common.SystemEnum.ESystemStepBookState.AbnormalTermination;
                    }
                    else if (args.IsSuccessed)//设置开始成功
                    {
                        string DebugMsg = string.Format("OrderID = {0},StepID = {1},BookID = {2},Behavior = {3},IsDefaultNext = {4}", sTaskBook.OrderID,
                            sTaskBook.StepID, sTaskBook.BookID, sTaskBook.StepBookDic[sTaskBook.StepID].Behavior,args.IsDefaultNext.ToString());
                        CAgvsInterface.AppendTaskDebug("步骤事件完成", DebugMsg, CAgvsInterface.EDebugLevel.DEBUG_LEVEL_MAX);
                        // The handler's IsDefaultNext choice is passed to StepFinish as its only
                        // argument, so the handler decides which value the step is finished with.
                        if (args.IsDefaultNext)
                        {
                            sTaskBook.StepBookDic[sTaskBook.StepID].StepFinish(true);
                        }
                        else
                        {
                            sTaskBook.StepBookDic[sTaskBook.StepID].StepFinish(false);
                        }                        
                    }
                    break;
                // Any other state, such as AbnormalTermination or ChangeStepToEarlyTerminate,
                // raises no event and still returns true.
                default:
                    break;
            }
            return true;
        }


        #endregion
        #endregion

        ///<summary>
        ///唯一实例
        ///</summary>
        private static CStepBookExecute m_instance;
        ///<summary>
        ///产生实例时锁定对象
        ///</summary>
        private static object m_instanceSyncLock = new Object();
    }
}
