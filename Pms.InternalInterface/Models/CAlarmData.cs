/*
 * Copies one IAlarmData alarm into plain public fields of value types, so the result no longer
 * depends on the source object. The public parameterless constructor leaves every field at its
 * default. Only this assembly can build an instance from an IAlarmData.
 */
using PluginInterface;
using System;

namespace Pms.InternalInterface.Models
{
    /// <summary>
    /// AGV报警信息
    /// </summary>
    public class CAlarmData
    {
        public int alarmId;
        public int alarmLevel;
        public int alarmParam1;
        public int alarmParam2;
        public int alarmParam3;
        public int alarmParam4;
        public int alarmParam5;
        public int alarmParam6;
        public DateTime startTime;

        public CAlarmData() { }

        internal CAlarmData(IAlarmData sAlarm)
        {
            alarmId = sAlarm.alarmId;
            alarmLevel = sAlarm.alarmLevel;
            alarmParam1 = sAlarm.alarmParam1;
            alarmParam2 = sAlarm.alarmParam2;
            alarmParam3 = sAlarm.alarmParam3;
            alarmParam4 = sAlarm.alarmParam4;
            alarmParam5 = sAlarm.alarmParam5;
            alarmParam6 = sAlarm.alarmParam6;
            startTime = sAlarm.startTime;
        }
    }
}
