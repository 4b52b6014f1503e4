using System;

namespace Pms.EventLibrary.SystemEventArgs
{
    /// <summary>
    /// 系统事件
    /// </summary>
    public class P_SystemEventArgs
    {
        
    }

    /// <summary>
    /// 界面事件
    /// </summary>
    public class P_UIEventAgrs : EventArgs
    {
        
    }
}
