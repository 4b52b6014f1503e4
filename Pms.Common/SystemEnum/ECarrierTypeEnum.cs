/*
 * Carrier and machine type enums, each with only a zero default.
 */
namespace Pms.Common.SystemEnum
{
    /// <summary>
    /// 物件类型
    /// </summary>
    public enum ECarrierType
    {       
        Default = 0
    }

    public enum EMachineType
    {
        NORMAL = 0
    }
}
