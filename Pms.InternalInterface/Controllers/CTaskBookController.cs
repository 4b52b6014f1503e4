/*
 * Edits one field on a task template record, either its failure-request behavior or its
 * interaction warehouse. Both methods load the PMS_mid_TaskBook by ID, refuse a missing template
 * or one whose BookState is not Default, set the field and write the whole record back with
 * Update. They report only through failCode, with no message text, so callers tell the failures
 * apart by NoExist, StateError and UpDataDBFailed.
 */
using Pms.InternalInterface.Enums;
using Pms.InternalInterface.Models;
using PmsCoreDB;
using Pms.Common;
using PmsCoreDB.Model;
using ProjectManagingSystem;
using Pms.Common.SystemEnum;

namespace Pms.InternalInterface.Controllers

{
    /// <summary>
    /// AGV任务模板控制
    /// </summary>
    public sealed class CTaskBookController
    {
        #region "SetBookBehavior"

        /// <summary>
        /// 失败申请策略
        /// </summary>
        /// <param name="BookID">任务模板ID</param>
        /// <param name="Behavior">失败申请策略</param>
        /// <param name="failCode">反馈代码</param>
        /// <returns>是否修改成功</returns>
        public bool SetBookBehavior(string BookID, int Behavior, out EFailCode failCode)
        {
            string strdebug =string.Format("TaskBookController->SetBookBehavior:BookID = {0},Behavior = {1}", BookID,Behavior);
            CAgvsInterface.AppendDebug("InternalInterface", strdebug, CAgvsInterface.EDebugLevel.Info);

            // A null result means no template has this ID, and the method returns before anything
            // is written.
            PMS_mid_TaskBook TaskBookInfo = DBHost.Instance.TaskBook.GetModel(BookID);

            if (TaskBookInfo == null)
            {
                failCode = EFailCode.NoExist;
                return false;
            }

            // Editing is allowed only while the template is in its Default state; any other state
            // returns StateError.
            if (TaskBookInfo.BookState != (int)EBookState.Default)
            {
                failCode = EFailCode.StateError;
                return false;
            }

            // Behavior is stored as given, with no check on its range.
            TaskBookInfo.BookTemplateBehavior = Behavior;


            // The whole loaded record is written back, so only the changed field differs from what
            // was read.
            if (DBHost.Instance.TaskBook.Update(TaskBookInfo) == false)
            {
                failCode = EFailCode.UpDataDBFailed;
                return false;
            }

            failCode = EFailCode.Successed;
            return true;
        }
        #endregion

        #region  "SetBookWarehouse"
        /// <summary>
        /// 修改运输模板交互站点
        /// </summary>
        /// <param name="BookID">任务模板ID</param>
        /// <param name="Warehouse">交互站点</param>
        /// <param name="failCode">反馈代码</param>
        /// <returns>是否修改成功</returns>
        public bool SetBookWarehouse(string BookID, string Warehouse, out EFailCode failCode)
        {
            string strdebug = string.Format("TaskBookController->SetBookBehavior:BookID = {0},Warehouse = {1}", BookID, Warehouse);
            CAgvsInterface.AppendDebug("InternalInterface", strdebug, CAgvsInterface.EDebugLevel.Info);
            PMS_mid_TaskBook TaskBookInfo = DBHost.Instance.TaskBook.GetModel(BookID);

            if (TaskBookInfo == null)
            {
                failCode = EFailCode.NoExist;
                return false;
            }

            // The same Default-state rule as SetBookBehavior applies.
            if (TaskBookInfo.BookState != (int)EBookState.Default)
            {
                failCode = EFailCode.StateError;
                return false;
            }

            // The value is not looked up in DBHost.Instance.Warehouse, unlike order positions in
            // CheckNewOrder.
            TaskBookInfo.WareHouse = Warehouse;

            if (DBHost.Instance.TaskBook.Update(TaskBookInfo) == false)
            {
                failCode = EFailCode.UpDataDBFailed;
                return false;
            }

            failCode = EFailCode.Successed;
            return true;
        }
        #endregion
    }
}
