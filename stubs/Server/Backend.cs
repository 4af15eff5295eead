// Stand-in for the backend server (DESIGN.md): a small working replacement on 127.0.0.1. It serves
// the endpoints that the program's called code reaches, keeps the accounts, cases and plans of
// data.json and what the program posts, in memory, and answers with the shapes that the callers read
// (`code` 10000 for success, `msg`, `content`/`data`).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Server
{
    public partial class Backend : IDisposable
    {
        /// <summary>One request: its method, path under /api/, query, JSON body (and the body as sent) and signed-in user.</summary>
        public class Call
        {
            public string Method, Path;
            public NameValueCollection Query;
            public JObject Body;
            public string Text;
            public JObject User;
        }

        readonly HttpListener listener = new HttpListener();
        readonly JObject data;
        /// <summary>What the replacement holds: the shipped data and what was posted.</summary>
        public JObject Data => data;
        readonly Dictionary<string, Func<Call, object>> routes = new Dictionary<string, Func<Call, object>>();
        readonly Dictionary<string, JObject> tokens = new Dictionary<string, JObject>();

        /// <summary>The base address that the program's CurrentServerURL points at ("http://127.0.0.1:port/api/").</summary>
        public string Url { get; private set; }

        public Backend(string dataFile = null)
        {
            data = JObject.Parse(File.ReadAllText(dataFile ?? Path.Combine(AppContext.BaseDirectory, "data.json")));
            AccountRoutes();
            LobbyRoutes();
            UpdateRoutes();
            RecordsRoutes();
        }

        /// <summary>Starts listening on 127.0.0.1 (port 0: a free port); the base address.</summary>
        public string Start(int port = 0)
        {
            if (port == 0)
            {
                var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Url = "http://127.0.0.1:" + port + "/api/";
            listener.Prefixes.Add(Url);
            listener.Start();
            Task.Run(Serve);
            return Url;
        }

        public void Dispose() => listener.Close();

        async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await listener.GetContextAsync(); }
                catch (Exception) { return; }
                _ = Task.Run(() => Answer(context));
            }
        }

        void Answer(HttpListenerContext context)
        {
            var request = context.Request;
            string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
            string path = request.Url.AbsolutePath.Substring("/api/".Length);
            string token = (request.Headers["Authorization"] ?? "").Replace("Bearer ", "");
            object reply;
            lock (data)
            {
                var call = new Call
                {
                    Method = request.HttpMethod,
                    Path = path,
                    Query = request.QueryString,
                    Body = body.TrimStart().StartsWith("{") ? JObject.Parse(body) : new JObject(),
                    Text = body,
                    User = tokens.TryGetValue(token, out var user) ? user : null,
                };
                // exact routes first, then routes that take the rest of the path ("code/mobileValidCode/")
                var handler = routes.TryGetValue(call.Method + " " + path, out var exact) ? exact
                    : routes.Where(r => r.Key.EndsWith("/") && (call.Method + " " + path).StartsWith(r.Key)).Select(r => r.Value).FirstOrDefault();
                reply = handler == null ? null : handler(call);
            }
            Console.WriteLine(request.HttpMethod + " " + path + (reply == null ? " -> 404" : ""));
            byte[] bytes = reply as byte[] ?? Encoding.UTF8.GetBytes(reply == null ? "{\"code\":404,\"msg\":\"no such endpoint\"}" : reply.ToString());
            context.Response.StatusCode = reply == null ? 404 : 200;
            context.Response.ContentType = reply is byte[] ? "image/png" : "application/json; charset=utf-8";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        static JObject Ok(string key = null, JToken value = null)
        {
            var reply = new JObject { ["code"] = 10000, ["msg"] = "成功" };
            if (key != null) reply[key] = value;
            return reply;
        }

        static JObject Fail(int code, string msg) => new JObject { ["code"] = code, ["msg"] = msg };

        JArray List(string name) => (JArray)(data[name] ?? (data[name] = new JArray()));

        JObject UserById(object id) => data["users"].Children<JObject>().FirstOrDefault(u => (string)u["id"] == Convert.ToString(id));
    }
}
