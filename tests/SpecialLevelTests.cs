// The special level of the world map (its star lock, its lives, its finish window and best score) and the
// event worlds that show while their dates run.
using System.Linq;
using Xunit;
using Saves = SerializableDictionary<string, LocalProgressXML>;

public class SpecialLevelTests
{
    /// <summary>
    /// These taps lead from the main menu to the special level's window on the Egypt map.
    /// </summary>
    static readonly string[] ToSpecialLevel = { "wait 10", "tap ButtonPlay", "wait 3", "tap Egypt", "wait 3", "tap ButtonSpecialLevel", "wait 2" };

    /// <summary>
    /// SetStars marks the first `levels` levels of the world as won with three stars (State 2) and
    /// opens the next one (State 1). With levels = 3, indices 0 to 2 give 9 stars and index 3
    /// opens. Levels must hold more than `levels` entries.
    /// </summary>
    static void SetStars(string data, string world, int levels)
    {
        GameRun.Change<Saves>(data, "Saves", saves =>
        {
            foreach (var level in saves[world].Levels.Take(levels)) { level.State = 2; level.Stars = 3; }
            saves[world].Levels[levels].State = 1;
        });
    }

    [Fact]
    public void BelowItsStarsTheSpecialLevelIsLockedAndRefusesPlay()
    {
        var data = GameRun.NewDataDir();
        // A fresh data dir has no stars, so the lock shows 0/9.
        var output = GameRun.Play(data, ToSpecialLevel.Concat(new[] { "look", "tap ButtonPlaySpecialLevel", "wait 3", "look", "quit" }).ToArray());
        var looks = output.Split("scene: ").Skip(1).ToArray();
        Assert.StartsWith("WorldMapScene\nwindow: WindowSpecialLevelStart", looks[0]);
        Assert.Contains("Steps (0, 1) text=\"<NORMAL>0/9\"", looks[0]);
        Assert.Contains("StarsToGo (0, 0) text=\"<NORMAL>9 stars to go\"", looks[0]);
        // The play button takes no tap, and the second look is still the world map.
        Assert.Contains("nothing to tap on ButtonPlaySpecialLevel", output);
        Assert.StartsWith("WorldMapScene", looks[1]);
    }

    [Fact]
    public void WithItsStarsTheSpecialLevelCostsItsLivesAndItsFinishKeepsTheBestScoreAcrossRestarts()
    {
        var data = GameRun.NewDataDir();
        // This first run writes the save files that SetStars then edits.
        GameRun.Play(data, "wait 10", "quit");
        // Three levels at three stars each give the 9 stars that the lock asks for.
        SetStars(data, "Egypt", 3);
        var play = ToSpecialLevel.Concat(new[] { "tap ButtonPlaySpecialLevel", "wait 3" });
        var output = GameRun.Play(data, play.Concat(new[] { "swap 3 5 4 5", "wait 20", "look", "tap ButtonSpecialLevelFinish", "wait 3", "look", "quit" }).ToArray());
        var looks = output.Split("scene: ").Skip(1).ToArray();
        // One swap leaves 98 moves and scores 60, and the finish pays 5 coins.
        Assert.StartsWith("island_1\nwindow: WindowSpecialLevelFinish\nmoves: 98 score: 60", looks[0]);
        Assert.Contains("Score (0, 3) text=\"<PREMIUM>60\"", looks[0]);
        Assert.Contains("HighScore (0, 2) text=\"<PREMIUM>60\"", looks[0]);
        Assert.Contains("Coins (-1, 1) text=\"<NORMAL>5\"", looks[0]);
        Assert.StartsWith("WorldMapScene", looks[1]);
        Assert.Equal(3, GameRun.Saved<PlayerDataXml>(data, "PlayerData").Lifes);

        // No move this time: no life is taken, the score is 0 and the best score stays.
        output = GameRun.Play(data, play.Concat(new[] { "wait 20", "look", "quit" }).ToArray());
        Assert.Contains("Score (0, 3) text=\"<PREMIUM>0\"", output);
        Assert.Contains("HighScore (0, 2) text=\"<PREMIUM>60\"", output);
        // The best score is kept in "SpecialLevels" under the key "XmasDig".
        Assert.Equal(60, GameRun.Saved<SerializableDictionary<string, LocalProgressLevelXML>>(data, "SpecialLevels")["XmasDig"].Points);
        Assert.Equal(3, GameRun.Saved<PlayerDataXml>(data, "PlayerData").Lifes);
    }

    [Fact]
    public void TheRunningEventShowsOnTheMapAndLeadsToItsWorldWhileThePastOneStaysHidden()
    {
        var data = GameRun.NewDataDir();
        GameRun.Play(data, "wait 10", "quit");
        // The Xmas world is unlocked in the saves so that its levels can be entered from the event
        // banner.
        GameRun.Change<Saves>(data, "Saves", saves => saves["Xmas"].Unlocked = true);

        var output = GameRun.Play(data, "wait 10", "tap ButtonPlay", "wait 3", "tap Egypt", "wait 3", "look",
            "tap ButtonEventWorld", "wait 3", "tap Xmas", "wait 3", "tap Level1", "wait 2", "tap ButtonPlayLevel", "wait 3", "look", "quit");
        var looks = output.Split("scene: ").Skip(1).ToArray();
        Assert.Contains("ButtonEventWorld (0, 3.5) sprite=XmasEventBanner", looks[0]);
        // The past event's map object is absent.
        Assert.DoesNotContain("AtlantisEventHost", looks[0]);
        Assert.StartsWith("island_1", looks[1]);
        // Level 1 of Xmas opens the island_1 scene with 25 moves.
        Assert.Contains("moves: 25", looks[1]);
    }
}
