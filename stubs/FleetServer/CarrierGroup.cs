// Stand-in for the AGV fleet server's carrier group (the server commands real machines and is not rebuilt): simulated AGVs on the map.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using PluginInterface;

namespace FleetServer
{
    public class CarrierGroup : ICarrierGroup
    {
        class MoveOrder
        {
            public int Token;
            public ushort CarrierType;
            public int Station;
            public int Vertex;
            public int Action;
            public CarrierMoveCallBack Callback;
        }

        public event EventHandler<AreaTrafficLockEvent> AgvAreaTrafficLocked;
        public event EventHandler<AreaTrafficLockEvent> DisposeAreaTrafficLock;

        /// <summary>
        /// 小车走一个点(或做一次操作)的时间
        /// </summary>
        public int StepMilliseconds;

        private readonly RouteGraph _Routes;
        private readonly SortedDictionary<int, Carrier> _CarrierDic = new SortedDictionary<int, Carrier>();
        private readonly List<MoveOrder> _WaitOrders = new List<MoveOrder>();
        private readonly object _Lock = new object();
        private int _LastToken = 0;
        private Thread _Thread;
        private bool _Running = true;

        public CarrierGroup(RouteGraph routes, int stepMilliseconds = 1000)
        {
            _Routes = routes;
            StepMilliseconds = stepMilliseconds;
            foreach (int[] c in routes.CarrierList)
            {
                Carrier carrier = new Carrier(c[0], c[1], c[2]);
                SetPosition(carrier, c[2]);
                _CarrierDic[carrier.Index] = carrier;
            }
            _Thread = new Thread(() => { while (_Running) { Thread.Sleep(StepMilliseconds); Step(); } });
            _Thread.IsBackground = true;
            _Thread.Start();
        }

        public void Stop()
        {
            _Running = false;
        }

        /// <summary>
        /// 小车上线/下线(下线时当前任务中止, 区域授权作废)
        /// </summary>
        public void SetInSystem(int index, bool inSystem)
        {
            lock (_Lock)
            {
                Carrier carrier = _CarrierDic[index];
                carrier.InSystem = inSystem;
                carrier.Online = inSystem;
                carrier.ConnectionState = inSystem ? Carrier.CONNECTION_IN_LINE : 0;
                if (!inSystem)
                {
                    carrier.Path.Clear();
                    carrier.GrantedAreas.Clear();
                    carrier.GrantedEdges.Clear();
                    carrier.Controlled = false;
                    carrier.OrderState = Carrier.ORDER_FREE;
                    carrier.SystemOrderState = Carrier.SYSTEM_ORDER_IDLE;
                    carrier.TrafficBlocked = false;
                }
            }
        }

        /// <summary>
        /// 一个节拍: 分配等待的移动, 小车前进一个点, 到点后操作再完成
        /// </summary>
        public void Step()
        {
            List<Action> calls = new List<Action>();
            lock (_Lock)
            {
                foreach (MoveOrder order in _WaitOrders.ToList())
                {
                    Carrier carrier = _CarrierDic.Values.FirstOrDefault(c => c.InSystem && !c.Controlled
                        && (order.CarrierType == 0 || ((order.CarrierType >> c.Type) & 1) == 1) && _Routes.FindPath(c.GraphVertex, order.Vertex) != null);
                    if (carrier == null)
                    {
                        continue;
                    }
                    _WaitOrders.Remove(order);
                    StartMove(carrier, order.Token, order.Station, order.Vertex, order.Action);
                    CarrierMoveArgs args = new CarrierMoveArgs { Token = order.Token, Carrier = carrier };
                    calls.Add(() => order.Callback(args));
                }
                foreach (Carrier carrier in _CarrierDic.Values)
                {
                    if (!carrier.InSystem || carrier.SystemOrderState != Carrier.SYSTEM_ORDER_PLANNING)
                    {
                        continue;
                    }
                    if (carrier.Path.Count > 0)
                    {
                        MoveOneVertex(carrier, calls);
                    }
                    else if (carrier.SystemOrderAction != 0 && carrier.OrderState != Carrier.ORDER_OPERATING)
                    {
                        carrier.OrderState = Carrier.ORDER_OPERATING;
                    }
                    else
                    {
                        carrier.OrderState = Carrier.ORDER_FREE;
                        carrier.SystemOrderState = Carrier.SYSTEM_ORDER_FINISH;
                        carrier.SystemAllocatedEdges = new int[0];
                    }
                }
            }
            foreach (Action call in calls)
            {
                call();
            }
        }

