// The way from the main menu to a level by taps, the world locks of the world chooser, the device turned on the map,
// and a cloud tapped on the map.
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Saves = SerializableDictionary<string, LocalProgressXML>;

/// <summary>
/// Each test runs the game as a child process on a fresh data folder and checks its printed output
/// or saved files, so no fixture is shared.
/// </summary>
public class NavigationTests
{
    [Fact]
    public void TapsLeadFromTheMainMenuToLevelOneOfTheFirstWorld()
    {
        var data = GameRun.NewDataDir();
        // On a fresh folder, tapping Level2 opens no window. The other taps come without waits, so
        // they are checked against the sliding windows.
        var output = GameRun.Play(data, "wait 10", "tap ButtonPlay", "wait 3", "tap Egypt", "wait 3",
            "tap Level2", "wait 2", "look", "tap Level1", "tap ButtonPlayLevel", "wait 2", "look",
            "tap ButtonClose", "tap Level1", "wait 2", "look", "tap Level1", "wait 2", "tap ButtonPlayLevel", "wait 3", "look", "quit");
        // Each "look" prints a block starting with "scene: ", so text before the first block is
        // dropped and looks[i] holds the i-th look.
        var looks = output.Split("scene: ").Skip(1).ToArray();
        Assert.StartsWith("WorldMapScene\nwindow: \n", looks[0]);
        // Play tapped while the start window slides in, and a level tapped while it slides out, are refused.
        Assert.StartsWith("WorldMapScene\nwindow: WindowStartLevel", looks[1]);
        Assert.Contains("LevelName (0, 3) text=\"<NORMAL>Level 1\"", looks[1]);
        Assert.StartsWith("WorldMapScene\nwindow: \n", looks[2]);
        Assert.StartsWith("island_1", looks[3]);
        Assert.Contains("moves: 20", looks[3]);
    }

    [Fact]
    public void LoggingInOfflineOnTheMainMenuShowsTheFailureWindowWhichClosesAndPlayLeadsToTheWorldChooser()
    {
        // The run has no replacement server, so the login fails and shows its failure window.
        var output = GameRun.Play(GameRun.NewDataDir(), "wait 10",
            "tap ButtonFacebook", "wait 2", "look", "tap ButtonFacebookClose", "wait 2", "look", "tap ButtonPlay", "wait 3", "look", "quit");
        var looks = output.Split("scene: ").Skip(1).ToArray();
        Assert.StartsWith("MainMenuScene\nwindow: WindowConnectionFailed", looks[0]);
        Assert.Contains("text=\"<NORMAL>No connection. Please try again later.\"", looks[0]);
        Assert.StartsWith("MainMenuScene\nwindow: \n", looks[1]);
        Assert.StartsWith("WorldChooser\nwindow: \n", looks[2]);
    }

    [Fact]
    public void ALockedWorldShowsItsStarsAndPriceAndStaysLocked()
    {
        var data = GameRun.NewDataDir();
        var output = GameRun.Play(data, "wait 10", "tap ButtonPlay", "wait 3", "drag Egypt ButtonBack", "wait 3",
            "tap Xmas", "wait 2", "look", "tap ButtonUnlockWorld", "tap ButtonClose", "wait 2", "tap Xmas", "wait 3", "look", "quit");
        var looks = output.Split("scene: ").Skip(1).ToArray();
        Assert.StartsWith("WorldChooser\nwindow: WindowUnlockWorld", looks[0]);
        // On a fresh folder, zero stars are held toward this world's 24.
        Assert.Contains("Stars (0, 1) text=\"<NORMAL>0/24\"", looks[0]);
        Assert.Contains("Price (0, 0) text=\"<NORMAL>0.99$\"", looks[0]);
        // Tapping Xmas again after ButtonUnlockWorld and ButtonClose still shows the unlock
        // window, and the saved flag stays false.
        Assert.StartsWith("WorldChooser\nwindow: WindowUnlockWorld", looks[1]);
        Assert.False(GameRun.Saved<Saves>(data, "Saves")["Xmas"].Unlocked);
    }

