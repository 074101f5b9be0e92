using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The LAN match (scene 2): two example processes over loopback, the message framing, the two rows' bonuses.</summary>
public class LanTests
{
    const string Middle = "drag 620 300 620 700", Side = "drag 800 300 800 700", Gutter = "gutter";

    /// <summary>
    /// A player's lines: from second 8 on, one ball each 7 seconds, the host's frame first, then the
    /// client's, two balls a frame (the first, at a side, is never a strike; the last frame's second
    /// goes into the gutter, so there is no third); a drag takes 0.24 s.
    /// </summary>
    static string[] Player(bool isHost)
    {
        List<string> lines = new List<string> { "wait " + (isHost ? 2 : 3), "click Canvas/Lobby/LAN", "type Canvas/LanRoom/Address 127.0.0.1",
            "click Canvas/LanRoom/" + (isHost ? "Host" : "Join"), "show Canvas/LanRoom/Tips", "wait " + (isHost ? 6 : 5) };
        for (int slot = 0; slot < 20; slot++)
        {
            string throw_ = slot % 2 == 0 ? Side : slot % 4 == 1 && slot < 16 ? Middle : Gutter;
            if (isHost != slot % 4 < 2) lines.Add("wait 7");
            else if (throw_ == Gutter) lines.AddRange(new[] { "tilt 1", Middle, "wait 6.76", "tilt 0" });
            else lines.AddRange(new[] { throw_, "wait 6.76" });
        }
        lines.AddRange(new[] { "show Canvas", "click Canvas/Result/Menu", "wait 2" });
        return lines.ToArray();
    }

