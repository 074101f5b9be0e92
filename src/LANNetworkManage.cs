using System;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

/// <summary>
/// This is a process-wide singleton for raw TCP LAN play on port 12500. One side acts as host and
/// the other connects as client. Each message is framed as a 2-byte length followed by a ByteBuffer
/// payload.
/// </summary>
public class LANNetworkManage
{

    private static LANNetworkManage instance = null;
    private static readonly object syncRoot = new object();

    private bool isConnected;
    private float flowedime;

    private string currentIp;
    private Thread serverThread;
    private Thread clientThread;
    private Thread serverMessageThread;
    private Socket serverSocket;
    private Socket clientSocket;
    private Socket serverMessageSocket;
    private Socket clientMessageSocket;

    private bool isFresh = true;

    /// <summary>
    /// The lock prevents two threads from creating separate instances at the same time.
    /// </summary>
    public static LANNetworkManage GetInstance()
    {
        lock (syncRoot)
        {
            if (instance == null)
            {
                instance = new LANNetworkManage();
            }
        }
        return instance;

    }

    void Start()
    {
    }

    void Update()
    {

    }

    public void CreateHostWithName(string ipAddress)
    {
        IPAddress iPAddress = IPAddress.Parse(ipAddress);
        // The port must match the one used in ConnectToHost.
        IPEndPoint iPEndPoint = new IPEndPoint(iPAddress, GlobalVariable.LANPort);
        serverSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        serverSocket.Bind(iPEndPoint);
        // The backlog is 2. The game expects only a single opponent.
        serverSocket.Listen(2);
        Debug.Log("启动监听" + serverSocket.LocalEndPoint.ToString() + "成功");
        serverThread = new Thread(ClientConnectListen);
        // Background threads do not keep the process alive when the application quits.
        serverThread.IsBackground = true;
        serverThread.Start();
    }

    /// <summary>
    /// This runs on a worker thread and blocks in Accept. Each accepted client replaces
    /// serverMessageSocket, so ServersSendMessage always sends to the most recent client. The
    /// handshake string is sent before that client's receive thread starts.
    /// </summary>
    void ClientConnectListen()
    {
        while (true)
        {
            serverMessageSocket = serverSocket.Accept();
            Debug.Log("客户端" + serverMessageSocket.RemoteEndPoint.ToString() + "成功连接");
            isConnected = true;
            ByteBuffer buffer = new ByteBuffer();
            buffer.WriteString("Connected success");
            serverMessageSocket.Send(WriteMessage(buffer.ToBytes()));
            serverMessageThread = new Thread(ReceiveClientMessage);
            serverMessageThread.IsBackground = true;
            serverMessageThread.Start(serverMessageSocket);
        }
    }

    void ClientMsgCreate()
    {
        clientThread = new Thread(ReceiveServerMessage);
        clientThread.IsBackground = true;
        clientThread.Start(clientSocket);
    }

    /// <summary>
    /// Each pass reads exactly one framed message. The event fires on this worker thread, not on
    /// Unity's main thread.
    /// </summary>
    void ReceiveClientMessage(object socket)
    {
        Socket messageSocket = (Socket)socket;
        while (true)
        {
            try
            {
                byte[] dataReceived = ReceiveMessage(messageSocket);
                if (dataReceived == null)
                {
                    // The client has closed the connection: the socket is closed, the game gets one
                    // empty text and this thread ends.
                    isConnected = false;
                    messageSocket.Close();
                    EventsManage.GetInstance().TriggerEvent(EventsKey.LanClientMessageReveice, "");
                    break;
                }
                ByteBuffer buffer = new ByteBuffer(dataReceived);
                // This reads the frame length prefix that WriteMessage writes.
                buffer.ReadShort();
                string content = buffer.ReadString();
                EventsManage.GetInstance().TriggerEvent(EventsKey.LanClientMessageReveice, content);
            }
            catch (Exception e)
            {
                // Any receive or parse error marks the link disconnected, shuts down and closes the
                // socket, then ends this thread.
                Debug.Log("error222==>" + e.Message);
                isConnected = false;
                messageSocket.Shutdown(SocketShutdown.Both);
                messageSocket.Close();
                break;
            }
           
        }
    }

    /// <summary>
    /// This is the client-side counterpart of ReceiveClientMessage and raises the server-message
    /// event.
    /// </summary>
    void ReceiveServerMessage(object socket)
    {
        Socket messageSocket = (Socket)socket;
        while (true)
        {
            try
            {
                byte[] dataReceived = ReceiveMessage(messageSocket);
                if (dataReceived == null)
                {
                    isConnected = false;
                    messageSocket.Close();
                    EventsManage.GetInstance().TriggerEvent(EventsKey.LanServerMessageReveice, "");
                    break;
                }
                ByteBuffer buffer = new ByteBuffer(dataReceived);
                buffer.ReadShort();
                string content = buffer.ReadString();
                EventsManage.GetInstance().TriggerEvent(EventsKey.LanServerMessageReveice, content);
            }
            catch (Exception e)
            {
                Debug.Log("error111==>" + e.Message);
                isConnected = false;
                messageSocket.Shutdown(SocketShutdown.Both);
                messageSocket.Close();

                break;
            }
            
        }
    }

