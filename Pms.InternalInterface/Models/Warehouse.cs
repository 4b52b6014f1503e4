/*
 * Wraps a PMS_bas_Warehouse record so that each public property reads and writes the matching
 * field of that record. The record is either passed in by internal code or created empty. AddToDB
 * and UpdateToDB hand the record to DBHost.Instance.Warehouse and report the outcome as an
 * EFailCode. AddToDB only inserts rows that are new, while UpdateToDB inserts or updates. Both
 * first refuse a null or empty WareHouseID.
 */
using Pms.InternalInterface.Enums;
using PmsCoreDB;
using PmsCoreDB.Model;
using System;



namespace Pms.InternalInterface.Models
{
    public class Warehouse
    {
        /// <summary>
        /// Backing record that all properties read and write; it is the object AddToDB and
        /// UpdateToDB send to the database layer.
        /// </summary>
        private PMS_bas_Warehouse BaseWarehouse;

        public string WareHouseID
        {
            set { BaseWarehouse.WareHouseID = value; }
            get { return BaseWarehouse.WareHouseID; }
        }
        public string WareHouseName
        {
            set { BaseWarehouse.WareHouseName = value; }
            get { return BaseWarehouse.WareHouseName; }
        }
        public string WareHouseStatus
        {
            set { BaseWarehouse.WareHouseStatus = value; }
            get { return BaseWarehouse.WareHouseStatus; }
        }
        public string WareHouseType
        {
            set { BaseWarehouse.WareHouseType = value; }
            get { return BaseWarehouse.WareHouseType; }
        }
        public int StationID
        {
            set { BaseWarehouse.StationID = value; }
            get { return BaseWarehouse.StationID; }
        }
        public string RegionID
        {
            set { BaseWarehouse.RegionID = value; }
            get { return BaseWarehouse.RegionID; }
        }
        public int RegionSeq
        {
            set { BaseWarehouse.RegionSeq = value; }
            get { return BaseWarehouse.RegionSeq; }
        }
        public string MaterialID
        {
            set { BaseWarehouse.MaterialID = value; }
            get { return BaseWarehouse.MaterialID; }
        }
        public string RackID
        {
            set { BaseWarehouse.RackID = value; }
            get { return BaseWarehouse.RackID; }
        }
        public string ProductRegion
        {
            set { BaseWarehouse.ProductRegion = value; }
            get { return BaseWarehouse.ProductRegion; }
        }
        public DateTime UpdateTime
        {
            set { BaseWarehouse.UpdateTime = value; }
            get { return BaseWarehouse.UpdateTime; }
        }




        private string _warehouseid;
        private string _warehousename = "";
        private string _warehousestatus = "UnKnown";
        private string _warehousetype = "";
        private int _stationid = 0;
        private string _regionid = "";
        private int _regionseq = 0;
        private string _materialid = "";
        private string _rackid = "";
        private string _productregion = "";
        private DateTime _updatetime = System.Convert.ToDateTime("1899-01-01");





        /// <summary>
        /// Wraps the given record without checking any of its fields.
        /// </summary>
        internal Warehouse(PMS_bas_Warehouse sWarehouse)
        {
            BaseWarehouse = sWarehouse;
        }

        /// <summary>
        /// Starts from a new blank record; it needs a WareHouseID before saving, because both save
        /// methods return Error for a null or empty id.
        /// </summary>
        public Warehouse()
        {
            BaseWarehouse = new PMS_bas_Warehouse();
        }


        /// <summary>
        /// Returns true only for a new id. An empty id gives Error, an id already stored gives
        /// AddDuplicate without writing, and a rejected insert gives AddDBFailed.
        /// </summary>
        internal bool AddToDB(out EFailCode failcode)
        {
            if (WareHouseID == null || WareHouseID == "")
            {
                failcode = EFailCode.Error;
                return false;
            }

            if (!DBHost.Instance.Warehouse.Exists(WareHouseID))
            {
                // Stamped just before the insert so the stored row carries its add time; if the
                // insert fails, the record still keeps this new time.
                UpdateTime = DateTime.Now;
                if (!DBHost.Instance.Warehouse.Add(BaseWarehouse))
                {
                    failcode = EFailCode.AddDBFailed;
                    return false;
                }
                failcode = EFailCode.Successed;
                return true;
            }
            else
            {
                failcode = EFailCode.AddDuplicate;
                return false;
            }
        }

        /// <summary>
        /// Upsert keyed on WareHouseID: a missing id is inserted exactly as AddToDB does, and an
        /// existing id is overwritten from the whole record.
        /// </summary>
        internal bool UpdateToDB(out EFailCode failcode)
        {
            if (WareHouseID == null || WareHouseID == "")
            {
                failcode = EFailCode.Error;
                return false;
            }

            if (!DBHost.Instance.Warehouse.Exists(WareHouseID))
            {
                UpdateTime = DateTime.Now;
                if (!DBHost.Instance.Warehouse.Add(BaseWarehouse))
                {
                    failcode = EFailCode.AddDBFailed;
                    return false;
                }
                failcode = EFailCode.Successed;
                return true;
            }
            else
            {
                // This path does not refresh UpdateTime, so the stored value is whatever the
                // record already held.
                if (!DBHost.Instance.Warehouse.Update(BaseWarehouse))
                {
                    failcode = EFailCode.UpDataDBFailed;
                    return false;
                }
                failcode = EFailCode.Successed;
                return true;
            }
        }

        /// <summary>
        /// Built from the properties, so it shows the wrapped record's current values; UpdateTime
        /// uses the current culture's default DateTime format.
        /// </summary>
        public override string ToString()
        {
            return string.Format("WareHouseID={0},WareHouseName ={1},WareHouseStatus = {2},WareHouseType = {3},StationID ={4},RegionID ={5},RegionSeq={6},MaterialID={7},RackID={8},ProductRegion={9},UpdateTime={10}",
                WareHouseID,
                WareHouseName,
                WareHouseStatus,
                WareHouseType,
                StationID,
                RegionID,
                RegionSeq,
                MaterialID,
                RackID,
                ProductRegion,
                UpdateTime.ToString());
        }
    }
}
