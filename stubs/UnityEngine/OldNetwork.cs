// Stand-in for the Unity engine's old networking (Network, MasterServer, NetworkView, RPC), which
// LANPVPManage uses for its rooms.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum NetworkPeerType { Disconnected, Server, Client, Connecting }
    public enum NetworkConnectionError { NoError, ConnectionFailed }
    public enum RPCMode { Server, Others, All }

    public class HostData
    {
        public string gameName;
        public int connectedPlayers;
        public string[] ip;
        public int port;
    }

    public struct NetworkMessageInfo { }

    public static class Network
    {
        public static NetworkPeerType peerType = NetworkPeerType.Disconnected;
        public static bool isServer { get { return peerType == NetworkPeerType.Server; } }
        public static bool isClient { get { return peerType == NetworkPeerType.Client; } }
        public static bool HavePublicAddress() { return false; }
        public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
        {
            peerType = NetworkPeerType.Server;
            return NetworkConnectionError.NoError;
        }
        public static NetworkConnectionError Connect(HostData host) { return NetworkConnectionError.ConnectionFailed; }
        public static void Disconnect(int timeout) { peerType = NetworkPeerType.Disconnected; }
    }

    public static class MasterServer
    {
        public static void RegisterHost(string gameTypeName, string gameName) { }
        public static void ClearHostList() { }
        public static void RequestHostList(string gameTypeName) { }
        public static HostData[] PollHostList() { return new HostData[0]; }
    }

    public class NetworkView : Behaviour
    {
        public void RPC(string name, RPCMode mode, params object[] args) { }
    }
}