    [Fact]
    public void AWorldOpensWithTheStarsOfTheLevelsBeforeItAndItsLevelPlays()
    {
        var data = GameRun.NewDataDir();
        // A first run creates the saves, which Change then edits.
        GameRun.Play(data, "wait 10", "quit");
        // The first ten Egypt levels get state 2 and two stars each, 20 stars in all. That opens
        // Jungle but not Tibet.
        GameRun.Change<Saves>(data, "Saves", saves => { foreach (var level in saves["Egypt"].Levels.Take(10)) { level.State = 2; level.Stars = 2; } });

        var output = GameRun.Play(data, "wait 10", "tap ButtonPlay", "wait 3", "tap Jungle", "wait 3", "tap Level1", "wait 2", "tap ButtonPlayLevel", "wait 3", "look", "quit");
        Assert.Contains("scene: island_1", output);
        Assert.True(GameRun.Saved<Saves>(data, "Saves")["Jungle"].Unlocked);
        Assert.False(GameRun.Saved<Saves>(data, "Saves")["Tibet"].Unlocked);
    }

    [Fact]
    public void ALevelsStoryPlaysFromItsStartWindowThenTheLevelStarts()
    {
        var data = GameRun.NewDataDir();
        GameRun.Play(data, "wait 10", "quit");
        // Level 1 is set to state 2 and level 2 to state 1, so Level2 opens its start window and
        // story.
        GameRun.Change<Saves>(data, "Saves", saves => { saves["Egypt"].Levels[0].State = 2; saves["Egypt"].Levels[1].State = 1; });

        // Each DialogWindow tap moves the story on, and after the last one the level scene loads.
        var output = GameRun.Play(data, "wait 10", "tap ButtonPlay", "wait 3", "tap Egypt", "wait 3", "tap Level2", "wait 2",
            "tap ButtonPlayLevel", "wait 1", "look", "tap DialogWindow", "wait 1", "look", "tap DialogWindow", "wait 1", "tap DialogWindow", "wait 3", "look", "quit");
        var looks = output.Split("scene: ").Skip(1).ToArray();
        Assert.Contains("Text (0, -6.2) text=\"<NORMAL>The sands hide the oldest treasures. Shall we dig?\"", looks[0]);
        Assert.Contains("Text (0, -6.2) text=\"<NORMAL>Match the dunes and the way will open.\"", looks[1]);
        Assert.StartsWith("island_1", looks[2]);
    }

    [Fact]
    public void TurningTheDeviceGivesTheWindowsAndTheMapCameraTheirLandscapeValuesAndBack()
    {
        // The first turn is looked at on the map, the second turn back too, and a third after
        // going back to the world chooser.
        var output = GameRun.Play(GameRun.NewDataDir(), "wait 10", "tap ButtonPlay", "wait 3", "tap Egypt", "wait 3",
            "turn", "wait 1", "look", "turn", "wait 1", "look", "tap ButtonBack", "wait 3", "turn", "wait 1", "look", "quit");
        var looks = output.Split("scene: ").Skip(1).ToArray();
        Assert.Contains("\n  WindowMain (0, -0.3)\n", looks[0]);
        Assert.Contains("Panel (0, -20.3) scale=1.35\n", looks[0]);
        Assert.Contains("Panel (0, -20) scale=1.78\n", looks[0]);
        Assert.Contains("\nMain Camera (0, 0) size=4.16\n", looks[0]);
        Assert.Contains("\n  WindowMain (0, 0)\n", looks[1]);
        Assert.DoesNotContain("scale=", looks[1]);
        Assert.Contains("\nMain Camera (0, 0) size=7.4\n", looks[1]);
        // The map left, its camera's scaling is gone with it: the world chooser's camera keeps its size.
        Assert.StartsWith("WorldChooser", looks[2]);
        Assert.Contains("\nMain Camera (0, 0) size=5\n", looks[2]);
    }

    [Fact]
    public void ACloudTappedOnTheMapIsKeptAmongTheElementsFoundBefore()
    {
        var data = GameRun.NewDataDir();
        GameRun.Play(data, "wait 10", "quit");
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", data);
        // The engine is reset with this folder set, as GameRun.Saved does, before the prefs are
        // written there for the next run to read.
        EngineLoop.Reset();
        PlayerPrefs.SetString("ElementsFound", ".12");
        PlayerPrefs.Save();

        GameRun.Play(data, "wait 10", "tap ButtonPlay", "wait 3", "tap Egypt", "wait 3", "tap Cloud1", "wait 2", "quit");
        // The engine is reset again, so the read comes from what the second run saved: the cloud's
        // ".1" appended after ".12".
        EngineLoop.Reset();
        Assert.Equal(".12.1", PlayerPrefs.GetString("ElementsFound"));
    }
}
