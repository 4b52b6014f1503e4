/*
 * Runs the order-level gate events before task creation and builds one task book row from a book
 * template. CheckOrderData and GetTaskTemplateID pass the order to COrderEventExecute and turn a
 * false handler result into a refusal. EventDealFunc raises the template behavior's create event,
 * checks that the warehouse exists, and then copies order and template fields into a new
 * PMS_mid_TaskBook. Failures come back as false with ErrorCode and strMsg set.
 */
using System;
using System.Collections.Concurrent;

using ProjectManagingSystem;
using Pms.Common;
using PmsCoreDB;
using PmsCoreDB.Model;
using Pms.EventLibrary.TaskEvent;
using Pms.EventLibrary.TaskEventArgs;
using Pms.Common.TaskDBInterface;
using Pms.Common.SystemEnum;

namespace Pms.EventHost
{
    public class CTaskBookCreate
    {
        #region 订单步骤模板触发事件        
        ///<summary>
        ///唯一实例
        ///</summary>
        public static CTaskBookCreate Instance
        {
            get
            {
                lock (m_instanceSyncLock)
                {
                    if (m_instance == null)
                    {
                        m_instance = new CTaskBookCreate();
                    }
                    return m_instance;
                }
            }
        }
                
        /// <summary>
        /// A false handler result is logged with the order ID before the refusal is returned.
        /// </summary>
        public bool CheckOrderData(COrderData sOrderData)
        {
            if (!COrderEventExecute.Instance.OrderBeginCreate(sOrderData))
            {
                string DebugMsg = string.Format("OrderID = {0} 用户事件不允许创建任务！", sOrderData.OrderID);
                CAgvsInterface.AppendDebug("OrderEvent", DebugMsg, CAgvsInterface.EDebugLevel.DEBUG_LEVEL_MAX);
                return false;
            }

            return true;
        }

        public bool GetTaskTemplateID(COrderData sOrderData)
        {
            if (!COrderEventExecute.Instance.OrderTemplateSelecting(sOrderData))
            {
                return false;
            }

            return true;

        }

        /// <summary>
        /// The handler runs before the warehouse lookup, so it can reject the task without a
        /// database call. taskBookModel is non-null on every return but is filled only when true is
        /// returned.
        /// </summary>
        public bool EventDealFunc(string Warehouse, COrderData sOrderData, PMS_bas_BookTemplate sBookTemplate,
            out EErrorCode ErrorCode, out string strMsg, out PMS_mid_TaskBook taskBookModel)
        {
            ErrorCode = EErrorCode.Success;
            strMsg = "";
            taskBookModel = new PMS_mid_TaskBook();
            P_TaskBookCreateEventArgs args = new P_TaskBookCreateEventArgs(
                sOrderData, sBookTemplate, Warehouse);
            CTaskBookEventHandler.Instance.OnTaskBookCreate(sBookTemplate.Behavior, args);
            if (args.IsSuccess == false)
            {
                ErrorCode = args.errorcode;
                strMsg = args.strMsg;
                return false;
            }
            else
            {
                // The warehouse name is checked after the handler has accepted the task, so a
                // nonexistent warehouse gives T_WAREHOUSE_NO_EXIST with a fixed message.
                if (!DBHost.Instance.Warehouse.Exists(Warehouse))
                {
                    ErrorCode = EErrorCode.T_WAREHOUSE_NO_EXIST;
                    strMsg = "Pos Non-existent!";
                    return false;
                }
                else
                {
                    taskBookModel.WareHouse = Warehouse;
                    AddTaskBook(sOrderData, taskBookModel, sBookTemplate);
                }
            }
            return true;
        }

        /// <summary>
        /// Copies the order's identity, priority, timing and reserved fields, and builds this
        /// book's ID and its next-book links from the template.
        /// </summary>
        private void AddTaskBook(COrderData sOrderData, PMS_mid_TaskBook taskBookModel, PMS_bas_BookTemplate sBookTemplate)
        {

            taskBookModel.OrderID = sOrderData.OrderID;
            taskBookModel.TaskID = sOrderData.TaskID;
            taskBookModel.Priority = sOrderData.OrderPriority;
            taskBookModel.CalledTime = sOrderData.CalledTime;
            taskBookModel.ParentOrderID = sOrderData.ParentOrderID;
            taskBookModel.BookType = sOrderData.OrderType;
            // IDs join TaskID and a step number with an underscore. For example, TaskID "T1" and
            // StepID 3 give "T1_3", so the next-book IDs below match the BookIDs of other books in
            // the same task.
            taskBookModel.BookID = taskBookModel.TaskID + "_" + sBookTemplate.StepID.ToString();
            taskBookModel.BookTemplateBehavior = sBookTemplate.Behavior;

            taskBookModel.Remark = sOrderData.Remark;
            taskBookModel.Reserved1 = sOrderData.Reserved1;
            taskBookModel.Reserved2 = sOrderData.Reserved2;
            taskBookModel.Reserved3 = sOrderData.Reserved3;
            // A step number of 0 means there is no next step. HasNextBook depends only on the
            // default step, and the special next ID stays unset when its step is 0.
            if (sBookTemplate.NextDefaultStep != 0)
            {
                taskBookModel.HasNextBook = true;
                taskBookModel.NextDefaultBookID = taskBookModel.TaskID + "_" + sBookTemplate.NextDefaultStep.ToString();
            }
            if (sBookTemplate.NextSpecialStep != 0)
            {
                taskBookModel.NextSpecialBookID = taskBookModel.TaskID + "_" + sBookTemplate.NextSpecialStep.ToString();
            }
        }

        #endregion
        ///<summary>
        ///唯一实例
        ///</summary>
        private static CTaskBookCreate m_instance;
        ///<summary>
        ///产生实例时锁定对象
        ///</summary>
        private static object m_instanceSyncLock = new Object();
    }
}
