/*
 * Reads carrier data from the shared CAgvsInterface instance and returns it through out parameters
 * as CCarrier and CAlarmData wrappers, with a bool that reports success.
 */
using Pms.InternalInterface.Models;
using PluginInterface;
using ProjectManagingSystem;
using System.Collections.Generic;
using System.Linq;

namespace Pms.InternalInterface.Controllers
{
    /// <summary>
    /// 运载工具（AGV）控制
    /// </summary>
    public sealed class CCarrierController
    {
        public bool GetCarrier(int Index, out CCarrier sCarrier)
        {
            ICarrierGroup Carriers = CAgvsInterface.Instance.Carriers;
            // Fails, with a null carrier, when the group is missing or holds no carrier at that
            // index.
            if (Carriers == null || !Carriers.Contains(Index))
            {
                sCarrier = null;
                return false;
            }
            sCarrier = new CCarrier(Carriers.GetCarrier(Index));
            return true;
        }

        public bool GetAllCarrier(out IEnumerable<CCarrier> CarrierList)
        {
            ICarrierGroup Carriers = CAgvsInterface.Instance.Carriers;
            if (Carriers == null)
            {
                // Even on failure the out list is an empty list rather than null, so callers can
                // enumerate it directly.
                CarrierList = new List<CCarrier>();
                return false;
            }
            // ToList builds all the wrappers now, but each wrapper still reads live values from
            // its carrier.
            CarrierList = Carriers.Carriers.Select(c => new CCarrier(c)).ToList();
            return true;
        }

        public bool GetCarrierAlarm2(int Index, out List<CAlarmData> AlarmList, out int failcode)
        {
            AlarmList = new List<CAlarmData>();
            List<IAlarmData> sAlarmList;
            // failcode comes straight from the carrier group's GetCarrierAlarm.
            if (!CAgvsInterface.Instance.Carriers.GetCarrierAlarm(Index, out sAlarmList, out failcode))
            {
                return false;
            }
            // A successful call may return no alarm list; the result then stays an empty list.
            if (sAlarmList != null)
            {
                AlarmList.AddRange(sAlarmList.Select(a => new CAlarmData(a)));
            }
            return true;
        }
    }
}
