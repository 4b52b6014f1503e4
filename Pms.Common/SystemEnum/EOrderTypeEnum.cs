/*
 * Order type enum whose only member is the zero DEFAULT.
 */
namespace Pms.Common.SystemEnum
{
    public enum EOrderType
    {
        DEFAULT = 0

    }
}
