/*
 * Task book behavior codes; both non-default names share 0xEA73 (60019).
 */
namespace Pms.Common.SystemEnum
{
    public enum ETaskBookBehavior
    {
        DEFAULT = 0,
        RelaaseAGV = 0xEA73, // 释放车子 + 完成订单
        START_BOOK = 0xEA73,
    }
}
