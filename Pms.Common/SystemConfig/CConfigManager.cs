/*
 * Loads three XML settings objects (system, Web API, sleep) from a PMS\Config folder beside the
 * executing assembly, and keeps them in a lazily created singleton guarded by a lock. Init must
 * run first: it fixes the folder and file paths, then writes defaults for each missing file or
 * reads the existing one, and on success saves the object back. Read and write errors are logged
 * through CLog and swallowed. CSystemConfig, CSleepConfig, Assist and CWebApiConfig only hold
 * public fields, which XmlSerializer maps to XML elements.
 */
using CaltaRel.SystemLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using System.Reflection;

namespace Pms.Common.SystemConfig
{
    public class CConfigManager
    {
        /// <summary>
        /// Created on the first Instance read. m_instanceSyncLock has a static initializer, so it
        /// exists before Instance is first used, even though it is declared at the bottom of the
        /// class.
        /// </summary>
        private static CConfigManager m_instance;
        /// <summary>
        /// Every read takes the lock, not only the first, so concurrent first reads still create
        /// exactly one manager.
        /// </summary>
        public static CConfigManager Instance
        {
            get
            {
                lock (m_instanceSyncLock)
                {
                    if (m_instance == null)
                    {
                        m_instance = new CConfigManager();
                    }
                    return m_instance;
                }
            }
        }

        /// <summary>
        /// 系统设置
        /// </summary>
        private CSystemConfig _SystemConfig = new CSystemConfig();

        /// <summary>
        /// WebAPI设置
        /// </summary>
        private CWebApiConfig _WebApiConfig = new CWebApiConfig();

        /// <summary>
        /// 睡眠时间配置
        /// </summary>
        private CSleepConfig _SleepConfig = new CSleepConfig();

        /// <summary>
        /// configs 文件夹
        /// </summary>
        private string m_strPath = AppDomain.CurrentDomain.BaseDirectory + "Plugins\\PMS\\Config";

        /// <summary>
        /// 系统设置文件路径
        /// </summary>
        private string _SystemConfigFilePath = "";
        /// <summary>
        /// WebApi设置文件路径
        /// </summary>
        private string _WebApiConfigFilePath = "";
        /// <summary>
        /// 睡眠时间设置文件路径
        /// </summary>
        private string _SleepConfigFilePath = "";


        /// <summary>
        /// These return the object currently held. A successful InitXxx replaces it with a new
        /// instance, so a reference taken before Init keeps pointing at the old default object.
        /// </summary>
        public CWebApiConfig WebApiConfig
        {
            get
            {
                return _WebApiConfig;
            }
        }
        public CSystemConfig SystemConfig
        {
            get
            {
                return _SystemConfig;
            }
        }
        public CSleepConfig SleepConfig
        {
            get { return _SleepConfig; }
        }

        /// <summary>
        /// Private, so Instance is the only way to get the manager.
        /// </summary>
        private CConfigManager()
        {
        }
        /// <summary>
        /// Only InitConfigPath sets the file paths, so it must come before InitConfig and before
        /// any Init or Save method is called on its own. Calling Init again recomputes the paths
        /// and reloads all three files.
        /// </summary>
        public void Init()
        {
            InitConfigPath();
            InitConfig();
        }
        /// <summary>
        /// Each file is handled on its own, so a broken system file does not stop the Web API and
        /// sleep files from loading.
        /// </summary>
        private void InitConfig()
        {
            // The object is saved after a successful read as well. This rewrites the file in
            // serializer layout, adds fields missing from it with their defaults, and persists the
            // HisLogSize correction.
            if (InitSystemConfig())     //读取失败时不以默认值覆盖原文件
                SaveSystemConfig();

            if (InitWebApiConfig())
                SaveWebApiConfig();

            if (InitSleepConfig())
                SaveSleepConfig();
        }
        /// <summary>
        /// 初始化路径
        /// </summary>
        private void InitConfigPath()
        {
            //获取当前程序集所在路径
            string filePath = System.Reflection.Assembly.GetExecutingAssembly().Location;
            // FileInfo.DirectoryName gives the folder holding the assembly. The PMS\Config
            // subfolder under it replaces the BaseDirectory-based value that m_strPath starts
            // with.
            FileInfo fileInfo = new FileInfo(filePath);
            string FolderName = fileInfo.DirectoryName;//获取程序集所在的文件夹
            m_strPath = Path.Combine(FolderName, "PMS", "Config");
            // CreateDirectory also creates any missing parent folders and does nothing if the
            // folder exists, so the later StreamWriter calls find it.
            Directory.CreateDirectory(m_strPath);
            _WebApiConfigFilePath = Path.Combine(m_strPath, "WebApiConfig.xml");
            _SystemConfigFilePath = Path.Combine(m_strPath, "SystemConfig.xml");
            _SleepConfigFilePath = Path.Combine(m_strPath, "SleepConfig.xml");
        }