        private void MoveOneVertex(Carrier carrier, List<Action> calls)
        {
            int from = carrier.GraphVertex;
            int next = carrier.Path[0];
            List<string> entering = _Routes.Areas.Where(a => a.Value.Contains(next) && !a.Value.Contains(from)).Select(a => a.Key).ToList();
            List<string> leaving = _Routes.Areas.Where(a => a.Value.Contains(from) && !a.Value.Contains(next)).Select(a => a.Key).ToList();
            EventHandler<AreaTrafficLockEvent> locked = AgvAreaTrafficLocked;
            EventHandler<AreaTrafficLockEvent> dispose = DisposeAreaTrafficLock;
            int edge = _Routes.GetEdgeNumber(from, next);
            if (locked != null)
            {
                // 进入管制区域前等待授权
                List<string> waiting = entering.Where(a => !carrier.GrantedAreas.Contains(a) && !carrier.GrantedEdges.Contains(edge)).ToList();
                if (waiting.Count > 0)
                {
                    carrier.TrafficBlocked = true;
                    foreach (string area in waiting)
                    {
                        AreaTrafficLockEvent e = new AreaTrafficLockEvent { AgvId = carrier.Index, AreaId = area, Direction = 1 };
                        calls.Add(() => locked(this, e));
                    }
                    return;
                }
            }
            carrier.TrafficBlocked = false;
            carrier.Path.RemoveAt(0);
            carrier.GraphEdge = edge;
            SetPosition(carrier, next);
            foreach (string area in leaving)
            {
                carrier.GrantedAreas.Remove(area);
                if (dispose != null)
                {
                    AreaTrafficLockEvent e = new AreaTrafficLockEvent { AgvId = carrier.Index, AreaId = area, Direction = 1 };
                    calls.Add(() => dispose(this, e));
                }
            }
        }

        private void SetPosition(Carrier carrier, int vertex)
        {
            carrier.GraphVertex = vertex;
            carrier.MovementX = _Routes.VertexDic[vertex].X;
            carrier.MovementY = _Routes.VertexDic[vertex].Y;
        }

        private void StartMove(Carrier carrier, int token, int station, int vertex, int action)
        {
            carrier.Controlled = true;
            carrier.Token = token;
            carrier.Path = _Routes.FindPath(carrier.GraphVertex, vertex);
            carrier.SystemAllocatedEdges = carrier.Path.Select((v, i) => _Routes.GetEdgeNumber(i == 0 ? carrier.GraphVertex : carrier.Path[i - 1], v)).ToArray();
            carrier.GrantedEdges.Clear();
            carrier.SystemOrderStation = station;
            carrier.SystemOrderVertex = vertex;
            carrier.SystemOrderAction = action;
            carrier.SystemOrderFault = 0;
            carrier.SystemOrderState = Carrier.SYSTEM_ORDER_PLANNING;
            carrier.OrderState = Carrier.ORDER_MOVING;
        }

        /// <summary>
        /// 检查目标, 返回目标点; 不存在或不可达时返回0
        /// </summary>
        private int TargetVertex(int station, int vertex, out int failcode)
        {
            failcode = 0;
            if (station != 0)
            {
                vertex = _Routes.StationDic.ContainsKey(station) ? _Routes.StationDic[station].Vertex : 0;
            }
            if (!_Routes.VertexDic.ContainsKey(vertex))
            {
                failcode = station != 0 ? 2 : 1;   // ECarrierOrderFault.ErrStation / ErrVertex
                return 0;
            }
            return vertex;
        }

