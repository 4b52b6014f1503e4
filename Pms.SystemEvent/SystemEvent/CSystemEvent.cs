/*
 * Runs the system startup sequence and the long-lived worker threads. The constructor subscribes
 * Starting to the shared SystemStarting event. When that event is raised, the configuration,
 * database, permission and communication steps run in order, and any false result stops startup
 * before the web API or any thread is launched. Once history analysis passes, five background
 * threads start, each looping forever over one processor with a 100 ms pause and a 10 s back-off
 * after an exception. Finally OnSystemStarted(true) is signaled.
 */
using CaltaRel.SystemLog;
using Pms.BussinessLibrary;
using Pms.BussinessLibrary.DataAnalyze;
using Pms.BussinessLibrary.TaskFactory;
using Pms.Common.SystemConfig;
using Pms.Common.Utility;
using Pms.EventLibrary.SystemEvent;
using Pms.WebApiHost;
using PmsCoreDB;
using System;
using System.Threading;

namespace Pms.SystemEvent.SystemEvent
{
    public class CSystemEvent
    {
        /// <summary>
        /// The thread fields keep a reference to each started worker; nothing in this class reads
        /// them after Start.
        /// </summary>
        private System.Threading.Thread _TaskFactoryThread;

        private System.Threading.Thread _TaskManagementThread;

        private System.Threading.Thread _DataAnalyzeThread;

        private System.Threading.Thread _InterfaceDataAnaThread;

        private System.Threading.Thread _SaveCarrierInfoThread;

        private System.Threading.Thread _OrderSyncThread;

        /// <summary>
        /// Created only when the web API is enabled in configuration; it stays null otherwise.
        /// </summary>
        private ServiceHost _ServiceHost;

        public CSystemEvent()
        {
            SystemStartingEvent();
        }

        private void SystemStartingEvent()
        {
            // The constructor's only work is this subscription, so creating the object is enough
            // to take part in startup. The delegate held by the singleton handler also keeps this
            // instance reachable.
            CSystemEventHandler.Instance.SystemStarting += new SystemStartingHandler(SystemStarting);
        }

        private bool SystemStarting(object sender)
        {
            return Starting();
        }

        /// <summary>
        /// Each guarded step must return true before the next one runs. A false return goes back to
        /// the event raiser and leaves the system without worker threads and without the started
        /// notification.
        /// </summary>
        private bool Starting()
        {
            if (!LoadConfig())
            {
                return false;
            }
            if (!InitPmsCoreDB())
            {
                return false;
            }
            if (!LoadUserPermission())
            {
                return false;
            }
            if (!LoadCommunicate())
            {
                return false;
            }
            // Its result is not checked, so a disabled web API does not block startup.
            LoadPmsWebApi();
            if (!AnalyzeHistroyData())
            {
                return false;
            }
            // The threads are started only after the database checks and history analysis have
            // run.
            StartTaskFactoryThread();
            StartTaskManagementThread();
            StartDataAnalyzeThread();
            StartInterfaceDataAnaThread();
            StartSaveCarrierInfoThread();
            StartOrderSyncThread();
            // Signaled only after every thread start has been issued; the same true value is then
            // returned to the event raiser.
            CSystemEventHandler.Instance.OnSystemStarted(true);

            return true;
        }

        private bool LoadConfig()
        {
            return true;
        }

        private bool InitPmsCoreDB()
        {
            // Calls Exist on four table checks and reads the database time. The method returns
            // true regardless, so a failure here shows only as an exception propagating out of
            // Starting.
            PmsCoreDB.DBCheck.T_MaterialBinding.Exist();
            PmsCoreDB.DBCheck.T_SignalData.Exist();
            PmsCoreDB.DBCheck.T_MidOrderData.Exist();
            PmsCoreDB.DBCheck.T_HistoryMidOrderData.Exist();

            PmsCoreDB.DBHost.Instance.GetDBTime();

            CSyetemVariables systemvar = new CSyetemVariables();
            return true;
        }

