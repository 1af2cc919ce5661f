using System.Linq;
using Xunit;

public class BootTests
{
    [Fact]
    public void FirstStartReachesTheMainMenuAndSavesTheFirstRunStateOnce()
    {
        var data = GameRun.NewDataDir();
        var output = GameRun.Play(data, "wait 10", "look", "quit");
        Assert.Contains("scene: MainMenuScene", output);
        var first = GameRun.Saved<PlayerDataXml>(data, "PlayerData");
        Assert.Equal(5, first.Lifes);
        Assert.Equal(1000, first.Gold);
        Assert.Equal(6, first.Tools.Count(t => t.Count == 2));

        GameRun.Play(data, "wait 10", "quit");
        var second = GameRun.Saved<PlayerDataXml>(data, "PlayerData");
        Assert.Equal(5, second.Lifes);
        Assert.Equal(1000, second.Gold);
        Assert.Equal(first.Tools.Select(t => t.Count), second.Tools.Select(t => t.Count));
    }
}
