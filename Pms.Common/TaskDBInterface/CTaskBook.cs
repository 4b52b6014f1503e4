/*
 * Wraps one PMS_mid_TaskBook row together with all of its step books keyed by StepID, plus three
 * runtime fields: Token, CarrierConnectionType and RestartWaitCarrierRecovery. Token is copied
 * from the row at construction and kept as a separate field, so changes to it reach the row only
 * when GetDBModel or UpdateToDB runs. BookStart and BookFinished set the state and its timestamp
 * together but do not save. UpdateToDB saves the task-book row only; each step book has its own
 * UpdateToDB.
 */
using System;
using System.Collections.Generic;
using PmsCoreDB;
using PmsCoreDB.Model;
using Pms.Common.SystemEnum;

namespace Pms.Common.TaskDBInterface
{
    /// <summary>
    /// 任务书（PMS_mid_TaskBook 的内存对象，带全部步骤书）
    /// </summary>
    public class CTaskBook
    {
        private PMS_mid_TaskBook _TaskBook;

        /// <summary>
        /// 全部步骤书，StepID 为 Key
        /// </summary>
        public Dictionary<int, CStepBook> StepBookDic;

        /// <summary>
        /// 令牌（AGVS 移动指令的标识）
        /// </summary>
        public int Token;

        /// <summary>
        /// 小车连接类型，-1 未知
        /// </summary>
        public int CarrierConnectionType = -1;

        /// <summary>
        /// 重启后等待小车恢复
        /// </summary>
        public bool RestartWaitCarrierRecovery = false;

        public CTaskBook(PMS_mid_TaskBook sTaskBook, Dictionary<int, CStepBook> sStepBookDic)
        {
            _TaskBook = sTaskBook;
            // The dictionary is stored by reference, so the caller and this book share the same
            // instance and see each other's additions or removals.
            StepBookDic = sStepBookDic;
            // Token is taken from the row once, here. From then on this field wins: GetDBModel
            // overwrites the row's Token with it.
            Token = sTaskBook.Token;
        }

        public Guid BookGuid { get { return _TaskBook.BookGuid; } }
        public string TaskID { get { return _TaskBook.TaskID; } }
        public string OrderID { get { return _TaskBook.OrderID; } }
        public string ParentOrderID { get { return _TaskBook.ParentOrderID; } }
        public string PrevOrderID { get { return _TaskBook.PrevOrderID; } }
        public string BookID { get { return _TaskBook.BookID; } }
        public bool BookCanRun { get { return _TaskBook.BookCanRun; } }
        public string NextSpecialBookID { get { return _TaskBook.NextSpecialBookID; } }
        public string NextDefaultBookID { get { return _TaskBook.NextDefaultBookID; } }
        public int BookTemplateBehavior { get { return _TaskBook.BookTemplateBehavior; } }
        public int BookType { get { return _TaskBook.BookType; } }
        public bool HasNextBook { get { return _TaskBook.HasNextBook; } }
        public int CarrierType { get { return _TaskBook.CarrierType; } }
        public int Priority { get { return _TaskBook.Priority; } }
        public string WareHouse { get { return _TaskBook.WareHouse; } }
        public int StationID { get { return _TaskBook.StationID; } }
        public DateTime CreateTime { get { return _TaskBook.CreateTime; } }
        public DateTime CalledTime { get { return _TaskBook.CalledTime; } }
        public int SettingTime { get { return _TaskBook.SettingTime; } }
        public string Remark { get { return _TaskBook.Remark; } }
        public string Reserved1 { get { return _TaskBook.Reserved1; } }
        public string Reserved2 { get { return _TaskBook.Reserved2; } }
        public string Reserved3 { get { return _TaskBook.Reserved3; } }

        public string NextOrderID { get { return _TaskBook.NextOrderID; } set { _TaskBook.NextOrderID = value; } }
        public string NextBookID { get { return _TaskBook.NextBookID; } set { _TaskBook.NextBookID = value; } }
        public int Carrier { get { return _TaskBook.Carrier; } set { _TaskBook.Carrier = value; } }
        public int StepID { get { return _TaskBook.StepID; } set { _TaskBook.StepID = value; } }
        /// <summary>
        /// StartTime has no setter; BookStart writes it directly to the row.
        /// </summary>
        public DateTime StartTime { get { return _TaskBook.StartTime; } }
        public DateTime EndTime { get { return _TaskBook.EndTime; } set { _TaskBook.EndTime = value; } }

        public ETaskBookState BookState
        {
            get { return (ETaskBookState)_TaskBook.BookState; }
            set { _TaskBook.BookState = (int)value; }
        }

        public EErrorCode ErrorCode
        {
            get { return (EErrorCode)_TaskBook.ErrorCode; }
            set { _TaskBook.ErrorCode = (int)value; }
        }

        /// <summary>
        /// 任务书开始执行（已载入内存）
        /// </summary>
        public void BookStart()
        {
            BookState = ETaskBookState.Start;
            _TaskBook.StartTime = DateTime.Now;
        }

        /// <summary>
        /// 任务书完成
        /// </summary>
        public void BookFinished()
        {
            BookState = ETaskBookState.Finished;
            EndTime = DateTime.Now;
        }

        public PMS_mid_TaskBook GetDBModel()
        {
            // Copies the in-memory Token into the row before handing the row out, so anyone
            // holding the model, and every save, sees the current token.
            _TaskBook.Token = Token;
            return _TaskBook;
        }

        public bool UpdateToDB()
        {
            // Goes through GetDBModel so the token is synced before the update, which the BLL
            // performs by the BookGuid column.
            return DBHost.Instance.TaskBook.Update(GetDBModel());
        }
    }
}
