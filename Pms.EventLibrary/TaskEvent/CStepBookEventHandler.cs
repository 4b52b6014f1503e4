/*
 * Routes step-book notifications by Behavior code. For each of four stages (create, started,
 * executing, end) it keeps a dictionary from code to a private wrapper whose event holds the
 * handlers registered for that code. The Register overloads differ only by delegate type and add
 * to the matching dictionary. The On methods look up the code and, if it is present, raise that
 * wrapper's event with the wrapper as sender. The create stage differs from the others by
 * combining a success flag across all handlers.
 */
using System;
using System.Collections.Generic;
using Pms.EventLibrary.TaskEventArgs;

namespace Pms.EventLibrary.TaskEvent
{
    public sealed class CStepBookEventHandler
    {
        /// <summary>
        /// Public constructor: an instance created here has its own empty dictionaries, separate
        /// from the one returned by Instance.
        /// </summary>
        public CStepBookEventHandler()
        {
            
        }

        private static CStepBookEventHandler m_instance = null;
        private static object m_instanceSyncLock = new object();

        /// <summary>
        /// Created lazily under a lock, so concurrent first access yields one shared instance.
        /// </summary>
        public static CStepBookEventHandler Instance
        {
            get
            {
                lock (m_instanceSyncLock)
                {
                    if (m_instance == null)
                    {
                        m_instance = new CStepBookEventHandler();
                    }

                    return m_instance;
                }
            }
        }

        /// <summary>
        /// Holds one wrapper per Behavior code. A code gets an entry on its first registration for
        /// this stage, and this class never removes it.
        /// </summary>
        private Dictionary<int, CStepBookCreateEvent> _StepBookCreateHandlerDic = new Dictionary<int, CStepBookCreateEvent>();
        /// <summary>
        /// Registering a null handler still creates the entry but leaves its event empty, so
        /// raising that code later does nothing.
        /// </summary>
        public void Register(int Behavior, StepBookCreateHandler sStepBookCreateHandler)
        {
            if (_StepBookCreateHandlerDic.ContainsKey(Behavior))
            {
                _StepBookCreateHandlerDic[Behavior].StepBookCreate += sStepBookCreateHandler;
            }
            else
            {
                CStepBookCreateEvent Item = new CStepBookCreateEvent();
                Item.StepBookCreate += sStepBookCreateHandler;
                _StepBookCreateHandlerDic.Add(Behavior, Item);
            }
        }
        /// <summary>
        /// 任务书创建
        /// </summary>
        public void OnStepBookCreate(int Behavior, P_StepBookCreateEventArgs e)
        {
            // Codes with no registration are ignored. For example, handlers under 7 do not run
            // when 8 is raised, and e is left untouched.
            if (_StepBookCreateHandlerDic.ContainsKey(Behavior))
            {
                _StepBookCreateHandlerDic[Behavior].OnStepBookCreate(e);
            }
        }
        private class CStepBookCreateEvent
        {
            /// <summary>
            /// 任务书创建
            /// </summary>
            public event StepBookCreateHandler StepBookCreate;
            /// <summary>
            /// 任务书创建
            /// </summary>
            public void OnStepBookCreate(P_StepBookCreateEventArgs e)
            {
                if (this.StepBookCreate != null)
                {
                    // Walks the handlers one by one instead of making a single multicast call, so
                    // the flag can be checked after each one.
                    Delegate[] d = StepBookCreate.GetInvocationList();
                    bool bSuccess = true;
                    foreach (Delegate sd in d)
                    {
                        StepBookCreateHandler sh = sd as StepBookCreateHandler;
                        sh(this, e);
                        // e is shared, so each handler sees the flag as the previous one left it;
                        // a handler that does not touch the flag passes the earlier value on.
                        if (!e.IsSuccess)
                        {
                            bSuccess = false;
                        }
                    }
                    // The result is false if the flag was false after any handler. For example,
                    // with three handlers where the second sets false and the third sets true, the
                    // checks read true, false, true, and e.IsSuccess ends false. If the caller
                    // passes false and no handler changes it, the result is also false.
                    e.IsSuccess = bSuccess;
                }
            }

        }

