/*
 * Singleton hub for UI refresh requests: one broadcast event for button checks, plus menu-check
 * handlers grouped by menu name, where each name owns a private wrapper whose event collects its
 * handlers.
 */
using System.Collections.Generic;
using Pms.EventLibrary.SystemEventArgs;

namespace Pms.EventLibrary.SystemEvent
{
    public class CUIEventHandler
    {
        public CUIEventHandler() { }

        private static CUIEventHandler m_instance = null;
        private static object m_instanceSyncLock = new object();

        public static CUIEventHandler Instance
        {
            get
            {
                lock (m_instanceSyncLock)
                {
                    if (m_instance == null)
                    {
                        m_instance = new CUIEventHandler();
                    }

                    return m_instance;
                }
            }
        }

        /// <summary>
        /// 显示控件
        /// </summary>
        public event PmsButtonCheckHandler PmsButtonCheck;

        public void OnPmsButtonCheck()
        {
            if (this.PmsButtonCheck != null)
            {
                this.PmsButtonCheck(this);
            }
        }

        /// <summary>
        /// Keys use the default string comparison, so names must match exactly, including case; a
        /// null name makes ContainsKey throw.
        /// </summary>
        private Dictionary<string, CPmsMenuCheckEvent> _PmsMenuCheckHandlerDic = new Dictionary<string, CPmsMenuCheckEvent>();

        /// <summary>
        /// The first registration for a name creates its wrapper; later ones append, and
        /// registering the same handler twice makes it run twice per raise.
        /// </summary>
        public void Register(string MenuName, PmsMenuCheckHandler sPmsMenuCheck)
        {
            if (_PmsMenuCheckHandlerDic.ContainsKey(MenuName))
            {
                _PmsMenuCheckHandlerDic[MenuName].PmsMenuCheck += sPmsMenuCheck;
            }
            else
            {
                CPmsMenuCheckEvent Item = new CPmsMenuCheckEvent();
                Item.PmsMenuCheck += sPmsMenuCheck;
                _PmsMenuCheckHandlerDic.Add(MenuName, Item);
            }
        }

        /// <summary>
        /// 刷新菜单
        /// </summary>
        public void OnPmsMenuCheck(string MenuName)
        {
            // Names that were never registered are ignored. Handlers receive the private wrapper
            // as sender, not this hub.
            if (_PmsMenuCheckHandlerDic.ContainsKey(MenuName))
            {
                _PmsMenuCheckHandlerDic[MenuName].OnPmsMenuCheck();
            }
        }

        private class CPmsMenuCheckEvent
        {
            /// <summary>
            /// 刷新菜单事件
            /// </summary>
            public event PmsMenuCheckHandler PmsMenuCheck;
            /// <summary>
            /// 刷新菜单事件
            /// </summary>
            public void OnPmsMenuCheck()
            {
                if (this.PmsMenuCheck != null)
                {
                    this.PmsMenuCheck(this);
                }
            }

        }

    }
}
