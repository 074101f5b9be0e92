using System.Linq;
using Xunit;

/// <summary>Single player through the example: a throw down the middle, at a side, into the gutter.</summary>
public class SinglePlayerTests
{
    const string Middle = "drag 620 300 620 700", Side = "drag 800 300 800 700", Spare = "drag 420 300 420 700";
    static readonly string[] Gutter = { "tilt 1", Middle, "wait 6", "tilt 0" };

    static string Game(params string[] throws)
    {
        string[] start = { "wait 2", "click Canvas/Lobby/Personal", "wait 1", "click Canvas/Dialogs/Trial/Play", "wait 3" };
        return Play.Run(Play.NewDataFolder(), start.Concat(throws.SelectMany(t => t == "gutter" ? Gutter : t.StartsWith("drag") ? new[] { t, "wait 6" } : new[] { t, "wait 1" }))
            .Concat(new[] { "show Canvas" }).ToArray());
    }

    [Fact]
    public void PlaysFiveFramesPausesAndReturnsToTheLobby()
    {
        string output = Game(Middle, "key F12", "click Canvas/Pause/Resume", Side, Spare, "gutter", "gutter", Middle, Middle, Middle, Middle,
            "show Canvas", "click Canvas/Result/Menu", "wait 2", "click Canvas/Lobby/Personal");
        Assert.Contains("Round1/Ball1: X\nCanvas/Score/Round1/Ball2: \nCanvas/Score/Round1/Score: 20", output);
        Assert.Contains("Round2/Ball1: 6\nCanvas/Score/Round2/Ball2: /\nCanvas/Score/Round2/Score: 10", output);
        Assert.Contains("Round3/Ball1: 0\nCanvas/Score/Round3/Ball2: 0\nCanvas/Score/Round3/Score: \n", output);
        Assert.Contains("Canvas/Total: Total : 90", output);
        Assert.Contains("Canvas/Result/Score/Value: 90", output);
        Assert.DoesNotContain("?", output);
    }

    [Fact]
    public void StrikeAndSpareBonusesReachAcrossFrames()
    {
        string output = Game(Middle, Middle, Side, Spare, "gutter", "gutter", Middle, Middle, Middle);
        Assert.Contains("Round1/Score: 26", output);
        Assert.Contains("Round2/Score: 20", output);
        Assert.Contains("Round3/Score: 10", output);
        Assert.Contains("Canvas/Result/Score/Value: 86", output);
    }

    [Fact]
    public void LastFrameEndsAfterTwoBallsWithoutStrikeOrSpare()
    {
        string output = Game("gutter", "gutter", "gutter", "gutter", "gutter", "gutter", "gutter", "gutter", Side, "gutter");
        Assert.Contains("Canvas/Result/Score/Value: 6", output);
        Assert.Contains("Round5/Ball2: 0", output);
    }
}
