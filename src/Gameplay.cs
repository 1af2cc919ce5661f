/*
 * The match-3 rules of the board on "LevelMain": selection and swap, matches, specials, removal,
 * refill, hints, score and goal counts.
 */
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// The mode classes reach this component through level.gameplay to count goals and score and to run
/// their own coroutines on it, so its public fields and methods are shared state for the whole
/// level.
/// </summary>
public class Gameplay : MonoBehaviour
{
    public Level level;
    public EffectsManager effectsManager;
    /// <summary>
    /// Picks each new refill piece in NewPiece; unlike the two fields above, Awake does not look it
    /// up.
    /// </summary>
    public AnimalsGeneratorXML AnimalsGenerator;

    /// <summary>
    /// Progress per goal, index-aligned with LevelDataXML.Goals; Level.Awake inserts into it.
    /// </summary>
    public List<int> GoalsAmount = new List<int>();
    /// <summary>
    /// Grows by level.ScoreInc for each removed piece, both here in RemoveMatches and in
    /// GameplayBase.Collect.
    /// </summary>
    public int CurrentScore;
    /// <summary>
    /// Grows by one per removed piece in epic mode, and is the generator's time when its TimeBase
    /// is Coins.
    /// </summary>
    public int CurrentCoin;

    /// <summary>
    /// Set by the first tap; SetDestination keeps it, and DeselectTile clears it together with
    /// Destination.
    /// </summary>
    public ItemBase Selected;
    /// <summary>
    /// CheckSpecialItems reads both Selected and Destination without a null check, so it expects a
    /// finished swap.
    /// </summary>
    public ItemBase Destination;

    /// <summary>
    /// Seconds for each fall tween and for the waits after removal and after a fall.
    /// </summary>
    public float ItemSpeed = 0.3f;
    public bool isHintTime;
    /// <summary>
    /// NewPiece clears it after it spawns one special block, and FillEmpty clears it after every
    /// refill, so each refill brings at most one special block.
    /// </summary>
    public bool allowSpawnSpecialBlock;
    /// <summary>
    /// CheckMatches clears it whenever it finds a run longer than any seen before.
    /// </summary>
    public bool allChecked;
    public bool doNotMinusMoves;
    /// <summary>
    /// The longest run seen so far. It only grows, and NewPiece compares it against each block's
    /// MatchesInRow.
    /// </summary>
    public int currentMatchCount;

    /// <summary>
    /// The piece the current press began on. A drag only completes a swap while it still equals
    /// Selected.
    /// </summary>
    private ItemBase pressed;
    private List<GameObject> hints = new List<GameObject>();
    /// <summary>
    /// Spawn count per special block Id, held against that block's Limit for the life of this
    /// component.
    /// </summary>
    private Dictionary<int, int> specialBlocksSpawned = new Dictionary<int, int>();

    void Awake()
    {
        level = GetComponent<Level>();
        effectsManager = GetComponent<EffectsManager>();
    }

    // No new selection while a made move waits for its tweens to end and be resolved.
    void Update()
    {
        // GetTweenInfos returns null when no tween runs, so input is blocked only once a made
        // move's animations have ended; this method never clears the flag.
        if (level.MadeMove && HOTween.GetTweenInfos() == null)
        {
            level.blockInput = true;
        }
    }

    /// <summary>
    /// Read through level on each use, so it always gives the board that Level holds now.
    /// </summary>
    Board Board
    {
        get { return level.levelBoard; }
    }

    /// <summary>
    /// Only Match-tagged pieces not flagged IsNotSlide can be selected, swapped, moved down in a
    /// refill or suggested as a hint.
    /// </summary>
    static bool IsMovable(ItemBase item)
    {
        return item != null && item.CompareTag("Match") && !item.IsNotSlide;
    }

    /// <summary>
    /// A null on either side is never alike, so gaps and non-Match pieces end a run.
    /// </summary>
    static bool Alike(ItemBase a, ItemBase b)
    {
        return a != null && b != null && a.CompareTag("Match") && b.CompareTag("Match") && a.Type == b.Type;
    }

