/*
 * Data shapes for the traffic-control protocol: TcpResponse is what SocketClient's receive
 * callback builds from each JSON message, Response is its param object, and AreaLock tracks one
 * AGV's request for an area. The receive path matches a reply's flag against an AreaLock's
 * WaitingFlag or WaitingReleaseFlag and then updates its AreaState, LockState and CurrentResponse.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace MixTraffic
{
    public class TcpResponse
    {
        // "type": 4,//应答数据类型
        //*  "src": 200,//消息来源
        //*  "auth": 10001, //预约token，空载车放1
        //*  "flag": “”,//请求标识符
        //*  "inf": “”,//protobuf序列化后的信息
        //*  "param": {
        //*     "result": 1,//调取执行结果
        //*     "state": 0,//交通管制响应状态，0=允许通过，1=持续申请通行，2=等待下一区间车辆通行，
        //*  },//   返回参数
        
        public int type { get; set; }
        public string src { get; set; }
        public string auth { get; set; }
        public string flag { get; set; }
        public string inf { get; set; }

        /// <summary>
        /// Kept as a raw JObject; the receive callback converts it to Response with ToObject only
        /// after a waiting lock has matched the flag.
        /// </summary>
        public JObject param { get; set; }
    }

    public class AreaLock
    {
        public string agvId { get; set; }
        public string areaId { get; set; }
        public int direction { get; set; }
        public int workdirection { get; set; }
        public LockType LockType;
        public int HoldingTime;
        public int RequestState;
        public AreaType AreaType;

        public List<int> listPassByVertex = new List<int>();

        /// <summary>
        /// Compared with TcpResponse.flag: WaitingFlag while LockState is Free, WaitingReleaseFlag
        /// while it is OtherAgvWorking or RelativeBorrowLock.
        /// </summary>
        public string WaitingFlag;
        public string WaitingReleaseFlag;
        public TcpResponse CurrentResponse;
        /// <summary>
        /// Holds an EAreaState as an int, so every comparison casts the enum.
        /// </summary>
        public int LockState;
        public DateTime RequestTime = DateTime.Now;
        public DateTime NotifyTime = DateTime.MaxValue;

        private EAreaState _AreaState;
        public EAreaState AreaState
        {
            get
            {
                return _AreaState;
            }
            set
            {
                // The setter reads AreaType, LockType and LockState, so set those first; entering
                // OtherAgvWorking turns a Nomal stock-region lock into PassBy, and
                // ContinueRequestingThrough or WorkingWillFinished turns PassBy back to Nomal only
                // while LockState is still Free.
                if (value == EAreaState.OtherAgvWorking)
                {
                    if (AreaType == AreaType.StockRegion && LockType == LockType.Nomal)
                    {
                        LockType = LockType.PassBy;
                    }
                }
                else if(LockState == (int)EAreaState.Free && LockType == LockType.PassBy 
                    &&  (value == EAreaState.ContinueRequestingThrough||value== EAreaState.WorkingWillFinished))
                {
                    LockType = LockType.Nomal;
                }
                _AreaState = value;
            }
        }

    }

    public class Response
    {
        public EConsolResult result { get; set; }
        public EAreaState state { get; set; }
        public string msg { get; set; }
    }

    public class ForceReleaseResponse
    {
        public int ret { get; set; }
    }
}
