/*
 * Registers two menu-check handlers with the shared UI event handler under the keys "Pms" and
 * "Debug". The first shows the status form; the second opens a new order simulator window each
 * time it fires.
 */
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
            CUIEventHandler.Instance.Register("Debug", new PmsMenuCheckHandler(Instance_DebugButtonCheck));
        }

        /// <summary>
        /// 自动调度系统运行状态显示
        /// </summary>
        void Instance_PmsButtonCheck(object sender)
        {
            StatusForm.ShowForm();
        }

        /// <summary>
        /// 订单测试面板
        /// </summary>
        void Instance_DebugButtonCheck(object sender)
        {
            new PmsOrderTest.SimulatorOrder().Show();
        }
    }
}
