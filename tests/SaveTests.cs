/*
 * Checks the save file in two ways. Two runs of the example share one data folder, and the file is
 * edited between them, so the second start has to show the edited name. In-process calls to the
 * save store check that a key written as one type reads back as its getter's default when fetched
 * as another.
 */
using System.IO;
using Xunit;

/// <summary>The save file, written and read through DataInit at the game's start.</summary>
public class SaveTests
{
    [Fact]
    public void FirstStartWritesThePlayerAndASecondStartReadsItBack()
    {
        string folder = Play.NewDataFolder(), file = Path.Combine(folder, "GameData.txt");
        Play.Run(folder, "wait 2", "click Canvas/Dialogs/CheckIn/CheckIn", "wait 3");
        string saved = File.ReadAllText(file);
        Assert.Contains("Player _|_ PLAYER _|_ {\"playerName\":\"Player\"", saved);
        Assert.Contains("\"playerLv\":1", saved);
        Assert.Contains("BallModel _|_ BALL0 _|_ {\"status\":1}", saved);
        Assert.Contains("Boolean _|_ MUSIC _|_ True", saved);
        Assert.Contains("Boolean _|_ FIRST_RUN _|_ False", saved);

        // Only the name is changed, so seeing Tester after the second start shows the file was
        // read rather than replaced by defaults.
        File.WriteAllText(file, saved.Replace("\"playerName\":\"Player\"", "\"playerName\":\"Tester\""));
        string output = Play.Run(folder, "wait 2", "click Canvas/Lobby/Personal", "wait 1", "click Canvas/Dialogs/Trial/Play", "wait 1", "show Canvas/PlayerName");
        Assert.Contains("Canvas/PlayerName: Tester", output);
    }

    [Fact]
    public void KeyStoredUnderAnotherTypeReadsAsTheDefault()
    {
        // CHECKIN is stored as a string and MUSIC as an int, each the wrong type for its getter,
        // so the expected 0 and true are defaults, not the stored values.
        GameData.SetString(GameKey.CHECKIN.ToString(), "3");
        GameData.SetInt(GameKey.MUSIC.ToString(), 0);
        Assert.Equal(0, GameDataManger.GetCheckInDay());
        Assert.True(GameDataManger.GetMusicStatus());
    }
}
