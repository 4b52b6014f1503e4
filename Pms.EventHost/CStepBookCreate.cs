/*
 * Builds a new step book row from a step template and a warehouse, lets the template's behavior
 * handler fill it in or reject it, and checks the chosen station and vertex against the route map.
 * A handler may name a mid station. It is kept in the singleton's _nMidStation until the next step
 * whose template has an AGV behavior uses it in place of the warehouse's own station. Errors come
 * back through ErrorCode and strMsg with a false return.
 */
using System;
using System.Collections.Concurrent;

using ProjectManagingSystem;
using Pms.Common;
using PmsCoreDB;
using PmsCoreDB.Model;
using Pms.EventLibrary.TaskEvent;
using Pms.EventLibrary.TaskEventArgs;
using Pms.Common.SystemEnum;

namespace Pms.EventHost
{
    public class CStepBookCreate
    {
        #region 订单步骤模板触发事件        
        ///<summary>
        ///唯一实例
        ///</summary>
        public static CStepBookCreate Instance
        {
            get
            {
                lock (m_instanceSyncLock)
                {
                    if (m_instance == null)
                    {
                        m_instance = new CStepBookCreate();
                    }
                    return m_instance;
                }
            }
        }

        /// <summary>
        /// -1 means no mid station is pending. A nonzero MidStation from a handler overwrites it,
        /// and it is used and reset in the AGV-behavior block. If that block is skipped, the value
        /// carries over to a later call until ResetMidValue clears it.
        /// </summary>
        private int _nMidStation = -1;
        private CStepBookCreate()
        {
        }

        public void ResetMidValue()
        {
            _nMidStation = -1;
        }

        /// <summary>
        /// 步骤书触发事件
        /// </summary>
        /// <param name="sStepBookTemplate">模板</param>
        /// <param name="sWarehouse">Pos</param>
        /// <returns>事件是否成功,true:成功,false:失败</returns>
        public bool EventDealFunc(PMS_bas_StepBookTemplate sStepBookTemplate, PMS_bas_Warehouse sWarehouse,
            ref bool bCreateNewStep, out PMS_mid_StepBook sStepbook, out EErrorCode ErrorCode, out string strMsg)
        {
            bCreateNewStep = false;
            sStepbook = null;
            ErrorCode = EErrorCode.Success;
            strMsg = "";
            // A fresh step book is created each call, so sStepbook is non-null on every return,
            // even when false is returned.
            sStepbook = new PMS_mid_StepBook();
            P_StepBookCreateEventArgs args = new P_StepBookCreateEventArgs(
                sStepbook, sStepBookTemplate, sWarehouse);
            sStepbook.WareHouseID = sWarehouse.WareHouseID;
            // Behavior 0 means no handler is called; the step keeps only the warehouse ID and, if
            // an AGV behavior is set, the station and vertex below.
            if (sStepBookTemplate.Behavior != 0)
            {
                CStepBookEventHandler.Instance.OnStepBookCreate(sStepBookTemplate.Behavior, args);
                // A rejection still copies the handler's IsCreateNewStep, error code and message
                // out to the caller.
                if (args.IsSuccess == false)
                {
                    bCreateNewStep = args.IsCreateNewStep;
                    ErrorCode = args.errorcode;
                    strMsg = args.strMsg;
                    return false;
                }
                // MidStation 0 means the handler chose none. Any other value must exist in the
                // route map, or the call fails with NoFoundMapStation.
                if (args.MidStation != 0)
                {
                    _nMidStation = args.MidStation;
                    if (!CAgvsInterface.Instance.Routes.ContainsStation(_nMidStation))
                    {
                        ErrorCode = EErrorCode.NoFoundMapStation;
                        strMsg = "地图不存在活动站点【" + _nMidStation + "】！";
                        return false;
                    }
                }
                // A vertex set by the handler is checked against the map here; the AGV block below
                // may later overwrite it with the station's vertex.
                if (args.StepBook.Vertex != 0)
                {
                    if (!CAgvsInterface.Instance.Routes.ContainsVertex(args.StepBook.Vertex))
                    {
                        ErrorCode = EErrorCode.NoFoundMapVertex;
                        strMsg = "地图不存在导航点【" + args.StepBook.Vertex + "】！";
                        return false;
                    }
                }
            }
            // Station choice example: a handler earlier set MidStation 12, so StationID becomes 12
            // and the pending value goes back to -1; otherwise the warehouse's StationID is used.
            // The station's vertex is then looked up, and an unknown station fails the call.
            if (sStepBookTemplate.AgvBehavior != (int)EOrderBehaviorOfAgvs.NONE)
            {
                if (_nMidStation != -1)
                {
                    sStepbook.StationID = _nMidStation;
                    _nMidStation = -1;
                }
                else
                {
                    sStepbook.StationID = sWarehouse.StationID;
                }
                if (CAgvsInterface.Instance.Routes.GetStation(args.StepBook.StationID) is PluginInterface.IRouteStation station)
                {
                    sStepbook.Vertex = station.Vertex;
                }
                else
                {
                    ErrorCode = EErrorCode.NoFoundMapStation;
                    strMsg = "地图不存在活动站点【" + args.StepBook.StationID + "】！";
                    return false;
                }
            }

            // On success the handler's flags, code and message are still passed out, so a
            // successful call may carry a non-empty message.
            bCreateNewStep = args.IsCreateNewStep;
            ErrorCode = args.errorcode;
            strMsg = args.strMsg;
            return true;
        }
        #endregion

        ///<summary>
        ///唯一实例
        ///</summary>
        private static CStepBookCreate m_instance;
        ///<summary>
        ///产生实例时锁定对象
        ///</summary>
        private static object m_instanceSyncLock = new Object();
    }
}
