/*
 * Writes timestamped lines to daily text logs beside the executing assembly and rolls large logs
 * into a history folder. Instance builds one object under a lock and runs Init, which replaces the
 * folder paths before any write. WriteLog appends to the live file until it passes 1 MB; it then
 * hands the file's text plus the new entry to DelBakFile and empties the live file. DelBakFile
 * appends to the newest history file for that log name, or starts a new timestamped one, and drops
 * the oldest when there are too many. One process-wide mutex serialises the file writes.
 */
using System;
using System.Threading;
using System.IO;
using System.Collections.Generic;
using System.Reflection;

namespace CaltaRel.SystemLog
{

    public class CLog
    {
        private static CLog m_instance = null;

        private static readonly int FILE_LENGTH = 1024 * 1024;   //文本文件大小的限制 1M  
        /// <summary>
        /// Size above which the newest history file takes no more appends; public and mutable, so
        /// callers can change it at runtime.
        /// </summary>
        public static int FILE_BACK_LENGTH = 5 * 1024 * 1024;

        /// <summary>
        /// Passed as n to DelBakFile; in effect each log name keeps at most this many history files
        /// plus one.
        /// </summary>
        private static readonly int MAX_NUMBER_FILE = 5;   //文本文件的个数限制  

        /// <summary>
        /// Unnamed, so it orders threads within this process only, not other processes using the
        /// same folders.
        /// </summary>
        private static Mutex m_MutexSection = new Mutex();
        private static Object m_instanceSyncLock = new Object();
        /// <summary>
        /// Defaults only; Init overwrites both paths when Instance creates the object.
        /// </summary>
        string strDir = AppDomain.CurrentDomain.BaseDirectory + @"Plugins\PMS\Log";
        string strBakDir = AppDomain.CurrentDomain.BaseDirectory + @"Plugins\PMS\HisLog";
        /// <summary>
        /// Scratch list of history file names, cleared and refilled by each DelBakFile call and
        /// then sorted, so index 0 is the oldest name and the last is the newest.
        /// </summary>
        public List<string> mFileList = new List<string>();
        /// <summary>
        /// Display width of the prefix column in WriteTaskLog.
        /// </summary>
        private const int _nFront = 26;

        private CLog()
        {
        }

        private void Init()
        {
            // Bases both folders on the executing assembly's directory: a DLL in X\Plugins gives
            // X\Plugins\PMS\Log and X\Plugins\PMS\HisLog.
            string path = Assembly.GetExecutingAssembly().Location;
            FileInfo file = new FileInfo(path);
            string folder = file.DirectoryName;

            strDir = Path.Combine(folder, "PMS", "Log");
            strBakDir = Path.Combine(folder, "PMS", "HisLog");
        }

        public static CLog Instance
        {
            get
            {
                // Taking the lock on every get keeps creation and Init to a single run when
                // threads race on first use.
                lock (m_instanceSyncLock)
                {
                    if (m_instance == null)
                    {
                        m_instance = new CLog();
                        m_instance.Init();
                    }

                    return m_instance;
                }
            }
        }

        public void WriteTaskLog(string strFront, string strMsg)
        {
            // Bytes beyond the character count stand for the extra width of wide characters: if
            // two characters encode to four bytes, the width is 26 - (4 - 2) = 24, so the colon
            // lines up with ASCII prefixes. A longer prefix is left unpadded; a width below zero
            // makes PadRight throw.
            int nChineseCount = System.Text.Encoding.Default.GetByteCount(strFront);
            string strNew = strFront.PadRight(_nFront - (nChineseCount - strFront.Length)) + ":" + strMsg;
            WriteLog("Task", strNew);
        }

        public void WriteLog(string uFileName, string fileContext)
        {
            // The day's date in yyyy-MM-dd form starts a fresh file per name each day, and this
            // dated name is also the ID matched in history file names.
            uFileName += DateTime.Today.ToString("yyyy-MM-dd");

            fileContext = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss:fff") + ": " + fileContext;//当前精确到毫秒

            DirectoryInfo df = new DirectoryInfo(strDir);
            if (!df.Exists)
            {
                CreateDir(strDir);
            }
            String fileName = uFileName + ".txt";
            String filefullpath = strDir + "/" + fileName;
            FileInfo fi = new FileInfo(filefullpath);
            // On rollover the new entry skips the live file and goes to history with the old text.
            // The mutex is released after the catch, so an exception here does not leave it held.
            if (fi.Exists && fi.Length > FILE_LENGTH)
            {
                m_MutexSection.WaitOne();

                try
                {
                    DirectoryInfo bakdir = new DirectoryInfo(strBakDir);
                    if (!bakdir.Exists)
                    {
                        CreateDir(strBakDir);
                    }

                    string preStr = File.ReadAllText(filefullpath);
                    preStr += fileContext;

                    DelBakFile(MAX_NUMBER_FILE, uFileName, preStr);

                    // Reached only if DelBakFile did not throw, so a failed history write leaves
                    // the live file as it was.
                    File.WriteAllText(filefullpath, "");
                }
                catch (Exception err)
                {
                    Console.Write(err.ToString());
                }

                m_MutexSection.ReleaseMutex();
            }
            else
            {
                try
                {
                    // AppendText creates a missing file, so both helpers write the same way;
                    // CreateMyFile passes errors to the catch below, while AppendMyText handles
                    // its own.
                    if (!fi.Exists)
                    {
                        CreateMyFile(uFileName, fileContext);
                    }
                    else
                    {
                        AppendMyText(uFileName, fileContext);
                    }
                }
                catch (Exception err)
                {
                    Console.Write(err.ToString());
                }
            }
        }

