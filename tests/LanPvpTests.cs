using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>LANPVPManage's rooms: two example processes and the master server stand-in on loopback.</summary>
public class LanPvpTests
{
    /// <summary>An example process whose standard input the test feeds while it runs.</summary>
    static Process Game(string master)
    {
        // Each process gets seed 1, its own fresh data folder and the master server's address,
        // with input and output redirected.
        string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Bowling.exe");
        ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + exe + "\" --seed 1 --data \"" + Play.NewDataFolder() + "\" --master " + master)
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false, StandardOutputEncoding = Encoding.UTF8
        };
        info.EnvironmentVariables["LANG"] = "C.UTF-8"; // Encoding.Default, with which SendData encodes, is UTF-8 on the device
        return Process.Start(info);
    }

    /// <summary>
    /// The pause after writing gives the other process time to act before the next lines arrive.
    /// </summary>
    static void Say(Process game, int pauseMs, params string[] lines)
    {
        foreach (string line in lines) game.StandardInput.WriteLine(line);
        Thread.Sleep(pauseMs);
    }

    /// <summary>
    /// Closing input ends the command stream; reading all output before WaitForExit keeps a full
    /// output pipe from blocking the process.
    /// </summary>
    static string End(Process game)
    {
        game.StandardInput.Close();
        string output = game.StandardOutput.ReadToEnd();
        game.WaitForExit();
        return output;
    }

    [Fact]
    public void SecondPlayerFindsTheRoomLinksAndTheFirstShowsTheMessage()
    {
        // Port 0 lets the system pick a free port, read back from the listener's endpoint.
        TcpListener master = MasterServerStandIn.Start(0);
        string address = "127.0.0.1:" + ((IPEndPoint)master.LocalEndpoint).Port;
        Process first = Game(address), second = Game(address);
        Say(first, 3000, "click Canvas/Lobby/LAN", "click Canvas/LanRoom/CreateHost");
        Say(second, 2000, "click Canvas/Lobby/LAN", "click Canvas/LanRoom/Refresh");
        Say(second, 0, "wait 0.1", "click Canvas/LanRoom/GetHost", "click Canvas/LanRoom/LinkHost", "click Canvas/LanRoom/SendData");
        // The second process finishes its send before the first is asked to show its message.
        string said = End(second);
        Say(first, 0, "wait 0.1", "show Canvas/GameMessage");
        string shown = End(first);
        master.Stop();

        Assert.Contains("Count==>Room1\nhostName==>Room1\nerror==>NoError", said);
        Assert.Contains("Canvas/GameMessage/Message/Content: 示例示例示例", shown);
    }

    [Fact]
    public void RoomsThatShareANameAreListedOnceAndTheRoomsAfterThemStillAre()
    {
        TcpListener master = MasterServerStandIn.Start(0);
        MasterServer.port = ((IPEndPoint)master.LocalEndpoint).Port;
        // Other devices' rooms, in this order: two made by CreateHost, so both "Room1", then a "Room2".
        TcpClient[] rooms = new[] { "Room1", "Room1", "Room2" }.Select(name =>
        {
            TcpClient room = new TcpClient("127.0.0.1", MasterServer.port);
            // One tab-separated registration line per room, each on its own connection.
            byte[] line = Encoding.UTF8.GetBytes("REGISTER\tPvP\t" + name + "\t12500\t1\n");
            room.GetStream().Write(line, 0, line.Length);
            // The pause keeps the three registrations arriving in the listed order.
            Thread.Sleep(100);
            return room;
        }).ToArray();
        LANPVPManage pvp = null;
        Engine.Build(() => pvp = new GameObject("LanRoom").AddComponent<LANPVPManage>());
        pvp.Refresh();
        // Polls for up to 50 frames, 20 ms apart, until two names are listed.
        for (int i = 0; i < 50 && pvp.GetHostName().Count < 2; i++)
        {
            Thread.Sleep(20);
            Engine.Frame();
        }
        foreach (TcpClient room in rooms) room.Close();
        master.Stop();

        // The two "Room1" registrations show up once, and "Room2", registered after them, is still
        // listed.
        Assert.Equal(new[] { "Room1", "Room2" }, pvp.GetHostName());
    }
}
