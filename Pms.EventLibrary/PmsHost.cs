/*
 * Starts the event system: it confirms the database exists, refuses to run while another machine
 * appears active on the same database, then loads three plugin assemblies from this library's
 * folder and creates and initialises every public concrete IPmsEvent type in them. The start check
 * runs before any plugin loads. Assemblies load in the fixed order user, standard, system, so
 * handlers they subscribe on shared events run in that order.
 */
using System;
using System.IO;
using System.Reflection;
using PmsCoreDB;
using PmsCoreDB.Model;
using System.Windows.Forms;
using System.Diagnostics;
using System.Linq;

namespace Pms.EventLibrary
{
    public class PmsEventHost
    {
        /// <summary>
        /// Set by LoadDLLPath; while it is still empty, Path.Combine yields the bare file name,
        /// which File.Exists resolves against the current directory.
        /// </summary>
        private string _DLLPath = "";

        public PmsEventHost()
        {

        }

        /// <summary>
        /// Returns false only when the database is missing; otherwise it returns true, even when
        /// the start check has already shown its refusal and killed processes.
        /// </summary>
        public bool Initial(out string strMsg)
        {
            strMsg = "";
            if (!PmsCoreDB.DBCheck.PmsDB.Exist())
            {
                strMsg = "数据库不存在";
                return false;
            }

            SystemStartCheack();
            InitialPlugins();

            return true;
        }

        /// <summary>
        /// 系统运行检测
        /// </summary>
        private void SystemStartCheack()
        {
            bool bRes = false;
            PMS_sys_DBVersion dbVersion = DBHost.Instance.DBVersion.GetModel("VLock");
            if (dbVersion != null)
            {
                DateTime oldTime;
                if (DateTime.TryParse(dbVersion.ProVer, out oldTime))
                {
                    // Age of the stored lock time measured on the database clock. For example, a
                    // time stored 10 seconds ago gives 10 > 5 and the start is allowed, while 3
                    // seconds gives a refusal. A ProVer that does not parse as a time also leaves
                    // bRes false.
                    double iSecond = (DBHost.Instance.GetDBTime() - oldTime).TotalSeconds;
                    if (iSecond > 5)
                    {
                        bRes = true;
                    }
                }
            }
            else
            {
                // First run on this database: creates the "VLock" row stamped with database time
                // at second precision, in a format TryParse reads back later, and allows the
                // start.
                dbVersion = new PMS_sys_DBVersion();
                dbVersion.Version = "VLock";
                dbVersion.ProVer = DBHost.Instance.GetDBTime().ToString("yyyy-MM-dd HH:mm:ss");
                dbVersion.Remark = "用来控制多台电脑不同时使用同一数据库！";
                DBHost.Instance.DBVersion.Add(dbVersion);
                bRes = true;
            }

            if (!bRes)
            {
                MessageBox.Show("已有某台电脑打开系统，不允许同时运行多套程序！");
                // Kills every process that shares the current process name, and that includes this
                // process itself.
                var processes = Process.GetProcesses();
                var curProcess = Process.GetCurrentProcess();
                for (int i = 0; i < processes.Count(); i++)
                {
                    if (processes[i].ProcessName == curProcess.ProcessName)
                    {
                        processes[i].Kill();
                    }
                }
            } 
        }

        private void InitialPlugins()
        {
            //加载所有的DLL
            LoadDLLPath();
            LoadUserEvent();
            LoadStandEvent();
            LoadSystemEvent();
        }

        #region 载入动态库

        private void LoadDLLPath()
        {
            string strLocation = System.Reflection.Assembly.GetExecutingAssembly().Location;
            FileInfo FileInfo = new FileInfo(strLocation);
            _DLLPath = FileInfo.DirectoryName;
        }

        private void LoadUserEvent()
        {
            string FileNames = System.IO.Path.Combine(_DLLPath, "Pms.UserEvent.dll");
            LoadDLLEvent(FileNames);
        }

        private void LoadSystemEvent()
        {
            string FileNames = System.IO.Path.Combine(_DLLPath, "Pms.SystemEvent.dll");
            LoadDLLEvent(FileNames);
        }

        private void LoadStandEvent()
        {
            string FileNames = System.IO.Path.Combine(_DLLPath, "Pms.StandEvent.dll");
            LoadDLLEvent(FileNames);
        }

        private void LoadDLLEvent(string FileNames)
        {
            if (File.Exists(FileNames))
            {
                Assembly objAssembly = Assembly.UnsafeLoadFrom(FileNames);
                Type[] dllTypes;
                try
                {
                    // If the exported types cannot be read, the whole assembly is skipped.
                    dllTypes = objAssembly.GetExportedTypes();
                }
                catch (Exception)
                {
                    return;
                }

                foreach (var type in dllTypes
                             .Where(t => typeof(IPmsEvent).IsAssignableFrom(t) && !t.IsAbstract && t.IsPublic))
                {
                    IPmsEvent Item = null;
                    try
                    {
                        // Requires a public parameterless constructor; a type whose construction
                        // throws is skipped and the rest still load. Construction runs before
                        // Initial, so any subscriptions made in a constructor already exist when
                        // Initial runs.
                        Item = Activator.CreateInstance(type) as IPmsEvent;
                    }
                    catch (Exception)
                    {
                        continue;
                    }

                    if (Item != null)
                    {
                        Item.Initial();
                    }
                }
            }
        }

        #endregion
    }
}
