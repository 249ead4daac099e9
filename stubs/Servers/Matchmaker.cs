// Stand-in for the game's matchmaker server (the service MatchmakerClient talks to): a
// NetworkTransport host pumped on its own thread. A connection gets a nonce, logs in with it and a
// session token (nameForSession names the account; an unknown token is disconnected), then queues,
// keeps friends and challenges them. Requests arrive RSA-encrypted (PKCS#1 v1.5) with the public
// half of PrivateKey, which MatchmakerClient holds; replies go out as plain UTF-8 JSON. Matches are
// sent to one match server address. Accounts, friends and requests live only as long as the object.
// nameForSession is called on the matchmaker's thread.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using SimpleJSON;
using UnityEngine.Networking;

namespace Servers
{
    public class Matchmaker
    {
        private const string PrivateKey = "<RSAKeyValue><Modulus>mBbiJ9ejSMMyl7LSGgi5hAZ/YlI5vJCdrx22uP6ofiJJE4x5zrWDHcOx9KibNEI9sADxL/9u/+y+9V6WU7/7PyrD5gcf06aeWgdpBaUd0ctjEuhYVCBUkl4NHjTnlK4K20qG/KhAo/l9ne0ou6otBID3Ju2QZw3byfT8yvxqjIBWW/9NXQJbJW9tr+412P796eHe+9FLJ5jxP12rhipvyr4d8yhiJjNgfX86oK9ygKSWlMFaQcirQcOQxY+SU5gaQtzaxFTWkkyUKCpFAMWZJmzzSNKbIqFlKQRVPn7Nv4eHBqtYFPBE8LR1cCruPvWZJqOgGYUOIi6Esl3tKa4PfQ==</Modulus><Exponent>AQAB</Exponent><P>04u7uDu++TPIbYdJrZRaV5nraZxyYxSjsqQhb8gxT0Gx4KANnMNG/JytMpbR1K5FEjKK4QnjfjobGSlEgqIRkhNPNVLPExq1Mhg8BoF4XqaoOWH1WykcBxaIhxtJxVPK78fJX4D7vj0cxjWVCixfyKaZ9zXlQRyAFdQoLckRQRk=</P><Q>uAylZ4r7QS+Wp1ufedu91JYRsJoldZUx1IWsuSnhNo3K+YLbmvM+sageV0AgtI66KrZvX3cDjg0sTg9XSxgP29LT55vCTUvr+43JKyRgE+jAhBovgbMz/NjRoTXBZ/a+oP7sG7rWFwPCEY48cbOMnMsdR7y8RjHBcGpbC3y9WgU=</Q><DP>jwmHd03mlie+WNjGJ7kM0PjBJZrj+TymZw71kNijBr0b4g82xQ2A/SOPNIqn/I+NIn3MS9dc3Ce71OqDaXTePpAR2bNRUtCXPfUG+TsnwZAcZRhoRyhnzB8fV4NLAULkD/ddoNbc4Uf/IcJvMP7KESkdJ/toNPtpW9klBbhTk1k=</DP><DQ>eVvtXR8pmcwVXPlvaNzaiWkC9R5PgP8Fwor6X4Yb+Or6YhhFUiD+wAqJJyMj7asHWs69FYfWkj5hbn9zIhMVse+MxvXP40QisNbHRWlQ6Q/akcDqfm155EnbwJ8/jpwHCwXNDmPec4KI3yaY+KhaGbFc90aeJvL8CHI44pQ4Dzk=</DQ><InverseQ>uACqW9edBJX7NC+ewVyaBg5doQx6S4Af4Y5B/0ryvRjROIDhPb4ALq7ajsHZpYWXXJlfFmAtabx9kcy/GJZUP6A0YPKMjspXQmHDI5cTKEs/sAP2D+KFDWH9t9WlwXwvL01tM9oIQFkaPN5G6gVORRwX5r4HrhYsHYrFnuRPOdE=</InverseQ><D>AAMedQTcJz0Ww7LYt/ZQt309pN8fUI/NZ25v7Y9dqZbsnRMJjnXuwwGZQc0CqCwqL5msa0XQtzYIZOIjTnHpPf3NorbU7pIomJbAECdNe48R3LZGjYksII/f3eUAsL8b0p0sqhgEW08BjtHuSyeOFd5Bxs/Fj3CNmDRMEeMXyheXghEA7W5njERukWOi9uiv0x0808w3oWFy4HoQt1zSILpGXF2o7fXcWgtPpBB/D0mT2oLrUlviRKBea3u4hA+hn2dHZ906ZPIAUdnZaMw0kNYIABJyfbRzdsr38nPsKx47FxG4uQ660Q+KEfG24+GPDsBnGJbzk5BFC/LUSVwi+Q==</D></RSAKeyValue>";
        private const int MaxConnections = 100;