        /// <summary>
        /// Returns true when the file was missing and defaults were written, or when it was read.
        /// It returns false only when an exception is caught here. A failed save does not change
        /// the result, because the Save methods catch their own errors.
        /// </summary>
        public bool InitSystemConfig()
        {
            try
            {
                XmlSerializer deserializer = new XmlSerializer(_SystemConfig.GetType());

                if (!File.Exists(_SystemConfigFilePath))
                {
                    // On this path the HisLogSize check, CLog.FILE_BACK_LENGTH and the default
                    // Assist entry are skipped. They take effect on the next start, when the file
                    // written now is read.
                    SaveSystemConfig();
                }
                else
                {
                    using (TextReader textReader = new StreamReader(_SystemConfigFilePath))
                    {
                        // Deserialize builds a new object, so elements missing from the XML keep
                        // their field initializer values. If it throws, the assignment never
                        // happens and the earlier object stays.
                        _SystemConfig = (CSystemConfig)deserializer.Deserialize(textReader);
                    }
                    // Values outside 5 to 50 are reset to 5, not to the nearest bound: 60 becomes
                    // 5, 3 becomes 5, and 20 stays 20.
                    if (_SystemConfig.HisLogSize > 50 || _SystemConfig.HisLogSize < 5)
                    {
                        _SystemConfig.HisLogSize = 5;
                    }
                    // 1048576 is 2 to the 20th, so HisLogSize counts in units of 1048576. The
                    // default 5 gives 5242880, and the maximum 50 gives 52428800.
                    CLog.FILE_BACK_LENGTH = 1048576 * _SystemConfig.HisLogSize;

                    // A null or empty list is replaced by one default Assist entry: carrier type
                    // 0, both flags off, and CarrierType_AssistFrom holding 1 and 2. The file is
                    // saved at once.
                    if (_SystemConfig.AssistList == null || _SystemConfig.AssistList.Count == 0)
                    {
                        _SystemConfig.AssistList = new List<Assist>();
                        Assist assist = new Assist();
                        assist.CarrierType_AssistFrom.Add(1);
                        assist.CarrierType_AssistFrom.Add(2);
                        _SystemConfig.AssistList.Add(assist);
                        SaveSystemConfig();
                    }

                }

            }
            catch (Exception ex)
            {

                CLog.Instance.WriteLog("Error", "InitSystemConfig Error：" + ex.Message);
                return false;
            }
            return true;
        }
        /// <summary>
        /// StreamWriter creates the file or overwrites it entirely with the current object. Errors
        /// are only logged, so callers cannot tell that a save failed.
        /// </summary>
        public void SaveSystemConfig()
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(_SystemConfig.GetType());

