namespace Pms.Common.SystemEnum
{
    /// <summary>
    /// 系统步骤书状态
    /// </summary>
    public enum ESystemStepBookState
    {
        /// <summary>
        /// 未分派
        /// </summary>
        Step_UnSend = 0, SystemStepStateInitial = 0,
        /// <summary>
        /// 已分派
        /// </summary>
        Step_Start = 1, Started = 1, // PMS服务端已发送到AGVs
        /// <summary>
        /// 执行中
        /// </summary>
        Step_Executing = 2, Executing = 2, //从AGV返回该任务开始执行
        /// <summary>
        /// 执行结束
        /// </summary>
        Step_End = 3, EndStep = 3, //PMS客户端发送，里程碑任务还未完成
        /// <summary>
        /// 执行完成
        /// </summary>
        Step_Finished = 4, SystemStepStateExecuteSuccess = 4, //里程碑任务完成
        /// <summary>
        /// 订单完成
        /// </summary>
        Step_FinishedOrder = 0xFFFE, ChangeStepToEarlyTerminate = 0xFFFE,

        /// <summary>
        /// 任务执行异常
        /// </summary>
        Step_Expection = 0xFFFF, AbnormalTermination = 0xFFFF, SystemStepStateExecuteException = 0xFFFF
    }
}
