// Stand-in for the product's server: a small HTTP service on the loopback address, its data in memory,
// fresh from seed.json on each start.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StockServer
{
    public sealed class StockServerHost : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly Store store;

        public string BaseUrl { get; }

        StockServerHost(int port)
        {
            BaseUrl = "http://127.0.0.1:" + port;
            store = new Store(Path.Combine(Path.GetDirectoryName(typeof(StockServerHost).Assembly.Location), "seed.json"));
            listener.Prefixes.Add(BaseUrl + "/");
            listener.Start();
            Task.Run(Loop);
        }

        public static StockServerHost Start(int port = 0)
        {
            for (int tries = 0; ; tries++)
            {
                int p = port;
                if (p == 0)
                {
                    var probe = new TcpListener(IPAddress.Loopback, 0);
                    probe.Start();
                    p = ((IPEndPoint)probe.LocalEndpoint).Port;
                    probe.Stop();
                }
                try { return new StockServerHost(p); }
                catch (HttpListenerException) when (port == 0 && tries < 10) { }
            }
        }

        public void Dispose() => listener.Close();

        /// <summary>A 帐套's stored tables, for tests that lay out data before a job and read back what it stored.</summary>
        public JObject 帐套数据(string 卡号, string 帐套) => store.Cards[卡号].Books.First(b => b.Name == 帐套).Data;

        async Task Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await listener.GetContextAsync(); }
                catch (Exception) { return; }
                _ = Task.Run(() => Handle(ctx));
            }
        }

        void Handle(HttpListenerContext ctx)
        {
            JToken reply;
            try
            {
                var req = ctx.Request;
                string body = new StreamReader(req.InputStream, Encoding.UTF8).ReadToEnd();
                string H(string name) => Uri.UnescapeDataString(req.Headers[name] ?? "");
                var call = new Call
                {
                    S = store,
                    Method = Uri.UnescapeDataString(req.Url.AbsolutePath.Trim('/')),
                    A = string.IsNullOrWhiteSpace(body) ? new JObject() : JObject.Parse(body),
                    CardNo = H("X-CardNo"), Hw = H("X-HardwareNo"), Token = H("X-Token"), ZhangTao = H("X-ZhangTao"),
                };
                lock (store)
                {
                    if (call.Method == "")
                        reply = store.AppInit(BaseUrl);
                    else
                    {
                        object data = Api.Run(call);
                        reply = new JObject { ["ErrorMessage"] = "", ["Result_Data"] = data == null ? JValue.CreateNull() : JToken.FromObject(data) };
                    }
                }
            }
            catch (Refuse e) { reply = new JObject { ["ErrorMessage"] = e.Message }; }
            catch (Exception e) { reply = new JObject { ["ErrorMessage"] = "服务端出错：" + e.Message }; }
            try
            {
                byte[] bytes = Encoding.UTF8.GetBytes(reply.ToString(Formatting.None));
                ctx.Response.ContentType = "application/json; charset=utf-8";
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
            catch (Exception) { }
        }
    }
}
