/*
 * Body model for mid-order requests. Fields missing from the JSON keep these defaults, and
 * CallTime defaults to the time the object is built.
 */
using System;

namespace Pms.WebApiHost.Models
{
    public class RequestMidOrder
    {
        public string OrderID = "";
        public string ParentOrderID = "";
        public int CarrierType = 0;
        public int Priority = 0;
        public string PosArr = "";
        public int PosArrLength = 0;
        public string Type = "";
        public string OtherOrderData = "";
        public string CallTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

    }
}
