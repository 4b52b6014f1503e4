/*
 * Routes task-book notifications by Behavior code across five stages: create, started, finished,
 * changed and executing. Each stage has its own dictionary mapping a code to a private wrapper
 * whose event collects the handlers for that code. The Register overloads are told apart only by
 * delegate type, and each On method looks the code up and raises that wrapper's event. Unlike
 * step-book creation, no stage here combines a result across handlers; any outcome travels in the
 * shared argument object, which each handler sees as earlier handlers left it.
 */
using System.Collections.Generic;
using Pms.EventLibrary.TaskEventArgs;

namespace Pms.EventLibrary.TaskEvent
{
    public sealed class CTaskBookEventHandler
    {
        /// <summary>
        /// Public constructor: a separately created instance has empty dictionaries of its own, so
        /// registrations made through Instance are not visible to it.
        /// </summary>
        public CTaskBookEventHandler()
        {
            
        }

        private static CTaskBookEventHandler m_instance = null;
        private static object m_instanceSyncLock = new object();

        /// <summary>
        /// Created on first access under a lock; all later reads also take the lock and return the
        /// same object.
        /// </summary>
        public static CTaskBookEventHandler Instance
        {
            get
            {
                lock (m_instanceSyncLock)
                {
                    if (m_instance == null)
                    {
                        m_instance = new CTaskBookEventHandler();
                    }

                    return m_instance;
                }
            }
        }

        /// <summary>
        /// An entry is added on the first registration for a code, and this class does not remove
        /// it.
        /// </summary>
        private Dictionary<int, CTaskBookCreateEvent> _TaskBookCreateHandlerDic = new Dictionary<int, CTaskBookCreateEvent>();
        /// <summary>
        /// A second registration for the same code appends to the existing wrapper's event, and the
        /// same delegate registered twice runs twice per raise.
        /// </summary>
        public void Register(int Behavior, TaskBookCreateHandler sTaskBookCreateHandler)
        {
            if (_TaskBookCreateHandlerDic.ContainsKey(Behavior))
            {
                _TaskBookCreateHandlerDic[Behavior].TaskBookCreate += sTaskBookCreateHandler;
            }
            else
            {
                CTaskBookCreateEvent Item = new CTaskBookCreateEvent();
                Item.TaskBookCreate += sTaskBookCreateHandler;
                _TaskBookCreateHandlerDic.Add(Behavior, Item);
            }
        }
        /// <summary>
        /// 任务书创建开始
        /// </summary>
        public void OnTaskBookCreate(int Behavior, P_TaskBookCreateEventArgs e)
        {
            // With no entry for the code nothing runs. For example, after registering only code 3,
            // raising code 5 returns without touching e.
            if (_TaskBookCreateHandlerDic.ContainsKey(Behavior))
            {
                _TaskBookCreateHandlerDic[Behavior].OnTaskBookCreate(e);
            }
        }
        private class CTaskBookCreateEvent
        {
            /// <summary>
            /// 任务书创建开始
            /// </summary>
            public event TaskBookCreateHandler TaskBookCreate;
            /// <summary>
            /// 任务书创建开始
            /// </summary>
            public void OnTaskBookCreate(P_TaskBookCreateEventArgs e)
            {
                // Handlers run in registration order, which for BaseTaskBookEvent subclasses is
                // the order in which the instances were constructed.
                if (this.TaskBookCreate != null)
                {
                    TaskBookCreate(this, e);
                }
            }

        }

        /// <summary>
        /// This dictionary is separate from the creation dictionary: a code registered for one
        /// stage has no entry in another until something registers for it there.
        /// </summary>
        private Dictionary<int, CTaskBookStartedEvent> _TaskBookStartedHandlerDic = new Dictionary<int, CTaskBookStartedEvent>();
        public void Register(int Behavior, TaskBookStartedHandler sTaskBookStartedHandler)
        {
            if (_TaskBookStartedHandlerDic.ContainsKey(Behavior))
            {
                _TaskBookStartedHandlerDic[Behavior].TaskBookStarted += sTaskBookStartedHandler;
            }
            else
            {
                CTaskBookStartedEvent Item = new CTaskBookStartedEvent();
                Item.TaskBookStarted += sTaskBookStartedHandler;
                _TaskBookStartedHandlerDic.Add(Behavior, Item);
            }
        }
        /// <summary>
        /// 任务书开始
        /// </summary>
        public void OnTaskBookStarted(int Behavior, P_TaskBookExecuteEventArgs e)
        {
            // Handlers receive the private wrapper as sender, not this registry.
            if (_TaskBookStartedHandlerDic.ContainsKey(Behavior))
            {
                _TaskBookStartedHandlerDic[Behavior].OnTaskBookStarted(e);
            }
        }
        private class CTaskBookStartedEvent
        {
            /// <summary>
            /// 任务书开始
            /// </summary>
            public event TaskBookStartedHandler TaskBookStarted;
            /// <summary>
            /// 任务书开始
            /// </summary>
            public void OnTaskBookStarted(P_TaskBookExecuteEventArgs e)
            {
                if (this.TaskBookStarted != null)
                {
                    TaskBookStarted(this, e);
                }
            }
        }

