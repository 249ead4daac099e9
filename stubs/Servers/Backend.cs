// Stand-in for the game's backend API (the HTTP service behind ApiRequest): one route per request
// class's NodeAddress on http://127.0.0.1:port/, GET fields read from the query, POST fields from a
// JSON body. Accounts live in memory while it runs. Replies carry the keys the response classes
// read; wrong input answers 4xx with {"error":{"code":4xx,"message":...}}, as RequestDialog reads it.
// A Facebook token stands for its Facebook user (as the Facebook stand-in's AccessToken does).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using SimpleJSON;

namespace Servers
{
    public class Backend
    {
        private class Account
        {
            public string Email, Password, Name, FacebookToken, SessionToken;
            public int Gold = StartGold, Rating, Tier;
            public HashSet<int> Unlocked = new HashSet<int>();
            public HashSet<string> Rewards = new HashSet<string>();
        }

        private class ApiError : Exception
        {
            public readonly int Code;

            public ApiError(int code, string message) : base(message)
            {
                Code = code;
            }
        }

        // Character ids are indices here, as in the game's CharacterContainer; a cost of 0 is free.
        private static readonly string[] CharacterNames =
            { "Nyx", "Chase", "Fia", "Galen", "Ogg", "Gunnar", "Dreadus", "Fisk", "Amara", "Kiri", "Brom", "Zahra", "Sylva", "Nerys" };
        private static readonly int[] Costs = { 0, 0, 0, 300, 500, 0, 0, 0, 0, 0, 0, 0, 0, 0 };
        // AccountInfoResponse's keys for the three reward flags.
        private static readonly string[] RewardKeys = { "r_l", "r_i", "r_ra" };
        private const int StartGold = 400, RewardGold = 50, HighestTier = 5;

        private readonly int port;
        private readonly object sync = new object();
        private readonly List<Account> accounts = new List<Account>();
        // Credited transaction tokens and the account each went to.
        private readonly Dictionary<string, Account> transactions = new Dictionary<string, Account>();
        private readonly Dictionary<string, Func<JSONNode, JSONNode>> routes;
        private readonly JSONNode news;
        private HttpListener listener;

        /// <summary>
        /// The version general/getVersionCode reports; the game compares it with Application.version.
        /// </summary>
        public string VersionCode { get; set; } = "1.0";

        public Backend(int port)
        {
            this.port = port;
            news = BuildNews();
            routes = new Dictionary<string, Func<JSONNode, JSONNode>>
            {
                ["GET general/getVersionCode"] = r => Pair("message", VersionCode),
                ["GET general/news"] = r => news,
                ["GET character/costs"] = r => Pair("costs", Ids(Costs)),
                ["POST account/create"] = Create,
                ["POST account/createWithFacebook"] = CreateWithFacebook,
                ["POST account/loginWithEmail"] = LoginWithEmail,
                ["POST account/loginWithToken"] = r => Info(BySession(r)),
                ["POST account/loginWithFacebook"] = LoginWithFacebook,
                ["POST account/buyCharacter"] = BuyCharacter,
                ["POST account/buyGold"] = BuyGold,
                ["POST account/rewardLike"] = r => Reward(r, "r_l"),
                ["POST account/rewardInvite"] = r => Reward(r, "r_i"),
                ["POST account/rewardRate"] = r => Reward(r, "r_ra"),
                ["POST match/finishMatch"] = FinishMatch,
            };
        }

        public void Start()
        {
            listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            var accepting = new Thread(Accept) { IsBackground = true, Name = "Backend :" + port };
            accepting.Start(listener);
        }

        public void Stop()
        {
            if (listener != null)
                listener.Close();
            listener = null;
        }

        /// <summary>
        /// The name of the account holding this session token, or null for a token never issued or
        /// since replaced by a newer login.
        /// </summary>
        public string NameForSession(string sessionToken)
        {
            lock (sync)
            {
                Account account = accounts.Find(a => sessionToken != null && a.SessionToken == sessionToken);
                return account == null ? null : account.Name;
            }
        }

