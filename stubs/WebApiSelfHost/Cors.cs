// Stands in for Microsoft.AspNet.WebApi.Cors (EnableCorsAttribute, config.EnableCors), which is not served here.
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http.Cors;

namespace System.Web.Http.Cors
{
    public class EnableCorsAttribute : Attribute
    {
        public EnableCorsAttribute(string origins, string headers, string methods)
        {
            Origins = origins;
            Headers = headers;
            Methods = methods;
        }

        public string Origins { get; private set; }
        public string Headers { get; private set; }
        public string Methods { get; private set; }

        /// <summary>给带 Origin 的请求加上 Access-Control-* 应答头；预检请求(OPTIONS)直接应答</summary>
        internal class CorsHandler : DelegatingHandler
        {
            private readonly EnableCorsAttribute _cors;

            public CorsHandler(EnableCorsAttribute cors) { _cors = cors; }

            protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                if (!request.Headers.Contains("Origin"))
                    return await base.SendAsync(request, cancellationToken);
                string origin = request.Headers.GetValues("Origin").First();
                if (_cors.Origins != "*" && !_cors.Origins.Split(',').Any(o => o.Trim() == origin))
                    return await base.SendAsync(request, cancellationToken);

                HttpResponseMessage response;
                if (request.Method == HttpMethod.Options && request.Headers.Contains("Access-Control-Request-Method"))
                {
                    response = new HttpResponseMessage(HttpStatusCode.OK);
                    string method = request.Headers.GetValues("Access-Control-Request-Method").First();
                    response.Headers.Add("Access-Control-Allow-Methods", _cors.Methods == "*" ? method : _cors.Methods);
                    if (request.Headers.Contains("Access-Control-Request-Headers"))
                        response.Headers.Add("Access-Control-Allow-Headers", _cors.Headers == "*" ? string.Join(",", request.Headers.GetValues("Access-Control-Request-Headers")) : _cors.Headers);
                }
                else
                {
                    response = await base.SendAsync(request, cancellationToken);
                }
                response.Headers.Add("Access-Control-Allow-Origin", _cors.Origins == "*" ? "*" : origin);
                return response;
            }
        }
    }
}

namespace System.Web.Http
{
    public static class CorsHttpConfigurationExtensions
    {
        /// <summary>
        /// Only this default policy is applied, through a message handler, so [EnableCors] placed
        /// on controllers or actions is never read in this stub; Web API uses such an attribute
        /// ahead of the default policy.
        /// </summary>
        public static void EnableCors(this HttpConfiguration httpConfiguration, EnableCorsAttribute defaultPolicyProvider)
        {
            httpConfiguration.MessageHandlers.Add(new EnableCorsAttribute.CorsHandler(defaultPolicyProvider));
        }
    }
}
