// Plain stand-in of the game's web server, answering from memory: the /Main/*.php addresses that
// ItemAuctionManager calls (news, latest version, the bazaar and the inboxes), on 127.0.0.1 only.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Text.Unicode;
using System.Threading;
using System.Web;

namespace GameServerStandIn
{
    public class GameServer
    {
        public const string DefaultNews = "The bazaar is open!";
        public const string DefaultVersion = "1.0";
        public const string DefaultPassword = "CLEAR_PASSWORD_PLACEHOLDER"; // what ItemAuctionManager.ClearItems posts

        // The game splits a list on '{' and reads each piece as one object, so objects are sent flat and
        // back to back ("{..}{..}", no array, no commas), and a '{' inside a string goes out as \u007B.
        static readonly JsonSerializerOptions JsonOut = new JsonSerializerOptions { Encoder = FlatEncoder() };

        public readonly int Port;
        public string News, LatestVersion, ClearPassword;

        readonly List<JsonObject> listings = new List<JsonObject>();
        readonly Dictionary<string, List<JsonObject>> inboxWeapons = new Dictionary<string, List<JsonObject>>();
        readonly Dictionary<string, List<JsonObject>> inboxPesos = new Dictionary<string, List<JsonObject>>();
        int lastId;
        HttpListener listener;
        Thread loop;

        public GameServer(int port, string news = DefaultNews, string latestVersion = DefaultVersion, string clearPassword = DefaultPassword)
        {
            Port = port;
            News = news;
            LatestVersion = latestVersion;
            ClearPassword = clearPassword;
        }

        // Base address without a trailing slash: Url + "/Main/ServerMessage.php".
        public string Url => "http://127.0.0.1:" + Port;

        public void Start()
        {
            listener = new HttpListener();
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            loop = new Thread(Serve) { IsBackground = true, Name = "GameServer" };
            loop.Start();
        }

        public void Stop()
        {
            listener.Close();
            loop.Join();
        }

        void Serve()
        {
            while (true)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException) { return; }

                int status = 200;
                string text;
                try { text = Answer(ctx.Request, ref status); }
                catch (Exception e) when (e is JsonException || e is FormatException || e is InvalidOperationException) { status = 400; text = e.Message; }
                byte[] body = Encoding.UTF8.GetBytes(text);
                ctx.Response.StatusCode = status;
                ctx.Response.ContentType = "text/plain; charset=utf-8";
                ctx.Response.ContentLength64 = body.Length;
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.Close();
            }
        }

        string Answer(HttpListenerRequest req, ref int status)
        {
            NameValueCollection q = HttpUtility.ParseQueryString(req.Url.Query);
            string user = q["username"];
            switch (req.Url.AbsolutePath)
            {
                case "/Main/ServerMessage.php": return News;
                case "/Main/GetLatestVersion.php": return LatestVersion;
                case "/Main/GetAllBazaarItems.php":
                    IEnumerable<JsonObject> page = listings;
                    if (user != null) page = listings.Where(l => (string)l["userName"] == user);
                    else if (q["start"] != null && q["end"] != null)
                    {
                        int start = int.Parse(q["start"]), end = int.Parse(q["end"]);
                        page = listings.Skip(start).Take(end - start + 1);
                    }
                    return Flat(page);
                case "/Main/PostBazaarItems.php":
                    JsonObject listing = JsonNode.Parse(Form(req)["JsonData"] ?? throw new FormatException("JsonData missing")).AsObject();
                    listing["UniqueID"] = (++lastId).ToString();
                    listings.Add(listing);
                    return listing.ToJsonString(JsonOut);
                case "/Main/BuyItem.php":
                    JsonObject sold = Take(q["uniqueid"], ref status);
                    if (sold == null) return string.Empty;
                    // The seller's pesos wait in the seller's inbox, one entry a sale (ItemSoldRow's icon, name, pesos).
                    Inbox(inboxPesos, (string)sold["userName"]).Add(new JsonObject
                    {
                        ["icon"] = (string)sold["icon"], ["name"] = (string)sold["name"], ["pesos"] = (int?)sold["cost"] ?? 0
                    });
                    return sold.ToJsonString(JsonOut);
                case "/Main/CancelAuctionItem.php":
                    JsonObject cancelled = Take(q["uniqueid"], ref status);
                    return cancelled == null ? string.Empty : cancelled.ToJsonString(JsonOut);
                case "/Main/ClearBazaar.php":
                    if (Form(req)["Password"] != ClearPassword) { status = 403; return "Wrong password"; }
                    int n = listings.Count;
                    listings.Clear();
                    return "Cleared " + n;
                // Reading an inbox hands its contents over once and empties it.
                case "/Main/GetAllInboxWeapons.php": return Flat(Drain(inboxWeapons, user));
                case "/Main/GetAllInboxPesos.php": return Flat(Drain(inboxPesos, user));
                default: status = 404; return "Not found";
            }
        }

        JsonObject Take(string uniqueId, ref int status)
        {
            JsonObject l = listings.FirstOrDefault(x => (string)x["UniqueID"] == uniqueId);
            if (l == null) status = 404;
            else listings.Remove(l);
            return l;
        }

        static List<JsonObject> Inbox(Dictionary<string, List<JsonObject>> inboxes, string user)
        {
            if (!inboxes.TryGetValue(user ?? string.Empty, out List<JsonObject> box)) inboxes[user ?? string.Empty] = box = new List<JsonObject>();
            return box;
        }

        static List<JsonObject> Drain(Dictionary<string, List<JsonObject>> inboxes, string user)
        {
            List<JsonObject> box = Inbox(inboxes, user);
            inboxes.Remove(user ?? string.Empty);
            return box;
        }

        static string Flat(IEnumerable<JsonObject> objects) => string.Concat(objects.Select(o => o.ToJsonString(JsonOut)));

        static JavaScriptEncoder FlatEncoder()
        {
            TextEncoderSettings s = new TextEncoderSettings(UnicodeRanges.All);
            s.ForbidCharacter('{');
            return JavaScriptEncoder.Create(s);
        }

        // POST fields, url-encoded or multipart (WWWForm sends either, depending on the engine).
        static NameValueCollection Form(HttpListenerRequest req)
        {
            string body;
            using (StreamReader r = new StreamReader(req.InputStream, Encoding.UTF8)) body = r.ReadToEnd();
            Match b = Regex.Match(req.ContentType ?? string.Empty, "multipart/form-data;.*boundary=\"?([^\";]+)\"?");
            if (!b.Success) return HttpUtility.ParseQueryString(body);
            NameValueCollection form = new NameValueCollection();
            foreach (string part in body.Split("--" + b.Groups[1].Value))
            {
                int split = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                Match name = Regex.Match(part, "name=\"?([^\";\r\n]*)");
                if (split < 0 || !name.Success) continue;
                string value = part.Substring(split + 4);
                form[name.Groups[1].Value] = value.EndsWith("\r\n") ? value.Substring(0, value.Length - 2) : value;
            }
            return form;
        }
    }
}
