// Stands in for the game's web server: the lobby list, the lobby's calls under /rest/ (authorisation, register, cloud save,
// wealth reports, ping, player info, bonuses, matchmaking), the statistics address and the benchmark address; and, under
// /master/, for Unity's master server (MasterServer).
// It answers from its own data (ServerData, a JSON file) and writes a log line a request. An error is {"error":...,"code":n} with HTTP 200.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Web;

namespace GameServer
{
    public class Server
    {
        readonly string dataPath;
        readonly TextWriter log;
        readonly HttpListener listener = new HttpListener();
        readonly ServerData data;
        readonly Matchmaking matchmaking = new Matchmaking();
        readonly MasterServer master = new MasterServer();

        public int Port { get; private set; }

        public Server(string dataPath, TextWriter log)
        {
            this.dataPath = dataPath;
            this.log = log;
            data = ServerData.Load(dataPath);
        }

        /// <summary>Listens on 127.0.0.1 at that port, or at a free one when it is 0, and returns the port.</summary>
        public int Start(int port)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Port = port;
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true, Name = "GameServer" }.Start();
            return port;
        }

        public void Stop()
        {
            listener.Close();
        }

        void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
                {
                    return;
                }
                Handle(context);
            }
        }

        class Reply
        {
            public int Status = 200;
            public string Body;
            public string Note;
        }

        static Reply Json(object value, string note)
        {
            return new Reply { Body = ServerData.Json(value), Note = note };
        }

        static Reply Error(string error, int code)
        {
            return new Reply { Body = ServerData.Json(new { error, code }), Note = "error " + error + " (" + code + ")" };
        }

        void Handle(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string path = request.Url.AbsolutePath;
            NameValueCollection form = request.QueryString;
            if (request.HttpMethod == "POST")
            {
                using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                    form = HttpUtility.ParseQueryString(reader.ReadToEnd());
            }
            Reply reply;
            lock (data)
            {
                try
                {
                    reply = Route(request, path, form);
                }
                catch (Exception e) when (e is JsonException || e is FormatException)
                {
                    reply = Error("BadRequest", 400);
                }
                data.Save(dataPath);
            }
            log.WriteLine("server: " + request.HttpMethod + " " + path + " -> " + (reply.Status != 200 ? reply.Status + " " : "") + reply.Note);
            byte[] body = Encoding.UTF8.GetBytes(reply.Body ?? "");
            context.Response.StatusCode = reply.Status;
            context.Response.ContentType = "text/plain; charset=utf-8";
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        Reply Route(HttpListenerRequest request, string path, NameValueCollection form)
        {
            int rest = path.IndexOf("/rest/", StringComparison.Ordinal);
            if (rest >= 0)
                return Rest(path.Substring(rest + "/rest/".Length), form);
            if (path.StartsWith("/lobby") && path.EndsWith(".json"))
            {
                // The lobby list names this server itself, at the address the game reached it by.
                string version = path.Substring("/lobby".Length, path.Length - "/lobby.json".Length);
                string url = "http://" + request.Url.Authority + "/adlobby" + version;
                return Json(new { s = new[] { new { url } } }, "lobby " + url);
            }
            if (path.EndsWith("/stats.php"))
            {
                data.Statistics.Add(new StatisticsPost
                {
                    Received = DateTime.UtcNow,
                    Session = form["session"],
                    Device = form["device"],
                    Events = JsonDocument.Parse(form["events"] ?? "[]").RootElement.Clone(),
                });
                return new Reply { Body = "OK", Note = "statistics " + data.Statistics[data.Statistics.Count - 1].Events.GetArrayLength() + " events" };
            }
            if (path.StartsWith("/master/"))
            {
                string note;
                string body = master.Call(path.Substring("/master/".Length), form, request.RemoteEndPoint.Address.ToString(), out note);
                return new Reply { Body = body, Note = note };
            }
            if (path.EndsWith("/benchmark.php"))
            {
                var result = new Dictionary<string, string>();
                foreach (string key in new[] { "description", "device", "platform", "result", "mark", "fails" })
                    result[key] = form[key] ?? "";
                data.Benchmarks.Add(result);
                return new Reply { Body = "Benchmark result #" + data.Benchmarks.Count + " saved", Note = "benchmark mark " + result["mark"] };
            }
            return new Reply { Status = 404, Body = "Not found", Note = "not found" };
        }

        Reply Rest(string op, NameValueCollection form)
        {
            if (op == "auth")
                return Auth(form);
            Account account = data.Accounts.FirstOrDefault(a => a.Token == form["token"]);
            if (account == null)
                return Error("NotAuthorized", 401);
            switch (op)
            {
                case "register": return Register(account, form);
                case "save/info":
                    if (account.Save == null)
                        return Error("NoSavesFound", 404);
                    return Json(new { saveHash = account.Save.Hash, format = account.Save.Format, description = account.Save.Description },
                        "save " + account.Save.Hash);
                case "save/load":
                    return new Reply { Body = account.Save != null ? account.Save.Data : "", Note = account.Save != null ? "save " + account.Save.Hash : "no save" };
                case "save/store": return Store(account, form);
                case "wealth/report": return ReportWealth(account, form);
                case "ping":
                    var gifts = account.Gifts.ToList();
                    account.Gifts.Clear();
                    return Json(new { sl = account.StatisticLevel, gifts }, gifts.Count + " gifts");
                case "player/info":
                    string nick = account.Nick ?? account.Email.Split('@')[0];
                    return Json(new { nick, rating = account.Rating }, "nick " + nick + " rating " + account.Rating);
                case "bonus/report":
                    Bonus bonus = account.Bonuses.FirstOrDefault(b => b.Id == form["bonusId"]);
                    if (bonus == null)
                        return Json(new { completed = false }, "no bonus " + form["bonusId"]);
                    account.Bonuses.Remove(bonus);
                    return Json(new { name = bonus.Name, bonusType = bonus.BonusType, rewardType = bonus.RewardType, amount = bonus.Amount, completed = true },
                        "bonus " + bonus.Id + " " + bonus.RewardType + " " + bonus.Amount);
                case "game/ask": return matchmaking.Ask(account, form["gameType"], form["ip"]);
                case "game/check": return matchmaking.Check(form["playerToken"]);
                case "game/cancel": return matchmaking.Cancel(form["playerToken"]);
                case "game/started":
                case "game/finished":
                    return matchmaking.Update(account, form["gameId"], form["status"], form["isWinner"] == "true");
            }
            return new Reply { Status = 404, Body = "Not found", Note = "unknown call " + op };
        }

        /// <summary>
        /// An e-mail of the standalone build logs in to the account registered with it; otherwise the device (or the partner's user)
        /// is known by its uid, and a new one gets an account of its own.
        /// </summary>
        Reply Auth(NameValueCollection form)
        {
            string email = form["email"] ?? "", uid = form["uid"] ?? "", source = form["source"] ?? "";
            Account account;
            bool created = false;
            if (source == "STANDALONE" && email.Length > 0)
            {
                account = data.Accounts.FirstOrDefault(a => a.Email == email);
                if (account == null)
                    return Error("UnknownEmail", 404);
                if (account.Password != (form["password"] ?? ""))
                    return Error("WrongPassword", 403);
            }
            else
            {
                account = data.Accounts.FirstOrDefault(a => a.Uid == uid && a.Source == source);
                if (account == null)
                {
                    account = new Account { Token = Guid.NewGuid().ToString("N"), Uid = uid, Source = source };
                    data.Accounts.Add(account);
                    created = true;
                }
            }
            return Json(new { loginToken = account.Token }, "token of " + (account.Email.Length > 0 ? account.Email : (created ? "new " : "") + source + " user " + Short(account.Uid)));
        }

        /// <summary>
        /// Gives the authorised account an e-mail and password, with its save and wealth; the device it came from is no longer
        /// known by it, so the next device authorisation makes a new account.
        /// </summary>
        Reply Register(Account account, NameValueCollection form)
        {
            string email = form["email"] ?? "";
            if (email.Length == 0 || string.IsNullOrEmpty(form["password"]))
                return Error("EmptyEmailOrPassword", 400);
            if (data.Accounts.Any(a => a.Email == email))
                return Error("EmailAlreadyRegistered", 409);
            if (account.Email.Length > 0)
                return Error("AlreadyRegistered", 409);
            account.Email = email;
            account.Password = form["password"];
            account.Uid = null;
            return Json(new { loginToken = account.Token }, "registered " + email);
        }

        /// <summary>Keeps the new save when the game knew the stored one (lastSaveHash), else 409; answers the new hash.</summary>
        Reply Store(Account account, NameValueCollection form)
        {
            if (account.Save != null && form["lastSaveHash"] != account.Save.Hash)
                return Error("NewerSaveExists", 409);
            account.Save = new StoredSave
            {
                Data = form["data"] ?? "",
                Hash = form["currentSaveHash"] ?? "",
                Format = int.Parse(form["format"] ?? "0"),
                Description = form["desc"] ?? "",
            };
            return Json(new { saveHash = account.Save.Hash }, "stored " + account.Save.Hash + " " + account.Save.Description);
        }

        /// <summary>Keeps each transaction and the balance it reports.</summary>
        Reply ReportWealth(Account account, NameValueCollection form)
        {
            var items = JsonSerializer.Deserialize<List<Dictionary<string, JsonElement>>>(form["items"] ?? "[]");
            var notes = new List<string>();
            foreach (Dictionary<string, JsonElement> item in items)
            {
                string type = item["type"].GetString();
                account.Wealth[type] = item["balance"].GetInt32();
                account.Transactions.Add(item);
                notes.Add(type + " " + item["delta"].GetInt32() + " " + item["reason"].GetString() + " = " + account.Wealth[type]);
            }
            return Json(new { }, "wealth " + string.Join(", ", notes));
        }

        static string Short(string id)
        {
            return id == null || id.Length <= 8 ? id : id.Substring(0, 8);
        }

        /// <summary>Pairs the players that ask for a game of the same type, the first to ask hosting; started and finished games are noted.</summary>
        class Matchmaking
        {
            class Seat
            {
                public string PlayerToken;
                public Account Account;
                public string GameType;
                public string GameId;
                public bool IsHost;
            }

            readonly List<Seat> seats = new List<Seat>();
            int games;

            public Reply Ask(Account account, string gameType, string ip)
            {
                var seat = new Seat { PlayerToken = Guid.NewGuid().ToString("N"), Account = account, GameType = gameType };
                seats.Add(seat);
                List<Seat> waiting = seats.Where(s => s.GameId == null && s.GameType == gameType).Take(2).ToList();
                if (waiting.Count == 2)
                {
                    string gameId = "game" + ++games;
                    waiting[0].GameId = waiting[1].GameId = gameId;
                    waiting[0].IsHost = true;
                }
                return Json(new { playerToken = seat.PlayerToken }, "asked " + gameType + " from " + ip);
            }

            public Reply Check(string playerToken)
            {
                Seat seat = seats.FirstOrDefault(s => s.PlayerToken == playerToken);
                if (seat == null)
                    return Error("UnknownPlayerToken", 404);
                long queueSize = seats.Count(s => s.GameId == null);
                if (seat.GameId == null)
                    return Json(new { state = "WAITING", queueSize }, "waiting, queue " + queueSize);
                return Json(new { state = "MATCHED_READY", gameId = seat.GameId, isHost = seat.IsHost, queueSize },
                    "matched " + seat.GameId + (seat.IsHost ? " host" : " client"));
            }

            public Reply Cancel(string playerToken)
            {
                int removed = seats.RemoveAll(s => s.PlayerToken == playerToken);
                return Json(new { }, removed > 0 ? "cancelled" : "nothing to cancel");
            }

            /// <summary>A finished game counts a win to its winner's rating.</summary>
            public Reply Update(Account account, string gameId, string status, bool isWinner)
            {
                Seat seat = seats.FirstOrDefault(s => s.GameId == gameId && s.Account == account);
                if (seat == null)
                    return Error("UnknownGame", 404);
                if (status == "COMPLETE")
                {
                    seats.Remove(seat);
                    if (isWinner)
                        account.Rating++;
                }
                return Json(new { }, gameId + " " + status + (isWinner ? " won" : ""));
            }
        }
    }
}
