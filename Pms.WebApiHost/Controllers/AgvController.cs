/*
 * Exposes order, carrier and warehouse operations over HTTP. It turns request models into calls on
 * a CPmsInterface instance and returns each Result as JSON. The two order-add actions check
 * CallTime first, then copy the request fields into an order model before forwarding it. The other
 * actions pass their single argument, or nothing, straight through to the matching interface
 * method.
 */
using System;
using System.Net.Http;
using System.Web.Http;
using Pms.Interface;
using Pms.Interface.ResultModels;
using Pms.WebApiHost.Models;

namespace Pms.WebApiHost.Controllers
{
    public class AgvController : ApiController
    {
        /// <summary>
        /// Web API builds a controller per request by default, so each request works with its own
        /// fresh CPmsInterface.
        /// </summary>
        private CPmsInterface _PmsInterface = new CPmsInterface();

        //订单添加
        [AcceptVerbs("Get", "POST")]
        public System.Web.Http.Results.JsonResult<Result> OrderAdd([FromBody]RequestOrderInfo sRequestOrderInfo)
        {
            Result rst = new Result();
            DateTime time;

            // A CallTime that does not parse ends the request here with ParameterError, and
            // nothing reaches the interface. If the body omits CallTime, the model's default of
            // the current time is used, and that parses.
            if (!DateTime.TryParse(sRequestOrderInfo.CallTime, out time))
            {
                rst.resCode = (int)EResultCode.ParameterError;
                rst.resMsg = "ParameterError：Calledtime format error！";
                return Json(rst);
            }

            // RemoveEmptyEntries drops blank items, so "A,,B," yields ["A","B"]. PosArrLength is
            // copied as sent and is not compared with this count.
            string[] posQuelist = sRequestOrderInfo.PosArr.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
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

            // Calls OrderAdd2 and passes the request's OrderState along with the order, whereas
            // OrderController calls OrderAdd with the order alone.
            return Json(_PmsInterface.OrderAdd2(OrderInfo, sRequestOrderInfo.OrderState));
        }

        //中间订单添加
        [AcceptVerbs("Get", "POST")]
        public System.Web.Http.Results.JsonResult<Result> MidOrderAdd([FromBody]RequestMidOrder sRequsetOrder)
        {
            Result rst = new Result();

            // These fields are set before validation so that error replies also carry a timestamp
            // and the OrderAdd business code.
            rst.ResTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            rst.BizCode = EBizCode.OrderAdd.ToString();
            rst.resData = "";

            //参数检验
            DateTime time;
            // Both null and empty OrderID are rejected, but a whitespace-only ID passes.
            if (sRequsetOrder.OrderID == "" || sRequsetOrder.OrderID == null)
            {
                rst.resCode = (int)EResultCode.ParameterError;
                rst.resMsg = "ParameterError：OrderID can't be empty!";
                return Json(rst);
            }
            if (!DateTime.TryParse(sRequsetOrder.CallTime, out time))
            {
                rst.resCode = (int)EResultCode.ParameterError;
                rst.resMsg = "ParameterError：Calledtime format error！";
                return Json(rst);
            }
            //数据封装
            MidOrderInfo MidOrderInfo = new MidOrderInfo();
            // State starts empty and CreateTime is the server clock, while CalledTime comes from
            // the request. PosQue keeps the raw comma-separated string instead of splitting it as
            // OrderAdd does.
            MidOrderInfo.State = "";
            MidOrderInfo.OrderID = sRequsetOrder.OrderID;
            MidOrderInfo.Priority = sRequsetOrder.Priority;
            MidOrderInfo.Type = sRequsetOrder.Type;
            MidOrderInfo.CalledTime = time;
            MidOrderInfo.CreateTime = DateTime.Now;
            MidOrderInfo.PosQue = sRequsetOrder.PosArr;
            MidOrderInfo.PosQueLength = sRequsetOrder.PosArrLength;
            MidOrderInfo.CarrierType = sRequsetOrder.CarrierType;
            //请求数据
            rst = _PmsInterface.MidOrderAdd(MidOrderInfo);
            return Json(rst);
        }

        //订单取消
        [AcceptVerbs("Get", "POST")]
        public System.Web.Http.Results.JsonResult<Result> OrderCancel([FromBody]string OrderID)
        {
            // OrderID is read from the request body as a bare JSON string such as "A1", not from
            // the route's optional {id} segment.
            return Json(_PmsInterface.OrderCancel(OrderID));
        }

        //获取指定搬运ID订单状态
        [AcceptVerbs("Get", "POST")]
        public System.Web.Http.Results.JsonResult<Result> GetOrder([FromBody]string OrderID)
        {
            return Json(_PmsInterface.GetOrder(OrderID));
        }

        //获取当前搬运ID订单状态
        [AcceptVerbs("Get", "POST")]
        public System.Web.Http.Results.JsonResult<Result> GetCurrentOrder()
        {
            return Json(_PmsInterface.GetCurrentOrder());
        }

        //获取指定运送工具状态
        [AcceptVerbs("Get", "POST")]
        public System.Web.Http.Results.JsonResult<Result> GetCarrier([FromBody]int CarrierID)
        {
            // CarrierID is read from the body as a bare JSON number, for example 3.
            return Json(_PmsInterface.GetCarrier(CarrierID));
        }

        //获取所有运送工具
        [AcceptVerbs("Get", "POST")]
        public System.Web.Http.Results.JsonResult<Result> GetAllCarrier()
        {
            return Json(_PmsInterface.GetAllCarrier());
        }

        //查询所有仓库
        [AcceptVerbs("Get", "POST")]
        public System.Web.Http.Results.JsonResult<Result> GetAllWarehouse()
        {
            return Json(_PmsInterface.GetAllWarehouse());
        }
    }
}
