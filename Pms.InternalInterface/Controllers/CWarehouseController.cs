/*
 * Adds, updates, deletes and reads warehouse records through DBHost.Instance.Warehouse, wrapping
 * each PMS_bas_Warehouse row in a Warehouse model. Add and UpDate hand the work to the model's own
 * AddToDB and UpdateToDB, while Delete and the reads call the DBHost table directly. Every method
 * logs first, at Info for changes and Debug for reads. Each one reports success both as its bool
 * and as an EFailCode.
 */
using PmsCoreDB;
using ProjectManagingSystem;
using Pms.InternalInterface.Enums;
using Pms.InternalInterface.Models;
using System.Collections.Generic;

namespace Pms.InternalInterface.Controllers
{
    public sealed class CWarehouseController
    {
        public bool Add(Warehouse sWarehouse, out EFailCode failcode)
        {
            string strLog = string.Format("WarehouseController->Add:Warehouse={0}", sWarehouse.ToString());
            CAgvsInterface.AppendDebug("InternalInterface", strLog, CAgvsInterface.EDebugLevel.Info);

            // Result and failcode come entirely from Warehouse.AddToDB; sWarehouse must be
            // non-null because ToString is called on it for the log.
            return sWarehouse.AddToDB(out failcode);
        }

        public bool UpDate(Warehouse sWarehouse, out EFailCode failcode)
        {
            string strLog = string.Format("WarehouseController->UpDate:Warehouse={0}", sWarehouse.ToString());
            CAgvsInterface.AppendDebug("InternalInterface", strLog, CAgvsInterface.EDebugLevel.Info);

            return sWarehouse.UpdateToDB(out failcode);
        }

        public bool Delete(string WarehouseID, out Warehouse sWarehouse, out EFailCode failcode)
        {
            // WarehouseID must be non-null, since ToString is called on it here.
            string strLog = string.Format("WarehouseController->Delete:WarehouseID={0}", WarehouseID.ToString());
            CAgvsInterface.AppendDebug("InternalInterface", strLog, CAgvsInterface.EDebugLevel.Info);

            // Reading first lets the deleted record be returned and separates NoExist from
            // DeleteDBFailed; on DeleteDBFailed sWarehouse still holds the found record.
            PmsCoreDB.Model.PMS_bas_Warehouse sWare = DBHost.Instance.Warehouse.GetModel(WarehouseID);
            if (null != sWare)
            {
                sWarehouse = new Warehouse(sWare);
                if (DBHost.Instance.Warehouse.Delete(WarehouseID))
                {
                    failcode = EFailCode.Successed;
                    return true;
                }
                else
                {
                    failcode = EFailCode.DeleteDBFailed;
                    return false;
                }
            }
            else
            {
                failcode = EFailCode.NoExist;
                sWarehouse = null;
                return false;
            }
        }

        public bool GetModel(string WarehouseID, out Warehouse sWarehouse, out EFailCode failcode)
        {
            string strLog = string.Format("WarehouseController->GetModel:WarehouseID={0}", WarehouseID.ToString());
            CAgvsInterface.AppendDebug("InternalInterface", strLog, CAgvsInterface.EDebugLevel.Debug);

            PmsCoreDB.Model.PMS_bas_Warehouse sWare = DBHost.Instance.Warehouse.GetModel(WarehouseID);
            if (null != sWare)
            {
                sWarehouse = new Warehouse(sWare);
                failcode = EFailCode.Successed;
                return true;
            }
            else
            {
                sWarehouse = null;
                failcode = EFailCode.NoExist;
                return false;
            }
        }

        public bool GetModelList(string strWhere, string strOrderBy, out List<Warehouse> WarehouseList, out EFailCode failcode)
        {
            string strLog = string.Format("WarehouseController->GetModelList:strWhere={0},strOrderBy={1}", strWhere, strOrderBy);
            CAgvsInterface.AppendDebug("InternalInterface", strLog, CAgvsInterface.EDebugLevel.Debug);

            // The list is created before the query, so even on Error the caller gets an empty list
            // rather than null.
            WarehouseList = new List<Warehouse>();
            List<PmsCoreDB.Model.PMS_bas_Warehouse> sWareList;
            try
            {
                // An empty filter with an ordering gets " 1 = 1 " in front: for strWhere "" and
                // strOrderBy "O" the text passed is " 1 = 1 O"; in every other case, including
                // both empty, the two strings are joined as given.
                if (strWhere == "" && strOrderBy != "")
                {
                    sWareList = DBHost.Instance.Warehouse.GetModelList(" 1 = 1 " + strOrderBy);
                }
                else
                {
                    sWareList = DBHost.Instance.Warehouse.GetModelList(strWhere + strOrderBy);
                }
            }
            catch
            {
                failcode = EFailCode.Error;
                return false;
            }

            // A null list from GetModelList is treated as no rows, still giving Successed with an
            // empty list; only a thrown exception gives Error.
            if (null != sWareList)
            {
                foreach (PmsCoreDB.Model.PMS_bas_Warehouse sWare in sWareList)
                {
                    WarehouseList.Add(new Warehouse(sWare));
                }
            }

            failcode = EFailCode.Successed;
            return true;
        }
    }
}
