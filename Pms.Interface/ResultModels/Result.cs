using System.Collections.Generic;

namespace Pms.Interface.ResultModels
{
    /// <summary>
    /// resCode starts at 3, which is none of the listed codes 0, 1 and 2, so a Result whose code
    /// was never set cannot be read as success. The strings start empty rather than null.
    /// </summary>
    public class Result
    {
        /// <summary>
        /// 结果代码：0-成功，1-请求失败，2-参数错误
        /// </summary>
        public int resCode = 3;
        /// <summary>
        /// 错误信息
        /// </summary>
        public string resMsg="";
        /// <summary>
        /// 业务代码
        /// </summary>
        public string BizCode = "";
        /// <summary>
        /// resData中返回的结果数据
        /// </summary>
        public string resData="";
        /// <summary>
        /// 响应时间
        /// </summary>
        public string ResTime = "";
    }
    /// <summary>
    /// Agv数据类
    /// </summary>
    public class ResultCarrierInfo
    {
        /// <summary>
        /// resData中返回的Agv数据列表
        /// </summary>
        public List<ResultAgvData> ResultAgvDataList = new List<ResultAgvData>();
    }
    /// <summary>
    /// resData数据
    /// </summary>
    public class ResultAgvData
    {

        /// <summary>
        /// Agv编号
        /// </summary>
        public int AgvID;
        /// <summary>
        /// Agv状态
        /// </summary>
        public int Status;
        /// <summary>
        /// 机器人执行订单
        /// </summary>
        public string OrderID;
        /// <summary>
        /// x坐标
        /// </summary>
        public float MovementX;
        /// <summary>
        /// y坐标
        /// </summary>
        public float MovementY;
        /// <summary>
        /// 存在交通管制
        /// </summary>
        public bool TrafficBlocked;
        /// <summary>
        /// 电量
        /// </summary>
        public int BatteryLevel;
        /// <summary>
        /// AGV当前顶点
        /// </summary>
        public int GraphVertex;
        /// <summary>
        /// AGV当前边
        /// </summary>
        public int GraphEdge;
        /// <summary>
        /// 在边上的百分比位置
        /// </summary>
        public double GraphOffset;
        /// <summary>
        /// 在线状态
        /// </summary>
        public bool Online;
        /// <summary>
        /// 是否在PMS中
        /// </summary>
        public bool InSystem;
        /// <summary>
        /// 物料ID
        /// </summary>
        public List<string> MaterialIDList;
        /// <summary>
        /// Agv存在的报警
        /// </summary>
        public List<Pms.InternalInterface.Models.CAlarmData> alarmList;
    }

    /// <summary>
    /// The list is created up front, so an empty result is an empty list and not null. In
    /// ResultAgvData, MaterialIDList and alarmList have no initializer and stay null until they are
    /// assigned.
    /// </summary>
    public class ResultOrderInfo
    {
        /// <summary>
        /// resData中返回的任务数据列表
        /// </summary>
        public List<ResultOrderData> ResultTaskDataList = new List<ResultOrderData>();
    }
    /// <summary>
    /// Times are text in the "yyyy-MM-dd HH:mm:ss" form given on each field and stay empty when
    /// unset. AgvID is a string here, while ResultAgvData uses an int.
    /// </summary>
    public class ResultOrderData
    {
        /// <summary>
        /// 订单编号
        /// </summary>
        public string OrderID="";
        /// <summary>
        /// 订单状态
        /// </summary>
        public int Status = 0;
        /// <summary>
        /// 呼叫时间 “yyyy-MM-dd HH:mm:ss”
        /// </summary>
        public string CalledTime = "";
        /// <summary>
        /// 执行时间 “yyyy-MM-dd HH:mm:ss”
        /// </summary>
        public string StartTime = "";
        /// <summary>
        /// 完成时间 “yyyy-MM-dd HH:mm:ss”
        /// </summary>
        public string EndTime = "";
        /// <summary>
        /// .如果为SysImport订单，则为Json类型字符串：其中MsgType为下发说明，有【SimpleTask(简单任务)，ComplexTask(复杂任务-包含货物信息)，NavTask(导航任务)】
        /// </summary>
        public string OtherOrderData = "";
        /// <summary>
        /// 执行Agv编号
        /// </summary>
        public string AgvID = "";
    }
    /// <summary>
    /// status is free text meant to hold one of the codes listed on it, and nothing here checks the
    /// value. MaterialIDList starts as an empty list.
    /// </summary>
    public class ResultWarehouse
    {
        /// <summary>
        /// 库位编号
        /// </summary>
        public string ID = "";
        /// <summary>
        /// 库位名称
        /// </summary>
        public string Name = "";
        /// <summary>
        /// 库位对应站点
        /// </summary>
        public int stationID = 0;
        /// <summary>
        /// 库位状态
        /// NONEMATERIAL("NONEMATERIAL", "无货状态"),	//无货状态
        /// FULLLOAD("FULLLOAD", "满载状态"),	//满载状态
        /// NOLOAD("NOLOAD", "未满载状态"),	//未满载状态
        /// UNKNOW("UNKNOW","库存状态未知"),//库存状态未知
        /// FULLLOADING("FULLLOADING", "正在满载"),	//正在满载
        /// NOLOADING("NOLOADING", "正在下发"),	//正在下发
        /// </summary>
        public string status = "";
        /// <summary>
        /// 信息更新时间
        /// </summary>
        public string UpdateTime = "";
        /// <summary>
        /// 货物编号
        /// </summary>
        public List<string> MaterialIDList = new List<string>();
    }
}
