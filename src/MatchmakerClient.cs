/*
 * Keeps one long-lived matchmaker connection over Unity's low-level NetworkTransport and drives
 * login, queueing, match hand-off and friend events through it. Connect opens a host and a
 * connection. Update polls one event per frame and passes data messages to HandleDataEvent, which
 * answers the server's nonce with a login and reacts to the other codes. Outgoing messages are
 * JSON encrypted with the embedded RSA public key, while incoming ones are read as plain UTF-8
 * JSON. The retry counter ties Connect, OnDisconnect and Update together: a dropped link gets up
 * to three connection attempts before the player is told, and a successful relogin rejoins the
 * last queue.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using System.Text;
using System.Security.Cryptography;
using SimpleJSON;

public class MatchmakerClient : BaseBehaviour
{
    /// <summary>
    /// Queue names passed to Enqueue and sent unchanged.
    /// </summary>
    public static class MatchmakerQueues
    {
        public const string NORMAL = "normal";
        public const string RANKED = "ranked";
        public const string FEATURED = "featured";

        public const string SOLO_SKELETONS = "solo_skeletons";
        public const string SOLO_BOTS = "solo_bots";

    }

    /// <summary>
    /// Some values repeat in MatchmakerResponseCodes but mean different things by direction: an
    /// outgoing "f_r" removes a friend, while an incoming "f_r" is a friend request.
    /// </summary>
    private static class MatchmakerRequestCodes
    {
        public const string LOGIN = "login";
        public const string QUEUE = "queue";
        public const string DEQUEUE = "dequeue";

        public const string FRIEND_INVITE = "f_i";
        public const string FRIEND_REMOVE = "f_r";
        public const string FRIEND_CHALLENGE = "f_c";
        public const string FRIEND_CHALLENGE_CANCEL = "f_cc";
        public const string FRIEND_CHALLENGE_READY = "f_cr";
    }

    private static class MatchmakerRequestFields
    {
        public const string CODE = "code";
        public const string NONCE = "nonce";
        public const string TOKEN = "token";
        public const string QUEUE = "queue";
        public const string NAME = "name";
    }

    private static class MatchmakerResponseCodes
    {
        public const string LOGIN_OK = "login_ok";
        public const string NONCE = "nonce";
        public const string QUEUE_OK = "queue_ok";
        public const string DEQUEUE_OK = "dequeue_ok";
        public const string MATCH = "match";
        public const string OTHER_DEVICE_LOGIN = "other_dev_login";

        public const string FRIEND_REQUEST = "f_r";
        public const string FRIEND_CHALLENGE = "f_c";
        public const string FRIEND_CHALLENGE_CANCELED = "f_cc";
        public const string FRIEND_CHALLENGE_SENT = "f_cs";
        public const string FRIEND_CHALLENGE_ACCEPTED = "f_ca";

        public const string FRIEND_STATUS_CHANGE = "f_sc";
    }

    /// <summary>
    /// Keys are matched exactly, so "match_Id" must keep its casing.
    /// </summary>
    private static class MatchmakerResponseFields
    {
        public const string CODE = "code";
        public const string NONCE = "nonce";
        public const string ADDRESS = "address";
        public const string PORT = "port";
        public const string MATCH_ID = "match_Id";
        public const string NAME = "name";
        public const string STATUS = "s";
    }

    /// <summary>
    /// Loaded once in OnAwake and used only to encrypt.
    /// </summary>
    private RSACryptoServiceProvider rsaKey;
    private static MatchmakerClient instance;
    private int hostId;
    private int connectionId;
    private ConnectionConfig config;
    private HostTopology hostTopology;
    /// <summary>
    /// Set by Connect from its single ReliableFragmented channel, so messages get reliable delivery
    /// and can be split across packets.
    /// </summary>
    private byte channelId;
    /// <summary>
    /// Last nonce from the server, echoed back in the login message.
    /// </summary>
    private int nonce;
    private int port = 8888;
    /// <summary>
    /// Holds public key parameters only, so this client can encrypt but not decrypt.
    /// </summary>
    private string xmlRSAKey = "<RSAKeyValue><Modulus>mBbiJ9ejSMMyl7LSGgi5hAZ/YlI5vJCdrx22uP6ofiJJE4x5zrWDHcOx9KibNEI9sADxL/9u/+y+9V6WU7/7PyrD5gcf06aeWgdpBaUd0ctjEuhYVCBUkl4NHjTnlK4K20qG/KhAo/l9ne0ou6otBID3Ju2QZw3byfT8yvxqjIBWW/9NXQJbJW9tr+412P796eHe+9FLJ5jxP12rhipvyr4d8yhiJjNgfX86oK9ygKSWlMFaQcirQcOQxY+SU5gaQtzaxFTWkkyUKCpFAMWZJmzzSNKbIqFlKQRVPn7Nv4eHBqtYFPBE8LR1cCruPvWZJqOgGYUOIi6Esl3tKa4PfQ==</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
    private bool loggedIn;
    /// <summary>
    /// True from a successful Connect call until OnDisconnect; it does not wait for the transport's
    /// connect event.
    /// </summary>
    private bool connected;
    /// <summary>
    /// Connection attempts left. Connect refills it to RETRIES when it is zero and spends one per
    /// call, LOGIN_OK refills it, and Disconnect zeroes it.
    /// </summary>
    private int retry;
    private const int RETRIES = 3;
    /// <summary>
    /// Remembered by Enqueue so a relogin can rejoin the same queue.
    /// </summary>
    private string lastQueueUsed;

    private Dictionary<string, FriendRow.Status> friendToStatus;

    public bool IsLoggedIn
    {
        get
        {
            return loggedIn;
        }
        private set
        {
            loggedIn = value;
            // Clearing login also clears IsInQueue. During a reconnect IsLoggedIn stays true, so
            // IsInQueue survives and LOGIN_OK can re-enqueue.
            if (!loggedIn) IsInQueue = false;
        }
    }

    public Dictionary<string, FriendRow.Status> FriendStatuses
    {
        get
        {
            // Returns a copy, so callers cannot change the stored statuses.
            return new Dictionary<string, FriendRow.Status>(friendToStatus);
        }
    }

    public bool IsInQueue { get; private set; }

    public bool IsReconnecting
    {
        get
        {
            // True after a dropped link while still logged in, until LOGIN_OK sets retry back to
            // RETRIES; during that window Enqueue and Dequeue send nothing.
            return IsLoggedIn && retry < RETRIES;
        }
    }

    protected override void OnAwake()
    {
        base.OnAwake();

        // A later copy destroys its own GameObject, so the first one stays the only instance.
        if (instance != null)
        {
            Destroy(this.gameObject);
            return;
        }

        instance = this;
        rsaKey = new RSACryptoServiceProvider();
        // Keeps the imported key out of the machine's key store.
        rsaKey.PersistKeyInCsp = false;
        rsaKey.FromXmlString(xmlRSAKey);
        friendToStatus = new Dictionary<string, FriendRow.Status>();
        DontDestroyOnLoad(gameObject);
    }

    protected override void OnStart()
    {
        base.OnStart();

        NetworkTransport.Init();
    }

    private string host
    {
        get
        {
            switch (DebugUtils.CurrentBuildType)
            {
                case DebugUtils.BuildType.OFFLINE:
                    return "127.0.0.1";
                case DebugUtils.BuildType.LAN:
                    return DebugUtils.lanAddress;
                case DebugUtils.BuildType.ONLINE:
                default:
                    return "203.0.113.10";
            }
        }
    }

    public static MatchmakerClient Instance
    {
        get
        {
            return instance;
        }
    }

    protected virtual void Update()
    {
        int recHostId;
        int recConnectionId;
        int recChannelId;
        int bufferSize = 1024;
        byte[] recBuffer = new byte[bufferSize];

        int dataSize = 1024;
        int receivedSize;
        byte error;

        if (!NetworkTransport.IsStarted)
        {
            NetworkTransport.Init();
            return;
        }

        // While disconnected, Update calls Connect every frame until retry runs out.
        if (!connected)
        {
            if (retry > 0)
            {
                Connect();
            }
            return;
        }

        // Pulls at most one event per frame from this host.
        NetworkEventType recData = NetworkTransport.ReceiveFromHost(
            hostId,
            out recConnectionId,
            out recChannelId,
            recBuffer,
            dataSize,
            out receivedSize,
            out error
        );

        NetworkError networkError = (NetworkError)error;

        if (networkError != NetworkError.Ok)
        {
            Debug.LogError(string.Format("Error recieving event: {0} with recHostId: {1}, recConnectionId: {2}, recChannelId: {3}", networkError, hostId, recConnectionId, recChannelId));
            // A failed or timed-out link still ends in its disconnect.
            if (recData != NetworkEventType.DisconnectEvent) return;
        }
        // Copies only the received bytes, so stale data left in the buffer is not decoded.
        byte[] buffer = new byte[receivedSize];
        for (int i = 0; i < receivedSize; i++)
        {
            buffer[i] = recBuffer[i];
        }
        switch (recData)
        {
            case NetworkEventType.DataEvent:
                // Incoming data is plain UTF-8 JSON; only outgoing messages are encrypted.
                HandleDataEvent(JSON.Parse(Decode(buffer)));
                break;
            case NetworkEventType.ConnectEvent:
                Debug.Log(string.Format("incoming connection event received with connectionId: {0}, recHostId: {1}, recChannelId: {2}", recConnectionId, hostId, recChannelId));
                break;
            case NetworkEventType.DisconnectEvent:
                OnDisconnect();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Setting retry to zero makes OnDisconnect report the loss and clear login, and stops Update
    /// from reconnecting. OnDisconnect also removes the host.
    /// </summary>
    public void Disconnect()
    {
        retry = 0;
        OnDisconnect();
    }

    /// <summary>
    /// Called after a failed Connect, on a disconnect event, and from Disconnect. With attempts
    /// left it stays quiet and keeps IsLoggedIn, so Update reconnects and IsReconnecting turns
    /// true. At zero it warns the player and clears login.
    /// </summary>
    private void OnDisconnect()
    {
        if(retry == 0)
        {
            LoginStatusController.Instance.ReportLoginFinished(false);
            LoginStatusController.Instance.SetWarning("You were disconnected from the server");
        }
        IsLoggedIn = retry > 0 && IsLoggedIn;
        connected = false;
        // The next attempt adds a host of its own.
        NetworkTransport.RemoveHost(hostId);
    }

    private void HandleDataEvent(JSONNode data)
    {
        Debug.Log("MSG FROM MATCHMAKER " + data.ToString());
        // Same key as MatchmakerResponseFields.CODE.
        string code = data["code"];
        switch (code)
        {
            // Login handshake: the server first sends a nonce, and the login message returns it
            // with the session token; for example, nonce 42 goes back as the string "42".
            case MatchmakerResponseCodes.NONCE:
                nonce = data["nonce"].AsInt;
                JSONClass sendData = new JSONClass();
                byte outError;

                sendData[MatchmakerRequestFields.CODE] = MatchmakerRequestCodes.LOGIN;
                sendData[MatchmakerRequestFields.TOKEN] = PlayerInfo.Instance.SessionToken;
                sendData[MatchmakerRequestFields.NONCE] = nonce.ToString();

                var msg = Encrypt(sendData.ToString());

                Debug.Log("SENDING " + MatchmakerRequestCodes.LOGIN);
                NetworkTransport.Send(hostId, connectionId, channelId, msg, msg.Length, out outError);
                break;
            case MatchmakerResponseCodes.LOGIN_OK:
                // Refilling retry ends IsReconnecting, which Enqueue requires, so it must happen
                // before the re-enqueue below.
                retry = RETRIES;
                IsLoggedIn = true;
                LoginStatusController.Instance.ReportLoginFinished(true);
                // IsInQueue is only still true here after a reconnect, so this rejoins the queue
                // that was active before the drop.
                if (IsInQueue)
                {
                    Enqueue(lastQueueUsed);
                }
                break;
            case MatchmakerResponseCodes.QUEUE_OK:
                IsInQueue = true;
                break;
            case MatchmakerResponseCodes.DEQUEUE_OK:
                IsInQueue = false;
                break;
            case MatchmakerResponseCodes.MATCH:
                // The match server's address and port go to NetworkManager, and StartClient then
                // joins the game there.
                string matchAddress = data[MatchmakerResponseFields.ADDRESS];
                NetworkManager.singleton.networkAddress = matchAddress.Trim();
                NetworkManager.singleton.networkPort = data[MatchmakerResponseFields.PORT].AsInt;
                PlayerInfo.Instance.MatchId = data[MatchmakerResponseFields.MATCH_ID].AsInt;

                Debug.Log("Connecting to \"" + NetworkManager.singleton.networkAddress + "\" " + data[MatchmakerResponseFields.PORT].AsInt);
                NetworkManager.singleton.StartClient();
                break;
            case MatchmakerResponseCodes.FRIEND_CHALLENGE_SENT:
                WaitingForChallengeResponseWindowController.Instance.Show();
                break;
            case MatchmakerResponseCodes.FRIEND_CHALLENGE_CANCELED:
                WaitingForChallengeResponseWindowController.Instance.Hide();
                ChallengeWindowController.Instance.Hide();
                ChallengeFriendCharacterSelectionController.Instance.Hide();
                WaitingForFriendWindowController.Instance.Hide();
                break;
            case MatchmakerResponseCodes.FRIEND_CHALLENGE_ACCEPTED:
                ChallengeFriendCharacterSelectionController.Instance.Show();
                break;
            case MatchmakerResponseCodes.FRIEND_CHALLENGE:
                ChallengeWindowController.Instance.Show(data[MatchmakerResponseFields.NAME]);
                break;
            case MatchmakerResponseCodes.FRIEND_REQUEST:
                FriendList.Instance.ShowFriendRequest(data[MatchmakerResponseFields.NAME]);
                break;
            case MatchmakerResponseCodes.FRIEND_STATUS_CHANGE:
                // The status arrives as an integer and is cast straight to FriendRow.Status; it is
                // both stored and pushed to the friend list.
                friendToStatus[data[MatchmakerResponseFields.NAME]] = (FriendRow.Status)data[MatchmakerResponseFields.STATUS].AsInt;
                FriendList.Instance.ChangeFriendStatus(data[MatchmakerResponseFields.NAME], (FriendRow.Status)data[MatchmakerResponseFields.STATUS].AsInt);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Each call spends one attempt. Starting from retry 0, the first call sets 3 and uses one,
    /// leaving 2. Two more failed calls bring it to 0, and the third failure's OnDisconnect reports
    /// the loss.
    /// </summary>
    public void Connect()
    {
        if (connected)
        {
            return;
        }
        if (retry == 0)
        {
            retry = RETRIES;
        }
        retry--;
        config = new ConnectionConfig();
        channelId = config.AddChannel(QosType.ReliableFragmented);
        // One connection per host; each Connect adds a new host, and OnDisconnect removes it.
        hostTopology = new HostTopology(config, 1);
        hostId = NetworkTransport.AddHost(hostTopology);
        byte error;
        // An Ok result only means the connect was started; the login continues when the server's
        // nonce message arrives.
        connectionId = NetworkTransport.Connect(hostId, host, port, 0, out error);
        NetworkError networkError = (NetworkError)error;
        if (networkError != NetworkError.Ok)
        {
            Debug.LogError(string.Format("Unable to connect to {0}:{1}, Error: {2}", host, port, networkError));
            OnDisconnect();
            return;
        }
        else
        {
            connected = true;
            LoginStatusController.Instance.ReportLoginStarted();
        }
        Debug.Log(string.Format("Connected to {0}:{1} with hostId: {2}, connectionId: {3}, channelId: {4},", host, port, hostId, connectionId, channelId));
    }

    public void Enqueue(string queue)
    {
        // Nothing is sent before login or while a reconnect is pending, and the queue name is not
        // remembered in that case.
        if (!IsLoggedIn || IsReconnecting)
        {
            return;
        }
        byte error;
        JSONClass data = new JSONClass();

        data[MatchmakerRequestFields.CODE] = MatchmakerRequestCodes.QUEUE;
        data[MatchmakerRequestFields.QUEUE] = queue;


        var msg = Encrypt(data.ToString());
        // IsInQueue is set by the server's QUEUE_OK reply, not by this call.
        lastQueueUsed = queue;

        NetworkTransport.Send(hostId, connectionId, channelId, msg, msg.Length, out error);
    }

    public void Dequeue()
    {
        if (!IsLoggedIn || IsReconnecting)
        {
            return;
        }
        byte error;
        JSONClass data = new JSONClass();

        data[MatchmakerRequestFields.CODE] = MatchmakerRequestCodes.DEQUEUE;

        var msg = Encrypt(data.ToString());

        NetworkTransport.Send(hostId, connectionId, channelId, msg, msg.Length, out error);
    }

    /// <summary>
    /// The friend messages are sent without the login and reconnect checks that Enqueue and Dequeue
    /// make.
    /// </summary>
    public void InviteFriend(string name)
    {
        byte error;
        JSONClass data = new JSONClass();

        data[MatchmakerRequestFields.CODE] = MatchmakerRequestCodes.FRIEND_INVITE;
        data[MatchmakerRequestFields.NAME] = name;

        var msg = Encrypt(data.ToString());
        NetworkTransport.Send(hostId, connectionId, channelId, msg, msg.Length, out error);
    }

    public void RemoveFriend(string name)
    {
        byte error;
        JSONClass data = new JSONClass();

        data[MatchmakerRequestFields.CODE] = MatchmakerRequestCodes.FRIEND_REMOVE;
        data[MatchmakerRequestFields.NAME] = name;

        var msg = Encrypt(data.ToString());
        NetworkTransport.Send(hostId, connectionId, channelId, msg, msg.Length, out error);
    }

    public void ChallengeFriend(string name)
    {
        byte error;
        JSONClass data = new JSONClass();

        data[MatchmakerRequestFields.CODE] = MatchmakerRequestCodes.FRIEND_CHALLENGE;
        data[MatchmakerRequestFields.NAME] = name;

        var msg = Encrypt(data.ToString());
        NetworkTransport.Send(hostId, connectionId, channelId, msg, msg.Length, out error);
    }

    public void CancelChallenge()
    {
        byte error;
        JSONClass data = new JSONClass();

        data[MatchmakerRequestFields.CODE] = MatchmakerRequestCodes.FRIEND_CHALLENGE_CANCEL;

        var msg = Encrypt(data.ToString());
        NetworkTransport.Send(hostId, connectionId, channelId, msg, msg.Length, out error);
    }

    public void ChallengeReady()
    {
        byte error;
        JSONClass data = new JSONClass();

        data[MatchmakerRequestFields.CODE] = MatchmakerRequestCodes.FRIEND_CHALLENGE_READY;

        var msg = Encrypt(data.ToString());
        NetworkTransport.Send(hostId, connectionId, channelId, msg, msg.Length, out error);
    }

    //Encrypted with RSA Crypto Key

    private byte[] Encrypt(string msg)
    {
        // false selects PKCS#1 v1.5 padding rather than OAEP, and the whole message is encrypted
        // as one RSA block, so each JSON message must fit within a single block for this key size.
        return rsaKey.Encrypt(Encoding.UTF8.GetBytes(msg), false);
    }

    private string Decode(byte[] msg)
    {
        // No decryption happens here; the server's replies are read as plain text.
        return Encoding.UTF8.GetString(msg);
    }
}