        private bool LoadUserPermission()
        {
            return true;
        }

        private bool LoadCommunicate()
        {
            return true;
        }

        private bool LoadPmsWebApi()
        {
            // When UseWebApi is false nothing is started, and the method still returns true.
            if (CConfigManager.Instance.WebApiConfig.UseWebApi)
            {
                _ServiceHost = new ServiceHost();
                _ServiceHost.StartService(CConfigManager.Instance.WebApiConfig.WebApiPort);

                CLog.Instance.WriteLog("System", string.Format("启动WebApi,端口：{0}", CConfigManager.Instance.WebApiConfig.WebApiPort));
            }
            return true;
        }
        /// <summary>
        /// 运行期间数据分析
        /// </summary>
        private bool AnalyzeHistroyData()
        {
            CHistroyDataAnalyze histroyAnalyze = new CHistroyDataAnalyze();
            return true;
        }

        /// <summary>
        /// 启动任务工厂线程
        /// </summary>
        private bool StartTaskFactoryThread()
        {
            // Background threads do not keep the process alive, so they end with the application
            // and need no shutdown signal.
            _TaskFactoryThread = new Thread(new ThreadStart(TaskFactoryThread));
            _TaskFactoryThread.IsBackground = true;
            _TaskFactoryThread.Start();
            return true;
        }

        private bool StartTaskManagementThread()
        {
            _TaskManagementThread = new Thread(new ThreadStart(TaskManagementThread));
            _TaskManagementThread.IsBackground = true;
            _TaskManagementThread.Start();
            return true;
        }

        private bool StartDataAnalyzeThread()
        {
            _DataAnalyzeThread = new Thread(new ThreadStart(DataAnalyzeThread));
            _DataAnalyzeThread.IsBackground = true;
            _DataAnalyzeThread.Start();
            return true;
        }

        private bool StartInterfaceDataAnaThread()
        {
            _InterfaceDataAnaThread = new Thread(new ThreadStart(InterfaceDataAnaThread));
            _InterfaceDataAnaThread.IsBackground = true;
            _InterfaceDataAnaThread.Start();
            return true;
        }

        private bool StartSaveCarrierInfoThread()
        {
            _SaveCarrierInfoThread = new Thread(new ThreadStart(SaveCarrierInfoThread));
            _SaveCarrierInfoThread.IsBackground = true;
            _SaveCarrierInfoThread.Start();
            return true;
        }

        private bool StartOrderSyncThread()
        {
            // No thread is created here, so OrderSyncThread is never started and _OrderSyncThread
            // remains null.
            return true;
        }

