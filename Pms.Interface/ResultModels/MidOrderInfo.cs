/*
 * Wraps one PMS_mid_MidOrderData database record so that a caller can fill in a mid order through
 * ordinary properties. Each property reads and writes straight through to that record, with no
 * validation or conversion. The record is created in the constructor and handed out unchanged by
 * GetDBModel, which MidOrderAdd calls to store it after checking PosQue, PosQueLength and OrderID.
 * No copy is made, so the properties and the model returned by GetDBModel are the same object.
 */
using PmsCoreDB;
using PmsCoreDB.Model;
using System;

namespace Pms.Interface.ResultModels
{
    public class MidOrderInfo
    {
        /// <summary>
        /// This is the only state in the class. It is assigned once in the constructor and never
        /// replaced, so every property acts on the same record for the object's whole life.
        /// </summary>
        private PMS_mid_MidOrderData BaseMidOrderData;

        #region BaseData type
        /// <summary>
        /// 订单号 
        /// </summary>            
        public string OrderID
        {
            get 
            {
                // MidOrderAdd uses this value for its duplicate lookup in MidOrderData and does
                // not check it for null or "".
                return BaseMidOrderData.OrderID ;
            }
            set
            {
                BaseMidOrderData.OrderID = value;
            }
        }

        /// <summary>
        /// 订单类型
        /// </summary>            
        public string Type
        {
            get
            {
                // Free text; nothing in this class limits which values are accepted.
                return BaseMidOrderData.Type;
            }
            set
            {
                BaseMidOrderData.Type = value;
            }
        }

        /// <summary>
        /// 订单状态
        /// </summary>            
        public string State
        {
            get
            {
                // Order state is kept as text here, unlike the enum-typed OrderState on
                // COrderInfo, and MidOrderAdd stores it exactly as the caller set it.
                return BaseMidOrderData.State;
            }
            set
            {
                BaseMidOrderData.State = value;
            }
        }

        /// <summary>
        /// 调度信息
        /// </summary>            
        public string Schedule
        {
            get
            {
                return BaseMidOrderData.Schedule;
            }
            set
            {
                BaseMidOrderData.Schedule = value;
            }
        }

        /// <summary>
        /// 点位集合
        /// </summary>            
        public string PosQue
        {
            get
            {
                // All points are held as one comma-separated string, for example "A,B,C".
                // MidOrderAdd splits it on commas and drops empty pieces, so "A,,B," counts as two
                // points.
                return BaseMidOrderData.PosQue;
            }
            set
            {
                BaseMidOrderData.PosQue = value;
            }
        }

        /// <summary>
        /// 点位个数
        /// </summary>            
        public System.Int32 PosQueLength
        {
            get
            {
                // This count is stored independently of PosQue and must equal the number of pieces
                // PosQue splits into. Otherwise MidOrderAdd rejects the order with ParameterError;
                // for example, "A,B,C" needs 3.
                return BaseMidOrderData.PosQueLength;
            }
            set
            {
                BaseMidOrderData.PosQueLength = value;
            }
        }

        /// <summary>
        /// 运载工具类型 
        /// </summary>            
        public System.Int32 CarrierType
        {
            get
            {
                // A plain int; unlike COrderInfo, the constructor sets no default carrier type, so
                // the value is whatever the new record holds until a caller sets it.
                return BaseMidOrderData.CarrierType;
            }
            set
            {
                BaseMidOrderData.CarrierType = value;
            }
        }

        /// <summary>
        /// 优先级
        /// </summary>            
        public System.Int32 Priority
        {
            get
            {
                // Stored as given, with no range check in this class.
                return BaseMidOrderData.Priority;
            }
            set
            {
                BaseMidOrderData.Priority = value;
            }
        }

        /// <summary>
        /// 呼叫时间 
        /// </summary>            
        public System.DateTime CalledTime
        {
            get
            {
                // The times are non-nullable DateTime values. The constructor sets none of them
                // and MidOrderAdd fills none of them, so a time the caller never sets keeps the
                // new record's own value.
                return BaseMidOrderData.CalledTime;
            }
            set
            {
                BaseMidOrderData.CalledTime = value;
            }
        }

        /// <summary>
        /// 创建时间
        /// </summary>            
        public System.DateTime CreateTime
        {
            get
            {
                return BaseMidOrderData.CreateTime;
            }
            set
            {
                BaseMidOrderData.CreateTime = value;
            }
        }

        /// <summary>
        /// 开始时间
        /// </summary>            
        public System.DateTime StartTime
        {
            get
            {
                return BaseMidOrderData.StartTime;
            }
            set
            {
                BaseMidOrderData.StartTime = value;
            }
        }

