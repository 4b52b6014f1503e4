/*
 * Expands orders in WaitGenerateBook into task books, highest OrderPriority and earliest
 * CalledTime first. Each order is checked for cancellation and validity. CreateTaskBook then
 * builds one book per entry of the order's task template, and AddTaskBookToDB replaces any rows
 * that have the same BookID. Finally the order gets a start time and moves to WaitAssignCarrier
 * when it has no carrier, or to WaitTask when it has one. A failure on one order is recorded
 * through CTaskExceptionManager without stopping the others.
 */
using PmsCoreDB;
using PmsCoreDB.Model;
using ProjectManagingSystem;
using Pms.Common.SystemConfig;
using System;
using System.Collections.Generic;
using Pms.Common.Utility;
using Pms.Common.TaskDBInterface;
using Pms.Common.SystemEnum;
using Pms.Common.Share;
using Pms.EventHost;

namespace Pms.BussinessLibrary.TaskFactory
{
    //生成作业簿工厂
    public sealed class CTaskBookFactory
    {
    
        public CTaskBookFactory()
        { 
        
        }

        public void LoopProcess()
        {
            GenerateTaskBookList();  
        }


        private List<PMS_mid_OrderData> GetNeedCreateOrder()
        {
            string strPrefix = "OrderState = " + (int)EOrderState.WaitGenerateBook;
            strPrefix = strPrefix + " order by OrderPriority desc, CalledTime asc";
          
            return DBHost.Instance.OrderData.GetModelList(strPrefix);
        }


