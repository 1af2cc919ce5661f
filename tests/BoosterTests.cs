// Boosters in the level scene (island_1; level 17 holds all six), in this process as in LevelPlayTests: tap a booster, pick a
// target (tap X Y), accept or deny; buying a booster and moves with gold (short of it, through the shop); a level's tutorial
// (level 18) shown once.
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static InProcess;

/// <summary>
/// Tests in one xUnit collection run one at a time, as these must since they share static game
/// state such as ProgressManager.Instance.
/// </summary>
[Collection("Game in this process")]
public class BoosterTests : IClassFixture<Booted>
{
    static Level Open(int id)
    {
        return InProcess.Open(id, 2);
    }

    /// <summary>
    /// The in-memory player data, edited directly to set stock and gold.
    /// </summary>
    static PlayerDataXml Player
    {
        get { return ProgressManager.Instance.PlayerDataXml; }
    }

    /// <summary>
    /// Deserializes the stored data on each access, so asserting on it checks that a change was
    /// saved and not only made in memory.
    /// </summary>
    static PlayerDataXml Saved
    {
        get { return Serializer.Crypto2DeserializeXML<PlayerDataXml>("PlayerData"); }
    }

    /// <summary>
    /// Assert.Same compares references, so each of the 64 cells must hold exactly the piece named;
    /// a moved or replaced piece fails.
    /// </summary>
    static void AssertBoard(Func<int, int, ItemBase> expected, ItemBase[,] board)
    {
        for (int x = 0; x < 8; x++)
            for (int y = 0; y < 8; y++)
                Assert.Same(expected(x, y), board[x, y]);
    }

    // 1 spyglass: the column; 2 whip: the row; 3 shovel: the piece; 4 scroll: every piece of its kind; 5 dynamite: three rows.
    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    [InlineData(4)]
    [InlineData(5)]
    public void ABoosterTakesThePiecesItNamesAndOneGoesFromTheSavedStock(int tool)
    {
        Player.Tools[tool].Count = 2;
        var level = Open(17);
        // Clone copies only the references, so it keeps the original pieces after cells are
        // refilled.
        var before = (ItemBase[,])level.levelBoard.board.Clone();
        var kinds = new en_ItemsTypes[8, 8];
        // Recorded first because the scroll's cells depend on the kind at 3,3 before it is taken.
        foreach (ItemBase item in before) kinds[item.X, item.Y] = item.Type;
        Play("tap Tool" + tool, "wait 1", "tap 3 3", "wait 1", "tap ButtonToolAccept", "wait 0.2");
        for (int x = 0; x < 8; x++)
            for (int y = 0; y < 8; y++)
            {
                // Cells each booster takes when aimed at 3,3: for example the dynamite takes rows
                // 2 to 4 of every column, 24 pieces.
                bool named = tool == 1 ? x == 3 : tool == 2 ? y == 3 : tool == 3 ? x == 3 && y == 3 : tool == 5 ? y >= 2 && y <= 4 : kinds[x, y] == kinds[3, 3];
                // A taken cell's original piece must now compare equal to null, and any other must
                // not.
                Assert.True(named == (before[x, y] == null), $"{x},{y}");
            }
        // Time for the board to refill before stock and cells are checked.
        Play("wait 3");
        Assert.Equal(1, Player.Tools[tool].Count);
        Assert.Equal(1, Saved.Tools[tool].Count);
        Assert.Equal(3, level.CurrentMoves);
        Assert.All(level.levelBoard.board.Cast<ItemBase>(), item => Assert.True(item != null));
    }

    [Fact]
    public void TheCompassTurnsTheBoardOnAcceptAndADenyLeavesBoardAndStockAsTheyWere()
    {
        Player.Tools[7].Count = 2;
        var level = Open(17);
        var board = level.levelBoard;
        var before = (ItemBase[,])board.board.Clone();
        Play("tap Tool7", "wait 1", "tap ButtonRotateLeft", "wait 1", "tap ButtonToolDeny", "wait 2");
        AssertBoard((x, y) => before[x, y], board.board);
        // Assert.Equal uses Vector3.Equals, exact per component unlike the tolerant ==.
        Assert.Equal(new Vector3(5, 2, -1), before[5, 2].transform.localPosition);
        Assert.Equal(2, Player.Tools[7].Count);

        Play("tap Tool7", "wait 1", "tap ButtonRotateLeft", "wait 1", "tap ButtonToolAccept", "wait 0.1");
        // After a left turn cell x,y holds what was at y,7-x, so the piece from 0,0 ends at 7,0.
        AssertBoard((x, y) => before[y, 7 - x], board.board);
        Assert.Equal(1, Saved.Tools[7].Count);
        Assert.False(level.usingTool);
    }

    [Fact]
    public void ABoosterOutOfStockIsBoughtForItsPriceInGoldAndWithTooLittleGoldTheShopOpensOnGold()
    {
        Player.Gold = 1000;
        Player.Tools[2].Count = 0;
        var level = Open(17);
        Play("tap Tool2", "wait 1");
        // With none in stock the tap offers the booster for sale.
        Assert.Equal("WindowBuyItem", TouchManager.currentWindow);
        Play("tap ButtonBuyItem", "wait 1");
        Assert.Null(level.gameplay.Selected);
        Assert.Equal(1, Saved.Tools[2].Count);
        Assert.Equal(1000 - ShopManager.Instance.GetToolCost("2"), Saved.Gold);

        // Ten gold is short of the price, so stock and gold must stay as they were and the shop
        // opens.
        Player.Gold = 10;
        Player.Tools[3].Count = 0;
        Play("tap Tool3", "wait 1", "tap ButtonBuyItem", "wait 1");
        Assert.Equal(0, Player.Tools[3].Count);
        Assert.Equal(10, Player.Gold);
        Assert.Equal("WindowShop", TouchManager.currentWindow);
    }

