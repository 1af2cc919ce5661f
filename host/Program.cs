// The start: builds the first scene, runs frames and takes the player's input as typed commands
// from standard input (one a line): wait N, look, tap NAME (or tap X Y: a board cell), swap X1 Y1 X2 Y2,
// drag A B, type TEXT (on the open keyboard), turn (the device), quit.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Scenes are registered before booting because Boot builds a scene by name. The process
    /// returns 0 when input ends and also after a quit command.
    /// </summary>
    public static int Main(string[] args)
    {
        Scenes.Register();
        EngineLoop.Boot(Scenes.BootScene);
        string line;
        while ((line = Console.ReadLine()) != null)
            if (!Command(line.Trim())) return 0;
        EngineLoop.Quit();
        return 0;
    }

    public static bool Command(string line)
    {
        // The line is split into the command word and everything after it. A line that is blank
        // after trimming gives no words and is ignored.
        var words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        string arg = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "wait":
                // The number is parsed with the invariant culture, so "0.5" means half a second on
                // any locale; an unparsable value runs no frames.
                if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) EngineLoop.Run(seconds);
                else Console.WriteLine("wait needs a number of seconds");
                break;
            case "look":
                Look();
                break;
            case "tap":
                var cell = arg.Split(' ');
                // Exactly two integers select a board cell; anything else is looked up as one
                // whole name. For example, "tap 3 4" taps cell (3, 4), while "tap 3 x" looks for
                // an object named "3 x".
                var target = cell.Length == 2 && int.TryParse(cell[0], out int x) && int.TryParse(cell[1], out int y)
                    ? Piece(x, y) : FindActive(arg);
                if (target == null) Console.WriteLine("no active object or board piece " + arg);
                else if (!EngineLoop.Tap(target)) Console.WriteLine("nothing to tap on " + arg);
                break;
            case "type":
                if (!EngineLoop.Type(arg)) Console.WriteLine("no on-screen keyboard is open");
                break;
            case "turn":
                EngineLoop.Turn();
                Console.WriteLine("screen: " + Screen.width + "x" + Screen.height);
                break;
            case "swap":
                // Words that are not integers become -1, which Piece rejects. For example, "swap 1
                // a 2 3" prints the usage text instead of dragging.
                var cells = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(c => int.TryParse(c, out int n) ? n : -1).ToArray();
                var from = cells.Length == 4 ? Piece(cells[0], cells[1]) : null;
                var to = cells.Length == 4 ? Piece(cells[2], cells[3]) : null;
                if (from == null || to == null) Console.WriteLine("swap needs two board pieces of the level: X1 Y1 X2 Y2");
                else EngineLoop.Drag(from, to);
                break;
            case "drag":
                // Names are split on spaces, so objects whose names contain a space cannot be
                // dragged. A name that matches no active object gives null and fails the check
                // below.
                var ends = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(FindActive).ToArray();
                if (ends.Length != 2 || ends.Contains(null)) Console.WriteLine("drag needs two active object names");
                else EngineLoop.Drag(ends[0], ends[1]);
                break;
            case "quit":
                EngineLoop.Quit();
                return false;
            default:
                // An unknown command prints the usage text and keeps reading input.
                Console.WriteLine("commands: wait N, look, tap NAME, tap X Y, swap X1 Y1 X2 Y2, drag A B, type TEXT, turn, quit");
                break;
        }
        return true;
    }

    // The piece in a cell of the level's board; null outside a level or the board.
    static GameObject Piece(int x, int y)
    {
        var main = GameObject.Find("LevelMain");
        // The board is indexed [x, y], with dimension 0 as x and dimension 1 as y. With no
        // LevelMain object, board stays null and Piece returns null.
        var board = main == null ? null : main.GetComponent<Board>().board;
        // Out-of-range or negative cells and empty slots all give null. For example, x = 9 on a
        // board 9 wide is rejected.
        return board != null && x >= 0 && y >= 0 && x < board.GetLength(0) && y < board.GetLength(1) && board[x, y] != null
            ? board[x, y].gameObject : null;
    }

    public static GameObject FindActive(string name)
    {
        // Every root and all of its descendants are searched. The first active object with the
        // exact name wins, so with duplicate names the earliest root's match is returned.
        return EngineLoop.Roots.SelectMany(r => r.GetComponentsInChildren<Transform>())
            .Select(t => t.gameObject).FirstOrDefault(g => g.activeInHierarchy && g.name == name);
    }

    static void Look()
    {
        Console.WriteLine("scene: " + Application.loadedLevelName);
        Console.WriteLine("window: " + TouchManager.currentWindow);
        // The moves, score, goals and coins line is printed only while a Level component exists,
        // which means only inside a level.
        var level = UnityEngine.Object.FindObjectOfType<Level>();
        if (level != null)
            Console.WriteLine("moves: " + level.CurrentMoves + " score: " + level.gameplay.CurrentScore + " goals: " + string.Join(",", level.gameplay.GoalsAmount) + " coins: " + level.gameplay.CurrentCoin);
        foreach (var root in EngineLoop.Roots)
            if (root.activeSelf) Print(root.transform, 0);
    }

    static void Print(Transform t, int depth)
    {
        var p = t.position;
        // Each depth level indents by two spaces, and positions print with at most two decimals in
        // invariant culture; x = 1.5 and y = -4 print as "(1.5, -4)".
        string line = new string(' ', depth * 2) + t.name + string.Format(CultureInfo.InvariantCulture, " ({0:0.##}, {1:0.##})", p.x, p.y);
        var sprite = t.GetComponent<SpriteRenderer>();
        if (sprite != null && sprite.sprite != null) line += " sprite=" + sprite.sprite.name;
        var box = t.GetComponent<CatlikeCoding.TextBox.TextBox>();
        if (box != null) line += " text=\"" + box.text + "\"";
        var mesh = t.GetComponent<TextMesh>();
        if (mesh != null) line += " text=\"" + mesh.text + "\"";
        // Only the x scale is printed, and only when the local scale differs from exactly one.
        if (t.localScale != Vector3.one) line += string.Format(CultureInfo.InvariantCulture, " scale={0:0.##}", t.localScale.x);
        var camera = t.GetComponent<Camera>();
        if (camera != null) line += string.Format(CultureInfo.InvariantCulture, " size={0:0.##}", camera.orthographicSize);
        Console.WriteLine(line);
        foreach (Transform child in t)
            if (child.gameObject.activeSelf) Print(child, depth + 1);
    }
}
