/*
 * Process-wide hub for order lifecycle notifications. Producers call the On methods, and every
 * subscriber, such as the handlers BaseOrderEvent hooks up, receives this singleton as sender
 * along with the same argument object. Each On method raises its event only when it has
 * subscribers, so raising with none does nothing. Because all handlers share one argument object,
 * a change a handler makes to it is seen by later handlers and by the code that raised the event.
 */
using Pms.EventLibrary.TaskEventArgs;

namespace Pms.EventLibrary.TaskEvent
{
    public sealed class COrderEventHandler
    {
        /// <summary>
        /// Private constructor: Instance is the only way to obtain this hub, so every subscriber
        /// and producer shares one set of events.
        /// </summary>
        private COrderEventHandler()
        {
            
        }

        private static COrderEventHandler m_instance = null;
        private static object m_instanceSyncLock = new object();

        /// <summary>
        /// Created lazily under a lock, so concurrent first calls still produce a single instance;
        /// every access takes the lock.
        /// </summary>
        public static COrderEventHandler Instance
        {
            get
            {
                lock (m_instanceSyncLock)
                {
                    if (m_instance == null)
                    {
                        m_instance = new COrderEventHandler();
                    } 

                    return m_instance;
                }
            }
        }

        /// <summary>
        /// 要挡、重启失败等一些异常操作导致载体需要释放时提醒调用，区别于无岗位/功能
        /// </summary>
        public event OrderCarrierReleaseNeedHandler OrderCarrierNeedRelease;

        /// <summary>
        /// 要挡、重启失败等一些异常操作导致载体需要释放时提醒调用，区别于无岗位/功能
        /// </summary>
        /// <param name="e"></param>
        public void OnOrderCarrierNeedRelease(P_OrderEventArgs e)
        {
            // Handlers run in subscription order; if one throws, the rest are skipped and the
            // exception reaches the caller of this method.
            if (OrderCarrierNeedRelease!=null)
            {
                OrderCarrierNeedRelease(this, e);
            }
        }

        #region 事件处理=============================
        /// <summary>
        /// 创建开始事件
        /// </summary>
        public event OrderBeginCreateHandler OrderBeginCreate;

        /// <summary>
        /// 创建开始事件
        /// </summary>
        /// <param name="e"></param>
        public void OnOrderBeginCreate(P_OrderEventArgs e)
        {
            // A subscription added while this runs does not join the current raise, since a
            // delegate's invocation list is fixed once it is read.
            if (OrderBeginCreate != null)
            {
                OrderBeginCreate(this, e);
            }
        }

        /// <summary>
        /// 树头开始事件
        /// </summary>
        public event OrderStartedHandler OrderStarted;

        /// <summary>
        /// 树头开始事件
        /// </summary>
        /// <param name="e"></param>
        public void OnOrderStarted(P_OrderEventArgs e)
        {
            if (OrderStarted != null)
            {
                OrderStarted(this, e);
            }
        }

        /// <summary>
        /// 调度成功分配载体事件
        /// </summary>
        public event OrderAssignedCarrierHandler OrderAssignedCarrier;

        /// <summary>
        /// 调度成功分配载体事件
        /// </summary>
        /// <param name="e"></param>
        public void OnOrderAssignedCarrier(P_OrderEventArgs e)
        {
            if (OrderAssignedCarrier != null)
            {
                OrderAssignedCarrier(this, e);
            }
        }

        /// <summary>
        /// 结束事件
        /// </summary>
        public event OrderFinishedHandler OrderFinished;

        /// <summary>
        /// 结束事件
        /// </summary>
        /// <param name="e"></param>
        public void OnOrderFinished(P_OrderEventArgs e)
        {
            if (OrderFinished != null)
            {
                // No state is tracked between events here, so raising Finished without an earlier
                // Started is passed through as is.
                OrderFinished(this, e);
            }
        }

        /// <summary>
        /// 异常事件
        /// </summary>
        public event OrderExceptionHandler OrderException;

        /// <summary>
        /// 异常事件
        /// </summary>
        /// <param name="e"></param>
        public void OnOrderException(P_OrderEventArgs e)
        {
            if (OrderException != null)
            {
                OrderException(this, e);
            }
        }

        /// <summary>
        /// 作废事件
        /// </summary>
        public event OrderCanceledHandler OrderCanceled;

        /// <summary>
        /// 作废事件
        /// </summary>
        /// <param name="e"></param>
        public void OnOrderCanceled(P_OrderEventArgs e)
        {
            if (OrderCanceled != null)
            {
                OrderCanceled(this, e);
            }
        }

        /// <summary>
        /// 状态发生改变事件
        /// </summary>
        public event OrderChangedHandler OrderChanged;

        /// <summary>
        /// 状态发生改变事件
        /// </summary>
        /// <param name="e"></param>
        public void OnOrderChanged(P_OrderEventArgs e)
        {
            if (OrderChanged != null)
            {
                OrderChanged(this, e);
            }
        }

        /// <summary>
        /// 开始后，取片前事件-准备写入任务（电脑需要命令物流连开）
        /// </summary>
        public event OrderExecutingHandler OrderExecuting;

        /// <summary>
        /// 开始后，取片前事件-开始写入任务
        /// </summary>
        /// <param name="e"></param>
        public void OnOrderExecuting(P_OrderEventArgs e)
        {
            if (OrderExecuting != null)
            {
                OrderExecuting(this, e);
            }
        }

        /// <summary>
        /// 调度模板事件
        /// </summary>
        public event OrderTemplateSelectingHandler OrderTemplateSelecting;

        /// <summary>
        /// 调度模板事件
        /// </summary>
        /// <param name="e"></param>
        public void OnOrderTemplateSelecting(P_OrderEventArgs e)
        {
            if (OrderTemplateSelecting != null)
            {
                // Whatever a handler writes into e is visible to the caller after this returns,
                // since the same object is passed to every handler.
                OrderTemplateSelecting(this, e);
            }
        }

        /// <summary>
        /// 树头重启运行事件(新版无重启运行的状态)
        /// </summary>
        public event RestartHisOrderExecuteHandler RestartHisOrderExecute;

        /// <summary>
        /// 树头重启运行事件(新版无重启运行的状态)
        /// </summary>
        /// <param name="e"></param>
        public void OnRestartHisOrderExecute(P_RestartHisOrderExecuteEventArgs e)
        {
            // Takes its own argument type, so handlers written for P_OrderEventArgs cannot
            // subscribe here.
            if (RestartHisOrderExecute != null)
            {
                RestartHisOrderExecute(this, e);
            }
        }

        /// <summary>
        /// 树头引用不产生任务书的明确行为（模板上关联了行为）
        /// </summary>
        public event Order_ExecutingHandler Order_Executing;

        /// <summary>
        ///第一个订单中的第一个任务需要执行时前面的行为 （不产生任务书的时候用来替代OnOrderExecuting）
        /// </summary>
        /// <param name="e"></param>
        public void OnOrder_Executing(p_Order_ExecutingEvent e)
        {
            // Uses p_Order_ExecutingEvent rather than P_OrderEventArgs, so its subscribers are
            // distinct from those of OrderExecuting, even when one class handles both stages.
            if (Order_Executing != null)
            {
                Order_Executing(this, e);
            }
        }

        #endregion
    }
}
