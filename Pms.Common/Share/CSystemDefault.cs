/*
 * Shared default constants are kept as static readonly fields rather than const, so other
 * assemblies read the current values at run time. SYS_DEFAULT_TIME is parsed once, when the class
 * is first used.
 */
using System;

namespace Pms.Common.Share
{
    public static class CSystemDefault
    {

        public static readonly int WARNING_FLAG = 0;
        public static readonly UInt16 SYS_DEFAULT_VALUE = 0;
        public static readonly DateTime SYS_DEFAULT_TIME = DateTime.Parse("1899-01-01 00:00:00");

        public static readonly int CARRIER_NO_ACTION = 0;

        /// <summary>
        /// 重传次数
        /// </summary>
        public static readonly int ReSendToAgvsTimes = 3;


        /// <summary>
        /// 边界值
        /// </summary>
        public static readonly int Behavior_BOUNDARY = 60000;

    }
}