    /// <summary>
    /// This blocks the calling thread during the connect and the first read. It returns true only
    /// after the host's handshake message arrives.
    /// </summary>
    public bool ConnectToHost(string ipAddress)
    {
        if (ipAddress != null && ipAddress.Length > 0)
        {
            currentIp = ipAddress;
            clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            // The 30-second timeout limits how long the handshake read can block.
            clientSocket.ReceiveTimeout = 30000;
            try
            {
                IPEndPoint iPEndPoint = new IPEndPoint(IPAddress.Parse(currentIp), GlobalVariable.LANPort);
                clientSocket.Connect(iPEndPoint);
                Debug.Log("连接服务器成功");
               
            }
            catch(Exception e)
            {
                Debug.Log("error333===>" + e.Message);
                Debug.Log("连接服务器失败");
                clientSocket.Close();
                return false;
            }
            try
            {
                byte[] dataReceived = ReceiveMessage(clientSocket);
                ByteBuffer buffer = new ByteBuffer(dataReceived);
                buffer.ReadShort();
                string content = buffer.ReadString();
                // Later reads wait as long as the host takes to send.
                clientSocket.ReceiveTimeout = 0;
                // The background receive thread starts only after the handshake. This keeps it
                // from consuming the handshake message.
                ClientMsgCreate();
                isConnected = true;
            }
            catch(Exception e)
            {
                Debug.Log("错误==>" + e.Message);
                isConnected = false;
                clientSocket.Close();
            }
            return isConnected;
        }
        return false;
    }

    public void ClientSendMessage(string data)
    {
        // Sending is ignored until a connection has been established, and after a receive thread
        // has closed it. A failed send marks the link disconnected and closes the socket.
        if (!isConnected) return;
        try
        {
            ByteBuffer buffer = new ByteBuffer();
            buffer.WriteString(data);
            clientSocket.Send(WriteMessage(buffer.ToBytes()));
        }
        catch
        {
            isConnected = false;
            clientSocket.Shutdown(SocketShutdown.Both);
            clientSocket.Close();
        }
    }

    public void ServersSendMessage(string data)
    {
        if (!isConnected) return;
        try
        {
            ByteBuffer buffer = new ByteBuffer();
            buffer.WriteString(data);
            serverMessageSocket.Send(WriteMessage(buffer.ToBytes()));
        }
        catch
        {
            isConnected = false;
            serverMessageSocket.Shutdown(SocketShutdown.Both);
            serverMessageSocket.Close();
        }
    }

    public bool IsConnected()
    {
        return isConnected;
    }

    /// <summary>
    /// This reads one whole frame, the length prefix and then that many payload bytes, however TCP
    /// joins or splits the frames. It returns null once the peer has closed the connection.
    /// </summary>
    byte[] ReceiveMessage(Socket socket)
    {
        byte[] dataReceived = new byte[2];
        int received = 0;
        while (received < dataReceived.Length)
        {
            int receiveLength = socket.Receive(dataReceived, received, dataReceived.Length - received, SocketFlags.None);
            if (receiveLength == 0) return null;
            received += receiveLength;
            if (received == 2)
            {
                // With the prefix read, the buffer grows to hold the payload it announces.
                Array.Resize(ref dataReceived, 2 + new ByteBuffer(dataReceived).ReadShort());
            }
        }
        return dataReceived;
    }

    /// <summary>
    /// This prefixes the payload with its length as a little-endian ushort. Payloads longer than
    /// 65535 bytes would wrap in the prefix.
    /// </summary>
    byte[] WriteMessage(byte[] message)
    {
        using (MemoryStream memoryStream = new MemoryStream())
        {
            memoryStream.Position = 0;
            BinaryWriter binaryWriter = new BinaryWriter(memoryStream);
            binaryWriter.Write((ushort)message.Length);
            binaryWriter.Write(message);
            binaryWriter.Flush();
            return memoryStream.ToArray();
        }
    }

    /// <summary>
    /// This aborts the worker threads. Their blocking socket calls are not otherwise interrupted.
    /// </summary>
    public void ClearThread()
    {
        if (serverThread != null && serverThread.IsAlive)
        {
            serverThread.Abort();
        }
        if (serverMessageThread != null && serverMessageThread.IsAlive)
        {
            serverMessageThread.Abort();
        }
        if (clientThread != null && clientThread.IsAlive)
        {
            clientThread.Abort();
        }
    }

    /// <summary>
    /// The host's listening socket is always closed, so the port is free to host again; each other
    /// socket only if it reports itself as connected. All references are cleared afterward so
    /// later calls start fresh.
    /// </summary>
    public void CloseSocket()
    {
        if(serverSocket!=null)
        {
            serverSocket.Close();
        }
        if(clientSocket!=null && clientSocket.Connected)
        {
            clientSocket.Shutdown(SocketShutdown.Both);
            clientSocket.Close();
        }
        if(serverMessageSocket!=null && serverMessageSocket.Connected)
        {
            serverMessageSocket.Shutdown(SocketShutdown.Both);
            serverMessageSocket.Close();
        }
        if(clientMessageSocket!=null && clientMessageSocket.Connected)
        {
            clientMessageSocket.Shutdown(SocketShutdown.Both);
            clientMessageSocket.Close();
        }
        serverSocket = null;
        clientSocket = null;
        serverMessageSocket = null;
        clientMessageSocket = null;
        isConnected = false;

    }
}
