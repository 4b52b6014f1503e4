-- PMS 数据库表（DBCheck 未建的表），由 PmsCoreDB.Model 生成；中间表与历史表列顺序相同
-- PmsCoreDB.DBCheck.PmsDB.Exist() 在数据库没有 PMS 表时执行本文件

CREATE TABLE PMS_bas_Behavior (
    Behavior int NOT NULL,
    Value nvarchar(500),
    Type int,
    Standard bit,
    DisplayMessage nvarchar(500),
    remark nvarchar(500),
    Reserved1 nvarchar(50),
    Reserved2 nvarchar(50),
    Reserved3 nvarchar(50),
    CONSTRAINT PK_PMS_bas_Behavior PRIMARY KEY (Behavior)
);

CREATE TABLE PMS_bas_StationIDRelated (
    StationID int NOT NULL,
    RelatedStationID1 int,
    RelatedVertex1 int,
    RelatedStationID2 int,
    RelatedVertex2 int,
    RelatedStationID3 int,
    RelatedVertex3 int,
    Remark nvarchar(500),
    Reserved1 nvarchar(50),
    Reserved2 nvarchar(50),
    Reserved3 nvarchar(50),
    CONSTRAINT PK_PMS_bas_StationIDRelated PRIMARY KEY (StationID)
);

CREATE TABLE PMS_bas_BookTemplate (
    TemplateID nvarchar(50) NOT NULL,
    StepID int NOT NULL,
    Behavior int,
    NextSpecialStep int,
    NextDefaultStep int,
    Remark nvarchar(500),
    CONSTRAINT PK_PMS_bas_BookTemplate PRIMARY KEY (TemplateID, StepID)
);

CREATE TABLE PMS_bas_StepBookTemplate (
    TemplateID nvarchar(50) NOT NULL,
    StepID int NOT NULL,
    Behavior int,
    AgvBehavior int,
    NextDefaultStep int,
    NextSpecialStep int,
    Remark nvarchar(500),
    CONSTRAINT PK_PMS_bas_StepBookTemplate PRIMARY KEY (TemplateID, StepID)
);

CREATE TABLE PMS_bas_Warehouse (
    WareHouseID nvarchar(50) NOT NULL,
    WareHouseName nvarchar(50),
    WareHouseStatus nvarchar(50),
    WareHouseType nvarchar(50),
    StationID int,
    RegionID nvarchar(50),
    RegionSeq int,
    MaterialID nvarchar(50),
    RackID nvarchar(50),
    ProductRegion nvarchar(50),
    UpdateTime datetime,
    CONSTRAINT PK_PMS_bas_Warehouse PRIMARY KEY (WareHouseID)
);

CREATE TABLE PMS_bas_WarehouseType (
    WarehouseType nvarchar(50) NOT NULL,
    StepBookTemplateID nvarchar(50),
    BookTemplateBehavior int,
    Remark nvarchar(500),
    Reserved1 nvarchar(50),
    Reserved2 nvarchar(50),
    Reserved3 nvarchar(50),
    CONSTRAINT PK_PMS_bas_WarehouseType PRIMARY KEY (WarehouseType, BookTemplateBehavior)
);

CREATE TABLE PMS_mid_CarriersInfo (
    CarrierIndex int NOT NULL,
    Status int,
    OrderID nvarchar(50),
    Type int,
    InSystem bit,
    WarningBit int,
    BatteryLevel int,
    Online bit,
    MovementState int,
    MovementX decimal(18,3),
    MovementY decimal(18,3),
    MovementAttitude decimal(18,3),
    GraphVertex int,
    SystemOrderState int,
    SystemOrderSource int,
    SystemOrderFault int,
    TrafficBlocked bit,
    TrafficBlockingType int,
    UpDateTime datetime,
    CONSTRAINT PK_PMS_mid_CarriersInfo PRIMARY KEY (CarrierIndex)
);

CREATE TABLE PMS_mid_OrderData (
    OrderGuid uniqueidentifier NOT NULL,
    OrderID nvarchar(50),
    ParentOrderID nvarchar(50),
    PrevOrderID nvarchar(50),
    NextOrderID nvarchar(50),
    OrderState int,
    OrderType int,
    OrderPriority int,
    OrderCanCancel bit,
    OrderCanceled bit,
    TaskID nvarchar(50),
    BookID nvarchar(50),
    BookState int,
    Carrier int,
    Token int,
    CarrierType int,
    CarrierState int,
    CarrierWarningBit int,
    PosArrLength int,
    PosArr nvarchar(500),
    BookTemplateID nvarchar(50),
    CreateTime datetime,
    CalledTime datetime,
    StartTime datetime,
    EndTime datetime,
    ErrorCode int,
    DisplayMessage nvarchar(500),
    OtherOrderData nvarchar(500),
    Remark nvarchar(500),
    Reserved1 nvarchar(50),
    Reserved2 nvarchar(50),
    Reserved3 nvarchar(50),
    CONSTRAINT PK_PMS_mid_OrderData PRIMARY KEY (OrderGuid)
);

