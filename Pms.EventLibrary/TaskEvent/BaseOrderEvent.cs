/*
 * Base class for order plugins: constructing a subclass hooks all twelve of its virtual handlers
 * onto the order event singleton, so a subclass overrides only the stages it needs and leaves the
 * rest as empty no-ops.
 */
using Pms.EventLibrary.TaskEventArgs;

namespace Pms.EventLibrary.TaskEvent
{
    public class BaseOrderEvent
    {
        /// <summary>
        /// Delegates bound to virtual methods call the subclass override even though they are
        /// created inside the base constructor. Each new instance subscribes again, so two
        /// instances both receive every order event. The singleton's events keep the instance
        /// reachable even if its creator drops it.
        /// </summary>
        protected BaseOrderEvent()
        {
            COrderEventHandler.Instance.OrderBeginCreate += new EventLibrary.TaskEvent.OrderBeginCreateHandler(OrderBeginCreate);
            COrderEventHandler.Instance.OrderTemplateSelecting += new EventLibrary.TaskEvent.OrderTemplateSelectingHandler(OrderTemplateSelecting);//调度模板;
            COrderEventHandler.Instance.OrderStarted += new EventLibrary.TaskEvent.OrderStartedHandler(OrderStarted);
            COrderEventHandler.Instance.OrderAssignedCarrier += new EventLibrary.TaskEvent.OrderAssignedCarrierHandler(OrderAssignedCarrier);
            COrderEventHandler.Instance.OrderExecuting += new EventLibrary.TaskEvent.OrderExecutingHandler(OrderExecuting);
            COrderEventHandler.Instance.Order_Executing += new EventLibrary.TaskEvent.Order_ExecutingHandler(Order_Executing);
            COrderEventHandler.Instance.OrderException += new EventLibrary.TaskEvent.OrderExceptionHandler(OrderException);
            COrderEventHandler.Instance.OrderCanceled += new EventLibrary.TaskEvent.OrderCanceledHandler(OrderCanceled);
            COrderEventHandler.Instance.OrderChanged += new EventLibrary.TaskEvent.OrderChangedHandler(OrderChanged);
            COrderEventHandler.Instance.OrderFinished +=new EventLibrary.TaskEvent.OrderFinishedHandler(OrderFinished);
            COrderEventHandler.Instance.OrderCarrierNeedRelease +=new OrderCarrierReleaseNeedHandler(OrderCarrierNeedRelease);
            COrderEventHandler.Instance.RestartHisOrderExecute += new EventLibrary.TaskEvent.RestartHisOrderExecuteHandler(RestartHisOrderExecute);

        }

        /// <summary>
        /// Handlers run in subscription order on the raising thread, so a slow or throwing override
        /// delays or stops the handlers subscribed after it for that event.
        /// </summary>
        protected virtual void OrderBeginCreate(object sender, P_OrderEventArgs e)
        {
        }

        protected virtual void OrderStarted(object sender, P_OrderEventArgs e)
        {
        }

        protected virtual void OrderAssignedCarrier(object sender, P_OrderEventArgs e)
        {
        }

        protected virtual void OrderExecuting(object sender, P_OrderEventArgs e)
        {
        }

        /// <summary>
        /// Takes its own argument type, unlike the stages that use P_OrderEventArgs.
        /// </summary>
        protected virtual void Order_Executing(object sender, p_Order_ExecutingEvent e)
        {
        }

        protected virtual void OrderException(object sender, P_OrderEventArgs e)
        {
        }

        protected virtual void OrderCanceled(object sender, P_OrderEventArgs e)
        {
        }

        protected virtual void OrderChanged(object sender, P_OrderEventArgs e)
        {
        }

        protected virtual void OrderFinished(object sender, P_OrderEventArgs e)
        {
        }

        protected virtual void OrderCarrierNeedRelease(object sender, P_OrderEventArgs e)
        {
        }

        protected virtual void OrderTemplateSelecting(object sender, P_OrderEventArgs e)
        {
        }

        protected virtual void RestartHisOrderExecute(object sender, P_RestartHisOrderExecuteEventArgs e)
        {
        }


    }
}
