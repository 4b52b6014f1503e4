namespace Pms.Common.SystemEnum
{
    /// <summary>
    /// 物件状态
    /// </summary>
    public enum ECarrierState
    {       
        /// <summary>
        /// Default and Free share 0, so a free carrier compares equal to Default.
        /// </summary>
        Default = 0, Free = 0,
        // AGVS订单完成，等待任务 (EAGVS_SystemOrderState.Finish_State)
        WaitTask = 3
    }
}