CREATE TABLE PMS_mid_TaskBook (
    BookGuid uniqueidentifier NOT NULL,
    TaskID nvarchar(50),
    OrderID nvarchar(50),
    ParentOrderID nvarchar(50),
    PrevOrderID nvarchar(50),
    NextOrderID nvarchar(50),
    BookID nvarchar(50),
    BookCanRun bit,
    NextBookID nvarchar(50),
    NextSpecialBookID nvarchar(50),
    NextDefaultBookID nvarchar(50),
    BookTemplateBehavior int,
    BookType int,
    BookState int,
    HasNextBook bit,
    Carrier int,
    CarrierType int,
    Token int,
    Priority int,
    WareHouse nvarchar(50),
    StationID int,
    CreateTime datetime,
    CalledTime datetime,
    StartTime datetime,
    EndTime datetime,
    SettingTime int,
    StepID int,
    ErrorCode int,
    Remark nvarchar(500),
    Reserved1 nvarchar(50),
    Reserved2 nvarchar(50),
    Reserved3 nvarchar(50),
    CONSTRAINT PK_PMS_mid_TaskBook PRIMARY KEY (BookGuid)
);

CREATE TABLE PMS_mid_StepBook (
    StepGuid uniqueidentifier NOT NULL,
    BookGuid uniqueidentifier,
    BookID nvarchar(50),
    OrderID nvarchar(50),
    StepID int,
    StepCanRun bit,
    HasNextStep bit,
    NextStepID int,
    NextDefaultStepID int,
    NextSpcialStepID int,
    CarrierStepState int,
    SystemStepState int,
    UserStepState int,
    WareHouseID nvarchar(50),
    StationID int,
    Vertex int,
    AgvBehavior int,
    Behavior int,
    CreateTime datetime,
    StartTime datetime,
    FinishTime datetime,
    SendSignalSuccess bit,
    SendSignalFailTimes int,
    LastSendSignalTime datetime,
    CONSTRAINT PK_PMS_mid_StepBook PRIMARY KEY (StepGuid)
);

CREATE TABLE PMS_his_HistoryOrderData (
    OrderGuid uniqueidentifier NOT NULL,
    OrderID nvarchar(50),
    ParentOrderID nvarchar(50),
    PrevOrderID nvarchar(50),
    NextOrderID nvarchar(50),
    OrderState int,
    OrderType int,
    OrderPriority int,
    OrderCanCancel bit,
    OrderCanceled bit,
    TaskID nvarchar(50),
    BookID nvarchar(50),
    BookState int,
    Carrier int,
    Token int,
    CarrierType int,
    CarrierState int,
    CarrierWarningBit int,
    PosArrLength int,
    PosArr nvarchar(500),
    BookTemplateID nvarchar(50),
    CreateTime datetime,
    CalledTime datetime,
    StartTime datetime,
    EndTime datetime,
    ErrorCode int,
    DisplayMessage nvarchar(500),
    OtherOrderData nvarchar(500),
    Remark nvarchar(500),
    Reserved1 nvarchar(50),
    Reserved2 nvarchar(50),
    Reserved3 nvarchar(50),
    CONSTRAINT PK_PMS_his_HistoryOrderData PRIMARY KEY (OrderGuid)
);

CREATE TABLE PMS_his_HistoryTaskBook (
    BookGuid uniqueidentifier NOT NULL,
    TaskID nvarchar(50),
    OrderID nvarchar(50),
    ParentOrderID nvarchar(50),
    PrevOrderID nvarchar(50),
    NextOrderID nvarchar(50),
    BookID nvarchar(50),
    BookCanRun bit,
    NextBookID nvarchar(50),
    NextSpecialBookID nvarchar(50),
    NextDefaultBookID nvarchar(50),
    BookTemplateBehavior int,
    BookType int,
    BookState int,
    HasNextBook bit,
    Carrier int,
    CarrierType int,
    Token int,
    Priority int,
    WareHouse nvarchar(50),
    StationID int,
    CreateTime datetime,
    CalledTime datetime,
    StartTime datetime,
    EndTime datetime,
    SettingTime int,
    StepID int,
    ErrorCode int,
    Remark nvarchar(500),
    Reserved1 nvarchar(50),
    Reserved2 nvarchar(50),
    Reserved3 nvarchar(50),
    CONSTRAINT PK_PMS_his_HistoryTaskBook PRIMARY KEY (BookGuid)
);

