namespace PluginInterface
{
    /// <summary>
    /// Every member is a getter, so nothing on this interface changes the carrier.
    /// </summary>
    public interface ICarrier
    {
        /// <summary>
        /// 小车ID
        /// </summary>
        int Index { get; }

        /// <summary>
        /// Type code of the carrier.
        /// </summary>
        int Type { get; }
        /// <summary>
        /// Whether the carrier is in system.
        /// </summary>
        bool InSystem { get; }
        /// <summary>
        /// Battery/Voltage level of the carrier.
        /// </summary>
        int BatteryLevel { get; }

        // carrier movement state

        /// <summary>
        /// The movement state. MOVE_NONE = 0; MOVE_NORMAL = 1; MOVE_UNLOAD = 2; MOVE_LOAD = 3; MOVE_EXPENSE = 4; MOVE_GHOST = 5; MOVE_OVERSPEED = 6; MOVE_STRESS = 7;
        /// </summary>
        int MovementState { get; }
        /// <summary>
        /// Movement... X coordinate
        /// </summary>
        double MovementX { get; }
        /// <summary>
        /// Movement... Y coordinate
        /// </summary>
        double MovementY { get; }
        /// <summary>
        /// MovementX, MovementY and this value are doubles, unlike the int indices used for graph
        /// and order positions.
        /// </summary>
        double MovementAttitude { get; }

        // carrier graph(route) state

        /// <summary>
        /// The route state. GRAPH_NONE = 0; GRAPH_VERTEX = 1; GRAPH_EDGE = 2; GRAPH_BREAK = 3; 
        /// </summary>
        int GraphState { get; }
        int GraphVertex { get; }
        int GraphEdge { get; }
        double GraphOffset { get; }
        /// <summary>
        /// The getter stops callers from replacing this array, but not from changing its elements.
        /// The same holds for LogicVariables, SystemAllocatedEdges and PlanningEdges.
        /// </summary>
        int[] GraphAllocatedEdges { get; }
        int OrderState { get; }
        int OrderType { get; }
        int OrderMode { get; }
        int OrderFailCode { get; }

        // carrier movement order

        int OrderVertex { get; }
        int OrderOperation { get; }
        int OrderParameter1 { get; }
        int OrderParameter2 { get; }
        int OrderParameter3 { get; }

        // carrier logic variables & bits

        ushort LogicBits { get; }
        /// <summary>
        /// LogicBits above is a ushort, so it holds 16 bits, numbered 0 to 15.
        /// </summary>
        int[] LogicVariables { get; }

        // carrier warning flags

        int WarningBit { get; }
        bool WarningMotorError { get; }
        bool WarningPeripheralError { get; }
        bool WarningLostLocation { get; }
        bool WarningDigression { get; }
        bool WarningOperationError { get; }
        bool WarningInnerConnectionError { get; }
        bool WarningPgvError { get; }
        bool WarningObstacle { get; }
        bool WarningLowPower { get; }
        bool WarningNoPower { get; }
        bool WarningRouteError { get; }
        bool WarningEmergency { get; }

        // carrier system order

        bool Online { get; }
        /// <summary>
        /// ConnectionState is an int beside the bool Online, so it can hold more than two states.
        /// </summary>
        int ConnectionState { get; }
        /// <summary>
        /// SystemOrder values are a separate set from the Order values above. They also carry a
        /// station, an action and a floor, which the Order set lacks.
        /// </summary>
        int SystemOrderState { get; }
        int SystemOrderSource { get; }
        int SystemOrderFault { get; }
        int SystemOrderStation { get; }
        int SystemOrderAction { get; }
        int SystemOrderVertex { get; }
        int SystemOrderFloor { get; }
        int SystemOrderOperation { get; }
        int SystemOrderParameter1 { get; }
        int SystemOrderParameter2 { get; }
        int SystemOrderParameter3 { get; }
        int[] SystemAllocatedEdges { get; }

        // carrier traffic strategy

        bool TrafficBlocked { get; }
        int TrafficBlockingType { get; }
        int TrafficBlockingParameter { get; }

        // carrier planning path

        int PlanningMode { get; }
        int PlanningState { get; }
        int PlanningFault { get; }
        int PlanningStartVertex { get; }
        int PlanningStopVertex { get; }
        int[] PlanningEdges { get; }
        int DispatchMode { get; }
    }
}
