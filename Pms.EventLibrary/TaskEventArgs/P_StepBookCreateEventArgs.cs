/*
 * Arguments for step book creation: the step record, its step template and its warehouse are each
 * wrapped in a read-only model. Public fields MidStation, MidVertex, IsCreateNewStep, errorcode,
 * strMsg and IsSuccess can be set by a handler.
 */
namespace Pms.EventLibrary.TaskEventArgs
{
    using Pms.Common.SystemEnum;
    using PmsCoreDB.Model;
    using System;

    public class P_StepBookCreateEventArgs : EventArgs
    {
        private Pms.EventLibrary.Models.P_StepBook _StepBook;
        private Pms.EventLibrary.Models.P_StepBookTemplate _StepBookTemplate;
        private Pms.EventLibrary.Models.P_Warehouse _Warehouse;

        public Pms.EventLibrary.Models.P_StepBook StepBook
        {
            get
            {
                return this._StepBook;
            }
        }

        public Pms.EventLibrary.Models.P_StepBookTemplate StepBookTemplate
        {
            get
            {
                return this._StepBookTemplate;
            }
        }

        public Pms.EventLibrary.Models.P_Warehouse Warehouse
        {
            get
            {
                return this._Warehouse;
            }
        }

        /// <summary>
        /// Start at 0, 0, true and Successful; nothing in this class reads them, so what they mean
        /// is up to the code raising the event.
        /// </summary>
        public int MidStation = 0;
        public int MidVertex = 0;
        public bool IsCreateNewStep = true;
        public EErrorCode errorcode = EErrorCode.Successful;
        public string strMsg = "";
        public bool IsSuccess = true;

        public P_StepBookCreateEventArgs(PMS_mid_StepBook sStepBook, PMS_bas_StepBookTemplate sStepBookTemplate, PMS_bas_Warehouse sWarehouse)
        {
            // The step record passes through a new CStepBook before being wrapped, because
            // P_StepBook only accepts a CStepBook.
            this._StepBook = new Pms.EventLibrary.Models.P_StepBook(new Common.TaskDBInterface.CStepBook(sStepBook));
            this._StepBookTemplate = new Pms.EventLibrary.Models.P_StepBookTemplate(sStepBookTemplate);
            this._Warehouse = new Pms.EventLibrary.Models.P_Warehouse(sWarehouse);
        }
    }
}
