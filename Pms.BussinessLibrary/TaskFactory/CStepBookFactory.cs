/*
 * Turns task books that are waiting for analysis into step books. GenerateTaskStepBookList reads
 * WaitAnalyze books, highest Priority and earliest calledtime first, and drops any whose order
 * must be cancelled. For each remaining book it builds the steps from the step template chosen by
 * the warehouse's type and the book's behaviour, writes them, and marks the book Called. A failure
 * on one book is recorded against that book through CTaskExceptionManager, and the loop goes on
 * with the next book.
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
    //作业簿创建工厂
    public sealed class CStepBookFactory
    {

        

        public CStepBookFactory()
        { 
        
        }

        public void LoopProcess()
        {
            GenerateTaskStepBookList();        
        }



        private List<PMS_mid_TaskBook> GetNeedAnaTaskBook()
        {

            string strPrefix = string.Format("BookState = {0}", (int)EBookState.WaitAnalyze);
            strPrefix = strPrefix + @" order by Priority desc, calledtime asc";

            return DBHost.Instance.TaskBook.GetModelList(strPrefix);
        }
        



        private void GenerateTaskStepBookList()
        {

            try
            {


                var BookList = GetNeedAnaTaskBook();


                if (BookList.Count > 0)
                {


                    // The try statement is the foreach body, so an exception thrown for one book
                    // is recorded as CreateStepBook_Error for that book only.
                    foreach (var item in BookList)
                    try
                    {

                        var OrderModel = DBHost.Instance.OrderData.GetModel(item.OrderID);
                        // When the order row is missing, the cancel check is skipped and the book
                        // is still processed.
                        if (OrderModel != null)
                        {
                            if (OrderModel.OrderCanCancel)
                            {
                                if(COrderEventExecute.Instance.IsOrderNeedCancel(OrderModel.OrderID))
                                {
                                    // The order is cancelled and all of its task books are moved
                                    // to history; no step books are written.
                                    CTaskExceptionManager.Instance.OrderCancel_Exception(item.OrderID);
                                    CTaskExceptionManager.Instance.TransformAllTaskBookToHis(item);
                                    string msg = string.Format("OrderID = {0}",OrderModel.OrderID);
                                    CAgvsInterface.AppendTaskDebug("任务已取消-StepBookFactory", msg, CAgvsInterface.EDebugLevel.Info);
                                    continue;
                                }
                            }
                        }





                        EErrorCode ErrCode;
                        string strErrMsg;
                        var StepBookDic = CreateStepBook(item, out ErrCode, out strErrMsg);
                        // null means CreateStepBook stopped early. Its error code is stored on the
                        // book before StepBookCreateError records the failure.
                        if (StepBookDic == null)
                        {
                            item.ErrorCode = (int)ErrCode;
                            CTaskExceptionManager.Instance.StepBookCreateError(item, strErrMsg);
                        }
                        else
                        {
                            // The steps are written before the book is marked Called, so a throw
                            // while writing leaves the book unmarked and sends it to the catch
                            // below.
                            AddStepBook(StepBookDic);
                            item.BookState = (int)EBookState.Called;
                            DBHost.Instance.TaskBook.Update(item);

                        }

                    }
                    catch (Exception ex)
                    {
                        item.ErrorCode = (int)EErrorCode.CreateStepBook_Error;
                        CTaskExceptionManager.Instance.StepBookCreateError(item, ex.Message + ex.StackTrace);
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = "GenerateTaskStepBookList Error：" + ex.Message + ex.StackTrace;
                CAgvsInterface.AppendDebug("Error", msg, CAgvsInterface.EDebugLevel.Info);
            }
        }

        /// <summary>
        /// Upserts by StepGuid. Rows already present are updated; any other step gets StepGuid set
        /// to default(Guid) and a fresh CreateTime before AddEx. The return value is always 0, and
        /// the caller ignores it.
        /// </summary>
        private int AddStepBook(Dictionary<int, PMS_mid_StepBook> StepBookDic)
        {

            foreach (var item in StepBookDic.Values)
            {

                if (DBHost.Instance.StepBook.Exists(item.StepGuid))
                {
                    DBHost.Instance.StepBook.Update(item);
                }
                else
                {
                    item.StepGuid = default(Guid);
                    item.CreateTime = DateTime.Now;
                    DBHost.Instance.StepBook.AddEx(item);
                }

            }

            return 0;
        }

        /// <summary>
        /// Builds one task book's steps keyed by StepID, or returns null with ErrorCode and
        /// strErrorMsg set. The lookup runs warehouse, then template ID from the warehouse type and
        /// book behaviour, then the template itself; an empty template ID counts as missing
        /// configuration.
        /// </summary>
        private Dictionary<int, PMS_mid_StepBook> CreateStepBook(PMS_mid_TaskBook sTaskBook, out Pms.Common.SystemEnum.EErrorCode ErrorCode, out string strErrorMsg)
        {
           
             ErrorCode = EErrorCode.Default;
            strErrorMsg = "";
            Dictionary<int, PMS_mid_StepBook> StepBookDic = new Dictionary<int, PMS_mid_StepBook>();
            PMS_bas_Warehouse warehouse = DBHost.Instance.Warehouse.GetModel(sTaskBook.WareHouse);
            if (warehouse == null)
            {
                ErrorCode = EErrorCode.WareHouseDataError;
                strErrorMsg = string.Format("未找到指定库位信息,库位号=【{0}】!", sTaskBook.WareHouse);
                return null;
            }

            // This changes the task book object itself, so the caller's later Update of the book
            // also stores the station.
            sTaskBook.StationID = warehouse.StationID;

            string WareHouseActionTemplateID = CSyetemVariables.GetStepBookTemplateID(warehouse.WareHouseType, sTaskBook.BookTemplateBehavior);
            if (WareHouseActionTemplateID == "")
            {
                ErrorCode = EErrorCode.WHStepBookTemplateConfigError;
                strErrorMsg = string.Format("请检查 库位类型={0},任务簿行为={1}，的库位类型配置!", warehouse.WareHouseType, sTaskBook.BookTemplateBehavior);
                return null;
            }

            CStepBookTemplate StepBookTemplate = new CStepBookTemplate();
            if (!CSyetemVariables.StepBookTemplateDic.TryGetValue(WareHouseActionTemplateID, out StepBookTemplate))
            {
                ErrorCode = EErrorCode.StepBookTemplateIDNotExist;
                strErrorMsg = string.Format("未找到指定库位动作模板,模板号={0},库位类型={1}，任务簿行为={2} !", WareHouseActionTemplateID, warehouse.WareHouseType, sTaskBook.BookTemplateBehavior);
                return null;
            }


            // bIsFirstStep marks the first emitted step. nLastStepID holds the ID of the latest
            // template step that was not emitted, or -1 when none is pending.
            bool bIsFirstStep = true;
            bool bIsBreakPoint = false;
            int nLastStepID = -1;         

            Pms.EventHost.CStepBookCreate.Instance.ResetMidValue();
            foreach (var val in StepBookTemplate.StepBookTemplateList)
            {



                PMS_mid_StepBook StepBook;
                // A false return fails the whole book, and ErrorCode and strErrorMsg come from
                // EventDealFunc.
                if(!Pms.EventHost.CStepBookCreate.Instance.EventDealFunc(val,warehouse, ref bIsBreakPoint, out StepBook, out ErrorCode, out strErrorMsg))
                {
                    return null;
                }

                // A template step that comes back without a break point produces no step book; its
                // StepID is carried to the next emitted step. Example: step 10 without a break
                // point followed by step 20 with one gives a single step book with StepID 10 but
                // the behaviour and next-step links of step 20.
                if (!bIsBreakPoint)
                {
                    nLastStepID = val.StepID;
                    continue;
                }


                if (nLastStepID != -1)
                {
                    StepBook.StepID = nLastStepID;
                    nLastStepID = -1;
                }
                else
                {

                    StepBook.StepID = val.StepID;

                }
                StepBook.Behavior = val.Behavior;
                StepBook.AgvBehavior = val.AgvBehavior;
                // NextDefaultStep 0 marks the last step. A special next step is recorded only when
                // a default next step exists.
                if (val.NextDefaultStep != 0)
                {
                    StepBook.HasNextStep = true;
                    StepBook.NextDefaultStepID = val.NextDefaultStep;
                    if (val.NextSpecialStep != 0)
                    {
                        StepBook.NextSpcialStepID = val.NextSpecialStep;
                    }
                }
                else
                {
                    StepBook.HasNextStep = false;
                }
                //获取StepID
                if (bIsFirstStep)
                {
                    // The task book points at its first emitted step, whose ID may be one carried
                    // over from a skipped step.
                    sTaskBook.StepID = StepBook.StepID;
                    bIsFirstStep = false;
                }

                StepBook.SendSignalSuccess = false;
                StepBook.BookID = sTaskBook.BookID;
                StepBook.BookGuid = sTaskBook.BookGuid;
                StepBook.OrderID = sTaskBook.OrderID;
                StepBook.CarrierStepState = (int)ECarrierState.Free;
                StepBook.SystemStepState = 0;

                // Dictionary.Add throws on a repeated StepID. The exception reaches the caller's
                // per-book catch and becomes CreateStepBook_Error.
                StepBookDic.Add(StepBook.StepID, StepBook);
            }

            return StepBookDic;

        }


    }




}
