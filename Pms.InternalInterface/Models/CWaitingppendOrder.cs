/*
 * Plain record holding an order ID, a start time and a carrier number.
 */
using System;

namespace Pms.InternalInterface.Models
{
    /// <summary>
    /// 等待续接的订单
    /// </summary>
    public class CWaitingppendOrder
    {
        public string OrderID;
        public DateTime StartTime;
        public int Carrier;
    }
}
