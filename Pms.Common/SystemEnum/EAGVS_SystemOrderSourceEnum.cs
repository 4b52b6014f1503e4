namespace Pms.Common.SystemEnum
{
    /// <summary>
    /// No_Source is 0, so an unset field of this type reads as No_Source.
    /// </summary>
    public enum EAGVS_SystemOrderSource
    {
        /// <summary>
        /// 无效数据来源的
        /// </summary>
        No_Source = 0,
        /// <summary>
        /// 等待区域的订单
        /// </summary>
        Wait_Station_Source = 1,
        /// <summary>
        /// Active 到料流程产生订单
        /// </summary>
        Active_Station_Source = 2
    }
}
