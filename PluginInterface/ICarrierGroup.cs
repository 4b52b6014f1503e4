using System;
using System.Collections.Generic;

namespace PluginInterface
{
    /// <summary>
    /// A group of carriers addressed by index. Every operation returns a bool for success and
    /// reports the reason through failcode. The group-wide move requests return a token that
    /// CancelMove and SetMovePriority take. Per the move docs, a carrier taken by such a move
    /// counts as excluded from the group until ReleaseCarrier is called for its index.
    /// </summary>
    public interface ICarrierGroup
    {
        /// <summary>
        /// Both events use AreaTrafficLockEvent as their argument, so one handler method can be
        /// subscribed to either event.
        /// </summary>
        event EventHandler<AreaTrafficLockEvent> AgvAreaTrafficLocked;
        event EventHandler<AreaTrafficLockEvent> DisposeAreaTrafficLock;

        /// <summary>
        /// Count and Carriers are read-only here; callers change membership only through the move
        /// and release operations.
        /// </summary>
        int Count { get; }
        IEnumerable<ICarrier> Carriers { get; }

        /// <summary>
        /// 是否包含id = index的agv
        /// </summary>
        /// <param name="index">agv index</param>
        bool Contains(int index);
        /// <summary>
        /// 获取指定索引的agv
        /// </summary>
        /// <param name="index">agv index</param>
        ICarrier GetCarrier(int index);

        /// <summary>
        /// SetDispatchMode
        /// </summary>
        bool SetDispatchMode(int index, int mode, out int failcode);

        /// <summary>
        /// GetCarrierFreightInfo
        /// </summary>
        bool GetCarrierFreightInfo(int index, out List<IFreight> freightList, out int failcode);

        /// <summary>
        /// GetCarrierAlarm
        /// </summary>
        bool GetCarrierAlarm(int index, out List<IAlarmData> alarmList, out int failcode);

