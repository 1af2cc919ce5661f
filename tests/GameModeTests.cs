// The game modes of levels Egypt/3..9, each played in the level scene (island_1) in this process as LevelPlayTests does:
// the level opens as the world map opens it, its pieces are laid out with no match and no move (the mode's own pieces
// stay), then the start's commands play it. A match of dunes in row 3 touches the mode pieces at (2,4) and (4,4).
using System;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Game in this process")]
public class GameModeTests : IClassFixture<Booted>
{
    static Level Open(int id, Action<LevelDataXML> change = null)
    {
        ProgressManager.Instance.PlayerDataXml.Lifes = 5;
        var level = InProcess.Open(id, 2, change);
        Lay(level.levelBoard);
        return level;
    }

    // Every piece of the board by (x + 2y) % 4 over ruins, grass, gem, tree: no match and no move.
    static void Lay(Board board)
    {
        InProcess.Lay(board, (x, y) => board.board[x, y].CompareTag("Match") ? "RGMT"[(x + 2 * y) % 4] : '.');
    }

    // Dunes at (2,3), (4,3) and (3,2): the swap of (3,2) with (3,3) matches them in row 3.
    static void MatchRowThree(Board board)
    {
        InProcess.Put(board, 2, 3, 'D');
        InProcess.Put(board, 4, 3, 'D');
        InProcess.Put(board, 3, 2, 'D');
        Program.Command("swap 3 2 3 3");
        Program.Command("wait 5");
    }

    static void AssertLost()
    {
        Program.Command("wait 5");
        Assert.Equal("WorldMapScene", Application.loadedLevelName);
        Assert.Equal(1, ProgressManager.Instance.GetLevelProgress(ProgressManager.Instance.CurrentLevel.Id - 1).LostCount);
    }

    [Fact]
    public void MatchesNextToASigilDamageItAndTheThirdHitBreaksItThenTheTreasureHuntStarts()
    {
        var level = Open(3);
        var sigils = level.levelBoard.Sigils.ToArray();
        MatchRowThree(level.levelBoard);
        Assert.All(sigils, sigil => Assert.True(sigil != null && sigil.DamageCount >= 1));
        Assert.False(level.IsEpicMode);

        foreach (var sigil in sigils) sigil.DamageCount = 2;
        Lay(level.levelBoard);
        MatchRowThree(level.levelBoard);
        Assert.All(sigils, sigil => Assert.True(sigil == null));
        Assert.Equal(2, level.gameplay.GoalsAmount[0]);
        Assert.True(level.sigilsDone);
        Assert.True(level.IsEpicMode);
    }

    [Fact]
    public void AMatchNextToTorchesLightsThemAndLightingAllWins()
    {
        var level = Open(4);
        MatchRowThree(level.levelBoard);
        Assert.Equal(2, level.gameplay.GoalsAmount[0]);
        Assert.True(level.torchesDone);
        Assert.True(level.IsEpicMode);
    }

    [Fact]
    public void AMatchNextToTheBombsDefusesThemAndWins()
    {
        var level = Open(5);
        MatchRowThree(level.levelBoard);
        Assert.Equal(2, level.levelBoard.BombsDestroyed);
        Assert.True(level.bombsDone);
        Assert.True(level.IsEpicMode);
    }

    [Fact]
    public void ABombReachingZeroLosesTheLevel()
    {
        var level = Open(5, data => data.LevelInfo.Time = 4);
        Assert.Equal("2", level.levelBoard.Bombs[0].GetComponentInChildren<TextMesh>().text);
        AssertLost();
    }

    [Fact]
    public void AMatchNextToAMirrorTurnsItAndTheBeamReachingTheEndWinsThroughTheTreasureHunt()
    {
        var level = Open(6, data => data.Score.Limit = 30);
        InProcess.Put(level.levelBoard, 2, 4, 'D');
        InProcess.Put(level.levelBoard, 3, 4, 'D');
        InProcess.Put(level.levelBoard, 1, 3, 'D');
        Program.Command("swap 1 3 1 4");
        Program.Command("wait 3");
        Assert.Equal(1, level.levelBoard.MirrorsRotated);
        Assert.True(level.levelBoard.mirrorsDone);
        Assert.True(level.IsEpicMode);
        Program.Command("tap 4 4");
        Program.Command("wait 20");
        Assert.Equal(2, ProgressManager.Instance.GetLevelProgress(5).State);
    }

    [Fact]
    public void GoalPiecesOnHatchesFallThroughAndCount()
    {
        var level = Open(7);
        int before = level.gameplay.GoalsAmount[0];
        level.GoalsWin[0] = before + 2;
        InProcess.Put(level.levelBoard, 1, 1, 'D');
        InProcess.Put(level.levelBoard, 3, 1, 'D');
        var onHatches = new[] { level.levelBoard.board[1, 1], level.levelBoard.board[3, 1] };
        Program.Command("wait 3");
        Assert.All(onHatches, piece => Assert.True(piece == null));
        Assert.Equal(before + 2, level.gameplay.GoalsAmount[0]);
        Assert.True(level.IsEpicMode);
    }

    // The goals are met in one frame, the treasure hunt starts in the next, with a goal piece on a hatch.
    [Fact]
    public void AGoalPieceOnAHatchAsTheTreasureHuntStartsTurnsToACrystal()
    {
        var level = Open(7);
        level.GoalsWin[0] = 0;
        Program.Command("wait 0.03");
        InProcess.Put(level.levelBoard, 1, 1, 'D');
        Program.Command("wait 3");
        Assert.All(level.levelBoard.board.Cast<ItemBase>(), item => Assert.EndsWith("_crystal(Clone)", item.name));
    }

    [Fact]
    public void CollectingTheGoalKillsTheRobber()
    {
        int left = -1;
        EventManager.UpdateGoalRobberEventHandler robber = (goal, value) => left = value;
        EventManager.onUpdateGoalRobber += robber;
        try
        {
            var level = Open(8);
            level.GoalsWin[0] = 3;
            MatchRowThree(level.levelBoard);
            Assert.Equal(0, left);
            Assert.True(level.robberKilled);
            Assert.True(level.IsEpicMode);
        }
        finally
        {
            EventManager.onUpdateGoalRobber -= robber;
        }
    }

    // Egypt/12 (DropDown): a board with no move left around the level's own log is reshuffled, and the log stays.
    [Fact]
    public void AReshuffleInADropDownLevelKeepsItsLog()
    {
        var board = InProcess.Open(12, 2).levelBoard;
        var logs = board.board.Cast<ItemBase>().Where(item => item.Type == en_ItemsTypes.Log).ToArray();
        InProcess.Lay(board, (x, y) => board.board[x, y].CompareTag("Match") && !logs.Contains(board.board[x, y]) ? "RGMT"[(x + 2 * y) % 4] : '.');
        Program.Command("wait 10");
        Assert.NotEmpty(board.GetComponent<Gameplay>().NextMove(board.board));
        Assert.All(logs, log => Assert.True(log != null));
    }

    [Fact]
    public void TippingTheBalanceLosesTheLevel()
    {
        Open(9, data => data.BalanceMax = 3);
        MatchRowThree(UnityEngine.Object.FindObjectOfType<Level>().levelBoard);
        AssertLost();
    }
}
