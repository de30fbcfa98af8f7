// Stand-in for the game's server (not the real one). It keeps accounts, saved fields and level
// times in memory and answers the JSON posts that GameHttps.Https sends.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServerStub
{
    // Every request is a POST of {token, cmd, message, errCode, err} and every answer has the same
    // five keys. message is always a JSON object; errCode is 0 on success and negative on error.
    // The URL path is not checked, so the client's /app/client works as well as /.
    public class GameServer
    {
        // ListFrame treats this exact text as "no session" and shows its cached ranks instead.
        public const string NoSessionErr = "userSession 空";

        // A near rank list holds this many entries on either side of the player.
        public const int NearCount = 2;

        private static readonly string[] SaveKeys = { "money", "cash", "maxComposes", "buyNums", "prevItems", "packs" };

        private static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions
        {
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
        };

        private class Account
        {
            public long AccId;
            public string Token;
            public string NickName;
            public bool Renamed;
            public Dictionary<string, JsonNode> Saved = new Dictionary<string, JsonNode>();
        }

        private class LevelTime
        {
            public Account Account;
            public double Time;
            public int Star;
            public long Seq;
        }

        private readonly object gate = new object();
        private readonly Dictionary<string, Account> accountsByMac = new Dictionary<string, Account>();
        private readonly Dictionary<string, Account> accountsByToken = new Dictionary<string, Account>();
        private readonly Dictionary<int, Dictionary<Account, LevelTime>> levels = new Dictionary<int, Dictionary<Account, LevelTime>>();
        private long nextAccId = 1;
        private long nextSeq = 1;

        private HttpListener listener;
        private Thread loopThread;

        public GameServer(int port)
        {
            Port = port;
            Url = "http://127.0.0.1:" + port + "/";
        }

        public int Port { get; private set; }
        public string Url { get; private set; }

        public void Start()
        {
            if (listener != null)
            {
                return;
            }
            listener = new HttpListener();
            listener.Prefixes.Add(Url);
            listener.Start();
            loopThread = new Thread(Loop) { IsBackground = true };
            loopThread.Start(listener);
        }

        public void Stop()
        {
            if (listener == null)
            {
                return;
            }
            listener.Close();
            loopThread.Join();
            listener = null;
            loopThread = null;
        }

        private void Loop(object state)
        {
            var l = (HttpListener)state;
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = l.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Serve(context));
            }
        }

        private void Serve(HttpListenerContext context)
        {
            try
            {
                string answer;
                if (context.Request.HttpMethod != "POST")
                {
                    context.Response.StatusCode = 405;
                    answer = Reply(null, 0, null, -1, "POST only");
                }
                else
                {
                    using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    {
                        answer = Handle(reader.ReadToEnd());
                    }
                }
                byte[] bytes = Encoding.UTF8.GetBytes(answer);
                context.Response.ContentType = "application/json;charset=utf-8";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            catch (Exception)
            {
                context.Response.Abort();
            }
        }

        // Answers one request body; the HTTP side only moves text in and out of this.
        public string Handle(string body)
        {
            JsonObject request = null;
            try
            {
                request = JsonNode.Parse(body) as JsonObject;
            }
            catch (JsonException)
            {
            }
            if (request == null)
            {
                return Reply(null, 0, null, -1, "bad request");
            }

            int cmd = (int)ReadNumber(request["cmd"], 0);
            string token = ReadString(request["token"]);
            JsonObject message = request["message"] as JsonObject ?? new JsonObject();

            lock (gate)
            {
                if (cmd == 10000)
                {
                    return Login(message);
                }

                Account account = null;
                if (token == null || !accountsByToken.TryGetValue(token, out account))
                {
                    return Reply(token, cmd, null, -1, NoSessionErr);
                }

                switch (cmd)
                {
                    case 10003: return Rename(account, cmd, message);
                    case 10050: return Save(account, cmd, message);
                    case 10051: return Get(account, cmd);
                    case 10060: return SetLevelTime(account, cmd, message);
                    case 10062: return RankList(account, cmd, message);
                    default: return Reply(token, cmd, null, -2, "unknown cmd " + cmd);
                }
            }
        }

        private string Login(JsonObject message)
        {
            string mac = ReadString(message["mac"]);
            if (string.IsNullOrEmpty(mac))
            {
                return Reply(null, 10000, null, -3, "mac 空");
            }

            Account account;
            if (!accountsByMac.TryGetValue(mac, out account))
            {
                account = new Account { AccId = nextAccId++, Token = Guid.NewGuid().ToString() };
                account.NickName = "player_" + (10000 + account.AccId);
                accountsByMac[mac] = account;
                accountsByToken[account.Token] = account;
            }

            // datas.chgName is 1 once the account has renamed, which sets GameGlobal.isUpName.
            var answer = new JsonObject
            {
                ["token"] = account.Token,
                ["nickName"] = account.NickName,
                ["accId"] = account.AccId,
                ["type"] = (int)ReadNumber(message["type"], 7),
                ["datas"] = new JsonObject { ["chgName"] = account.Renamed ? 1 : 0 }
            };
            return Reply(account.Token, 10000, answer, 0, null);
        }

        private string Rename(Account account, int cmd, JsonObject message)
        {
            string nickName = ReadString(message["nickName"]);
            if (string.IsNullOrWhiteSpace(nickName))
            {
                return Reply(account.Token, cmd, null, -4, "nickName 空");
            }
            account.NickName = nickName;
            account.Renamed = true;
            var answer = new JsonObject { ["nickName"] = nickName, ["accId"] = account.AccId };
            return Reply(account.Token, cmd, answer, 0, null);
        }

        // The client sends one field per post, but every known field in the message is stored.
        private string Save(Account account, int cmd, JsonObject message)
        {
            var answer = new JsonObject();
            foreach (var pair in message)
            {
                if (SaveKeys.Contains(pair.Key))
                {
                    account.Saved[pair.Key] = pair.Value?.DeepClone();
                    answer[pair.Key] = pair.Value?.DeepClone();
                }
            }
            return answer.Count == 0
                ? Reply(account.Token, cmd, null, -5, "no field to save")
                : Reply(account.Token, cmd, answer, 0, null);
        }

        // message.data is JSON text, because GetGoldCallBack parses it a second time.
        private string Get(Account account, int cmd)
        {
            var data = new JsonObject();
            foreach (var key in SaveKeys)
            {
                JsonNode value;
                if (account.Saved.TryGetValue(key, out value))
                {
                    data[key] = value?.DeepClone();
                }
            }
            var answer = new JsonObject { ["data"] = data.ToJsonString(JsonOptions) };
            return Reply(account.Token, cmd, answer, 0, null);
        }

        // Only a lower time replaces the stored one; the star goes with the time it was sent with.
        private string SetLevelTime(Account account, int cmd, JsonObject message)
        {
            double levelId = ReadNumber(message["levelId"], double.NaN);
            double time = ReadNumber(message["time"], double.NaN);
            if (double.IsNaN(levelId) || double.IsNaN(time) || time < 0)
            {
                return Reply(account.Token, cmd, null, -6, "levelId or time 空");
            }

            Dictionary<Account, LevelTime> times;
            if (!levels.TryGetValue((int)levelId, out times))
            {
                times = new Dictionary<Account, LevelTime>();
                levels[(int)levelId] = times;
            }
            LevelTime best;
            if (!times.TryGetValue(account, out best) || time < best.Time)
            {
                best = new LevelTime { Account = account, Time = time, Star = (int)ReadNumber(message["star"], 0), Seq = nextSeq++ };
                times[account] = best;
            }
            var answer = new JsonObject { ["levelId"] = (int)levelId, ["time"] = best.Time, ["star"] = best.Star };
            return Reply(account.Token, cmd, answer, 0, null);
        }

        // Ranks follow time ascending, then who set the time first. Without near the whole list is
        // sent, so rank r sits at index r - 1 as RankList expects. With near, NearCount entries
        // either side of the player are sent, or the top NearCount if the player has no time.
        private string RankList(Account account, int cmd, JsonObject message)
        {
            int levelId = (int)ReadNumber(message["levelId"], 0);
            Dictionary<Account, LevelTime> times;
            List<LevelTime> sorted = levels.TryGetValue(levelId, out times)
                ? times.Values.OrderBy(t => t.Time).ThenBy(t => t.Seq).ToList()
                : new List<LevelTime>();
            int mine = sorted.FindIndex(t => t.Account == account);

            int from = 0;
            int to = sorted.Count - 1;
            if (IsSet(message["near"]))
            {
                from = mine >= 0 ? Math.Max(0, mine - NearCount) : 0;
                to = Math.Min(to, mine >= 0 ? mine + NearCount : NearCount - 1);
            }

            var ranks = new JsonArray();
            for (int i = from; i <= to; i++)
            {
                ranks.Add(new JsonObject
                {
                    ["accId"] = sorted[i].Account.AccId,
                    ["nickName"] = sorted[i].Account.NickName,
                    ["time"] = sorted[i].Time,
                    ["rank"] = i + 1
                });
            }

            var answer = new JsonObject { ["levelId"] = levelId, ["ranks"] = ranks, ["myRank"] = mine >= 0 ? mine + 1 : -1 };
            return Reply(account.Token, cmd, answer, 0, null);
        }

        private static string Reply(string token, int cmd, JsonObject message, int errCode, string err)
        {
            var reply = new JsonObject
            {
                ["token"] = token,
                ["cmd"] = cmd,
                ["message"] = message ?? new JsonObject(),
                ["errCode"] = errCode,
                ["err"] = err
            };
            return reply.ToJsonString(JsonOptions);
        }

        // Numbers may arrive as JSON numbers or as numeric text.
        private static double ReadNumber(JsonNode node, double fallback)
        {
            double number;
            string text = ReadString(node);
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number) ? number : fallback;
        }

        // Strings come back as they are, other values as their JSON text; a missing value is null.
        private static string ReadString(JsonNode node)
        {
            var value = node as JsonValue;
            string text;
            if (value == null)
            {
                return null;
            }
            return value.TryGetValue(out text) ? text : value.ToJsonString();
        }

        // near counts as set unless it is missing, null, false, 0, "0", "false" or "".
        private static bool IsSet(JsonNode node)
        {
            string text = ReadString(node);
            return text != null && text != "" && text != "false" && ReadNumber(node, 1) != 0;
        }
    }
}
