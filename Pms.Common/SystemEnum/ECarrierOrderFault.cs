namespace Pms.Common.SystemEnum
{
    /// <summary>
    /// AGV错误代码
    /// </summary>
    public enum ECarrierOrderFault
    {
        /// <summary>
        /// 无错误
        /// </summary>
        None = 0,
        /// <summary>
        /// 错误点位
        /// </summary>
        ErrVertex = 1,
        /// <summary>
        /// 错误站点
        /// </summary>
        ErrStation = 2,
        /// <summary>
        /// 错误动作
        /// </summary>
        ErrAction = 3,
        /// <summary>
        /// 路径规划错误
        /// </summary>
        PlanningFault = 4
    }
}
