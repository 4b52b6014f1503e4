/*
 * Runs daily housekeeping each time LoopProcess is called. Each call stamps a lock row in the
 * database with the server time, then prunes old log files and old history rows. Log pruning and
 * history pruning each keep a date and a done flag, so after a successful pass their work runs at
 * most once per calendar day. A pass that throws leaves its flag clear, so the next call retries
 * it. Retention periods are read from the system configuration when an instance is constructed.
 */
using System;

using System.IO;

namespace Pms.BussinessLibrary.DataAnalyze
{
    public class CDataAnalyze
    {
        /// <summary>
        /// Both log folders sit under PMS next to the assembly that contains CLog: PMS/Log holds
        /// current logs and PMS/HisLog holds older logs.
        /// </summary>
        private static readonly string m_strDirLog = Path.Combine(Path.GetDirectoryName(typeof(CaltaRel.SystemLog.CLog).Assembly.Location), "PMS", "Log");
        private static readonly string m_strHisDirLog = Path.Combine(Path.GetDirectoryName(typeof(CaltaRel.SystemLog.CLog).Assembly.Location), "PMS", "HisLog");
        /// <summary>
        /// This field starts at DateTime.MinValue while the flag starts set, so the first
        /// DeleteHistoryData call deletes nothing. That call only sees MinValue differ from today
        /// and clears the flag, so deletion happens on the second call.
        /// </summary>
        private DateTime historyTaskDataLastDeleteDay;
        private bool historyTaskDataDeleteFlag = true;

        /// <summary>
        /// Starting at today with the flag false makes the first DeleteLog call prune at once.
        /// </summary>
        private DateTime m_LogLastDeleteTime = System.DateTime.Today;
        private bool m_LogDeleteFlag = false;
        /// <summary>
        /// These are static, so all instances share them; the constructor overwrites the defaults
        /// of 15 and 30 with configured values.
        /// </summary>
        private static double LogSaveDays = 15;
        private static double HistoryDataSaveDays = 30;
        public CDataAnalyze()
        {
            LogSaveDays = Pms.Common.SystemConfig.CConfigManager.Instance.SystemConfig.LogSaveDays;
            HistoryDataSaveDays = Pms.Common.SystemConfig.CConfigManager.Instance.SystemConfig.historyDataSaveDays;
        }
        public void LoopProcess()
        {
            // UpdateSystemflag sits outside any try block, so if it throws, this call skips both
            // deletions.
            UpdateSystemflag();

            DeleteLog();

            DeleteHistoryData();
        }


        private void DeleteHistoryData()
        {
            try
            {
                if (!historyTaskDataDeleteFlag)
                {
                    string sParam;
                    string sWhere;
                    DateTime timeParam;

                    // The cutoff is midnight today minus the configured days. With 30, rows
                    // stamped before midnight thirty days back are removed; a fractional value
                    // such as 1.5 moves the cutoff to noon two days back.
                    timeParam = DateTime.Today;
                    timeParam = timeParam.AddDays(-HistoryDataSaveDays);
                    sParam = timeParam.ToString("yyyy-MM-dd HH:mm:ss");

                    // Each table is filtered on its own timestamp column and compared with the
                    // cutoff text in yyyy-MM-dd HH:mm:ss form.
                    sWhere = " [CalledTime] < '" + sParam + "'";
                    PmsCoreDB.DBHost.Instance.HistoryOrderData.DeleteByWhere(sWhere);

                    sWhere = " [CreateTime] < '" + sParam + "'";
                    PmsCoreDB.DBHost.Instance.HistoryTaskBook.DeleteByWhere(sWhere);

                    sWhere = " [CreateTime] < '" + sParam + "'";
                    PmsCoreDB.DBHost.Instance.HistoryStepBook.DeleteByWhere(sWhere);

                    sWhere = " [CreateTime] < '" + sParam + "'";
                    PmsCoreDB.DBHost.Instance.HistoryMidOrderData.DeleteByWhere(sWhere);

                    sWhere = " [OperateTime] < '" + sParam + "'";
                    PmsCoreDB.DBHost.Instance.OperationLog.DeleteByWhere(sWhere);

                    // These lines run only when all five deletes succeed; an exception skips them,
                    // so the flag stays clear and the next call tries again.
                    historyTaskDataLastDeleteDay = System.DateTime.Today;
                    historyTaskDataDeleteFlag = true;

                }

                // Once the date has moved past the last run, the flag clears and the next call
                // deletes again.
                if (!historyTaskDataLastDeleteDay.Equals(System.DateTime.Today))
                {
                    historyTaskDataDeleteFlag = false;
                }

            }
            catch (Exception e)
            {
                string strTemp = @"数据删除异常：" + e.Message + e.StackTrace;
                ProjectManagingSystem.CAgvsInterface.AppendDebug("Error",strTemp);
            }
        }


