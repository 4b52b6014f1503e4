/*
 * Raises the task-book-level events (started, executing, finished, changed) for a book's template
 * behavior and reports whether the handler succeeded. EventDealFunc decides what follows a
 * finished book: it points NextBookID at the default next book and returns a status that depends
 * on the behavior. EventDealReturnStatus lists these outcomes, together with alias names that
 * share their values.
 */
using System;
using System.Collections.Concurrent;
using ProjectManagingSystem;
using Pms.Common;
using Pms.EventLibrary.TaskEvent;
using Pms.EventLibrary.TaskEventArgs;
using Pms.Common.TaskDBInterface;
using PluginInterface;
using Pms.Common.Share;
using Pms.Common.SystemEnum;

namespace Pms.EventHost
{
    public class CTaskBookExecute
    {
        #region 订单步骤模板触发事件        
        ///<summary>
        ///唯一实例
        ///</summary>
        public static CTaskBookExecute Instance
        {
            get
            {
                lock (m_instanceSyncLock)
                {
                    if (m_instance == null)
                    {
                        m_instance = new CTaskBookExecute();
                    }
                    return m_instance;
                }
            }
        }
        #region 步骤开始

        /// <summary>
        /// Returns the handler's IsSuccessed flag for the book's template behavior.
        /// </summary>
        public bool TaskBookStarted(CTaskBook sTaskBook)
        {
            P_TaskBookExecuteEventArgs args = new P_TaskBookExecuteEventArgs(sTaskBook);
            CTaskBookEventHandler.Instance.OnTaskBookStarted(sTaskBook.BookTemplateBehavior, args);
            if (args.IsSuccessed)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion

        #region 任务完成
        public bool TaskBookFinished(CTaskBook sTaskBook)
        {
            P_TaskBookExecuteEventArgs args = new P_TaskBookExecuteEventArgs(sTaskBook);
            CTaskBookEventHandler.Instance.OnTaskBookFinished(sTaskBook.BookTemplateBehavior, args);
            if (args.IsSuccessed)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion

        #region 任务执行中

        /// <summary>
        /// The handler's result is not read, so this event cannot fail or change the caller's flow.
        /// </summary>
        public void TaskBookExecuting(CTaskBook sTaskBook)
        {
            P_TaskBookExecuteEventArgs args = new P_TaskBookExecuteEventArgs(sTaskBook);
            CTaskBookEventHandler.Instance.OnTaskBookExecuting(sTaskBook.BookTemplateBehavior, args);
        }
        #endregion

        #region 任务变化通知
        public bool TaskBookChanged(CTaskBook sTaskBook)
        {
            P_TaskBookExecuteEventArgs args = new P_TaskBookExecuteEventArgs(sTaskBook);
            CTaskBookEventHandler.Instance.OnTaskBookChanged(sTaskBook.BookTemplateBehavior, args);
            if (args.IsSuccessed)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion


        /// <summary>
        /// 步骤模板事件执行
        /// </summary>
        /// <param name="sTaskBook">步骤模板</param>
        /// <param name="strMsg">是否成功，错误信息</param>
        /// <returns>SUCCESSED_DoNext_NewCarrier:成功,释放AGV,执行下一步; SUCCESSED_DoNext:成功,执行下一步</returns>
        public EventDealReturnStatus EventDealFunc(CTaskBook sTaskBook, ref string strMsg)
        {
            // REPEAT is only the starting value, because every switch branch replaces it. The
            // result is SUCCESSED_DoNext_NewCarrier for START_BOOK and SUCCESSED_DoNext otherwise,
            // and strMsg is always empty.
            strMsg = "";
            EventDealReturnStatus result = EventDealReturnStatus.REPEAT;
            // Any integer is accepted by the cast; values with no named ETaskBookBehavior member
            // go to the default branch.
            var behavior = (ETaskBookBehavior)sTaskBook.BookTemplateBehavior;
            switch (behavior)
            {
                case ETaskBookBehavior.START_BOOK:
                    //更改下一个步骤书ID
                    sTaskBook.NextBookID = sTaskBook.NextDefaultBookID;
                    result = EventDealReturnStatus.SUCCESSED_DoNext_NewCarrier;
                    break;
                
                default:
                    //更改下一个步骤书ID
                    sTaskBook.NextBookID = sTaskBook.NextDefaultBookID;
                    result = EventDealReturnStatus.SUCCESSED_DoNext;
                    break;
            }
            return result;
        }


        #endregion

        #region 步骤书处理返回状态
        /// <summary>
        /// The first five members take 0 to 4 in the order declared. The last five are aliases, so
        /// START_MAINTAIN equals SUCCESSED_DoNext_NewCarrier (2) and one switch cannot use both
        /// names as separate cases.
        /// </summary>
        public enum EventDealReturnStatus
        {
            /// <summary>
            /// 失败
            /// </summary>
            FAILED,
            /// <summary>
            /// 成功,执行下一步
            /// </summary>
            SUCCESSED_DoNext,
            /// <summary>
            /// 成功，释放AGV，执行下一步
            /// </summary>
            SUCCESSED_DoNext_NewCarrier,
            /// <summary>
            /// 重复当前步骤
            /// </summary>
            REPEAT,
            /// <summary>
            /// 不进行后续操作
            /// </summary>
            WAITING,
            /// <summary>
            /// Each alias compares equal to its target, so callers may test either name for the
            /// same status.
            /// </summary>
            START_MAINTAIN = SUCCESSED_DoNext_NewCarrier,
            CONTINUE = SUCCESSED_DoNext,
            UNKNOW_ERROR = FAILED,
            WAIT = WAITING,
            NO_NEXT = REPEAT
        }
        #endregion

        ///<summary>
        ///唯一实例
        ///</summary>
        private static CTaskBookExecute m_instance;
        ///<summary>
        ///产生实例时锁定对象
        ///</summary>
        private static object m_instanceSyncLock = new Object();
    }
}
