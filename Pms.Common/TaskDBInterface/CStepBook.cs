/*
 * Wraps one PMS_mid_StepBook row so that step state can be changed in memory and then saved with
 * UpdateToDB. The scheduling fields are read-only here, while the runtime fields can be set: next
 * step, station, vertex, signal-send bookkeeping and both state enums. StepStart, StepFinish and
 * CarrierStepStateRestart each change a group of fields together. None of them saves, so the
 * caller must call UpdateToDB afterwards for the change to reach the database.
 */
using System;
using PmsCoreDB;
using PmsCoreDB.Model;
using Pms.Common.SystemEnum;

namespace Pms.Common.TaskDBInterface
{
    /// <summary>
    /// 步骤书（PMS_mid_StepBook 的内存对象，读写同一个实体）
    /// </summary>
    public class CStepBook
    {
        private PMS_mid_StepBook _StepBook;

        public CStepBook(PMS_mid_StepBook sStepBook)
        {
            _StepBook = sStepBook;
        }

        public Guid StepGuid { get { return _StepBook.StepGuid; } }
        public Guid BookGuid { get { return _StepBook.BookGuid; } }
        public string BookID { get { return _StepBook.BookID; } }
        public string OrderID { get { return _StepBook.OrderID; } }
        public int StepID { get { return _StepBook.StepID; } }
        public bool StepCanRun { get { return _StepBook.StepCanRun; } }
        public bool HasNextStep { get { return _StepBook.HasNextStep; } }
        public int NextDefaultStepID { get { return _StepBook.NextDefaultStepID; } }
        public int NextSpcialStepID { get { return _StepBook.NextSpcialStepID; } }
        public string WareHouseID { get { return _StepBook.WareHouseID; } }
        public int AgvBehavior { get { return _StepBook.AgvBehavior; } }
        public int Behavior { get { return _StepBook.Behavior; } }
        public DateTime CreateTime { get { return _StepBook.CreateTime; } }
        public DateTime FinishTime { get { return _StepBook.FinishTime; } }

        public int NextStepID { get { return _StepBook.NextStepID; } set { _StepBook.NextStepID = value; } }
        public int UserStepState { get { return _StepBook.UserStepState; } set { _StepBook.UserStepState = value; } }
        public int StationID { get { return _StepBook.StationID; } set { _StepBook.StationID = value; } }
        public int Vertex { get { return _StepBook.Vertex; } set { _StepBook.Vertex = value; } }
        public DateTime StartTime { get { return _StepBook.StartTime; } set { _StepBook.StartTime = value; } }
        public bool SendSignalSuccess { get { return _StepBook.SendSignalSuccess; } set { _StepBook.SendSignalSuccess = value; } }
        public int SendSignalFailTimes { get { return _StepBook.SendSignalFailTimes; } set { _StepBook.SendSignalFailTimes = value; } }
        public DateTime LastSendSignalTime { get { return _StepBook.LastSendSignalTime; } set { _StepBook.LastSendSignalTime = value; } }

        public ECarrierStepBookState CarrierStepState
        {
            get { return (ECarrierStepBookState)_StepBook.CarrierStepState; }
            set { _StepBook.CarrierStepState = (int)value; }
        }

        public ESystemStepBookState SystemStepState
        {
            get { return (ESystemStepBookState)_StepBook.SystemStepState; }
            set { _StepBook.SystemStepState = (int)value; }
        }

        /// <summary>
        /// 步骤开始：系统步骤进入 Started
        /// </summary>
        public void StepStart()
        {
            SystemStepState = ESystemStepBookState.Started;
            StartTime = DateTime.Now;
        }

        /// <summary>
        /// 步骤完成：系统步骤成功，选择下一步骤（默认或特殊）
        /// </summary>
        public void StepFinish(bool IsDefaultNext)
        {
            SystemStepState = ESystemStepBookState.SystemStepStateExecuteSuccess;
            // FinishTime has no public setter, so within this class it is stamped only here,
            // directly on the row.
            _StepBook.FinishTime = DateTime.Now;
            // Chooses the successor step. For example, with NextDefaultStepID 3 and
            // NextSpcialStepID 7, StepFinish(true) sets NextStepID to 3 and StepFinish(false) sets
            // it to 7.
            NextStepID = IsDefaultNext ? NextDefaultStepID : NextSpcialStepID;
        }

        /// <summary>
        /// 重启恢复：小车步骤需重发
        /// </summary>
        public void CarrierStepStateRestart()
        {
            CarrierStepState = ECarrierStepBookState.CarrierStepStateReSend;
            // Resets the failure counter so the resend starts with a fresh retry count.
            SendSignalFailTimes = 0;
        }

        public bool UpdateToDB()
        {
            // Writes the whole row back through the step-book BLL, which updates by the StepGuid
            // column.
            return DBHost.Instance.StepBook.Update(_StepBook);
        }

        public override string ToString()
        {
            // Produces a compact label: the StepID, then the system and carrier state names. For
            // example, step 4 after StepStart shows as "4:Started/" followed by the carrier state.
            return string.Format("{0}:{1}/{2}", StepID, SystemStepState, CarrierStepState);
        }
    }
}
