/*
 * Acts as the event host: Initial builds a CSystemEvent, which hooks the startup sequence to the
 * system-starting event, and then a CUIEvent, which registers the menu handlers. Neither object is
 * stored here; each stays reachable through the delegate it registers with a shared handler.
 */
using Pms.WebApiHost;
using Pms.SystemUI;
using Pms.BussinessLibrary;
using Pms.BussinessLibrary.DataAnalyze;
using Pms.BussinessLibrary.TaskFactory;
using Pms.Common.SystemConfig;
using Pms.Common.Utility;
using Pms.EventLibrary;
using Pms.EventLibrary.SystemEvent;
using PmsCoreDB;
using CaltaRel.SystemLog;

namespace Pms.SystemEvent
{
    public class CSystemEventHost : IPmsEvent
    {
        public CSystemEventHost()
        {
        }

        public void Initial()
        {
            InitSystemEvent();
            InitUIEvent();
        }

        public void Dispose()
        {
        }

        private void InitSystemEvent()
        {
            SystemEvent.CSystemEvent systemEvent = new SystemEvent.CSystemEvent();

        }

        private void InitUIEvent()
        {
            UIEvent.CUIEvent uiEvent = new UIEvent.CUIEvent();
        }
    }
}
