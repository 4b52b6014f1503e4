/*
 * Delegate types for order, step book and task book events, each taking a sender and one argument
 * type from TaskEventArgs. Ten order handlers share P_OrderEventArgs, and the step book and task
 * book handlers group by argument type, so a method written for one can be bound to another of its
 * group.
 */
namespace Pms.EventLibrary.TaskEvent
{
    using Pms.EventLibrary.TaskEventArgs;

    public delegate void OrderAssignedCarrierHandler(object sender, P_OrderEventArgs e);

    public delegate void OrderBeginCreateHandler(object sender, P_OrderEventArgs e);

    public delegate void OrderCanceledHandler(object sender, P_OrderEventArgs e);

    public delegate void OrderCarrierReleaseNeedHandler(object sender, P_OrderEventArgs e);

    public delegate void OrderChangedHandler(object sender, P_OrderEventArgs e);

    public delegate void OrderExceptionHandler(object sender, P_OrderEventArgs e);

    public delegate void OrderExecutingHandler(object sender, P_OrderEventArgs e);

    public delegate void OrderFinishedHandler(object sender, P_OrderEventArgs e);

    public delegate void OrderStartedHandler(object sender, P_OrderEventArgs e);

    public delegate void OrderTemplateSelectingHandler(object sender, P_OrderEventArgs e);

    /// <summary>
    /// Takes p_Order_ExecutingEvent, which derives from P_Order_EventArgs rather than
    /// P_OrderEventArgs, so it carries no IsSuccessed or IsCancelSuccess.
    /// </summary>
    public delegate void Order_ExecutingHandler(object sender, p_Order_ExecutingEvent e);

    /// <summary>
    /// P_RestartHisOrderExecuteEventArgs derives from P_OrderEventArgs, so this handler also sees
    /// the order flags plus ExecuteCode.
    /// </summary>
    public delegate void RestartHisOrderExecuteHandler(object sender, P_RestartHisOrderExecuteEventArgs e);

    public delegate void StepBookCreateHandler(object sender, P_StepBookCreateEventArgs e);

    public delegate void StepBookEndHandler(object sender, P_StepBookExecuteEventArgs e);

    public delegate void StepBookExecutingHandler(object sender, P_StepBookExecuteEventArgs e);

    public delegate void StepBookStartedHandler(object sender, P_StepBookExecuteEventArgs e);

    public delegate void TaskBookChangedHandler(object sender, P_TaskBookExecuteEventArgs e);

    public delegate void TaskBookCreateHandler(object sender, P_TaskBookCreateEventArgs e);

    public delegate void TaskBookExecutingHandler(object sender, P_TaskBookExecuteEventArgs e);

    public delegate void TaskBookFinishedHandler(object sender, P_TaskBookExecuteEventArgs e);

    public delegate void TaskBookStartedHandler(object sender, P_TaskBookExecuteEventArgs e);
}
