// Stands in for Microsoft.AspNet.WebApi.SelfHost (HttpSelfHostConfiguration, HttpSelfHostServer), which is not served here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace System.Web.Http.SelfHost
{
    public class HttpSelfHostConfiguration : HttpConfiguration
    {
        public HttpSelfHostConfiguration(string baseAddress) : this(new Uri(baseAddress)) { }

        public HttpSelfHostConfiguration(Uri baseAddress)
        {
            BaseAddress = baseAddress;
        }

        public Uri BaseAddress { get; private set; }
    }

    /// <summary>HttpListener 接收请求，交给 Web API 2 的 HttpServer 处理并写回应答</summary>
    public class HttpSelfHostServer : HttpServer
    {
        private readonly HttpSelfHostConfiguration _config;
        private HttpListener _listener;

        public HttpSelfHostServer(HttpSelfHostConfiguration configuration) : base(configuration)
        {
            _config = configuration;
        }

        public Task OpenAsync()
        {
            Uri b = _config.BaseAddress;
            string path = b.AbsolutePath.EndsWith("/") ? b.AbsolutePath : b.AbsolutePath + "/";
            _listener = new HttpListener();
            _listener.Prefixes.Add(b.Scheme + "://" + b.Host + ":" + b.Port + path);
            if (b.IsLoopback && b.Host != "127.0.0.1")
                _listener.Prefixes.Add(b.Scheme + "://127.0.0.1:" + b.Port + path);
            _listener.Start();
            // The returned task is already complete once HttpListener has started, and each
            // request is handled on a thread-pool task; Web API self-host runs on WCF instead.
            Task.Run(() => AcceptLoop());
            return Task.FromResult(0);
        }

        public Task CloseAsync()
        {
            if (_listener != null) _listener.Close();
            return Task.FromResult(0);
        }

        private async Task AcceptLoop()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await _listener.GetContextAsync(); }
                catch { return; }
                var _ = Task.Run(() => Process(ctx));
            }
        }

        private async Task Process(HttpListenerContext ctx)
        {
            try
            {
                HttpListenerRequest req = ctx.Request;
                var request = new HttpRequestMessage(new HttpMethod(req.HttpMethod), req.Url);
                var body = new MemoryStream();
                // The whole request body is buffered in memory with no size limit in this stub,
                // unlike Web API self-host, whose MaxReceivedMessageSize defaults to 64 KB and
                // rejects larger messages.
                await req.InputStream.CopyToAsync(body);
                body.Position = 0;
                request.Content = new StreamContent(body);
                foreach (string name in req.Headers.AllKeys)
                {
                    string[] values = req.Headers.GetValues(name);
                    if (!request.Headers.TryAddWithoutValidation(name, values))
                        request.Content.Headers.TryAddWithoutValidation(name, values);
                }

                using (HttpResponseMessage response = await SendAsync(request, CancellationToken.None))
                {
                    HttpListenerResponse res = ctx.Response;
                    res.StatusCode = (int)response.StatusCode;
                    res.StatusDescription = response.ReasonPhrase;
                    byte[] data = response.Content == null ? new byte[0] : await response.Content.ReadAsByteArrayAsync();
                    IEnumerable<KeyValuePair<string, IEnumerable<string>>> headers = response.Headers;
                    if (response.Content != null) headers = headers.Concat(response.Content.Headers);
                    foreach (var h in headers)
                    {
                        if (h.Key == "Content-Length" || h.Key == "Transfer-Encoding") continue;
                        res.AddHeader(h.Key, string.Join(", ", h.Value));
                    }
                    res.ContentLength64 = data.Length;
                    await res.OutputStream.WriteAsync(data, 0, data.Length);
                    res.Close();
                }
            }
            catch
            {
                try { ctx.Response.StatusCode = 500; ctx.Response.Close(); } catch { }
            }
        }
    }
}
