/*
 * Connection codes 1, 2, 0x29 (41) and 0x2A (42), then fault codes 0x33 to 0x3E (51 to 62).
 */
namespace Pms.Common.SystemEnum
{
    /// <summary>
    /// 报警类型
    /// </summary>
    public enum ECarrierWarningType
    {             
        Undefine = 0,
        Connected = 1,
        InSystem = 2,

        OutSystem = 0X29,
        Disconnected = 0x2A,

        /// <summary>
        /// These faults follow a different order and numbering from EAGVS_WarningState, so
        /// converting between the two needs a name-by-name mapping.
        /// </summary>
        Emergency = 0x33,   //急停发生
        MotorError= 0x34,  //指令驱动器或舵轮驱动器错误
        PeripheralError = 0x35,  // 电气盒使用异常，询问不到
        LostLocation = 0x36, //丢失位置信息
        Digression = 0x37, //动态误差校正程序计算旋转偏移超出预设范围
        OperationError= 0x38,  //动态误差校正程序时，计算距离超出预设偏差，造成导航定位计算异常，导致无法行进
        InnerConnectionError = 0x39, //内部模块出现异常（导航与驱动内部处理超时、无响应，任务流程处理内部逻辑异常等）无法继续进行任务
        PgvError = 0x3A, //PGV使用异常出现无法读位置导致无法进行导航定位计算，继续执行任务、或在认定的时间内PGV刷新的路径点非预期的
        Obstacle = 0x3B, //障碍物阻挡
        LowPower = 0x3C, //电池低电力
        NoPower =0x3D, //无电力，无法操作任何设备或舵轮动作
        RouteError = 0x3E //路径规划异常
    }
}
