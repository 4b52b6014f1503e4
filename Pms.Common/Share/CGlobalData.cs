/*
 * Holds process-wide shared state in static concurrent dictionaries, so several threads can add,
 * read and remove individual entries. The three maps track orders awaiting cancellation, carriers
 * waiting for a follow-on order, and the last coordinates each carrier reported. NeedAppendCarrier
 * is the value record for the waiting-carrier map, and both of its timestamps default to the
 * moment the record is built.
 */
using System;
using System.Collections.Concurrent;

namespace Pms.Common.Share
{
    /// <summary>
    /// 系统全局数据
    /// </summary>
    public static class CGlobalData
    {
        /// <summary>
        /// 需要取消的订单，OrderID 为 Key
        /// </summary>
        public static ConcurrentDictionary<string, CNeedCancelOrder> g_NeedCancelOrder = new ConcurrentDictionary<string, CNeedCancelOrder>();

        /// <summary>
        /// 等待续接的小车，小车编号为 Key
        /// </summary>
        public static ConcurrentDictionary<int, NeedAppendCarrier> m_NeedAppendCarrier = new ConcurrentDictionary<int, NeedAppendCarrier>();

        /// <summary>
        /// 小车上报的坐标，小车编号为 Key
        /// </summary>
        public static ConcurrentDictionary<int, LocationInfo> locationInfo = new ConcurrentDictionary<int, LocationInfo>();

        public class LocationInfo
        {
            public int AgvID;
            public double X;
            public double Y;
            public double Angle;
        }
    }

    /// <summary>
    /// 等待续接任务的小车
    /// </summary>
    public class NeedAppendCarrier
    {
        /// <summary>
        /// Carrier and Token stay 0 until whoever creates the record sets them, and OrderID starts
        /// as an empty string rather than null.
        /// </summary>
        public int Carrier;
        public int Token;
        /// <summary>
        /// 前置订单ID
        /// </summary>
        public string OrderID = "";
        public DateTime LaskCheckTime = DateTime.Now;
        public DateTime StartWaitTime = DateTime.Now;
        /// <summary>
        /// 取消续接
        /// </summary>
        public bool CancelAppend = false;
    }
}
