// Stand-in for the Unity engine's legacy networking (Network, NetworkView, RPC, BitStream,
// NetworkPlayer, NetworkViewID, NetworkMessageInfo): peers talk over TCP on this machine, the server
// relays and buffers RPCs and instantiations, owners send OnSerializeNetworkView state 10 times a
// second. Incoming messages are handled on the main thread at the start of each frame.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    /// <summary>
    /// Carries Unity-style networking over TCP: each message is a length-prefixed byte array whose
    /// first byte gives its kind, reader threads queue arrivals into a concurrent inbox, and Poll
    /// drains it on the main thread along with queued notices. The server relays client RPCs,
    /// instantiations, destroys and state, keeps buffered RPCs and instantiations, and replays them
    /// to each new client right after its Welcome. Instantiated view ids are (owner id + 1) *
    /// 1000000 plus a counter, so any peer reads the owner from the id, while scene views get ids
    /// from a hash of the level name and their order.
    /// </summary>
    public enum RPCMode { Server = 0, Others = 1, All = 2, OthersBuffered = 5, AllBuffered = 6 }
    public enum NetworkConnectionError
    {
        NoError = 0, RSAPublicKeyMismatch = 21, InvalidPassword = 23, ConnectionFailed = 15, TooManyConnectedPlayers = 18,
        ConnectionBanned = 22, AlreadyConnectedToServer = 16, AlreadyConnectedToAnotherServer = -1, CreateSocketOrThreadFailure = -2,
        IncorrectParameters = -3, EmptyConnectTarget = -4, InternalDirectConnectFailed = -5, NATTargetNotConnected = 69,
        NATTargetConnectionLost = 71, NATPunchthroughFailed = 73
    }
    public enum NetworkDisconnection { LostConnection = 20, Disconnected = 19 }
    public enum NetworkStateSynchronization { Off, ReliableDeltaCompressed, Unreliable }

    [AttributeUsage(AttributeTargets.Method)]
    public class RPC : Attribute { }

    public struct NetworkPlayer
    {
        internal int id;
        internal NetworkPlayer(int id) { this.id = id; }
        public string ipAddress { get { return Network.AddressOf(id).Item1; } }
        public int port { get { return Network.AddressOf(id).Item2; } }
        public static bool operator ==(NetworkPlayer a, NetworkPlayer b) { return a.id == b.id; }
        public static bool operator !=(NetworkPlayer a, NetworkPlayer b) { return a.id != b.id; }
        public override bool Equals(object o) { return o is NetworkPlayer p && p.id == id; }
        public override int GetHashCode() { return id; }
        public override string ToString() { return id.ToString(); }
    }

    public struct NetworkViewID
    {
        internal int id;
        public static NetworkViewID unassigned { get { return new NetworkViewID(); } }
        public bool isMine { get { return owner == Network.player; } }
        public NetworkPlayer owner { get { return new NetworkPlayer(id >= 1000000 ? id / 1000000 - 1 : 0); } }
        public static bool operator ==(NetworkViewID a, NetworkViewID b) { return a.id == b.id; }
        public static bool operator !=(NetworkViewID a, NetworkViewID b) { return a.id != b.id; }
        public override bool Equals(object o) { return o is NetworkViewID v && v.id == id; }
        public override int GetHashCode() { return id; }
        public override string ToString() { return "AllocatedID: " + id; }
    }

    public struct NetworkMessageInfo
    {
        public NetworkPlayer sender;
        public double timestamp;
        public NetworkView networkView;
    }

    /// <summary>
    /// Only float, int, bool, Vector3 and Quaternion can be serialized here; Unity's BitStream also
    /// takes char, short, NetworkPlayer and NetworkViewID.
    /// </summary>
    public class BitStream
    {
        readonly BinaryWriter w; readonly BinaryReader r;
        internal BitStream(BinaryWriter w) { this.w = w; }
        internal BitStream(BinaryReader r) { this.r = r; }
        public bool isWriting { get { return w != null; } }
        public bool isReading { get { return r != null; } }
        public void Serialize(ref float v) { if (w != null) w.Write(v); else v = r.ReadSingle(); }
        public void Serialize(ref int v) { if (w != null) w.Write(v); else v = r.ReadInt32(); }
        public void Serialize(ref bool v) { if (w != null) w.Write(v); else v = r.ReadBoolean(); }
        public void Serialize(ref Vector3 v) { float x = v.x, y = v.y, z = v.z; Serialize(ref x); Serialize(ref y); Serialize(ref z); v = new Vector3(x, y, z); }
        public void Serialize(ref Quaternion q) { float x = q.x, y = q.y, z = q.z, u = q.w; Serialize(ref x); Serialize(ref y); Serialize(ref z); Serialize(ref u); q = new Quaternion(x, y, z, u); }
    }

    public class NetworkView : Behaviour
    {
        public NetworkViewID viewID;
        public int group;
        public Component observed;
        public NetworkStateSynchronization stateSynchronization = NetworkStateSynchronization.ReliableDeltaCompressed;
        public bool isMine { get { return viewID.isMine; } }
        public NetworkPlayer owner { get { return viewID.owner; } }
        public void RPC(string name, RPCMode mode, params object[] args) { Network.SendRPC(this, name, (int)mode, -1, args); }
        public void RPC(string name, NetworkPlayer target, params object[] args) { Network.SendRPC(this, name, 3, target.id, args); }

        internal static void Forget(GameObject g) { }
        /// <summary>Scene views get ids from the scene name and their order, the same on every peer.</summary>
        internal static void SceneLoaded()
        {
            int b = 0;
            foreach (char c in Application.loadedLevelName) b = (b * 31 + c) % 9973;
            int n = 1;
            foreach (GameObject g in Engine.Live())
                foreach (NetworkView v in g.components.OfType<NetworkView>())
                    if (v.viewID.id == 0) v.viewID = new NetworkViewID { id = (b + 1) * 100 + n++ };
        }
        internal static NetworkView Find(int id)
        {
            foreach (GameObject g in Engine.Live()) foreach (NetworkView v in g.components.OfType<NetworkView>()) if (v.viewID.id == id) return v;
            return null;
        }
    }

    public static class Network
    {
        const byte Welcome = 1, Rpc = 2, Inst = 3, Destr = 4, State = 5, Ping = 6, Pong = 7, Bye = 8;

        class Conn
        {
            public int id; public TcpClient tcp; public BinaryWriter w; public string ip; public int port;
            public List<double> pings = new List<double>(); public bool closed;
            public void Send(byte[] msg)
            {
                try { lock (this) { w.Write(msg.Length); w.Write(msg); w.Flush(); } } catch (Exception) { }
            }
        }

        static TcpListener listener;
        static readonly List<Conn> conns = new List<Conn>();
        static readonly ConcurrentQueue<(Conn c, byte[] msg)> inbox = new ConcurrentQueue<(Conn, byte[])>();
        static readonly Queue<Action> notices = new Queue<Action>();
        static readonly List<byte[]> buffered = new List<byte[]>();
        static readonly Dictionary<int, bool> sendingEnabled = new Dictionary<int, bool>();
        static int myId, nextClientId, nextViewId, listenPort, levelPrefix;
        internal static int maxConnections;
        static bool server, client, connecting;
        public static bool isMessageQueueRunning = true;
        public static int sendRate = 10;

        public static bool isServer { get { return server; } }
        public static bool isClient { get { return client; } }
        public static NetworkPlayer player { get { return new NetworkPlayer(myId); } }
        public static NetworkPlayer[] connections
        {
            get { lock (conns) return conns.Select(c => new NetworkPlayer(c.id)).ToArray(); }
        }
        internal static (string, int) AddressOf(int id)
        {
            if (id == myId && !connecting) return ("127.0.0.1", server ? listenPort : conns.Count > 0 ? ((IPEndPoint)conns[0].tcp.Client.LocalEndPoint).Port : 0);
            lock (conns) { Conn c = conns.FirstOrDefault(x => x.id == id); return c != null ? (c.ip, c.port) : ("", 0); }
        }
        /// <summary>
        /// Always false here, whereas Unity checks whether this machine has a public IP address.
        /// </summary>
        public static bool HavePublicAddress() { return false; }
        /// <summary>
        /// The prefix is stored but never put into messages, so unlike Unity nothing from an
        /// earlier level is told apart or dropped.
        /// </summary>
        public static void SetLevelPrefix(int prefix) { levelPrefix = prefix; }
        public static void SetSendingEnabled(int group, bool enabled) { sendingEnabled[group] = enabled; }
        public static int GetAveragePing(NetworkPlayer p)
        {
            lock (conns) { Conn c = conns.FirstOrDefault(x => x.id == p.id); return c == null || c.pings.Count == 0 ? (c == null ? -1 : 0) : (int)c.pings.Average(); }
        }

        /// <summary>
        /// useNat is ignored; no NAT punchthrough is attempted as in Unity, and the listener binds
        /// every local address.
        /// </summary>
        public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
        {
            if (server || client) return NetworkConnectionError.AlreadyConnectedToServer;
            if (listenPort < 0 || listenPort > 65535) return NetworkConnectionError.IncorrectParameters;
            try { listener = new TcpListener(IPAddress.Any, listenPort); listener.Start(); }
            catch (Exception) { listener = null; return NetworkConnectionError.CreateSocketOrThreadFailure; }
            Network.listenPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            maxConnections = connections; server = true; myId = 0; nextClientId = 1; nextViewId = 0; buffered.Clear();
            TcpListener l = listener;
            new Thread(() => Accept(l)) { IsBackground = true }.Start();
            notices.Enqueue(() => Engine.SendToAll("OnServerInitialized"));
            return NetworkConnectionError.NoError;
        }

        static void Accept(TcpListener l)
        {
            while (true)
            {
                TcpClient t;
                try { t = l.AcceptTcpClient(); } catch (Exception) { return; }
                t.NoDelay = true;
                var ep = (IPEndPoint)t.Client.RemoteEndPoint;
                var c = new Conn { tcp = t, w = new BinaryWriter(t.GetStream()), ip = ep.Address.MapToIPv4().ToString(), port = ep.Port, id = -1 };
                inbox.Enqueue((c, null));
                StartReader(c);
            }
        }

        static void StartReader(Conn c)
        {
            new Thread(() =>
            {
                var r = new BinaryReader(c.tcp.GetStream());
                try { while (true) { int n = r.ReadInt32(); inbox.Enqueue((c, r.ReadBytes(n))); } }
                catch (Exception) { inbox.Enqueue((c, new byte[] { Bye })); }
            }) { IsBackground = true }.Start();
        }

        public static NetworkConnectionError Connect(HostData host) { return Connect(host.ip.FirstOrDefault() ?? "", host.port); }
        public static NetworkConnectionError Connect(string[] ips, int port) { return Connect(ips.FirstOrDefault() ?? "", port); }
        public static NetworkConnectionError Connect(string ip, int port)
        {
            NetworkConnectionError e = NetworkConnectionError.NoError;
            if (server || client || connecting) e = NetworkConnectionError.AlreadyConnectedToAnotherServer;
            else if (string.IsNullOrWhiteSpace(ip)) e = NetworkConnectionError.EmptyConnectTarget;
            else if (port <= 0 || port > 65535) e = NetworkConnectionError.IncorrectParameters;
            if (e == NetworkConnectionError.NoError)
            {
                var t = new TcpClient { NoDelay = true };
                // Unlike Unity's Connect, which returns at once, the TCP connect here blocks the
                // caller for up to 3 seconds; only the Welcome handshake after it is asynchronous.
                try { if (!t.ConnectAsync(ip.Trim(), port).Wait(3000)) throw new TimeoutException(); }
                catch (Exception) { t.Dispose(); e = NetworkConnectionError.ConnectionFailed; }
                if (e == NetworkConnectionError.NoError)
                {
                    var c = new Conn { tcp = t, w = new BinaryWriter(t.GetStream()), ip = ip.Trim(), port = port, id = 0 };
                    connecting = true;
                    lock (conns) conns.Add(c);
                    StartReader(c);
                    return e;
                }
            }
            NetworkConnectionError err = e;
            notices.Enqueue(() => Engine.SendToAll("OnFailedToConnect", err));
            return e;
        }

        public static void Disconnect() { Disconnect(200); }
        /// <summary>
        /// The timeout is ignored: Bye goes out and every connection is closed at once instead of
        /// waiting for delivery as Unity can.
        /// </summary>
        public static void Disconnect(int timeout)
        {
            if (!server && !client && !connecting) return;
            foreach (Conn c in conns.ToList()) { c.Send(new byte[] { Bye, 2 }); Close(c); }
            Shutdown();
            notices.Enqueue(() => Engine.SendToAll("OnDisconnectedFromServer", NetworkDisconnection.Disconnected));
        }

        public static void CloseConnection(NetworkPlayer target, bool sendDisconnectionNotification)
        {
            if (client) { Disconnect(); return; }
            Conn c; lock (conns) c = conns.FirstOrDefault(x => x.id == target.id);
            if (c == null) return;
            if (sendDisconnectionNotification) c.Send(new byte[] { Bye, 2 });
            Dropped(c);
        }

        static void Close(Conn c) { c.closed = true; try { c.tcp.Close(); } catch (Exception) { } }

        internal static void Shutdown()
        {
            try { listener?.Stop(); } catch (Exception) { }
            listener = null;
            lock (conns) { foreach (Conn c in conns) Close(c); conns.Clear(); }
            server = client = connecting = false; myId = 0; buffered.Clear(); isMessageQueueRunning = true; sendingEnabled.Clear();
            while (inbox.TryDequeue(out _)) { }
            MasterServer.UnregisterHost();
        }

        /// <summary>A client left the server: scripts hear of it while it is still listed, then it is removed.</summary>
        static void Dropped(Conn c)
        {
            if (c.closed) return;
            Close(c);
            if (c.id > 0) Engine.SendToAll("OnPlayerDisconnected", new NetworkPlayer(c.id));
            lock (conns) conns.Remove(c);
            MasterServer.PlayersChanged(conns.Count);
        }

        // ---- messages ----
        static byte[] Build(byte kind, Action<BinaryWriter> body)
        {
            var ms = new MemoryStream(); var w = new BinaryWriter(ms);
            w.Write(kind); body(w); w.Flush(); return ms.ToArray();
        }

        static void WriteArg(BinaryWriter w, object a)
        {
            switch (a)
            {
                case int i: w.Write((byte)1); w.Write(i); break;
                case float f: w.Write((byte)2); w.Write(f); break;
                case string s: w.Write((byte)3); w.Write(s); break;
                case bool b: w.Write((byte)4); w.Write(b); break;
                case Vector3 v: w.Write((byte)5); w.Write(v.x); w.Write(v.y); w.Write(v.z); break;
                case Quaternion q: w.Write((byte)6); w.Write(q.x); w.Write(q.y); w.Write(q.z); w.Write(q.w); break;
                case NetworkPlayer p: w.Write((byte)7); w.Write(p.id); break;
                case NetworkPlayer[] ps: w.Write((byte)8); w.Write(ps.Length); foreach (var p in ps) w.Write(p.id); break;
                case NetworkViewID id: w.Write((byte)9); w.Write(id.id); break;
                case Vector2 v2: w.Write((byte)10); w.Write(v2.x); w.Write(v2.y); break;
                default: throw new ArgumentException("RPC argument type not supported: " + a?.GetType());
            }
        }

        static object ReadArg(BinaryReader r)
        {
            switch (r.ReadByte())
            {
                case 1: return r.ReadInt32();
                case 2: return r.ReadSingle();
                case 3: return r.ReadString();
                case 4: return r.ReadBoolean();
                case 5: return new Vector3(r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
                case 6: return new Quaternion(r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
                case 7: return new NetworkPlayer(r.ReadInt32());
                case 8: { int n = r.ReadInt32(); var a = new NetworkPlayer[n]; for (int i = 0; i < n; i++) a[i] = new NetworkPlayer(r.ReadInt32()); return a; }
                case 9: return new NetworkViewID { id = r.ReadInt32() };
                default: return new Vector2(r.ReadSingle(), r.ReadSingle());
            }
        }

        /// <summary>mode: 0 server, 1 others, 2 all, 3 one player; +4 buffered.</summary>
        internal static void SendRPC(NetworkView view, string name, int mode, int target, object[] args)
        {
            if (!server && !client) { Debug.LogError("Can't send RPC function since no connection was started"); return; }
            bool buffer = mode >= 4; int kind = mode & 3;
            byte[] msg = Build(Rpc, w => { w.Write(myId); w.Write(view.viewID.id); w.Write(name); w.Write((byte)kind); w.Write(target); w.Write(buffer); w.Write(args.Length); foreach (object a in args) WriteArg(w, a); });
            if (sendingEnabled.TryGetValue(view.group, out bool on) && !on) return;
            bool local = kind == 2 || (kind == 0 && server) || (kind == 3 && target == myId);
            if (local) Execute(view.viewID.id, name, args, myId);
            if (server)
            {
                if (buffer) buffered.Add(msg);
                if (kind == 1 || kind == 2) Broadcast(msg, null);
                else if (kind == 3 && target != myId) To(target, msg);
            }
            else if (!(kind == 3 && target == myId)) To(0, msg);
        }

        static void Broadcast(byte[] msg, Conn except) { foreach (Conn c in conns.ToList()) if (c != except && c.id > 0) c.Send(msg); }
        static void To(int id, byte[] msg) { Conn c; lock (conns) c = conns.FirstOrDefault(x => x.id == id); c?.Send(msg); }

        static void Execute(int viewId, string name, object[] args, int sender)
        {
            NetworkView v = NetworkView.Find(viewId);
            if (v == null) { Debug.LogWarning("Could not find target for RPC " + name + " (view " + viewId + ")"); return; }
            // The timestamp is the receiver's Time.unscaledTime at handling, not the sender's
            // network time of sending as in Unity.
            var info = new NetworkMessageInfo { sender = new NetworkPlayer(sender), timestamp = Time.unscaledTime, networkView = v };
            bool any = false;
            foreach (Component comp in v.gameObject.components.ToList())
            {
                if (!(comp is MonoBehaviour) || comp.destroyed) continue;
                foreach (MethodInfo m in Messages.Find(comp.GetType(), name))
                {
                    if (m.GetCustomAttribute<RPC>() == null) continue;
                    var ps = m.GetParameters();
                    bool withInfo = ps.Length == args.Length + 1 && ps[ps.Length - 1].ParameterType == typeof(NetworkMessageInfo);
                    if (ps.Length != args.Length && !withInfo) continue;
                    bool ok = true;
                    for (int i = 0; i < args.Length; i++) ok &= ps[i].ParameterType.IsInstanceOfType(args[i]);
                    if (!ok) continue;
                    object[] call = withInfo ? args.Concat(new object[] { info }).ToArray() : args;
                    any = true;
                    Engine.Guard(() => m.Invoke(comp, call));
                }
            }
            if (!any) Debug.LogError("RPC call failed because the function '" + name + "' does not exist in any script attached to '" + v.name + "'");
        }

        public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation, int group)
        {
            GameObject p = prefab as GameObject ?? (prefab as Component)?.gameObject;
            if (p == null || (!server && !client)) { Debug.LogError("Failed Network.Instantiate"); return null; }
            int count = p.GetComponentsInChildren<NetworkView>(true).Length;
            int[] ids = Enumerable.Range(0, count).Select(i => (myId + 1) * 1000000 + ++nextViewId).ToArray();
            byte[] msg = Build(Inst, w => { w.Write(p.resourcePath ?? p.name); w.Write(ids.Length); foreach (int i in ids) w.Write(i); WriteArg(w, position); WriteArg(w, rotation); });
            GameObject go = Spawn(p, ids, position, rotation);
            if (server) { buffered.Add(msg); Broadcast(msg, null); } else To(0, msg);
            return prefab is GameObject ? go : (Object)go.GetComponent(prefab.GetType());
        }

        static GameObject Spawn(GameObject prefab, int[] ids, Vector3 pos, Quaternion rot)
        {
            Engine.BeginSceneBuild();
            GameObject go;
            try
            {
                go = (GameObject)Object.Instantiate(prefab, pos, rot);
                var views = go.GetComponentsInChildren<NetworkView>(true);
                for (int i = 0; i < views.Length && i < ids.Length; i++) views[i].viewID = new NetworkViewID { id = ids[i] };
            }
            finally { Engine.EndSceneBuild(); }
            return go;
        }

        public static void Destroy(GameObject go)
        {
            NetworkView v = go != null ? go.GetComponent<NetworkView>() : null;
            if (v == null) { Object.Destroy(go); return; }
            Destroy(v.viewID);
        }
        public static void Destroy(NetworkViewID id)
        {
            NetworkView v = NetworkView.Find(id.id);
            if (v != null) Object.Destroy(v.gameObject);
            byte[] msg = Build(Destr, w => w.Write(id.id));
            if (server) { DropBuffered(id.id); Broadcast(msg, null); } else if (client) To(0, msg);
        }

        static void DropBuffered(int viewId)
        {
            buffered.RemoveAll(m =>
            {
                var r = new BinaryReader(new MemoryStream(m)); byte k = r.ReadByte();
                if (k == Rpc) { r.ReadInt32(); return r.ReadInt32() == viewId; }
                if (k == Inst) { r.ReadString(); int n = r.ReadInt32(); for (int i = 0; i < n; i++) if (r.ReadInt32() == viewId) return true; }
                return false;
            });
        }

        static int frame;
        /// <summary>Owners write the observed component's state; called once a frame, sends sendRate times a second.</summary>
        internal static void SendStates()
        {
            if ((!server && !client) || ++frame % Math.Max(1, (int)(1f / Engine.FixedStep / sendRate)) != 0) return;
            foreach (GameObject g in Engine.Live())
                foreach (NetworkView v in g.components.OfType<NetworkView>())
                {
                    // Any mode other than Off sends the observed component's full state over the
                    // same reliable TCP stream; nothing is delta-compressed or sent unreliably as
                    // in Unity, and groups switched off with SetSendingEnabled are not checked
                    // here.
                    if (v.observed == null || v.stateSynchronization == NetworkStateSynchronization.Off || v.viewID.id == 0 || !v.isMine || !g.activeInHierarchy) continue;
                    var ms = new MemoryStream(); var w = new BinaryWriter(ms);
                    w.Write(State); w.Write(v.viewID.id);
                    Serialize(v, new BitStream(w));
                    w.Flush();
                    byte[] msg = ms.ToArray();
                    if (server) Broadcast(msg, null); else To(0, msg);
                }
            foreach (Conn c in conns.ToList()) c.Send(Build(Ping, w => w.Write(DateTime.UtcNow.Ticks)));
        }

        static void Serialize(NetworkView v, BitStream s)
        {
            var info = new NetworkMessageInfo { sender = v.owner, timestamp = Time.unscaledTime, networkView = v };
            // Only a component with a two-argument OnSerializeNetworkView method is serialized; an
            // observed Transform or Rigidbody, which Unity syncs by itself, adds nothing after the
            // view id here.
            MethodInfo m = Messages.Find(v.observed.GetType(), "OnSerializeNetworkView").FirstOrDefault(x => x.GetParameters().Length == 2);
            if (m != null) Engine.Guard(() => m.Invoke(v.observed, new object[] { s, info }));
        }

        /// <summary>Handles what arrived, unless the queue is paused.</summary>
        internal static void Poll()
        {
            while (notices.Count > 0) notices.Dequeue()();
            while (isMessageQueueRunning && inbox.TryDequeue(out var item))
            {
                Conn c = item.c;
                if (item.msg == null) { Accepted(c); continue; }
                if (c.closed && item.msg[0] != Bye) continue;
                Engine.Guard(() => Handle(c, item.msg));
            }
            while (notices.Count > 0) notices.Dequeue()();
        }

        static void Accepted(Conn c)
        {
            if (!server) { Close(c); return; }
            if (conns.Count >= maxConnections) { c.Send(new byte[] { Bye, 1 }); Close(c); return; }
            c.id = nextClientId++;
            lock (conns) conns.Add(c);
            c.Send(Build(Welcome, w => { w.Write(c.id); }));
            foreach (byte[] m in buffered.ToList()) c.Send(m);
            Engine.SendToAll("OnPlayerConnected", new NetworkPlayer(c.id));
            MasterServer.PlayersChanged(conns.Count);
        }

        static void Handle(Conn c, byte[] msg)
        {
            var r = new BinaryReader(new MemoryStream(msg));
            byte kind = r.ReadByte();
            switch (kind)
            {
                case Welcome:
                    myId = r.ReadInt32(); connecting = false; client = true;
                    Engine.SendToAll("OnConnectedToServer");
                    break;
                case Bye:
                    if (server) { Dropped(c); break; }
                    if (connecting && !client) { Shutdown(); Engine.SendToAll("OnFailedToConnect", msg.Length > 1 ? NetworkConnectionError.TooManyConnectedPlayers : NetworkConnectionError.ConnectionFailed); break; }
                    if (!client || c.closed) break;
                    Close(c);
                    // scripts hear of it while the server is still listed, then the session ends
                    Engine.SendToAll("OnDisconnectedFromServer", msg.Length > 1 ? NetworkDisconnection.Disconnected : NetworkDisconnection.LostConnection);
                    Shutdown();
                    break;
                case Rpc:
                    {
                        int from = r.ReadInt32(), view = r.ReadInt32(); string name = r.ReadString(); int k = r.ReadByte(), target = r.ReadInt32(); bool buffer = r.ReadBoolean();
                        int n = r.ReadInt32(); object[] args = new object[n];
                        for (int i = 0; i < n; i++) args[i] = ReadArg(r);
                        if (server)
                        {
                            from = c.id;
                            byte[] relay = (byte[])msg.Clone(); BitConverter.GetBytes(from).CopyTo(relay, 1);
                            if (buffer) buffered.Add(relay);
                            if (k == 1 || k == 2) Broadcast(relay, c);
                            if (k == 3 && target != myId) { To(target, relay); break; }
                        }
                        Execute(view, name, args, from);
                        break;
                    }
                case Inst:
                    {
                        string path = r.ReadString(); int n = r.ReadInt32(); int[] ids = new int[n];
                        for (int i = 0; i < n; i++) ids[i] = r.ReadInt32();
                        Vector3 pos = (Vector3)ReadArg(r); Quaternion rot = (Quaternion)ReadArg(r);
                        if (server) { buffered.Add(msg); Broadcast(msg, c); }
                        if (ids.Any(i => NetworkView.Find(i) != null)) break;
                        GameObject prefab = Resources.Load(path) as GameObject;
                        if (prefab == null) { Debug.LogError("Network.Instantiate: no prefab " + path); break; }
                        Spawn(prefab, ids, pos, rot);
                        break;
                    }
                case Destr:
                    {
                        int id = r.ReadInt32();
                        if (server) { DropBuffered(id); Broadcast(msg, c); }
                        NetworkView v = NetworkView.Find(id);
                        if (v != null) Object.Destroy(v.gameObject);
                        break;
                    }
                case State:
                    {
                        int id = r.ReadInt32();
                        if (server) Broadcast(msg, c);
                        NetworkView v = NetworkView.Find(id);
                        if (v != null && v.observed != null && !v.isMine) Serialize(v, new BitStream(r));
                        break;
                    }
                case Ping: { long t = r.ReadInt64(); c.Send(Build(Pong, w => w.Write(t))); break; }
                case Pong:
                    {
                        double ms = (DateTime.UtcNow.Ticks - r.ReadInt64()) / 10000.0;
                        c.pings.Add(ms); if (c.pings.Count > 10) c.pings.RemoveAt(0);
                        break;
                    }
            }
        }
    }
}
