/*
 * Sends releases and logic-variable writes to carriers through the carrier group held by
 * CAgvsInterface.Instance, so it works only after the host has set Carriers on that plug-in. The
 * singleton is created lazily under a lock, so concurrent first calls share one object.
 */
using System;
using PluginInterface;

namespace ProjectManagingSystem
{
    /// <summary>
    /// 下行模块：向 AGVS 的小车下发释放与会话令牌
    /// </summary>
    public class DownwardModule
    {
        private static DownwardModule m_instance;
        private static object m_instanceSyncLock = new object();

        public static DownwardModule Instance
        {
            get
            {
                lock (m_instanceSyncLock)
                {
                    if (m_instance == null)
                    {
                        m_instance = new DownwardModule();
                    }
                    return m_instance;
                }
            }
        }

        /// <summary>
        /// 释放小车回 AGVS 的车群，并清除小车的会话令牌（逻辑变量0）
        /// </summary>
        public bool ReleaseCarrier(ushort carrier, string orderId, string source)
        {
            int failcode;
            bool bRet = CAgvsInterface.Instance.Carriers.ReleaseCarrier(carrier, out failcode);
            if (bRet)
            {
                // Logic variable 0 is cleared only after a successful release. The result of this
                // write is not checked, and its fail code replaces the release's fail code in the
                // log line.
                CAgvsInterface.Instance.Carriers.WriteLogicValues(carrier, 0, new int[] { 0 }, out failcode);
            }
            string msg = string.Format("AGVID = {0},OrderID = {1},Source = {2},Result = {3},FailCode = {4}", carrier, orderId, source, bRet, failcode);
            CAgvsInterface.AppendTaskDebug("释放小车", msg, CAgvsInterface.EDebugLevel.Info);
            return bRet;
        }

        /// <summary>
        /// 把小车的会话令牌（逻辑变量0）写入小车
        /// </summary>
        public bool WriteLogicValueOfOrder(int index, out int failcode)
        {
            ICarrier carrier = CAgvsInterface.Instance.Carriers.GetCarrier(index);
            // Writes back the value that the carrier group already holds in LogicVariables[0] for
            // that index.
            return CAgvsInterface.Instance.Carriers.WriteLogicValues(index, 0, new int[] { carrier.LogicVariables[0] }, out failcode);
        }
    }
}
