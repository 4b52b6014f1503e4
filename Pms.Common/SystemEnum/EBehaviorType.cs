namespace Pms.Common.SystemEnum
{
    public enum EBehaviorType
    {
        /// <summary>
        /// Zero, so an unset behaviour type reads as UnKnown.
        /// </summary>
        UnKnown = 0,
        /// <summary>
        /// 业务书
        /// </summary>
        Book = 1,
        /// <summary>
        /// 步骤书
        /// </summary>
        StepBook = 2,
        /// <summary>
        /// 搬运工
        /// </summary>
        Carrier = 3,

    }
}
