/*
 * Gives a read-only view of five fields of a PMS_mid_OrderData row. Each getter reads the wrapped
 * row on every call, and OrderState casts the stored int to EOrderState. Only this assembly can
 * construct an instance.
 */
using Pms.Common.SystemEnum;
using PmsCoreDB.Model;

namespace Pms.InternalInterface.Models
{
    /// <summary>
    /// 订单信息（只读）
    /// </summary>
    public class OrderData
    {
        private PMS_mid_OrderData BaseOrderData;

        public string OrderID
        {
            get { return BaseOrderData.OrderID; }
        }
        public string PrevOrderID
        {
            get { return BaseOrderData.PrevOrderID; }
        }
        public EOrderState OrderState
        {
            get { return (EOrderState)BaseOrderData.OrderState; }
        }
        public int OrderPriority
        {
            get { return BaseOrderData.OrderPriority; }
        }
        public int Carrier
        {
            get { return BaseOrderData.Carrier; }
        }

        internal OrderData(PMS_mid_OrderData sOrderData)
        {
            BaseOrderData = sOrderData;
        }
    }
}
