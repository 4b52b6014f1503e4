namespace Pms.Common.SystemEnum
{
    /// <summary>
    /// 步骤书的业务行为（大于 CSystemDefault.Behavior_BOUNDARY）
    /// </summary>
    public enum EBusinessType
    {
        NONE = 0,
        LOAD = 60030,
        UNLOAD = 60031,
        IN = 60032,
        OUT = 60033,
        /// <summary>
        /// These two take their values from EStepBookBehavior and change with it. The others are
        /// fixed numbers from 60030 up.
        /// </summary>
        RELASE = EStepBookBehavior.ReleaseCarrier,
        RELASE_CHECKNEXT = EStepBookBehavior.ReleaseCarrierOrAppend
    }

    /// <summary>
    /// AGV 动作
    /// </summary>
    public enum EOrderBehaviorOfAgvs
    {
        NONE = 0
    }

    /// <summary>
    /// AGVS 订单来源
    /// </summary>
    public enum ECarrierOrderSource
    {
        /// <summary>
        /// 辅助分配的订单
        /// </summary>
        AssignAssist = 3
    }
}
