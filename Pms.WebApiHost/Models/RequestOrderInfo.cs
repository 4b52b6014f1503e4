/*
 * Body model for order-add requests with a numeric Type and an OrderState. Omitted fields keep
 * these defaults, and CallTime defaults to the local time at construction.
 */
using System;

namespace Pms.WebApiHost.Models
{
    public class RequestOrderInfo
    {
        public string OrderID = "";
        public string ParentOrderID = "";
        public int CarrierType = 0;
        public int OrderState = 0;
        public int Type = 0;       
        public int Priority = 0;        
        public string PosArr = "";
        public int PosArrLength = 0;
        public string OtherOrderData = "";
        public string CallTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
    }
}