        /// <summary>
        /// 结束时间
        /// </summary>            
        public System.DateTime EndTime
        {
            get
            {
                return BaseMidOrderData.EndTime;
            }
            set
            {
                BaseMidOrderData.EndTime = value;
            }
        }

        /// <summary>
        /// 扩展参数1
        /// </summary>            
        public string Parameter1
        {
            get
            {
                // The fifteen extension parameters are plain strings passed straight through to
                // the record; this class gives them no meaning.
                return BaseMidOrderData.Parameter1;
            }
            set
            {
                BaseMidOrderData.Parameter1 = value;
            }
        }

        /// <summary>
        /// 扩展参数2
        /// </summary>            
        public string Parameter2
        {
            get
            {
                return BaseMidOrderData.Parameter2;
            }
            set
            {
                BaseMidOrderData.Parameter2 = value;
            }
        }

        /// <summary>
        /// 扩展参数3
        /// </summary>            
        public string Parameter3
        {
            get
            {
                return BaseMidOrderData.Parameter3;
            }
            set
            {
                BaseMidOrderData.Parameter3 = value;
            }
        }

        /// <summary>
        /// 扩展参数4
        /// </summary>            
        public string Parameter4
        {
            get
            {
                return BaseMidOrderData.Parameter4;
            }
            set
            {
                BaseMidOrderData.Parameter4 = value;
            }
        }

        /// <summary>
        /// 扩展参数5
        /// </summary>            
        public string Parameter5
        {
            get
            {
                return BaseMidOrderData.Parameter5;
            }
            set
            {
                BaseMidOrderData.Parameter5 = value;
            }
        }

        /// <summary>
        /// 扩展参数6
        /// </summary>            
        public string Parameter6
        {
            get
            {
                return BaseMidOrderData.Parameter6;
            }
            set
            {
                BaseMidOrderData.Parameter6 = value;
            }
        }

        /// <summary>
        /// 扩展参数7
        /// </summary>            
        public string Parameter7
        {
            get
            {
                return BaseMidOrderData.Parameter7;
            }
            set
            {
                BaseMidOrderData.Parameter7 = value;
            }
        }

        /// <summary>
        /// 扩展参数8
        /// </summary>            
        public string Parameter8
        {
            get
            {
                return BaseMidOrderData.Parameter8;
            }
            set
            {
                BaseMidOrderData.Parameter8 = value;
            }
        }

        /// <summary>
        /// 扩展参数9
        /// </summary>            
        public string Parameter9
        {
            get
            {
                return BaseMidOrderData.Parameter9;
            }
            set
            {
                BaseMidOrderData.Parameter9 = value;
            }
        }

        /// <summary>
        /// 扩展参数10
        /// </summary>            
        public string Parameter10
        {
            get
            {
                return BaseMidOrderData.Parameter10;
            }
            set
            {
                BaseMidOrderData.Parameter10 = value;
            }
        }

        /// <summary>
        /// 扩展参数11
        /// </summary>            
        public string Parameter11
        {
            get
            {
                return BaseMidOrderData.Parameter11;
            }
            set
            {
                BaseMidOrderData.Parameter11 = value;
            }
        }

        /// <summary>
        /// 扩展参数12
        /// </summary>            
        public string Parameter12
        {
            get
            {
                return BaseMidOrderData.Parameter12;
            }
            set
            {
                BaseMidOrderData.Parameter12 = value;
            }
        }

        /// <summary>
        /// 扩展参数13
        /// </summary>            
        public string Parameter13
        {
            get
            {
                return BaseMidOrderData.Parameter13;
            }
            set
            {
                BaseMidOrderData.Parameter13 = value;
            }
        }

        /// <summary>
        /// 扩展参数14
        /// </summary>            
        public string Parameter14
        {
            get
            {
                return BaseMidOrderData.Parameter14;
            }
            set
            {
                BaseMidOrderData.Parameter14 = value;
            }
        }

        /// <summary>
        /// 扩展参数15
        /// </summary>            
        public string Parameter15
        {
            get
            {
                return BaseMidOrderData.Parameter15;
            }
            set
            {
                BaseMidOrderData.Parameter15 = value;
            }
        }

        #endregion
        #region costruction
        public MidOrderInfo()
        {
            // The backing record must exist before any property is used, since every accessor
            // dereferences it. Unlike COrderInfo, no defaults are applied afterwards.
            BaseMidOrderData = new PMS_mid_MidOrderData();
        }
        #endregion
        internal PMS_mid_MidOrderData GetDBModel()
        {
            // Internal, and returns the wrapped instance itself, so a property set after this call
            // also changes the object already returned.
            return BaseMidOrderData;
        }

    }
}