                using (TextWriter textWriter = new StreamWriter(_SystemConfigFilePath))
                {
                    serializer.Serialize(textWriter, _SystemConfig);
                }


            }
            catch (Exception ex)
            {
                CLog.Instance.WriteLog("Error", "SaveSystemConfig Error：" + ex.Message);
            }
        }

        /// <summary>
        /// Same missing-or-read flow as InitSystemConfig, without value checks. A WebApiPort above
        /// 65535 cannot be read into UInt16, so deserialization throws, the method returns false,
        /// and the default 62200 stays.
        /// </summary>
        public bool InitWebApiConfig()
        {
            try
            {
                XmlSerializer deserializer = new XmlSerializer(_WebApiConfig.GetType());

                if (!File.Exists(_WebApiConfigFilePath))
                {
                    SaveWebApiConfig();
                }
                else
                {
                    using (TextReader textReader = new StreamReader(_WebApiConfigFilePath))
                    {
                        _WebApiConfig = (CWebApiConfig)deserializer.Deserialize(textReader);
                    }

                }

            }
            catch (Exception ex)
            {

                CLog.Instance.WriteLog("Error", "InitWebApiConfig Error：" + ex.Message);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Same overwrite-and-log behavior as SaveSystemConfig, for the Web API file.
        /// </summary>
        public void SaveWebApiConfig()
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(_WebApiConfig.GetType());

                using (TextWriter textWriter = new StreamWriter(_WebApiConfigFilePath))
                {
                    serializer.Serialize(textWriter, _WebApiConfig);
                }


            }
            catch (Exception ex)
            {
                CLog.Instance.WriteLog("Error", "SaveWebApiConfig Error：" + ex.Message);
            }
        }


        /// <summary>
        /// Same flow as InitWebApiConfig. startTime and endTime are accepted as stored text, with
        /// no check that they are valid times.
        /// </summary>
        public bool InitSleepConfig()
        {
            try
            {
                XmlSerializer deserializer = new XmlSerializer(_SleepConfig.GetType());

                if (!File.Exists(_SleepConfigFilePath))
                {
                    SaveSleepConfig();
                }
                else
                {
                    using (TextReader textReader = new StreamReader(_SleepConfigFilePath))
                    {
                        _SleepConfig = (CSleepConfig)deserializer.Deserialize(textReader);
                    }

                }

            }
            catch (Exception ex)
            {

                CLog.Instance.WriteLog("Error", "InitSleepConfig Error：" + ex.Message);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Same overwrite-and-log behavior as SaveSystemConfig, for the sleep file.
        /// </summary>
        public void SaveSleepConfig()
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(_SleepConfig.GetType());

                using (TextWriter textWriter = new StreamWriter(_SleepConfigFilePath))
                {
                    serializer.Serialize(textWriter, _SleepConfig);
                }


            }
            catch (Exception ex)
            {
                CLog.Instance.WriteLog("Error", "SaveSleepConfig Error：" + ex.Message);
            }
        }

        /// <summary>
        /// 只读锁对象
        /// </summary>
        private static readonly object m_instanceSyncLock = new object();

    }

    /// <summary>
    /// The times are stored as text and not parsed in this class. The defaults 18:00 and 8:00 are
    /// written as they are when SleepConfig.xml is missing.
    /// </summary>
    public class CSleepConfig
    {
        /// <summary>
        /// 是否启用自动睡眠功能
        /// </summary>
        public bool IsStart = false;

        /// <summary>
        /// 起始时间
        /// </summary>
        public string startTime = "18:00";
        /// <summary>
        /// 结束时间
        /// </summary>
        public string endTime = "8:00";


    }


    /// <summary>
    /// XmlSerializer does not rely on [Serializable]; it writes each public field as an element.
    /// </summary>
    [Serializable()]
    public class CSystemConfig
    {

        /// <summary>
        /// 菜单名称 如Pms,Debug
        /// </summary>
        public string MenuNames = "Pms,Debug";
        /// <summary>
        /// 删除过期的指令
        /// </summary>
        public bool IsDeleteExOrder = false;
        /// <summary>
        /// 重启恢复指令，订单状态：解析(moving)、分配（operating）订单重启后不报警和取消，不对订单进行处理
        /// </summary>
        public bool RestartRecoveryOrder = false;

        /// <summary>
        /// 使用半自动
        /// </summary>
        public bool UseSemi_Auto = false;

        /// <summary>
        /// 日志保存的天数
        /// </summary>
        public int LogSaveDays = 15;
        /// <summary>
        /// 历史日志的大小
        /// </summary>
        public int HisLogSize = 5;

        /// <summary>
        /// 物件连接状态与AGVs状态匹配(状态失效，则建议不启动，状态不失效没影响)
        /// </summary>
        public bool CheckAgvsCarrierState = true;

        /// <summary>
        /// 历史数据保存大小： 单位 /天
        /// </summary>
        public int historyDataSaveDays = 30;

        /// <summary>
        /// 是否为定制版本
        /// </summary>
        public bool ISfixedVersion = false;

        /// <summary>
        /// 定制版本
        /// </summary>
        public string fixedVersion = "3.1.0.8";

        /// <summary>
        /// 设备的控制模式  0： 系统发任务给设备， 1： 设备发送任务给系统。默认0
        /// </summary>
        public string DispatchModel = "0";

        /// <summary>
        /// 反馈指令到AGVS： 1反馈书模板  2反馈书集合模板
        /// </summary>
        public int AssistType = 1;

        /// <summary>
        /// After an existing file is read, InitSystemConfig replaces a null or empty list with one
        /// default Assist entry.
        /// </summary>
        public List<Assist> AssistList = new List<Assist>();

        /// <summary>
        /// 订单优先排序
        /// </summary>
        public string CreateOrderBy = "order by OrderPriority desc, CalledTime asc";

    }

    /// <summary>
    /// 辅助分配设置类
    /// </summary>
    public class Assist
    {
        //搬运工的物件类型
        public int CarrierType = 0;
        // 是否需要辅助
        public bool NeedAssist = false;
        // 是否可以辅助其他搬运工
        public bool CanAssistOthers = false;
        // 物件类型辅助来
        public List<int> CarrierType_AssistFrom = new List<int>();//暂定未使用。
        // 最大未完成订单数 NeedAssit为真时生效
        public int MinOrderNum_NeedAssist = 0;
        // 最少空闲agv数 CanAssistOthers为真时生效
        public int FreeAgvNum_AssistOthers = 0;

    }

    /// <summary>
    /// WebApi 设置信息
    /// </summary>
    [Serializable()]
    public class CWebApiConfig
    {
        /// <summary>
        /// 端口
        /// </summary>
        public UInt16 WebApiPort = 62200;

        /// <summary>
        /// 启用WebApi
        /// </summary>
        public bool UseWebApi = true;
    }
}
