namespace PluginInterface
{
    /// <summary>
    /// Each bool method reports success through its return value and hands back failcode as an out
    /// value. The language requires every implementation to assign that value, even on success.
    /// </summary>
    public interface IAuxiliaryObject
    {
        /// <summary>
        /// Read global variables
        /// </summary>
        /// <param name="index">
        /// The global index of variables to read.
        /// </param>
        /// <param name="value">
        /// The value of variables to read.
        /// </param>
        bool ReadGlobalVariable(int index, out int value, out int failcode);
        /// <summary>
        /// Write global variables
        /// </summary>
        /// <param name="index">
        /// The global index of variables to write.
        /// </param>
        /// <param name="value">
        /// The value of variables to write.
        /// </param>
        bool WriteGlobalVariable(int index, int value, out int failcode);
        /// <summary>
        /// Send warning message to clients.
        /// </summary>
        /// <param name="type">
        /// The kind of warning. WARN_INFORMATION = 1; WARN_ATTENTION = 2; WARN_WARNING = 3; WARN_CRITICAL = 4;
        /// </param>
        /// <param name="code">
        /// The warning message code.
        /// </param>
        /// <param name="p1">
        /// The parameters of warning. Possibly null.
        /// </param>
        /// <param name="p2">
        /// The parameters of warning. Possibly null.
        /// </param>
        /// <param name="p3">
        /// The parameters of warning. Possibly null.
        /// </param>
        /// <param name="p4">
        /// The parameters of warning. Possibly null.
        /// </param>
        /// <param name="p5">
        /// The parameters of warning. Possibly null.
        /// </param>
        bool SendWarningMessage(int type, int code, int p1, int p2, int p3, int p4, int p5, out int failcode);
        /// <summary>
        /// Unlike SendWarningMessage, this takes string parameters and returns nothing, so the
        /// caller gets neither a failcode nor a success flag.
        /// </summary>
        void ReportAlarm(int alarmID, int type, string param1, string param2, string param3, string param4, string param5, string param6);
    }
}
