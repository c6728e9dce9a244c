// Stands in for UnityEngine.Network, the legacy networking API: a server and its clients on this machine, over TCP. A thread a
// connection reads what arrives; each frame (Poll) hands it to the scripts: the connection events, RPCs (by view id, to the
// script that has the method; the server passes on what is meant for another client) and Network.Destroy. While connected,
// frames follow the wall clock.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace UnityEngine
{
    public static class Network
    {
        internal const int ServerTarget = -1;
        internal const int OthersTarget = -2;
        const byte Welcome = 1, Rpc = 2, DestroyView = 3;

        /// <summary>A connection to another peer: the server's to a client, a client's to the server.</summary>
        sealed class Peer
        {
            public TcpClient socket;
            public BinaryWriter writer;
            public NetworkPlayer player;
            public bool welcomed;
        }

        static readonly ConcurrentQueue<Tuple<Peer, byte[]>> inbox = new ConcurrentQueue<Tuple<Peer, byte[]>>();
        static readonly List<Peer> peers = new List<Peer>();
        /// <summary>Buffered RPCs and who sent them, for clients that connect later.</summary>
        static readonly List<Tuple<int, NetworkViewID, byte[]>> buffered = new List<Tuple<int, NetworkViewID, byte[]>>();
        static readonly Stopwatch wall = Stopwatch.StartNew();
        static double nextFrame;
        static TcpListener listener;
        static int maxConnections;
        static int lastViewId;
        static int lastPlayer;
        static NetworkPlayer self = new NetworkPlayer(0, "127.0.0.1", 0);

        public static NetworkPeerType peerType { get; private set; }

        /// <summary>
        /// These values are only stored, and nothing in this stub contacts a NAT facilitator.
        /// </summary>
        public static string natFacilitatorIP { get; set; }
        public static int natFacilitatorPort { get; set; }

        public static bool isServer
        {
            get { return peerType == NetworkPeerType.Server; }
        }

        public static NetworkPlayer player
        {
            get { return self; }
        }

        /// <summary>
        /// This stub always returns false, while Unity checks the machine's network interfaces for
        /// a public IPv4 address.
        /// </summary>
        public static bool HavePublicAddress()
        {
            return false;
        }

        public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
        {
            if (peerType != NetworkPeerType.Disconnected)
                return NetworkConnectionError.AlreadyConnectedToAnotherServer;
            try
            {
                // This server listens on the loopback address only, so only clients on this
                // machine can connect, and useNat is ignored, while Unity accepts connections on
                // all interfaces and uses the NAT facilitator when useNat is set.
                listener = new TcpListener(IPAddress.Loopback, listenPort);
                listener.Start();
            }
            catch (SocketException e)
            {
                listener = null;
                Debug.LogError("Failed to initialize network interface. Is the listen port already in use? " + e.Message);
                return NetworkConnectionError.CreateSocketOrThreadFailure;
            }
            maxConnections = connections;
            self = new NetworkPlayer(0, "127.0.0.1", listenPort);
            peerType = NetworkPeerType.Server;
            EngineHost.SendToAll("OnServerInitialized", null, false);
            return NetworkConnectionError.NoError;
        }

        public static NetworkConnectionError Connect(string IP, int remotePort)
        {
            return Connect(new[] { IP }, remotePort);
        }

        static NetworkConnectionError Connect(string[] IPs, int remotePort)
        {
            if (peerType != NetworkPeerType.Disconnected)
                return NetworkConnectionError.AlreadyConnectedToAnotherServer;
            if (IPs == null || IPs.Length == 0 || string.IsNullOrEmpty(IPs[0]))
                return NetworkConnectionError.EmptyConnectTarget;
            peerType = NetworkPeerType.Connecting;
            var peer = new Peer { socket = new TcpClient() };
            peers.Add(peer);
            new Thread(() => Read(peer, IPs[0], remotePort)) { IsBackground = true, Name = "Network" }.Start();
            return NetworkConnectionError.NoError;
        }

        public static NetworkConnectionError Connect(HostData hostData)
        {
            return Connect(hostData.ip, hostData.port);
        }

        /// <summary>Closes every connection (the peers see theirs end) and the server's listener, which leaves the master server's list.</summary>
        public static void Disconnect()
        {
            if (isServer)
                MasterServer.UnregisterHost();
            foreach (Peer peer in peers.ToList())
                Close(peer);
            listener?.Stop();
            listener = null;
            buffered.Clear();
            peerType = NetworkPeerType.Disconnected;
            self = new NetworkPlayer(0, "127.0.0.1", 0);
        }

        /// <summary>
        /// The sendDisconnectionNotification flag is ignored here, so the client always sees its
        /// stream end, while Unity drops the connection without notice when the flag is false.
        /// </summary>
        public static void CloseConnection(NetworkPlayer target, bool sendDisconnectionNotification)
        {
            Peer peer = peers.FirstOrDefault(p => p.player == target);
            if (peer == null)
                return;
            Close(peer);
            EngineHost.SendToAll("OnPlayerDisconnected", target, true);
        }

        public static NetworkViewID AllocateViewID()
        {
            return new NetworkViewID(++lastViewId, self.index);
        }

        public static void Destroy(GameObject gameObject)
        {
            NetworkView view = gameObject.GetComponent<NetworkView>();
            if (view != null && peerType != NetworkPeerType.Disconnected)
            {
                buffered.RemoveAll(b => b.Item2.Equals(view.viewID));
                Send(OthersTarget, Message(DestroyView, w => WriteView(w, view.viewID)));
            }
            Object.Destroy(gameObject);
        }

        public static void DestroyPlayerObjects(NetworkPlayer playerID)
        {
            foreach (NetworkView view in Object.FindObjectsOfType(typeof(NetworkView)))
                if (view.viewID.id > 0 && view.viewID.owner == playerID.index)
                    Object.Destroy(view.gameObject);
        }

        public static void RemoveRPCs(NetworkPlayer playerID)
        {
            buffered.RemoveAll(b => b.Item1 == playerID.index);
        }

        /// <summary>Sends an RPC of that view to the server, to the others (through the server from a client) or to one player.</summary>
        internal static void SendRPC(NetworkViewID view, string name, int target, bool keep, object[] args)
        {
            byte[] message = Message(Rpc, w =>
            {
                WritePlayer(w, self);
                w.Write(target);
                w.Write(keep);
                WriteView(w, view);
                w.Write(name);
                w.Write(args.Length);
                foreach (object arg in args)
                    WriteArg(w, arg);
            });
            if (keep && isServer)
                buffered.Add(Tuple.Create(self.index, view, message));
            if (!(target == ServerTarget && isServer) && !(target == self.index))
                Send(target, message);
        }

        static void Send(int target, byte[] message, Peer except = null)
        {
            foreach (Peer peer in peers.Where(p => p.welcomed && p != except && (target < 0 || !isServer || p.player.index == target)).ToList())
                Write(peer, message);
        }

        static void Write(Peer peer, byte[] message)
        {
            try
            {
                peer.writer.Write(message.Length);
                peer.writer.Write(message);
                peer.writer.Flush();
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException)
            {
            }
        }

        static byte[] Message(byte kind, Action<BinaryWriter> body)
        {
            var stream = new MemoryStream();
            var w = new BinaryWriter(stream);
            w.Write(kind);
            body(w);
            w.Flush();
            return stream.ToArray();
        }

        /// <summary>A connection's thread: connects (a client), then queues each message that arrives, and a null when it ends.</summary>
        static void Read(Peer peer, string ip, int port)
        {
            try
            {
                if (ip != null)
                    peer.socket.Connect(ip, port);
                var reader = new BinaryReader(peer.socket.GetStream());
                while (true)
                    inbox.Enqueue(Tuple.Create(peer, reader.ReadBytes(reader.ReadInt32())));
            }
            catch (Exception e) when (e is IOException || e is SocketException || e is ObjectDisposedException || e is InvalidOperationException)
            {
            }
            peer.socket.Close();
            inbox.Enqueue(Tuple.Create(peer, (byte[])null));
        }

        /// <summary>Ends a connection from this side: the peer reads its end; this side's thread closes the socket once the peer has.</summary>
        static void Close(Peer peer)
        {
            peers.Remove(peer);
            try
            {
                peer.socket.Client.Shutdown(SocketShutdown.Send);
            }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException || e is NullReferenceException)
            {
                peer.socket.Close();
            }
        }

        /// <summary>A frame's network work: new clients, what arrived, and a wait that keeps a connected peer's frames to the wall clock.</summary>
        internal static void Poll()
        {
            while (listener != null && listener.Pending())
                Accept(listener.AcceptTcpClient());
            Tuple<Peer, byte[]> item;
            while (peerType != NetworkPeerType.Disconnected && inbox.TryDequeue(out item))
                if (peers.Contains(item.Item1))
                    Receive(item.Item1, item.Item2);
            MasterServer.Poll();
            double now = wall.Elapsed.TotalSeconds;
            if (peerType == NetworkPeerType.Server || peerType == NetworkPeerType.Client)
            {
                if (now < nextFrame)
                    Thread.Sleep(TimeSpan.FromSeconds(nextFrame - now));
                nextFrame = Math.Max(now, nextFrame) + Time.step;
            }
        }

        static void Accept(TcpClient socket)
        {
            var peer = new Peer { socket = socket, writer = new BinaryWriter(socket.GetStream()), welcomed = true };
            if (peers.Count >= maxConnections)
            {
                Close(peer);
                new Thread(() => Read(peer, null, 0)) { IsBackground = true }.Start();
                return;
            }
            var remote = (IPEndPoint)socket.Client.RemoteEndPoint;
            peer.player = new NetworkPlayer(++lastPlayer, remote.Address.ToString(), remote.Port);
            peers.Add(peer);
            Write(peer, Message(Welcome, w =>
            {
                WritePlayer(w, peer.player);
                WritePlayer(w, self);
            }));
            foreach (Tuple<int, NetworkViewID, byte[]> rpc in buffered)
                Write(peer, rpc.Item3);
            new Thread(() => Read(peer, null, 0)) { IsBackground = true, Name = "Network" }.Start();
            EngineHost.SendToAll("OnPlayerConnected", peer.player, true);
        }

        static void Receive(Peer peer, byte[] message)
        {
            if (message == null)
            {
                peers.Remove(peer);
                if (isServer)
                    EngineHost.SendToAll("OnPlayerDisconnected", peer.player, true);
                else
                {
                    Disconnect();
                    if (peer.welcomed)
                        EngineHost.SendToAll("OnDisconnectedFromServer", NetworkDisconnection.LostConnection, true);
                    else
                        EngineHost.SendToAll("OnFailedToConnect", NetworkConnectionError.ConnectionFailed, true);
                }
                return;
            }
            var r = new BinaryReader(new MemoryStream(message));
            switch (r.ReadByte())
            {
                case Welcome:
                    self = ReadPlayer(r);
                    peer.player = ReadPlayer(r);
                    peer.writer = new BinaryWriter(peer.socket.GetStream());
                    peer.welcomed = true;
                    peerType = NetworkPeerType.Client;
                    EngineHost.SendToAll("OnConnectedToServer", null, false);
                    break;
                case Rpc:
                    NetworkPlayer sender = ReadPlayer(r);
                    int target = r.ReadInt32();
                    bool keep = r.ReadBoolean();
                    NetworkViewID id = ReadView(r);
                    string name = r.ReadString();
                    object[] args = new object[r.ReadInt32()];
                    for (int i = 0; i < args.Length; i++)
                        args[i] = ReadArg(r);
                    if (isServer && target != ServerTarget && target != self.index)
                    {
                        Send(target, message, peer);
                        if (keep)
                            buffered.Add(Tuple.Create(sender.index, id, message));
                    }
                    if (target == OthersTarget || target == ServerTarget || target == self.index)
                    {
                        NetworkView view = Find(id);
                        if (view != null)
                            view.Invoke(name, args, sender);
                        else
                            Debug.LogError("View ID " + id + " not found during lookup. Strange behaviour may occur");
                    }
                    break;
                case DestroyView:
                    NetworkViewID gone = ReadView(r);
                    if (isServer)
                        Send(OthersTarget, message, peer);
                    NetworkView destroyed = Find(gone);
                    if (destroyed != null)
                        Object.Destroy(destroyed.gameObject);
                    else
                        Debug.LogError("Couldn't perform remote Network.Destroy because the network view '" + gone + "' could not be located.");
                    break;
            }
        }

        static NetworkView Find(NetworkViewID id)
        {
            return Object.FindObjectsOfType(typeof(NetworkView)).Cast<NetworkView>().FirstOrDefault(v => v.viewID.Equals(id));
        }

        static void WritePlayer(BinaryWriter w, NetworkPlayer p)
        {
            w.Write(p.index);
            w.Write(p.ipAddress);
            w.Write(p.port);
        }

        static NetworkPlayer ReadPlayer(BinaryReader r)
        {
            return new NetworkPlayer(r.ReadInt32(), r.ReadString(), r.ReadInt32());
        }

        static void WriteView(BinaryWriter w, NetworkViewID v)
        {
            w.Write(v.id);
            w.Write(v.owner);
        }

        static NetworkViewID ReadView(BinaryReader r)
        {
            return new NetworkViewID(r.ReadInt32(), r.ReadInt32());
        }

        /// <summary>An RPC argument: int, float, bool, string, NetworkPlayer, NetworkViewID, Vector3 or Quaternion, after a tag.</summary>
        static void WriteArg(BinaryWriter w, object arg)
        {
            switch (arg)
            {
                case int i: w.Write('i'); w.Write(i); break;
                case float f: w.Write('f'); w.Write(f); break;
                case bool b: w.Write('b'); w.Write(b); break;
                case string s: w.Write('s'); w.Write(s); break;
                case NetworkPlayer p: w.Write('p'); WritePlayer(w, p); break;
                case NetworkViewID v: w.Write('v'); WriteView(w, v); break;
                case Vector3 v: w.Write('3'); w.Write(v.x); w.Write(v.y); w.Write(v.z); break;
                case Quaternion q: w.Write('q'); w.Write(q.x); w.Write(q.y); w.Write(q.z); w.Write(q.w); break;
                default: throw new ArgumentException("Can't send an RPC argument of type " + (arg == null ? "null" : arg.GetType().Name));
            }
        }

        static object ReadArg(BinaryReader r)
        {
            switch (r.ReadChar())
            {
                case 'i': return r.ReadInt32();
                case 'f': return r.ReadSingle();
                case 'b': return r.ReadBoolean();
                case 's': return r.ReadString();
                case 'p': return ReadPlayer(r);
                case 'v': return ReadView(r);
                case '3': return new Vector3(r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
                default: return new Quaternion(r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
            }
        }

        internal static void Reset()
        {
            Disconnect();
            while (inbox.TryDequeue(out _))
            {
            }
            lastViewId = 0;
            lastPlayer = 0;
            MasterServer.Reset();
        }
    }
}
