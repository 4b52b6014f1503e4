/*
 * Connection states: Off_Line is 0 and In_Line is 2.
 */
namespace Pms.Common.SystemEnum
{
    public enum EAGVS_ConnectionState
    {
        Off_Line,
        In_Line = 0x00000002,

    }
}
