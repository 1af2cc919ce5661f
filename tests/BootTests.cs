/*
 * Runs the game twice on one fresh data folder: the first run reaches the main menu and buys a
 * tool in the shop, the second only starts, and the saved player data of both are compared.
 */
using System.Linq;
using Xunit;

public class BootTests
{
    [Fact]
    public void FirstStartReachesTheMainMenuAndSavesTheFirstRunStateOnce()
    {
        var data = GameRun.NewDataDir();
        var output = GameRun.Play(data, "wait 10", "look", "tap ButtonPlay", "wait 3", "tap Egypt", "wait 3",
            "tap ButtonShop", "wait 1", "tap Tools", "wait 1", "tap ButtonBuyTool1", "wait 1", "quit");
        Assert.Contains("scene: MainMenuScene", output);
        var first = GameRun.Saved<PlayerDataXml>(data, "PlayerData");
        Assert.Equal(5, first.Lifes);
        Assert.Equal(910, first.Gold);
        // Tool 1's extra one comes from the shop purchase.
        Assert.Equal(new[] { 0, 3, 2, 2, 2, 2, 0, 2 }, first.Tools.Select(t => t.Count));

        // The second start keeps what the first one's play changed.
        GameRun.Play(data, "wait 10", "quit");
        var second = GameRun.Saved<PlayerDataXml>(data, "PlayerData");
        Assert.Equal(910, second.Gold);
        Assert.Equal(first.Tools.Select(t => t.Count), second.Tools.Select(t => t.Count));
    }
}
