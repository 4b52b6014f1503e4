/*
 * Offers a single order-add endpoint. It validates CallTime, splits the comma-separated position
 * list and forwards the mapped order to CPmsInterface.OrderAdd, returning its Result as JSON. It
 * matches AgvController.OrderAdd except that no order state is passed along.
 */
using System;
using System.Net.Http;
using System.Web.Http;
using Pms.Interface;
using Pms.Interface.ResultModels;
using Pms.WebApiHost.Models;

namespace Pms.WebApiHost.Controllers
{
    public class OrderController : ApiController
    {
        private CPmsInterface _PmsInterface = new CPmsInterface();

        //订单添加
        [AcceptVerbs("Get", "POST")]
        public System.Web.Http.Results.JsonResult<Result> OrderAdd([FromBody]RequestOrderInfo sRequestOrderInfo)
        {
            Result rst = new Result(); 
            DateTime time;

            // On a bad CallTime only resCode and resMsg are set, and the other Result fields keep
            // their constructor values.
            if (!DateTime.TryParse(sRequestOrderInfo.CallTime, out time))
            {
                rst.resCode = (int)EResultCode.ParameterError;
                rst.resMsg = "ParameterError：Calledtime format error！";
                return Json(rst);
            }
            // For example, "P1,P2,,P3" becomes ["P1","P2","P3"], because empty entries are
            // removed.
            string[] posQuelist = sRequestOrderInfo.PosArr.Split(new char[] { ',' },StringSplitOptions.RemoveEmptyEntries);

            Pms.InternalInterface.Models.COrderInfo OrderInfo = new Pms.InternalInterface.Models.COrderInfo();
            OrderInfo.OrderID = sRequestOrderInfo.OrderID;
            OrderInfo.ParentOrderID = sRequestOrderInfo.ParentOrderID;
            OrderInfo.OrderPriority = sRequestOrderInfo.Priority;
            OrderInfo.CarrierType = sRequestOrderInfo.CarrierType;
            OrderInfo.OrderType = sRequestOrderInfo.Type;
            OrderInfo.CalledTime = time;
            OrderInfo.PosArr = posQuelist;
            OrderInfo.PosArrLength = sRequestOrderInfo.PosArrLength;
            OrderInfo.OtherOrderData = sRequestOrderInfo.OtherOrderData;

            return Json(_PmsInterface.OrderAdd(OrderInfo));
        }

    }
}
