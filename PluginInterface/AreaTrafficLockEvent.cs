/*
 * Holds the data for area traffic locks: an area id string, a carrier id and a direction code.
 * AreaTrafficLockEvent is what the ICarrierGroup AgvAreaTrafficLocked and DisposeAreaTrafficLock
 * events carry.
 */
using System;

namespace PluginInterface
{
    public class AreaTrafficLockEvent : EventArgs
    {
        public string AreaId 
        { 
            get; 
            set; 
        }

        public int AgvId 
        { 
            get; 
            set; 
        }

        /// <summary>
        /// 设备移动方向
        /// 小车反馈的当前运行方向 ；NONE = 0； FORWARD = 1； BACK = 2；
        /// </summary>
        public int Direction
        {
            get;
            set;
        }

    }

    /// <summary>
    /// Same three fields as the event class, but not derived from EventArgs.
    /// </summary>
    public class AreaTrafficLockEntity
    {
        public int AgvId 
        { 
            get; 
            set; 
        }

        public string AreaId 
        { 
            get; 
            set; 
        }

        /// <summary>
        /// 设备移动方向
        /// 小车反馈的当前运行方向 ；NONE = 0； FORWARD = 1； BACK = 2；
        /// </summary>
        public int Direction
        {
            get;
            set;
        }
    }
}
