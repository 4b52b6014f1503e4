namespace Pms.Common.SystemEnum
{
    /// <summary>
    /// agv状态
    /// </summary>
    public enum ECarrierOrderState
    {
        /// <summary>
        /// 空闲
        /// </summary>
        Free = 0,
        /// <summary>
        /// 移动
        /// </summary>
        Moving = 1,
        /// <summary>
        /// 操作
        /// </summary>
        Operating = 2,
        /// <summary>
        /// 错误
        /// </summary>
        Error = 11
    }
}
