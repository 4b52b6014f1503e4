/*
 * Forwards an alarm id, its type and six string parameters unchanged to
 * CAgvsInterface.Instance.Auxiliaries.ReportAlarm.
 */
using ProjectManagingSystem;

namespace Pms.InternalInterface.Controllers
{
    public class CAlarmController
    {
        public void ReportAlarm(int AlarmId, int type, string param1, string param2, string param3, string param4, string param5, string param6) 
        {
            CAgvsInterface.Instance.Auxiliaries.ReportAlarm(AlarmId, type, param1, param2, param3, param4, param5, param6);
        }
    }
}
