/*
 * Wraps a PMS_bas_Warehouse and exposes its ID, name, type, station, material, rack, region,
 * region sequence, product region and status as read-only properties that read the wrapped record
 * on each call.
 */
using PmsCoreDB.Model;

namespace Pms.EventLibrary.Models
{
    public class P_Warehouse
    {
        /// <summary>
        /// The only state, assigned once in the constructor; no member of this class writes to it.
        /// </summary>
        PMS_bas_Warehouse BaseWarehouse;
        
        public string WareHouseID
        {
            get { return BaseWarehouse.WareHouseID; }
        }

        public string WareHouseName
        {
            get { return BaseWarehouse.WareHouseName; }
        }

        public string WareHouseType
        {
            get { return BaseWarehouse.WareHouseType; }
        }

        public int StationID
        {
            get { return BaseWarehouse.StationID; }
        }

        public string MaterialID
        {
            get { return BaseWarehouse.MaterialID; }
        }

        public string RackID
        {
            get { return BaseWarehouse.RackID; }
        }

        public string RegionID
        {
            get { return BaseWarehouse.RegionID; }
        }

        public int RegionSeq
        {
            get { return BaseWarehouse.RegionSeq; }
        }

        public string ProductRegion
        {
            get { return BaseWarehouse.ProductRegion; }
        }

        public string WareHouseStatus
        {
            get { return BaseWarehouse.WareHouseStatus; }
        }

        /// <summary>
        /// Stores the argument without validation; P_StepBookCreateEventArgs passes its warehouse
        /// record here.
        /// </summary>
        public P_Warehouse(PMS_bas_Warehouse sWarehouse)
        {
            BaseWarehouse = sWarehouse;
        }
    }
}
