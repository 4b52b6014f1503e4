/*
 * Exposes one step of a task book, held in a CStepBook, through properties that read the wrapped
 * step when called. Five members can be written back: LastSendSignalTime, SendSignalFailTimes,
 * StationID, Vertex and UserStepState; the rest are read-only. P_TaskBook builds one per step of
 * its CTaskBook and keys them by StepID, and P_StepBookCreateEventArgs builds one from a
 * PMS_mid_StepBook.
 */
using System;
using Pms.Common.TaskDBInterface;
using Pms.Common.SystemEnum;

namespace Pms.EventLibrary.Models
{
    public class P_StepBook
    {
        /// <summary>
        /// Set once by the constructor; every getter and the five setters act on it.
        /// </summary>
        CStepBook BaseStepBook;

        /// <summary>
        /// Step预约信息唯一标识
        /// </summary>
        public Guid StepGuid
        {
            get { return BaseStepBook.StepGuid; }
        }
        public Guid BookGuid
        {
            get { return BaseStepBook.BookGuid; }
        }
        public string OrderID
        {
            get { return BaseStepBook.OrderID; }
        }

        public int AgvBehavior
        {
            get { return BaseStepBook.AgvBehavior; }
        }

        /// <summary>
        /// 步骤操作类型
        /// </summary>
        public int Behavior
        {
            get { return BaseStepBook.Behavior; }
        }
        public string BookID
        {
            get { return BaseStepBook.BookID; }
        }
        public bool HasNextStep
        {
            get { return BaseStepBook.HasNextStep; }
        }
        /// <summary>
        /// Used by P_TaskBook as the dictionary key, so two steps with the same StepID cannot sit
        /// in one task book wrapper.
        /// </summary>
        public int StepID
        {
            get { return BaseStepBook.StepID; }
        }
        /// <summary>
        /// NextStepID, NextDefaultStepID and NextSpcialStepID each read their own member of the
        /// wrapped step; nothing here chooses between them.
        /// </summary>
        public int NextStepID
        {
            get { return BaseStepBook.NextStepID; }
        }
        public int NextDefaultStepID
        {
            get { return BaseStepBook.NextDefaultStepID; }
        }
        public int NextSpcialStepID
        {
            get { return BaseStepBook.NextSpcialStepID; }
        }
        /// <summary>
        /// 发送信号成功标志
        /// </summary>
        public bool SendSignalSuccess
        {
            get { return BaseStepBook.SendSignalSuccess; }
        }
        public DateTime CreateTime
        {
            get { return BaseStepBook.CreateTime; }
        }
        public DateTime StartTime
        {
            get { return BaseStepBook.StartTime; }
        }
        public DateTime FinishTime
        {
            get { return BaseStepBook.FinishTime; }
        }

        /// <summary>
        /// Writable together with SendSignalFailTimes; setting either writes straight to the
        /// wrapped step with no range check here.
        /// </summary>
        public DateTime LastSendSignalTime
        {
            get { return BaseStepBook.LastSendSignalTime; }
            set { BaseStepBook.LastSendSignalTime = value; }
        }
        public int SendSignalFailTimes
        {
            get { return BaseStepBook.SendSignalFailTimes; }
            set { BaseStepBook.SendSignalFailTimes = value; }
        }
        /// <summary>
        /// StationID and Vertex are writable, unlike WareHouseID and the state properties, and
        /// assign directly to the wrapped step.
        /// </summary>
        public int StationID
        {
            get { return BaseStepBook.StationID; }
            set { BaseStepBook.StationID = value; }
        }
        public int Vertex
        {
            get { return BaseStepBook.Vertex; }
            set { BaseStepBook.Vertex = value; }
        }
        public bool StepCanRun
        {
            get { return BaseStepBook.StepCanRun; }
        }
        public string WareHouseID
        {
            get { return BaseStepBook.WareHouseID; }
        }
        /// <summary>
        /// 动作状态
        /// </summary>
        public int UserStepState
        {
            get { return BaseStepBook.UserStepState; }
            set { BaseStepBook.UserStepState = value; }
        }
        //小车状态
        public ECarrierStepBookState CarrierStepState
        {
            get { return BaseStepBook.CarrierStepState; }
        }
        //系统状态
        public ESystemStepBookState SystemStepState
        {
            get { return BaseStepBook.SystemStepState; }
        }

        public P_StepBook(CStepBook stepBook) 
        {
            BaseStepBook = stepBook;
        }
    }
}
