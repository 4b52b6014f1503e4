/*
 * Writes timestamped lines into per-name text files under Plugins/MixTraffic/Log and rolls them
 * over into Plugins/MixTraffic/HisLog. WriteLog appends to <name>.txt while the file is at most 5
 * MiB. Past that size, the file's whole contents plus the new entry go to DelBakFile, which either
 * appends them to the newest backup for that name or starts a new timestamped backup, and the
 * active file is then emptied. GetBakFileNum fills mFileList for DelBakFile, so it must run before
 * that list is read. A process-local mutex serializes file access across threads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Threading;

namespace MixTraffic
{
    public class CLog
    {
        /// <summary>
        /// Lazily created shared instance. The constructor is public, so other instances can exist,
        /// but all of them share the static mutex and directories.
        /// </summary>
        private static CLog m_instance;

        /// <summary>
        /// Backup names that match the name being rolled over. DelBakFile clears the list and
        /// GetBakFileNum refills it, so it only describes the most recent rollover.
        /// </summary>
        public List<string> mFileList = new List<string>();

        /// <summary>
        /// An active file larger than this rolls into backups. A backup larger than
        /// FILE_BACK_LENGTH is no longer appended to. Once a name has more than MAX_NUMBER_FILE
        /// backups and its newest one is full, the oldest backup is deleted.
        /// </summary>
        private static readonly int FILE_LENGTH = 5 * 1024 * 1024;
        private static readonly int FILE_BACK_LENGTH = 15 * 1024 * 1024;
        private static readonly int MAX_NUMBER_FILE = 150;
        private static readonly string strDir = AppDomain.CurrentDomain.BaseDirectory + "Plugins/MixTraffic/Log";
        private static readonly string strBakDir = AppDomain.CurrentDomain.BaseDirectory + "Plugins/MixTraffic/HisLog";

        /// <summary>
        /// Unnamed mutex, so it only serializes threads within this process. Each WaitOne is
        /// released on the same thread, as Mutex requires.
        /// </summary>
        private static Mutex m_MutexSection = new Mutex();
        private static object m_instanceSyncLock = new object();

        public CLog()
        {

        }

        public static CLog Instance
        {
            get
            {
                // Holding the lock makes the null check and the creation one step, so concurrent
                // first callers all get the same instance.
                lock (m_instanceSyncLock)
                {
                    if (m_instance == null)
                    {
                        m_instance = new CLog();
                    }

                    return m_instance;
                }
            }
        }

        public void WriteTaskLog(string strFront, string strMsg)
        {
            int realcount = System.Text.Encoding.Default.GetByteCount(strFront);
            // Pads the prefix to 26 columns, counting bytes in Encoding.Default so a two-byte
            // character counts twice. Example: "abc" pads to 26 characters. A prefix of two 2-byte
            // characters has 4 bytes, 2 more than its length, so it pads to 24 characters. Wider
            // prefixes are left as they are.
            string strResult = strFront.PadRight(26 - (realcount - strFront.Length), ' ') + ":" + strMsg;
            WriteLog("Task", strResult);
        }

        public void WriteLog(string uFileName, string fileContext)
        {
            fileContext = DateTime.Now.ToString() + ": " + fileContext;
            DirectoryInfo di = new DirectoryInfo(strDir);
            FileInfo fi;

            if (!di.Exists)
            {
                CreateDir(strDir);
            }
            string sFileName = uFileName + ".txt";
            string destFilePath = strDir + "/" + sFileName;
            fi = new FileInfo(destFilePath);
            //Check file size
            if (!fi.Exists || fi.Length <= FILE_LENGTH)
            {
                try
                {
                    if (!fi.Exists)
                    {
                        CreateMyFile(uFileName, fileContext);
                    }

                    else
                    {
                        AppendMyText(uFileName, fileContext);
                    }
                }
                catch (Exception exp)
                {
                    Console.Write(exp.ToString());
                }

            }
            else
            {
                m_MutexSection.WaitOne();
                try
                {
                    DirectoryInfo dibackup = new DirectoryInfo(strBakDir);

                    if (!dibackup.Exists)
                    {
                        CreateDir(strBakDir);
                    }

                    // Reads the full active file and adds the new entry so nothing is lost in the
                    // rollover. The file is then emptied rather than deleted, so the next call
                    // finds a file of length 0 and takes the append path.
                    string sFileContext = File.ReadAllText(destFilePath);
                    sFileContext += fileContext;
                    DelBakFile(MAX_NUMBER_FILE, uFileName, sFileContext);
                    File.WriteAllText(destFilePath,"");


                }
                catch (Exception exp)
                {
                    Console.Write(exp.ToString());
                }
                m_MutexSection.ReleaseMutex();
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
            catch (Exception exp)
            {
                Console.Write(exp.ToString());
            }
            m_MutexSection.ReleaseMutex();
        }

        /// <summary>
        /// Builds a 14-digit yyyyMMddHHmmss stamp, zero-padding each field below 10 (minute 9
        /// becomes "09"). Backup names start with this stamp.
        /// </summary>
        private string GetSysTime()
        {
            string sysTime = "";

            //add current year
            sysTime = DateTime.Now.Year.ToString();

            //add current month
            //if current month is 1 - 9, add a '0' in front.
            if (int.Parse(DateTime.Now.Month.ToString()) < 10)
                sysTime += "0" + DateTime.Now.Month.ToString();
            else
                sysTime += DateTime.Now.Month.ToString();
            //add current day:
            if (int.Parse(DateTime.Now.Day.ToString()) < 10)
                sysTime += "0" + DateTime.Now.Day.ToString();
            else
                sysTime += DateTime.Now.Day.ToString();

            //add current hour 
            if (int.Parse(DateTime.Now.Hour.ToString()) < 10)
                sysTime += "0" + DateTime.Now.Hour.ToString();
            else
                sysTime += DateTime.Now.Hour.ToString();

            //add current min
            if (int.Parse(DateTime.Now.Minute.ToString()) < 10)
                sysTime += "0" + DateTime.Now.Minute.ToString();
            else
                sysTime += DateTime.Now.Minute.ToString();

            //add current sec
            if (int.Parse(DateTime.Now.Second.ToString()) < 10)
                sysTime += "0" + DateTime.Now.Second.ToString();
            else
                sysTime += DateTime.Now.Second.ToString();


            return sysTime;
        }

        private void CreateDir(string directory)
        {
            DirectoryInfo di = new DirectoryInfo(directory);
            di.Create();
        }

        /// <summary>
        /// Chooses where strText goes from the number of backups for ID and the size of the newest
        /// one. With no backups, it creates a new file. With 1 to n backups, it appends to the
        /// newest unless that file is over 15 MiB, in which case it starts a new file. With more
        /// than n backups, it deletes the oldest and retries if the newest is full, and otherwise
        /// appends to the newest.
        /// </summary>
        private void DelBakFile(Int32 n, string ID, string strText)
        {
            // Must be cleared first because GetBakFileNum only adds to the list, and the recursive
            // call scans the directory again.
            mFileList.Clear();

            string destPath = strBakDir + "/";

            int num = GetBakFileNum(ID);

            // For names created here, the timestamp prefix makes this sort put the oldest backup
            // at index 0 and the newest at num - 1.
            mFileList.Sort();

            if (num > n)
            {
                string tepFile = @destPath + mFileList[num - 1];
                FileInfo fi = new FileInfo(@tepFile);
                if (fi.Length > FILE_BACK_LENGTH)
                {
                    destPath += mFileList[0];
                    FileInfo fidstFile = new FileInfo(@destPath);
                    fidstFile.Delete();
                    // Example with n = 150: 151 backups and a full newest file delete the oldest.
                    // The retry then counts 150, and because the newest is still full, a new file
                    // is started.
                    DelBakFile(n, ID, strText);
                }
                else
                {

                    destPath += mFileList[num - 1];
                    System.IO.File.AppendAllText(destPath, strText);
                }

            }
            else if (num == 0)
            {
                // New names have the form <stamp>_<ID>_.txt. Each therefore contains "_ID_" and is
                // found by GetBakFileNum.
                string strBak = strBakDir + "/";
                //record time 
                strBak += GetSysTime();
                //connect ID together 
                strBak += "_" + ID;
                //add ".txt"
                strBak += "_";
                strBak += ".txt";

                FileInfo fi = new FileInfo(@strBak);
                using (StreamWriter sw = fi.CreateText())
                    sw.Write(strText);
            }
            else if (num > 0 && num <= n)
            {
                string tepFile = @destPath + mFileList[num - 1];
                FileInfo fi = new FileInfo(@tepFile);
                if (fi.Length > FILE_BACK_LENGTH)
                {
                    string strBak = strBakDir + "/";
                    //record time 
                    strBak += GetSysTime();
                    //connect ID together 
                    strBak += "_" + ID;
                    //add ".txt"
                    strBak += "_";
                    strBak += ".txt";

                    FileInfo fin = new FileInfo(@strBak);
                    using (StreamWriter sw = fin.CreateText())
                        sw.Write(strText);
                }
                else
                {
                    System.IO.File.AppendAllText(tepFile, strText);
                }
            }
        }
        /// <summary>
        /// Counts .txt files in HisLog whose names contain "_ID_" and adds each name to mFileList.
        /// The delimiters keep ID "Task" from matching "_TaskA_". HisLog must already exist;
        /// WriteLog creates it before calling DelBakFile.
        /// </summary>
        private int GetBakFileNum(string ID)
        {
            int iCount = 0;

            DirectoryInfo di = new DirectoryInfo(strBakDir);
            string sID = "_" + ID.ToString() + "_";
            foreach (FileSystemInfo fi in di.GetFileSystemInfos())
            {
                if ((fi is FileInfo) && (fi.Extension == ".txt"))
                {
                    if (fi.Name.Contains(sID))
                    {
                        mFileList.Add(fi.Name);
                        ++iCount;
                    }
                }
            }

            return iCount;
        }
    }
}
