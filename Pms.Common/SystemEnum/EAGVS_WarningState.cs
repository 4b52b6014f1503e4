namespace Pms.Common.SystemEnum
{

    /// <summary>
    /// These codes differ from the matching ECarrierWarningType members, so casting between the two
    /// enums does not keep the meaning.
    /// </summary>
    public enum EAGVS_WarningState
    {
        /// <summary>
        /// Warning_MotorError holds 0, so default(EAGVS_WarningState) reads as a motor error rather
        /// than as no warning.
        /// </summary>
        Warning_Default = -1,
        /// <summary>
        /// 指令驱动器或舵轮驱动器错误
        /// </summary>
        Warning_MotorError = 0,
        /// <summary>
        /// 丢失位置信息
        /// </summary>
        Warning_LostLocation = 1,
        /// <summary>
        /// 动态误差校正程序计算旋转偏移超出预设范围
        /// </summary>
        Warning_Digression = 2,
        /// <summary>
        /// 动态误差校正程序时，计算距离超出预设偏差，造成导航定位计算异常，导致无法行进
        /// </summary>
        Warning_OperationError = 3,
        /// <summary>
        /// 内部模块出现异常（导航与驱动内部处理超时、无响应，任务流程处理内部逻辑异常等）无法继续进行任务
        /// </summary>
        Warning_InnerConnectionError = 4,
        /// <summary>
        /// PGV使用异常出现无法读位置导致无法进行导航定位计算，继续执行任务、或在认定的时间内PGV刷新的路径点非预期的
        /// </summary>
        Warning_PGVError = 5,
        /// <summary>
        /// 无电力，无法操作任何设备或舵轮动作
        /// </summary>
        Warning_NoPower = 6,
        /// <summary>
        /// 电池低电力
        /// </summary>
        Warning_LowPower = 7,
        /// <summary>
        /// 路径规划异常
        /// </summary>
        Warning_RouteError = 8,
        /// <summary>
        /// 障碍物阻挡,因弃用了此警告
        /// </summary>
        Warning_Obstacle = 14,
        /// <summary>
        /// 电气盒使用异常，询问不到
        /// </summary>
        Warning_PeripheralError = 15,
        /// <summary>
        /// 急停发生
        /// </summary>
        Warning_Emergency = 30
    }
}
