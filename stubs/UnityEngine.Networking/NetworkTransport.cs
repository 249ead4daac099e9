// Stand-in for UNet's low-level NetworkTransport: real UDP on loopback. A host is a UDP socket; a
// connection is a handshake (connect, accept), then data datagrams, then a disconnect datagram.
// ReceiveFromHost gives one event a call: Connect, Data, Disconnect or Nothing. A connect that no
// one answers within ConnectTimeout seconds, or that is refused, ends in a Disconnect with the
// Timeout error; a link the other side closes ends in one without an error. One lock covers every
// call, so a server on its own thread and the game's main thread may each use their own host.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace UnityEngine.Networking
{
    public enum QosType { Reliable, Unreliable, ReliableSequenced, ReliableFragmented }

    public enum NetworkEventType { DataEvent, ConnectEvent, DisconnectEvent, Nothing, BroadcastEvent }

    public enum NetworkError { Ok, WrongHost, WrongConnection, WrongChannel, NoResources, BadMessage, Timeout, MessageToLong, WrongOperation, VersionMismatch, CRCMismatch, DNSFailure }

    public class ConnectionConfig
    {
        public readonly List<QosType> Channels = new List<QosType>();
        public byte AddChannel(QosType value) { Channels.Add(value); return (byte)(Channels.Count - 1); }
    }

    public class HostTopology
    {
        public ConnectionConfig DefaultConfig { get; private set; }
        public int MaxDefaultConnections { get; private set; }
        public HostTopology(ConnectionConfig defaultConfig, int maxDefaultConnections)
        {
            DefaultConfig = defaultConfig;
            MaxDefaultConnections = maxDefaultConnections;
        }
    }

    public static class NetworkTransport
    {
        private const byte Hello = 1, Accept = 2, Data = 3, Bye = 4;
        public static float ConnectTimeout = 3;

        private class Connection
        {
            public IPEndPoint Remote;
            public bool Open;
            public DateTime Started;
        }

        private class Host
        {
            public UdpClient Socket;
            public int MaxConnections;
            public int NextId = 1;
            public readonly Dictionary<int, Connection> Connections = new Dictionary<int, Connection>();
            public readonly Queue<(NetworkEventType type, int connection, byte[] data, NetworkError error)> Events = new Queue<(NetworkEventType, int, byte[], NetworkError)>();
        }

        private static readonly Dictionary<int, Host> hosts = new Dictionary<int, Host>();
        private static int nextHostId;
        private static readonly object sync = new object();

        public static bool IsStarted { get; private set; }

        public static void Init() { IsStarted = true; }

        public static void Shutdown()
        {
            lock (sync)
            {
                foreach (var id in hosts.Keys.ToList()) RemoveHost(id);
                IsStarted = false;
            }
        }

        public static int AddHost(HostTopology topology, int port = 0)
        {
            lock (sync)
            {
                // The socket binds to loopback only, so other machines cannot reach the host.
                // UNet's AddHost with no address listens on every interface.
                var socket = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
                // Linux reports a refused datagram as an error on the next receive; that is how a
                // connect to a port no one listens on is seen.
                hosts[nextHostId] = new Host { Socket = socket, MaxConnections = topology.MaxDefaultConnections };
                return nextHostId++;
            }
        }

        public static bool RemoveHost(int hostId)
        {
            lock (sync)
            {
                if (!hosts.TryGetValue(hostId, out var host)) return false;
                foreach (var c in host.Connections.Values.Where(c => c.Open)) SendRaw(host, c.Remote, Bye, null, 0);
                host.Socket.Dispose();
                hosts.Remove(hostId);
                return true;
            }
        }

        public static int Connect(int hostId, string address, int port, int exceptionConnectionId, out byte error)
        {
            lock (sync)
            {
                error = (byte)NetworkError.Ok;
                if (!hosts.TryGetValue(hostId, out var host)) { error = (byte)NetworkError.WrongHost; return 0; }
                if (!IPAddress.TryParse(address, out var ip)) { error = (byte)NetworkError.DNSFailure; return 0; }
                var id = host.NextId++;
                var connection = new Connection { Remote = new IPEndPoint(ip, port), Started = DateTime.UtcNow };
                host.Connections[id] = connection;
                SendRaw(host, connection.Remote, Hello, null, 0);
                return id;
            }
        }

        public static bool Disconnect(int hostId, int connectionId, out byte error)
        {
            lock (sync)
            {
                error = (byte)NetworkError.Ok;
                if (!hosts.TryGetValue(hostId, out var host) || !host.Connections.TryGetValue(connectionId, out var c))
                {
                    error = (byte)NetworkError.WrongConnection;
                    return false;
                }
                SendRaw(host, c.Remote, Bye, null, 0);
                host.Connections.Remove(connectionId);
                return true;
            }
        }

        /// <summary>
        /// channelId is ignored. Each message goes out as one plain UDP datagram with no resend,
        /// whatever QoS its channel has. UNet's reliable channels resend lost messages.
        /// </summary>
        public static bool Send(int hostId, int connectionId, int channelId, byte[] buffer, int size, out byte error)
        {
            lock (sync)
            {
                error = (byte)NetworkError.Ok;
                if (!hosts.TryGetValue(hostId, out var host)) { error = (byte)NetworkError.WrongHost; return false; }
                if (!host.Connections.TryGetValue(connectionId, out var c) || !c.Open) { error = (byte)NetworkError.WrongConnection; return false; }
                SendRaw(host, c.Remote, Data, buffer, size);
                return true;
            }
        }

        public static NetworkEventType ReceiveFromHost(int hostId, out int connectionId, out int channelId, byte[] buffer, int bufferSize, out int receivedSize, out byte error)
        {
            lock (sync)
            {
                // Every event reports channel 0 here. UNet reports the channel the message came
                // on.
                connectionId = channelId = receivedSize = 0;
                error = (byte)NetworkError.Ok;
                if (!hosts.TryGetValue(hostId, out var host)) { error = (byte)NetworkError.WrongHost; return NetworkEventType.Nothing; }
                Poll(host);
                if (host.Events.Count == 0) return NetworkEventType.Nothing;
                var e = host.Events.Dequeue();
                connectionId = e.connection;
                error = (byte)e.error;
                if (e.data != null)
                {
                    if (e.data.Length > bufferSize) { error = (byte)NetworkError.MessageToLong; return NetworkEventType.Nothing; }
                    Array.Copy(e.data, buffer, e.data.Length);
                    receivedSize = e.data.Length;
                }
                return e.type;
            }
        }

        private static void SendRaw(Host host, IPEndPoint to, byte kind, byte[] data, int size)
        {
            var datagram = new byte[size + 1];
            datagram[0] = kind;
            if (size > 0) Array.Copy(data, 0, datagram, 1, size);
            try { host.Socket.Send(datagram, datagram.Length, to); }
            catch (SocketException) { }
        }

        private static void Poll(Host host)
        {
            while (true)
            {
                IPEndPoint from = null;
                byte[] datagram;
                try
                {
                    if (host.Socket.Available == 0) break;
                    datagram = host.Socket.Receive(ref from);
                }
                catch (SocketException)
                {
                    // A refused datagram: every connection not yet open has no one to answer it.
                    foreach (var pair in host.Connections.Where(p => !p.Value.Open).ToList()) Drop(host, pair.Key, NetworkError.Timeout);
                    continue;
                }
                if (datagram.Length == 0) continue;
                var id = host.Connections.FirstOrDefault(p => p.Value.Remote.Equals(from)).Key;
                switch (datagram[0])
                {
                    case Hello:
                        if (id == 0 && host.Connections.Count < host.MaxConnections)
                        {
                            id = host.NextId++;
                            host.Connections[id] = new Connection { Remote = from, Open = true };
                            host.Events.Enqueue((NetworkEventType.ConnectEvent, id, null, NetworkError.Ok));
                        }
                        if (id != 0) SendRaw(host, from, Accept, null, 0);
                        break;
                    case Accept:
                        if (id != 0 && !host.Connections[id].Open)
                        {
                            host.Connections[id].Open = true;
                            host.Events.Enqueue((NetworkEventType.ConnectEvent, id, null, NetworkError.Ok));
                        }
                        break;
                    case Data:
                        if (id != 0) host.Events.Enqueue((NetworkEventType.DataEvent, id, datagram.Skip(1).ToArray(), NetworkError.Ok));
                        break;
                    case Bye:
                        if (id != 0) Drop(host, id, NetworkError.Ok);
                        break;
                }
            }
            foreach (var pair in host.Connections.Where(p => !p.Value.Open && (DateTime.UtcNow - p.Value.Started).TotalSeconds > ConnectTimeout).ToList())
                Drop(host, pair.Key, NetworkError.Timeout);
        }

        private static void Drop(Host host, int id, NetworkError error)
        {
            host.Connections.Remove(id);
            host.Events.Enqueue((NetworkEventType.DisconnectEvent, id, null, error));
        }
    }
}
