using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

/// <summary>The online versus through the example, against the game's server stand-in on loopback.</summary>
public class VersusTests
{
    /// <summary>A free loopback port: the server stand-in is started on it, or nothing listens there.</summary>
    public static string FreeAddress()
    {
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return "http://127.0.0.1:" + port;
    }

    public static string Serve(params string[][] users)
    {
        string address = FreeAddress();
        GameServer.users = users;
        GameServer.Start(int.Parse(address.Split(':')[2]));
        return address;
    }

    /// <summary>A data folder with a saved player (coins and the ball, lane and pin in use).</summary>
    public static string Saved(int coins, int item = 0)
    {
        string folder = Play.NewDataFolder();
        File.WriteAllText(Path.Combine(folder, "GameData.txt"), "Boolean _|_ FIRST_RUN _|_ False\n_|_\nPlayer _|_ PLAYER _|_ {\"playerName\":\"Me\",\"playerFBId\":\"\",\"playerLv\":1,\"playerCoins\":" + coins +
            ",\"playerBallIndex\":" + item + ",\"playerLaneIndex\":" + item + ",\"playerPinIndex\":" + item + ",\"playerChampionshipLevel\":1}\n_|_\n");
        return folder;
    }

    /// <summary>Throws at screen x whenever it is the player's turn, for a whole match: 620 (the pocket) strikes, 540 (the middle)
    /// and 900 leave pins; tilted, every ball goes into the gutter.</summary>
    public static string[] Match(int x)
    {
        return Enumerable.Repeat(new[] { "drag " + x + " 300 " + x + " 700", "wait 1", "show Canvas/Score" }, 120).SelectMany(l => l).ToArray();
    }

    static readonly string[] Room1 = { "wait 2", "click Canvas/Lobby/Global", "wait 1", "click Canvas/Modes/Competition/Scenes/Rooms/Room1", "wait 1" };

    [Fact]
    public void MatchAgainstAServerUserPaysTheResult()
    {
        string server = Serve(new[] { "1001", "Alice" });
        string output = Play.Run(Play.NewDataFolder(), new[] { "--server", server },
            new[] { "wait 2", "click Canvas/Dialogs/CheckIn/CheckIn" }.Concat(Room1).Concat(new[] { "click Canvas/Dialogs/Trial/Match", "wait 6",
            "show Canvas/Modes/Competition/VSPanel/Player2" }).Concat(Match(620)).Concat(new[] { "click Canvas/Dialogs/Result/OK", "wait 1", "show Canvas/GameMessage/Money" }).ToArray());
        Assert.Contains("VSPanel/Player2/Icon/Name: Alice", output);
        Assert.Contains("Canvas/Score/Player2Name: Alice", output);
        Assert.Contains("Canvas/Score/Player1Total: Total : 150", output);
        // Won with ball, pin and lane 0: the room's prize and 50 experience, no buffs.
        Assert.Contains("Canvas/GameMessage/Money/Coin/Text: +200", output);
        Assert.Contains("Canvas/GameMessage/Money/Exp/Text: +50", output);
    }

    [Fact]
    public void TurnsGoFrameByFrameAndAnOpenLastFrameEndsAfterTwoBalls()
    {
        string output = Play.Run(Play.NewDataFolder(), new[] { "--server", FreeAddress() },
            new[] { "wait 2", "click Canvas/Dialogs/CheckIn/CheckIn" }.Concat(Room1).Concat(new[] { "click Canvas/Dialogs/Trial/Match", "wait 4" })
            .Concat(Match(540)).Concat(new[] { "show Canvas/Dialogs/Result" }).ToArray());
        string[] boards = output.Split(new[] { "Canvas/Score/Player1/Round1/Ball1" }, System.StringSplitOptions.None);
        // The opponent's first ball comes after the player's two, before the player's second frame.
        string first = boards.First(b => b.Contains("Player2/Round1/Ball1: ") && !b.Contains("Player2/Round1/Ball1: \n"));
        Assert.DoesNotContain("Player1/Round1/Score: \n", first);
        Assert.Contains("Player1/Round2/Ball1: \n", first);
        Assert.Contains("Player2Name: Player", output);
        Assert.Contains("Player1/Round5/Ball3: \n", boards.Last(b => b.Contains("Player1/Round5/Ball2: ") && !b.Contains("Player1/Round5/Ball2: \n")));
        // Lost with lane 0: no coins, 20 experience.
        Assert.Contains("Result/Exp/Value: +20", output);
        Assert.DoesNotContain("Result/CoinsLose", output);
    }

