namespace Pms.Common.SystemEnum
{
    /// <summary>
    /// 事件执行状态
    /// </summary>
    public enum ETaskBookEventExecuteStatus
    {
        /// <summary>
        /// 执行失败的
        /// </summary>
        FAILED = 0,
        /// <summary>
        /// 执行成功的
        /// </summary>
        SUCCESSED_DoNext = 1,
        /// <summary>
        /// 执行成功的
        /// </summary>
        SUCCESSED_DoNext_NewCarrier = 2,
        /// <summary>
        /// 重复卡控的
        /// </summary>
        REPEAT = 3,
        /// <summary>
        /// 等待的
        /// </summary>
        WAITING = 4,
        /// <summary>
        /// 需释放的
        /// </summary>
        RELEASE = 5
    }
}