CREATE TABLE PMS_his_HistoryStepBook (
    StepGuid uniqueidentifier NOT NULL,
    BookGuid uniqueidentifier,
    BookID nvarchar(50),
    OrderID nvarchar(50),
    StepID int,
    StepCanRun bit,
    HasNextStep bit,
    NextStepID int,
    NextDefaultStepID int,
    NextSpcialStepID int,
    CarrierStepState int,
    SystemStepState int,
    UserStepState int,
    WareHouseID nvarchar(50),
    StationID int,
    Vertex int,
    AgvBehavior int,
    Behavior int,
    CreateTime datetime,
    StartTime datetime,
    FinishTime datetime,
    SendSignalSuccess bit,
    SendSignalFailTimes int,
    LastSendSignalTime datetime,
    CONSTRAINT PK_PMS_his_HistoryStepBook PRIMARY KEY (StepGuid)
);

CREATE TABLE PMS_sys_DBVersion (
    Version nvarchar(50) NOT NULL,
    ProVer nvarchar(50),
    Remark nvarchar(500),
    CONSTRAINT PK_PMS_sys_DBVersion PRIMARY KEY (Version)
);

CREATE TABLE PMS_sys_UserInfo (
    AutoID int,
    UserName nvarchar(50),
    UserID nvarchar(50) NOT NULL,
    Passwd nvarchar(50),
    AuditPassword nvarchar(50),
    Permission nvarchar(50),
    StartTime datetime,
    EndTime datetime,
    ModifyUser nvarchar(50),
    ModifyTime datetime,
    Active bit,
    CONSTRAINT PK_PMS_sys_UserInfo PRIMARY KEY (UserID)
);

CREATE TABLE PMS_sys_PermissionSetting (
    Permission nvarchar(50) NOT NULL,
    CNFormName nvarchar(50),
    ENFormName nvarchar(50),
    PermissionLevel int,
    AuditPermissionLevel nvarchar(50),
    Remark nvarchar(500),
    Reserved1 nvarchar(50),
    Reserved2 nvarchar(50),
    Reserved3 nvarchar(50),
    CONSTRAINT PK_PMS_sys_PermissionSetting PRIMARY KEY (Permission)
);

CREATE TABLE PMS_sys_OperationLog (
    ID uniqueidentifier NOT NULL,
    UserID nvarchar(50),
    IP nvarchar(50),
    MAC nvarchar(50),
    LogLevel int,
    Type nvarchar(50),
    Module nvarchar(50),
    BusinessName nvarchar(50),
    OperateTime datetime,
    Information nvarchar(500),
    CONSTRAINT PK_PMS_sys_OperationLog PRIMARY KEY (ID)
);

CREATE TABLE PMS_sys_LanguageKey (
    Keyword nvarchar(50) NOT NULL,
    CONSTRAINT PK_PMS_sys_LanguageKey PRIMARY KEY (Keyword)
);

CREATE TABLE PMS_sys_Language (
    Language nvarchar(50) NOT NULL,
    Keyword nvarchar(50) NOT NULL,
    Displayword nvarchar(50),
    Remark nvarchar(500),
    Reserved1 nvarchar(50),
    Reserved2 nvarchar(50),
    Reserved3 nvarchar(50),
    CONSTRAINT PK_PMS_sys_Language PRIMARY KEY (Language, Keyword)
);

CREATE TABLE PMS_sys_MenuSetting (
    MenuName nvarchar(50) NOT NULL,
    DisplayMenuName nvarchar(50),
    ModuleName nvarchar(50),
    IsShow bit,
    ParentMenuSort int,
    ChildMenuSort int,
    CONSTRAINT PK_PMS_sys_MenuSetting PRIMARY KEY (MenuName)
);

CREATE TABLE PMS_sys_FormColumnSetting (
    FormName nvarchar(50) NOT NULL,
    DBColumnName nvarchar(50) NOT NULL,
    ShowColumnName nvarchar(50),
    IsShow bit,
    Sort int,
    CONSTRAINT PK_PMS_sys_FormColumnSetting PRIMARY KEY (FormName, DBColumnName)
);