    [Fact]
    public void TooFewCoinsForTheRoom()
    {
        string output = Play.Run(Play.NewDataFolder(), Room1.Concat(new[] { "show Canvas/GameMessage/Message" }).ToArray());
        Assert.Contains("Message/Content: Lack of coins", output);
    }

    [Fact]
    public void ResultAmountsWithTheBuffs()
    {
        // Item 6: ball and pin buff 0.06. A win pays 200 coins and 6% more, 50 experience and 6% more.
        string output = Play.Run(Saved(1000, 6), new[] { "--server", FreeAddress() }, Room1.Concat(new[] { "click Canvas/Dialogs/Trial/Match", "wait 4" })
            .Concat(Match(620)).Concat(new[] { "show Canvas/Dialogs/Result" }).ToArray());
        Assert.Contains("Result/Coins/Value: +200", output);
        Assert.Contains("Result/CoinsBuff/Value: +12", output);
        Assert.Contains("Result/Exp/Value: +50", output);
        Assert.Contains("Result/ExpBuff/Value: +3", output);
    }

    [Fact]
    public void TheTappedRoomIsChargedAndLeavingAFoundMatchStaysInTheLobby()
    {
        // Room2 tapped while the list shows page 0; the opponent is found within 3 s, the match would load by 9 s.
        string output = Play.Run(Saved(1000), new[] { "--server", FreeAddress() }, "wait 2", "click Canvas/Lobby/Global", "wait 1",
            "click Canvas/Modes/Competition/Scenes/Rooms/Room2", "click Canvas/Dialogs/Trial/Match", "wait 0.2", "show Canvas/GameMessage/Money", "wait 4",
            "click Canvas/Modes/Competition/VSPanel/ExitMatching", "click Canvas/Dialogs/ExitMatching/Exit", "wait 8", "show Canvas/Score");
        Assert.Contains("Money/Coin/Text: -500", output);
        Assert.DoesNotContain("Canvas/Score/", output);
    }

    [Fact]
    public void LeavingTheSearchShowsTheArrowsOfThePage()
    {
        GlobalVariable.serverUrl = FreeAddress();
        Engine.RegisterScene(0, LobbyScene.Build);
        Engine.LoadScene(0);
        Engine.Run(2);
        GlobalVariable.currentPlayer.playerCoins = 10000;
        Program.Run("click Canvas/Lobby/Global");
        Competition competition = Object.FindObjectOfType<Competition>();
        // On page 0 the right arrow comes back, on page 2 the left; matching hid both.
        foreach (Transform arrow in new[] { competition.rightButton, competition.leftButton })
        {
            competition.TrialMaching();
            Engine.Run(1);
            Program.Run("click Canvas/Modes/Competition/VSPanel/ExitMatching");
            Program.Run("click Canvas/Dialogs/ExitMatching/Exit");
            Assert.Equal(Vector3.one, arrow.localScale);
            Program.Run("click Canvas/Modes/Competition/Scenes/Right");
            Program.Run("click Canvas/Modes/Competition/Scenes/Right");
        }
    }

    [Fact]
    public void ResetStandsThePinsBackUnderTheLane()
    {
        SinglePlayerTests.ResetStandsAPinBack((pin, i) => pin.AddComponent<VSPlayerBowl>().index = i, set => set.AddComponent<VSPlayerBowlManage>().bottles = SinglePlayerScene.Children(set));
    }
}
