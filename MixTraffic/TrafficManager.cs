/*
 * Tracks, for each vehicle, its requests to enter traffic areas and moves each request through a
 * numeric state machine. The state is driven from two sides: carrier events add or reset entries,
 * and a background loop sends null-terminated JSON requests to an area-lock server and admits
 * vehicles through the carrier plugin. Init must run before StartHandller: Init stores the plugin
 * interfaces, creates one CarrierLock per carrier and loads area clusters from the database into a
 * static dictionary. StartHandller then connects the socket, subscribes to the events and starts
 * the loop. The event handlers and the loop share the static dictionaries and serialize on one
 * lock object. Dispose clears the running flag and detaches the events.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

using MixTraffic.Model;

using Newtonsoft.Json.Linq;

using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace MixTraffic
{
    /// <summary>
    /// Stored as an int in CommonCluster.OccupiedWay. TrafficHandler writes 1 or 0 here, and
    /// BlockingHandler treats any value of 2 or more as occupied.
    /// </summary>
    enum OccupiedWay
    {
        无 = 0,
        无轨AGV = 1,
        磁导航AGV = 2,
        其他 = 3,
    }

    public enum EConsolResult
    {
        Sucess = 1,
        Faild = 0
    }

    public enum ERequestResult
    {
        Sucess = 1,
        Faild = 2
    }

    /// <summary>
    /// These values are stored as ints in AreaLock.LockState. In the loop, Free sends a request,
    /// Sucess admits the vehicle and moves to LockByOtherDirection, and the release event moves
    /// that to OtherAgvWorking. From OtherAgvWorking, a release is sent, or Work entries are parked
    /// in BorrowLock. RelativeBorrowLock marks a vehicle that left the system.
    /// </summary>
    public enum EAreaState
    {
        Faild = -2,
        UnKnow = -1,
        Free = 0,
        Sucess = 1,
        LockByOtherDirection = 2,
        OtherAgvWorking = 3,
        BorrowLock = 4,
        RelativeBorrowLock = 5,
        ContinueRequestingThrough = 6,
        WorkingWillFinished = 7,
    }

    /// <summary>
    /// The same numbering as EAreaState. Code mixes the two, for example AreaState.Free is assigned
    /// to LockState, which works because both Free values are 0.
    /// </summary>
    public enum AreaState
    {
        ProcessFailure = -2, 
        Unknown=-1, 
        Free = 0, 
        LockSuccess = 1, 
        LockedByOtherDirection = 2, 
        AGVWorking = 3,
        PassByLocked=4,
        OppsitePassByLocked = 5,
        ContinueRequest = 6,
        WorkingWillFinished =7
    }

    //区域类型
    public enum AreaType
    {
        /// <summary>
        /// When an OtherAgvWorking entry is released, an entry with this AreaType gets a 2101
        /// release, and any other AreaType gets 2105.
        /// </summary>
        NomalRegion = 0,

        /// <summary>
        /// Every lock request for an area found in dictCommonCluster sets this, so releases for
        /// known clusters go out as 2105.
        /// </summary>
        StockRegion = 1
    }

    //锁类型
    public enum LockType
    {
        /// <summary>
        /// For an area missing from dictCommonCluster, a Nomal entry is requested with 2100. For a
        /// known cluster, the second request branch sends 2102 and resets the type to Nomal.
        /// </summary>
        Nomal = 0,

        /// <summary>
        /// Requested with 2103. When the release event arrives, it is parked as BorrowLock instead
        /// of being released, and it is excluded from the RemoveAll at the end of each pass.
        /// </summary>
        Work  =1,

        /// <summary>
        /// Admission uses ApplyTailgatingLockSuccess with the cluster's edge list instead of
        /// ApplyAreaLockSuccess.
        /// </summary>
        PassBy=2
    }

    //日志文件名
    public enum ELogFileName
    {
        //定位及轨迹信息通知
        Web=0,

        //任务下发及回传获取任务
        Task = 1,

        //异常信息
        Error = 2,

        Com=3,

        //充电控制
        Charge=4

    }

    //请求类型
    public enum ERequsetType
    {
        NoneErr=0,

        /// <summary>
        /// Sent only as the initial default for a Nomal entry, so it survives only when the area is
        /// not in dictCommonCluster.
        /// </summary>
        ThroughLock = 2100,

        /// <summary>
        /// Release request for OtherAgvWorking entries whose AreaType is NomalRegion.
        /// </summary>
        DisposeLock = 2101,

        /// <summary>
        /// Chosen when the vehicle's OrderVertex is one of the cluster's WorkVertxInts, and also as
        /// the default for Work entries in unknown areas.
        /// </summary>
        WorkLock = 2103,

        /// <summary>
        /// Sent for PassBy entries. For a known cluster this happens only when OrderVertex is 1 or
        /// more, because a PassBy entry with OrderVertex 0 falls into the 2102 branch.
        /// </summary>
        ThroughByOtherDirection = 2104,

        /// <summary>
        /// Release request code used for OtherAgvWorking entries that are not NomalRegion.
        /// </summary>
        Search=2105
    }
    /// <summary>
    /// Implements IDisposable. Dispose only calls StopHandler, so the loop ends after its current
    /// pass and no new event entries arrive.
    /// </summary>
    class TrafficManager:IDisposable
    {
        #region 变量 

        /// <summary>
        /// Set by Init. StartHandller and every loop dereference it through CarrierController, so
        /// Init must come first.
        /// </summary>
        private PluginInterface.ICarrierGroup _CarrierController = null;

        private PluginInterface.IRouteGraph _RouteGraph = null;

        private PluginInterface.IAuxiliaryObject _Auxiliaries = null;

        /// <summary>
        /// Polled without the lock by the while loops. After StopHandler clears it, a loop can
        /// still finish its current 100 ms sleep and pass.
        /// </summary>
        private bool _Running = false;

        /// <summary>
        /// Static because the static LoadInfoFromFile reads it. Each use opens a new session from
        /// it inside a using block.
        /// </summary>
        private static DataHelper _DataHelper;

        /// <summary>
        /// Keyed by cluster ID, which the loop matches against AreaLock.areaId. It supplies
        /// WorkingDirection, WorkVertxInts, HoldingDuration and EdgeInts when requests are built,
        /// and its presence decides which request branch is taken. FillDeviceDict only adds or
        /// replaces entries.
        /// </summary>
        public static ConcurrentDictionary<string, CommonCluster> dictCommonCluster = new ConcurrentDictionary<string, CommonCluster>();
        /// <summary>
        /// Replaced as a whole by LoadInfoFromFile and then copied into dictCommonCluster by
        /// FillDeviceDict.
        /// </summary>
        public static List<CommonCluster> lisCommonCluster = new List<CommonCluster>();


        /// <summary>
        /// Held by both event handlers and by each loop pass. The loop enumerates
        /// ListAreaLockWaiting with foreach, and an Add from an event during that enumeration would
        /// make the enumerator throw.
        /// </summary>
        private object lockobject = new object();

        /// <summary>
        /// Created in StartHandller and used by the loop for every send. It stays assigned even
        /// when the connection attempt fails.
        /// </summary>
        public static SocketClient AreaLockClient;

        /// <summary>
        /// One entry per carrier Index, created in Init. Events for an AgvId missing from this
        /// dictionary are ignored by both handlers.
        /// </summary>
        public static ConcurrentDictionary<int, CarrierLock> dictCarrierLock = new ConcurrentDictionary<int, CarrierLock>();
        #endregion

        #region  属性 

        public PluginInterface.ICarrierGroup CarrierController
        {
            get
            {
                return _CarrierController;
            }
        }

        public PluginInterface.IRouteGraph RouteGraph
        {
            get
            {
                return _RouteGraph;
            }
        }

        public PluginInterface.IAuxiliaryObject Auxiliaries
        {
            get
            {
                return _Auxiliaries;
            }
        }

        #endregion

        #region 内部函数 
        //从数据库获取信息
        internal static void LoadInfoFromFile()
        {
            // The using block disposes the session after the query, even when the query throws.
            using (var sess = _DataHelper.session)
            {
                    
                try
                {
                    //读取CommonCluster
                    var commonClusterList = sess.QueryOver<CommonCluster>().List();
                    // ToList gives a new list, so later reads of lisCommonCluster do not depend on
                    // the session that has just been closed.
                    lisCommonCluster = commonClusterList.ToList();
                    
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }

        //字典加载
        internal static void FillDeviceDict()
        {
            //读取Common表
            foreach (var commonCluster in lisCommonCluster)
            {
                // Indexer assignment instead of Add, so a repeated ID overwrites the earlier
                // cluster instead of throwing. The last row with a given ID wins.
                dictCommonCluster[commonCluster.ID] = commonCluster;
            }
        }


        #endregion

        #region 外部函数  

        /// <summary>
        /// Must run before StartHandller. Assigning _DataHelper has to come before
        /// LoadInfoFromFile, which reads that static field.
        /// </summary>
        public void Init(PluginInterface.ICarrierGroup Carriers, PluginInterface.IRouteGraph RouteGraph, PluginInterface.IAuxiliaryObject Auxiliaries, DataHelper DataHelper)
        {
            _CarrierController = Carriers;

            _Auxiliaries = Auxiliaries;

            _RouteGraph = RouteGraph;

            _DataHelper = DataHelper;

            // When the plugin reports no carriers, dictCarrierLock stays empty and every later
            // area event is ignored.
            if (_CarrierController.Carriers != null)
            {
                foreach (var vehicle in _CarrierController.Carriers)
                {
                    // Each carrier starts with an empty area list and Free state. If two carriers
                    // report the same Index, the later one replaces the earlier.
                    dictCarrierLock[vehicle.Index] = new CarrierLock() { Carrier = vehicle.Index, AreaID = "", LockState = (int)AreaState.Free };
                }
            }

            // Order matters here: FillDeviceDict copies whatever lisCommonCluster holds, so the
            // load has to run first.
            LoadInfoFromFile();
            FillDeviceDict();
        }

        /// <summary>
        /// A failed or throwing connection is only logged. The events are still subscribed and the
        /// loop still starts, so requests are attempted on the same client each pass.
        /// </summary>
        public void StartHandller()
        {
            try
            {
                AreaLockClient = new SocketClient(IPPortSetting.ServerIP, IPPortSetting.ServerPort);
                AreaLockClient.Socket_create_connect(false);
                if (!AreaLockClient.IsConnectSuccess)
                {
                    CLog.Instance.WriteLog("AreaLockclient", $"{IPPortSetting.ServerIP} {IPPortSetting.ServerPort}连接失败 {AreaLockClient.SockErrorStr}");
                }
                else
                {
                    CLog.Instance.WriteLog("AreaLockclient", $"{IPPortSetting.ServerIP} {IPPortSetting.ServerPort}连接成功");
                }
            }
            catch (Exception e)
            {
                CLog.Instance.WriteLog("AreaLockclient", $"{IPPortSetting.ServerIP} {IPPortSetting.ServerPort}连接发生错误 {e.Message}");
            }
            // The handlers are subscribed after the connection attempt, so events raised before
            // this point create no entries.
            CarrierController.AgvAreaTrafficLocked += CarrierController_AgvAreaTrafficLocked;
            CarrierController.DisposeAreaTrafficLock += CarrierController_DisposeAreaTrafficLock;
            // Set before the task starts, otherwise CarrierLockHandler would see false and exit at
            // once.
            _Running = true;

            // The task runs the loop until _Running is cleared. It is not awaited or kept.
            new Task(new Action(() => CarrierLockHandler())).Start();
        }

        /// <summary>
        /// Raised when a vehicle waits at an area. Only one branch of the if/else-if chain acts per
        /// event: add a new Free Nomal entry, recycle a finished Work lock, recycle a stale
        /// admission, or recycle an entry left by an offline vehicle. After the chain, NotifyTime
        /// is refreshed on every entry for the area.
        /// </summary>
        private void CarrierController_AgvAreaTrafficLocked(object sender, PluginInterface.AreaTrafficLockEvent e)
        {
            int agvid = e.AgvId;

            string areaid = e.AreaId;

            int direction = e.Direction;

            CLog.Instance.WriteLog("AreaLockWaitingEvent", string.Format("区域等待事件被触发:agvid:{0},areaid:{1},direction:{2}", agvid, areaid, direction));
            lock (lockobject)
            {
                if (dictCarrierLock.ContainsKey(agvid))
                {
                    // The areaId check stops a repeated wait event for the same area from queuing
                    // a second request.
                    if (!dictCarrierLock[agvid].ListAreaLockWaiting.Any(p => p.areaId == areaid))
                    {
                        AreaLock alk = new AreaLock()
                        {
                            agvId = agvid.ToString(),
                            areaId = areaid,
                            direction = direction,
                            AreaState = EAreaState.Free,
                            LockType = LockType.Nomal,
                            HoldingTime = 0,
                        };
                        alk.NotifyTime = DateTime.Now;
                        dictCarrierLock[agvid].ListAreaLockWaiting.Add(alk);

                        CLog.Instance.WriteLog("AreaLockWaitingEvent", string.Format("添加等待申请记录:agvid:{0},areaid:{1},direction:{2},AreaState:{3}", agvid, areaid, direction, (int)EAreaState.Free));
                    }
                    else if (dictCarrierLock[agvid].ListAreaLockWaiting.Any(p => p.areaId == areaid && p.LockType == LockType.Work && p.LockState == (int)EAreaState.BorrowLock))
                    {

                        IEnumerable<AreaLock> areaLocks = dictCarrierLock[agvid].ListAreaLockWaiting.Where(p => p.areaId == areaid && p.LockType == LockType.Work && p.LockState == (int)EAreaState.BorrowLock);
                        foreach (AreaLock item in areaLocks)
                        {
                            item.LockState = (int)EAreaState.Free;

                            item.LockType = LockType.Nomal;
                            CLog.Instance.WriteLog("AreaLockWaitingEvent", string.Format("AGV工作完成切换申请通行锁记录:agvid:{0},areaid:{1},direction:{2},LockType:{3}", agvid, areaid, direction, item.LockType));
                        }
                    }
                    else if (dictCarrierLock[agvid].ListAreaLockWaiting.Any(p => p.areaId == areaid
                    && p.LockState == (int)EAreaState.LockByOtherDirection && p.NotifyTime.AddMinutes(1) < DateTime.Now))//AGV上次放行超出一分钟未释放，重新等待判断
                    {
                        var item = dictCarrierLock[agvid].ListAreaLockWaiting.Where(p => p.areaId == areaid && p.LockState == (int)EAreaState.LockByOtherDirection);
                        foreach (AreaLock alock in item)
                        {
                            alock.LockState = (int)EAreaState.Free;
                            alock.LockType = LockType.Nomal;
                            CLog.Instance.WriteLog("AreaLockWaitingEvent", string.Format("AGV上次未释放重新进入申请通行锁记录:agvid:{0},areaid:{1},direction:{2},LockType:{3}", agvid, areaid, direction, alock.LockType));
                        }
                    }
                    //AGV强制下线，此时再上线等待通知还在，但是通知时间过期 避免无法申请通行权限
                    else if (dictCarrierLock[agvid].ListAreaLockWaiting.Any(p => p.areaId == areaid && p.LockState == (int)EAreaState.RelativeBorrowLock ))
                    {
                        var item = dictCarrierLock[agvid].ListAreaLockWaiting.Where(p => p.areaId == areaid && p.LockState == (int)EAreaState.RelativeBorrowLock );
                        foreach (AreaLock alock in item)
                        {
                            alock.LockState = (int)AreaState.Free;
                            alock.LockType = LockType.Nomal;
                            alock.direction = direction;
                            alock.WaitingFlag = "";
                            alock.WaitingReleaseFlag = "";
                            alock.AreaState = EAreaState.Free;
                            CLog.Instance.WriteLog("AreaLockWaitingEvent", string.Format("AGV下线后短时间上线，添加等待申请记录:agvid:{0},areaid:{1},direction:{2},LockType:{3}", agvid, areaid, direction, alock.LockType));
                        }
                    }
                    //刷新更新时间 避免AGV锁通知时间过期
                    if (dictCarrierLock[agvid].ListAreaLockWaiting.Any(p => p.areaId == areaid))
                    {
                        foreach (var item in dictCarrierLock[agvid].ListAreaLockWaiting.Where(p => p.areaId == areaid))
                        {
                            item.NotifyTime = DateTime.Now;
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Raised when a vehicle releases an area. Only entries already admitted, in state
        /// LockByOtherDirection, move to OtherAgvWorking, which the loop turns into a release
        /// request or into BorrowLock for Work locks.
        /// </summary>
        private void CarrierController_DisposeAreaTrafficLock(object sender, PluginInterface.AreaTrafficLockEvent e)
        {
            int agvid = e.AgvId;

            string areaid = e.AreaId;

            int direction = e.Direction;
            CLog.Instance.WriteLog("AreaLockReleaseEvent", string.Format("区域释放事件被触发:agvid:{0},areaid:{1},direction:{2}", agvid, areaid, direction));

            lock (lockobject)
            {
                if (dictCarrierLock.ContainsKey(agvid))
                {
                    // The entries are created with agvId set to agvid.ToString(), so comparing
                    // with the string form matches them.
                    if (dictCarrierLock[agvid].ListAreaLockWaiting.Any(p => p.LockState == (int)EAreaState.LockByOtherDirection && p.agvId == agvid.ToString() && p.areaId == areaid))
                    {
                        var item = dictCarrierLock[agvid].ListAreaLockWaiting.Where(p => p.LockState == (int)EAreaState.LockByOtherDirection && p.agvId == agvid.ToString() && p.areaId == areaid);
                        foreach (var alock in item)
                        {
                            alock.LockState = (int)EAreaState.OtherAgvWorking;
                            CLog.Instance.WriteLog("AreaLockReleaseEvent", string.Format("更新区域锁为等待释放状态:agvid:{0},areaid:{1},direction:{2},LockState:{3}", agvid, areaid, direction, alock.LockState));
                        }
                    }
                    else
                    {
                        // Stays -1 in the log when no entry exists for this area. Otherwise it
                        // logs the state of the first matching entry.
                        int state = -1;
                        try
                        {
                            if (dictCarrierLock[agvid].ListAreaLockWaiting.Any(p => p.agvId == agvid.ToString() && p.areaId == areaid))
                            {
                                var item = dictCarrierLock[agvid].ListAreaLockWaiting.Where(p => p.agvId == agvid.ToString() && p.areaId == areaid);
                                state = item.First().LockState;
                            }
                        }
                        catch { }
                        CLog.Instance.WriteLog("AreaLockReleaseEvent", string.Format("没有找到该区域申请成功记录:agvid:{0},areaid:{1},direction:{2},LockState:{3}", agvid, areaid, direction, state));
                    }

                }


            }

        }

        /// <summary>
        /// Runs every 100 ms under lockobject. Any exception is logged, skips the rest of that pass
        /// and the loop continues.
        /// </summary>
        private void CarrierLockHandler()
        {
            while (_Running)
            {
                Thread.Sleep(100);
                try
                {
                    lock (lockobject)
                    {
                        //所有车在系统外的都认为每个车都释放全部锁 并且区域状态改为释放状态
                        if (CarrierController.Carriers != null)
                        {
                            // A vehicle out of the system has every entry forced to
                            // RelativeBorrowLock, whatever its state, which makes later passes
                            // send the 2110 forced release.
                            foreach (var item in CarrierController.Carriers)
                            {
                                if (!item.InSystem && dictCarrierLock.ContainsKey(item.Index) && dictCarrierLock[item.Index].ListAreaLockWaiting.Count > 0)
                                {
                                    foreach (AreaLock alock in dictCarrierLock[item.Index].ListAreaLockWaiting)
                                    {
                                        if (alock.LockState != (int)EAreaState.RelativeBorrowLock)
                                        {
                                            CLog.Instance.WriteLog("AreaLockRelease", string.Format("AGV:{0}OffLine,In Requested Area：{1},Direction:{2},LockState:{3}", item.Index, alock.areaId, alock.direction, alock.LockState.ToString()));
                                            alock.LockState = (int)EAreaState.RelativeBorrowLock;
                                        }
                                    }
                                }
                            }
                        }

                        if (dictCarrierLock != null && dictCarrierLock.Values != null)
                        {
                            foreach (CarrierLock surCarrierLock in dictCarrierLock.Values)
                            {
                                var tempCarrier = CarrierController.GetCarrier(surCarrierLock.Carrier);
                                if (tempCarrier != null)
                                {
                                    // OrderVertex becomes 0 for a vehicle out of the system, and 0
                                    // never matches a work vertex. If GetCarrier returns null, the
                                    // previous value is kept.
                                    surCarrierLock.OrderVertex = tempCarrier.InSystem ? tempCarrier.SystemOrderVertex : 0;
                                }


                                if (surCarrierLock.ListAreaLockWaiting.Count > 0)
                                {
                                    // The break after a successful admission ends this vehicle's
                                    // pass, so at most one entry per vehicle is admitted per pass.
                                    foreach (AreaLock alock in surCarrierLock.ListAreaLockWaiting)
                                    {
                                        //没有申请过区域锁
                                        if (alock.LockState == (int)EAreaState.Free)
                                        {
                                            //AGV不通知disposeLock 改为3秒重申请一次
                                            if (alock.RequestTime.AddSeconds(3) < DateTime.Now)
                                            {
                                                #region  发送申请通行锁

                                                if (dictCommonCluster.ContainsKey(alock.areaId))
                                                {
                                                    alock.workdirection = dictCommonCluster[alock.areaId].WorkingDirection;
                                                }

                                                // The flag is a quoted literal prefix, a 17-digit
                                                // yyyyMMddHHmmssfff timestamp, then _agvId_areaId.
                                                // For agv "3" and area "A1", it ends in "_3_A1".
                                                var tempUtc = DateTime.Now.ToString("'casun'yyyyMMddHHmmssfff") + "_" + alock.agvId + "_" + alock.areaId;
                                                // The same flag is kept on both the vehicle and the
                                                // entry. The vehicle's copy is cleared when an entry
                                                // is admitted.
                                                surCarrierLock.WaitingFlag = tempUtc;
                                                alock.WaitingFlag = tempUtc;
                                                TcpResponse tcpRes = new TcpResponse()
                                                {
                                                    type = 0,
                                                    src = "agv-server",
                                                    flag = tempUtc,
                                                    auth = "",
                                                    inf = alock.LockType == LockType.Nomal ? ((int)ERequsetType.ThroughLock).ToString() : (alock.LockType == LockType.Work ? ((int)ERequsetType.WorkLock).ToString() : ((int)ERequsetType.ThroughByOtherDirection).ToString()),
                                                    param = null
                                                };

                                                JObject objParams = null;
                                                // Branch choice for a known cluster: 2103 when
                                                // OrderVertex is positive and in WorkVertxInts and
                                                // the entry is not PassBy. Otherwise 2102 when the
                                                // entry is not PassBy or OrderVertex is below 1.
                                                // Otherwise 2104. An unknown area keeps the default
                                                // from LockType. For example, a PassBy entry with
                                                // OrderVertex 0 goes to 2102 and becomes Nomal.
                                                if (dictCommonCluster.ContainsKey(alock.areaId) && surCarrierLock.OrderVertex > 0
                                                  && dictCommonCluster[alock.areaId].WorkVertxInts.Contains(surCarrierLock.OrderVertex) && alock.LockType != LockType.PassBy)
                                                {
                                                    tcpRes.inf = ((int)ERequsetType.WorkLock).ToString();
                                                    alock.AreaType = AreaType.StockRegion;
                                                    alock.LockType = LockType.Work;

                                                    // The work request also carries the cluster's
                                                    // HoldingDuration as resId and its working
                                                    // direction. The other branches send only vehicle,
                                                    // direction and area.
                                                    objParams = JObject.FromObject(new { equipmentUid = alock.agvId, direction = alock.direction, sectionUid = alock.areaId, resId = dictCommonCluster[alock.areaId].HoldingDuration,workDirection=alock.workdirection});
                                                    CLog.Instance.WriteLog("AreaLockRequest", $"AGV:{alock.agvId},申请工作锁");
                                                }
                                                else if (dictCommonCluster.ContainsKey(alock.areaId)
                                                    && (alock.LockType != LockType.PassBy || surCarrierLock.OrderVertex < 1))
                                                {
                                                    tcpRes.inf = "2102";
                                                    alock.AreaType = AreaType.StockRegion;
                                                    alock.LockType = LockType.Nomal;

                                                    objParams = JObject.FromObject(new { equipmentUid = alock.agvId, direction = alock.direction, sectionUid = alock.areaId });
                                                    CLog.Instance.WriteLog("AreaLockRequest", $"AGV:{alock.agvId},申请货架区域通行锁");
                                                }
                                                else if (dictCommonCluster.ContainsKey(alock.areaId) && alock.LockType == LockType.PassBy)
                                                {
                                                    tcpRes.inf = ((int)ERequsetType.ThroughByOtherDirection).ToString();
                                                    alock.AreaType = AreaType.StockRegion;


                                                    objParams = JObject.FromObject(new { equipmentUid = alock.agvId, direction = alock.direction, sectionUid = alock.areaId });
                                                    CLog.Instance.WriteLog("AreaLockRequest", $"AGV:{alock.agvId},申请借道锁");
                                                }
                                                else
                                                {
                                                    objParams = JObject.FromObject(new { equipmentUid = alock.agvId, direction = alock.direction, sectionUid = alock.areaId });
                                                    CLog.Instance.WriteLog("AreaLockRequest", $"AGV:{alock.agvId},申请区域锁");
                                                }

                                                tcpRes.param = objParams;
                                                string strMsg = JsonHelper.ToJson(tcpRes);
                                                Byte[] msg = System.Text.Encoding.UTF8.GetBytes(strMsg);
                                                // Framing is the UTF-8 JSON followed by one 0x00
                                                // terminator. A 120-byte JSON becomes a 121-byte
                                                // buffer whose last byte is 0.
                                                Byte[] sendMsg = new Byte[msg.Length + 1];

                                                System.Array.Copy(msg, sendMsg, msg.Length);
                                                sendMsg[msg.Length] = 0x00;
                                                AreaLockClient.SendData(sendMsg);
                                                // Set only after SendData returns. If the send
                                                // throws, the time is not updated and the request is
                                                // retried on the next pass.
                                                alock.RequestTime = DateTime.Now;
                                                CLog.Instance.WriteLog("AreaLockRequest", string.Format("Json:{0},Bytes:{1}", strMsg, (BitConverter.ToString(sendMsg)).Replace("-", " ")));

                                                #endregion
                                            }
                                        }
                                        //服务器发送放行命令区域锁成功，向AGV发送放行命令之后改变LockState 为成功，防止重复放行
                                        else if (alock.LockState == (int)EAreaState.Sucess)
                                        {
                                            // A PassBy admission asks the plugin for a tailgating
                                            // lock on the cluster's edges. On failure the entry
                                            // stays Sucess and is retried, and logged, every 100
                                            // ms.
                                            if (alock.LockType == LockType.PassBy)
                                            {
                                                if (dictCommonCluster.ContainsKey(alock.areaId))
                                                {
                                                    List<int> edgeList = dictCommonCluster[alock.areaId].EdgeInts;

                                                    if (CarrierController.ApplyTailgatingLockSuccess(surCarrierLock.Carrier, edgeList, true))

                                                    {
                                                        CLog.Instance.WriteLog("AreaLockAllowIn", string.Format("绕行AGV：{0}绕行区域{1},direction:{2}", surCarrierLock.Carrier, alock.areaId, alock.direction));

                                                        alock.LockState = (int)EAreaState.LockByOtherDirection;

                                                        surCarrierLock.WaitingFlag = "";
                                                        break;
                                                    }
                                                    else 
                                                    {
                                                        CLog.Instance.WriteLog("AreaLockAllowIn", string.Format("绕行AGV：{0}绕行区域{1},direction:{2},绕行失败,重新申请通行", surCarrierLock.Carrier, alock.areaId, alock.direction));
                                            
                                                    }
                                                }
                                                else
                                                {
                                                    // A PassBy entry for an area missing from
                                                    // dictCommonCluster stays Sucess and is skipped on
                                                    // every pass.
                                                    continue;
                                                }
                                            }
                                            else
                                            {
                                                // On success the entry becomes LockByOtherDirection,
                                                // which the loop then leaves alone until the release
                                                // event or the one-minute check in the wait handler.
                                                if (CarrierController.ApplyAreaLockSuccess(surCarrierLock.Carrier, alock.areaId, true))
                                                {
                                                    CLog.Instance.WriteLog("AreaLockAllowIn", string.Format("放行AGV：{0}进入区域{1},direction:{2}", surCarrierLock.Carrier, alock.areaId, alock.direction));

                                                    alock.LockState = (int)EAreaState.LockByOtherDirection;

                                                    surCarrierLock.WaitingFlag = "";
                                                    break;
                                                }

                                                var currentVehicle = CarrierController.GetCarrier(surCarrierLock.Carrier);
                                                // If admission fails because the vehicle has left
                                                // the system, the entry is still moved on so that it
                                                // does not stay in Sucess.
                                                if (currentVehicle != null && !currentVehicle.InSystem)
                                                {
                                                    alock.LockState = (int)EAreaState.LockByOtherDirection;
                                                    surCarrierLock.WaitingFlag = "";
                                                    break;
                                                }
                                            }
                                        }
                                        else if (alock.LockState == (int)EAreaState.LockByOtherDirection)
                                        {
                                            continue;
                                        }
                                        #region 等待释放的区域发送释放请求
                                        else if (alock.LockState == (int)EAreaState.OtherAgvWorking)
                                        {
                                            // A Work lock is not released by the loop. It is
                                            // parked in BorrowLock until the next wait event for
                                            // that area turns it back into a request.
                                            if (alock.LockType == LockType.Work)
                                            {
                                                alock.LockState = (int)EAreaState.BorrowLock;
                                            }
                                            //AGV不通知，服务器主动申请开始解锁
                                            else if (alock.RequestTime.AddSeconds(3) < DateTime.Now)
                                            {
                                                // Release flags use a different literal prefix and
                                                // only the timestamp, without the vehicle and area
                                                // suffix used by lock requests.
                                                var tempUtc = DateTime.Now.ToString("'casunr'yyyyMMddHHmmssfff");

                                                alock.WaitingReleaseFlag = tempUtc;
                                                //转到诊断处 释放锁
                                                TcpResponse tcpRes = new TcpResponse()
                                                {
                                                    type = 0,
                                                    src = "agv-server",
                                                    flag = tempUtc,
                                                    auth = "",
                                                    inf = alock.AreaType == AreaType.NomalRegion ? ((int)ERequsetType.DisposeLock).ToString() : ((int)ERequsetType.Search).ToString(),
                                                    param = JObject.FromObject(new { equipmentUid = alock.agvId, direction = alock.direction, sectionUid = alock.areaId })
                                                };
                                                string strMsg = JsonHelper.ToJson(tcpRes);
                                                Byte[] msg = System.Text.Encoding.UTF8.GetBytes(strMsg);
                                                Byte[] sendMsg = new Byte[msg.Length + 1];

                                                System.Array.Copy(msg, sendMsg, msg.Length);
                                                sendMsg[msg.Length] = 0x00;
                                                AreaLockClient.SendData(sendMsg);
                                                alock.RequestTime = DateTime.Now;
                                                CLog.Instance.WriteLog("AreaLockRelease", string.Format("Json:{0},Bytes:{1}", strMsg, (BitConverter.ToString(sendMsg)).Replace("-", " ")));

                                            }
                                        }
                                        #endregion
                                        else if (alock.LockState == (int)EAreaState.BorrowLock)
                                        {
                                            continue;
                                        }
                                        #region 已监听到AGV不在系统内并释放激光锁
                                        else if (alock.LockState == (int)EAreaState.RelativeBorrowLock)
                                        {
                                            // Sent every 3 s for as long as the entry stays
                                            // RelativeBorrowLock. Its param uses agvId and areaId
                                            // keys instead of the equipmentUid and sectionUid keys
                                            // used by the other requests.
                                            if (alock.RequestTime.AddSeconds(3) < DateTime.Now)
                                            {

                                                var tempUtc = DateTime.Now.ToString("'casunr'yyyyMMddHHmmssfff");

                                                alock.WaitingReleaseFlag = tempUtc;
                                                TcpResponse tcpRes = new TcpResponse()
                                                {
                                                    type = 0,
                                                    src = "agv-server",
                                                    flag = tempUtc,
                                                    auth = "",
                                                    inf = "2110",//激光交互协议
                                                    param = JObject.FromObject(new { agvId = alock.agvId, areaId = alock.areaId })
                                                };
                                                string strMsg = JsonHelper.ToJson(tcpRes);
                                                Byte[] msg = System.Text.Encoding.UTF8.GetBytes(strMsg);
                                                Byte[] sendMsg = new Byte[msg.Length + 1];

                                                System.Array.Copy(msg, sendMsg, msg.Length);
                                                sendMsg[msg.Length] = 0x00;
                                                AreaLockClient.SendData(sendMsg);
                                                alock.RequestTime = DateTime.Now;
                                                CLog.Instance.WriteLog("AreaLockRelease", string.Format("强制释放,Json:{0},Bytes:{1}", strMsg, (BitConverter.ToString(sendMsg)).Replace("-", " ")));
                                            }
                                        }
                                        #endregion
                                    }

                                }

                                // The bounds are strict, so only LockState 4 (BorrowLock) matches.
                                // Work entries are kept for the wait handler to recycle. States
                                // such as RelativeBorrowLock (5) are never removed here.
                                surCarrierLock.ListAreaLockWaiting.RemoveAll(p => p.LockState < (int)EAreaState.RelativeBorrowLock && p.LockState > (int)EAreaState.OtherAgvWorking && p.LockType != LockType.Work);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    CLog.Instance.WriteLog("AreaLockHandlerException", ex.ToString());
                }
            }
        }

        /// <summary>
        /// For each vehicle it reads all clusters from the database. A cluster is marked 1 when the
        /// vehicle's allocated edges or its current edge touch the cluster's edges, and a cluster
        /// at 1 is reset to 0 otherwise. Changes are written by the Flush at the end of each
        /// vehicle's session.
        /// </summary>
        private void TrafficHandler()
        {
            while (_Running)
            {
                Thread.Sleep(100);
                if (_DataHelper != null)
                {

                    //循环所有车
                    if (CarrierController != null)
                    {
                        foreach (PluginInterface.ICarrier item in CarrierController.Carriers)
                        {
                            int[] frontEdges = item.SystemAllocatedEdges;

                            int currentEdge = item.GraphEdge;

                            //释放激光交互中无交集区域
                            using (var sess = _DataHelper.session)
                            {
                                var commonClusterList = sess.QueryOver<CommonCluster>().List();
                                foreach (CommonCluster cluster in commonClusterList)
                                {
                                    //车头轨迹子优先级低
                                    if (HasIntersection(frontEdges, cluster.EdgeInts.ToArray())
                                        || cluster.EdgeInts.Contains(currentEdge))

                                    {
                                        int occupiedWay = cluster.OccupiedWay;
                                        cluster.OccupiedWay = (int)OccupiedWay.无轨AGV;
                                        // Updates only when the value actually changes, so a
                                        // cluster already at 1 causes no write.
                                        if (occupiedWay != cluster.OccupiedWay)
                                        {
                                            sess.Update(cluster);
                                        }

                                    }
                                    else if (cluster.OccupiedWay == (int)OccupiedWay.无轨AGV)
                                    {
                                        // Only clusters currently marked 1 are reset. Values 2 and
                                        // 3 are left for other writers.
                                        cluster.OccupiedWay = (int)OccupiedWay.无
                                            ;

                                        sess.Update(cluster);
                                    }

                                }
                                sess.Flush();
                            }

                        }
                    }


                }
            }
        }

        /// <summary>
        /// For each cluster, it writes the global variable whose id is the cluster's
        /// HoldingDuration. It writes 0 when OccupiedWay is 2 or more and 1 otherwise. The read
        /// results do not affect the write, which repeats every 100 ms.
        /// </summary>
        private void BlockingHandler()
        {
            while (_Running)
            {
                Thread.Sleep(100);
                try
                {
                    if (_DataHelper != null)
                    {
                        //循环所有Cluster
                        using (var sess = _DataHelper.session)
                        {
                            IList<CommonCluster> commonClusterList = sess.QueryOver<CommonCluster>().List();
                            foreach (CommonCluster cluster in commonClusterList)
                            {
                                if (cluster.OccupiedWay >= (int)OccupiedWay.磁导航AGV)
                                {
                                    if (Auxiliaries.ReadGlobalVariable(cluster.HoldingDuration, out int currentValue, out int failcode) && currentValue > 0)
                                    {

                                    }
                                    Auxiliaries.WriteGlobalVariable(cluster.HoldingDuration, 0, out int res);
                                }
                                else
                                {
                                    if (Auxiliaries.ReadGlobalVariable(cluster.HoldingDuration, out int currentValue, out int failcode) && currentValue == 0)
                                    {

                                    }
                                    Auxiliaries.WriteGlobalVariable(cluster.HoldingDuration, 1, out int res);

                                }
                            }
                        }
                    }
                }
                finally
                {

                }
            }
        }

        // 检查两个数组是否有交集
        private bool HasIntersection(int[] arrayA, int[] arrayB)
        {
            // 确保数组都不为空
            if (arrayA != null && arrayB != null)
            {
                // A linear scan, so the cost is the product of the two lengths. With null or empty
                // input the result is false. For example, {3,7} and {5,7} give true when the scan
                // reaches 7.
                foreach (int item in arrayA)
                {
                    // 如果交集不为空，则存在交集
                    if (arrayB.Contains(item))
                        return true;
                }

            }

            // 如果其中一个数组为空，或者交集为空，则不存在交集
            return false;
        }

        /// <summary>
        /// Clearing the flag stops the loop after its current sleep and pass. Detaching the
        /// handlers stops new entries being added or reset.
        /// </summary>
        private void StopHandler()
        {
            _Running = false;
            CarrierController.AgvAreaTrafficLocked -= CarrierController_AgvAreaTrafficLocked;
            CarrierController.DisposeAreaTrafficLock -= CarrierController_DisposeAreaTrafficLock;
        }

        /// <summary>
        /// Only stops the handlers. The socket client and the static dictionaries are left as they
        /// are.
        /// </summary>
        public void Dispose()
        {
            StopHandler();
        }
        #endregion

    }
}
