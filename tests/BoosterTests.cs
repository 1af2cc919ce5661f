// Boosters in the level scene (island_1; level 17 holds all six), in this process as in LevelPlayTests: tap a booster, pick a
// target (tap X Y), accept or deny; buying a booster and moves with gold; a level's tutorial (level 18) shown once.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Game in this process")]
public class BoosterTests : IClassFixture<Booted>
{
    static Level Open(int id)
    {
        UnityEngine.Random.seed = 1;
        var progress = ProgressManager.Instance;
        progress.PlayerStartPlaying = false;
        progress.CurrentLevel = progress.GetLevelProgress(id - 1);
        progress.CopyOfCurrentLevel = progress.CurrentLevel.ForceClone();
        Application.LoadLevel("island_1");
        EngineLoop.Run(2);
        return UnityEngine.Object.FindObjectOfType<Level>();
    }

    static void Play(params string[] commands)
    {
        foreach (var command in commands) Program.Command(command);
    }

    static PlayerDataXml Player
    {
        get { return ProgressManager.Instance.PlayerDataXml; }
    }

    static PlayerDataXml Saved
    {
        get { return Serializer.Crypto2DeserializeXML<PlayerDataXml>("PlayerData"); }
    }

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
        var level = Open(17);
        var before = (ItemBase[,])level.levelBoard.board.Clone();
        var kinds = new en_ItemsTypes[8, 8];
        foreach (ItemBase item in before) kinds[item.X, item.Y] = item.Type;
        int stock = Player.Tools[tool].Count;
        Play("tap Tool" + tool, "wait 1", "tap 3 3", "wait 1", "tap ButtonToolAccept", "wait 0.2");
        for (int x = 0; x < 8; x++)
            for (int y = 0; y < 8; y++)
            {
                bool named = tool == 1 ? x == 3 : tool == 2 ? y == 3 : tool == 3 ? x == 3 && y == 3 : tool == 5 ? y >= 2 && y <= 4 : kinds[x, y] == kinds[3, 3];
                Assert.True(named == (before[x, y] == null), $"{x},{y}");
            }
        Play("wait 3");
        Assert.Equal(stock - 1, Player.Tools[tool].Count);
        Assert.Equal(stock - 1, Saved.Tools[tool].Count);
        Assert.Equal(3, level.CurrentMoves);
        Assert.All(level.levelBoard.board.Cast<ItemBase>(), item => Assert.True(item != null));
    }
}
