/*
 * Wraps a task book held in a CTaskBook: the scalar properties are all read-only and read the
 * wrapped object on each call. The constructor also walks the task book's step collection once,
 * wraps each step in a P_StepBook and stores them in a read-only dictionary keyed by each step's
 * own StepID. P_StepBookExecuteEventArgs later uses the task book's StepID as a key into that
 * dictionary to find the current step. Because the dictionary is filled only at construction,
 * steps added to or removed from the wrapped task book afterwards do not appear in it.
 */
using System;
using System.Collections.Generic;
using Pms.Common.SystemEnum;
using Pms.Common.TaskDBInterface;
using System.Collections.ObjectModel;
namespace Pms.EventLibrary.Models
{
    public class P_TaskBook
    {
        /// <summary>
        /// Read by the scalar getters; the step dictionary is separate and filled once from it.
        /// </summary>
        CTaskBook BaseTaskBook;
        /// <summary>
        /// Built in the constructor and never replaced; the Dictionary it wraps is a local that no
        /// other code holds, so its set of entries stays fixed.
        /// </summary>
        private ReadOnlyDictionary<int , P_StepBook> _StepBookDic;

        /// <summary>
        /// 任务Guid
        /// </summary>
        public Guid BookGuid
        {
            get { return BaseTaskBook.BookGuid; }
        }
        /// <summary>
        /// 父订单Guid
        /// </summary>
        public string ParentOrderID
        {
            get { return BaseTaskBook.ParentOrderID; }
        }
        /// <summary>
        /// 前订单Guid
        /// </summary>
        public string PrevOrderID
        {
            get { return BaseTaskBook.PrevOrderID; }
        }
        /// <summary>
        /// 后订单Guid
        /// </summary>
        public string NextOrderID
        {
            get { return BaseTaskBook.NextOrderID; }
        }
        /// <summary>
        /// 小车分配标志
        /// </summary>
        public int Carrier
        {
            get { return BaseTaskBook.Carrier; }
        }
        /// <summary>
        /// 小车类型
        /// </summary>
        public int CarrierType
        {
            get { return BaseTaskBook.CarrierType; }
        }
        /// <summary>
        /// 任务能否开始执行标志
        /// </summary>
        public bool BookCanRun
        {
            get { return BaseTaskBook.BookCanRun; }
        }
        /// <summary>
        /// TaskID
        /// </summary>
        public string TaskID
        {
            get { return BaseTaskBook.TaskID; }
        }
        /// <summary>
        /// TaskBookID
        /// </summary>
        public string BookID
        {
            get { return BaseTaskBook.BookID; }
        }
        /// <summary>
        /// 任务状态
        /// </summary>
        public ETaskBookState BookState
        {
            get { return BaseTaskBook.BookState; }
        }
        /// <summary>
        /// 任务类型
        /// </summary>
        public int BookType
        {
            get { return BaseTaskBook.BookType; }
        }
        /// <summary>
        /// 任务呼叫时间
        /// </summary>
        public DateTime CalledTime
        {
            get { return BaseTaskBook.CalledTime; }
        }
        /// <summary>
        /// 任务创建时间
        /// </summary>
        public DateTime CreateTime
        {
            get { return BaseTaskBook.CreateTime; }
        }
        /// <summary>
        /// 任务结束时间
        /// </summary>
        public DateTime EndTime
        {
            get { return BaseTaskBook.EndTime; }
        }
        /// <summary>
        /// 出错内容
        /// </summary>
        public EErrorCode ErrorCode
        {
            get { return BaseTaskBook.ErrorCode; }
        }
        /// <summary>
        /// 后续任务标志
        /// </summary>
        public bool HasNextBook
        {
            get { return BaseTaskBook.HasNextBook; }
        }
        /// <summary>
        /// 后续任务ID
        /// </summary>
        public string NextBookID
        {
            get { return BaseTaskBook.NextBookID; }
        }
        /// <summary>
        /// 后续任务默认BookID
        /// </summary>
        public string NextDefaultBookID
        {
            get { return BaseTaskBook.NextDefaultBookID; }
        }
        /// <summary>
        /// 后续任务特殊BookID
        /// </summary>
        public string NextSpecialBookID
        {
            get { return BaseTaskBook.NextSpecialBookID; }
        }
        /// <summary>
        /// 优先级
        /// </summary>
        public int Priority
        {
            get { return BaseTaskBook.Priority; }
        }
        /// <summary>
        /// 结束步骤设置时间
        /// </summary>
        public int SettingTime
        {
            get { return BaseTaskBook.SettingTime; }
        }
        /// <summary>
        /// 任务开始时间
        /// </summary>
        public DateTime StartTime
        {
            get { return BaseTaskBook.StartTime; }
        }
        /// <summary>
        /// 终止站
        /// </summary>
        public int StationID
        {
            get { return BaseTaskBook.StationID; }
        }
        /// <summary>
        /// 当前执行的步骤
        /// </summary>
        public int StepID
        {
            // Must match a key in StepBookDic when a P_StepBookExecuteEventArgs is built, because
            // that constructor indexes the dictionary with it.
            get { return BaseTaskBook.StepID; }
        }
        /// <summary>
        /// 订单ID
        /// </summary>
        public string OrderID
        {
            get { return BaseTaskBook.OrderID; }
        }
        /// <summary>
        /// 预约模板标志
        /// </summary>
        public int BookTemplateBehavior
        {
            get { return BaseTaskBook.BookTemplateBehavior; }
        }
        /// <summary>
        /// 令牌
        /// </summary>
        public int Token
        {
            get { return BaseTaskBook.Token; }
        }
        /// <summary>
        /// 硬件id
        /// </summary>
        public string WareHouse
        {
            get { return BaseTaskBook.WareHouse; }
        }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get { return BaseTaskBook.Remark; }
        }
        /// <summary>
        /// 预留1
        /// </summary>
        public string Reserved1
        {
            get { return BaseTaskBook.Reserved1; }
        }
        /// <summary>
        /// 预留二
        /// </summary>
        public string Reserved2
        {
            get { return BaseTaskBook.Reserved2; }
        }
        /// <summary>
        /// 预留三
        /// </summary>
        public string Reserved3
        {
            get { return BaseTaskBook.Reserved3; }
        }
        /// <summary>
        /// 全部步骤
        /// </summary>
        public ReadOnlyDictionary<int ,P_StepBook> StepBookDic
        {
            // Returns the same instance every time; callers cannot add or remove entries, though
            // the P_StepBook setters still write to their wrapped steps.
            get { return _StepBookDic; }
        }

        public P_TaskBook(CTaskBook staskbook)
        {
            BaseTaskBook=staskbook;
            // Collects the wrappers in a plain Dictionary first, since a ReadOnlyDictionary cannot
            // be added to.
            Dictionary<int,P_StepBook> stempdic=new Dictionary<int,P_StepBook>();
            // Iterates the source's Values, so its keys are ignored; an empty source gives an
            // empty dictionary.
            foreach (CStepBook scsb in staskbook.StepBookDic.Values)
            {
                P_StepBook stepBook=new P_StepBook(scsb);
                // Keyed by the wrapper's StepID: a source entry stored under key 10 whose StepID
                // is 1 ends up under key 1. Dictionary.Add throws ArgumentException on a repeated
                // key, so steps with StepIDs 1, 2 and 2 make the constructor fail at the second 2
                // and no P_TaskBook is produced.
                stempdic.Add(stepBook.StepID, stepBook);
            }
            // Wraps the local dictionary rather than copying it; since nothing else refers to the
            // local, the view cannot change.
            _StepBookDic = new ReadOnlyDictionary<int, P_StepBook>(stempdic);
        }
    }
}
