using System.Collections.Generic;

using System;
namespace MixTraffic.Model
{
    /// <summary>
    /// State kept per carrier. The list fields are created empty, so code may add to them without a
    /// null check; the string fields and CurrentResponse stay null until assigned.
    /// </summary>
    public class CarrierLock
    {
        public int Carrier;

        public string AreaID;

        public int LockState;

        /// <summary>
        /// 当前的回复，对于单个AGV而言，一次只能处理一个任务，
        /// </summary>
        public TcpResponse CurrentResponse;

        /// <summary>
        /// Starts empty; nothing here stops the same area ID being added twice.
        /// </summary>
        public List<String> ListAreaID = new List<string>();

        /// <summary>
        /// 用于通知区域内阻挡块下降AGV的队列
        /// </summary>
        public List<AreaLock> ListAreaLockWaitingRelease = new List<AreaLock>();

        /// <summary>
        /// 等待区域
        /// </summary>
        public List<AreaLock> ListAreaLockWaiting = new List<AreaLock>();

        public string WaitingFlag;

        public string WaitingReleaseFlag;

        /// <summary>
        /// 作业车所在的顶点位置用于区分底层和货架区域
        /// </summary>
        public int OrderVertex = 0;

        /// <summary>
        /// 判定区域类型 提供作业车和普通车的等待通行区域超时的释放比
        /// 如果AGV正在等某个区域通行，如果等待过长怎么判定AGV.
        /// </summary>
        public Int32 AreaType = 0;
    }




    /// <summary>
    /// The direction property is 0 until set, which is neither of the two documented values.
    /// </summary>
    public class LockInfo
    {
        public String agvId { get; set; }
        public String areaId { get; set; }
        /// <summary>
        /// 方向1为A 方向2为B
        /// </summary>
        public int direction { get; set; }
    }

    /// <summary>
    /// 消息结构体
    /// </summary>
    public class MsgModel
    {
        /// <summary>
        /// 消息类型 
        /// </summary>     
        public Int32 type { get; set; }

        /// <summary>
        /// 消息来源 大写
        /// </summary> 
        public String src { get; set; }

        public String auth { get; set; }

        /// <summary>
        /// 流水号 重复率小于 100/10亿
        /// </summary>     
        public String flag { get; set; }

        /// <summary>
        /// m_str_inf中对应的编号
        /// </summary>     
        public String inf { get; set; }

        /// <summary>
        /// 对应的结构体参数
        /// </summary>     
        public Object param { get; set; }

    }
}
