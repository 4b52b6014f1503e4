/*
 * Wraps one log4net logger named AppLog in static methods, one per level, and each checks that its
 * level is enabled before logging. The static constructor loads the XML configuration before any
 * of these methods runs.
 */
using System;
using System.IO;
using log4net;
using log4net.Config;

namespace Helper
{
    /// <summary>
    /// 日志记录帮助类
    /// </summary>
    /// 输出使用静态方法 LogHelper.info(..)
    public class LogHelper
    {
        private static ILog appLog = LogManager.GetLogger("AppLog");

        /// <summary>
        /// Private, so the class is used only through its static methods.
        /// </summary>
        private LogHelper()
        {

        }
        /// <summary>
        /// The configuration file is log/log.config under the application base directory, and
        /// ConfigureAndWatch reloads it whenever it changes.
        /// </summary>
        static LogHelper()
        {
            string configFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log", "log.config");
            //指定log4net 使用xml格式的配置文件，并监控其变化
            log4net.Config.XmlConfigurator.ConfigureAndWatch(new FileInfo(configFile));
        }
        #region AppLogger日志方法
        public static void fatal(string message, Exception exception)
        {
            if (appLog.IsFatalEnabled) appLog.Fatal(message, exception);
        }
        /// <summary>
        /// Logs without an exception by passing null to the two-argument overload.
        /// </summary>
        public static void fatal(string message)
        {
            fatal(message, null);
        }
        public static void error(string message, Exception exception)
        {
            if (appLog.IsErrorEnabled) appLog.Error(message, exception);
        }
        public static void error(string message)
        {
            error(message, null);
        }
        public static void warn(string message)
        {
            if (appLog.IsWarnEnabled) appLog.Warn(message);
        }
        public static void info(string message)
        {
            if (appLog.IsInfoEnabled) appLog.Info(message);
        }
        public static void debug(string message)
        {
            if (appLog.IsDebugEnabled) appLog.Debug(message);
        }
        #endregion
    }
}
