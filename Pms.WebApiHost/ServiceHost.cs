/*
 * Starts a self-hosted Web API server on a given localhost port with JSON-only output, an
 * api/{controller}/{action}/{id} route and CORS open to all origins. The server and its
 * configuration stay in public fields.
 */
using System.Collections.Generic;

using System.Web.Http;
using System.Web.Http.SelfHost;
using System.Web.Http.Cors;
using Pms.Interface;

namespace Pms.WebApiHost
{
    public class ServiceHost
    {
        public HttpSelfHostServer server;
        public HttpSelfHostConfiguration config;
        public EnableCorsAttribute cors;

        public bool OnOff = false;

        public ServiceHost() { }

        public void StartService(ushort ApiPort)
        {
            var baseURI = @"http://localhost:" + ApiPort.ToString();
            config = new HttpSelfHostConfiguration(baseURI);

            //移除XML格式化器
            config.Formatters.Remove(config.Formatters.XmlFormatter);

            //新增Json格式化器
            config.Formatters.Add(config.Formatters.JsonFormatter);

            config.Routes.MapHttpRoute("DefaultApi", "api/{controller}/{action}/{id}", new { id = RouteParameter.Optional });

            // Allows any origin, header and method for cross-origin browser calls.
            cors = new EnableCorsAttribute("*", "*", "*");
            config.EnableCors(cors);

            //使用config作为配置以构建出HttpSelfHostServer实例
            server = new HttpSelfHostServer(config);

            //启动监听
            server.OpenAsync().Wait();

        }
    }
}