    // A tap on a piece and then a tap on a neighbour, or a drag from a piece onto a neighbour.
    public void SelectAnimal(ItemBase[,] board)
    {
        // GetMouseButton is also true on the press frame, so press, hold and release frames all
        // pass this check.
        if (!Input.GetMouseButton(0) && !Input.GetMouseButtonUp(0))
        {
            return;
        }
        // A zero direction tests only the point under the pointer, and the mask limits the test to
        // the LevelBoard layer.
        RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero, Mathf.Infinity, 1 << LayerMask.NameToLayer("LevelBoard"));
        ItemBase item = hit ? hit.collider.GetComponent<ItemBase>() : null;
        // Releasing ends a drag but keeps Selected, so a second tap on a neighbour can still
        // complete the swap.
        if (Input.GetMouseButtonUp(0))
        {
            pressed = null;
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            // Second tap: a movable neighbour of the selected piece completes the swap.
            if (Selected != null && IsNeighbour(Selected, item) && IsMovable(item))
            {
                SetDestination(item);
                return;
            }
            // Any other press drops the old selection; a press off the board or on a fixed piece
            // leaves nothing selected.
            DeselectTile();
            if (IsMovable(item))
            {
                Selected = item;
                pressed = item;
                level.currentIndicator = effectsManager.InstantiateFromBuffer("Selector", item.transform.position);
            }
            return;
        }
        // Held frames: dragging from the selected piece onto an adjacent movable piece swaps, e.g.
        // a press on (2,3) moved onto (3,3). SetDestination clears pressed, so this fires only
        // once.
        if (pressed != null && pressed == Selected && item != Selected && IsNeighbour(Selected, item) && IsMovable(item))
        {
            SetDestination(item);
        }
    }

    void SetDestination(ItemBase item)
    {
        Destination = item;
        pressed = null;
        HideIndicator();
    }

    /// <summary>
    /// Manhattan distance of exactly one, e.g. (2,3) and (3,3) give 1, while a diagonal like (3,4)
    /// gives 2 and the same cell gives 0.
    /// </summary>
    static bool IsNeighbour(ItemBase a, ItemBase b)
    {
        return a != null && b != null && Mathf.Abs(a.X - b.X) + Mathf.Abs(a.Y - b.Y) == 1;
    }

    void HideIndicator()
    {
        if (level.currentIndicator != null)
        {
            // The reference is cleared at once, so a second call does nothing while the zero-delay
            // coroutine returns the selector to the buffer.
            StartCoroutine(effectsManager.DestroyToBuffer(level.currentIndicator, 0f));
            level.currentIndicator = null;
        }
    }

    public void DeselectTile()
    {
        HideIndicator();
        Selected = null;
        Destination = null;
        pressed = null;
    }

    // Each row or column run of three or more alike pieces.
    List<List<ItemBase>> Runs(ItemBase[,] b)
    {
        List<List<ItemBase>> runs = new List<List<ItemBase>>();
        for (int dir = 0; dir < 2; dir++)
        {
            // dir 0 scans rows, one line per y, along the first index; dir 1 scans columns. A
            // piece can therefore sit in both a row run and a column run, which GetSuperSets uses
            // to find crossings.
            int lines = dir == 0 ? b.GetLength(1) : b.GetLength(0);
            int length = dir == 0 ? b.GetLength(0) : b.GetLength(1);
            for (int line = 0; line < lines; line++)
            {
                List<ItemBase> run = new List<ItemBase>();
                // i runs one cell past the end, and the null there closes the last run, so a run
                // touching the edge is kept.
                for (int i = 0; i <= length; i++)
                {
                    ItemBase item = i < length ? (dir == 0 ? b[i, line] : b[line, i]) : null;
                    // Each piece is compared with the run's first piece, so every member shares
                    // one Type. For example, in A A A B the B flushes the three A's and starts a
                    // new run.
                    if (run.Count > 0 && Alike(run[0], item))
                    {
                        run.Add(item);
                        continue;
                    }
                    if (run.Count >= 3)
                    {
                        runs.Add(run);
                    }
                    run = new List<ItemBase>();
                    // Only Match pieces start a run; a null or other piece leaves the run empty.
                    if (item != null && item.CompareTag("Match"))
                    {
                        run.Add(item);
                    }
                }
            }
        }
        return runs;
    }

    public List<ItemBase> CheckMatches(ItemBase[,] board, bool onlyCheck)
    {
        List<ItemBase> matches = new List<ItemBase>();
        int longest = 0;
        // A piece in both a row and a column run is added only once.
        foreach (List<ItemBase> run in Runs(board))
        {
            longest = Mathf.Max(longest, run.Count);
            foreach (ItemBase item in run)
            {
                if (!matches.Contains(item))
                {
                    matches.Add(item);
                }
            }
        }
        // Pieces a tool marked go with the matches.
        foreach (ItemBase item in board)
        {
            if (item != null && item.destroyingByTool && !matches.Contains(item))
            {
                matches.Add(item);
            }
        }
        // With onlyCheck, as in CheckAvailableMoves, the query changes no state.
        if (!onlyCheck)
        {
            Board.IsMatch = matches.Count > 0;
            // After a run of 5, later runs of 3 leave currentMatchCount at 5.
            if (longest > currentMatchCount)
            {
                currentMatchCount = longest;
                allChecked = false;
            }
        }
        return matches;
    }

    // One swap of neighbours that makes a match, or an empty list.
    public List<ItemBase> NextMove(ItemBase[,] board)
    {
        // Clone is shallow, so the trial swaps move the same pieces but leave the real board
        // untouched.
        ItemBase[,] b = (ItemBase[,])board.Clone();
        for (int x = 0; x <= b.GetUpperBound(0); x++)
        {
            for (int y = 0; y <= b.GetUpperBound(1); y++)
            {
                // d 0 tries the neighbour at x+1 and d 1 the one at y+1, so each adjacent pair is
                // tried once.
                for (int d = 0; d < 2; d++)
                {
                    int x2 = x + (d == 0 ? 1 : 0);
                    int y2 = y + (d == 1 ? 1 : 0);
                    // Swapping two alike pieces changes nothing, so such pairs are skipped.
                    if (x2 > b.GetUpperBound(0) || y2 > b.GetUpperBound(1) || !IsMovable(b[x, y]) || !IsMovable(b[x2, y2]) || Alike(b[x, y], b[x2, y2]))
                    {
                        continue;
                    }
                    ItemBase temp = b[x, y];
                    b[x, y] = b[x2, y2];
                    b[x2, y2] = temp;
                    // Only runs that hold one of the two swapped pieces count, so a match already
                    // elsewhere on the board is not taken for a move.
                    bool match = Runs(b).Exists(run => run.Contains(b[x, y]) || run.Contains(b[x2, y2]));
                    b[x2, y2] = b[x, y];
                    b[x, y] = temp;
                    if (match)
                    {
                        // The swap is already undone here, so the two pieces come back in their
                        // real cells. The first pair in x-then-y order wins.
                        return new List<ItemBase> { b[x, y], b[x2, y2] };
                    }
                }
            }
        }
        return new List<ItemBase>();
    }

    // Two special pieces swapped together both go off.
    public IEnumerator CheckSpecialItems(ItemBase[,] board)
    {
        if (Selected.specialType != ItemBase.SpecialType.None && Destination.specialType != ItemBase.SpecialType.None)
        {
            foreach (ItemBase item in new[] { Selected, Destination })
            {
                // Each piece is added at most once, even if it is already among level.Matches.
                if (!level.Matches.Contains(item))
                {
                    level.Matches.Add(item);
                }
            }
            Board.IsMatch = true;
        }
        yield break;
    }

    // Four in a line leaves a line piece, five a giant, crossing lines (L or T) a cross; the piece made stays on the board.
    public IEnumerator GetSuperSets(List<ItemBase> matches)
    {
        // Runs come from the whole board, not from matches, so matches only loses the pieces that
        // become special.
        List<List<ItemBase>> runs = Runs(Board.board);
        List<ItemBase> used = new List<ItemBase>();
        for (int i = 0; i < runs.Count; i++)
        {
            List<ItemBase> run = runs[i];
            // The run is horizontal when its first two pieces share a Y.
            bool horizontal = run[0].Y == run[1].Y;
            ItemBase keep = null;
            ItemBase.SpecialType type = ItemBase.SpecialType.None;
            // Only later runs are checked, and the search stops at the first crossing.
            for (int j = i + 1; j < runs.Count && keep == null; j++)
            {
                ItemBase cross = run.Find(item => runs[j].Contains(item));
                if (cross != null)
                {
                    keep = cross;
                    type = ItemBase.SpecialType.Cross;
                    // An L when the shared piece ends both runs. For example, a row x=2..4 at y=5
                    // and a column y=5..7 at x=4 share (4,5) at both ends; a column at x=3 would
                    // meet the row mid-run and count as a T.
                    bool corner = (cross == run[0] || cross == run[run.Count - 1]) && (cross == runs[j][0] || cross == runs[j][runs[j].Count - 1]);
                    level.isSetL = corner;
                    level.isSetT = !corner;
                    if (!corner)
                    {
                        Board.TMatched++;
                    }
                    effectsManager.EffectInstanceDestroy("xLSpecial", cross.transform.position, 1f);
                }
            }
            if (keep == null && run.Count >= 4)
            {
                // The piece the player moved is preferred; otherwise the middle is taken, e.g.
                // index 2 of a run of 4.
                keep = run.Contains(Selected) ? Selected : run.Contains(Destination) ? Destination : run[run.Count / 2];
                type = run.Count >= 5 ? ItemBase.SpecialType.Giant : horizontal ? ItemBase.SpecialType.Horizontal : ItemBase.SpecialType.Vertical;
            }
            // Skips a piece already made special in this call, or one that was special before.
            if (keep == null || used.Contains(keep) || keep.specialType != ItemBase.SpecialType.None)
            {
                continue;
            }
            keep.SetSpecialType(type);
            // SetSpecialType may not take, so the piece is kept out of matches only when it really
            // became special.
            if (keep.specialType == type)
            {
                used.Add(keep);
                matches.Remove(keep);
            }
        }
        yield break;
    }

    // Special pieces among the matches take their row, column, both, or every piece of their kind with them.
    public IEnumerator RemoveSpecialItems(List<ItemBase> matches)
    {
        ItemBase[,] b = Board.board;
        // Count is read on each pass, so a special piece swept up by another one also fires in
        // this call, which lets specials chain.
        for (int i = 0; i < matches.Count; i++)
        {
            ItemBase special = matches[i];
            if (special == null || special.specialType == ItemBase.SpecialType.None)
            {
                continue;
            }
            ItemBase.SpecialType type = special.specialType;
            foreach (ItemBase item in b)
            {
                // Giant takes every alike piece. Horizontal takes its row, Vertical its column,
                // and any other special type, such as Cross, takes both.
                bool hit = type == ItemBase.SpecialType.Giant ? Alike(item, special)
                    : (type != ItemBase.SpecialType.Vertical && item != null && item.Y == special.Y)
                    || (type != ItemBase.SpecialType.Horizontal && item != null && item.X == special.X);
                // A hit needs a non-null piece, so item is safe to use here; only Match pieces
                // that allow it are added.
                if (hit && item.CompareTag("Match") && item.ItemInfo.IsDestroyableInSuperSet && !matches.Contains(item))
                {
                    matches.Add(item);
                }
            }
            string effect = type == ItemBase.SpecialType.Giant ? "xLightning" : type == ItemBase.SpecialType.Vertical ? "xColumn" : "xLine";
            effectsManager.EffectInstanceDestroy(effect, special.transform.position, 1f);
        }
        yield break;
    }

    // Counts the pieces toward goals and score (coins in the treasure hunt), then takes them off the board.
    public IEnumerator RemoveMatches(List<ItemBase> matches, float effectTime, bool countScore)
    {
        ItemBase[,] b = Board.board;
        foreach (ItemBase item in matches)
        {
            // A piece already destroyed compares equal to null in Unity, and one no longer in its
            // own cell is skipped, so no piece is counted twice.
            if (item == null || b[item.X, item.Y] != item)
            {
                continue;
            }
            CountTowardGoals(item);
            EventManager.Instance.OnRemovedItem(item);
            if (countScore)
            {
                // For example, five pieces with a ScoreInc of 10 add 50.
                CurrentScore += level.ScoreInc;
            }
            if (level.IsEpicMode)
            {
                CurrentCoin++;
            }
            effectsManager.EffectInstanceDestroy("xBlast", item.transform.position, effectTime);
            // The cell is emptied before the piece is destroyed, so FillEmpty sees the gap.
            b[item.X, item.Y] = null;
            RemoveItem(item, true);
        }
        // The totals are sent once, after every piece has been counted.
        EventManager.Instance.OnPointsUpdated(CurrentScore);
        if (level.IsEpicMode)
        {
            EventManager.Instance.OnCoinsUpdated(CurrentCoin);
        }
        // Waits one ItemSpeed so the blasts can play before the next step.
        yield return new WaitForSeconds(ItemSpeed);
    }

    // The piece counts toward the goals of its type.
    public void CountTowardGoals(ItemBase item)
    {
        for (int i = 0; i < level.Goals.Count; i++)
        {
            // The index matches GoalsAmount, and a type listed as two goals counts toward both.
            if (level.Goals[i] == (int)item.Type)
            {
                GoalsAmount[i]++;
                EventManager.Instance.OnUpdateGoal(item.Type, GoalsAmount[i]);
            }
        }
    }

    // Pieces fall into the gaps below them; new ones come in from above the board.
    public IEnumerator FillEmpty(ItemBase[,] board)
    {
        List<ItemBase> items = new List<ItemBase>();
        List<Vector3> targets = new List<Vector3>();
        for (int x = 0; x <= board.GetUpperBound(0); x++)
        {
            // Counts the new pieces in this column, so each one starts a row higher than the last.
            int spawned = 0;
            for (int y = 0; y <= board.GetUpperBound(1); y++)
            {
                if (board[x, y] != null)
                {
                    continue;
                }
                // Finds the nearest piece above the gap, if any.
                int above = y + 1;
                while (above <= board.GetUpperBound(1) && board[x, above] == null)
                {
                    above++;
                }
                ItemBase item;
                // That piece drops into the gap and leaves its cell empty for the cells above. If
                // it cannot move, or there is none, the gap gets a new piece.
                if (above <= board.GetUpperBound(1) && IsMovable(board[x, above]))
                {
                    item = board[x, above];
                    board[x, above] = null;
                }
                else
                {
                    spawned++;
                    GameObject go = Instantiate(NewPiece(), Vector3.zero, transform.rotation) as GameObject;
                    go.transform.parent = transform;
                    // With a top row of 7, the first new piece starts at y 8 and the second at y
                    // 9, so they fall in order.
                    go.transform.localPosition = new Vector3(x, board.GetUpperBound(1) + spawned, -1);
                    item = go.GetComponent<ItemBase>();
                    // IsPredifined is set only when the new piece is a Log.
                    item.IsPredifined = item.Type == en_ItemsTypes.Log;
                }
                board[x, y] = item;
                items.Add(item);
                targets.Add(new Vector3(x, y, -1));
            }
        }
        allowSpawnSpecialBlock = false;
        yield return StartCoroutine(Fall(items, targets));
    }

    GameObject NewPiece()
    {
        if (level.IsEpicMode)
        {
            // Epic mode fills only with random crystals.
            return RandomGenerate.GetRandom(Board.Crystals);
        }
        if (Board.InstantiateCherry)
        {
            // One log per raised flag; cherrySpawned counts how many have come.
            Board.InstantiateCherry = false;
            Board.cherrySpawned++;
            return LevelsManager.GetLevelItemPrefab(en_ItemsTypes.Log);
        }
        if (allowSpawnSpecialBlock && level.useSpecialBlocks)
        {
            foreach (SpecialBlockXML block in level.BlockFreqMode.SpecialBlocks)
            {
                int spawned;
                // TryGetValue leaves spawned at 0 for a block not yet spawned.
                specialBlocksSpawned.TryGetValue(block.Id, out spawned);
                // The block needs a long enough run so far, room under its Limit, and a draw below
                // Chance; a Chance of 0.25 passes about one eligible call in four.
                if (currentMatchCount >= block.MatchesInRow && spawned < block.Limit && Random.value < block.Chance)
                {
                    specialBlocksSpawned[block.Id] = spawned + 1;
                    allowSpawnSpecialBlock = false;
                    return LevelsManager.GetLevelItemPrefab((en_ItemsTypes)block.Id);
                }
            }
        }
        // The generator's time is the coins collected or the moves used, as its TimeBase says.
        float time = AnimalsGenerator.TimeBase == en_AnimalsGeneratorTimeBase.Coins ? CurrentCoin : level.usedMoves;
        return AnimalsGenerator.Next(Board.Items, time);
    }

    public IEnumerator Fall(List<ItemBase> items, List<Vector3> localTargets)
    {
        for (int i = 0; i < items.Count; i++)
        {
            HOTween.To(items[i].transform, ItemSpeed, new TweenParms().Prop("localPosition", localTargets[i]).Ease(EaseType.EaseOutQuad));
            // Starts each piece's own Fall coroutine alongside its tween.
            StartCoroutine(items[i].Fall());
        }
        // Waits one ItemSpeed only, not for the pieces' own Fall coroutines.
        yield return new WaitForSeconds(ItemSpeed);
    }

    // With no move left the reshuffle window opens (its "show" transition makes Level shuffle).
    public IEnumerator CheckAvailableMoves()
    {
        // Waits frame by frame until no tween runs, so the board is settled.
        while (HOTween.GetTweenInfos() != null)
        {
            yield return null;
        }
        // Stops unless the level is playing and can shuffle, no match waits on the board, and no
        // swap makes one.
        if (level.currentState != Level.State.isPlaying || !level.canShuffle || CheckMatches(Board.board, true).Count > 0 || NextMove(Board.board).Count > 0)
        {
            yield break;
        }
        // Pausing stops play while the reshuffle window shows.
        level.currentState = Level.State.isPaused;
        EventManager.Instance.OnClick("Reshuffling", gameObject, "show");
    }

    public void Hint(ItemBase[,] board)
    {
        // Clears old markers first, so only one hint shows at a time.
        UnHint(board);
        foreach (ItemBase item in NextMove(board))
        {
            // Each marker is a child placed at its piece's origin.
            GameObject hint = new GameObject("Hint");
            hint.transform.parent = item.transform;
            hint.transform.localPosition = Vector3.zero;
            hints.Add(hint);
        }
        // Stays false when NextMove finds no move.
        isHintTime = hints.Count > 0;
    }

    public void UnHint(ItemBase[,] board)
    {
        foreach (GameObject hint in hints)
        {
            Destroy(hint);
        }
        hints.Clear();
        isHintTime = false;
    }

    public void RemoveItem(ItemBase item, bool withEffect)
    {
        // The destroy effect plays before the object is destroyed; Unity's Destroy takes effect at
        // the end of the frame.
        if (withEffect)
        {
            item.DestroyItemEffect();
        }
        Destroy(item.gameObject);
    }

    public bool CheckIsSpiderweb(int x, int y)
    {
        // x and y must lie within the bounds of SpiderWebs.
        return level.levelBoard.SpiderWebs[x, y] != null;
    }
}
