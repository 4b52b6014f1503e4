namespace Pms.Common.SystemEnum
{
    /// <summary>
    /// 步骤书的状态
    /// </summary>
    public enum ECarrierStepBookState
    {
        /// <summary>
        /// 未操作
        /// </summary>
        Carrier_UnSend = 0, CarrierStepStateInitial = 0,
        /// <summary>
        ///  Carrier开始移动
        /// </summary>
        Carrier_Moving = 1, CarrierStepStateWaitArrive = 1,
        /// <summary>
        /// Carrier开始操作
        /// </summary>
        Carrier_Operating = 2, Operating = 2,
        /// <summary>
        /// Carrier结束操作，尚未完成。
        /// </summary>
        Carrier_OperateEnd = 3, 
        /// <summary>
        /// Carrier操作完成（重复 CreateEnd4）
        /// </summary>
        Carrier_OperateFinished = 4, Finish = 4, CarrierStepStateExecuteSuccess = 4,
        /// <summary>
        /// 需要重发
        /// </summary>
        Carrier_ReSend = 5, CarrierStepStateReSend = 5,
        /// <summary>
        /// 异常指令
        /// </summary>
        Carrier_OperateExpection = 0xFFFF, CarrierStepStateExecuteException = 0xFFFF
    }
}
