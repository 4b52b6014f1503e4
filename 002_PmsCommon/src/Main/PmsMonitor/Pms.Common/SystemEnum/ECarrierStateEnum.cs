namespace Pms.Common.SystemEnum
{
    /// <summary>
    /// 物件状态
    /// </summary>
    public enum ECarrierState
    {       
        Default = 0
    }
}
