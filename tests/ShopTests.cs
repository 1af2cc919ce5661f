// The shop, in this process: one boot, then each test opens the shop from the world map as a player does and
// buys with the start's taps; the billing stand-in is set to paid by the one test that needs it.
using System;
using OnePF;
using UnityEngine;
using Xunit;
using static InProcess;

[Collection("Game in this process")]
public class ShopTests : IClassFixture<Booted>
{
    /// <summary>
    /// Player is read live each time, while Saved() reads the encrypted file, so asserting on both
    /// proves a change was stored.
    /// </summary>
    internal static PlayerDataXml Player { get { return ProgressManager.Instance.PlayerDataXml; } }

    internal static PlayerDataXml Saved()
    {
        return Serializer.Crypto2DeserializeXML<PlayerDataXml>("PlayerData");
    }

    /// <summary>
    /// OpenShop walks from the main menu to the world map only when the game is not already there,
    /// so it works whatever scene an earlier test left.
    /// </summary>
    internal static void OpenShop(string page)
    {
        if (Application.loadedLevelName != "WorldMapScene")
            Play("tap ButtonPlay", "wait 3", "tap Egypt", "wait 3");
        Play("tap ButtonShop", "wait 1", "tap " + page, "wait 1");
    }

    [Fact]
    public void GoldBuysABoosterAnAvatarAndLivesAtTheCataloguePriceAndRefusesWithoutGold()
    {
        Player.Gold = 2000;
        int shovels = Player.Tools[1].Count;
        OpenShop("Tools");
        Play("tap ButtonBuyTool1", "wait 0.5");
        // The tool costs 90: 2000 - 90 = 1910.
        Assert.Equal(1910, Player.Gold);
        Assert.Equal(shovels + 1, Player.Tools[1].Count);
        Assert.Equal(1910, Saved().Gold);
        Assert.Equal(shovels + 1, Saved().Tools[1].Count);

        OpenShop("Avatars");
        Play("tap ButtonBuyAvatar", "wait 0.5");
        // The avatar costs 500: 1910 - 500 = 1410.
        Assert.Equal(1410, Saved().Gold);
        Assert.Equal("True", SecurePlayerPrefs.GetString("Avatar_IsBought_1", "False", Serializer.PKey));
        Assert.Equal("1", SecurePlayerPrefs.GetString("Avatar", "0", Serializer.PKey));

        Play("tap ButtonShopClose", "wait 1");
        Player.Lifes = 5;
        // With five lives the purchase takes nothing: gold falls only once, by 100 (1410 → 1310),
        // at the purchase made with zero lives.
        Play("tap ButtonLives", "wait 1", "tap ButtonBuyItem", "tap ButtonBuyItemClose", "wait 1");
        Player.Lifes = 0;
        Play("tap ButtonLives", "wait 1", "tap ButtonBuyItem", "wait 0.5");
        Assert.Equal(1310, Saved().Gold);
        // A life purchase refills to five.
        Assert.Equal(5, Saved().Lifes);

        // 50 gold is below the tool's price of 90, so both the gold and the tool count stay
        // unchanged.
        Player.Gold = 50;
        OpenShop("Tools");
        Play("tap ButtonBuyTool1", "wait 0.5");
        Assert.Equal(50, Player.Gold);
        Assert.Equal(shovels + 1, Player.Tools[1].Count);
        Play("tap ButtonShopClose", "wait 1");
    }

    [Fact]
    public void TheStoreRefusesACoinPackUnlessPaidAndAPaidPackGrantsItsGold()
    {
        Player.Gold = 100;
        OpenShop("Gold");
        Play("tap ButtonBuyCoinsPack", "wait 0.5");
        Assert.Equal(100, Player.Gold);
        try
        {
            OpenIAB.StandInPaid = true;
            Play("tap ButtonBuyCoinsPack", "wait 0.5");
        }
        finally
        {
            OpenIAB.StandInPaid = false;
        }
        // The paid pack adds 1000 to the 100.
        Assert.Equal(1100, Saved().Gold);
        Play("tap ButtonShopClose", "wait 1");
    }

