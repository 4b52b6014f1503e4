/*
 * Copies each carrier's live state from the AGVS interface into the local CarriersInfo table every
 * time LoopProcess runs. Existing rows are refreshed at most once per second per carrier, and new
 * carriers are inserted immediately. After all carriers are written, DeleteByUpDateTime is called
 * at most once every ten seconds, with the time of the previous purge as its cutoff. The purge
 * time is the only state that carries from one pass to the next.
 */
using System;
using System.Linq;
using ProjectManagingSystem;
using PluginInterface;
using PmsCoreDB;
using PmsCoreDB.Model;
using Pms.Common.Tools;
using Pms.EventHost;

namespace Pms.BussinessLibrary
{
    public sealed class CCarrierManagement
    {
        DateTime m_LastUpLoadTime = DateTime.Now;
        /// <summary>
        /// Time of the last purge call; it starts at construction, so the first purge happens on
        /// the first pass more than ten seconds later.
        /// </summary>
        DateTime m_LastDeleteCarrierInfoTime = DateTime.Now;
        public CCarrierManagement()
        {
        }

        public void LoopProcess()
        {
            LoopAllCarrier();
        }

        //更新小车数据
        void LoopAllCarrier()
        {
            DateTime sNow = DateTime.Now;
            double TimeSpan;


            //更新Local
            foreach (ICarrier Carrier in CAgvsInterface.Instance.Carriers.Carriers)
            {
                // A fresh model is filled for every carrier on every pass, so Status is always
                // written as 0 and OrderID as empty.
                PMS_mid_CarriersInfo sDBCarriersInfo = new PMS_mid_CarriersInfo();
                UpdateCarrierDataToDB(sDBCarriersInfo, Carrier);
              
            }

            sNow = DateTime.Now;
            // Example: the last purge at 12:00:00 and now at 12:00:10.5 gives 10.5, which is above
            // 10, so the purge runs and the marker moves to the current time.
            TimeSpan = (sNow - m_LastDeleteCarrierInfoTime).TotalSeconds;
            if (TimeSpan > 10)
            {
                // The cutoff passed is the previous purge time, not the current time.
                DBHost.Instance.CarriersInfo.DeleteByUpDateTime(m_LastDeleteCarrierInfoTime);
                m_LastDeleteCarrierInfoTime = DateTime.Now;
            }
        }

        void UpdateCarrierDataToDB(PMS_mid_CarriersInfo sCarriersInfo, ICarrier carrier)
        {
            sCarriersInfo.CarrierIndex = carrier.Index;
            sCarriersInfo.BatteryLevel = carrier.BatteryLevel;
            sCarriersInfo.InSystem = carrier.InSystem;
            // An explicit double-to-decimal cast throws OverflowException for NaN, infinity or
            // out-of-range values, which would stop the whole loop.
            sCarriersInfo.MovementAttitude = (decimal)carrier.MovementAttitude;
            sCarriersInfo.MovementX = (decimal)carrier.MovementX;
            sCarriersInfo.MovementY = (decimal)carrier.MovementY;
            sCarriersInfo.MovementState = carrier.MovementState;
            sCarriersInfo.Online = carrier.Online;
            sCarriersInfo.SystemOrderState = carrier.SystemOrderState;
            sCarriersInfo.TrafficBlocked = carrier.TrafficBlocked;
            sCarriersInfo.TrafficBlockingType = carrier.TrafficBlockingType;
            sCarriersInfo.WarningBit = carrier.WarningBit;
            sCarriersInfo.SystemOrderFault = carrier.SystemOrderFault;
            sCarriersInfo.SystemOrderSource = carrier.SystemOrderSource;
            sCarriersInfo.GraphVertex = carrier.GraphVertex;
            sCarriersInfo.Type = carrier.Type;
            sCarriersInfo.Status = 0;
            sCarriersInfo.OrderID = "";


            if (DBHost.Instance.CarriersInfo.Exists(carrier.Index))
            {
                DateTime sUpDateTime = DBHost.Instance.CarriersInfo.GetUpDateTime(carrier.Index);

                // Example: a row stamped 800 ms ago is skipped, and one stamped 1200 ms ago is
                // updated and restamped. A skipped pass does not restamp, so a change made inside
                // the window is written on the first pass after it ends.
                double Span = (DateTime.Now - sUpDateTime).TotalMilliseconds;
                if (Span > 1000)     //限制刷新时间 1秒更新
                {
                    sCarriersInfo.UpDateTime = DateTime.Now;
                    DBHost.Instance.CarriersInfo.Update(sCarriersInfo);
                }
            }
            else
            {
                // A carrier with no row is inserted at once, with no throttle.
                sCarriersInfo.UpDateTime = DateTime.Now;
                DBHost.Instance.CarriersInfo.Add(sCarriersInfo);
            }
        }
    }
}
