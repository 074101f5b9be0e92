/*
 * Hosts, finds and joins two-player rooms through Unity's legacy Network, MasterServer and
 * NetworkView RPC, under the game type "PvP". Refresh asks for a host list. LateUpdate then polls
 * it once into m_host and m_hostName, after which LinkHost or ConnectToHost joins a room. SendData
 * calls the SomeoneSay RPC on the other peers, which stores the bytes and raises NewMsgEvent.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text;
using UnityEngine;

public class LANPVPManage : MonoBehaviour
{
    public delegate void NewMessageHandle(byte[] msg);
    public event NewMessageHandle NewMsgEvent;

    HostData m_connectedHost;
    bool isConnected =false;
    public byte[] ReceivedMsg
    {
        get
        {
            return m_recvMsg;
        }
    }

    /// <summary>
    /// Holds the most recent payload and stays empty until the first message arrives.
    /// </summary>
    byte[] m_recvMsg = new byte[] { };

    Dictionary<string, HostData> m_host = new Dictionary<string, HostData>();
    List<string> m_hostName = new List<string>();

    private bool isFresh = true;

    void Awake()
    {
        // The NetworkView added here is the one SendData looks up to send RPCs.
        gameObject.AddComponent<NetworkView>();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void LateUpdate()
    {
        // Polls every frame after a Refresh until a non-empty list appears. An empty result leaves
        // isFresh set, so polling goes on.
        if(MasterServer.PollHostList().Length>0 && isFresh)
        {
            HostData[] data = MasterServer.PollHostList();
            this.m_hostName.Clear();
            this.m_host = new Dictionary<string, HostData>();
            foreach (var host in data)
            {
                // Only rooms reporting exactly one connected player are listed.
                if (host.connectedPlayers == 1 && !this.m_host.ContainsKey(host.gameName))
                {
                    // Of the rooms that share a game name, the first listed is kept.
                    this.m_host.Add(host.gameName, host);
                    this.m_hostName.Add(host.gameName);
                }
            }
            // Clearing the flag stops later frames from rebuilding the lists until the next
            // Refresh.
            isFresh = false;
        }
    }

    public bool CreateHostWithName(string hostName)
    {
        // A client leaves its current game before the state check below.
        if (Network.peerType == NetworkPeerType.Client)
        {
            this.Disconnect();
        }
        if (Network.peerType == NetworkPeerType.Disconnected)
        {
            // NAT punchthrough is used only when the machine has no public address.
            bool useNat = !Network.HavePublicAddress();
            if (Network.InitializeServer(GlobalVariable.MAXConnect, GlobalVariable.LANPort, useNat) != NetworkConnectionError.NoError) return false;
            // Registering under "PvP" is what lets Refresh on other peers find this room.
            MasterServer.RegisterHost("PvP", hostName);
            return true;
        }
        else
        {
            return false;
        }
    }

    public void CreateHost()
    {
        this.CreateHostWithName("Room1");
    }

    public void Refresh()
    {
        MasterServer.ClearHostList();
        // The request is asynchronous, and its results are read later by LateUpdate through
        // PollHostList.
        MasterServer.RequestHostList("PvP");

        // m_host stays empty until LateUpdate sees a new host list. Calling ConnectToHost before
        // then joins nothing.
        this.m_host = new Dictionary<string, HostData>();
        isFresh = true;
    }

    /// <summary>
    /// Returns the live list, which LateUpdate clears and refills in place.
    /// </summary>
    public List<String> GetHostName()
    {
        return this.m_hostName;
    }

    public void GetHost()
    {
        if (this.GetHostName().Count == 0) return;
        Debug.Log("Count==>"+this.GetHostName()[0]);
    }

    /// <summary>
    /// 连接到对应的房间
    /// </summary>
    public void LinkHost()
    {
        // This always joins the first listed room, and none if the list is empty.
        if (this.GetHostName().Count == 0) return;
        string hostName = this.GetHostName()[0];
        Debug.Log("hostName==>"+hostName);
        this.ConnectToHost(hostName);
    }

    public void SendData()
    {
        // Encoding.Default depends on the platform, so the receiver must decode with the same code
        // page.
        string data = "示例示例示例";
        this.SendData(Encoding.Default.GetBytes(data));
    }

    public void ConnectToHost(string hostName)
    {
        if (this.m_host.ContainsKey(hostName) && this.m_host[hostName].connectedPlayers == 1)
        {
            // The result of Connect is only logged. The host is recorded and isConnected is set
            // either way.
            NetworkConnectionError error = Network.Connect(this.m_host[hostName]);
            Debug.Log("error==>"+error.ToString());
            m_connectedHost = this.m_host[hostName];
            Debug.Log("hostData==>" + m_connectedHost.gameName);
            isConnected = true;
        }
    }

    public void ReConnectToLastHost()
    {
        // Rejoins the host recorded by the last ConnectToHost, and does nothing if there has been
        // none.
        if (m_connectedHost != null)
        {
            Network.Connect(m_connectedHost);
        }
    }

    public void SendData(byte[] data)
    {
        // RPCMode.Others reaches every peer except the sender.
        this.GetComponent<NetworkView>().RPC("SomeoneSay", RPCMode.Others, data);
    }

    public void Disconnect()
    {
        // Gives 200 ms to notify connected peers.
        Network.Disconnect(200);
        isConnected = false;
    }

    public bool IsConnected()
    {
        // Reads Unity's live network state, not the isConnected field.
        if (Network.isClient || Network.isServer) return true;
        else return false;
    }

    [RPC]
    void SomeoneSay(byte[] data,NetworkMessageInfo info)
    {
        this.m_recvMsg = data;
        NewMsgEvent(m_recvMsg);
    }
}
