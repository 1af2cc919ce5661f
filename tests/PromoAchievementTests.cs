// Promo codes typed in the promo window (checked locally, then refused by the backend stand-in, which knows no code), the
// achievement of a bought avatar, moved at the next start, and that of an event world's last level, kept across starts.
using System;
using System.Linq;
using GarleRia;
using UnityEngine;
using Xunit;

namespace PromoAchievementTests;

/// <summary>
/// The ProbeServer fixture is shared by this class, and its address is what PlayOn gives the game
/// as its backend.
/// </summary>
public class PromoCodeTests(ProbeServer server) : IClassFixture<ProbeServer>
{
    [Fact]
    public void ACodeOfWrongLengthOrWithLettersOutOfCodesIsRefusedUnsentAndAWellFormedOneIsSentRefusedAndGrantsNothing()
    {
        // The backend's directory comes from its own NewDataDir call, apart from the player's dir
        // on the next line, so the backend starts with nothing stored.
        Environment.SetEnvironmentVariable("GAME_BACKEND_DIR", GameRun.NewDataDir());
        var data = GameRun.NewDataDir();
        // The generated code gets a dash after its first four characters and is lower-cased, so
        // the local check must accept both for this code to be sent.
        string wellFormed = CodeUtils.generateCode("ABCD", "EFGHIJKLMNOPQR", false).Insert(4, "-").ToLower();
        var output = GameRun.PlayOn(server.Address, data, "wait 10", "tap ButtonPromo",
            "tap ButtonPromoCode", "type ABCD-EFGHIJKLMNOPQRSTU", "tap ButtonPromoOk", "wait 1", "look", "wait 3",
            "tap ButtonPromoCode", "type 00000000-00000000-VVVV", "tap ButtonPromoOk", "wait 1", "look", "wait 3",
            "tap ButtonPromoCode", "type " + wellFormed, "tap ButtonPromoOk", "wait 1", "look", "quit");
        // Splitting on "scene: " and skipping the text before the first look leaves one piece per
        // look, so looks[i] is the i-th look.
        var looks = output.Split("scene: ").Skip(1).ToArray();
        Assert.Contains("PromoMessage (0, 1) text=\"<NORMAL>This code is not valid.\"", looks[0]);
        Assert.Contains("PromoMessage (0, 1) text=\"<NORMAL>This code is not valid.\"", looks[1]);
        // The first two pieces of the split run up to the second look, and so cover both malformed
        // codes' OK taps.
        Assert.DoesNotContain("SEND_PROMOCODE", string.Join("", output.Split("scene: ").Take(2)));
        Assert.Contains("PromoMessage (0, 1) text=\"<NORMAL>This code is not valid.\"", looks[2]);
        // Exactly one line of the whole output mentions the send, and it is the well-formed
        // code's.
        Assert.Single(output.Split('\n'), l => l.Contains("SEND_PROMOCODE"));
        // The gold stays at 1000, the start's amount shown by the support mail test, so the
        // refused code granted nothing.
        Assert.Equal(1000, GameRun.Saved<PlayerDataXml>(data, "PlayerData").Gold);
    }
}

public class AvatarAchievementTests
{
    [Fact]
    public void ABoughtAvatarMovesTheAvatarAchievementAtTheNextStart()
    {
        var data = GameRun.NewDataDir();
        GameRun.Play(data, "wait 10", "tap ButtonPlay", "wait 3", "tap Egypt", "wait 3", "tap ButtonShop", "wait 1", "tap Avatars", "wait 1", "tap ButtonBuyAvatar", "wait 1", "quit");
        GameRun.Play(data, "wait 10", "quit");
        GameRun.Saved<PlayerDataXml>(data, "PlayerData");
        // The key is read with "0" as its default, so "1" proves that the second start moved the
        // achievement.
        Assert.Equal("1", SecurePlayerPrefs.GetString("AchievementProgress_achievement_jackadandy", "0", Serializer.PKey));
    }
}

/// <summary>
/// The tests of this xUnit collection share the one game in this process and never run in parallel.
/// </summary>
[Collection("Game in this process")]
public class EventAchievementTests : IClassFixture<Booted>
{
    [Fact]
    public void WinningTheEventWorldsLastLevelUnlocksItsAchievementForGood()
    {
        var progress = ProgressManager.Instance;
        progress.PlayerDataXml.Lifes = 5;
        progress.CurrentWorldId = "Xmas";
        var level = InProcess.Open(2);
        Assert.False(AchievementsManager.Instance.IsUnlocked("achievement_xmas"));

        Program.Command("swap 2 0 3 0");
        Program.Command("wait 3");
        Program.Command("tap " + level.levelBoard.board[4, 4].name);
        Program.Command("wait 20");
        // Level 1 ends in State 2, the value SetStars in SpecialLevelTests gives to won levels.
        Assert.Equal(2, progress.GetLevelProgress(1).State);

        // Quitting and starting again in-process means the unlock must come from saved state.
        EngineLoop.Quit();
        InProcess.Start();
        Assert.True(AchievementsManager.Instance.IsUnlocked("achievement_xmas"));
        // A second achievement stays locked, so the win unlocks only the event's own.
        Assert.False(AchievementsManager.Instance.IsUnlocked("achievement_bingo"));
    }
}