    /// <summary>As Play.Run, with the game time keeping pace with real time.</summary>
    static string RunRealtime(string[] lines)
    {
        ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Bowling.exe") + "\" --realtime --data \"" + Play.NewDataFolder() + "\"")
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false
        };
        using (Process p = Process.Start(info))
        {
            p.StandardInput.Write(string.Join("\n", lines) + "\n");
            p.StandardInput.Close();
            return p.StandardOutput.ReadToEnd();
        }
    }

    static string Rows(string output)
    {
        return string.Join("\n", output.Split('\n').Where(l => l.StartsWith("Canvas/Score/") || l.StartsWith("Canvas/Result/")));
    }

    [Fact]
    public void TwoPlayersOnOneNetworkPlayFiveFramesEachAndSeeTheSameResult()
    {
        Task<string> host = Task.Run(() => RunRealtime(Player(true)));
        Task<string> client = Task.Run(() => RunRealtime(Player(false)));
        Assert.Contains("Tips: " + GlobalVariable.SERVER_WAIT, host.Result);
        Assert.Contains("Tips: " + GlobalVariable.CLIENT_JOIN, client.Result);
        Assert.Contains("Canvas/Score/Server/Round5/Ball2: 0\nCanvas/Score/Server/Round5/Ball3: \n", host.Result);
        Assert.Contains("Canvas/Score/Client/Round5/Ball2: 0\nCanvas/Score/Client/Round5/Ball3: \n", host.Result);
        Assert.Contains("Canvas/Result/Winner: Player", host.Result);
        Assert.Equal(Rows(host.Result), Rows(client.Result));
        Assert.DoesNotContain("?", host.Result + client.Result);
    }

    /// <summary>A text framed as the other device's LANNetworkManage sends it.</summary>
    static byte[] Frame(string text)
    {
        ByteBuffer buffer = new ByteBuffer();
        buffer.WriteString(text);
        return (byte[])typeof(LANNetworkManage).GetMethod("WriteMessage", BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(LANNetworkManage.GetInstance(), new object[] { buffer.ToBytes() });
    }

    [Fact]
    public void AMessageFramedByWriteMessageReadsBackFromAReceiveBuffer()
    {
        byte[] frame = Frame("{\"kind\":\"User\",\"userName\":\"示例\"}");
        byte[] received = new byte[1024];
        frame.CopyTo(received, 0);
        ByteBuffer read = new ByteBuffer(received);
        Assert.Equal(frame.Length - 2, read.ReadShort());
        Assert.Equal("{\"kind\":\"User\",\"userName\":\"示例\"}", read.ReadString());
    }

    const string Ball1 = "{\"kind\":\"Ball\",\"ballPostion\":\"0.1\"}", Ball2 = "{\"kind\":\"Ball\",\"ballPostion\":\"0.2\"}";

    /// <summary>
    /// The other device (a socket here) sends two steering messages that TCP delivers in one read,
    /// then leaves; returns the texts this side's receive thread raised under key.
    /// </summary>
    static List<string> Received(EventsKey key, Action join, Func<Socket> peer, int silenceMs)
    {
        List<string> texts = new List<string>();
        Action<object> add = text => { lock (texts) texts.Add((string)text); };
        EventsManage.GetInstance().AttachEvent(key, add);
        join();
        using (Socket other = peer())
        {
            Thread.Sleep(silenceMs);
            other.Send(Frame(Ball1).Concat(Frame(Ball2)).ToArray());
        }
        for (int i = 0; i < 100 && texts.Count < 3; i++) Thread.Sleep(20);
        Thread.Sleep(100);
        EventsManage.GetInstance().DetachEvent(key, add);
        return texts;
    }

    [Fact]
    public void EachSideReadsBothMessagesOfOneReadAndOneEmptyTextWhenTheOtherLeaves()
    {
        LANNetworkManage lan = LANNetworkManage.GetInstance();
        try
        {
            Assert.Equal(new[] { Ball1, Ball2, "" }, Received(EventsKey.LanClientMessageReveice, () => lan.CreateHostWithName("127.0.0.1"),
                () => { Socket other = new TcpClient("127.0.0.1", 12500).Client; other.Receive(new byte[1024]); return other; }, 0));
            Singleton<GameMgr>.instance.Close();

            // The host's player takes over 30 seconds for a throw before the two messages.
            TcpListener host = new TcpListener(IPAddress.Loopback, 12500);
            host.Start();
            Assert.Equal(new[] { Ball1, Ball2, "" }, Received(EventsKey.LanServerMessageReveice, () => ThreadPool.QueueUserWorkItem(_ => lan.ConnectToHost("127.0.0.1")),
                () => { Socket other = host.AcceptSocket(); other.Send(Frame("Connected success")); return other; }, 31000));
            host.Stop();
            // The receive thread has closed the socket: a steering message after it is not sent.
            lan.ClientSendMessage(Ball1);
        }
        finally
        {
            Singleton<GameMgr>.instance.Close();
        }
    }

    static MultiPlayerScoreItem[] Row(bool isServer, params int[][] frames)
    {
        MultiPlayerScoreItem[] row = Enumerable.Range(0, 5).Select(i =>
        {
            MultiPlayerScoreItem item = new GameObject("Round" + i).AddComponent<MultiPlayerScoreItem>();
            item.index = i;
            item.isServer = isServer;
            item.scoreTexts = Enumerable.Range(0, i == 4 ? 4 : 3).Select(t => new GameObject("Text").AddComponent<Text>()).ToArray();
            item.Init();
            return item;
        }).ToArray();
        for (int i = 0; i < frames.Length; i++)
        {
            row[i].isStrike = frames[i][0] == 10;
            row[i].isSpare = frames[i].Length > 1 && frames[i][0] + frames[i][1] == 10;
            for (int b = 0; b < frames[i].Length; b++) row[i].SetScore(b, frames[i][b]);
        }
        return row;
    }

    [Fact]
    public void StrikeAndSpareBonusesComeFromTheirOwnRow()
    {
        MultiPlayerManage manage = new GameObject("Manage").AddComponent<MultiPlayerManage>();
        manage.serverScoreItems = Row(true, new[] { 10 }, new[] { 10 }, new[] { 3, 4 });
        manage.clientScoreItems = Row(false, new[] { 10 }, new[] { 1, 2 }, new[] { 9, 1 }, new[] { 5 });
        foreach (MultiPlayerScoreItem item in manage.serverScoreItems.Concat(manage.clientScoreItems)) item.UpdateScore();
        // A strike before a strike takes its second bonus ball from the frame after.
        Assert.Equal(new[] { 23, 17, 7, 0, 0 }, manage.serverScoreItems.Select(i => i.allScore));
        Assert.Equal(new[] { 13, 3, 15, 5, 0 }, manage.clientScoreItems.Select(i => i.allScore));
    }

    [Fact]
    public void EachBallReturnsItsShadowToThePool()
    {
        Engine.Build(() =>
        {
            SinglePlayerScene.Pool(SinglePlayerScene.Ball<MultiPlayerBallController>(), SinglePlayerScene.Shadow());
            SinglePlayerScene.Camera(null);
        });
        SpawnPool pool = GlobalVariable.gamePool = PoolManager.Pools["GamePool"];
        // Two balls of the other side, as MultiPlayerManage shows them, each gone past z 9.
        for (int i = 0; i < 2; i++)
        {
            Transform ball = pool.Spawn("Bowl", new Vector3(0, 0.2f, -9.2f), Quaternion.identity);
            ball.GetComponent<MultiPlayerBallController>().InitBowl(false);
            ball.position = new Vector3(0, 0.2f, 9.5f);
            Engine.Frame();
        }
        int shadows = pool.transform.Cast<Transform>().Count(t => t.name.StartsWith("BallShadow"));
        UnityEngine.Object.DestroyImmediate(pool.gameObject);
        Assert.Equal(1, shadows);
    }
}
