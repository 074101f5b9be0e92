using Xunit;

public class SinglePlayerTests
{
    [Fact]
    public void StrikeDownTheMiddle()
    {
        string output = Play.Run(Play.NewDataFolder(), "wait 2", "click Canvas/Lobby/Personal", "wait 1", "click Canvas/Dialogs/Trial/Play",
            "wait 3", "drag 540 300 540 700", "wait 6", "show Canvas/Total");
        Assert.Contains("Canvas/Total: Total : 10", output);
    }
}
