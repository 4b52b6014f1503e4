/*
 * Five consecutive codes, 0 to 4, with DEFAULT as zero.
 */
using System;

namespace Pms.Common.SystemEnum
{
    public enum ERestartHisOrderExecuteType
    {
        DEFAULT = 0,
        Exception = 1,
        ReStart = 2,
        Delete = 3,
        Continue = 4
    }
}
