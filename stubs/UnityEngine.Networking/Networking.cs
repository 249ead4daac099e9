// Stand-in for UNet's high-level API, in-process: NetworkServer.Listen registers a server in this
// process; NetworkManager.StartClient connects to the one listening at networkPort as a local client
// (Unity's host mode), and with none there the client is told it is disconnected. Spawned objects
// get OnStartServer, then, once the local client is connected, OnStartClient, OnStartAuthority (only
// for objects spawned with the local client's authority) and OnStartLocalPlayer. Commands, RPCs and
// SyncVars need no wire format: the game's classes carry the members UNet's weaver would write.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Networking
{
    [AttributeUsage(AttributeTargets.Field)] public class SyncVarAttribute : Attribute { public string hook; }
    [AttributeUsage(AttributeTargets.Method)] public class CommandAttribute : Attribute { public int channel; }
    [AttributeUsage(AttributeTargets.Method)] public class ClientRpcAttribute : Attribute { public int channel; }
    [AttributeUsage(AttributeTargets.Method)] public class TargetRpcAttribute : Attribute { public int channel; }
    [AttributeUsage(AttributeTargets.Method)] public class ServerAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public class ServerCallbackAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public class ClientAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public class ClientCallbackAttribute : Attribute { }

    public struct NetworkInstanceId
    {
        public uint Value;
        public override string ToString() { return Value.ToString(); }
    }

    public class NetworkConnection
    {
        public int connectionId;
        public readonly List<GameObject> playerControllers = new List<GameObject>();
        public NetworkConnection(int connectionId) { this.connectionId = connectionId; }
    }

    public class MsgType
    {
        public const short Connect = 32, Disconnect = 33;
    }

    public class NetworkMessage
    {
        public short msgType;
        public NetworkConnection conn;
    }

    public delegate void NetworkMessageDelegate(NetworkMessage netMsg);

    public sealed class NetworkIdentity : MonoBehaviour
    {
        public NetworkInstanceId netId { get; internal set; }
        public bool isServer { get; internal set; }
        public bool isClient { get; internal set; }
        public bool isLocalPlayer { get; internal set; }
        public bool hasAuthority { get; internal set; }
        public NetworkConnection connectionToClient { get; internal set; }
        public NetworkConnection clientAuthorityOwner { get; internal set; }
    }

    [RequireComponent(typeof(NetworkIdentity))]
    public class NetworkBehaviour : MonoBehaviour
    {
        public NetworkIdentity netIdentity { get { return GetComponent<NetworkIdentity>(); } }
        public bool isServer { get { return netIdentity.isServer; } }
        public bool isClient { get { return netIdentity.isClient; } }
        public bool isLocalPlayer { get { return netIdentity.isLocalPlayer; } }
        public bool hasAuthority { get { return netIdentity.hasAuthority; } }
        public NetworkInstanceId netId { get { return netIdentity.netId; } }
        public NetworkConnection connectionToClient { get { return netIdentity.connectionToClient; } }

        public virtual void OnStartServer() { }
        public virtual void OnStartClient() { }
        public virtual void OnStartLocalPlayer() { }
        public virtual void OnStartAuthority() { }
        public virtual void OnNetworkDestroy() { }
    }

    /// <summary>A list of bools kept in step between server and clients (one process here).</summary>
    public class SyncListBool : List<bool> { }

    public static class NetworkServer
    {
        private static readonly Dictionary<short, NetworkMessageDelegate> handlers = new Dictionary<short, NetworkMessageDelegate>();
        private static readonly List<NetworkIdentity> spawned = new List<NetworkIdentity>();
        private static uint nextNetId = 1;

        public static bool active { get; private set; }
        public static int listenPort { get; private set; }
        public static bool localClientActive { get { return LocalConnection != null; } }
        public static NetworkConnection LocalConnection { get; private set; }
        public static List<NetworkConnection> connections
        {
            get { return LocalConnection == null ? new List<NetworkConnection>() : new List<NetworkConnection> { LocalConnection }; }
        }
        public static IEnumerable<NetworkIdentity> objects { get { return spawned.Where(i => i != null); } }

        /// <summary>
        /// No socket is opened, so this always succeeds. UNet's Listen binds the port and returns
        /// false when it cannot.
        /// </summary>
        public static bool Listen(int serverPort)
        {
            active = true;
            listenPort = serverPort;
            return true;
        }

        public static void RegisterHandler(short msgType, NetworkMessageDelegate handler) { handlers[msgType] = handler; }

        public static void Shutdown()
        {
            if (LocalConnection != null) DisconnectLocalClient();
            foreach (var identity in objects.ToList()) Destroy(identity.gameObject);
            spawned.Clear();
            handlers.Clear();
            active = false;
        }

        public static void Spawn(GameObject obj) { Spawn(obj, null, false); }

        public static bool SpawnWithClientAuthority(GameObject obj, NetworkConnection conn) { Spawn(obj, conn, false); return true; }

        public static bool SpawnWithClientAuthority(GameObject obj, GameObject player) { Spawn(obj, player.GetComponent<NetworkIdentity>().connectionToClient, false); return true; }

        public static bool AddPlayerForConnection(NetworkConnection conn, GameObject player, short playerControllerId)
        {
            conn.playerControllers.Add(player);
            Spawn(player, conn, true);
            return true;
        }

        private static void Spawn(GameObject obj, NetworkConnection owner, bool isPlayer)
        {
            var identity = obj.GetComponent<NetworkIdentity>();
            // A spawn without a NetworkIdentity throws here. UNet logs an error and skips the
            // spawn.
            if (identity == null) throw new InvalidOperationException("SpawnObject " + obj.name + " has no NetworkIdentity.");
            identity.netId = new NetworkInstanceId { Value = nextNetId++ };
            identity.isServer = true;
            identity.connectionToClient = owner;
            identity.clientAuthorityOwner = owner;
            identity.isLocalPlayer = isPlayer && owner != null && owner == LocalConnection;
            spawned.Add(identity);
            foreach (var b in obj.GetComponents<NetworkBehaviour>()) b.OnStartServer();
            if (LocalConnection != null) StartOnClient(identity);
        }

        private static void StartOnClient(NetworkIdentity identity)
        {
            identity.isClient = true;
            identity.hasAuthority = identity.clientAuthorityOwner != null && identity.clientAuthorityOwner == LocalConnection;
            var behaviours = identity.GetComponents<NetworkBehaviour>();
            foreach (var b in behaviours) b.OnStartClient();
            if (identity.hasAuthority) foreach (var b in behaviours) b.OnStartAuthority();
            if (identity.isLocalPlayer) foreach (var b in behaviours) b.OnStartLocalPlayer();
        }

        public static void Destroy(GameObject obj)
        {
            var identity = obj.GetComponent<NetworkIdentity>();
            if (identity != null && spawned.Remove(identity))
                foreach (var b in obj.GetComponents<NetworkBehaviour>()) b.OnNetworkDestroy();
            Object.Destroy(obj);
        }

        internal static bool ConnectLocalClient(int port)
        {
            if (!active || port != listenPort) return false;
            var spawnedBefore = objects.ToList();
            LocalConnection = new NetworkConnection(0);
            foreach (var identity in spawnedBefore) StartOnClient(identity);
            if (handlers.TryGetValue(MsgType.Connect, out var handler)) handler(new NetworkMessage { msgType = MsgType.Connect, conn = LocalConnection });
            return true;
        }

        internal static void DisconnectLocalClient()
        {
            var conn = LocalConnection;
            LocalConnection = null;
            foreach (var identity in objects) identity.isClient = identity.hasAuthority = identity.isLocalPlayer = false;
            if (conn != null && handlers.TryGetValue(MsgType.Disconnect, out var handler)) handler(new NetworkMessage { msgType = MsgType.Disconnect, conn = conn });
        }
    }

    public class NetworkManager : MonoBehaviour
    {
        public static NetworkManager singleton;
        public string networkAddress = "localhost";
        public int networkPort = 7777;
        /// <summary>The scenes loaded when the client connects and when it stops.</summary>
        public string onlineScene, offlineScene;
        public NetworkConnection clientConnection { get; private set; }

        protected virtual void Awake()
        {
            if (singleton != null && singleton != this)
            {
                Destroy(gameObject);
                return;
            }
            singleton = this;
            DontDestroyOnLoad(gameObject);
        }

        public void StartClient()
        {
            if (string.IsNullOrEmpty(onlineScene) || !NetworkServer.active || NetworkServer.listenPort != networkPort) Connect();
            else Engine.LoadScene(onlineScene, Connect);
        }

        private void Connect()
        {
            if (NetworkServer.ConnectLocalClient(networkPort)) clientConnection = NetworkServer.LocalConnection;
            else OnClientDisconnect(new NetworkConnection(0));
        }

        public void StopClient()
        {
            if (clientConnection == null) return;
            NetworkServer.DisconnectLocalClient();
            clientConnection = null;
            if (!string.IsNullOrEmpty(offlineScene)) Engine.LoadScene(offlineScene);
        }

        /// <summary>The client learns that no match server answered.</summary>
        public virtual void OnClientDisconnect(NetworkConnection conn)
        {
            Debug.Log("Disconnected: no match server listens at " + networkAddress + ":" + networkPort);
        }
    }
}
