// Game modes of part B in the level scene (island_1), in this process: each test opens the mode's level (Egypt/10..16, 19, 20) as the
// world map does, lays the board cells it needs (InProcess.Lay), and plays with the start's commands.
using System.Linq;
using UnityEngine;
using Xunit;
using static InProcess;

/// <summary>
/// Shares the in-process collection, so these tests run one at a time with the other in-process
/// tests on the one Booted start.
/// </summary>
[Collection("Game in this process")]
public class GameModeDigTests : IClassFixture<Booted>
{
    /// <summary>
    /// Sets lives to 5 before opening, because the level's first move costs a life, then lays only
    /// the cells in rows that are not '.'.
    /// </summary>
    static Level Open(int id, string rows)
    {
        ProgressManager.Instance.PlayerDataXml.Lifes = 5;
        var level = InProcess.Open(id);
        Lay(level.levelBoard, rows);
        return level;
    }

    /// <summary>
    /// Five rows of '.' keep the level's own bottom cells. The string starts with '|', so appending
    /// it to three rows gives the eight rows Lay expects.
    /// </summary>
    const string Ground = "|. . . . . . . .|. . . . . . . .|. . . . . . . .|. . . . . . . .|. . . . . . . .";

    [Fact]
    public void ExcavationIsWonByDiggingTheGoalsGround()
    {
        var level = Open(10, "M T R G M T R G|R G M T R G M T|M D D G D T R G" + Ground);
        // Row y=5 has dunes at x=1, 2 and 4. Moving (4,5) to (3,5) makes D D D at x=1..3, over the
        // kept ground rows.
        Play("swap 3 5 4 5", "wait 3");
        Assert.True(level.gameplay.GoalsAmount[0] >= 3);
        Assert.True(level.IsEpicMode);
    }

    [Fact]
    public void ExcavationGroundRisingToTheTopEndsTheLevelAndPaysTheCollectedBonuses()
    {
        var level = Open(10, "M T R G M T R G|R G M T R G M T|M D D G D T R G" + Ground);
        // The goal is out of reach, so the level runs on until the ground reaches the top.
        level.GoalsWin[0] = 1000;
        var board = level.levelBoard;
        // The bonuses sit in row y=4, the first kept row, just under the matched dunes.
        board.board[1, 4].SetExcavationBonus(ExcavationBonus.BonusType.Coin, 7);
        board.board[2, 4].SetExcavationBonus(ExcavationBonus.BonusType.Life, 1);
        board.board[3, 4].SetExcavationBonus(ExcavationBonus.BonusType.Whip, 2);
        var player = ProgressManager.Instance.PlayerDataXml;
        // Gold and Tools[2].Count are taken before play, so the checks below compare only what the
        // bonuses add.
        int gold = player.Gold, whips = player.Tools[2].Count;
        Play("swap 3 5 4 5", "wait 8");
        var dig = level.GetGameMode<GameplayExcavation>(en_GameModes.Excavation);
        Assert.False(level.excavationFail);
        // After 8 seconds the level has not failed, but ground has reached (0,6), the second row
        // from the top.
        Assert.True(Level.CheckIsGround(board.board[0, 6].Type));
        // Lives are read after the first move took its life, so the +1 below is the Life bonus
        // alone.
        int lives = player.Lifes;
        Play("wait 6");
        Assert.True(level.excavationFail);
        // Gold must grow by exactly the sum of every coin bonus the mode holds, which may include
        // more than the laid 7.
        Assert.Equal(gold + dig.bonuses.Where(b => b.bonusType == ExcavationBonus.BonusType.Coin).Sum(b => b.amount), player.Gold);
        Assert.True(player.Gold >= gold + 7);
        Assert.Equal(lives + 1, player.Lifes);
        Assert.Equal(whips + 2, player.Tools[2].Count);
    }

    // Two plays in one session: the finish window shows the tools each play collected, added up.
    [Fact]
    public void TheExcavationFinishWindowShowsEachPlaysOwnTools()
    {
        // Two plays, with 2 then 1 extra whips. The second expects 1 + 1 = 2 rather than 2 + 3 =
        // 5, so the first play's total must not carry over.
        foreach (int whips in new[] { 2, 1 })
        {
            var level = Open(10, "M T R G M T R G|R G M T R G M T|M D D G D T R G" + Ground);
            level.GoalsWin[0] = 1000;
            level.levelBoard.board[1, 4].SetExcavationBonus(ExcavationBonus.BonusType.Whip, 1);
            level.levelBoard.board[2, 4].SetExcavationBonus(ExcavationBonus.BonusType.Whip, whips);
            level.levelBoard.board[3, 4].SetExcavationBonus(ExcavationBonus.BonusType.Coin, 0);
            Play("swap 3 5 4 5", "wait 14");
            Assert.Equal(1 + whips, Object.FindObjectOfType<WindowSpecialLevelFinishLevel>().collectedTools[1].Amount);
        }
    }

