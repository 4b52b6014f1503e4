namespace Pms.InternalInterface
{
    /// <summary>
    /// PMS内部接口（标记）
    /// </summary>
    public interface IPmsInternalInterface
    {
    }
}