        /// <summary>FriendRow.Status, sent as its integer.</summary>
        private enum Status { OFFLINE, IN_MENU, IN_QUEUE, IN_GAME }

        private class Account
        {
            public string Name;
            public Session Session;
            public readonly HashSet<string> Friends = new HashSet<string>();
            /// <summary>Names that asked to be friends and have no answer yet.</summary>
            public readonly HashSet<string> Requests = new HashSet<string>();
        }

        private class Session
        {
            public int Connection;
            public string Nonce;
            public Account Account;
            public Status Status = Status.IN_MENU;
            public string Queue;
            public DateTime QueuedAt;
            public Challenge Challenge;
        }

        private class Challenge
        {
            public Session From, To;
            public bool Accepted;
            public readonly HashSet<Session> Ready = new HashSet<Session>();
        }

        private readonly int port;
        private readonly Func<string, string> nameForSession;
        private readonly string matchAddress;
        private readonly int matchPort;
        private readonly Dictionary<int, Session> sessions = new Dictionary<int, Session>();
        private readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
        private readonly Dictionary<string, List<Session>> queues = new Dictionary<string, List<Session>>();
        private readonly RSACryptoServiceProvider key = new RSACryptoServiceProvider();
        private int hostId, channelId, lastMatchId;
        private Thread thread;
        private volatile bool running;

        public Matchmaker(int port, Func<string, string> nameForSession, string matchAddress, int matchPort)
        {
            this.port = port;
            this.nameForSession = nameForSession;
            this.matchAddress = matchAddress;
            this.matchPort = matchPort;
            key.FromXmlString(PrivateKey);
        }

        public void Start()
        {
            NetworkTransport.Init();
            var config = new ConnectionConfig();
            channelId = config.AddChannel(QosType.ReliableFragmented);
            hostId = NetworkTransport.AddHost(new HostTopology(config, MaxConnections), port);
            running = true;
            thread = new Thread(Run) { IsBackground = true, Name = "Matchmaker" };
            thread.Start();
        }

        /// <summary>Closes every connection, which the clients see as a lost link; friendships are kept.</summary>
        public void Stop()
        {
            running = false;
            thread.Join();
            NetworkTransport.RemoveHost(hostId);
            sessions.Clear();
            queues.Clear();
            foreach (var account in accounts.Values) account.Session = null;
        }

        private void Run()
        {
            var buffer = new byte[1024];
            while (running)
            {
                var type = NetworkTransport.ReceiveFromHost(hostId, out int connection, out _, buffer, buffer.Length, out int size, out _);
                try
                {
                    switch (type)
                    {
                        case NetworkEventType.ConnectEvent:
                            var session = sessions[connection] = new Session { Connection = connection, Nonce = RandomNumberGenerator.GetInt32(1, int.MaxValue).ToString() };
                            Send(session, "nonce", ("nonce", session.Nonce));
                            break;
                        case NetworkEventType.DataEvent:
                            if (sessions.TryGetValue(connection, out session)) Handle(session, buffer.Take(size).ToArray());
                            break;
                        case NetworkEventType.DisconnectEvent:
                            if (sessions.Remove(connection, out session)) LogOut(session);
                            break;
                        default:
                            MatchLonePlayers();
                            Thread.Sleep(1);
                            break;
                    }
                }
                catch (Exception e) { UnityEngine.Debug.LogException(e); }
            }
        }

