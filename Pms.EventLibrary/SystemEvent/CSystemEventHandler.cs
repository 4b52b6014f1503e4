/*
 * Process-wide hub for system start and close notifications: callers raise them through the On
 * methods, and subscribers receive this object as sender.
 */
using Pms.EventLibrary.SystemEventArgs;
using System.Windows.Forms;

namespace Pms.EventLibrary.SystemEvent
{
    public class CSystemEventHandler
    {
        public CSystemEventHandler() { }

        private static CSystemEventHandler m_instance = null;
        private static object m_instanceSyncLock = new object();

        /// <summary>
        /// Created on first access under a lock, so concurrent first calls get one instance; the
        /// public constructor still allows separate instances with their own subscribers.
        /// </summary>
        public static CSystemEventHandler Instance
        {
            get
            {
                lock (m_instanceSyncLock)
                {
                    if (m_instance == null)
                    {
                        m_instance = new CSystemEventHandler();
                    }

                    return m_instance;
                }
            }
        }
        /// <summary>
        /// 系统启动事件
        /// </summary>
        public event SystemStartingHandler SystemStarting;
        /// <summary>
        /// 系统启动事件
        /// </summary>
        public bool OnSystemStarting()
        {
            // With no subscriber the start is allowed (true). With several, a multicast call
            // returns only the last handler's result, so an earlier handler's false is overridden
            // by a later true.
            if (this.SystemStarting != null)
            {
                return this.SystemStarting(this);
            }
            return true;
        }
        /// <summary>
        /// 系统退出事件
        /// </summary>
        public event SystemClosedHandler SystemClosed;

        /// <summary>
        /// 系统退出事件
        /// </summary>
        public void OnSystemClosed()
        {
            if (SystemClosed != null)
            {
                SystemClosed(this);
            }
        }
        /// <summary>
        /// 系统启动
        /// </summary>
        public event SystemStartedHandler SystemStarted;
        /// <summary>
        /// 系统启动
        /// </summary>
        public void OnSystemStarted(bool bSuccess)
        {
            if (SystemStarted != null)
            {
                SystemStarted(this, bSuccess);
            }
        }
    }
}