        private Dictionary<int, CTaskBookFinishedEvent> _TaskBookFinishedHandlerDic = new Dictionary<int, CTaskBookFinishedEvent>();
        /// <summary>
        /// A null handler still creates the entry but leaves its event empty, so later raises for
        /// that code do nothing.
        /// </summary>
        public void Register(int Behavior, TaskBookFinishedHandler sTaskBookFinishedHandler)
        {
            if (_TaskBookFinishedHandlerDic.ContainsKey(Behavior))
            {
                _TaskBookFinishedHandlerDic[Behavior].TaskBookFinished += sTaskBookFinishedHandler;
            }
            else
            {
                CTaskBookFinishedEvent Item = new CTaskBookFinishedEvent();
                Item.TaskBookFinished += sTaskBookFinishedHandler;
                _TaskBookFinishedHandlerDic.Add(Behavior, Item);
            }
        }
        /// <summary>
        /// 任务书完成
        /// </summary>
        public void OnTaskBookFinished(int Behavior, P_TaskBookExecuteEventArgs e)
        {
            // An exception from a handler stops the handlers after it and propagates to the
            // caller.
            if (_TaskBookFinishedHandlerDic.ContainsKey(Behavior))
            {
                _TaskBookFinishedHandlerDic[Behavior].OnTaskBookFinished(e);
            }
        }
        private class CTaskBookFinishedEvent
        {
            /// <summary>
            /// 任务书完成
            /// </summary>
            public event TaskBookFinishedHandler TaskBookFinished;
            /// <summary>
            /// 任务书完成
            /// </summary>
            public void OnTaskBookFinished(P_TaskBookExecuteEventArgs e)
            {
                if (this.TaskBookFinished != null)
                {
                    TaskBookFinished(this, e);
                }
            }
        }

        /// <summary>
        /// BaseTaskBookEvent registers its changed handler here alongside the other four, so every
        /// such instance has an entry in all five dictionaries for its code.
        /// </summary>
        private Dictionary<int, CTaskBookChangedEvent> _TaskBookChangedHandlerDic = new Dictionary<int, CTaskBookChangedEvent>();
        public void Register(int Behavior, TaskBookChangedHandler sTaskBookChangedHandler)
        {
            if (_TaskBookChangedHandlerDic.ContainsKey(Behavior))
            {
                _TaskBookChangedHandlerDic[Behavior].TaskBookChanged += sTaskBookChangedHandler;
            }
            else
            {
                CTaskBookChangedEvent Item = new CTaskBookChangedEvent();
                Item.TaskBookChanged += sTaskBookChangedHandler;
                _TaskBookChangedHandlerDic.Add(Behavior, Item);
            }
        }
        /// <summary>
        /// 任务书改变
        /// </summary>
        public void OnTaskBookChanged(int Behavior, P_TaskBookExecuteEventArgs e)
        {
            // The same P_TaskBookExecuteEventArgs type serves the started, finished, changed and
            // executing stages, so one argument object can be passed through several stages in
            // turn.
            if (_TaskBookChangedHandlerDic.ContainsKey(Behavior))
            {
                _TaskBookChangedHandlerDic[Behavior].OnTaskBookChanged(e);
            }
        }
        private class CTaskBookChangedEvent
        {
            /// <summary>
            /// 任务书改变
            /// </summary>
            public event TaskBookChangedHandler TaskBookChanged;
            /// <summary>
            /// 任务书改变
            /// </summary>
            public void OnTaskBookChanged(P_TaskBookExecuteEventArgs e)
            {
                if (this.TaskBookChanged != null)
                {
                    TaskBookChanged(this, e);
                }
            }
        }

        private Dictionary<int, CTaskBookExecutingEvent> _TaskBookExecutingHandlerDic = new Dictionary<int, CTaskBookExecutingEvent>();
        public void Register(int Behavior, TaskBookExecutingHandler sTaskBookExecutingHandler)
        {
            if (_TaskBookExecutingHandlerDic.ContainsKey(Behavior))
            {
                _TaskBookExecutingHandlerDic[Behavior].TaskBookExecuting += sTaskBookExecutingHandler;
            }
            else
            {
                CTaskBookExecutingEvent Item = new CTaskBookExecutingEvent();
                Item.TaskBookExecuting += sTaskBookExecutingHandler;
                _TaskBookExecutingHandlerDic.Add(Behavior, Item);
            }
        }
        /// <summary>
        /// 任务书执行中
        /// </summary>
        public void OnTaskBookExecuting(int Behavior, P_TaskBookExecuteEventArgs e)
        {
            if (_TaskBookExecutingHandlerDic.ContainsKey(Behavior))
            {
                _TaskBookExecutingHandlerDic[Behavior].OnTaskBookExecuting(e);
            }
        }
        private class CTaskBookExecutingEvent
        {
            /// <summary>
            /// 任务书执行中
            /// </summary>
            public event TaskBookExecutingHandler TaskBookExecuting;
            /// <summary>
            /// 任务书执行中
            /// </summary>
            public void OnTaskBookExecuting(P_TaskBookExecuteEventArgs e)
            {
                if (this.TaskBookExecuting != null)
                {
                    TaskBookExecuting(this, e);
                }
            }
        }
    }
}
