/*
 * System order states numbered 0 to 12, plus 254 and 255, with several names per value.
 */
namespace Pms.Common.SystemEnum
{
    /// <summary>
    /// 系统订单状态
    /// </summary>
    public enum EOrderState
    {
        /// <summary>
        /// DEFAULT and the four waiting names share 0, so a zero-valued or newly defaulted
        /// EOrderState already reads as waiting.
        /// </summary>
        DEFAULT = 0,
        // 等候生成（新订单）
        WaitCreateTask = 0, Wait = 0, Waitting = 0, Wating = 0,
        // 添加
        Added = 1, WaitGenerateBook = 1,
        // 正在创建业务书（更新task表订单状态库中的任务状态）
        Create = 2, GenerateStepBook = 2,
        // 创建完成
        Queuing = 3, WaitTask = 3,
        // 搬运工已分配
        Assigning = 4, WaitAssignCarrier = 4,
        // 订单移动中
        Moving = 5,
        // 批次订单操作中
        Operating = 6, Executing_Carrier = 6,
        // 批次订单完成
        Finished = 7,
        // 订单取消
        Canceled = 8, Cancel = 8,
        // 订单处理--作废
        Handled = 9, Exception_Finished = 9, ExceptionEnd = 9,
        // 订单追加---废弃的
        Append = 10, WaitAppend = 10,
        // 订单追加---废弃的
        AppendCreate = 11,
        // 等待检查
        WaitCheck = 12,
        // 信号驱动状态
        ExceptionEvent = 254,
        // 订单异常
        Exception = 255, ERROR = 255, Abnormal = 255
    }
}
