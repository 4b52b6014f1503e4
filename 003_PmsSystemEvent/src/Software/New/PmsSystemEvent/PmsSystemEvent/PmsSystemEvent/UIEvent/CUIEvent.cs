using Pms.SystemUI;
using Pms.EventLibrary;
using Pms.EventLibrary.SystemEvent;

namespace Pms.SystemEvent.UIEvent
{
    public class CUIEvent
    {
        public CUIEvent()
        {
            CUIEventHandler.Instance.Register("Pms", new PmsMenuCheckHandler(Instance_PmsButtonCheck));
        }

        /// <summary>
        /// 自动调度系统运行状态显示
        /// </summary>
        void Instance_PmsButtonCheck(object sender)
        {
            StatusForm.ShowForm();
        }
    }
}