    [Fact]
    public void LeadKeepsItsKeyThroughTheOpeningShuffleAndIsWonWhenTheKeyFallsNextToTheKeyhole()
    {
        // Level 11 opened unchanged must already hold a key after its opening shuffle.
        Assert.Contains(InProcess.Open(11).levelBoard.board.Cast<ItemBase>(), item => item.Type == en_ItemsTypes.Key);
        // The key is at (3,2) and the keyhole at (3,0). The swap makes D D D at x=2..4 in row 1,
        // clearing (3,1) so the key falls next to the keyhole.
        var level = Open(11, "M T R G M T R G|R G M T R G M T|M T R G M T R G|R G M T R G M T|M T R G M T R G|R G M K R G M T|M T D D M D R G|R G M H R G M T");
        Play("swap 4 1 5 1", "wait 3");
        Assert.Equal(1, level.levelBoard.isNearKeyHole);
        Assert.True(level.IsEpicMode);
        // A swap in the treasure hunt keeps the win.
        var move = level.gameplay.NextMove(level.levelBoard.board);
        Play("tap 4 4", $"swap {move[0].X} {move[0].Y} {move[1].X} {move[1].Y}", "wait 3");
        // The second swap is counted, leaving 18 moves, and the key stays beside the keyhole.
        Assert.Equal(18, level.CurrentMoves);
        Assert.Equal(1, level.levelBoard.isNearKeyHole);
    }

    [Fact]
    public void DropDownCollectsALogAtTheBottomAndBringsTheNextOne()
    {
        // The log is at (3,1). The swap makes D D D at x=2..4 in row 0, clearing (3,0), so the log
        // drops to the bottom and is collected.
        var level = Open(12, "M T R G M T R G|R G M T R G M T|M T R G M T R G|R G M T R G M T|M T R G M T R G|R G M T R G M T|M T R L M T R G|R G D D R D M T");
        var board = level.levelBoard;
        // cherrySpawned is taken before the swap, so the +1 shows that one new log was brought in.
        int spawned = board.cherrySpawned;
        Play("swap 4 0 5 0", "wait 3");
        Assert.Equal(1, level.gameplay.GoalsAmount[0]);
        Assert.Equal(spawned + 1, board.cherrySpawned);
        Assert.Contains(board.board.Cast<ItemBase>(), item => item.Type == en_ItemsTypes.Log);
    }

    // Egypt/16 mixes Collect and DropDown: one match collects its dunes and drops the log above them to the bottom.
    [Fact]
    public void MixedCountsTheGoalsOfBothItsModesAndIsWonWhenBothAreMet()
    {
        var level = Open(16, "M T R G M T R G|R G M T R G M T|M T R G M T R G|R G M T R G M T|M T R G M T R G|R G M T R G M T|M T R L M T R G|R G D D R D M T");
        level.GoalsWin[0] = 1;
        level.GoalsWin[1] = 3;
        Play("swap 4 0 5 0", "wait 3");
        // Equality, not at-least, shows that no cascade added more: one log for the first goal and
        // three dunes for the second.
        Assert.Equal(new[] { 1, 3 }, level.gameplay.GoalsAmount);
        Assert.True(level.IsEpicMode);
    }

    [Fact]
    public void ALinePiecesBlastLeavesTheLogToItsMode()
    {
        var level = Open(12, "M T R G M T R G|R G M T R G M T|M T R G M T R G|R G M T R G M T|M T R G M T R G|R G M D R G M T|M D D G M T L G|R G M T R G M T");
        // The dune at (1,1) becomes a horizontal line piece. The swap then runs D D D at x=1..3 in
        // row 1, so its blast sweeps row 1, including the log at (6,1).
        level.levelBoard.board[1, 1].SetSpecialType(ItemBase.SpecialType.Horizontal);
        Play("swap 3 1 3 2", "wait 3");
        Assert.Equal(0, level.gameplay.GoalsAmount[0]);
        Assert.Equal(en_ItemsTypes.Log, level.levelBoard.board[6, 1].Type);
    }

    [Fact]
    public void MineBreaksTheGroundNextToAMatchAndRisesOnceTheUpperRowsAreDug()
    {
        // Each '.' row expands to eight '.' cells. Ground sits at (2,2) and (4,2) and silver at
        // (3,2), just under the dunes of row 3.
        var level = Open(13, "M T R G M T R G|R G M T R G M T|M T R G M T R G|R G M T R G M T|M T D D M D R G|R G _ a _ G M T|.|.".Replace(".", ". . . . . . . ."));
        var board = level.levelBoard;
        // Takes the mine's element at column 0, last index of its second dimension. The test
        // expects it at board[0,0] once the upper rows are dug.
        var entering = board.mine[0, board.mine.GetUpperBound(1)];
        // Moving the dune to (4,3) makes D D D at x=2..4, right above the ground and silver.
        Play("swap 4 3 5 3", "wait 3");
        Assert.Equal(1, level.gameplay.GoalsAmount[0]);
        Assert.Same(entering, board.board[0, 0]);
        Assert.True(Level.CheckIsGround(board.board[0, 1].Type));
    }

