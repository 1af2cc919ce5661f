/*
 * Runs the game repeatedly through GameRun against one shared backend folder and one Facebook
 * folder, switching the signed-in Facebook user per run through environment variables. The tests
 * cover uploading and restoring progress, lives and moves passed between two players through the
 * inbox, a failed connection and a purchase that cannot be verified.
 */
using System;
using System.Linq;
using Xunit;

// Two players share one backend and one Facebook folder; the connectivity probe is answered by the replacement server.
public class CloudTests : IClassFixture<ProbeServer>
{
    readonly string address;

    /// <summary>
    /// xUnit makes a new instance for each test, so every test gets its own empty backend and
    /// Facebook folders; the variables are process-wide and hold for every run the test starts.
    /// </summary>
    public CloudTests(ProbeServer server)
    {
        address = server.Address;
        Environment.SetEnvironmentVariable("GAME_BACKEND_DIR", GameRun.NewDataDir());
        Environment.SetEnvironmentVariable("GAME_FACEBOOK_DIR", GameRun.NewDataDir());
    }

    /// <summary>
    /// User "1" plays as Anna Smith, any other as Bob; each run waits 10 before and after the
    /// commands, and look puts the final state in the output before quit.
    /// </summary>
    string Play(string user, string data, params string[] commands)
    {
        Environment.SetEnvironmentVariable("FB_USER_ID", user);
        Environment.SetEnvironmentVariable("FB_USER_NAME", user == "1" ? "Anna Smith" : "Bob");
        return GameRun.PlayOn(address, data, new[] { "wait 10" }.Concat(commands).Concat(new[] { "wait 10", "look", "quit" }).ToArray());
    }

    [Fact]
    public void LogInUploadsTheProgressAndAFreshFolderRestoresIt()
    {
        var first = GameRun.NewDataDir();
        Play("1", first);
        // Between runs the first level's saved progress is edited to state 2 with 500 points, so
        // the log-in run has something to upload.
        GameRun.Change<LocalProgressXML>(first, "LocalProgress", progress => { progress.Levels[0].State = 2; progress.Levels[0].Points = 500; });
        Play("1", first, "tap ButtonFacebook");
        Assert.Equal(1100, GameRun.Saved<PlayerDataXml>(first, "PlayerData").Gold);

        var fresh = GameRun.NewDataDir();
        // A fresh folder logs in and switches to the cloud save, which must bring back both the
        // gold and the edited points.
        var output = Play("1", fresh, "tap ButtonFacebook", "wait 5", "tap ButtonFacebookSwitch");
        Assert.Contains("GET_SAVE", output);
        Assert.Equal(1100, GameRun.Saved<PlayerDataXml>(fresh, "PlayerData").Gold);
        Assert.Equal(500, GameRun.Saved<LocalProgressXML>(fresh, "LocalProgress").Levels[0].Points);
    }

    [Fact]
    public void AnAskedLifeIsSentBackThroughTheInboxAndAccepted()
    {
        string anna = GameRun.NewDataDir(), bob = GameRun.NewDataDir();
        Play("1", anna, "tap ButtonFacebook");
        Play("2", bob, "tap ButtonFacebook", "wait 5", "tap ButtonAskLife");
        // Anna's inbox must show Bob's request before she accepts it, which sends a life back.
        Assert.Contains("Bob (", Play("1", anna, "tap ButtonInbox", "wait 3", "look", "tap ButtonMessageAccept"));
        Play("2", bob, "tap ButtonInbox", "wait 3", "tap ButtonMessageAccept");
        // Six lives, one above the five a first start gives in BootTests, shows the life arrived.
        Assert.Equal(6, GameRun.Saved<PlayerDataXml>(bob, "PlayerData").Lifes);
    }

    [Fact]
    public void MovesAreSentOnceADayAndAcceptedFromTheInbox()
    {
        string anna = GameRun.NewDataDir(), bob = GameRun.NewDataDir();
        Play("2", bob, "tap ButtonFacebook");
        var output = Play("1", anna, "tap ButtonFacebook", "wait 5", "tap ButtonPlay", "wait 5", "tap Egypt", "wait 5",
            "tap ButtonSendMoves", "wait 3", "tap ButtonSendMoves");
        Assert.Contains("Allready sent today", output);
        output = Play("2", bob, "tap ButtonPlay", "wait 3", "tap Egypt", "wait 3", "tap ButtonInbox", "wait 3", "tap ButtonAcceptAll", "wait 3", "tap Level1");
        Assert.Equal(3, GameRun.Saved<PlayerDataXml>(bob, "PlayerData").ExtraMoves);
        Assert.Contains("window: WindowStartLevel", output);
    }

    // Facebook kept on, but neither a Facebook session nor a backend one at the next start: it says the connection failed.
    [Fact]
    public void WithFacebookOnAndNoSessionTheStartSaysTheConnectionFailed()
    {
        var data = GameRun.NewDataDir();
        Play("1", data, "tap ButtonFacebook");
        // A new backend folder leaves no backend session for the Facebook state kept in the data
        // folder.
        Environment.SetEnvironmentVariable("GAME_BACKEND_DIR", GameRun.NewDataDir());
        Assert.Contains("window: WindowConnectionFailed", Play("2", data, "tap ButtonFacebook"));
    }

    [Fact]
    public void AnUnverifiablePurchaseIsRefusedAndBlocksTheUpload()
    {
        var data = GameRun.NewDataDir();
        Play("1", data);
        GameRun.Change<TransactionsXML>(data, "Transactions", transactions =>
            transactions.Transactions.Add(new TransactionXML("coinspack_1000", "1000", "2026-01-01 10:00:00", "GPA.1", "google", "signature", null, null, null, null, 0)));

        var output = Play("1", data, "tap ButtonFacebook");
        Assert.Contains("UNVERIFIED_PURCHASE", output);
        Assert.Contains("window: WindowProfileHacking", output);
        Assert.DoesNotContain("SAVE_PROGRESS", output);
        Assert.Equal(0, GameRun.Saved<TransactionsXML>(data, "Transactions").Transactions.Single(t => t.OrderID == "GPA.1").State);
    }
}
