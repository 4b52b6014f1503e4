/*
 * Arguments for step book events: a P_TaskBook built from the given CTaskBook, the current step
 * taken from its StepBookDic, and result fields a handler may set.
 */
namespace Pms.EventLibrary.TaskEventArgs
{
    using Pms.Common.SystemEnum;
    using Pms.Common.TaskDBInterface;
    using PmsCoreDB.Model;
    using System;

    public class P_StepBookExecuteEventArgs : EventArgs
    {
        public Pms.EventLibrary.Models.P_TaskBook TaskBook;
        public Pms.EventLibrary.Models.P_StepBook StepBook;

        public bool IsEarlyFinishedOrder
        {
            get
            {
                return this._IsEarlyFinishedOrder;
            }
        }

        public bool SetEarlyFinishedOrder(out string ErrorMsg)
        {
            // Succeeds only when Token is -1 or Carrier is 0; Token 5 with Carrier 3 returns false
            // and clears the flag. The out ErrorMsg is separate from the public ErrorMsg field,
            // which stays unchanged.
            if (this.TaskBook.Token == -1 || this.TaskBook.Carrier == 0)
            {
                this._IsEarlyFinishedOrder = true;
                ErrorMsg = "";
                return true;
            }
            this._IsEarlyFinishedOrder = false;
            ErrorMsg = "当前有小车正在执行任务，不能提前终止";
            return false;
        }

        public bool IsDefaultNext = true;
        public bool IsSuccessed = true;
        public int ErrorCode = 0;
        public string ErrorMsg = "";
        public bool IsErrorReleaseAgv = false;
        private bool _IsEarlyFinishedOrder = false;

        public P_StepBookExecuteEventArgs(CTaskBook sTaskBook)
        {
            this.IsDefaultNext = true;

            this.TaskBook = new Models.P_TaskBook(sTaskBook);
            // Throws KeyNotFoundException if no step in the dictionary has the task book's current
            // StepID.
            this.StepBook = this.TaskBook.StepBookDic[this.TaskBook.StepID];
        }
    }
}
