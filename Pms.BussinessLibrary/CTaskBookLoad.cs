/*
 * Decides, for each task book, whether its assigned carrier can keep carrying it, and advances the
 * current step from what the carrier reports. GetTaskCarrier runs the book through a series of
 * checks: waiting after a restart, a connection-type change, the carrier going offline, a
 * session-token mismatch, a task-order check and an AGVS planning fault. Most failing checks hand
 * the book to CTaskExceptionManager, which cancels it, and then return false. If every check
 * passes, the carrier's warning bit is recorded on the order, and AgvOptIsFinished moves the step
 * to Operating or Finish. m_TaskCarrier is shared per-carrier state that records the task each
 * carrier was last bound to, and CarrierOrderCheck reads and updates it.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Pms.Common;
using Pms.Common.TaskDBInterface;
using Pms.Common.SystemConfig;
using PmsCoreDB;
using PmsCoreDB.Model;
using Pms.EventHost;
using Pms.Common.Tools;
using ProjectManagingSystem;
using Pms.Common.SystemEnum;
using SystemEnum = Pms.Common.SystemEnum;
using Pms.Common.Share;
using PluginInterface;


namespace Pms.BussinessLibrary
{
    /// <summary>
    /// Binding of a carrier index to a task and that task's start time; instances live in
    /// m_TaskCarrier keyed by carrier index.
    /// </summary>
    public class CTaskCarrier
    {
        public int Carrier;
        public string TaskID;
        public DateTime StartTime;
    }

    public sealed class CTaskCarrierManager
    {
        private static CTaskCarrierManager m_instance;

        /// <summary>
        /// Lazily created on first access; the constructor is public, so instances made with new
        /// are separate from this one.
        /// </summary>
        public static CTaskCarrierManager Instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new CTaskCarrierManager();
                }
                return m_instance;
            }
        }

        /// <summary>
        /// Keyed by carrier index; this class adds and updates entries in place but never removes
        /// them.
        /// </summary>
        public ConcurrentDictionary<int, CTaskCarrier> m_TaskCarrier = new ConcurrentDictionary<int, CTaskCarrier>();
        public CTaskCarrierManager()
        {

        }

        //获取小车信息
        public Boolean GetTaskCarrier(CTaskBook sTaskBook)
        {

            // A book whose Carrier is the default value needs no carrier and returns true
            // immediately. A false result means the book waits this pass or has just been
            // cancelled.
            if (sTaskBook.Carrier != CSystemDefault.SYS_DEFAULT_VALUE)//需要小车 但还没有获取
            {
                PluginInterface.ICarrier Carrier = CAgvsInterface.Instance.Carriers.GetCarrier(sTaskBook.Carrier);
                // After a restart, the book waits without being cancelled until the carrier is
                // back in the system; the flag is then cleared, so a later offline carrier goes
                // through AgvInsystemExecute instead.
                if (sTaskBook.RestartWaitCarrierRecovery)
                {
                    if (!Carrier.InSystem)
                    {
                        return false;
                    }
                    else
                    {
                        sTaskBook.RestartWaitCarrierRecovery = false;
                    }
                }

                // The check is skipped when the carrier reports type 0 or the book holds -1;
                // otherwise any change, for example book 1 and carrier now 2, cancels the book as
                // switched to semi-auto.
                int connectionType = CAgvsInterface.Instance.GetConnectionType(Carrier);
                if (sTaskBook.CarrierConnectionType != connectionType && connectionType != 0 && sTaskBook.CarrierConnectionType != -1)
                {
                    CTaskExceptionManager.Instance.TaskSwitchingSemiAuto(sTaskBook, connectionType);
                    return false;
                }

                // An offline carrier cancels the book through AgvOutSystem, which also sets the
                // carrier's token to 0.
                if (!AgvInsystemExecute(Carrier, sTaskBook))     //小车下线
                {
                    return false;
                }

                // LogicVariables[0] is compared with the book's Token. A carrier value of 0 or a
                // book value of -1 skips the check. Example: book 5 against carrier 7 cancels
                // through TaskChanged, while book 5 against carrier 0 passes.
                if (Carrier.LogicVariables[0] != sTaskBook.Token && Carrier.LogicVariables[0] != 0 && sTaskBook.Token != -1)     //Token未知
                {
                    CTaskExceptionManager.Instance.TaskChanged(sTaskBook, Carrier.LogicVariables[0]);       //会话任务更换 
                    return false;
                }

                // CarrierOrderCheck is the left operand, so it runs and updates m_TaskCarrier even
                // when Token is -1; whatever it returns, processing goes on to the fault check.
                if (!CarrierOrderCheck(Carrier.Index, sTaskBook) && sTaskBook.Token != -1)      //若异常 继续执行 避免任务的分配执行不对应
                {
                }

                SystemEnum.EErrorCode _errorCode;
                // Setting the carrier token to 0 before cancelling lets the token check above pass
                // for whichever book next uses this carrier.
                if (!CheckSystemOrderFault(Carrier, out _errorCode))
                {
                    Carrier.LogicVariables[0] = 0;
                    sTaskBook.ErrorCode = _errorCode;
                    CTaskExceptionManager.Instance.AgvsSystemOrderFault(sTaskBook);       //小车任务故障
                    return false;
                }

                // Reached only when every check passes; both return values are ignored, so the
                // method returns true whether or not the step advanced.
                AbnormalAlarmDeal(sTaskBook, Carrier);
                AgvOptIsFinished(sTaskBook, Carrier);
            }

            return true;
        }

        /// <summary>
        /// Only the four listed planning faults fail the check; NO_FAULT and any value not listed
        /// pass with NoError.
        /// </summary>
        Boolean CheckSystemOrderFault(PluginInterface.ICarrier Carrier, out SystemEnum.EErrorCode errorCode)
        {
            bool _bCheckPass = true;
            errorCode = SystemEnum.EErrorCode.NoError;


            switch (Carrier.SystemOrderFault)
            {
                case CarrierEnum.TaskFaultInfo.PATH_NOT_ACCESSIBLE_OR_SAME:
                    errorCode = SystemEnum.EErrorCode.AGVSystemOrderFault_PATH_NOT_ACCESSIBLE_OR_SAME;
                    _bCheckPass = false;
                    break;

                case CarrierEnum.TaskFaultInfo.DEST_NOT_FOUND:
                    errorCode = SystemEnum.EErrorCode.AGVSystemOrderFault_DEST_NOT_FOUND;
                    _bCheckPass = false;
                    break;

                case CarrierEnum.TaskFaultInfo.START_NOT_FOUND:
                    errorCode = SystemEnum.EErrorCode.AGVSystemOrderFault_START_NOT_FOUND;
                    _bCheckPass = false;
                    break;

                case CarrierEnum.TaskFaultInfo.NO_FAULT:
                    errorCode = SystemEnum.EErrorCode.NoError;
                    _bCheckPass = true; ;
                    break;

                case CarrierEnum.TaskFaultInfo.AUTO_STATION_E84_REQUEST_QUIT:
                    errorCode = SystemEnum.EErrorCode.AGVSystemOrderFault_AUTO_STATION_E84_REQUEST_QUIT;
                    _bCheckPass = false;
                    break;

                default:
                    errorCode = SystemEnum.EErrorCode.NoError;
                    _bCheckPass = true; ;
                    break;
            }
            return _bCheckPass;
        }

        /// <summary>
        /// 异常警告处理 信息记录
        /// </summary>
        Boolean AbnormalAlarmDeal(CTaskBook sTaskBook, PluginInterface.ICarrier Carrier)
        {
            // A WarningBit equal to WARNING_FLAG counts as no warning; any other value is copied
            // to the order row, and the row is written only when the stored value differs.
            if (Carrier.WarningBit != CSystemDefault.WARNING_FLAG)
            {
                PMS_mid_OrderData sDBOrder = DBHost.Instance.OrderData.GetModel(sTaskBook.OrderID);
                if (sDBOrder != null)
                {
                    if (sDBOrder.CarrierWarningBit != Carrier.WarningBit)
                    {
                        sDBOrder.CarrierWarningBit = Carrier.WarningBit;
                        DBHost.Instance.OrderData.Update(sDBOrder);

                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 判断AGV是否已经操作完成
        /// </summary>
        Boolean AgvOptIsFinished(CTaskBook sTaskBook, PluginInterface.ICarrier Carrier)
        {
            // The step matches when the carrier's current action equals the step's AgvBehavior, or
            // when the carrier reports no action and the step has no station. The carrier must
            // also be at the step's vertex.
            if ((Carrier.SystemOrderAction == sTaskBook.StepBookDic[sTaskBook.StepID].AgvBehavior)
                    || (Carrier.SystemOrderAction == CSystemDefault.CARRIER_NO_ACTION && sTaskBook.StepBookDic[sTaskBook.StepID].StationID == CSystemDefault.SYS_DEFAULT_VALUE))//Agv行为一致  特殊步骤所致
            {
                if (sTaskBook.StepBookDic[sTaskBook.StepID].Vertex == Carrier.GraphVertex)
                {
                    // While the order is not finished, only the move into Operating is handled,
                    // once; later passes find the step already Operating and do nothing.
                    if (Carrier.SystemOrderState != CarrierEnum.CARRIER_ORDER_FINISH)
                    {
                        if (Carrier.OrderState == CarrierEnum.CARRIER_ORDER_OPERATING)
                        {
                            if (sTaskBook.StepBookDic[sTaskBook.StepID].CarrierStepState != ECarrierStepBookState.Operating)
                            {
                                PMS_mid_OrderData sDBOrder = DBHost.Instance.OrderData.GetModel(sTaskBook.OrderID);
                                // A missing order row returns before the step state changes, so
                                // the move into Operating is retried on the next pass.
                                if (sDBOrder == null)
                                {
                                    return false;
                                }
                                sTaskBook.StepBookDic[sTaskBook.StepID].CarrierStepState = ECarrierStepBookState.Operating;
                                // The order state is written only if it is not already
                                // Executing_Carrier, which avoids a redundant update.
                                if (sDBOrder.OrderState != (int)EOrderState.Executing_Carrier)
                                {
                                    sDBOrder.OrderState = (int)EOrderState.Executing_Carrier;
                                    DBHost.Instance.OrderData.Update(sDBOrder);
                                }
                                sTaskBook.StepBookDic[sTaskBook.StepID].UpdateToDB();
                            }
                        }

                    }
                    else     //完成
                    {
                        // The state check makes completion run once per step, and only that first
                        // pass returns true.
                        if (sTaskBook.StepBookDic[sTaskBook.StepID].CarrierStepState != ECarrierStepBookState.Finish)
                        {
                            sTaskBook.StepBookDic[sTaskBook.StepID].CarrierStepState = ECarrierStepBookState.Finish;
                            // Only NoAction steps are finished here with StepFinish(true); for
                            // other behaviors this method only marks the state Finish.
                            if (sTaskBook.StepBookDic[sTaskBook.StepID].Behavior == CAGVSystemStepBehaviorDefine.AGVActionNoAction)    //防止没有操作不会清除上次任务 所有有NoAction是手动完成
                            {
                                sTaskBook.StepBookDic[sTaskBook.StepID].StepFinish(true);
                            }

                            // The step is saved before the book that owns it.
                            sTaskBook.StepBookDic[sTaskBook.StepID].UpdateToDB();
                            sTaskBook.UpdateToDB();
                            string strLoginfo = $"OrderID = {sTaskBook.OrderID},TaskID = {sTaskBook.TaskID},BookID = {sTaskBook.BookID},AGVID = {sTaskBook.Carrier.ToString()},Vertex = {Carrier.GraphVertex.ToString()}";
                            CAgvsInterface.AppendTaskDebug("收到AGV操作完成信号", strLoginfo, CAgvsInterface.EDebugLevel.Info);
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 判断小车续接任务状态是否发生变化 若发生变化则说明新旧任务签收顺序发送错误 则新任务转终止
        /// </summary>
        Boolean CarrierOrderCheck(int CarrierIndex, CTaskBook sTaskBook)
        {
            CTaskCarrier sTaskCarrier;
            // Returns false only when this carrier's recorded task differs from the book's task,
            // is still in CTaskManagement's dictionary, and started no earlier than the book.
            // Example: recorded T1 at 10:00 and book T2 at 10:05 sets the entry's StartTime to
            // 10:05 and returns true, while T2 at 09:55 returns false.
            if (m_TaskCarrier.TryGetValue(CarrierIndex, out sTaskCarrier))
            {
                if (sTaskCarrier.TaskID != sTaskBook.TaskID)
                {
                    CTaskBook othersTaskBook;
                    if (CTaskManagement.Instance.m_TaskBookCDic.TryGetValue(sTaskCarrier.TaskID, out othersTaskBook))
                    {
                        if (sTaskBook.StartTime > othersTaskBook.StartTime)
                        {
                            // Only StartTime is written here; Carrier and TaskID keep their
                            // earlier values.
                            sTaskCarrier.StartTime = sTaskBook.StartTime;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        //记录
                        sTaskCarrier.Carrier = CarrierIndex;
                        // The recorded task is no longer loaded, so the entry is rebound in place
                        // to this book's task.
                        sTaskCarrier.TaskID = sTaskBook.TaskID;
                        sTaskCarrier.StartTime = sTaskBook.StartTime;
                    }
                    return true;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                CTaskCarrier TaskCarrier = new CTaskCarrier();
                TaskCarrier.Carrier = CarrierIndex;
                TaskCarrier.TaskID = sTaskBook.TaskID;
                TaskCarrier.StartTime = sTaskBook.StartTime;
                // If another thread added the same key first, TryAdd leaves that entry unchanged
                // and the result is ignored; the method still returns true.
                m_TaskCarrier.TryAdd(CarrierIndex, TaskCarrier);
                return true;
            }
        }

        /// <summary>
        /// 判断AGV是否掉线 并做处理
        /// </summary>
        Boolean AgvInsystemExecute(PluginInterface.ICarrier Carrier, CTaskBook sTaskBook)
        {
            // A carrier that is out of the system is reported through AgvOutSystem, which cancels
            // the book.
            if (!Carrier.InSystem)
            {
                CTaskExceptionManager.Instance.AgvOutSystem(Carrier, sTaskBook);
                return false;
            }
            else
            {
                return true;
            }
        }



    }
}
