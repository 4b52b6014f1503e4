// Stand-in for the AGV fleet server's carrier state (the server commands real machines and is not rebuilt): one simulated AGV.
using System;
using System.Collections.Generic;
using PluginInterface;

namespace FleetServer
{
    public class Carrier : ICarrier
    {
        // 与 Pms.Common.SystemEnum 的取值一致
        public const int SYSTEM_ORDER_IDLE = 0;      // EAGVS_SystemOrderState.Idle_State
        public const int SYSTEM_ORDER_PLANNING = 2;  // EAGVS_SystemOrderState.Planning_State
        public const int SYSTEM_ORDER_FINISH = 3;    // EAGVS_SystemOrderState.Finish_State
        public const int ORDER_FREE = 0;             // ECarrierOrderState.Free
        public const int ORDER_MOVING = 1;           // ECarrierOrderState.Moving
        public const int ORDER_OPERATING = 2;        // ECarrierOrderState.Operating
        public const int CONNECTION_IN_LINE = 2;     // EAGVS_ConnectionState.In_Line

        public int Index { get; set; }
        public int Type { get; set; }
        public bool InSystem { get; set; }
        public int BatteryLevel { get; set; }
        public int MovementState { get; set; }
        public double MovementX { get; set; }
        public double MovementY { get; set; }
        public double MovementAttitude { get; set; }
        public int GraphState { get; set; }
        public int GraphVertex { get; set; }
        public int GraphEdge { get; set; }
        public double GraphOffset { get; set; }
        public int OrderState { get; set; }
        public int[] LogicVariables { get; set; }
        public int WarningBit { get; set; }
        public bool Online { get; set; }
        public int ConnectionState { get; set; }
        public int SystemOrderState { get; set; }
        public int SystemOrderSource { get; set; }
        public int SystemOrderFault { get; set; }
        public int SystemOrderStation { get; set; }
        public int SystemOrderAction { get; set; }
        public int SystemOrderVertex { get; set; }
        public int[] SystemAllocatedEdges { get; set; }
        public bool TrafficBlocked { get; set; }
        public int TrafficBlockingType { get; set; }
        public int DispatchMode { get; set; }

        // 模拟器内部状态
        /// <summary>
        /// 被插件占用(移动已分配, 未释放)
        /// </summary>
        public bool Controlled;
        public int Token;
        public List<int> Path = new List<int>();
        public List<string> GrantedAreas = new List<string>();
        public List<int> GrantedEdges = new List<int>();
        public List<IAlarmData> Alarms = new List<IAlarmData>();

        public Carrier(int index, int type, int vertex)
        {
            Index = index;
            Type = type;
            GraphVertex = vertex;
            GraphState = 1;
            InSystem = true;
            Online = true;
            ConnectionState = CONNECTION_IN_LINE;
            BatteryLevel = 100;
            LogicVariables = new int[32];
            SystemAllocatedEdges = new int[0];
        }

        /// <summary>
        /// In this stub these getters throw NotSupportedException instead of returning the
        /// carrier's state.
        /// </summary>
        public int OrderType { get { throw new NotSupportedException(); } }
        public int OrderMode { get { throw new NotSupportedException(); } }
        public int OrderFailCode { get { throw new NotSupportedException(); } }
        public int OrderVertex { get { throw new NotSupportedException(); } }
        public int OrderOperation { get { throw new NotSupportedException(); } }
        public int OrderParameter1 { get { throw new NotSupportedException(); } }
        public int OrderParameter2 { get { throw new NotSupportedException(); } }
        public int OrderParameter3 { get { throw new NotSupportedException(); } }
        public int[] GraphAllocatedEdges { get { throw new NotSupportedException(); } }
        public ushort LogicBits { get { throw new NotSupportedException(); } }
        public bool WarningMotorError { get { throw new NotSupportedException(); } }
        public bool WarningPeripheralError { get { throw new NotSupportedException(); } }
        public bool WarningLostLocation { get { throw new NotSupportedException(); } }
        public bool WarningDigression { get { throw new NotSupportedException(); } }
        public bool WarningOperationError { get { throw new NotSupportedException(); } }
        public bool WarningInnerConnectionError { get { throw new NotSupportedException(); } }
        public bool WarningPgvError { get { throw new NotSupportedException(); } }
        public bool WarningObstacle { get { throw new NotSupportedException(); } }
        public bool WarningLowPower { get { throw new NotSupportedException(); } }
        public bool WarningNoPower { get { throw new NotSupportedException(); } }
        public bool WarningRouteError { get { throw new NotSupportedException(); } }
        public bool WarningEmergency { get { throw new NotSupportedException(); } }
        public int SystemOrderFloor { get { throw new NotSupportedException(); } }
        public int SystemOrderOperation { get { throw new NotSupportedException(); } }
        public int SystemOrderParameter1 { get { throw new NotSupportedException(); } }
        public int SystemOrderParameter2 { get { throw new NotSupportedException(); } }
        public int SystemOrderParameter3 { get { throw new NotSupportedException(); } }
        public int TrafficBlockingParameter { get { throw new NotSupportedException(); } }
        public int PlanningMode { get { throw new NotSupportedException(); } }
        public int PlanningState { get { throw new NotSupportedException(); } }
        public int PlanningFault { get { throw new NotSupportedException(); } }
        public int PlanningStartVertex { get { throw new NotSupportedException(); } }
        public int PlanningStopVertex { get { throw new NotSupportedException(); } }
        public int[] PlanningEdges { get { throw new NotSupportedException(); } }
    }

    public class CarrierMoveArgs : ICarrierMoveArgs
    {
        public int Token { get; set; }
        public bool Fail { get; set; }
        public int FailCode { get; set; }
        public ICarrier Carrier { get; set; }
    }

    public class AlarmData : IAlarmData
    {
        public int alarmId { get; set; }
        public int alarmLevel { get; set; }
        public int alarmParam1 { get; set; }
        public int alarmParam2 { get; set; }
        public int alarmParam3 { get; set; }
        public int alarmParam4 { get; set; }
        public int alarmParam5 { get; set; }
        public int alarmParam6 { get; set; }
        public DateTime startTime { get; set; }
    }
}
