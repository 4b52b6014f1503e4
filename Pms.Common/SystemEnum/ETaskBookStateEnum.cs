namespace Pms.Common.SystemEnum
{
    /// <summary>
    /// 业务书状态
    /// </summary>
    public enum ETaskBookState
    {
        /// <summary>
        /// Values 0 to 8 follow the book life cycle, and 254 and 255 mark exceptions. EBookState
        /// takes its values from DEFAULT, Execute and Ready, so renumbering these changes
        /// EBookState too.
        /// </summary>
        DEFAULT = 0,
        /// <summary>
        /// 排队
        /// </summary>
        Queuing = 1,
        /// <summary>
        /// 等待创建
        /// </summary>
        WaitCreate = 2, Execute = 2,
        /// <summary>
        /// 创建完成
        /// </summary>
        CreateEnd = 3, Ready = 3,
        /// <summary>
        /// 上游区域
        /// </summary>
        Load = 4,
        /// <summary>
        /// 开始
        /// </summary>
        Start = 5,
        /// <summary>
        /// 暂停
        /// </summary>
        Pause = 6,
        /// <summary>
        /// 完成
        /// </summary>
        Finished = 7,        
        /// <summary>
        /// 取消
        /// </summary>
        Cancel = 8,
        /// <summary>
        /// 创建异常
        /// </summary>
        CreateException = 254,
        /// <summary>
        /// 订单异常
        /// </summary>
        Exception = 255
    }
}
