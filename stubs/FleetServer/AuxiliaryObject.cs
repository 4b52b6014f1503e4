// Stand-in for the AGV fleet server's auxiliary object (the server commands real machines and is not rebuilt): global variables and alarms kept in memory.
using System;
using System.Collections.Generic;
using PluginInterface;

namespace FleetServer
{
    public class AuxiliaryObject : IAuxiliaryObject
    {
        public Dictionary<int, int> GlobalVariables = new Dictionary<int, int>();
        /// <summary>
        /// 插件上报的报警: alarmID, type, param1..param6
        /// </summary>
        public List<string[]> Alarms = new List<string[]>();

        public bool ReadGlobalVariable(int index, out int value, out int failcode)
        {
            lock (GlobalVariables)
            {
                GlobalVariables.TryGetValue(index, out value);
                failcode = 0;
                return true;
            }
        }

        public bool WriteGlobalVariable(int index, int value, out int failcode)
        {
            lock (GlobalVariables)
            {
                GlobalVariables[index] = value;
                failcode = 0;
                return true;
            }
        }

        public void ReportAlarm(int alarmID, int type, string param1, string param2, string param3, string param4, string param5, string param6)
        {
            lock (Alarms)
            {
                Alarms.Add(new[] { alarmID.ToString(), type.ToString(), param1, param2, param3, param4, param5, param6 });
            }
        }

        public bool SendWarningMessage(int type, int code, int p1, int p2, int p3, int p4, int p5, out int failcode) { throw new NotSupportedException(); }
    }
}