        private void Accept(object state)
        {
            var listening = (HttpListener)state;
            while (listening.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listening.GetContext();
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
            int status = 200;
            JSONNode reply;
            try
            {
                string route = context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath.Trim('/');
                Func<JSONNode, JSONNode> handle;
                if (!routes.TryGetValue(route, out handle))
                    throw new ApiError(404, "There is no route " + route + ".");
                JSONNode request = ReadRequest(context.Request);
                lock (sync)
                    reply = handle(request);
            }
            catch (Exception e)
            {
                status = e is ApiError ? ((ApiError)e).Code : 500;
                reply = new JSONClass();
                reply["error"]["code"] = status;
                reply["error"]["message"] = e.Message;
            }
            try
            {
                byte[] body = Encoding.UTF8.GetBytes(reply.ToString());
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json";
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
            catch (Exception)
            {
                // The caller went away; nothing to tell.
            }
        }

        /// <summary>
        /// GET fields come as ?a=1&b=2& (values URL-escaped); POST fields as a JSON object.
        /// </summary>
        private static JSONNode ReadRequest(HttpListenerRequest request)
        {
            if (request.HttpMethod == "GET")
            {
                var fields = new JSONClass();
                foreach (string pair in request.Url.Query.TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries))
                {
                    int equals = pair.IndexOf('=');
                    string key = equals < 0 ? pair : pair.Substring(0, equals);
                    fields[Uri.UnescapeDataString(key)] = equals < 0 ? "" : Uri.UnescapeDataString(pair.Substring(equals + 1));
                }
                return fields;
            }
            string text;
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                text = reader.ReadToEnd();
            JSONNode body = JSON.Parse(text);
            if (!(body is JSONClass))
                throw new ApiError(400, "The request body must be a JSON object.");
            return body;
        }

        private JSONNode Create(JSONNode request)
        {
            string email = Field(request, "email"), password = Field(request, "password");
            string name = CheckName(Field(request, "name"));
            if (accounts.Exists(a => Same(a.Email, email)))
                throw new ApiError(409, "An account with this email already exists.");
            var account = new Account { Email = email.Trim(), Password = password, Name = name };
            accounts.Add(account);
            return Login(account);
        }

        private JSONNode CreateWithFacebook(JSONNode request)
        {
            string token = Field(request, "token");
            string name = CheckName(Field(request, "name"));
            if (accounts.Exists(a => a.FacebookToken == token))
                throw new ApiError(409, "This Facebook account already has a game account.");
            var account = new Account { FacebookToken = token, Name = name };
            accounts.Add(account);
            return Login(account);
        }

        private JSONNode LoginWithEmail(JSONNode request)
        {
            string email = Field(request, "email"), password = Field(request, "password");
            Account account = accounts.Find(a => Same(a.Email, email));
            if (account == null || account.Password != password)
                throw new ApiError(401, "Wrong email or password.");
            return Login(account);
        }

        /// <summary>
        /// The game reads 400 here as "no game account for this Facebook user" and asks for a name
        /// (LoginController.OnError), so a missing token answers 401 instead.
        /// </summary>
        private JSONNode LoginWithFacebook(JSONNode request)
        {
            string token = Field(request, "token", 401);
            Account account = accounts.Find(a => a.FacebookToken == token);
            if (account == null)
                throw new ApiError(400, "No game account is linked to this Facebook account yet.");
            return Login(account);
        }

        private JSONNode BuyCharacter(JSONNode request)
        {
            Account account = BySession(request);
            int id = Number(request, "character_id");
            if (id < 0 || id >= Costs.Length)
                throw new ApiError(400, "There is no character " + id + ".");
            if (Costs[id] == 0)
                throw new ApiError(409, CharacterNames[id] + " is free.");
            if (account.Unlocked.Contains(id))
                throw new ApiError(409, "You already own " + CharacterNames[id] + ".");
            if (account.Gold < Costs[id])
                throw new ApiError(402, CharacterNames[id] + " costs " + Costs[id] + " gold; you have " + account.Gold + ".");
            account.Gold -= Costs[id];
            account.Unlocked.Add(id);
            return Info(account);
        }

        /// <summary>
        /// A product gold_n gives n gold. A transaction is credited once; the same account reporting
        /// it again (a report whose reply was lost) gets its gold total without a second credit.
        /// </summary>
        private JSONNode BuyGold(JSONNode request)
        {
            Account account = BySession(request);
            string product = Field(request, "product_id"), transaction = Field(request, "txn_token");
            int gold;
            if (!product.StartsWith("gold_") || !int.TryParse(product.Substring(5), out gold) || gold <= 0)
                throw new ApiError(400, "Unknown product " + product + ".");
            Account credited;
            if (transactions.TryGetValue(transaction, out credited) && credited != account)
                throw new ApiError(409, "This purchase was already credited to another account.");
            if (credited == null)
            {
                transactions[transaction] = account;
                account.Gold += gold;
            }
            return Pair("gold", account.Gold);
        }

        /// <summary>
        /// The game adds the 50 gold itself on success, so a claim already made answers 409.
        /// </summary>
        private JSONNode Reward(JSONNode request, string flag)
        {
            Account account = BySession(request);
            if (!account.Rewards.Add(flag))
                throw new ApiError(409, "This reward was already claimed.");
            account.Gold += RewardGold;
            return Info(account);
        }

        /// <summary>
        /// MatchFinishRequest sends no fields of its own; whoever reports a match sends session_token,
        /// gold (won, not negative) and rating_change (ranked). The tier follows PlayerInfo's rule:
        /// up past (Tier+1)*200, down below Tier*200-100, between 0 and 5.
        /// </summary>
        private JSONNode FinishMatch(JSONNode request)
        {
            Account account = BySession(request);
            int gold = Number(request, "gold"), change = Number(request, "rating_change");
            if (gold < 0)
                throw new ApiError(400, "gold must not be negative.");
            account.Gold += gold;
            account.Rating = Math.Max(0, account.Rating + change);
            while (account.Tier < HighestTier && account.Rating > (account.Tier + 1) * 200)
                account.Tier++;
            while (account.Tier > 0 && account.Rating < account.Tier * 200 - 100)
                account.Tier--;
            return Info(account);
        }

        private JSONNode Login(Account account)
        {
            account.SessionToken = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
            return Info(account);
        }

        private Account BySession(JSONNode request)
        {
            string token = Field(request, "session_token", 401);
            Account account = accounts.Find(a => a.SessionToken == token);
            if (account == null)
                throw new ApiError(401, "Unknown session; log in again.");
            return account;
        }

        private string CheckName(string name)
        {
            name = name.Trim();
            if (accounts.Exists(a => Same(a.Name, name)))
                throw new ApiError(409, "The name " + name + " is taken.");
            return name;
        }

        /// <summary>
        /// AccountInfoResponse's keys: the ones LoginStatusController reads, and email and name.
        /// </summary>
        private static JSONNode Info(Account account)
        {
            var info = new JSONClass();
            info["e"] = account.Email ?? "";
            info["n"] = account.Name;
            info["s_t"] = account.SessionToken;
            info["g"] = account.Gold;
            info["u_c"] = Ids(account.Unlocked.OrderBy(id => id));
            info["a_c"] = Ids(Enumerable.Range(0, Costs.Length).Where(id => Costs[id] == 0));
            info["d_c"] = new JSONArray();
            info["r_r"] = account.Rating;
            info["t"] = account.Tier;
            foreach (string key in RewardKeys)
                info[key] = account.Rewards.Contains(key);
            return info;
        }

        /// <summary>
        /// NewsResponse rows under the root's "nn": a text row (t, d) may hold nested rows; {c} is a
        /// character row, {c, s, d} a skill row (s: 0 and 1 the skills, 2 the trait), {cl} a list row.
        /// The new champion is the newest one sold in the shop.
        /// </summary>
        private static JSONNode BuildNews()
        {
            int newest = Array.FindLastIndex(Costs, cost => cost > 0);
            var free = Enumerable.Range(0, Costs.Length).Where(id => Costs[id] == 0).ToList();
            var newCharacter = Row("New champion: " + CharacterNames[newest], "Unlock " + CharacterNames[newest] + " in the shop for " + Costs[newest] + " gold.");
            newCharacter["nn"].Add(Pair("c", newest));
            for (int skill = 0; skill < 3; skill++)
            {
                var row = Pair("c", newest);
                row["s"] = skill;
                row["d"] = skill == 2 ? "Trait of " + CharacterNames[newest] + "." : "Skill " + (skill + 1) + " of " + CharacterNames[newest] + ".";
                newCharacter["nn"].Add(row);
            }
            var freeCharacters = Row("Free to play", string.Join(", ", free.Select(id => CharacterNames[id])) + " are free for everyone.");
            freeCharacters["nn"].Add(Pair("cl", Ids(free)));
            var root = new JSONClass();
            root["nn"].Add(Row("Welcome", "Every new account starts with " + StartGold + " gold."));
            root["nn"].Add(newCharacter);
            root["nn"].Add(freeCharacters);
            return root;
        }

        private static JSONNode Row(string title, string description)
        {
            var row = Pair("t", title);
            row["d"] = description;
            return row;
        }

        private static JSONNode Pair(string key, JSONNode value)
        {
            var node = new JSONClass();
            node[key] = value;
            return node;
        }

        private static JSONArray Ids(IEnumerable<int> ids)
        {
            var array = new JSONArray();
            foreach (int id in ids)
                array.Add(id);
            return array;
        }

        private static bool Same(string a, string b)
        {
            return a != null && string.Equals(a.Trim(), b.Trim(), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// A field that must be there and not blank; code is the error code when it is not.
        /// </summary>
        private static string Field(JSONNode request, string key, int code = 400)
        {
            string value = request[key] == null ? null : request[key].Value;
            if (string.IsNullOrWhiteSpace(value))
                throw new ApiError(code, "The field " + key + " is missing or empty.");
            return value;
        }

        private static int Number(JSONNode request, string key)
        {
            int value;
            if (!int.TryParse(Field(request, key), out value))
                throw new ApiError(400, "The field " + key + " must be a whole number.");
            return value;
        }
    }
}
