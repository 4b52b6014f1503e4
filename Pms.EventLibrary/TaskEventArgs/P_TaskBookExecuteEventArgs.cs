/*
 * Arguments for task book events: a P_TaskBook built from the given CTaskBook, plus an IsSuccessed
 * flag starting true.
 */
namespace Pms.EventLibrary.TaskEventArgs
{
    using Pms.Common.SystemEnum;
    using Pms.Common.TaskDBInterface;
    using System;

    public class P_TaskBookExecuteEventArgs : EventArgs
    {
        public Models.P_TaskBook TaskBook;
        public bool IsSuccessed = true;

        public P_TaskBookExecuteEventArgs(CTaskBook sTaskBook)
        {
            this.TaskBook = new Models.P_TaskBook(sTaskBook);
        }
    }
}
