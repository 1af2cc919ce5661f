// Level play in the level scene (island_1), in this process: one boot, then each test opens a level as the
// world map does and plays it with the start's commands (swap, tap, wait). Boards for the rules are laid out
// as rows from top to bottom (InProcess.Lay).
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static InProcess;

[CollectionDefinition("Game in this process", DisableParallelization = true)]
public class GameInThisProcess { }

public class Booted
{
    public Booted()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", GameRun.NewDataDir());
        Start();
    }
}

// A start in this process, a level opened as the world map opens it (fixed seed, the level's first move costs a life),
// its board laid out, and the start's commands played in this process.
public static class InProcess
{
    // As in a fresh process: Flurry's singleton refuses to come back once destroyed, and the static events hold no handler.
    public static void Start()
    {
        const BindingFlags statics = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static;
        EngineLoop.Reset();
        typeof(Analytics.MonoSingleton<Analytics.Flurry>).GetField("s_IsDestroyed", statics).SetValue(null, false);
        foreach (var field in typeof(EventManager).GetFields(statics))
            if (typeof(Delegate).IsAssignableFrom(field.FieldType)) field.SetValue(null, null);
        Scenes.Register();
        EngineLoop.Boot(Scenes.BootScene);
        EngineLoop.Run(10);
    }

    public static Level Open(int id, float seconds = 1, Action<LevelDataXML> change = null)
    {
        UnityEngine.Random.seed = 1;
        var progress = ProgressManager.Instance;
        progress.PlayerStartPlaying = false;
        progress.CurrentLevel = progress.GetLevelProgress(id - 1);
        progress.CopyOfCurrentLevel = progress.CurrentLevel.ForceClone();
        change?.Invoke(progress.LevelDataXML);
        Application.LoadLevel("island_1");
        EngineLoop.Run(seconds);
        return UnityEngine.Object.FindObjectOfType<Level>();
    }

    public static void Play(params string[] commands)
    {
        foreach (var command in commands) Program.Command(command);
    }

    // Rows from top to bottom: "." keeps the level's cell; D R G M T are the animals (dune, ruins, grass, gem, tree),
    // K key, H keyhole, L log, J ghost, C ghost catcher, _ ground, a silver.
    public static Board Lay(Board board, string rows)
    {
        var cells = rows.Split('|');
        return Lay(board, (x, y) => cells[7 - y][2 * x]);
    }

    public static Board Lay(Board board, Func<int, int, char> cell)
    {
        for (int x = 0; x < 8; x++)
            for (int y = 0; y < 8; y++)
            {
                char piece = cell(x, y);
                if (piece != '.') Put(board, x, y, piece);
            }
        EngineLoop.Run(0.1f);
        return board;
    }

    public static void Put(Board board, int x, int y, char cell)
    {
        board.Ground.Remove(board.board[x, y]);
        UnityEngine.Object.Destroy(board.board[x, y].gameObject);
        var prefab = Resources.Load<GameObject>(Paths["DRGMTKHLJC_a".IndexOf(cell)]);
        var go = (GameObject)UnityEngine.Object.Instantiate(prefab, Vector3.zero, Quaternion.identity);
        go.transform.parent = board.transform;
        go.transform.localPosition = new Vector3(x, y, -1);
        board.board[x, y] = go.GetComponent<ItemBase>();
    }

    static readonly string[] Paths =
    {
        "Prefabs/Items/1_dune", "Prefabs/Items/2_ruins", "Prefabs/Items/3_grass", "Prefabs/Items/4_gem", "Prefabs/Items/5_tree",
        "Prefabs/Items/key", "Prefabs/Items/keyHole", "Prefabs/Items/log", "Prefabs/Items/Ghost", "Prefabs/Items/GhostCatcher",
        "Prefabs/Tiles/NewYear/ground1Collection/ground_1NY1", "Prefabs/Items/ground_silver"
    };
}

