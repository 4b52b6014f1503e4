/*
 * Subscribes to the singleton system event handler's start and close events when constructed.
 * After a successful start it launches a background thread that loops forever, sleeping 100 ms
 * each pass and 5000 ms after an exception. The close handler is empty, so the loop ends only when
 * the process exits.
 */
using System;
using System.Threading;

using Pms.EventLibrary.SystemEvent;
using Pms.InternalInterface.Controllers;

namespace Pms.UserEvent.SystemEvent
{
    /// <summary>
    /// 系统事件类
    /// </summary>
    public class CSystemEvent
    {
        #region Fields (1) 

        private Thread _UserThread;

        #endregion Fields 

        #region Constructors (1) 

        public CSystemEvent()
        {
            CSystemEventHandler.Instance.SystemStarted
                += Instance_SystemStarted;
            CSystemEventHandler.Instance.SystemClosed
                += Instance_SystemClosed;
        }

        #endregion Constructors 

        #region Methods (3) 

        // Private Methods (3) 

        private void Instance_SystemClosed(object sender)
        {
        }

        private void Instance_SystemStarted(object sender, bool StartSuccess)
        {
            if (StartSuccess)
            {
                // A new thread is created on each successful start event, replacing the reference
                // to any earlier one.
                _UserThread = new Thread(UserThread);
                // Background, so this endless loop does not keep the process alive at shutdown.
                _UserThread.IsBackground = true;
                _UserThread.Start();
            }
        }

        private void UserThread()
        {
            CSystemController Controller = new CSystemController();
            while (true)
            {
                try
                {
                    Thread.Sleep(100);
                }
                catch (Exception)
                {
                    // A longer pause after an exception keeps a repeating failure from spinning
                    // the loop.
                    Thread.Sleep(5000);
                }
            }
        }

        #endregion Methods 
    }
}
