/*
 * Wraps one PMS_mid_OrderData record behind typed properties that read and write straight through
 * to it. OrderState is converted between the enum and the stored int, and PosArr between a string
 * array and a single comma-joined string. The constructor creates the record and sets defaults:
 * cancellable, Waitting, and the NORMAL carrier type. OrderAdd checks an instance through these
 * properties, sets CreateTime and OrderState, then stores the same record that GetDBModel returns.
 */
using Pms.Common.SystemEnum;
using PmsCoreDB;
using PmsCoreDB.Model;
using System;

namespace Pms.InternalInterface.Models
{
    public class COrderInfo
    {
        /// <summary>
        /// Created once in the constructor and never replaced, so all properties share this single
        /// record.
        /// </summary>
        private PMS_mid_OrderData BaseOrderData;

        #region BaseData type
        /// <summary>
        /// OrderCanCancel EOrderCanCancel
        /// </summary>            
        private bool OrderCanCancel
        {
            get
            {
                // Private, so outside code cannot change through this class the true value the
                // constructor sets.
                return BaseOrderData.OrderCanCancel;
            }
            set
            {
                BaseOrderData.OrderCanCancel = value;
            }
        }

        /// <summary>
        /// OrderState EOrderState
        /// </summary>            
        public EOrderState OrderState
        {
            get
            {
                // The stored int is cast back without a check, so a number with no named member
                // still comes back as that EOrderState value.
                return (EOrderState)BaseOrderData.OrderState;
            }
            set
            {
                BaseOrderData.OrderState = (int)value;
            }
        }

        /// <summary>
        /// 订单号
        /// </summary>            
        public string OrderID
        {
            get
            {
                return BaseOrderData.OrderID;
            }
            set
            {
                BaseOrderData.OrderID = value;
            }
        }

        /// <summary>
        /// 父订单号
        /// </summary>            
        public string ParentOrderID
        {
            get
            {
                return BaseOrderData.ParentOrderID;
            }
            set
            {
                BaseOrderData.ParentOrderID = value;
            }
        }

        /// <summary>
        /// 上一订单号
        /// </summary>            
        public string PrevOrderID
        {
            get
            {
                return BaseOrderData.PrevOrderID;
            }
            set
            {
                BaseOrderData.PrevOrderID = value;
            }
        }

        /// <summary>
        /// 下一订单号
        /// </summary>            
        public string NextOrderID
        {
            get
            {
                return BaseOrderData.NextOrderID;
            }
            set
            {
                BaseOrderData.NextOrderID = value;
            }
        }

        /// <summary>
        /// OrderType OrderType
        /// </summary>            
        public int OrderType
        {
            get
            {
                return BaseOrderData.OrderType;
            }
            set
            {
                BaseOrderData.OrderType = value;
            }
        }

        /// <summary>
        /// OrderPriority Priority
        /// </summary>            
        public int OrderPriority
        {
            get
            {
                return BaseOrderData.OrderPriority;
            }
            set
            {
                BaseOrderData.OrderPriority = value;
            }
        }

        /// <summary>
        /// CalledTime 呼叫时间
        /// </summary>            
        public DateTime CalledTime
        {
            get
            {
                return BaseOrderData.CalledTime;
            }
            set
            {
                BaseOrderData.CalledTime = value;
            }
        }
        /// <summary>
        /// 模板编号
        /// </summary>            
        public string BookTemplateID
        {
            get
            {
                return BaseOrderData.BookTemplateID;
            }
            set
            {
                BaseOrderData.BookTemplateID = value;
            }
        }

        /// <summary>
        /// 运载工具编号
        /// </summary>            
        public int Carrier
        {
            get
            {
                return BaseOrderData.Carrier;
            }
            set
            {
                BaseOrderData.Carrier = value;
            }
        }
        /// <summary>
        /// 小车型号
        /// </summary>            
        public int CarrierType
        {
            get
            {
                return BaseOrderData.CarrierType;
            }
            set
            {
                BaseOrderData.CarrierType = value;
            }
        }
        /// <summary>
        /// 消息内容 当OrderType为SysImport时，参数值为{"MsgType":"SimpleTask","FirstSourceID":XX，“FirstDirID":X “SecondSourceID":2,“SecondDirID":8}
        /// </summary>            
        public string OtherOrderData
        {
            get
            {
                return BaseOrderData.OtherOrderData;
            }
            set
            {
                BaseOrderData.OtherOrderData = value;
            }
        }

        public string[] PosArr
        {
            get
            {
                // Each read splits the stored text again into a new array and drops empty pieces.
                // For example, "A,B," and "A,,B" both give ["A","B"], and editing the returned
                // array does not change the stored text.
                return BaseOrderData.PosArr.Split(new char[]{','}, StringSplitOptions.RemoveEmptyEntries);
            }
            set
            {
                // The setter clears the text, then appends each point followed by a comma, so
                // ["A","B"] is stored as "A,B,". A point containing a comma, such as "A,B", reads
                // back as two points, and an empty element such as ["A",""] disappears on read,
                // leaving a length of 1.
                BaseOrderData.PosArr = "";
                foreach(var Pos in value)
                {
                    BaseOrderData.PosArr += Pos + ",";
                }
            }
        }

        /// <summary>
        /// PosArrLength 点位个数
        /// </summary>            
        public int PosArrLength
        {
            get
            {
                // Stored separately and never computed from PosArr; OrderAdd rejects the order
                // when the two disagree.
                return BaseOrderData.PosArrLength;
            }
            set
            {
                BaseOrderData.PosArrLength = value;
            }
        }

        /// <summary>
        /// CreateTime 创建时间
        /// </summary>            
        public DateTime CreateTime
        {
            get
            {
                return BaseOrderData.CreateTime;
            }
            set
            {
                BaseOrderData.CreateTime = value;
            }
        }

        /// <summary>
        /// Remark 备注
        /// </summary>            
        public string Remark
        {
            get
            {
                return BaseOrderData.Remark;
            }
            set
            {
                BaseOrderData.Remark = value;
            }
        }

        /// <summary>
        /// Reserved1 保留参数1
        /// </summary>            
        public string Reserved1
        {
            get
            {
                return BaseOrderData.Reserved1;
            }
            set
            {
                BaseOrderData.Reserved1 = value;
            }
        }

        /// <summary>
        /// Reserved2 保留参数2 
        /// </summary>            
        public string Reserved2
        {
            get
            {
                return BaseOrderData.Reserved2;
            }
            set
            {
                BaseOrderData.Reserved2 = value;
            }
        }

        /// <summary>
        /// Reserved3 保留参数3
        /// </summary>            
        public string Reserved3
        {
            get
            {
                return BaseOrderData.Reserved3;
            }
            set
            {
                BaseOrderData.Reserved3 = value;
            }
        }

        #endregion
        #region costruction
        public COrderInfo()
        {
            BaseOrderData = new PMS_mid_OrderData();
            // Goes through the private property, so new orders start out cancellable.
            OrderCanCancel = true;
            // OrderAdd later overwrites this with default(EOrderState), and OrderAdd2 overwrites
            // it with its argument.
            OrderState = EOrderState.Waitting;
            CarrierType = (int)EMachineType.NORMAL;
        }
        #endregion
        public PMS_mid_OrderData GetDBModel()
        {
            // Returns the same record rather than a copy, so changes made through the properties
            // before or after this call show up in it.
            return BaseOrderData;
        }
        
    }
}