        private bool MoveByCarrier(int index, int station, int vertex, int action, out int failcode)
        {
            lock (_Lock)
            {
                Carrier carrier;
                int target = TargetVertex(station, vertex, out failcode);
                if (target == 0 || !_CarrierDic.TryGetValue(index, out carrier) || !carrier.InSystem
                    || _Routes.FindPath(carrier.GraphVertex, target) == null)
                {
                    failcode = failcode != 0 ? failcode : 4;   // ECarrierOrderFault.PlanningFault
                    return false;
                }
                StartMove(carrier, carrier.Token, station, target, action);
                return true;
            }
        }

        private bool MoveByGroup(ushort carrierType, int station, int vertex, int action, CarrierMoveCallBack callback, out int token, out int failcode)
        {
            lock (_Lock)
            {
                token = 0;
                int target = TargetVertex(station, vertex, out failcode);
                if (target == 0)
                {
                    return false;
                }
                token = ++_LastToken;
                _WaitOrders.Add(new MoveOrder { Token = token, CarrierType = carrierType, Station = station, Vertex = target, Action = action, Callback = callback });
                return true;
            }
        }

        public int Count
        {
            get { lock (_Lock) { return _CarrierDic.Count; } }
        }

        public IEnumerable<ICarrier> Carriers
        {
            get { lock (_Lock) { return _CarrierDic.Values.ToList(); } }
        }

        public bool Contains(int index)
        {
            lock (_Lock) { return _CarrierDic.ContainsKey(index); }
        }

        public ICarrier GetCarrier(int index)
        {
            lock (_Lock)
            {
                Carrier carrier;
                return _CarrierDic.TryGetValue(index, out carrier) ? carrier : null;
            }
        }

        public bool SetDispatchMode(int index, int mode, out int failcode)
        {
            lock (_Lock)
            {
                failcode = _CarrierDic.ContainsKey(index) ? 0 : 1;
                if (failcode == 0)
                {
                    _CarrierDic[index].DispatchMode = mode;
                }
                return failcode == 0;
            }
        }

        public bool GetCarrierAlarm(int index, out List<IAlarmData> alarmList, out int failcode)
        {
            lock (_Lock)
            {
                alarmList = _CarrierDic.ContainsKey(index) ? _CarrierDic[index].Alarms.ToList() : null;
                failcode = alarmList != null ? 0 : 1;
                return alarmList != null;
            }
        }

        public bool MoveToStation(int index, int station, int action, out int failcode)
        {
            return MoveByCarrier(index, station, 0, action, out failcode);
        }

        public bool MoveToVertex(int index, int vertex, out int failcode)
        {
            return MoveByCarrier(index, 0, vertex, 0, out failcode);
        }

        public bool MoveToStation(int station, int action, CarrierMoveCallBack callback, int priority, out int token, out int failcode)
        {
            return MoveByGroup(0, station, 0, action, callback, out token, out failcode);
        }

        public bool MoveToStation(ushort carrierType, int station, int action, CarrierMoveCallBack callback, int priority, out int token, out int failcode)
        {
            return MoveByGroup(carrierType, station, 0, action, callback, out token, out failcode);
        }

        public bool MoveToVertex(int vertex, CarrierMoveCallBack callback, int priority, out int token, out int failcode)
        {
            return MoveByGroup(0, 0, vertex, 0, callback, out token, out failcode);
        }

        public bool MoveToVertex(ushort carrierType, int vertex, CarrierMoveCallBack callback, int priority, out int token, out int failcode)
        {
            return MoveByGroup(carrierType, 0, vertex, 0, callback, out token, out failcode);
        }

