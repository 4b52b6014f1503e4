/*
 * Exposes an order record held in a COrderData through properties that read the wrapped object's
 * members each time they are called. Only two members can change the wrapped record:
 * BookTemplateID_RW has a public setter, and ErrorCode has a setter limited to this assembly.
 * Every other property is read-only. The links between orders are carried by ParentOrderID,
 * PrevOrderID and NextOrderID, which are passed through without any check here. P_OrderEventArgs
 * and P_TaskBookCreateEventArgs build one of these around the COrderData they receive.
 */
using System;
using Pms.Common.SystemEnum;
using Pms.Common.TaskDBInterface;

namespace Pms.EventLibrary.Models
{
    public class P_OrderData
    {
        /// <summary>
        /// The only state: set in the constructor and used by every property, so the wrapper itself
        /// holds no order values.
        /// </summary>
        COrderData BaseOrderData;
        /// <summary>
        /// 订单Guid
        /// </summary>
        public Guid OrderGuid
        {
            get { return BaseOrderData.OrderGuid; }
        }
        /// <summary>
        /// 订单号
        /// </summary>
        public string OrderID
        {
            get { return BaseOrderData.OrderID; }
        }
        /// <summary>
        /// 父订单号-订单的RootOrder
        /// </summary>
        public string ParentOrderID
        {
            get { return BaseOrderData.ParentOrderID; }
        }
        /// <summary>
        /// 上一订单号-订单是前一订单的延续任务
        /// 订单ParentOrderID相同情况下各订单的顺序由PrevOrderID确定
        /// </summary>
        public string PrevOrderID
        {
            get { return BaseOrderData.PrevOrderID; }
        }
        /// <summary>
        /// 下一订单号-订单是下一订单的延续任务
        /// </summary>
        public string NextOrderID
        {
            get { return BaseOrderData.NextOrderID; }
        }
        /// <summary>
        /// 订单状态
        /// </summary>
        public EOrderState OrderState
        {
            get { return BaseOrderData.OrderState; }
        }
        /// <summary>
        /// 订单类型；1：入库 2：出库 3：入出库 4：搬运 5：出入库
        /// </summary>
        public int OrderType
        {
            get { return BaseOrderData.OrderType; }
        }


        /// <summary>
        /// 订单优先级
        /// </summary>
        public int OrderPriority
        {
            get { return BaseOrderData.OrderPriority; }
        }
        /// <summary>
        /// 订单允许取消标志
        /// </summary>
        public bool OrderCanCancel
        {
            get { return BaseOrderData.OrderCanCancel; }
        }
        /// <summary>
        /// 订单已取消标志
        /// </summary>
        public bool OrderCanceled
        {
            get { return BaseOrderData.OrderCanceled; }
        }
        /// <summary>
        /// 任务号
        /// </summary>
        public string TaskID
        {
            get { return BaseOrderData.TaskID; }
        }
        /// <summary>
        /// 预约任务号
        /// </summary>
        public string BookID
        {
            get { return BaseOrderData.BookID; }
        }
        /// <summary>
        /// 预约任务状态
        /// </summary>
        public ETaskBookState BookState
        {
            get { return BaseOrderData.BookState; }
        }
        /// <summary>
        /// 预约模板ID
        /// </summary>
        public string BookTemplateID_RW
        {
            get { return BaseOrderData.BookTemplateID; }
            // Writes BookTemplateID on the wrapped record; the property name differs from the
            // underlying member, so a search for BookTemplateID alone misses this writer.
            set { BaseOrderData.BookTemplateID = value; }
        }
        /// <summary>
        /// 小车号
        /// </summary>
        public int Carrier
        {
            get { return BaseOrderData.Carrier; }
        }
        /// <summary>
        /// 小车执行状态
        /// </summary>
        public ECarrierState CarrierState
        {
            get { return BaseOrderData.CarrierState; }
        }
        /// <summary>
        /// 小车类型
        /// </summary>
        public int CarrierType
        {
            get { return BaseOrderData.CarrierType; }
        }
        /// <summary>
        /// 小车报警信号
        /// </summary>
        public int CarrierWarningBit
        {
            get { return BaseOrderData.CarrierWarningBit; }
        }
        /// <summary>
        /// 订单创建时间
        /// </summary>
        public DateTime CreateTime
        {
            get { return BaseOrderData.CreateTime; }
        }
        /// <summary>
        /// 订单呼叫时间
        /// </summary>
        public DateTime CalledTime
        {
            get { return BaseOrderData.CalledTime; }
        }
        /// <summary>
        /// 订单开始时间（预约任务开始时间）
        /// </summary>
        public DateTime StartTime
        {
            get { return BaseOrderData.StartTime; }
        }
        /// <summary>
        /// 订单结束时间（预约任务结束时间）
        /// </summary>
        public DateTime EndTime
        {
            get { return BaseOrderData.EndTime; }
        }
        /// <summary>
        /// 异常时的错误码
        /// </summary>
        public EErrorCode ErrorCode
        {
            get { return BaseOrderData.ErrorCode; }
            // Only code in this assembly can assign it, while outside callers see a read-only
            // property; the value goes straight to the wrapped record.
            internal set { BaseOrderData.ErrorCode = value; }
        }

        /// <summary>
        /// 额外备注信息
        /// </summary>
        public string OtherOrderData
        {
            get { return BaseOrderData.OtherOrderData; }
        }

        /// <summary>
        /// Returns the wrapped record's PosArr as it is; PosArrLength is a separate member of the
        /// record, read on its own and not computed from this array here.
        /// </summary>
        public string[] PosArr
        {
            get { return BaseOrderData.PosArr; }
        }
        public int PosArrLength
        {
            get { return BaseOrderData.PosArrLength; }
        }
        public int Token
        {
            get { return BaseOrderData.Token; }
        }

        public string DisplayMessage
        {
            get { return BaseOrderData.DisplayMessage; }
        }

        public string Remark
        {
            get { return BaseOrderData.Remark; }
        }

        /// <summary>
        /// Three reserved string slots passed through unchanged from the wrapped record.
        /// </summary>
        public string Reserved1
        {
            get { return BaseOrderData.Reserved1; }
        }
        public string Reserved2
        {
            get { return BaseOrderData.Reserved2; }
        }
        public string Reserved3
        {
            get { return BaseOrderData.Reserved3; }
        }

        /// <summary>
        /// Stores the given record without validation; all later reads and both setters go through
        /// this field.
        /// </summary>
        public P_OrderData(COrderData OrderData)
        {
            BaseOrderData = OrderData;
        }
    }
}
