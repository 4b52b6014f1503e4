/*
 * Wraps one PMS_mid_OrderData row in an object. Its getters read straight from the row and its few
 * setters write straight into it, so changes stay in memory until UpdateToDB saves the whole row
 * through DBHost. The integer columns for book state, carrier state, order state and error code
 * are cast to their enums on each read and cast back on each write, so a number with no matching
 * member passes through unchanged instead of throwing. GetDBModel returns the same row instance,
 * not a copy, so edits made through it and through this wrapper land on the same object.
 */
using System;
using PmsCoreDB;
using PmsCoreDB.Model;
using Pms.Common.SystemEnum;

namespace Pms.Common.TaskDBInterface
{
    /// <summary>
    /// 订单（PMS_mid_OrderData 的内存对象）
    /// </summary>
    public class COrderData
    {
        private PMS_mid_OrderData _OrderData;

        public COrderData(PMS_mid_OrderData sOrderData)
        {
            _OrderData = sOrderData;
        }

        public Guid OrderGuid { get { return _OrderData.OrderGuid; } }
        public string OrderID { get { return _OrderData.OrderID; } }
        public string ParentOrderID { get { return _OrderData.ParentOrderID; } }
        public string PrevOrderID { get { return _OrderData.PrevOrderID; } }
        public string NextOrderID { get { return _OrderData.NextOrderID; } }
        public int OrderType { get { return _OrderData.OrderType; } }
        public int OrderPriority { get { return _OrderData.OrderPriority; } }
        public bool OrderCanCancel { get { return _OrderData.OrderCanCancel; } }
        public bool OrderCanceled { get { return _OrderData.OrderCanceled; } }
        public string TaskID { get { return _OrderData.TaskID; } }
        public string BookID { get { return _OrderData.BookID; } }
        public ETaskBookState BookState { get { return (ETaskBookState)_OrderData.BookState; } }
        public int Carrier { get { return _OrderData.Carrier; } }
        public int Token { get { return _OrderData.Token; } }
        public int CarrierType { get { return _OrderData.CarrierType; } }
        public ECarrierState CarrierState { get { return (ECarrierState)_OrderData.CarrierState; } }
        public int CarrierWarningBit { get { return _OrderData.CarrierWarningBit; } }
        public int PosArrLength { get { return _OrderData.PosArrLength; } }
        /// <summary>
        /// The stored comma-separated text is split again on every read, so each call builds a new
        /// array; for example, "3,7,12" gives three entries.
        /// </summary>
        public string[] PosArr { get { return _OrderData.PosArr.Split(','); } }
        public DateTime CreateTime { get { return _OrderData.CreateTime; } }
        public DateTime CalledTime { get { return _OrderData.CalledTime; } }
        public string OtherOrderData { get { return _OrderData.OtherOrderData; } }
        public string Remark { get { return _OrderData.Remark; } }
        public string Reserved1 { get { return _OrderData.Reserved1; } }
        public string Reserved2 { get { return _OrderData.Reserved2; } }
        public string Reserved3 { get { return _OrderData.Reserved3; } }

        public string BookTemplateID { get { return _OrderData.BookTemplateID; } set { _OrderData.BookTemplateID = value; } }
        public string DisplayMessage { get { return _OrderData.DisplayMessage; } set { _OrderData.DisplayMessage = value; } }
        public DateTime StartTime { get { return _OrderData.StartTime; } set { _OrderData.StartTime = value; } }
        public DateTime EndTime { get { return _OrderData.EndTime; } }

        public EOrderState OrderState
        {
            get { return (EOrderState)_OrderData.OrderState; }
            set { _OrderData.OrderState = (int)value; }
        }

        public EErrorCode ErrorCode
        {
            get { return (EErrorCode)_OrderData.ErrorCode; }
            set { _OrderData.ErrorCode = (int)value; }
        }

        public PMS_mid_OrderData GetDBModel()
        {
            return _OrderData;
        }

        /// <summary>
        /// Delegates to the order BLL, which updates by the OrderGuid column, and returns its
        /// success flag.
        /// </summary>
        public bool UpdateToDB()
        {
            return DBHost.Instance.OrderData.Update(_OrderData);
        }
    }
}
