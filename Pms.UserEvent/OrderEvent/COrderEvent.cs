/*
 * Overrides the order lifecycle callbacks of BaseOrderEvent so user code can react to each order
 * stage. Every handler is empty, which leaves its event args as they arrived, except
 * RestartHisOrderExecute, which writes ExecuteCode 4 back to the caller.
 */
namespace Pms.UserEvent.OrderEvent
{
    /// <summary>
    /// 订单事件类，用于用户自定义订单处理
    /// </summary>
    public class COrderEvent : Pms.EventLibrary.TaskEvent.BaseOrderEvent
    {
        public COrderEvent()
        {
        }

        /// <summary>
        /// Takes p_Order_ExecutingEvent args, unlike OrderExecuting below, which receives
        /// P_OrderEventArgs.
        /// </summary>
        protected override void Order_Executing(object sender,
            EventLibrary.TaskEventArgs.p_Order_ExecutingEvent e)
        {
        }

        protected override void OrderBeginCreate(object sender,
            EventLibrary.TaskEventArgs.P_OrderEventArgs e)
        { 
        }

        protected override void OrderStarted(object sender,
            EventLibrary.TaskEventArgs.P_OrderEventArgs e)
        {
        }

        protected override void OrderAssignedCarrier(object sender,
            EventLibrary.TaskEventArgs.P_OrderEventArgs e)
        {
        }

        protected override void OrderExecuting(object sender,
            EventLibrary.TaskEventArgs.P_OrderEventArgs e)
        {
        }

        protected override void OrderException(object sender,
            EventLibrary.TaskEventArgs.P_OrderEventArgs e)
        {
        }

        protected override void OrderCanceled(object sender,
            EventLibrary.TaskEventArgs.P_OrderEventArgs e)
        {
        }

        protected override void OrderChanged(object sender,
            EventLibrary.TaskEventArgs.P_OrderEventArgs e)
        {
        }

        protected override void OrderFinished(object sender,
            EventLibrary.TaskEventArgs.P_OrderEventArgs e)
        {
        }

        protected override void OrderCarrierNeedRelease(object sender,
            EventLibrary.TaskEventArgs.P_OrderEventArgs e)
        {
        }

        /// <summary>
        /// Empty, so whatever the caller put in e for template selection is left as is.
        /// </summary>
        protected override void OrderTemplateSelecting(object sender, EventLibrary.TaskEventArgs.P_OrderEventArgs e)
        {
          
        }

        /// <summary>
        /// Runs for every restart request with no check on e, so every restart gets the same code.
        /// </summary>
        protected override void RestartHisOrderExecute(object sender,
            EventLibrary.TaskEventArgs.P_RestartHisOrderExecuteEventArgs e)
        {
            // The code is returned through the event args; its meaning is defined by whatever
            // reads ExecuteCode.
            e.ExecuteCode = 4;
        }
    }
}
