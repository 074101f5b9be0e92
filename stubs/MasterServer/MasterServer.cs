// Stand-in for Unity's master server, the program that kept the list of rooms for the engine's old
// networking (MasterServer.RegisterHost, RequestHostList). Text lines over TCP on loopback:
//   REGISTER type name port players   a host lists its room while this connection stays open
//   PLAYERS n                         the host's player count changed
//   LIST type                         answered by "name ip port players" lines, then an empty line
// Fields are separated by tabs. Run: mono MasterServer.exe [port] (default 23466, Unity's).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public static class MasterServerStandIn
{
    class Host { public string type, name, ip; public int port, players; }

    static readonly List<Host> hosts = new List<Host>();

    public static void Main(string[] args)
    {
        TcpListener listener = Start(args.Length > 0 ? int.Parse(args[0]) : 23466);
        Console.WriteLine("Master server on 127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
        Thread.Sleep(Timeout.Infinite);
    }

    /// <summary>Listens on loopback (port 0: a free one) and serves each connection on its own thread.</summary>
    public static TcpListener Start(int port)
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        new Thread(() =>
        {
            try { while (true) { TcpClient c = listener.AcceptTcpClient(); new Thread(() => Serve(c)) { IsBackground = true }.Start(); } }
            catch (Exception) { } // stopped
        }) { IsBackground = true }.Start();
        return listener;
    }

    static void Serve(TcpClient client)
    {
        Host host = null;
        StreamReader reader = new StreamReader(client.GetStream(), Encoding.UTF8);
        StreamWriter writer = new StreamWriter(client.GetStream(), new UTF8Encoding(false)) { AutoFlush = true };
        try
        {
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                string[] w = line.Split('\t');
                lock (hosts)
                {
                    if (w[0] == "REGISTER")
                    {
                        hosts.Remove(host);
                        string ip = ((IPEndPoint)client.Client.RemoteEndPoint).Address.ToString();
                        host = new Host { type = w[1], name = w[2], ip = ip, port = int.Parse(w[3]), players = int.Parse(w[4]) };
                        hosts.Add(host);
                    }
                    else if (w[0] == "PLAYERS" && host != null) host.players = int.Parse(w[1]);
                    else if (w[0] == "LIST")
                    {
                        foreach (Host h in hosts)
                            if (h.type == w[1]) writer.WriteLine(h.name + "\t" + h.ip + "\t" + h.port + "\t" + h.players);
                        writer.WriteLine();
                    }
                }
            }
        }
        catch (IOException) { } // the other side has gone
        lock (hosts) hosts.Remove(host);
        client.Close();
    }
}
