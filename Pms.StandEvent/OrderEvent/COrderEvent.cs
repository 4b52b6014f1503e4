/*
 * Overrides eight order hooks of BaseOrderEvent: begin-create, started, executing, exception,
 * canceled, changed, finished and template selecting. Every override has an empty body and ignores
 * its P_OrderEventArgs. Any behaviour for one of these order stages would be added to the matching
 * method here.
 */
using Pms.EventLibrary.TaskEvent;
using Pms.EventLibrary.TaskEventArgs;

namespace Pms.StandEvent.OrderEvent
{
  public  class COrderEvent:BaseOrderEvent
    {
        public COrderEvent()
        {

        }

        protected override void OrderBeginCreate(object sender, P_OrderEventArgs e)
        {
           
         
        }

        protected override void OrderStarted(object sender, P_OrderEventArgs e)
        {
        }

        protected override void OrderExecuting(object sender, P_OrderEventArgs e)
        {
        }

        protected override void OrderException(object sender, P_OrderEventArgs e)
        {
        }

        protected override void OrderCanceled(object sender, P_OrderEventArgs e)
        {
        }

        protected override void OrderChanged(object sender, P_OrderEventArgs e)
        {
        }

        protected override void OrderFinished(object sender, P_OrderEventArgs e)
        {
        }

        protected override void OrderTemplateSelecting(object sender, P_OrderEventArgs e)
        {
        }
    }
}
