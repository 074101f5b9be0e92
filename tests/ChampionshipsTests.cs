using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The championship bracket through the example, against the game's server stand-in.</summary>
public class ChampionshipsTests
{
    /// <summary>Enough users for any bracket: up to seven are asked for.</summary>
    static readonly string[][] Seven = { new[] { "11", "Ann" }, new[] { "12", "Ben" }, new[] { "13", "Cid" },
        new[] { "14", "Dot" }, new[] { "15", "Eve" }, new[] { "16", "Fay" }, new[] { "17", "Gus" } };

    static readonly string[] Join = { "wait 2", "click Canvas/Lobby/Championships", "wait 1", "click Canvas/Dialogs/Championship/Join", "wait 1", "show Canvas/GameMessage" };

    /// <summary>Throws at x on the player's turns for three matches, showing the bracket each second.</summary>
    static string[] Matches(int x)
    {
        return Enumerable.Repeat(new[] { "drag " + x + " 300 " + x + " 700", "wait 1", "show Canvas/Modes/Championships", "show Canvas/GameMessage/Money" }, 330).SelectMany(l => l).ToArray();
    }

    static string Seat(string output, int level, int seat)
    {
        return Regex.Matches(output, "Level" + level + "/Seat" + seat + "/Player/Name/Text: (.*)").Cast<Match>().Last().Groups[1].Value;
    }

    /// <summary>The opponent each pairing (ChamoionshipsInfo) shows, one a lobby start.</summary>
    static string[] Opponents(string output)
    {
        return output.Split(new[] { "[android] hideBanner" }, System.StringSplitOptions.None)
            .Select(lobby => Regex.Match(lobby, "BattleInfo/Player2/Icon/Name: (.*)").Groups[1].Value).ToArray();
    }

    [Fact]
    public void WonRunReachesTheResultAndItsCoins()
    {
        string server = VersusTests.Serve(Seven);
        string output = Play.Run(VersusTests.Saved(20000), new[] { "--server", server }, Join.Concat(Matches(620)).ToArray());
        Assert.Contains("Money/Coin/Text: -10000", output);
        Assert.Contains("Money/Coin/Text: +30000", output);

        int me = Enumerable.Range(0, 8).First(i => Seat(output, 1, i) == "Me");
        // Round one: the neighbouring seat; the semifinal: the other winner of the same four seats; then the
        // other finalist. The losers of each round are marked.
        Assert.Equal(new[] { Seat(output, 1, me ^ 1), Seat(output, 2, (me / 2) ^ 1), Seat(output, 3, (me / 4) ^ 1) }, Opponents(output).Skip(1).Take(3));
        Assert.Equal(4, Regex.Matches(output.Substring(output.LastIndexOf("Level1/Seat0")), "Level1/Seat\\d/Player/Lose/Text").Count);
        Assert.Equal(2, Regex.Matches(output.Substring(output.LastIndexOf("Level1/Seat0")), "Level2/Seat\\d/Player/Lose/Text").Count);
        Assert.Contains("Level3/Seat" + ((me / 4) ^ 1) + "/Player/Lose/Text: Lose", output);
    }

    [Fact]
    public void LostFirstRoundEndsTheRun()
    {
        string output = Play.Run(VersusTests.Saved(20000), new[] { "--server", VersusTests.Serve(Seven) },
            Join.Concat(new[] { "tilt 1" }).Concat(Matches(900).Take(4 * 250)).Concat(new[] { "show Canvas/Lobby", "click Canvas/Lobby/Championships", "wait 1", "click Canvas/Dialogs/Championship/Join", "wait 1", "show Canvas/Modes/Championships" }).ToArray());
        // Back in the lobby, and joining again starts a new bracket.
        int lobby = output.LastIndexOf("Canvas/Lobby/FreeCoins/Time");
        Assert.True(lobby > 0);
        Assert.Contains("Championships/SearchPlayer/Text: Matching players...", output.Substring(lobby));
    }

    [Fact]
    public void UsersWhosePictureFailsAreSeatedAsComputerPlayers()
    {
        // Ids starting with "0": the server stand-in drops the connection before the picture.
        string[][] noPictures = Seven.Select(u => new[] { "0" + u[0], u[1] }).ToArray();
        string output = Play.Run(VersusTests.Saved(20000), new[] { "--server", VersusTests.Serve(noPictures) },
            Join.Concat(new[] { "wait 10", "show Canvas/Modes/Championships" }).ToArray());
        Assert.Equal(new[] { "Me", "Player" }, Enumerable.Range(0, 8).Select(i => Seat(output, 1, i)).Distinct().OrderBy(n => n));
    }

    [Fact]
    public void TooFewCoinsToJoin()
    {
        string output = Play.Run(Play.NewDataFolder(), Join.Concat(new[] { "show Canvas/Modes" }).ToArray());
        Assert.Contains("Message/Content: Lack of coins", output);
        Assert.DoesNotContain("Championships/", output);
    }
}