        public bool CancelMove(int token, out int failcode)
        {
            lock (_Lock)
            {
                failcode = 0;
                MoveOrder waiting = _WaitOrders.FirstOrDefault(o => o.Token == token);
                if (waiting != null)
                {
                    // 等车的调度被取消：服务器以失败回调告知
                    _WaitOrders.Remove(waiting);
                    ThreadPool.QueueUserWorkItem(_ => waiting.Callback(new CarrierMoveArgs { Token = token, Fail = true, FailCode = 1 }));
                    return true;
                }
                Carrier carrier = _CarrierDic.Values.FirstOrDefault(c => c.Controlled && c.Token == token && c.SystemOrderState == Carrier.SYSTEM_ORDER_PLANNING);
                if (carrier == null)
                {
                    failcode = 1;
                    return false;
                }
                carrier.Path.Clear();
                carrier.OrderState = Carrier.ORDER_FREE;
                carrier.SystemOrderState = Carrier.SYSTEM_ORDER_IDLE;
                carrier.Controlled = false;
                return true;
            }
        }

        public bool ReleaseCarrier(int index, out int failcode)
        {
            lock (_Lock)
            {
                Carrier carrier;
                failcode = _CarrierDic.TryGetValue(index, out carrier) ? 0 : 1;
                if (carrier != null)
                {
                    carrier.Controlled = false;
                    carrier.Token = 0;
                    if (carrier.SystemOrderState == Carrier.SYSTEM_ORDER_FINISH)
                    {
                        carrier.SystemOrderState = Carrier.SYSTEM_ORDER_IDLE;
                    }
                }
                return carrier != null;
            }
        }

        public bool WriteLogicValues(int index, int bit, int[] values, out int failcode)
        {
            lock (_Lock)
            {
                failcode = _CarrierDic.ContainsKey(index) ? 0 : 1;
                if (failcode == 0)
                {
                    Array.Copy(values, 0, _CarrierDic[index].LogicVariables, bit, values.Length);
                }
                return failcode == 0;
            }
        }

        public bool ReadLogicValues(int index, int bit, int count, out int[] values, out int failcode)
        {
            lock (_Lock)
            {
                values = _CarrierDic.ContainsKey(index) ? _CarrierDic[index].LogicVariables.Skip(bit).Take(count).ToArray() : null;
                failcode = values != null ? 0 : 1;
                return values != null;
            }
        }

        public bool ApplyAreaLockSuccess(int carrierIndex, string areaId, bool isSucess)
        {
            lock (_Lock)
            {
                Carrier carrier;
                if (!_CarrierDic.TryGetValue(carrierIndex, out carrier))
                {
                    return false;
                }
                if (isSucess && !carrier.GrantedAreas.Contains(areaId))
                {
                    carrier.GrantedAreas.Add(areaId);
                }
                return true;
            }
        }

        public bool ApplyTailgatingLockSuccess(int carrierIndex, List<int> edges, bool isSucess)
        {
            lock (_Lock)
            {
                Carrier carrier;
                if (!_CarrierDic.TryGetValue(carrierIndex, out carrier))
                {
                    return false;
                }
                if (isSucess)
                {
                    carrier.GrantedEdges.AddRange(edges);
                }
                return true;
            }
        }

