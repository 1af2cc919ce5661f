/*
 * Runs the game as a child process (GameRun.PlayOn) against a local HTTP server that serves a
 * folder, then checks the console output and the files left in a fresh data folder. The first test
 * serves the bundled "www" folder twice on one data folder, so the second run sees the pack
 * already kept. The second test builds its own server root with a bad archive and a non-XML shop
 * answer. The third test stops the server before the run, so every fetch fails. Each started
 * server is stopped in finally, or before the run in the offline case.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;
using Xunit;

public class DownloadTests
{
    [Fact]
    public async Task NewPackCatalogueAndAdsSettingsAreFetchedAndThePackIsKept()
    {
        var data = GameRun.NewDataDir();
        var server = Server.Start(Path.Combine(AppContext.BaseDirectory, "www"));
        try
        {
            // "wait 10" leaves the start time to check, download and extract before "quit".
            var first = GameRun.PlayOn(Server.Address(server), data, "wait 10", "quit");
            Assert.Contains("Extract new levels completed.", first);
            Assert.Contains("New ShopData.xml successfully downloaded", first);
            Assert.Contains("mapSku coins_6000", first);
            Assert.Contains("[UnityAds] Show video", first);
            // The extracted pack is read back from persistent/OnlineLevels/Egypt through the
            // game's own Serializer.
            var level = Serializer.DeserializeXMLFromString<LevelDataXML>(File.ReadAllText(Path.Combine(data, "persistent", "OnlineLevels", "Egypt", "1.xml")));
            Assert.Equal(25, level.LevelInfo.Moves);

            // This run uses the same data folder, so the version check finds nothing new and the
            // kept pack's id is logged.
            var second = GameRun.PlayOn(Server.Address(server), data, "wait 10", "quit");
            Assert.Contains("New levels version doesn't exists.", second);
            Assert.Contains("LevelPackId=001.002", second);
        }
        finally { await server.StopAsync(); }
    }

    [Fact]
    public async Task APackWithAnEntryOutsideItsFolderIsRefusedWholeAndACatalogueNotInXmlLeavesTheStoredOne()
    {
        var data = GameRun.NewDataDir();
        // The server root is built by hand: CheckLevels.php answers with the text "2", and
        // getConfig.php answers with text that is not XML.
        var root = Directory.CreateTempSubdirectory("www-").FullName;
        Directory.CreateDirectory(Path.Combine(root, "Levels", "data", "1"));
        File.WriteAllText(Path.Combine(root, "Levels", "CheckLevels.php"), "2");
        Directory.CreateDirectory(Path.Combine(root, "shop"));
        File.WriteAllText(Path.Combine(root, "shop", "getConfig.php"), "Service unavailable");
        using (var zip = ZipFile.Open(Path.Combine(root, "Levels", "data", "1", "2.zip"), ZipArchiveMode.Create))
        {
            zip.CreateEntry("LevelsConf.xml");
            // This entry's path climbs two folders up, so the whole archive is refused, including
            // LevelsConf.xml, and OnlineLevels stays empty.
            zip.CreateEntry("../../outside.xml");
        }
        var server = Server.Start(root);
        try
        {
            var output = GameRun.PlayOn(Server.Address(server), data, "wait 10", "quit");
            Assert.Contains("Levels archive contains entries outside the levels folder.", output);
            Assert.False(File.Exists(Path.Combine(data, "outside.xml")));
            Assert.Empty(Directory.GetFileSystemEntries(Path.Combine(data, "persistent", "OnlineLevels")));
            // The shop answer fails to parse, and the stored catalogue (coins_5000) stays, unlike
            // the served coins_6000 in the first test.
            Assert.Contains("Error while reading XML!", output);
            Assert.Contains("mapSku coins_5000", output);
        }
        finally { await server.StopAsync(); }
    }

    [Fact]
    public async Task WithTheServerStoppedTheBundledLevelsCatalogueAndAdsSettingsAreUsed()
    {
        var data = GameRun.NewDataDir();
        var server = Server.Start(Path.Combine(AppContext.BaseDirectory, "www"));
        string address = Server.Address(server);
        // The address is taken before stopping, so the run points at a port where nothing answers.
        await server.StopAsync();

        // This taps through the world map to Egypt and its ads button, so the bundled ads settings
        // choose the provider.
        var output = GameRun.PlayOn(address, data, "wait 10", "tap ButtonPlay", "wait 3", "tap Egypt", "wait 3", "tap ButtonAdsWorldMap", "wait 2", "quit");
        Assert.Contains("Can't check levels", output);
        Assert.Contains("Can't download ShopData.xml", output);
        Assert.Contains("mapSku coins_5000", output);
        Assert.Contains("[AdMob] Show", output);
        // The gold is read back from the saved PlayerData with GameRun.Saved.
        Assert.Equal(1300, GameRun.Saved<PlayerDataXml>(data, "PlayerData").Gold);
        Assert.Empty(Directory.GetFileSystemEntries(Path.Combine(data, "persistent", "OnlineLevels")));
    }
}
