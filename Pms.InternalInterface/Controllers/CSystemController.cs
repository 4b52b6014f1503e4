/*
 * Passes log writes from the interface layer to the two CAgvsInterface logs, always at Info level,
 * one method for each log.
 */
using Pms.Common;
using Pms.Common.Utility;
using Pms.InternalInterface.Enums;
using Pms.InternalInterface.Models;
using ProjectManagingSystem;
using System;
namespace Pms.InternalInterface.Controllers
{
    /// <summary>
    /// 系统控制
    /// </summary>
    public sealed class CSystemController
    {
        #region "InterFace Func"

        #region  "WriteLog"
        /// <summary>
        /// 写入日志
        /// </summary>
        /// <param name="uFileName">日记信息</param>
        /// <param name="fileContext">日记内容</param>
        public void WriteLog(string uFileName, string fileContext)
        {
            // uFileName goes in as AppendDebug's first argument, the same position where the order
            // controller passes "InternalInterface".
            CAgvsInterface.AppendDebug(uFileName, fileContext, CAgvsInterface.EDebugLevel.Info);

        }
        #endregion
        #region  "WriteTaskLog"
        /// <summary>
        /// 写入日志
        /// </summary>
        /// <param name="strFront">日记信息</param>
        /// <param name="strMsg">日记内容</param>
        public void WriteTaskLog(string strFront, string strMsg)
        {
            // Writes to the task debug log, the same log SendLocation uses for received
            // coordinates.
            CAgvsInterface.AppendTaskDebug(strFront, strMsg, CAgvsInterface.EDebugLevel.Info);

        }
        #endregion

        #endregion
    }
   


}