        /// <summary>
        /// Modify the type of the target carrier.
        /// </summary>
        /// <param name="index">The index of target carrier.</param>
        /// <param name="type">The new type code of target carrier.</param>
        /// <returns>
        /// Whether the operation completes normally.
        /// TRUE NORMALLY; FALSE ABNORMALLY;
        /// </returns>
        bool SetCarrierType(int index, ushort type, out int failcode);
        /// <summary>
        /// Request the target carrier execute a move to target station order.
        /// </summary>
        /// <param name="station">The target station that the carrier is requested to move to.</param>
        /// <param name="action">The operation parameter that the carrier is requested to execute.</param>
        /// <param name="callback">The callback function that executes when the move is completed or failed.</param>
        /// <param name="sequence">0 No wait, the block sequence number that the drive moved to</param>
        /// <param name="index">0 no wait, the drive number that will execute this command</param>
        /// <param name="token">The identity code for the move in Plugin.</param>
        bool MoveToStation(int station, int action, CarrierMoveCallBack callback, long sequence, out int token, out int failcode, int index = 0);
        /// <summary>
        /// Request the specific carrier execute a move to target station order.
        /// </summary>
        /// <param name="index">The index of target carrier.</param>
        /// <param name="station">The target station that the carrier is requested to move to.</param>
        /// <param name="action">The operation parameter that the carrier is requested to execute.</param>
        bool MoveToStation(int index, int station, int action, out int failcode);
        /// <summary>
        /// Same request as the overload above, with an added orderType. action and orderType are
        /// both int and sit next to each other, so a call that swaps them still compiles; only the
        /// argument order tells them apart.
        /// </summary>
        bool MoveToStation(int index, int station, int action, int orderType, out int failcode);
        /// <summary>
        /// Request the specific carrier execute a move to target vertex order.
        /// </summary>
        /// <param name="index">The index of target carrier.</param>
        /// <param name="vertex">The target vertex that the carrier is requested to move to.</param>
        bool MoveToVertex(int index, int vertex, out int failcode);
        /// <summary>
        /// Same request as the overload above, with an added orderType. vertex and orderType are
        /// both int and adjacent, so swapped arguments are not caught at compile time.
        /// </summary>
        bool MoveToVertex(int index, int vertex, int orderType, out int failcode);
        /// <summary>
        ///  Request any carrier in the group execute a move to target station order.
        ///  If success, one carrier is assumed to be controlled by the operation,
        ///  and excluded from the group.
        /// </summary>
        /// <param name="station">The target station that the carrier is requested to move to.</param>
        /// <param name="action">The operation parameter that the carrier is requested to execute.</param>
        /// <param name="callback">The callback function that executes when the move is completed or failed.</param>
        /// <param name="token">The identity code for the move in Plugin.</param>
        bool MoveToStation(int station, int action, CarrierMoveCallBack callback, out int token, out int failcode);
        /// <summary>
        /// Request any carrier in the group execute a move to target station order.
        /// If success, one carrier is assumed to be controlled by the operation,
        /// and excluded from the group.
        /// </summary>
        /// <param name="station">The target station that the carrier is requested to move to.</param>
        /// <param name="action">The operation parameter that the carrier is requested to execute.</param>
        /// <param name="callback">The callback function that executes when the move is completed or failed.</param>
        /// <param name="priority">The priority of the task.</param>
        /// <param name="token">The identity code for the move in Plugin.</param>
        bool MoveToStation(int station, int action, CarrierMoveCallBack callback, int priority, out int token, out int failcode);
        /// <summary>
        /// Request any carrier of the specified type execute a move to target station order.
        /// If success, one carrier is assumed to be controlled by the operation,
        /// and excluded from the group.
        /// </summary>
        /// <param name="station">The target station that the carrier is requested to move to.</param>
        /// <param name="action">The operation parameter that the carrier is requested to execute.</param>
        /// <param name="callback">The callback function that executes when the move is completed or failed.</param>
        /// <param name="carrierType">Specify which carrier to execute. Zero means any carrier.</param>
        /// <param name="token">The identity code for the move in Plugin.</param>
        bool MoveToStation(ushort carrierType, int station, int action, CarrierMoveCallBack callback, out int token, out int failcode);
        /// <summary>
        /// Request any carrier of the specified type execute a move to target station order.
        /// If success, one carrier is assumed to be controlled by the operation and excluded from the group.
        /// 若该接口包含sequence字段，则该接口为【可执行路径上有等待的单车移动控制接口】
        /// </summary>
        /// <param name="sequence">锁路口序</param>
        bool MoveToStation(ushort carrierType, int station, int action, CarrierMoveCallBack callback, out int token, out int failcode, long sequence);
        /// <summary>
        /// Request any carrier of the specified type execute a move to target station order.
        /// If success, one carrier is assumed to be controlled by the operation and excluded from the group.
        /// </summary>
        /// <param name="priority">The priority of the task.</param>
        bool MoveToStation(ushort carrierType, int station, int action, CarrierMoveCallBack callback, int priority, out int token, out int failcode);
        /// <summary>
        /// Combines priority with the trailing sequence. sequence is a long placed after the out
        /// parameters, while the station overload that takes an index puts sequence before them.
        /// Callers must follow the order of the exact overload they target. An int argument for
        /// sequence converts implicitly to long.
        /// </summary>
        bool MoveToStation(ushort carrierType, int station, int action, CarrierMoveCallBack callback, int priority, out int token, out int failcode, long sequence);
        /// <summary>
        /// priority and orderType are adjacent int parameters, so swapping them still compiles and
        /// no error shows which is which. Only the sequence overload above puts its extra value
        /// after the out parameters; here orderType goes before them.
        /// </summary>
        bool MoveToStation(ushort carrierType, int station, int action, CarrierMoveCallBack callback, int priority, int orderType, out int token, out int failcode);
        /// <summary>
        /// Request any carrier of the specified type(s) execute a move to target station order.
        /// If success, one carrier is assumed to be controlled by the operation and excluded from the group.
        /// </summary>
        /// <param name="carrierType">Specify which carrier to execute.</param>
        bool MoveToStation(ushort[] carrierType, int station, int action, CarrierMoveCallBack callback, out int token, out int failcode);
        /// <summary>
        /// Request any carrier of the specified type(s) execute a move to target station order.
        /// If success, one carrier is assumed to be controlled by the operation and excluded from the group.
        /// </summary>
        /// <param name="priority">The priority of the task.</param>
        bool MoveToStation(ushort[] carrierType, int station, int action, CarrierMoveCallBack callback, int priority, out int token, out int failcode);
        /// <summary>
        /// Array form of the typed overload with priority and orderType. These two are adjacent
        /// ints, so a swap between them compiles silently.
        /// </summary>
        bool MoveToStation(ushort[] carrierType, int station, int action, CarrierMoveCallBack callback, int priority, int orderType, out int token, out int failcode);
        /// <summary>
        /// Request one carrier execute a move to target vertex order.
        /// </summary>
        /// <param name="vertex">The target vertex that the carrier is requested to move to.</param>
        /// <param name="callback">The callback function that executes when the move is completed or failed.</param>
        /// <param name="token">The identity code for the move in Plugin.</param>
        bool MoveToVertex(int vertex, CarrierMoveCallBack callback, out int token, out int failcode);
        /// <summary>
        /// Request one carrier execute a move to target vertex order.
        /// </summary>
        /// <param name="vertex">The target vertex that the carrier is requested to move to.</param>
        /// <param name="callback">The callback function that executes when the move is completed or failed.</param>
        /// <param name="sequence">0 No wait, the block sequence number that the drive moved to</param>
        /// <param name="index">0 no wait, the drive number that will execute this command</param>
        /// <param name="token">The identity code for the move in Plugin.</param>
        bool MoveToVertex(int vertex, CarrierMoveCallBack callback, out int token, out int failcode, long sequence, int index = 0);
        /// <summary>
        /// Request one carrier execute a move to target vertex order.
        /// </summary>
        /// <param name="vertex">The target vertex that the carrier is requested to move to.</param>
        /// <param name="priority">The priority of the task.</param>
        /// <param name="token">The identity code for the move in Plugin.</param>
        bool MoveToVertex(int vertex, CarrierMoveCallBack callback, int priority, out int token, out int failcode);
        /// <summary>
        /// Request a specified type carrier execute a move to target vertex order.
        /// </summary>
        /// <param name="vertex">The target vertex that the carrier is requested to move to.</param>
        /// <param name="callback">The callback function that executes when the move is completed or failed.</param>
        /// <param name="token">The identity code for the move in Plugin.</param>
        bool MoveToVertex(ushort carrierType, int vertex, CarrierMoveCallBack callback, out int token, out int failcode);
        /// <summary>
        /// Vertex counterpart of the typed station move that takes sequence. sequence comes after
        /// the out parameters here as well, so leaving it out selects the overload without it.
        /// </summary>
        bool MoveToVertex(ushort carrierType, int vertex, CarrierMoveCallBack callback, out int token, out int failcode, long sequence);
        /// <summary>
        /// Typed vertex move with a priority. It differs from the overload above only in having an
        /// int before the outs instead of a long after them.
        /// </summary>
        bool MoveToVertex(ushort carrierType, int vertex, CarrierMoveCallBack callback, int priority, out int token, out int failcode);
        /// <summary>
        /// Typed vertex move with both a priority and the trailing sequence. This mirrors the
        /// station overload that has the same pair.
        /// </summary>
        bool MoveToVertex(ushort carrierType, int vertex, CarrierMoveCallBack callback, int priority, out int token, out int failcode, long sequence);
        /// <summary>
        /// Single-type vertex move with priority and orderType, two adjacent ints whose order the
        /// compiler cannot check.
        /// </summary>
        bool MoveToVertex(ushort carrierType, int vertex, CarrierMoveCallBack callback, int priority, int orderType, out int token, out int failcode);
        /// <summary>
        /// Request a specified type carrier execute a move to target vertex order.
        /// </summary>
        /// <param name="carrierType">Specify which carrier to execute.</param>
        /// <param name="vertex">The target vertex that the carrier is requested to move to.</param>
        /// <param name="callback">The callback function that executes when the move is completed or failed.</param>
        /// <param name="token">The identity code for the move in Plugin.</param>
        bool MoveToVertex(ushort[] carrierType, int vertex, CarrierMoveCallBack callback, out int token, out int failcode);
        /// <summary>
        /// Request a specified type carrier execute a move to target vertex order.
        /// Zero vertex means no move but backwards operating.
        /// Zero operation means backwards operating.
        /// </summary>
        /// <param name="carrierType">Specify which carrier to execute.</param>
        /// <param name="vertex">The target vertex that the carrier is requested to move to.</param>
        /// <param name="callback">The callback function that executes when the move is completed or failed.</param>
        /// <param name="priority">The priority of the task.</param>
        /// <param name="token">The identity code for the move in Plugin.</param>
        bool MoveToVertex(ushort[] carrierType, int vertex, CarrierMoveCallBack callback, int priority, out int token, out int failcode);
        /// <summary>
        /// Array form with both priority and orderType, adjacent ints that can be swapped without a
        /// compile error.
        /// </summary>
        bool MoveToVertex(ushort[] carrierType, int vertex, CarrierMoveCallBack callback, int priority, int orderType, out int token, out int failcode);
        /// <summary>
        /// Cancel a move order by the move execution identity code.
        /// </summary>
        /// <param name="sequence">
        /// true that the cancel order moving forward one block
        /// false that the cancel order won't move forward
        /// </param>
        bool CancelMove(int token, long sequence, out int failcode);
        /// <summary>
        /// Cancel a move order by the move execution identity code.
        /// </summary>
        bool CancelMove(int token, out int failcode);