        private void TaskFactoryThread()
        {
            IOrderFactory OrderFactory = null;
            // Dispatch model "1" selects the assist factory; any other value, including null,
            // selects the standard factory. Both are used only through IOrderFactory.
            if (CConfigManager.Instance.SystemConfig.DispatchModel == "1")
            {
                OrderFactory = new COrderFactory_Assist();
            }
            else
            {
                OrderFactory = new COrderFactory();
            }
            CTaskBookFactory TaskBookFactory = new CTaskBookFactory();
            CStepBookFactory StepBookFactory = new CStepBookFactory();

            // The sleep window bounds are parsed once, before the loop and outside its try block,
            // so edits to the times take effect only after a restart. IsStart, by contrast, is
            // reread on every pass.
            TimeSpan start = DateTime.Parse(CConfigManager.Instance.SleepConfig.startTime).TimeOfDay;
            TimeSpan end = DateTime.Parse(CConfigManager.Instance.SleepConfig.endTime).TimeOfDay;

            while (true)
            {
                try
                {
                    TimeSpan now = DateTime.Now.TimeOfDay;
                    if (CConfigManager.Instance.SleepConfig.IsStart)
                    {
                        // The order factory runs only outside the sleep window, with both
                        // boundaries counted as outside. For a window across midnight, start 22:00
                        // and end 06:00: at 23:00 start >= now fails, so there are no orders; at
                        // 10:00 both tests hold, so it runs. For a window within one day, start
                        // 12:00 and end 13:00: at 12:30 neither now <= 12:00 nor now >= 13:00
                        // holds, so it pauses.
                        if (start > end ? (start >= now && now >= end) : (now <= start || now >= end))     //睡眠时段跨零点或不跨零点
                        {
                            OrderFactory.LoopProcess();
                        }
                    }
                    else
                    {
                        OrderFactory.LoopProcess();
                    }
                    // Task-book and step-book processing continue during the sleep window; only
                    // the order factory's pass is skipped.
                    TaskBookFactory.LoopProcess();
                    StepBookFactory.LoopProcess();
                    Thread.Sleep(100);
                }
                catch (Exception ex)
                {
                    // Any exception from a pass is logged with its stack trace under "Error". The
                    // loop then waits 10 s and resumes, so a failing processor is retried instead
                    // of ending the thread.
                    string errorMessage = ex.Message + ex.StackTrace;
                    CLog.Instance.WriteLog("Error",
                            string.Format("TaskFactoryThread：{0}", errorMessage));
                    Thread.Sleep(10000);
                }
            }
        }
        /// <summary>
        /// 任务管理线程
        /// </summary>
        private void TaskManagementThread()
        {
            while (true)
            {
                try
                {
                    // CTaskManagement is a shared singleton, unlike the other workers, which each
                    // build their own processor instance before the loop.
                    CTaskManagement.Instance.LoopProcess();
                    Thread.Sleep(100);
                }
                catch (Exception ex)
                {
                    string errorMessage = ex.Message + ex.StackTrace;
                    CLog.Instance.WriteLog("Error",
                            string.Format("TaskManagementThread：{0}", errorMessage));
                    Thread.Sleep(10000);
                }
            }
        }

        private void DataAnalyzeThread()
        {
            CDataAnalyze dataAnalyze = new CDataAnalyze();
            while (true)
            {
                try
                {
                    dataAnalyze.LoopProcess();
                    Thread.Sleep(100);
                }
                catch (Exception ex)
                {
                    string errorMessage = ex.Message + ex.StackTrace;
                    CLog.Instance.WriteLog("Error",
                            string.Format("DataAnalyzeThread：{0}", errorMessage));
                    Thread.Sleep(10000);
                }
            }
        }

        private void InterfaceDataAnaThread()
        {
            while (true)
            {
                try
                {

                    // The pass does nothing but pause, so this thread only idles every 100 ms, and
                    // its catch block logs nothing.
                    System.Threading.Thread.Sleep(100);
                }
                catch (Exception ex)
                {
                    System.Threading.Thread.Sleep(10000);
                }
            }
        }

        private void SaveCarrierInfoThread()
        {
            CCarrierManagement SaveCarrierInfo = new CCarrierManagement();
            while (true)
            {
                try
                {
                    SaveCarrierInfo.LoopProcess();
                    System.Threading.Thread.Sleep(100);
                }
                catch (Exception ex)
                {
                    string errorMessage = ex.Message + ex.StackTrace;
                    CLog.Instance.WriteLog("Error",
                           string.Format("SaveCarrierInfoThread：{0}", errorMessage));
                    System.Threading.Thread.Sleep(10000);
                }
            }
        }

        private void OrderSyncThread()
        {
            while (true)
            {
                try
                {
                    // Pauses 500 ms per pass. Errors are logged under "SyncOrder" and followed by
                    // a 300000 ms (5 minute) back-off.
                    System.Threading.Thread.Sleep(500);
                }
                catch (Exception ex)
                {
                    string ErrMessage = ex.Message + ex.StackTrace;
                    CLog.Instance.WriteLog("SyncOrder", ErrMessage);
                    System.Threading.Thread.Sleep(300000);
                }

            }
        }
    }
}