        private void Handle(Session s, byte[] data)
        {
            JSONNode request;
            try { request = JSON.Parse(Encoding.UTF8.GetString(key.Decrypt(data, false))); }
            catch (CryptographicException) { return; }
            if (request == null) return;
            if (request["code"] == "login")
            {
                if (s.Account == null) LogIn(s, request["token"], request["nonce"]);
                return;
            }
            if (s.Account == null) return;
            // Requests come only from the menu, so a player still marked in game is back from it.
            if (s.Status == Status.IN_GAME) SetStatus(s, Status.IN_MENU);
            switch ((string)request["code"])
            {
                case "queue":
                    Enqueue(s, request["queue"]);
                    break;
                case "dequeue":
                    Release(s);
                    Send(s, "dequeue_ok");
                    SetStatus(s, Status.IN_MENU);
                    break;
                case "f_i":
                    Invite(s.Account, request["name"]);
                    break;
                case "f_r":
                    Unfriend(s.Account, request["name"]);
                    break;
                case "f_c":
                    ChallengeFriend(s, request["name"]);
                    break;
                case "f_cc":
                    if (s.Challenge != null) EndChallenge(s.Challenge);
                    break;
                case "f_cr":
                    Ready(s);
                    break;
            }
        }

        /// <summary>
        /// A nonce is good once and only on the connection it was given to, so a recorded login
        /// cannot be replayed; a failed login is disconnected, a repeated one ignored. A login of an account online elsewhere takes it over; the older
        /// connection is told and stays open, logged out, so its client does not log in again.
        /// </summary>
        private void LogIn(Session s, string token, string nonce)
        {
            var name = s.Nonce != null && nonce == s.Nonce ? nameForSession(token) : null;
            s.Nonce = null;
            if (string.IsNullOrEmpty(name))
            {
                sessions.Remove(s.Connection);
                NetworkTransport.Disconnect(hostId, s.Connection, out _);
                return;
            }
            if (!accounts.TryGetValue(name, out var account)) accounts[name] = account = new Account { Name = name };
            if (account.Session != null)
            {
                Release(account.Session);
                Send(account.Session, "other_dev_login");
                account.Session.Account = null;
            }
            s.Account = account;
            account.Session = s;
            Send(s, "login_ok");
            foreach (var friend in account.Friends) Tell(account, accounts[friend]);
            foreach (var requester in account.Requests) Send(s, "f_r", ("name", requester));
            SetStatus(s, Status.IN_MENU);
        }

        private void LogOut(Session s)
        {
            if (s.Account == null) return;
            Release(s);
            s.Account.Session = null;
            Announce(s.Account);
        }

        /// <summary>Solo queues are played against the match server's side, so one player makes a match.</summary>
        private void Enqueue(Session s, string queue)
        {
            Release(s);
            if (!queues.TryGetValue(queue, out var waiting)) queues[queue] = waiting = new List<Session>();
            waiting.Add(s);
            s.Queue = queue;
            s.QueuedAt = DateTime.UtcNow;
            Send(s, "queue_ok");
            SetStatus(s, Status.IN_QUEUE);
            var size = queue.StartsWith("solo_") ? 1 : 2;
            if (waiting.Count < size) return;
            var players = waiting.Take(size).ToList();
            foreach (var p in players)
            {
                Release(p);
                Send(p, "dequeue_ok");
            }
            StartMatch(players, queue);
        }

        /// <summary>How long a player waits in a two-player queue before it is matched alone, against
        /// the match server's side.</summary>
        public TimeSpan LoneWait = TimeSpan.FromSeconds(5);

        private void MatchLonePlayers()
        {
            foreach (var waiting in queues.Values)
                if (waiting.Count == 1 && DateTime.UtcNow - waiting[0].QueuedAt > LoneWait)
                {
                    var alone = waiting[0];
                    var queue = alone.Queue;
                    Release(alone);
                    Send(alone, "dequeue_ok");
                    StartMatch(new[] { alone }, queue);
                    return;
                }
        }

        /// <summary>The match types, by the last digit of a match id: the match server in each game
        /// reads from the id what kind of match to set up.</summary>
        public static readonly string[] MatchTypes = { "normal", "ranked", "solo_skeletons", "solo_bots", "challenge" };

        public static string MatchType(int matchId)
        {
            return MatchTypes[Math.Abs(matchId) % 10 % MatchTypes.Length];
        }

