// Stand-in for the Unity engine's old networking (Network, MasterServer, NetworkView, RPC), which
// LANPVPManage uses for its rooms. Peers talk over TCP on this machine's loopback: a server takes
// clients on its port, an RPC travels as its method name and arguments and is called on the
// receiving side's NetworkView during its frame. MasterServer talks in text lines to the master
// server stand-in (stubs/MasterServer) at MasterServer.ipAddress and port.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    public enum NetworkPeerType { Disconnected, Server, Client }
    public enum NetworkConnectionError { NoError, ConnectionFailed, CreateSocketOrThreadFailure }
    public enum RPCMode { Others }

    public class HostData
    {
        public string gameName;
        public int connectedPlayers;
        public string[] ip;
        public int port;
    }

    /// <summary>
    /// Empty here; Unity's NetworkMessageInfo carries the sender, the timestamp and the network
    /// view.
    /// </summary>
    public struct NetworkMessageInfo { }

    public static class Network
    {
        static TcpListener listener;
        static readonly List<TcpClient> peers = new List<TcpClient>();
        static readonly Queue<object[]> received = new Queue<object[]>();
        internal static int listenPort;

        public static NetworkPeerType peerType { get; private set; }
        public static bool isServer { get { return peerType == NetworkPeerType.Server; } }
        public static bool isClient { get { return peerType == NetworkPeerType.Client; } }
        /// <summary>
        /// Always false here; Unity checks whether the machine has a public address.
        /// </summary>
        public static bool HavePublicAddress() { return false; }

        /// <summary>Players in the game: the server and its clients.</summary>
        internal static int players { get { lock (peers) return peers.Count + 1; } }

        /// <summary>
        /// useNat is ignored, and the listener takes only connections from this machine, unlike
        /// Unity.
        /// </summary>
        public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, listenPort);
            try { l.Start(); }
            catch (SocketException e) { Debug.LogError("Failed to initialize network interface: " + e.Message); return NetworkConnectionError.CreateSocketOrThreadFailure; }
            listener = l;
            Network.listenPort = listenPort;
            peerType = NetworkPeerType.Server;
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        TcpClient c = l.AcceptTcpClient();
                        if (players > connections) c.Close();
                        else Add(c);
                    }
                }
                catch (Exception) { } // the server was shut down
            }) { IsBackground = true }.Start();
            return NetworkConnectionError.NoError;
        }

        /// <summary>
        /// Connects at once, using only the first address, and reports failure as the return value;
        /// Unity connects in the background and reports through OnConnectedToServer or
        /// OnFailedToConnect, which are not sent here.
        /// </summary>
        public static NetworkConnectionError Connect(HostData host)
        {
            TcpClient c = new TcpClient();
            try { c.Connect(host.ip[0], host.port); }
            catch (SocketException e) { Debug.LogError("Failed to connect to " + host.ip[0] + ":" + host.port + ": " + e.Message); return NetworkConnectionError.ConnectionFailed; }
            peerType = NetworkPeerType.Client;
            Add(c);
            return NetworkConnectionError.NoError;
        }

        /// <summary>
        /// timeout is ignored, and no OnDisconnectedFromServer message is sent, unlike Unity.
        /// </summary>
        public static void Disconnect(int timeout)
        {
            if (listener != null) listener.Stop();
            listener = null;
            lock (peers) { foreach (TcpClient c in peers) c.Close(); peers.Clear(); }
            MasterServer.Unregister();
            peerType = NetworkPeerType.Disconnected;
        }

        static void Add(TcpClient c)
        {
            lock (peers) peers.Add(c);
            if (isServer) MasterServer.Update();
            new Thread(() =>
            {
                BinaryFormatter f = new BinaryFormatter();
                try { while (true) { object[] rpc = (object[])f.Deserialize(c.GetStream()); lock (received) received.Enqueue(rpc); } }
                catch (Exception) { } // the other side has gone
                c.Close();
                lock (peers) { peers.Remove(c); if (peers.Count == 0 && isClient) peerType = NetworkPeerType.Disconnected; }
                if (isServer) MasterServer.Update();
            }) { IsBackground = true }.Start();
        }

        internal static void Send(object[] rpc)
        {
            lock (peers)
                foreach (TcpClient c in peers)
                    try { new BinaryFormatter().Serialize(c.GetStream(), rpc); } catch (IOException) { }
        }

        internal static object[] Receive() { lock (received) return received.Count > 0 ? received.Dequeue() : null; }
    }

    public static class MasterServer
    {
        /// <summary>This machine by default (the master server stand-in).</summary>
        public static string ipAddress = "127.0.0.1";
        public static int port = 23466;
        static readonly object gate = new object();
        static TcpClient registration;
        static HostData[] hostList = new HostData[0];

        /// <summary>The room stays listed while the registration's connection is open.</summary>
        public static void RegisterHost(string gameTypeName, string gameName)
        {
            Unregister();
            lock (gate) registration = Open();
            Write("REGISTER\t" + gameTypeName + "\t" + gameName + "\t" + Network.listenPort + "\t" + Network.players);
        }

        internal static void Update() { Write("PLAYERS\t" + Network.players); }

        internal static void Unregister()
        {
            lock (gate) { if (registration != null) registration.Close(); registration = null; }
        }

        static void Write(string line)
        {
            byte[] b = Encoding.UTF8.GetBytes(line + "\n");
            lock (gate)
                try { if (registration != null) registration.GetStream().Write(b, 0, b.Length); } catch (IOException) { }
        }

        public static void ClearHostList() { hostList = new HostData[0]; }

        /// <summary>Asks in the background; PollHostList has the answer once it came.</summary>
        public static void RequestHostList(string gameTypeName)
        {
            new Thread(() =>
            {
                TcpClient c = Open();
                if (c == null) return;
                try
                {
                    byte[] b = Encoding.UTF8.GetBytes("LIST\t" + gameTypeName + "\n");
                    c.GetStream().Write(b, 0, b.Length);
                    StreamReader reader = new StreamReader(c.GetStream(), Encoding.UTF8);
                    List<HostData> list = new List<HostData>();
                    string line;
                    while (!string.IsNullOrEmpty(line = reader.ReadLine()))
                    {
                        string[] w = line.Split('\t');
                        list.Add(new HostData { gameName = w[0], ip = new[] { w[1] }, port = int.Parse(w[2]), connectedPlayers = int.Parse(w[3]) });
                    }
                    hostList = list.ToArray();
                }
                catch (IOException e) { Debug.LogError("Master server: " + e.Message); }
                c.Close();
            }) { IsBackground = true }.Start();
        }

        public static HostData[] PollHostList() { return hostList; }

        static TcpClient Open()
        {
            try { return new TcpClient(ipAddress, port); }
            catch (SocketException e) { Debug.LogError("Failed to connect to master server at " + ipAddress + ":" + port + ": " + e.Message); return null; }
        }
    }

    public class NetworkView : Behaviour, ITicking
    {
        public void RPC(string name, RPCMode mode, params object[] args)
        {
            // mode is ignored and nothing is relayed: a client's call reaches only the server,
            // while Unity's server passes a client's RPCMode.Others call on to the other clients
            // as well.
            Network.Send(new object[] { name, args });
        }

        /// <summary>The RPCs that came in are called here, on the main thread, during the frame.</summary>
        void ITicking.Tick(float dt)
        {
            object[] rpc;
            while ((rpc = Network.Receive()) != null) Call((string)rpc[0], (object[])rpc[1]);
        }

        /// <summary>Calls the [RPC] method of that name, with a NetworkMessageInfo last if it takes one.</summary>
        void Call(string name, object[] args)
        {
            object[] withInfo = args.Concat(new object[] { new NetworkMessageInfo() }).ToArray();
            foreach (MonoBehaviour c in GetComponents<MonoBehaviour>())
                foreach (object[] a in new[] { withInfo, args })
                {
                    MethodInfo m = Engine.FindMethod(c.GetType(), name, a.Length);
                    if (m != null && m.IsDefined(typeof(RPC), false)) { Engine.Send(c, name, a); break; }
                }
        }
    }
}
