/*
 * Defines integer constants that mirror enum members, so code comparing raw int fields from the
 * carrier interface (SystemOrderState, OrderState, SystemOrderFault and DispatchMode) can use
 * names. Because they are const, each value is fixed at compile time from the referenced enum. Any
 * assembly that uses these constants must be rebuilt after that enum changes.
 */
namespace Pms.Common.Tools
{
    /// <summary>
    /// AGVS 小车状态值（同 EAGVS_SystemOrderState / ECarrierOrderState / ECarrierOrderFault）
    /// </summary>
    public static class CarrierEnum
    {
        /// <summary>
        /// ICarrier.SystemOrderState：订单完成
        /// </summary>
        public const int CARRIER_ORDER_FINISH = (int)SystemEnum.EAGVS_SystemOrderState.Finish_State;
        /// <summary>
        /// ICarrier.OrderState：操作中
        /// </summary>
        public const int CARRIER_ORDER_OPERATING = (int)SystemEnum.ECarrierOrderState.Operating;

        /// <summary>
        /// ICarrier.SystemOrderFault
        /// </summary>
        public static class TaskFaultInfo
        {
            public const int NO_FAULT = (int)SystemEnum.ECarrierOrderFault.None;
            /// <summary>
            /// The names here differ from the enum members they alias; for example, DEST_NOT_FOUND
            /// takes ECarrierOrderFault.ErrStation and PATH_NOT_ACCESSIBLE_OR_SAME takes
            /// PlanningFault.
            /// </summary>
            public const int START_NOT_FOUND = (int)SystemEnum.ECarrierOrderFault.ErrVertex;
            public const int DEST_NOT_FOUND = (int)SystemEnum.ECarrierOrderFault.ErrStation;
            public const int AUTO_STATION_E84_REQUEST_QUIT = (int)SystemEnum.ECarrierOrderFault.ErrAction;
            public const int PATH_NOT_ACCESSIBLE_OR_SAME = (int)SystemEnum.ECarrierOrderFault.PlanningFault;
        }

        /// <summary>
        /// ICarrier.DispatchMode
        /// </summary>
        public static class DispatchModeValue
        {
            /// <summary>
            /// AGVS 自动调度
            /// </summary>
            public const int AGV_LOCAL = 0;
        }
    }

    /// <summary>
    /// 步骤行为定义
    /// </summary>
    public static class CAGVSystemStepBehaviorDefine
    {
        /// <summary>
        /// 无动作
        /// </summary>
        public const int AGVActionNoAction = 0;
    }
}
