/*
 * Argument classes for order events, each wrapping the given COrderData in a new P_OrderData.
 * P_OrderEventArgs adds two result flags, P_Order_EventArgs has none, and p_Order_ExecutingEvent
 * adds an integer code starting at 0.
 */
namespace Pms.EventLibrary.TaskEventArgs
{
    using Pms.Common.TaskDBInterface;
    using System;

    public class P_OrderEventArgs : EventArgs
    {
        public Models.P_OrderData OrderData;

        /// <summary>
        /// Start as true and false; any handler can overwrite these public fields.
        /// </summary>
        public bool IsSuccessed = true;
        public bool IsCancelSuccess = false;

        public P_OrderEventArgs(COrderData sOrderData)
        {
            this.OrderData = new Models.P_OrderData(sOrderData);
        }
    }

    /// <summary>
    /// 为兼容自动发车的添加一个新的参数类型
    /// </summary>
    public class P_Order_EventArgs : EventArgs
    {
        public Models.P_OrderData OrderData;
        public P_Order_EventArgs(COrderData sOrderData)
        {
            this.OrderData = new Models.P_OrderData(sOrderData);
        }
    }

    /// <summary>
    /// 为兼容自动发车的添加一个新的参数类型
    /// </summary>
    public class p_Order_ExecutingEvent : P_Order_EventArgs
    {
        private int _ExecutingCode = 0;
        /// <summary>
        /// Plain backing-field property with no validation, so any int is accepted.
        /// </summary>
        public int ExecutingCode
        {
            get
            {
                return _ExecutingCode;
            }
            set
            {
                _ExecutingCode = value;
            }
        }

        public p_Order_ExecutingEvent(COrderData sOrderData) : base(sOrderData)
        {
        }
    }
}
