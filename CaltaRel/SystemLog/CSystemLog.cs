/*
 * Names the log files, each with a fixed numeric value.
 */
namespace CaltaRel.SystemLog
{
    //日志文件名称枚举
    public enum ELogFileName
    {
        Web = 0,
        Task = 1,
        Error = 2,
        Com = 3,
        Charge = 4,
    };
}
