using ProjectManagingSystem;

namespace Pms.InternalInterface.Enums
{
    /// <summary>
    /// Successed pairs only with a true return. Default is the value before any step has set a
    /// code.
    /// </summary>
    public enum EFailCode
    {
        Default = 0,                    //默认值
        Successed = 1,                  //成功
        Failed = 2,                     //失败
        Error = 3,                      //错误
        ParameterError = 4,             //参数错误
        AddDBFailed = 5,                //添加数据进入数据库失败
        AppendError = 6,                //添加队列失败
        FrontOrderNoExist = 7,          //前序任务不存在
        OrderIsCanceled = 8,            //任务已取消
        NoExist = 9,                    //不存在
        StateError = 10,                //状态错误
        UpDataDBFailed = 11,            //更新数据库失败
        DeleteDBFailed = 12,            //删除数据库失败
        TaskIDError = 13,               //任务ID错误
        OrderIDError = 14,              //订单ID错误
        AgvsVersionError = 15,          //AGVS版本号错误
        AddDuplicate = 16,              //重复添加
    }

    public enum EExptetionHandleType
    {
        Delete = 0,     //删除
        Restart = 1,    //重置
        Resume = 2,     //恢复
    }
}