        /// <summary>
        /// In this stub the members below throw NotSupportedException instead of carrying out the
        /// request.
        /// </summary>
        public bool GetCarrierFreightInfo(int index, out List<IFreight> freightList, out int failcode) { throw new NotSupportedException(); }
        public bool SetCarrierType(int index, ushort type, out int failcode) { throw new NotSupportedException(); }
        public bool MoveToStation(int station, int action, CarrierMoveCallBack callback, long sequence, out int token, out int failcode, int index = 0) { throw new NotSupportedException(); }
        public bool MoveToStation(int index, int station, int action, int orderType, out int failcode) { throw new NotSupportedException(); }
        public bool MoveToVertex(int index, int vertex, int orderType, out int failcode) { throw new NotSupportedException(); }
        public bool MoveToStation(int station, int action, CarrierMoveCallBack callback, out int token, out int failcode) { throw new NotSupportedException(); }
        public bool MoveToStation(ushort carrierType, int station, int action, CarrierMoveCallBack callback, out int token, out int failcode) { throw new NotSupportedException(); }
        public bool MoveToStation(ushort carrierType, int station, int action, CarrierMoveCallBack callback, out int token, out int failcode, long sequence) { throw new NotSupportedException(); }
        public bool MoveToStation(ushort carrierType, int station, int action, CarrierMoveCallBack callback, int priority, out int token, out int failcode, long sequence) { throw new NotSupportedException(); }
        public bool MoveToStation(ushort carrierType, int station, int action, CarrierMoveCallBack callback, int priority, int orderType, out int token, out int failcode) { throw new NotSupportedException(); }
        public bool MoveToStation(ushort[] carrierType, int station, int action, CarrierMoveCallBack callback, out int token, out int failcode) { throw new NotSupportedException(); }
        public bool MoveToStation(ushort[] carrierType, int station, int action, CarrierMoveCallBack callback, int priority, out int token, out int failcode) { throw new NotSupportedException(); }
        public bool MoveToStation(ushort[] carrierType, int station, int action, CarrierMoveCallBack callback, int priority, int orderType, out int token, out int failcode) { throw new NotSupportedException(); }
        public bool MoveToVertex(int vertex, CarrierMoveCallBack callback, out int token, out int failcode) { throw new NotSupportedException(); }
        public bool MoveToVertex(int vertex, CarrierMoveCallBack callback, out int token, out int failcode, long sequence, int index = 0) { throw new NotSupportedException(); }
        public bool MoveToVertex(ushort carrierType, int vertex, CarrierMoveCallBack callback, out int token, out int failcode) { throw new NotSupportedException(); }
        public bool MoveToVertex(ushort carrierType, int vertex, CarrierMoveCallBack callback, out int token, out int failcode, long sequence) { throw new NotSupportedException(); }
        public bool MoveToVertex(ushort carrierType, int vertex, CarrierMoveCallBack callback, int priority, out int token, out int failcode, long sequence) { throw new NotSupportedException(); }
        public bool MoveToVertex(ushort carrierType, int vertex, CarrierMoveCallBack callback, int priority, int orderType, out int token, out int failcode) { throw new NotSupportedException(); }
        public bool MoveToVertex(ushort[] carrierType, int vertex, CarrierMoveCallBack callback, out int token, out int failcode) { throw new NotSupportedException(); }
        public bool MoveToVertex(ushort[] carrierType, int vertex, CarrierMoveCallBack callback, int priority, out int token, out int failcode) { throw new NotSupportedException(); }
        public bool MoveToVertex(ushort[] carrierType, int vertex, CarrierMoveCallBack callback, int priority, int orderType, out int token, out int failcode) { throw new NotSupportedException(); }
        public bool CancelMove(int token, long sequence, out int failcode) { throw new NotSupportedException(); }
        public bool SetMovePriority(int token, int priority, out int failcode) { throw new NotSupportedException(); }
        public bool PauseCarrier(int index, int type, out int failcode) { throw new NotSupportedException(); }
        public bool ResumeCarrier(int index, int type, out int failcode) { throw new NotSupportedException(); }
        public bool CancelCarrier(int index, out int failcode) { throw new NotSupportedException(); }
        public bool WriteLogicBits(int index, int bit, int value, out int failcode) { throw new NotSupportedException(); }
        public bool SendTransparentData(int carrierIndex, byte[] data, int len, out int failcode) { throw new NotSupportedException(); }
        public bool RegisterTransparentDataReceive(TransparentDataReceiveHandler handler, out int failcode) { throw new NotSupportedException(); }
        public bool GetCarrierSpeed(int index, out int speed, out string direction, out int failcode) { throw new NotSupportedException(); }
        public double GetShortestPathToTarget(int carrierIndex, int targetID, out int failcode) { throw new NotSupportedException(); }
    }
}
