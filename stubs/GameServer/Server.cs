// Stand-in for the game's servers (not their code): the HTTP API on 127.0.0.1. Every answer is
// HTTP 200 with {success, statusCode, message, resultData}; what a real server checks is checked
// here: a signed request's sign and the token of its uid (else 401), unknown routes (404).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace GameServer
{
    public class ApiError : Exception
    {
        public readonly int Status;
        public ApiError(int status, string message) : base(message) { Status = status; }
    }

    public class Request
    {
        public string Method, Path;
        public Dictionary<string, string> Params = new Dictionary<string, string>();
        public byte[] Body = new byte[0];
        public string ContentType = "";
        public User User;
        public string this[string key] => Params.TryGetValue(key, out var v) ? v : null;
        public int Int(string key) => int.TryParse(this[key], out var v) ? v : throw new ApiError(400, "bad " + key);
    }

    public partial class Server
    {
        public readonly State State = new State();
        readonly Dictionary<string, Func<Request, object>> routes = new Dictionary<string, Func<Request, object>>();
        readonly HashSet<string> open = new HashSet<string>();
        HttpListener listener;
        public int Port { get; private set; }

        public Server() { AddRoutes(); }

        /// <summary>A route answered with its resultData; open routes need no signed-in user.</summary>
        public void Route(string path, Func<Request, object> handler, bool isOpen = false)
        {
            routes[path] = handler;
            if (isOpen) open.Add(path);
        }

        public static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        public void Start(int port)
        {
            Port = port;
            listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(Loop) { IsBackground = true, Name = "GameServer" }.Start();
            StartExtras();
        }

        public void Stop()
        {
            StopExtras();
            try { listener?.Stop(); listener?.Close(); } catch (ObjectDisposedException) { }
            listener = null;
        }

        void Loop()
        {
            var l = listener;
            while (l != null && l.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = l.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
            }
        }

        static void Parse(string s, Dictionary<string, string> into)
        {
            foreach (var pair in (s ?? "").Split('&'))
            {
                if (pair == "") continue;
                int eq = pair.IndexOf('=');
                var k = Uri.UnescapeDataString(eq < 0 ? pair : pair.Substring(0, eq));
                var v = eq < 0 ? "" : Uri.UnescapeDataString(pair.Substring(eq + 1).Replace("+", " "));
                into[k] = v;
            }
        }

        public static string Md5(string s) => string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(s)).Select(b => b.ToString("X2")));

        void Handle(HttpListenerContext ctx)
        {
            var req = new Request { Method = ctx.Request.HttpMethod, Path = ctx.Request.Url.AbsolutePath.Trim('/'), ContentType = ctx.Request.ContentType ?? "" };
            Parse(ctx.Request.Url.Query.TrimStart('?'), req.Params);
            using (var ms = new MemoryStream()) { ctx.Request.InputStream.CopyTo(ms); req.Body = ms.ToArray(); }
            if (req.ContentType.StartsWith("application/x-www-form-urlencoded")) Parse(Encoding.UTF8.GetString(req.Body), req.Params);
            State.Record(req.Method + " " + req.Path);

            if (ServeFile(req, ctx.Response)) return;
            object result = null;
            int status = 200;
            string message = "ok";
            try
            {
                if (State.Maintenance != null) throw new ApiError(203, State.Maintenance);
                if (!routes.TryGetValue(req.Path, out var handler)) throw new ApiError(404, "no route " + req.Path);
                Authenticate(req);
                result = handler(req);
            }
            catch (ApiError e) { status = e.Status; message = e.Message; }
            catch (Exception e) { status = 500; message = e.Message; }
            // An answer with no data leaves resultData out, as the game's servers do.
            var answer = new Dictionary<string, object> { ["success"] = status == 200, ["statusCode"] = status, ["message"] = message };
            if (result != null) answer["resultData"] = result;
            var body = JsonSerializer.Serialize(answer,
                new JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping });
            Write(ctx.Response, "application/json", Encoding.UTF8.GetBytes(body));
        }

        static void Write(HttpListenerResponse resp, string type, byte[] data, int code = 200)
        {
            try
            {
                resp.StatusCode = code;
                resp.ContentType = type;
                resp.ContentLength64 = data.Length;
                resp.OutputStream.Write(data, 0, data.Length);
                resp.Close();
            }
            catch (Exception) { }
        }

        /// <summary>The user of a request: its token must be the uid's current one, and a signed request's sign must match.</summary>
        void Authenticate(Request req)
        {
            if (open.Contains(req.Path)) return;
            var user = State.Find(req["uid"]);
            if (user == null || string.IsNullOrEmpty(req["token"])) throw new ApiError(401, "not signed in");
            if (user.OldTokens.Contains(req["token"])) throw new ApiError(204, "signed in on another device");
            if (user.Token != req["token"]) throw new ApiError(401, "token does not belong to the user");
            if (req.Params.ContainsKey("sign"))
            {
                var expected = Md5($"nonce_str={req["nonce_str"]}&timestamp={req["timestamp"]}&uid={req["uid"]}&key={user.Key}");
                if (req["sign"] != expected) throw new ApiError(401, "bad sign");
            }
            if (user.Frozen) throw new ApiError(403, "account frozen");
            req.User = user;
        }

        partial void AddRoutes();
        partial void StartExtras();
        partial void StopExtras();
        /// <summary>Answers that are not API JSON: map tiles and image files.</summary>
        bool ServeFile(Request req, HttpListenerResponse resp)
        {
            if (req.Path == "tiles") { Write(resp, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes(Tiles(req["t"] ?? ""))); return true; }
            if (req.Path.StartsWith("img/")) { var png = Image(req.Path.Substring(4)); Write(resp, "image/png", png ?? new byte[0], png == null ? 404 : 200); return true; }
            return false;
        }
    }
}