    [Fact]
    public void OutOfMovesBuyingMovesAddsThemAndPlayGoesOn()
    {
        Player.Gold = 10;
        Player.Lifes = 5;
        var level = Open(2);
        level.CurrentMoves = 1;
        // An unreachable goal and one move left make the swap end the moves without winning.
        level.GoalsWin[0] = 1000;
        Play("swap 2 0 3 0", "wait 3");
        Assert.Equal(0, level.CurrentMoves);
        // With ten gold the purchase opens the shop; closing it returns to the offer.
        Play("tap ButtonBuyItem", "wait 1", "tap ButtonShopClose", "wait 1");
        Assert.Equal("WindowBuyItem", TouchManager.currentWindow);
        Player.Gold = 1000;
        Play("tap ButtonBuyItem", "wait 2");
        // Buying takes the moves from 0 to 6.
        Assert.Equal(6, level.CurrentMoves);
        Assert.Equal(1000 - ShopManager.Instance.GetOtherCost("Moves"), Saved.Gold);
        // The swap comes from the game's NextMove on the current board rather than fixed cells.
        var move = level.gameplay.NextMove(level.levelBoard.board);
        Play($"swap {move[0].X} {move[0].Y} {move[1].X} {move[1].Y}", "wait 3");
        Assert.Equal(5, level.CurrentMoves);
        Assert.Equal("island_1", Application.loadedLevelName);
    }

    [Fact]
    public void ALevelsTutorialShowsTheFirstTimeOnly()
    {
        Open(18);
        var tutorial = UnityEngine.Object.FindObjectOfType<TutorialsManager>();
        Assert.True(tutorial.isPlaying);
        Assert.Equal("Tutorial_Default_Pick", tutorial.Tutorial.GetTutorialId());
        Assert.Contains("Swap two pieces", tutorial.tutorialText.GetComponentInChildren<CatlikeCoding.TextBox.TextBox>().text);

        Open(18);
        tutorial = UnityEngine.Object.FindObjectOfType<TutorialsManager>();
        Assert.False(tutorial.isPlaying);
        Assert.Equal("Tutorial_None", tutorial.Tutorial.GetTutorialId());
        // The stored record must list the shown tutorial once and the empty one not at all.
        var played = Serializer.DeserializeXMLFromString<TutorialsManagerDataXML>(SecurePlayerPrefs.GetString(TutorialsManager.PKey_TutorialsManagerData, Serializer.PKey));
        Assert.Equal(1, played.PlayedTutorials.Count(id => id == "Tutorial_Default_Pick"));
        Assert.DoesNotContain("Tutorial_None", played.PlayedTutorials);

        // The ;3 after the tutorial name in a TutorialQS override turns up as the suffix _3 in its
        // id.
        InProcess.Open(17, 2, data => data.LevelInfo.TutorialQS = "{@Tutorial_Default_Tool;3 hand={3;4;Left}}");
        Assert.Equal("Tutorial_Default_Tool_3", UnityEngine.Object.FindObjectOfType<TutorialsManager>().Tutorial.GetTutorialId());
        InProcess.Open(18, 2, data => data.LevelInfo.TutorialQS = "{@Tutorial_Default_Obstracle hand={3;4;Left}}");
        Assert.Equal(TutorialType.Obstracle, UnityEngine.Object.FindObjectOfType<TutorialsManager>().Tutorial.tutorialType);
    }

    // A booster's effect goes back to the buffer when it ends, and the booster's next use takes it from there.
    [Fact]
    public void ABoostersNextUseTakesItsEffectFromTheBuffer()
    {
        Player.Tools[3].Count = 2;
        Open(17);
        Play("tap Tool3", "wait 1", "tap 3 3", "wait 1", "tap ButtonToolAccept", "wait 3", "tap Tool3", "wait 1", "tap 4 4", "wait 1", "tap ButtonToolAccept", "wait 0.5");
        // Assert.Single fails if the second use made another clone.
        Assert.Single(UnityEngine.Object.FindObjectsOfType<SpriteRenderer>(), effect => effect.name == "xShovelTool(Clone)");
    }

    [Fact]
    public void OutOfMovesAnAdGivesMovesOnceALevel()
    {
        var level = Open(2);
        level.CurrentMoves = 1;
        level.GoalsWin[0] = 1000;
        Play("swap 2 0 3 0", "wait 3", "tap ButtonAdsMoves", "wait 2");
        // The ad lifts the moves from 0 to 3.
        Assert.Equal(3, level.CurrentMoves);
        level.CurrentMoves = 1;
        var move = level.gameplay.NextMove(level.levelBoard.board);
        Play($"swap {move[0].X} {move[0].Y} {move[1].X} {move[1].Y}", "wait 3");
        Assert.Equal("WindowBuyItem", TouchManager.currentWindow);
        // At the second run-out the ad button must no longer exist.
        Assert.False(GameObject.Find("ButtonAdsMoves"));
    }
}
