// Stand-in for the Unity engine's master server client (MasterServer, HostData) and for the master
// server itself: a host list kept by whichever game process first registers when none answers at
// MasterServer.ipAddress:port (default 127.0.0.1:23466, or UNITY_MASTER_SERVER="ip:port").
// Text lines over TCP: "REG type name comment port limit players", "UPD players", "LIST type".
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace UnityEngine
{
    /// <summary>
    /// Keeps a host list over tab-separated TCP text lines: RegisterHost dials the master address,
    /// starting a listener in this process if nothing answers, and the entry lasts while that
    /// connection stays open; RequestHostList fetches matching entries on a background thread for
    /// PollHostList to return.
    /// </summary>
    public class HostData
    {
        public bool useNat;
        public string gameType = "", gameName = "", comment = "", guid = "";
        public int connectedPlayers, playerLimit, port;
        public string[] ip = new string[0];
        public bool passwordProtected;
    }

    public static class MasterServer
    {
        /// <summary>
        /// The default here is this machine, whereas Unity's default points at Unity's public
        /// master server.
        /// </summary>
        public static string ipAddress = "127.0.0.1";
        public static int port = 23466;
        static TcpClient registration;
        static StreamWriter regWriter;
        static HostData[] lastList = new HostData[0];
        static TcpListener own;
        static readonly List<(HostData host, TcpClient tcp)> hosts = new List<(HostData, TcpClient)>();

        static MasterServer()
        {
            string s = Environment.GetEnvironmentVariable("UNITY_MASTER_SERVER");
            if (!string.IsNullOrEmpty(s) && s.Contains(':')) { ipAddress = s.Split(':')[0]; int.TryParse(s.Split(':')[1], out port); }
        }

        static TcpClient Dial()
        {
            var t = new TcpClient();
            try { if (t.ConnectAsync(ipAddress, port).Wait(2000)) return t; } catch (Exception) { }
            t.Dispose();
            return null;
        }

        static string Clean(string s) { return (s ?? "").Replace('\t', ' ').Replace('\n', ' '); }

        public static void RegisterHost(string gameTypeName, string gameName) { RegisterHost(gameTypeName, gameName, ""); }
        public static void RegisterHost(string gameTypeName, string gameName, string comment)
        {
            if (!Network.isServer) { Debug.LogError("It's not possible to register a host until it is running."); return; }
            UnregisterHost();
            TcpClient t = Dial();
            if (t == null) { StartOwn(); t = Dial(); }
            if (t == null) { Debug.LogWarning("Master server at " + ipAddress + ":" + port + " can't be reached"); return; }
            registration = t;
            regWriter = new StreamWriter(t.GetStream()) { AutoFlush = true, NewLine = "\n" };
            // Unity then sends scripts OnMasterServerEvent with RegistrationSucceeded; this stub
            // sends no such event.
            regWriter.WriteLine(string.Join("\t", "REG", Clean(gameTypeName), Clean(gameName), Clean(comment), Network.player.port, Network.maxConnections + 1, Network.connections.Length + 1));
        }

        internal static void PlayersChanged(int clients)
        {
            try { regWriter?.WriteLine("UPD\t" + (clients + 1)); } catch (Exception) { }
        }

        public static void UnregisterHost()
        {
            try { registration?.Close(); } catch (Exception) { }
            registration = null; regWriter = null;
        }

        /// <summary>Asks in the background; PollHostList gives the last answer.</summary>
        public static void RequestHostList(string gameTypeName)
        {
            // Unity sends OnMasterServerEvent with HostListReceived when the list arrives; this
            // stub sends none, so callers must poll.
            new Thread(() =>
            {
                TcpClient t = Dial();
                if (t == null) { lastList = new HostData[0]; return; }
                using (t)
                {
                    var w = new StreamWriter(t.GetStream()) { AutoFlush = true, NewLine = "\n" };
                    var r = new StreamReader(t.GetStream());
                    w.WriteLine("LIST\t" + Clean(gameTypeName));
                    var list = new List<HostData>();
                    string line;
                    while ((line = r.ReadLine()) != null && line != "END")
                    {
                        string[] p = line.Split('\t');
                        // The guid here is just "ip:port", not an id handed out by a master server
                        // as in Unity.
                        list.Add(new HostData { gameType = p[0], gameName = p[1], comment = p[2], ip = new[] { p[3] }, port = int.Parse(p[4]), playerLimit = int.Parse(p[5]), connectedPlayers = int.Parse(p[6]), guid = p[3] + ":" + p[4] });
                    }
                    lastList = list.ToArray();
                }
            }) { IsBackground = true }.Start();
        }

        public static HostData[] PollHostList() { return lastList; }
        public static void ClearHostList() { lastList = new HostData[0]; }

        static void StartOwn()
        {
            if (own != null) return;
            try { own = new TcpListener(IPAddress.Parse(ipAddress), port); own.Start(); }
            catch (Exception) { own = null; return; }
            TcpListener l = own;
            new Thread(() =>
            {
                while (true)
                {
                    TcpClient t;
                    try { t = l.AcceptTcpClient(); } catch (Exception) { return; }
                    new Thread(() => Serve(t)) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
        }

        static void Serve(TcpClient t)
        {
            HostData mine = null;
            try
            {
                var r = new StreamReader(t.GetStream());
                var w = new StreamWriter(t.GetStream()) { AutoFlush = true, NewLine = "\n" };
                string line;
                while ((line = r.ReadLine()) != null)
                {
                    string[] p = line.Split('\t');
                    if (p[0] == "REG" && p.Length >= 7)
                    {
                        string ip = ((IPEndPoint)t.Client.RemoteEndPoint).Address.MapToIPv4().ToString();
                        mine = new HostData { gameType = p[1], gameName = p[2], comment = p[3], ip = new[] { ip }, port = int.Parse(p[4]), playerLimit = int.Parse(p[5]), connectedPlayers = int.Parse(p[6]) };
                        lock (hosts) hosts.Add((mine, t));
                    }
                    else if (p[0] == "UPD" && mine != null) mine.connectedPlayers = int.Parse(p[1]);
                    else if (p[0] == "LIST")
                    {
                        List<HostData> found;
                        lock (hosts) found = hosts.Select(h => h.host).Where(h => h.gameType == (p.Length > 1 ? p[1] : "")).ToList();
                        foreach (HostData h in found)
                            w.WriteLine(string.Join("\t", h.gameType, h.gameName, h.comment, h.ip[0], h.port, h.playerLimit, h.connectedPlayers));
                        w.WriteLine("END");
                    }
                }
            }
            catch (Exception) { }
            finally { lock (hosts) hosts.RemoveAll(h => h.tcp == t); t.Close(); }
        }
    }
}