[Collection("Game in this process")]
public class LevelPlayTests : IClassFixture<Booted>
{
    // Base rows have no match and no move: (x + 2y) % 4 over R G M T.
    const string Base = "M T R G M T R G|R G M T R G M T|M T R G M T R G|R G M T R G M T|M T R G M T R G|R G M T R G M T|M T R G M T R G|R G M T R G M T";

    // Level 1 with goals out of reach, so the board stays as the rules leave it.
    static Board Lay(string rows)
    {
        var level = Open(1);
        level.GoalsWin[0] = 1000;
        return InProcess.Lay(level.levelBoard, rows);
    }

    [Fact]
    public void MatchingTheGoalWithMovesLeftRunsTheTreasureHuntThenSavesTheStarsAndOpensLevelTwo()
    {
        ProgressManager.Instance.PlayerDataXml.Lifes = 5;
        var level = Open(1);
        int gold = ProgressManager.Instance.PlayerDataXml.Gold;
        Play("swap 2 0 3 0", "wait 3");
        Assert.Equal(19, level.CurrentMoves);
        Assert.True(level.gameplay.GoalsAmount[0] >= 3);
        Assert.True(level.IsEpicMode);
        Assert.EndsWith("_crystal(Clone)", level.levelBoard.board[0, 7].name);
        Play("tap " + level.levelBoard.board[4, 4].name, "wait 1");
        var move = level.gameplay.NextMove(level.levelBoard.board);
        Play($"swap {move[0].X} {move[0].Y} {move[1].X} {move[1].Y}", "wait 20");

        Assert.Equal("WorldMapScene", Application.loadedLevelName);
        Assert.Equal(4, ProgressManager.Instance.PlayerDataXml.Lifes);
        var saved = Serializer.Crypto2DeserializeXML<SerializableDictionary<string, LocalProgressXML>>("Saves")["Egypt"];
        Assert.Equal(2, saved.Levels[0].State);
        Assert.True(saved.Levels[0].Stars >= 1);
        Assert.Equal(1, saved.Levels[1].State);
        Assert.True(level.gameplay.CurrentCoin > 0);
        Assert.Equal(gold + level.gameplay.CurrentCoin, Serializer.Crypto2DeserializeXML<PlayerDataXml>("PlayerData").Gold);
        Assert.Equal("WindowStartLevel", TouchManager.currentWindow);
        Play("tap ButtonClose", "wait 1");
    }

    [Fact]
    public void ALostLevelIsReportedToAnalyticsWithItsMovesAndScore()
    {
        var level = Open(2);
        level.CurrentMoves = 1;
        level.GoalsWin[0] = 1000;
        var log = new System.IO.StringWriter();
        var stdout = Console.Out;
        Console.SetOut(log);
        try { Play("swap 2 0 3 0", "wait 3", "tap ButtonBuyItemClose", "wait 5"); }
        finally { Console.SetOut(stdout); }
        Assert.Contains("GA event: category=Level action=Result label=Lost cm6=1 ", log.ToString());
        Assert.Contains($" cm8={level.gameplay.CurrentScore} ", log.ToString());
    }

    [Fact]
    public void RunningOutOfMovesAndGivingUpLosesTheLevelAndLeadsBackToTheMapWithNoStars()
    {
        var level = Open(2, 1, data => data.Score.Limit = 30);
        level.CurrentMoves = 1;
        level.GoalsWin[0] = 1000;
        Play("swap 2 0 3 0", "wait 3", "tap ButtonBuyItemClose", "wait 5");
        Assert.Equal("WorldMapScene", Application.loadedLevelName);
        var played = ProgressManager.Instance.GetLevelProgress(1);
        Assert.Equal(1, played.LostCount);
        Assert.NotEqual(2, played.State);
        Assert.Equal(0, played.Stars);
    }

