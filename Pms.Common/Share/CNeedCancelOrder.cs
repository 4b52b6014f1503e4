using System;

namespace Pms.Common.Share
{
    /// <summary>
    /// 需要取消的订单
    /// </summary>
    public class CNeedCancelOrder
    {
        /// <summary>
        /// 订单ID
        /// </summary>
        public string OrderID = "";
        /// <summary>
        /// 添加到列表时间
        /// </summary>
        public DateTime AddTime = DateTime.Now;

    }
}