        private void CreateMyFile(string uFileName, string fileContext)
        {
            m_MutexSection.WaitOne();
            try
            {
                FileInfo fi = new FileInfo(strDir + "/" + uFileName + ".txt");
                using (StreamWriter sw = fi.AppendText())
                    sw.WriteLine(fileContext);
            }
            finally
            {
                m_MutexSection.ReleaseMutex();
            }
        }

        private void AppendMyText(string uFileName, string fileContext)
        {
            m_MutexSection.WaitOne();
            try
            {
                FileInfo fi = new FileInfo(strDir + "/" + uFileName + ".txt");
                using (StreamWriter sw = fi.AppendText())
                    sw.WriteLine(fileContext);
            }
            catch (Exception err)
            {
                Console.Write(err.ToString());
            }

            m_MutexSection.ReleaseMutex();
        }

        private string GetSysTime()
        {
            // Builds a yyyyMMddHHmmss stamp with zero-padded parts, so 9 becomes "09"; history
            // names start with it, so sorting names orders files by creation time.
            string strFileName = "";

            strFileName = DateTime.Now.Year.ToString();
            if (DateTime.Now.Month < 10)
            {
                strFileName += ("0" + DateTime.Now.Month.ToString());
            }
            else
            {
                strFileName += DateTime.Now.Month.ToString();
            }

            if (DateTime.Now.Day < 10)
            {
                strFileName += ("0" + DateTime.Now.Day.ToString());
            }
            else
            {
                strFileName += DateTime.Now.Day.ToString();
            }

            if (DateTime.Now.Hour < 10)
            {
                strFileName += ("0" + DateTime.Now.Hour.ToString());
            }
            else
            {
                strFileName += DateTime.Now.Hour.ToString();
            }

            if (DateTime.Now.Minute < 10)
            {
                strFileName += ("0" + DateTime.Now.Minute.ToString());
            }
            else
            {
                strFileName += DateTime.Now.Minute.ToString();
            }

            if (DateTime.Now.Second < 10)
            {
                strFileName += ("0" + DateTime.Now.Second.ToString());
            }
            else
            {
                strFileName += DateTime.Now.Second.ToString();
            }
            return strFileName;
        }

        private void CreateDir(string directory)
        {
            DirectoryInfo df = new DirectoryInfo(directory);
            df.Create();
        }

        private void DelBakFile(int n, string ID, string strText)
        {
            // Needs strBakDir to exist, which WriteLog ensures, and runs under the mutex WriteLog
            // holds. Trace with n = 5: six files with the newest over FILE_BACK_LENGTH deletes the
            // oldest and recurses; the rescan finds five, the newest is still too big, so a new
            // file is made and six remain.
            mFileList.Clear();
            string bakfilename = strBakDir + "/";

            int num = GetBakFileNum(ID);
            mFileList.Sort();

            if (num > n)
            {
                string lastPath = bakfilename + mFileList[num - 1];

                FileInfo fi = new FileInfo(lastPath);
                if (fi.Length > FILE_BACK_LENGTH)
                {
                    bakfilename += mFileList[0];

                    FileInfo fi1 = new FileInfo(bakfilename);
                    fi1.Delete();

                    // The recursive call clears and rescans, so the list reflects the deletion.
                    DelBakFile(n, ID, strText);
                }
                else
                {
                    bakfilename += mFileList[num - 1];

                    File.AppendAllText(bakfilename, strText);
                }
            }
            else if (num == 0)
            {
                // Names follow stamp_ID_.txt; the underscores around the ID are what GetBakFileNum
                // matches.
                string filename = strBakDir + "/";
                filename += GetSysTime();
                filename += "_" + ID;
                filename += "_";
                filename += ".txt";

                FileInfo fi1 = new FileInfo(filename);
                using (StreamWriter sw = fi1.CreateText())
                    sw.Write(strText);
            }
            else if (num > 0 && !(num > n))
            {
                string lastPath = bakfilename + mFileList[num - 1];

                FileInfo fi = new FileInfo(lastPath);
                if (fi.Length > FILE_BACK_LENGTH)
                {
                    string filename = strBakDir + "/";
                    filename += GetSysTime();
                    filename += "_" + ID;
                    filename += "_";
                    filename += ".txt";

                    FileInfo fi1 = new FileInfo(filename);
                    using (StreamWriter sw = fi1.CreateText())
                        sw.Write(strText);
                }
                else
                {
                    File.AppendAllText(lastPath, strText);
                }
            }
        }

        private int GetBakFileNum(string ID)
        {
            // Counts .txt files whose names contain _ID_, adding each to mFileList; subfolders are
            // skipped. It never clears the list, so DelBakFile does that first.
            int num = 0;

            DirectoryInfo path = new DirectoryInfo(strBakDir);
            string str = @"_" + ID + @"_";

            foreach (FileSystemInfo i in path.GetFileSystemInfos())
            {
                if (i is FileInfo && i.Extension == ".txt")
                {
                    if (i.Name.Contains(str))
                    {
                        mFileList.Add(i.Name);
                        num++;
                    }
                }
            }

            return num;
        }
    }
}