        private void UpdateSystemflag()
        {
            // The row keyed "VLock" keeps the latest database-server time in ProVer and is
            // refreshed on every loop; if the row is absent it is created with the same value.
            PmsCoreDB.Model.PMS_sys_DBVersion Model =  PmsCoreDB.DBHost.Instance.DBVersion.GetModel("VLock");
            if (null != Model)
            {
                Model.ProVer = PmsCoreDB.DBHost.Instance.GetDBTime().ToString("yyyy-MM-dd HH:mm:ss");
                PmsCoreDB.DBHost.Instance.DBVersion.Update(Model);
            }
            else
            {
                PmsCoreDB.Model.PMS_sys_DBVersion NewModel = new PmsCoreDB.Model.PMS_sys_DBVersion();
                NewModel.Version = "VLock";
                NewModel.ProVer = PmsCoreDB.DBHost.Instance.GetDBTime().ToString("yyyy-MM-dd HH:mm:ss");
                NewModel.Remark = "用来控制多台电脑不同时使用同一数据库！";
                PmsCoreDB.DBHost.Instance.DBVersion.Add(NewModel);
            }

        }

        private void DeleteLog()
        {
            try
            {
                // A new day clears the flag so pruning runs once more.
                if (!m_LogLastDeleteTime.Equals(System.DateTime.Today))
                {
                    m_LogDeleteFlag = false;
                }
                if (!m_LogDeleteFlag)
                {
                    // Missing folders are created so that GetFiles has a folder to list.
                    DirectoryInfo dir = new DirectoryInfo(m_strDirLog);
                    if (!dir.Exists)
                    {
                        var diCreate = new DirectoryInfo(m_strDirLog);
                        diCreate.Create();
                    }

                    foreach (var fileInfo in dir.GetFiles())
                    {
                        // Age is measured from the last write. With LogSaveDays 15, a file last
                        // written 15.5 days ago is deleted and one written exactly 15 days ago is
                        // kept.
                        double Days = (DateTime.Now - fileInfo.LastWriteTime).TotalDays;
                        if (Days > LogSaveDays)
                            fileInfo.Delete();
                    }



                    DirectoryInfo hisDir = new DirectoryInfo(m_strHisDirLog);
                    if (!hisDir.Exists)
                    {
                        var diCreate = new DirectoryInfo(m_strHisDirLog);
                        diCreate.Create();
                    }
                    // The history folder is pruned with the same LogSaveDays limit, not
                    // HistoryDataSaveDays.
                    foreach (var fileInfo in hisDir.GetFiles())
                    {
                        double Days = (DateTime.Now - fileInfo.LastWriteTime).TotalDays;
                        if (Days > LogSaveDays)
                            fileInfo.Delete();
                    }
                    // The run is marked done only after both folders are processed; a failure on
                    // any file leaves the flag clear for a retry on the next call.
                    m_LogLastDeleteTime = System.DateTime.Today;
                    m_LogDeleteFlag = true;
                }
            }
            catch (Exception e)
            {
                string strTemp = @"日志删除异常：" + e.Message + e.StackTrace;
                ProjectManagingSystem.CAgvsInterface.AppendDebug("Error",strTemp);
            }
        }


    }
}