    [Fact]
    public void SavedOfferStateIsKeptWhenTheCatalogueHoldsAnotherCountOfOffers()
    {
        // The engine stops before the save is edited, and Start reloads it, so the test sees how
        // the loader merges it.
        EngineLoop.Quit();
        GameRun.Change<SpecialOffersInfoXml>(Environment.GetEnvironmentVariable("GAME_DATA_DIR"), "SpecialOffersInfo",
            info => info.Offers = new[] { new OfferInfoXml("offer2") { Shown = true, LastShownTimestamp = 1000 } });
        Start();
        var offers = Serializer.Crypto2DeserializeXML<SpecialOffersInfoXml>("SpecialOffersInfo").Offers;
        // The saved list held offer2 first, yet after the start it sits at index 1 and keeps its
        // saved Shown and timestamp.
        Assert.Equal("offer2", offers[1].Id);
        Assert.True(offers[1].Shown);
        Assert.Equal(1000, offers[1].LastShownTimestamp);
    }

    [Fact]
    public void LivesComeBackOnePerRecoveryPeriodPassed()
    {
        Player.Lifes = 2;
        Player.DuringRenewLife = 1;
        // The renewal start is set 65 minutes back, and two lives return: 2 → 4.
        Player.Times[0] = ProgressManager.Instance.ConvertTime(DateTime.Now.AddMinutes(-65));
        Play("wait 1");
        Assert.Equal(4, Player.Lifes);
        Assert.Equal(4, Saved().Lifes);
        // The game is left with five lives for the tests after this one.
        Player.Lifes = 5;
        Play("wait 0.1");
    }

    [Fact]
    public void AGiftOfOneIdIsGrantedOnce()
    {
        int gold = Player.Gold;
        // Both calls use gift id 7, so gold rises by 100 only once.
        GiftManager.Instance.MakeGift(GiftManager.Gift.Gold, 100, 7);
        GiftManager.Instance.MakeGift(GiftManager.Gift.Gold, 100, 7);
        Assert.Equal(gold + 100, Saved().Gold);
    }
}

// A rewarded ad in the shop, on a game of its own: the shop's ad button takes taps only while the shop is the open window, also once reopened.
[Collection("Game in this process")]
public class ShopAdTests : IClassFixture<Booted>
{
    [Fact]
    public void AGoldAdGivesItsGoldAndTheButtonWaitsOutTheCoolDown()
    {
        ShopTests.Player.Gold = 1000;
        AppManager.Instance.adsManager.AdsItems.ForEach(ad => ad.adsID = ""); // an empty id plays the default placement
        ShopTests.OpenShop("Gold");
        Play("tap ButtonShopClose", "wait 1");
        // Closing and reopening the shop checks that the ad button still takes taps after a
        // reopen.
        ShopTests.OpenShop("Gold");
        Play("tap ButtonAdsGold", "wait 2");
        // The ad gives 300: 1000 → 1300.
        Assert.Equal(1300, ShopTests.Saved().Gold);
        var button = GameObject.Find("ButtonAdsGold").GetComponent<AdsButtonScript>();
        // After the ad the button is inactive and its timer runs, so the next tap grants nothing.
        Assert.False(button.IsActiveButton);
        Assert.StartsWith("<NORMAL>9:5", button.timerText.text);
        Play("tap ButtonAdsGold", "wait 2");
        Assert.Equal(1300, ShopTests.Saved().Gold);

        // The cool-down over, the same ad plays again.
        AppManager.Instance.adsManager.ResetLastTimeAds(DateTime.UtcNow.AddHours(-1));
        Play("wait 1", "tap ButtonAdsGold", "wait 2");
        Assert.Equal(1600, ShopTests.Saved().Gold);
    }
}
