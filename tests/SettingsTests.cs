/*
 * Each settings test runs the game in its own process on a fresh data dir, taps through the
 * settings window and reads the text printed by each "look". A second run on the same dir then
 * checks what the first run saved. Only the support test passes the probe server's address to the
 * game.
 */
using System;
using Xunit;

public class SettingsTests(ProbeServer server) : IClassFixture<ProbeServer>
{
    [Fact]
    public void MusicAndSoundSwitchedOffStayOffAfterARestart()
    {
        var data = GameRun.NewDataDir();
        var first = GameRun.Play(data, "wait 10", "tap ButtonSettings", "wait 2", "tap ButtonMusic", "tap ButtonSound", "look", "quit");
        // One tap on ButtonMusic turns music off.
        Assert.Contains("ButtonMusic (0, 3) text=\"<NORMAL>Music: off\"", first);
        var second = GameRun.Play(data, "wait 10", "tap ButtonSettings", "wait 2", "look", "quit");
        Assert.Contains("text=\"<NORMAL>Music: off\"", second);
        Assert.Contains("text=\"<NORMAL>Sounds: off\"", second);
    }

    [Fact]
    public void ChangedLanguageShowsOnScreenAndIsKept()
    {
        var data = GameRun.NewDataDir();
        var first = GameRun.Play(data, "wait 10", "tap ButtonSettings", "wait 2", "tap ButtonLanguage", "look", "quit");
        // One tap on ButtonLanguage switches the window's text to Polish at once.
        Assert.Contains("text=\"<NORMAL>Ustawienia\"", first);
        var second = GameRun.Play(data, "wait 10", "look", "quit");
        Assert.Contains("text=\"<NORMAL>Język: polski\"", second);
    }

    [Fact]
    public void OnlyTheWholeReleaseCodeShowsTheDebugObjectsAndTheyStayOn()
    {
        var data = GameRun.NewDataDir();
        var first = GameRun.Play(data, "wait 10", "tap ButtonSettings", "wait 2",
            "tap Dial6", "tap Dial6", "tap Dial2", "tap Dial5", "tap Dial4", "tap Dial9", "look",
            "tap Dial6", "tap Dial6", "tap Dial2", "tap Dial5", "tap Dial4", "tap Dial7", "look",
            "tap ButtonSettingsClose", "wait 1", "tap ButtonPlay", "wait 3", "look", "quit");
        // Two of the taps are split by looks that also print, so the count tells which sequences
        // showed the debug objects.
        Assert.Equal(2, CountOf(first, "DevVersion"));
        var second = GameRun.Play(data, "wait 10", "look", "quit");
        Assert.Contains("DevVersion", second);
    }

    // The support button opens a mail to support whose body tells the player's gold and levels version (the IP lookup needs the server).
    [Fact]
    public void TheSupportMailHoldsThePlayersGoldAndLevelsVersion()
    {
        var output = GameRun.PlayOn(server.Address, GameRun.NewDataDir(), "wait 10", "tap ButtonSettings", "wait 2", "tap ButtonSupport", "quit");
        // The URL runs from "OpenURL: " to the end of its line, and it is unescaped so that the
        // body's newlines can be matched.
        var mail = Uri.UnescapeDataString(output.Split("OpenURL: ")[1].Split('\n')[0]);
        Assert.StartsWith("mailto:support@game-studio.example?subject=Info&body=", mail);
        Assert.Contains("\nGOLD: 1000\nLEVELS CurrentVersion: 1\n", mail);
    }

    /// <summary>
    /// Each non-overlapping match removed shortens the text by part.Length. For example,
    /// "abDevVersionDevVersion" has 22 characters and "ab" has 2, so (22 - 2) / 10 = 2. An empty
    /// part divides by zero.
    /// </summary>
    static int CountOf(string text, string part)
    {
        return (text.Length - text.Replace(part, "").Length) / part.Length;
    }
}