    [Fact]
    public void ThreeInAColumnGoFallenPiecesCascadeAndNewOnesFillTheBoard()
    {
        var board = Lay("M T R G M T R G|R G M T R G M T|M T R G M T R G|R G M T R G M T|G T R G M T R G|R D M T R G M T|D T R G M T R G|D G G T R G M T");
        var fallen = board.board[0, 3];
        var level = board.GetComponent<Level>();
        Play("swap 0 2 1 2", "wait 3");
        Assert.Equal(19, level.CurrentMoves);
        Assert.Equal(3, level.gameplay.GoalsAmount[0]);
        Assert.True(fallen == null);
        Assert.True(level.gameplay.CurrentScore >= 60);
        Assert.All(board.board.Cast<ItemBase>(), item => Assert.True(item != null));
    }

    [Fact]
    public void ASwapThatMatchesNothingSwapsBackAndKeepsTheMove()
    {
        var board = Lay(Base);
        var piece = board.board[5, 5];
        Play("swap 5 5 6 5", "wait 2");
        Assert.Same(piece, board.board[5, 5]);
        Assert.Equal(new Vector3(5, 5, -1), piece.transform.localPosition);
        Assert.Equal(20, board.GetComponent<Level>().CurrentMoves);
    }

    // One special, the swapped piece: an L (corner at 2,2) and a T (middle of the bar at 2,2) make a cross; the T's stem runs
    // down, so its cross falls to the bottom row.
    [Theory]
    [InlineData("M T D G M T R G|D D T D R G M T", 2, 1, 2, 0, ItemBase.SpecialType.Horizontal, 2, 0)]
    [InlineData("M T D G M T R G|D D T D D G M T", 2, 1, 2, 0, ItemBase.SpecialType.Giant, 2, 0)]
    [InlineData("R G D T R G M T|M T D G M T R G|R D M D D G M T|M T R G M T R G|R G M T R G M T", 1, 2, 2, 2, ItemBase.SpecialType.Cross, 2, 2)]
    [InlineData("R G M T R G M T|M T D G M T R G|R D M D R G M T|M T D G M T R G|R G D T R G M T", 2, 3, 2, 2, ItemBase.SpecialType.Cross, 2, 0)]
    public void FourInALineMakeALinePieceFiveAGiantAndAnLOrTACross(string bottomRows, int x1, int y1, int x2, int y2, ItemBase.SpecialType made, int x, int y)
    {
        var rows = Base.Split('|');
        var bottom = bottomRows.Split('|');
        var board = Lay(string.Join("|", rows.Take(8 - bottom.Length).Concat(bottom)));
        var moved = board.board[x1, y1];
        Play($"swap {x1} {y1} {x2} {y2}", "wait 3");
        var special = Assert.Single(board.board.Cast<ItemBase>(), item => item.specialType != ItemBase.SpecialType.None);
        Assert.Same(moved, special);
        Assert.Equal(made, special.specialType);
        Assert.Same(special, board.board[x, y]);
        // The run's praise shows its subtitle at the slogan's size, the next one as the first.
        Assert.Equal(Vector3.one, GameObject.Find("Slogan").transform.localScale);
    }

    // A start's line of tutorial pieces, which the reshuffle keeps, ends the reshuffle once the other pieces make no line.
    [Fact]
    public void ALevelStartingWithALineOfTutorialPiecesOpens()
    {
        var level = Open(1, 1, data => data.Board[4].Row = "x x x 1 1 1 1 1");
        Assert.True(level.levelBoard.board[2, 3].IsTutorial);
        Assert.Equal(20, level.CurrentMoves);
    }

    [Fact]
    public void ABoardWithNoMoveLeftIsReshuffledAndPlayGoesOn()
    {
        var board = Lay(Base);
        var gameplay = board.GetComponent<Gameplay>();
        Play("wait 10");
        Assert.Empty(gameplay.CheckMatches(board.board, true));
        var move = gameplay.NextMove(board.board);
        Play($"swap {move[0].X} {move[0].Y} {move[1].X} {move[1].Y}", "wait 3");
        Assert.Equal(19, board.GetComponent<Level>().CurrentMoves);
    }
}