        private Dictionary<int, CStepBookExecutingEvent> _StepBookExecutingHandlerDic = new Dictionary<int, CStepBookExecutingEvent>();
        public void Register(int Behavior, StepBookExecutingHandler sStepBookExecutingHandler)
        {
            if (_StepBookExecutingHandlerDic.ContainsKey(Behavior))
            {
                _StepBookExecutingHandlerDic[Behavior].StepBookExecuting += sStepBookExecutingHandler;
            }
            else
            {
                CStepBookExecutingEvent Item = new CStepBookExecutingEvent();
                Item.StepBookExecuting += sStepBookExecutingHandler;
                _StepBookExecutingHandlerDic.Add(Behavior, Item);
            }
        }
        /// <summary>
        /// 任务书执行中
        /// </summary>
        public void OnStepBookExecuting(int Behavior, P_StepBookExecuteEventArgs e)
        {
            // Unlike creation, these stages give no combined result: handlers run as one multicast
            // call, and a throwing handler stops the rest.
            if (_StepBookExecutingHandlerDic.ContainsKey(Behavior))
            {
                _StepBookExecutingHandlerDic[Behavior].OnStepBookExecuting(e);
            }
        }
        private class CStepBookExecutingEvent
        {
            /// <summary>
            /// 任务书执行中
            /// </summary>
            public event StepBookExecutingHandler StepBookExecuting;
            /// <summary>
            /// 任务书执行中
            /// </summary>
            public void OnStepBookExecuting(P_StepBookExecuteEventArgs e)
            {
                if (this.StepBookExecuting != null)
                {
                    StepBookExecuting(this, e);
                }
            }

        }

        private Dictionary<int, CStepBookStartedEvent> _StepBookStartedHandlerDic = new Dictionary<int, CStepBookStartedEvent>();
        public void Register(int Behavior, StepBookStartedHandler sStepBookStartedHandler)
        {
            if (_StepBookStartedHandlerDic.ContainsKey(Behavior))
            {
                _StepBookStartedHandlerDic[Behavior].StepBookStarted += sStepBookStartedHandler; 
            }
            else
            {
                CStepBookStartedEvent Item = new CStepBookStartedEvent();
                Item.StepBookStarted += sStepBookStartedHandler;
                _StepBookStartedHandlerDic.Add(Behavior, Item);
            }
        }
        /// <summary>
        /// 任务书开始事件
        /// </summary>
        public void OnStepBookStarted(int Behavior, P_StepBookExecuteEventArgs e)
        {
            if (_StepBookStartedHandlerDic.ContainsKey(Behavior))
            {
                _StepBookStartedHandlerDic[Behavior].OnStepBookStarted(e);
            }
        }
        private class CStepBookStartedEvent
        {
            /// <summary>
            /// 任务书开始事件
            /// </summary>
            public event StepBookStartedHandler StepBookStarted;
            /// <summary>
            /// 任务书开始事件
            /// </summary>
            public void OnStepBookStarted(P_StepBookExecuteEventArgs e)
            {
                if (this.StepBookStarted != null)
                {
                    StepBookStarted(this, e);
                }
            }
        }

        private Dictionary<int, CStepBookEndEvent> _StepBookEndHandlerDic = new Dictionary<int, CStepBookEndEvent>();
        public void Register(int Behavior, StepBookEndHandler sStepBookEndHandler)
        {
            if (_StepBookEndHandlerDic.ContainsKey(Behavior))
            {
                _StepBookEndHandlerDic[Behavior].StepBookEnd += sStepBookEndHandler;
            }
            else
            {
                CStepBookEndEvent Item = new CStepBookEndEvent();
                Item.StepBookEnd += sStepBookEndHandler;
                _StepBookEndHandlerDic.Add(Behavior, Item);
            }
        }
        /// <summary>
        /// 任务书结束事件
        /// </summary>
        public void OnStepBookEnd(int Behavior, P_StepBookExecuteEventArgs e)
        {
            // Handlers receive the private wrapper as sender, so they cannot reach this registry
            // through it.
            if (_StepBookEndHandlerDic.ContainsKey(Behavior))
            {
                _StepBookEndHandlerDic[Behavior].OnStepBookEnd(e);
            }
        }
        private class CStepBookEndEvent
        {
            /// <summary>
            /// 任务书结束事件
            /// </summary>
            public event StepBookEndHandler StepBookEnd;
            /// <summary>
            /// 任务书结束事件
            /// </summary>
            public void OnStepBookEnd(P_StepBookExecuteEventArgs e)
            {
                if (this.StepBookEnd != null)
                {
                    StepBookEnd(this, e);
                }
            }
        }
    }
}
