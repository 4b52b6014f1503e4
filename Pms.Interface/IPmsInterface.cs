using Pms.Interface.ResultModels;
namespace Pms.Interface
{
    /// <summary>
    /// Members take implicit values 0 to 7 in declaration order, so inserting or reordering one
    /// changes the number of every member after it.
    /// </summary>
    public enum EBizCode
    {
        OrderAdd,
        MidOrderAdd,
        CancelTask,
        GetCarrier,
        GetAllCarrier,
        GetOrder,
        GetCurrentOrder,
        GetAllWarehouse
    }
    /// <summary>
    /// Successed is 0, so an unset or default EResultCode reads as success. Values follow
    /// declaration order, so new codes belong at the end if the numbers must stay stable.
    /// </summary>
    public enum EResultCode
    {
        Successed,  //成功
        Failed,     //失败
        ParameterError, //参数错误
    }
    /// <summary>
    /// 远程通信接口定义
    /// </summary>
    public interface IPmsInterface
    {
        

        /// <summary>
        /// 任务添加
        /// </summary>
        /// <param name="sOrderInfo"></param>
        /// <returns></returns>
        Result OrderAdd(Pms.InternalInterface.Models.COrderInfo sOrderInfo);
        /// <summary>
        /// 任务取消
        /// </summary>
        /// <param name="OrderID">任务编号</param>
        /// <returns></returns>
        Result TaskCancel(string OrderID);
        /// <summary>
        /// 查询指定Carrier信息
        /// </summary>
        /// <param name="CarrierIndex">Agv编号</param>
        /// <returns></returns>
        Result GetCarrier(int CarrierIndex);
        /// <summary>
        /// 查询全部Agv信息
        /// </summary>
        /// <returns></returns>
        Result GetAllCarrier();
        /// <summary>
        /// 查询指定订单信息
        /// </summary>
        /// <param name="OrderID">任务编号</param>
        /// <returns></returns>
        Result GetTaskInfo(string OrderID);
        /// <summary>
        /// 查询当前所有正在执行订单信息
        /// </summary>
        /// <returns></returns>
        Result GetAllExecutingTaskInfo();
        /// <summary>
        /// 查询历史时间段内完成的订单
        /// </summary>
        /// <returns></returns>
        Result GetHistroyTaskInfo();
        /// <summary>
        /// 对小车执行暂停操作
        /// </summary>
        /// <param name="CarrierIndex"></param>
        /// <returns></returns>
        Result PasueCarrier(int CarrierIndex);
        /// <summary>
        /// 解除 EAlarmCode.USER_FORCED_ALRAM
        /// </summary>
        /// <param name="CarrierIndex"></param>
        /// <returns></returns>
        Result ForcedAlarmCarrier(int CarrierIndex);
        /// <summary>
        /// 订单延续
        /// 主要用于3.0过渡
        /// </summary>
        /// <param name="OrderID"></param>
        /// <param name="AppendOrderID"></param>
        /// <returns></returns>
        Result TaskAppend(string OrderID, string AppendOrderID);
        /// <summary>
        /// 订单更改
        /// 主要更改TaskInfo的信息，表现为【停发状态获取续发文件信息】
        /// </summary>
        /// <param name="OrderID"></param>
        /// <param name="TaskInfo"></param>
        /// <returns></returns>
        Result TaskChange(string OrderID, string TaskInfo);
        /// <summary>
        /// 本次书本更改
        /// 主要更改BookState==0的信息，表现为【停发状态获取续发文件信息】
        /// </summary>
        /// <param name="OrderID"></param>
        /// <param name="BookID"></param>
        /// <param name="BookInfo"></param>
        /// <returns></returns>
        Result BookChange(string OrderID, string BookID, string BookInfo);
        /// <summary>
        /// 已知步骤修改
        /// 主要修改参数
        /// </summary>
        /// <param name="OrderID"></param>
        /// <param name="BookID"></param>
        /// <param name="StepID"></param>
        /// <param name="StepInfo"></param>
        /// <returns></returns>
        Result StepChange(string OrderID, string BookID,string StepID, string StepInfo);
        /// <summary>
        /// 存在订单取消
        /// 主要用于订单不存在优雅取消
        /// 存在则将存在的订单取消
        /// 不在存在则不做任何事情
        /// </summary>
        /// <param name="OrderID"></param>
        /// <returns></returns>
        Result ExistsTaskCancel(string OrderID);
        /// <summary>
        /// 变更订单执行车辆信息
        /// 执行车辆组内车辆变更的情况下使用
        /// </summary>
        /// <param name="OrderID"></param>
        /// <param name="NowVertex"></param>
        /// <param name="Offset"></param>
        /// <param name="CarrierType"></param>
        /// <returns></returns>
        Result ChangeTaskCarrier(string OrderID,int NowVertex,int Offset,int CarrierType);
    }
}
