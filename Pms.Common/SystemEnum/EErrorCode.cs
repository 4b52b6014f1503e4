/*
 * Shared result and error codes, grouped in ranges. 0 means success and low values are AGV
 * warnings. The 100s cover data and template lookups. The thousands cover book creation, step book
 * creation, book execution, step book execution and task execution. Values from 50001 up are
 * carrier and user codes. Many values have several names, which compare equal, and which name
 * ToString returns for such a value is not guaranteed.
 */
namespace Pms.Common.SystemEnum
{

    public enum EErrorCode
    {
        Default = 0, Success = 0, Successful = 0, NoError = 0,

        /// <summary>
        /// These are EAGVS_WarningState values shifted by 2 for -1 to 8, giving 1 to 10; for
        /// example, LostLocation 1 becomes 3. Obstacle 14, PeripheralError 15 and Emergency 30 keep
        /// their numbers.
        /// </summary>
        AGVWarning_Default = 1,
        AGVWarning_MotorError = 2,
        AGVWarning_LostLocation = 3,
        AGVWarning_Digression = 4,
        AGVWarning_OperationError = 5,
        AGVWarning_InnerConnectionError = 6,
        AGVWarning_PGVError = 7,
        AGVWarning_NoPower = 8,
        AGVWarning_LowPower = 9,
        AGVWarning_RouteError = 10,
        AGVWarning_Obstacle = 14,
        AGVWarning_PeripheralError = 15,
        AGVWarning_Emergency = 30,


        TaskData_PosNum_Error = 100,
        TaskTemplateBook_NonExist_Error = 101, TaskBookTemplateIDNotExist = 101,
        StepBookTemplate_NonExist_Error = 102, StepBookTemplateIDNotExist = 102,
        Warehouse_NonExist_Error = 103, T_WAREHOUSE_NO_EXIST = 103, WareHouseDataError = 103,
        StationIDRelated_Error = 104, TaskCreate104 = 104,
        IRouteStation_Error = 105,
        StationNoExistInMap_Error = 106, NoFoundMapStation = 106, TaskCreate106 = 106,
        VertexNoExistInMap_Error = 107, NoFoundMapVertex = 107,
        OrderData_NoExist_Error = 108,
        Order_Event_TemplateSelecting_false = 109, EvtTaskTemplateIDError = 109,   // 指令事件选择工作流模板异常。
        WaWarehouseTypeSettingError = 110, WHStepBookTemplateConfigError = 110,   // 库位类型设置异常无法确认料车呼叫优先级



        /// <summary>
        /// CreateBook_Error and DefualtError share 1000, so a test for DefualtError also matches
        /// CreateBook_Error.
        /// </summary>
        CreateBook_Error = 1000, DefualtError = 1000,
        CreateBook_PosNonExist_Error = 1001,
        CreateBook_CheckDataInfo_Error = 1002, TaskType_Error = 1002,
        CreateBook_StepRepeat_Error = 1003, TaskBookIDRepeat = 1003,

        CreateStepBook_Error = 2000,

        ExecuteBook_Error = 3000,
        ExecuteBook_TimeOut = 3001,
        ExecuteBook_Failed = 3002,
        ExecuteBook_BookMissed = 3003, NextTaskBookNoExist_Error = 3003,
        ExecuteBook_NextBookIDIsEmpty = 3004, NextBookIDIsEmpty_Error = 3004,
        ExecuteBook_LoadFailed = 3005, LoadTaskBook_Error = 3005,
        ExecuteBook_RestartLoadFailed = 3006, ReStart_LoadTaskBook_Error = 3006,
        ExecuteBook_GetCarrierFailed = 3007, GetCarrier_Error = 3007,

        ExecuteStepBook_Error = 4000,
        ExecuteStepBook_TimeOut = 4001,
        ExecuteStepBook_Failed = 4002,
        ExecuteStepBook_StepMissed = 4003,  //步骤书步骤丢失，不是AGV返回的StepBookID
        ExecuteStepBook_TimesOut = 4004, ReSendTimesOut_Error = 4004,  //步骤书步骤空跑超时
        ExecuteStepBook_SystemStepStateError = 4005, SystemStepState_Error = 4005,  //系统设置与物件回复的步骤书状态不符
        ExecuteStepBook_CarrierStepStateError = 4006, CarrierStepState_Error = 4006, //物件回复的步骤书状态异常

        ExecuteTask_Communication_Alarm = 5000, // 任务与AGVs的通信严重, 包含业务书模板表格错误
        ExecuteTask_Interrupt = 5001, //任务打断 -- 任务打断，可以重新分配
        ExecuteTask_Remove = 5002,  //订单删除-- 任务移除
        ExecuteTask_Peripheral_Fault = 5003,  // PLC 告警-- 任务打断，规避报废
        ExecuteTask_TaskChanged = 5004, //任务改变(订单的物件完成数，与任务的物件类型数量不符)  -- 任务改变：订单取消，再订
        ExecuteTask_AgvOutSystem = 5005, AgvOutSystem_Error = 5005, //缺省设备被移出系统，转移到别的订单上
        ExecuteTask_SystemRestart = 5006, //服务程序重启任务恢复
        ExecuteTask_SwitchingSemiAuto = 5007, Task_Switching_SemiAuto = 5007, //切换完全自动模式任务恢复

        /// <summary>
        /// These are the ECarrierOrderFault values 1 to 4 plus 50000; for example, PlanningFault 4
        /// becomes 50004.
        /// </summary>
        Carrier_ErrVertex = 50001, AGVSystemOrderFault_START_NOT_FOUND = 50001,
        Carrier_ErrStation = 50002, AGVSystemOrderFault_DEST_NOT_FOUND = 50002,
        Carrier_ErrAction = 50003, AGVSystemOrderFault_AUTO_STATION_E84_REQUEST_QUIT = 50003,
        Carrier_PlanningFault = 50004, AGVSystemOrderFault_PATH_NOT_ACCESSIBLE_OR_SAME = 50004,

        /// <summary>
        /// User codes continue directly after the carrier faults, at 50005 to 50007.
        /// </summary>
        User_OrderExecutingCode_1 = 50005,
        User_OrderExecutingCode_2 = 50006,
        User_OrderExecutingCode_3 = 50007,
    }


}