    [Fact]
    public void GhostIsWonWhenEveryGhostIsCaught()
    {
        // The ghosts are at (2,2) and (3,2) and the catchers at (2,0) and (3,0). The run at x=2..4
        // in row 1 clears the cells between them.
        var level = Open(14, "M T R G M T R G|R G M T R G M T|M T R G M T R G|R G M T R G M T|M T R G M T R G|R G J J R G M T|M T D D M D R G|R G C C R G M T");
        Play("swap 4 1 5 1", "wait 3");
        Assert.Equal(2, level.levelBoard.GhostDestroyed);
        Assert.True(level.ghostsCollected);
        Assert.True(level.IsEpicMode);
    }

    // The first ghost's effect is back in the buffer when the second is caught, and is taken from there.
    [Fact]
    public void AGhostCaughtLaterTakesTheEffectOfTheFirstFromTheBuffer()
    {
        var level = Open(14, "M T R G M T R G|R G M T R G M T|M T R G M T R G|R G M T R G M T|M T R G M T R G|R G J M R G M T|M T D D M D R G|R G C C R G M T");
        Play("swap 4 1 5 1", "wait 3");
        // The second ghost is laid after the first catch. Any available move then lets play go on,
        // and a single xGhostFear clone must remain.
        Put(level.levelBoard, 3, 1, 'J');
        var move = level.gameplay.NextMove(level.levelBoard.board);
        Play($"swap {move[0].X} {move[0].Y} {move[1].X} {move[1].Y}", "wait 3");
        Assert.Equal(2, level.levelBoard.GhostDestroyed);
        Assert.Single(Object.FindObjectsOfType<SpriteRenderer>(), effect => effect.name == "xGhostFear(Clone)");
    }

    [Fact]
    public void SpiderWebBreaksWithTheMatchOfItsPieceAndCounts()
    {
        var level = Open(19, "M T R G M T R G|R G M T R G M T|M T R G M T R G|R G M T R G M T|D T D G M T R G|R D M T R G M T|M T R G M T R G|R G M T R G M T");
        // Moving the dune up to (1,3) makes D D D at x=0..2 in row 3. Only the web under the run
        // breaks, and (2,4) keeps its web.
        Play("swap 1 2 1 3", "wait 3");
        Assert.Equal(1, level.gameplay.GoalsAmount[0]);
        Assert.True(level.levelBoard.SpiderWebs[2, 3] == null);
        Assert.True(level.levelBoard.SpiderWebs[2, 4] != null);
    }

    // The T run falls a D into (1, 3): the four-run's kept piece is the webbed (2, 3). Lay's new piece there gets the
    // web's hold again, as Board gives it.
    [Fact]
    public void AWebbedPieceKeptAsASpecialByAFourRunCanBeSwapped()
    {
        var level = Open(19, "M T R G M T R G|R D M T R G M T|T G R G M T R G|R T M T R G M T|D T D D M T R G|R G M T R G M T|M T R G M T R G|R G M T R G M T");
        var webbed = level.levelBoard.board[2, 3];
        webbed.ForceNotSlidable = true;
        Play("swap 0 5 1 5", "wait 3");
        Assert.Same(webbed, level.levelBoard.board[2, 3]);
        Assert.Equal(ItemBase.SpecialType.Horizontal, webbed.specialType);
        Assert.True(level.levelBoard.SpiderWebs[2, 3] == null);
        // Once the run breaks the web, the piece no longer holds still, so the new line piece can
        // be swapped.
        Assert.False(webbed.IsNotSlide);
    }

    [Fact]
    public void DiggerBreaksTheGroundNextToAMatch()
    {
        var level = Open(20, "M T R G M T R G|R G M T R G M T|M T R G M T R G|R G M T R G M T|M T D G M T R G|D D G T R G M T|. . . . . . . .|. . . . . . . .");
        // Moving the dune down to (2,2) makes D D D at x=0..2 in row 2, which breaks the ground
        // under (1,2).
        Play("swap 2 2 2 3", "wait 3");
        Assert.Equal(3, level.gameplay.GoalsAmount[0]);
        Assert.False(Level.CheckIsGround(level.levelBoard.board[1, 1].Type));
    }

    [Fact]
    public void ShooterMatchesShootTheBottlesAboveThem()
    {
        var level = Open(15, "M T R G M T R G|R G M T R G M T|M T R G M T R G|R G M T R G M T|M T R G M T R G|R G M T R G M T|M T R G M T R G|R G M T D D M D");
        var bottles = level.levelBoard.Bottles;
        var big = bottles.Single(b => b.Type == en_ItemsTypes.BottleBig);
        // Moving the dune to (6,0) makes D D D at x=4..6 in the bottom row. The big bottle above
        // takes one hit and stays, so the list still holds two.
        Play("swap 6 0 7 0", "wait 3");
        Assert.Equal(1, level.gameplay.GoalsAmount[0]);
        Assert.Equal(1, big.DamageCount);
        Assert.Equal(2, bottles.Count);
    }
}
