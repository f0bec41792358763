// Stand-in of the game's web and login server: games/public9.xml (the server list, pointing at
// itself), blank asset bundles under games/windows/ (the client's platform folder), and the form
// posts the client makes, answered with the JSON keys the client reads ("result" "Success", or a
// "reason" code).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace GameServer
{
    public static class Web
    {
        static HttpListener listener;

        public static void Start(int port)
        {
            listener?.Close();
            listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            var l = listener;
            Task.Run(async () =>
            {
                while (l.IsListening)
                {
                    HttpListenerContext c;
                    try { c = await l.GetContextAsync(); }
                    catch (Exception) { return; }
                    _ = Task.Run(() => Serve(c));
                }
            });
        }

        static void Serve(HttpListenerContext c)
        {
            string path = c.Request.Url.AbsolutePath;
            byte[] body;
            if (path == "/games/public9.xml")
                body = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><root><public publicId=\"1\" publicVersion=\"1\"/>" +
                    "<gameObject ip=\"127.0.0.1\" port=\"" + Server.HttpPort + "\" proxy=\"0\"/></root>");
            else if (path.StartsWith("/games/windows/") && path.EndsWith(".assetbundle"))
                body = new byte[16];
            else if (c.Request.HttpMethod == "POST")
            {
                string text = new System.IO.StreamReader(c.Request.InputStream).ReadToEnd();
                var form = text.Split('&', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split('='))
                    .ToDictionary(p => Uri.UnescapeDataString(p[0].Replace('+', ' ')), p => p.Length > 1 ? Uri.UnescapeDataString(p[1].Replace('+', ' ')) : "");
                Dictionary<string, object> answer;
                lock (Server.Lock) answer = Post(path.Trim('/'), form);
                if (answer == null) { c.Response.StatusCode = 404; c.Response.Close(); return; }
                body = JsonSerializer.SerializeToUtf8Bytes(answer, new JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping });
            }
            else { c.Response.StatusCode = 404; c.Response.Close(); return; }
            c.Response.OutputStream.Write(body, 0, body.Length);
            c.Response.Close();
        }

        static Dictionary<string, object> Ok(params (string key, object value)[] values)
        {
            var d = new Dictionary<string, object> { ["result"] = "Success" };
            foreach (var (k, v) in values) d[k] = v;
            return d;
        }

        static Dictionary<string, object> Fail(string reason) => new Dictionary<string, object> { ["result"] = "Fail", ["reason"] = reason };

        /// <summary>Reason "5": the token is not (or no longer) valid.</summary>
        const string BadToken = "5";

        static Dictionary<string, object> Post(string path, Dictionary<string, string> f)
        {
            string F(string key) => f.TryGetValue(key, out var v) ? v : "";
            Server.Accounts.TryGetValue(F("acc"), out var a);
            switch (path)
            {
                case "UserLogin":
                    if (a == null || a.pass != F("pass")) return Fail("帐号或密码错误");
                    a.token = Guid.NewGuid().ToString("N");
                    return Ok(("token", a.token), ("name", a.name), ("score", a.score), ("bank", a.bank),
                        ("ip", "127.0.0.1"), ("port", Server.TcpPort));
                case "UserReg":
                    if (a != null) return Fail("102");
                    if (F("inviter") != "" && !Server.Accounts.ContainsKey(F("inviter"))) return Fail("101");
                    Server.Add(F("acc"), F("name"), F("pass"), 0);
                    return Ok();
                case "SetPass":
                    if (Server.ByToken(F("acc"), F("token")) == null) return Fail(BadToken);
                    if (a.pass != F("oldPass")) return Fail("1");
                    a.pass = F("pass");
                    return Ok();
                case "Recharge":
                    return a == null ? Fail("1") : Ok(("msg", "客服微信 kefu" + a.acc.Substring(a.acc.Length - 4)));
                case "GetGameList":
                    if (a == null || a.token == "") return Fail(BadToken);
                    return Ok(("players", Server.Online), ("downloadUrl", "http://127.0.0.1:" + Server.HttpPort + "/games"),
                        ("shareUrl", "http://127.0.0.1:" + Server.HttpPort + "/share?from=" + a.acc),
                        ("GameList", Server.GameList.Select(id => new Dictionary<string, int> { ["id"] = id }).ToArray()));
                case "UserLogout":
                case "UserClose":
                    if (Server.ByToken(F("acc"), F("token")) == null) return Fail(BadToken);
                    a.token = "";
                    return Ok();
                case "GetDeskList":
                    if (Server.ByToken(F("acc"), F("token")) == null) return Fail(BadToken);
                    var tables = Server.TablesOf(int.Parse(F("gameId")));
                    return Ok(("ip", "127.0.0.1"), ("port", Server.TcpPort), ("players", Server.Online), ("maxPlayer", 100),
                        ("deskList", tables.Select(t => new Dictionary<string, int>
                        {
                            ["id"] = t.id, ["minBet"] = t.minBet, ["maxBet"] = t.maxBet, ["addBet"] = t.addBet,
                            ["bossBet"] = t.bossBet, ["betTime"] = t.betTime, ["scale"] = t.scale, ["limit"] = t.limit
                        }).ToArray()));
                default:
                    return null;
            }
        }
    }
}