        /// <summary>
        /// Change the priority of a task.
        /// </summary>
        bool SetMovePriority(int token, int priority, out int failcode);
        /// <summary>
        /// After the execution of a sequence of move orders,
        /// release the carrier into group again.
        /// </summary>
        /// <param name="index">The index of target carrier.</param>
        bool ReleaseCarrier(int index, out int failcode);
        /// <summary>
        /// Pause a moving carrier.
        /// </summary>
        bool PauseCarrier(int index, int type, out int failcode);
        /// <summary>
        /// Resume a paused carrier.
        /// </summary>
        bool ResumeCarrier(int index, int type, out int failcode);
        /// <summary>
        /// Cancel current moving task of a carrier.
        /// </summary>
        bool CancelCarrier(int index, out int failcode);
        /// <summary>
        /// Write consecutive bits in the logic variable at position bit to value.
        /// </summary>
        /// <param name="index">The index of target carrier.</param>
        /// <param name="bit">Writing begins on this carrier logic bit index.</param>
        /// <param name="values">The new values of logic variables written into array.</param>
        bool WriteLogicValues(int index, int bit, int[] values, out int failcode);
        /// <summary>
        /// Read consecutive bits in the logic variable at position bit.
        /// </summary>
        /// <param name="index">The index of target carrier.</param>
        /// <param name="bit">Reading begins on this carrier logic bit index.</param>
        /// <param name="count">The numbers of bits this function reads.</param>
        /// <param name="values">The values read from logic variables</param>
        bool ReadLogicValues(int index, int bit, int count, out int[] values, out int failcode);
        /// <summary>
        /// Write specified bit in the logic variable at position bit to value.
        /// </summary>
        /// <param name="index">The index of target carrier.</param>
        /// <param name="bit">Writing begins on this carrier logic bit index.</param>
        /// <param name="value">The new values of logic variables written into array.</param>
        bool WriteLogicBits(int index, int bit, int value, out int failcode);
        /// <summary>
        /// 发送透传数据
        /// </summary>
        /// <param name="carrierIndex">agv索引</param>
        /// <param name="data">透传数据（大小：58）</param>
        /// <param name="len">透传数据长度</param>
        bool SendTransparentData(int carrierIndex, byte[] data, int len, out int failcode);
        /// <summary>
        /// 设置透传数据接收处理函数
        /// </summary>
        /// <param name="handler">接收透传数据的函数</param>
        bool RegisterTransparentDataReceive(TransparentDataReceiveHandler handler, out int failcode);
        /// <summary>
        /// Get the speed of carrier as mm/s
        /// </summary>
        /// <param name="direction">FORWARD</param>
        bool GetCarrierSpeed(int index, out int speed, out string direction, out int failcode);
        /// <summary>
        /// Get the shortest path to target station or vertex
        /// </summary>
        double GetShortestPathToTarget(int carrierIndex, int targetID, out int failcode);
        /// <summary>
        /// 应用访区管制是否成功
        /// </summary>
        /// <param name="carrierIndex">agv索引</param>
        /// <param name="areaId">区域，分区号-子区域号</param>
        /// <param name="isSucess">成功or失败</param>
        bool ApplyAreaLockSuccess(int carrierIndex, string areaId, bool isSucess);
        /// <summary>
        /// 应用绕行（借道）管制是否成功
        /// </summary>
        /// <param name="carrierIndex">agv索引</param>
        /// <param name="edges">绕行区域的边</param>
        /// <param name="isSucess">成功or失败</param>
        bool ApplyTailgatingLockSuccess(int carrierIndex, List<int> edges, bool isSucess);

    }
}
