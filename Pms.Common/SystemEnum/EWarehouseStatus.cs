/*
 * Warehouse status codes numbered 0 to 5, with Empty as zero.
 */
namespace Pms.Common.SystemEnum
{
    public enum EWarehouseStatus
    {
        Empty = 0,
        Full = 1,
        Rack = 2,
        MesLock = 3,
        AGVLock = 4,
        UnKnown = 5

    }
}