        private void GenerateTaskBookList()
        {

            try
            {

                var OrderList = GetNeedCreateOrder();
                if (OrderList.Count > 0)
                {
                    // The try statement is the foreach body. On an exception, the books already
                    // stored under the order's TaskID are moved to history and the order is
                    // recorded with CreateBook_Error.
                    foreach (var item in OrderList)
                    try
                    {
                        if (item.OrderCanCancel)
                        {
                            if(COrderEventExecute.Instance.IsOrderNeedCancel(item.OrderID))
                            {                            
                                CTaskExceptionManager.Instance.OrderCancel_Exception(item);
                                string msg = string.Format("OrderID = {0}", item.OrderID);
                                CAgvsInterface.AppendTaskDebug("任务已取消-TaskBookFactory", msg, CAgvsInterface.EDebugLevel.Info);
                                continue;
                            }
                        }



                        // Changes below are made through this wrapper and saved by UpdateToDB.
                        COrderData OrderData =  new COrderData(item);

                        if(!CTaskBookCreate.Instance.CheckOrderData(OrderData))
                        {
                            CTaskExceptionManager.Instance.CheckOrderDataError(OrderData);
                            continue;
                        }


                        Dictionary<string, PMS_mid_TaskBook> TaskBookDic;
                        string strMsg = "";
                       bool OK = CreateTaskBook(OrderData, out TaskBookDic, out strMsg);
                        if (!OK)
                        {
                            CTaskExceptionManager.Instance.TaskBookCreateError(OrderData, strMsg);
                            continue;
                        }

                        // Books are written before the order state changes, so the order leaves
                        // WaitGenerateBook only once every book is stored.
                        AddTaskBookToDB(TaskBookDic);
                        OrderData.StartTime = DateTime.Now;
                        if (OrderData.Carrier == 0)
                        {
                            OrderData.OrderState = EOrderState.WaitAssignCarrier;
                        }
                        else
                        {
                            OrderData.OrderState = EOrderState.WaitTask;
                        }
                        OrderData.UpdateToDB();

                    }
                    catch (Exception ex)
                    {
                        DBHost.Instance.TransformAllTaskBookToHis(item.TaskID);
                        item.ErrorCode = (int)EErrorCode.CreateBook_Error;
                        CTaskExceptionManager.Instance.TaskBookCreateError(new COrderData(item), ex.Message + ex.StackTrace);
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = "GenerateTaskBookList Error：" + ex.Message + ex.StackTrace;
           
                CAgvsInterface.AppendDebug("Error", msg, CAgvsInterface.EDebugLevel.Info);
            }
        }


        /// <summary>
        /// Replaces rather than updates: a row with the same BookID is deleted, then the book is
        /// added with a new CreateTime. Always returns true.
        /// </summary>
        private bool AddTaskBookToDB(Dictionary<string, PMS_mid_TaskBook> sTaskBookModelDic)
        {

            foreach (var item in sTaskBookModelDic.Values)
            {
                if (DBHost.Instance.TaskBook.Exists(item.BookID))
                {
                    DBHost.Instance.TaskBook.Delete(item.BookID);
                   
                }
                item.CreateTime = DateTime.Now;
                DBHost.Instance.TaskBook.Add(item);
                
            }

            return true;
        
        
        }


        /// <summary>
        /// Builds the books in template order, keyed by BookID. On a false return, the order's
        /// ErrorCode and strMsg describe the problem, and the caller does not use the partly filled
        /// dictionary.
        /// </summary>
        private bool CreateTaskBook(COrderData sOrderData, out Dictionary<string, PMS_mid_TaskBook> sTaskBookDic, out string strMsg)
        {
            
            sTaskBookDic = null;
            strMsg = "";

            // This call runs first; the BookTemplateID used in the lookup below is read from
            // sOrderData after it.
            if(!Pms.EventHost.CTaskBookCreate.Instance.GetTaskTemplateID(sOrderData))
            {
                sOrderData.ErrorCode = EErrorCode.EvtTaskTemplateIDError;
                strMsg = string.Format("用户事件选择模板错误,TemplateID=【{0}】!", sOrderData.BookTemplateID);
                sOrderData.DisplayMessage = strMsg;
                return false;
            }



            CTaskBookTemplate TaskBookTemplate;
            if (!CSyetemVariables.TaskBookTemplateDic.TryGetValue(sOrderData.BookTemplateID, out TaskBookTemplate))
            {
                sOrderData.ErrorCode = EErrorCode.TaskBookTemplateIDNotExist;
                strMsg = string.Format("未找到指定任务模板,TemplateID=【{0}】!", sOrderData.BookTemplateID);
                sOrderData.DisplayMessage = strMsg;
                return false;
            }

            string[] PosArr = sOrderData.PosArr;
           

            sTaskBookDic = new Dictionary<string, PMS_mid_TaskBook>();

            // Template entry i takes position i from PosArr, and extra entries reuse the last
            // position. Example: three entries with positions A and B give A, B, B. An empty
            // PosArr makes the index -1 and throws, and the caller's catch records the failure.
            for(int i = 0; i<TaskBookTemplate.BookTemplateList.Count; i++)
            {

                string BookPos = "";
                if (i > PosArr.Length - 1)
                {
                    BookPos = PosArr[PosArr.Length-1];
                }
                else
                {
                    BookPos = PosArr[i];                
                }

                EErrorCode ErrCode;
                PMS_mid_TaskBook TaskBook;


              
                if(!Pms.EventHost.CTaskBookCreate.Instance.EventDealFunc(BookPos,sOrderData, TaskBookTemplate.BookTemplateList[i],out ErrCode,out strMsg,out TaskBook))
                {
                    sOrderData.ErrorCode = ErrCode;
                    return false;
                }



                if (TaskBook == null)
                {
                    sOrderData.ErrorCode = EErrorCode.DefualtError;
                    strMsg = "创建任务模板失败！";
                    sOrderData.DisplayMessage = strMsg;
                    return false;
                }


                // BookIDs must be unique within one order; a repeat fails the whole order with
                // TaskBookIDRepeat.
                if (sTaskBookDic.ContainsKey(TaskBook.BookID))
                {
                    sOrderData.ErrorCode = EErrorCode.TaskBookIDRepeat;
                    strMsg = "出现重复任务步骤，请检查模板设置！";
                    sOrderData.DisplayMessage = strMsg;
                    return false;
                }


                TaskBook.CarrierType = sOrderData.CarrierType;
                // Only the first book is ready for analysis. It gets the order's carrier and
                // token, or token -1 when the order has no carrier; every later book waits in
                // WaitPrev.
                if (sTaskBookDic.Count == 0)
                {
                    if (sOrderData.Carrier != 0)
                    {
                        TaskBook.Token = sOrderData.Token;
                        TaskBook.Carrier = sOrderData.Carrier;
                    }
                    else
                    {
                        TaskBook.Token = -1;
                    }

                    TaskBook.BookState = (int)EBookState.WaitAnalyze;
                }
                else
                {
                    TaskBook.BookState = (int)EBookState.WaitPrev;
                }
                sTaskBookDic.Add(TaskBook.BookID, TaskBook);
                
            }


            return true;

        }





    }
}
