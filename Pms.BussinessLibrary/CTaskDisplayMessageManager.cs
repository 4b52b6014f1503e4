/*
 * Declares an internal class with only an empty constructor, so it holds no state and has no
 * behavior.
 */
using System.Collections.Concurrent;
using Pms.Common.TaskDBInterface;
using Pms.Common.SystemConfig;
using PmsCoreDB;
using PmsCoreDB.Model;
using Pms.EventHost;
using Pms.Common.Tools;
using ProjectManagingSystem;
using Pms.Common.SystemEnum;
using Pms.Common.Share;


namespace Pms.BussinessLibrary
{
    internal class CTaskDisplayMessageManager
    {
        public CTaskDisplayMessageManager()
        {

        }
    }
}
