/*
 * Read-only view of one carrier alarm; ICarrierGroup.GetCarrierAlarm fills a list of these for a
 * carrier. Each holds an id, a level, six integer parameters and a start time.
 */
using System;

namespace PluginInterface
{
    public interface IAlarmData
    {
        /// <summary>
        /// 车驱动报警编号
        /// </summary>
        int alarmId { get; }
        /// <summary>
        /// 报警级别
        /// </summary>
        int alarmLevel { get; }
        int alarmParam1 { get; }
        int alarmParam2 { get; }
        int alarmParam3 { get; }
        int alarmParam4 { get; }
        int alarmParam5 { get; }
        int alarmParam6 { get; }

        /// <summary>
        /// 开始时间
        /// </summary>
        DateTime startTime { get; }
    }
}
