/*
 * Arguments for task book creation: the order data and book template are wrapped in read-only
 * models, while the warehouse is kept as a plain string. Warehouse is the only settable property.
 */
namespace Pms.EventLibrary.TaskEventArgs
{
    using Pms.Common.SystemEnum;
    using Pms.Common.TaskDBInterface;
    using PmsCoreDB.Model;
    using System;
    using Pms.EventLibrary.Models;

    public class P_TaskBookCreateEventArgs : EventArgs
    {
        private Models.P_BookTemplate _BookTemplate;
        private string _Warehouse;
        private Models.P_OrderData _OrderData;

        public P_OrderData OrderData
        {
            get
            {
                return this._OrderData;
            }
        }

        public Models.P_BookTemplate BookTemplate
        {
            get
            {
                return this._BookTemplate;
            }
        }


        /// <summary>
        /// A handler may replace the warehouse string; the setter stores any value, null included.
        /// </summary>
        public string Warehouse
        {
            get
            {
                return this._Warehouse;
            }
            set
            {
                this._Warehouse = value;
            }
        }

        /// <summary>
        /// Start at Successful and true; handlers can overwrite these public fields.
        /// </summary>
        public EErrorCode errorcode = EErrorCode.Successful;
        public string strMsg = "";
        public bool IsSuccess = true;

        public P_TaskBookCreateEventArgs(COrderData sOrderData, PMS_bas_BookTemplate sBookTemplate, string sWarehouse)
        {
            this._OrderData = new Models.P_OrderData(sOrderData);
            this._Warehouse = sWarehouse;
            this._BookTemplate = new Models.P_BookTemplate(sBookTemplate);
        }
    }
}
