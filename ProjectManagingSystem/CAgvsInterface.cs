/*
 * Serves as the plug-in object the host loads: the host constructs it, which records it as the
 * static Instance, then sets Routes, Carriers and Auxiliaries and calls Initial. Other classes
 * reach the carrier group through Instance.Carriers. Initial loads configuration and starts the
 * event host, and raises the system-starting event only if that start succeeds. Dispose raises
 * system-closed, and menu clicks go to the UI event handler. The static logging helpers filter by
 * the shared DebugLevel before writing.
 */
using System;
using CaltaRel.SystemLog;
using Pms.Common.SystemConfig;
using Pms.EventLibrary;
using Pms.EventLibrary.SystemEvent;
using PluginInterface;

namespace ProjectManagingSystem
{
    /// <summary>
    /// PMS 插件：AGVS 服务器加载的 ISystemPlugin
    /// </summary>
    public class CAgvsInterface : ISystemPlugin
    {
        /// <summary>
        /// 日志等级
        /// </summary>
        public enum EDebugLevel
        {
            Debug = 0,
            Info = 1,
            DEBUG_LEVEL_MAX = 2
        }

        /// <summary>
        /// 低于此等级的日志不写
        /// </summary>
        public static EDebugLevel DebugLevel = EDebugLevel.Info;

        /// <summary>
        /// 服务器创建的唯一实例
        /// </summary>
        public static CAgvsInterface Instance { get; private set; }

        public CAgvsInterface()
        {
            // Each construction overwrites Instance, so the object created last is the one that
            // DownwardModule and other static callers use.
            Instance = this;
        }

        public IRouteGraph Routes { get; set; }
        public ICarrierGroup Carriers { get; set; }
        public IAuxiliaryObject Auxiliaries { get; set; }

        public string Name { get { return "PMS"; } }
        public string Description { get { return "Plant Management System"; } }
        public string ToolStripName { get { return "PMS"; } }
        public string[] ToolStripItems
        {
            // The names are split from the comma-separated MenuNames value, so "A,B" gives two
            // items; the example host reads them only after Initial has loaded the configuration.
            get { return CConfigManager.Instance.SystemConfig.MenuNames.Split(','); }
        }

        public void Initial()
        {
            string msg;
            CConfigManager.Instance.Init();
            if (!new PmsEventHost().Initial(out msg))
            {
                AppendDebug("System", msg);
                // On failure only the message is logged and the starting event is not raised; the
                // void return tells the host nothing.
                return;
            }
            CSystemEventHandler.Instance.OnSystemStarting();
        }

        public void Dispose()
        {
            CSystemEventHandler.Instance.OnSystemClosed();
        }

        public void ToolStripClick(string item)
        {
            CUIEventHandler.Instance.OnPmsMenuCheck(item);
        }

        public static void AppendDebug(string strType, string strMsg, EDebugLevel level = EDebugLevel.Info)
        {
            // Levels compare in enum order: with DebugLevel at Info, a Debug (0) message is
            // dropped and an Info (1) message is written, while DEBUG_LEVEL_MAX suppresses both.
            if (level >= DebugLevel)
            {
                CLog.Instance.WriteLog(strType, strMsg);
            }
        }

        public static void AppendTaskDebug(string strTitle, string strMsg, EDebugLevel level = EDebugLevel.Info)
        {
            if (level >= DebugLevel)
            {
                CLog.Instance.WriteTaskLog(strTitle, strMsg);
            }
        }

        /// <summary>
        /// 小车连接状态（EAGVS_ConnectionState）
        /// </summary>
        public int GetConnectionType(ICarrier carrier)
        {
            return carrier.ConnectionState;
        }

        public int GetDispatchMode(ICarrier carrier)
        {
            return carrier.DispatchMode;
        }

        public bool SetDispatchMode(int index, int mode, out int failcode)
        {
            return Carriers.SetDispatchMode(index, mode, out failcode);
        }
    }
}