        private void StartMatch(IEnumerable<Session> players, string type)
        {
            var id = ++lastMatchId * 10 + Math.Max(0, Array.IndexOf(MatchTypes, type));
            foreach (var p in players)
            {
                Send(p, "match", ("address", matchAddress), ("port", matchPort), ("match_Id", id));
                SetStatus(p, Status.IN_GAME);
            }
        }

        /// <summary>Takes a player out of its queue and ends its challenge.</summary>
        private void Release(Session s)
        {
            if (s.Queue != null) queues[s.Queue].Remove(s);
            s.Queue = null;
            if (s.Challenge != null) EndChallenge(s.Challenge);
        }

        /// <summary>
        /// Inviting a player who already asked accepts, and both see each other's status. An unknown
        /// name (an account that has not logged in here) gets no answer: the client has none to show.
        /// </summary>
        private void Invite(Account a, string name)
        {
            if (name == a.Name || a.Friends.Contains(name) || !accounts.TryGetValue(name, out var other)) return;
            if (a.Requests.Remove(name))
            {
                a.Friends.Add(name);
                other.Friends.Add(a.Name);
                Tell(a, other);
                Tell(other, a);
            }
            else if (other.Requests.Add(a.Name) && other.Session != null) Send(other.Session, "f_r", ("name", a.Name));
        }

        /// <summary>Declines or withdraws a request, or ends a friendship: OFFLINE drops the friend's row.</summary>
        private void Unfriend(Account a, string name)
        {
            if (!accounts.TryGetValue(name, out var other)) return;
            a.Requests.Remove(name);
            other.Requests.Remove(a.Name);
            if (!a.Friends.Remove(name)) return;
            other.Friends.Remove(a.Name);
            if (a.Session != null) Send(a.Session, "f_sc", ("name", name), ("s", (int)Status.OFFLINE));
            if (other.Session != null) Send(other.Session, "f_sc", ("name", a.Name), ("s", (int)Status.OFFLINE));
        }

        /// <summary>
        /// Challenging back the friend who challenged accepts. A new challenge needs both players in
        /// the menu and free; otherwise the challenger is told it was cancelled.
        /// </summary>
        private void ChallengeFriend(Session s, string name)
        {
            var c = s.Challenge;
            if (c != null)
            {
                if (c.To != s || c.Accepted || c.From.Account.Name != name) return;
                c.Accepted = true;
                Send(c.From, "f_ca");
                Send(c.To, "f_ca");
                return;
            }
            var other = accounts.TryGetValue(name, out var account) ? account.Session : null;
            if (other == null || other.Challenge != null || !s.Account.Friends.Contains(name) || s.Status != Status.IN_MENU || other.Status != Status.IN_MENU)
            {
                Send(s, "f_cc");
                return;
            }
            s.Challenge = other.Challenge = new Challenge { From = s, To = other };
            Send(s, "f_cs");
            Send(other, "f_c", ("name", s.Account.Name));
        }

        private void Ready(Session s)
        {
            var c = s.Challenge;
            if (c == null || !c.Accepted) return;
            c.Ready.Add(s);
            if (c.Ready.Count < 2) return;
            c.From.Challenge = c.To.Challenge = null;
            StartMatch(new[] { c.From, c.To }, "challenge");
        }

        private void EndChallenge(Challenge c)
        {
            c.From.Challenge = c.To.Challenge = null;
            Send(c.From, "f_cc");
            Send(c.To, "f_cc");
        }

        private void SetStatus(Session s, Status status)
        {
            s.Status = status;
            Announce(s.Account);
        }

        /// <summary>Tells an account's friends its status.</summary>
        private void Announce(Account a)
        {
            foreach (var friend in a.Friends) Tell(accounts[friend], a);
        }

        /// <summary>Tells an account, if online, the status of another.</summary>
        private void Tell(Account to, Account about)
        {
            if (to.Session != null) Send(to.Session, "f_sc", ("name", about.Name), ("s", (int)(about.Session?.Status ?? Status.OFFLINE)));
        }

        private void Send(Session to, string code, params (string key, JSONNode value)[] fields)
        {
            var message = new JSONClass();
            message["code"] = code;
            foreach (var field in fields) message[field.key] = field.value;
            var bytes = Encoding.UTF8.GetBytes(message.ToString());
            NetworkTransport.Send(hostId, to.Connection, channelId, bytes, bytes.Length, out _);
        }
    }
}
