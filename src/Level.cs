/*
 * Runs one match-three level from loading to win or loss. Awake and GetDataFile read the current
 * level's XML through ProgressManager into the board layout, item prefabs, goals, the move budget
 * and a dictionary of per-mode GameplayBase handlers. Start builds the board, subscribes to
 * EventManager events and starts GameplayLoop, which resolves each swap through matching, special
 * items, per-mode checks and refill. Update drives the State machine: tool use, win checks, hints
 * and a timed bonus ("epic") phase that begins once goals are met with moves still left. The flags
 * currentState, blockInput, MadeMove and usingTool are shared by Update, the coroutines and the
 * event handlers, and HOTween.GetTweenInfos() returning null is the common signal that animations
 * have settled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// Expects Gameplay, Board and optionally GUITimerEpic on the same GameObject, which Awake and
/// Start fetch with GetComponent when the fields are unset.
/// </summary>
public class Level : MonoBehaviour
{
    /// <summary>
    /// Read by Update's switch: isLoading blocks input, isPlaying lets tools, hints and swaps run,
    /// isPaused blocks input until a reshuffle ends, and isFinished stops this component's
    /// coroutines every frame.
    /// </summary>
    public enum State
    {
        isLoading,
        isPlaying,
        isPaused,
        isFinished
    }

    /// <summary>
    /// Seconds of idle play before ShowHint highlights a move; hintTime is reset to this after
    /// every match, pause or tool use.
    /// </summary>
    private float initHintTime = 8f;

    #region - Public Variables
    public State currentState;
    public Board levelBoard;

    /// <summary>
    /// One clipping material per board column, loaded in Awake in column order so materials[x]
    /// belongs to column x in MaterialUpdate.
    /// </summary>
    public List<UnityEngine.Material> materials = new List<UnityEngine.Material>();
    /// <summary>
    /// Target count per goal, index-aligned with Goals and gameplay.GoalsAmount; CheckWin zeroes
    /// each reached target and clears the list once all are met.
    /// </summary>
    public List<int> GoalsWin = new List<int>();
    /// <summary>
    /// Goal type of each level goal stored as its int value, in XML order.
    /// </summary>
    public List<int> Goals = new List<int>();
    [HideInInspector]
    public GameObject currentIndicator;
    [HideInInspector]
    public int ScoreInc;
    /// <summary>
    /// Move budget read from the level XML; copied into CurrentMoves once in Awake.
    /// </summary>
    private int MovesTotal;
    /// <summary>
    /// Incremented by GameplayLoop for each matching swap outside epic mode; usedMovesEpic counts
    /// those made during it.
    /// </summary>
    public int usedMoves;
    public int usedMovesEpic;
    /// <summary>
    /// Accumulates frame time in GameplayLoop only while epic mode is off.
    /// </summary>
    public float timeMain;
    public int mainScore;
    /// <summary>
    /// Length of the epic phase in seconds, copied into timeEpic when the phase starts.
    /// </summary>
    public float timeMax = 15f;

    private int currentMoves;
    /// <summary>
    /// Gets or sets CurrentMoves.
    /// </summary>
    public int CurrentMoves
    {
        get
        {
            return this.currentMoves;
        }
        set
        {
            // Every assignment through the property raises OnMovesUpdated; writing the
            // currentMoves field directly, as the editor N key does, skips that notification.
            this.currentMoves = value;
            EventManager.Instance.OnMovesUpdated(value);
        }
    }

    /// <summary>
    /// Set by CheckMove after the player swaps two items; GameplayLoop resolves the move once no
    /// tween is running, and it stays true across cascades until a pass finds no match.
    /// </summary>
    [HideInInspector]
    public bool MadeMove;
    /// <summary>
    /// Idle countdown used by ShowHint; once it reaches 0 it stays there until a match, pause or
    /// tool resets it.
    /// </summary>
    private float hintTime;
    public bool blockInput;
    /// <summary>
    /// Camera position taken in Awake; boardPos puts the board origin 3.5 units left and below it,
    /// at z -1.
    /// </summary>
    private Vector3 initPos;
    private Vector3 boardPos;

    /// <summary>
    /// Moves found by gameplay.NextMove; only its Count is read here, to reshuffle until at least
    /// one exists.
    /// </summary>
    private List<ItemBase> Moves;
    public List<ItemBase> Matches = new List<ItemBase>();
    /// <summary>
    /// Filled in two passes: GetDataFile adds a placeholder GameplayBase per listed mode, then
    /// SetGamePlayMode replaces each with its concrete handler and calls Init.
    /// </summary>
    public Dictionary<en_GameModes, GameplayBase> gameModes = new Dictionary<en_GameModes, GameplayBase>();

    /// <summary>
    /// Derived in Awake as level id / 20 + 1, capped at 5; e.g. id 45 gives 45 / 20 = 2, plus 1, so
    /// 3.
    /// </summary>
    public int currentLevel;
    /// <summary>
    /// Set once goals are reached with moves left (or by CheckMoveAndGoals); Update uses it to
    /// start and run the epic phase.
    /// </summary>
    private bool isGoalsComplete;
    /// <summary>
    /// Counts matching swaps; incremented next to the CurrentMoves decrement in GameplayLoop.
    /// </summary>
    [HideInInspector]
    public int CurrentSteps;
    [HideInInspector]
    public bool usingTool;
    /// <summary>
    /// Latched true the first time a ground item is pushed off the top row in excavation;
    /// CheckExcavationFail returns early afterwards.
    /// </summary>
    public bool excavationFail;
    public bool IsEpicMode { get; set; }
    
    [HideInInspector]
    public bool isNoEmptyHatch = true;
    /// <summary>
    /// Consecutive CheckForSpeak passes in which the key object has not moved; reaching 3 plays the
    /// compass voice and resets it to 0.
    /// </summary>
    private int keyStand;
    /// <summary>
    /// Vector3.zero means no key position has been recorded yet.
    /// </summary>
    private Vector3 lastKeyPosition = Vector3.zero;
    private int ghostMatches;
    public bool isSetT;
    public bool isSetL;
    /// <summary>
    /// control if any shuffle animation is executed and block input in such moment
    /// </summary>
    private bool isReshuffling;
    /// <summary>
    /// indicates if particular was win
    /// </summary>
    private bool isWin = false;
    [HideInInspector]
    public bool robberKilled = false;

    /// <summary>
    /// pause/activate gameVoices
    /// </summary>
    private bool voiceDisabled = false;
    // wolruses balance
    private BalanceControl balanceController;
    /// <summary>
    /// Remaining epic time; Update counts it down while runTimer is set and moves remain.
    /// </summary>
    public float timeEpic = 0f;
    private bool runTimer = false;
    public GUITimerEpic timerEpic;

    /// <summary>
    /// Set by Update once goals are done and no tween runs; on a later frame it makes Update switch
    /// into epic mode.
    /// </summary>
    private bool IsEpicBoard { get; set; }
    /// <summary>
    /// Completion flags; the editor L and W shortcuts in Update set bombsDone, sigilsDone and
    /// torchesDone to true.
    /// </summary>
    public bool bombsDone;
    public bool sigilsDone;
    public bool torchesDone;
    public bool movesPlus;
    public bool ghostsCollected;
    public bool bottlesDestroyed;

    /// <summary>
    /// Makes MoveToLuggage play the epic_end sound at most once.
    /// </summary>
    private bool played = false;
    /// <summary>
    /// EpicModeEffect scene object, found and deactivated in Start and activated when epic mode
    /// begins.
    /// </summary>
    private GameObject effect;

    public TutorialsManager tutorial;
    /// <summary>
    /// Set by LevelWin and LevelLost; once true, CheckWin and CheckMoveAndGoals no longer start
    /// LevelWin.
    /// </summary>
    private bool sendAnalytics;

    /// <summary>
    /// When true, Update does not call CheckWin.
    /// </summary>
    public bool isCleanBoard;

    public Gameplay gameplay { get; private set; }

    /// <summary>
    /// Recomputed after each excavation row shift and forced to false when excavation fails.
    /// </summary>
    public bool canShuffle = true;

    /// <summary>
    /// When set and a swap produced no match, GameplayLoop runs MoveMineUp instead of undoing the
    /// swap.
    /// </summary>
    public bool moveMineUp = false;

    public bool usedToolOnLevel = false;

    /// <summary>
    /// Loaded in Start; BlockFreqMode and useSpecialBlocks are set when the level XML names one of
    /// its modes.
    /// </summary>
    public BlockFreqModesXML BlockFreqModesXML;
    public BlockFreqModeXML BlockFreqMode;
    public bool useSpecialBlocks = false;

    /// <summary>
    /// Board cells in spiral order from the centre, built by InitPositions and read by Spiral.
    /// </summary>
    private List<Vector3> positions = new List<Vector3>();

    #endregion

    #region - Unity Functions

    /// <summary>
    /// Voice delay offset: StartEpicMode adds 0.4 before its voice, CheckForSpeak resets it to 0.
    /// </summary>
    float delta = 0f;

    /// <summary>
    /// Suppresses the combo and compass voices in CheckForSpeak during the epic intro;
    /// CheckForSpeak clears it when it finishes.
    /// </summary>
    bool isEpicStarting = false;

    #region Singling
    /// <summary>
    /// Runs before Start, so goals, moves and game modes are loaded before StartLevel generates the
    /// board.
    /// </summary>
    private void Awake()
    {
        if (gameplay == null)
        {
            gameplay = GetComponent<Gameplay>();
        }

        if (levelBoard == null)
        {
            levelBoard = GetComponent<Board>();
        }

        HOTween.Init();

        currentState = State.isLoading;

        // Cleared so that GetDataFile's indexed inserts start at 0.
        levelBoard.Items.Clear();

        // E.g. id 19 gives 0 + 1 = 1 and id 20 gives 1 + 1 = 2; anything from id 80 up is capped
        // at 5.
        currentLevel = ProgressManager.Instance.CurrentLevel.Id / 20 + 1;

        if (currentLevel > 5)
        {
            currentLevel = 5;
        }
        initPos = Camera.main.transform.position;
        boardPos = new Vector3(initPos.x - 3.5f, initPos.y - 3.5f, -1f);

        levelBoard.CreateBackground(initPos);

        // Must run before CurrentMoves is set, since it loads MovesTotal, and before the Balance
        // check below, since it fills gameModes.
        GetDataFile(currentLevel);

        CurrentMoves = MovesTotal;

        EventManager.Instance.OnShadowHide();

        if (gameModes.ContainsKey(en_GameModes.Balance))
        {
            balanceController = FindObjectOfType<BalanceControl>();
        }

        if (timerEpic == null)
        {
            timerEpic = GetComponent<GUITimerEpic>();
        }
        // Loads ItemsClipping_1 to ItemsClipping_N, one per column, appended in order so index x
        // matches column x.
        for (int i = 0; i < Board.Column; i++)
        {
            materials.Add(Resources.Load("Material/ItemsClipping_" + (i + 1)) as Material);
        }

        // Reset to 0 per level; Update sets it to 1 when a tool is used.
        PlayerPrefs.SetInt("UsedToolOnLevel", 0);
    }

    #endregion

    // Use this for initialization
    void Start()
    {
        // Per-level reset of shared flags and the last achievement id before play starts.
        AdsManager.MovesFromAdsUsed = false;
        PlayerPrefs.SetString("LastAchieveID",string.Empty);
        PlayerPrefs.Save();
        gameplay = this.GetComponent<Gameplay>();
        levelBoard = GetComponent<Board>();
        if (timerEpic == null)
        {
            timerEpic = GetComponent<GUITimerEpic>();
        }
        // Starts the idle hint countdown from its full value.
        hintTime = initHintTime;
        TouchManager.Instance.AvatarWorldMap = false;

        // Each handler added here is removed in OnDestroy; the two lists must stay in step.
        EventManager.onLevelPause += this.OnLevelPause;
        EventManager.onUseToolStarted += this.OnUseToolStarted;
        EventManager.onFinishTransitionGUIElement += this.OnFinishTransitionGUIElement;
        EventManager.onNoMoreMovesAndQuit += this.OnNoMoreMovesAndQuit;
        EventManager.onAddMoves += this.OnAddMoves;
        EventManager.onScreenOrientationChange += this.HandleonScreenOrientationChange;

        // StartLevel builds and de-matches the board before GameplayLoop starts polling it and
        // before the state becomes isPlaying.
        StartLevel();
        StartCoroutine(GameplayLoop());
        currentState = State.isPlaying;

        // InitPositions reads tags on the generated board, so it must follow StartLevel.
        InitPositions();

        if (gameModes.ContainsKey(en_GameModes.Balance))
        {
            balanceController = FindObjectOfType<BalanceControl>();
        }

        this.tutorial = UnityEngine.Object.FindObjectOfType<TutorialsManager>();

        this.tutorial.SetTutorial(this.levelBoard.board);

        EventManager.Instance.OnShadowHide();
        // Excavation levels show their own goals window; all other levels show the standard one.
        if (!this.gameModes.ContainsKey(en_GameModes.Excavation))
        {
            EventManager.Instance.OnShowGUIWindow("GoalsPanel", "StandardGoals", false);
        }
        else
        {
            EventManager.Instance.OnShowGUIWindow("GoalsPanel", "WindowExcavationMode", false);
        }

        if (this.tutorial.isPlaying)
        {
            // During a tutorial, tools show when the tutorial is a tool tutorial but not its
            // "another" variant, or when the level is not excavation; && binds before ||. Outside
            // tutorials tools always show.
            if (this.tutorial.Tutorial.isToolTutorial && !this.tutorial.Tutorial.isToolTutorialAnother || !this.gameModes.ContainsKey(en_GameModes.Excavation))
            {
                EventManager.Instance.OnShowGUIWindow("ToolsPanel", "Tools", false);
            }
        }
        else
        {
            EventManager.Instance.OnShowGUIWindow("ToolsPanel", "Tools", false);
        }

        EventManager.Instance.OnShowGUIElement("HideableGui");
        // Levels with a Robber, Bombs, Balance or Excavation mode also show the robber panel.
        if (this.gameModes.ContainsKey(en_GameModes.Robber) || this.gameModes.ContainsKey(en_GameModes.Bombs) || this.gameModes.ContainsKey(en_GameModes.Balance) || this.gameModes.ContainsKey(en_GameModes.Excavation))
        {
            EventManager.Instance.OnShowGUIElement("PanelRobber");
        }

        // GameObject.Find only returns active objects, so EpicModeEffect must be active in the
        // scene here; it is then hidden until epic mode.
        this.effect = GameObject.Find("EpicModeEffect");
        this.effect.SetActive(false);

        this.BlockFreqModesXML = Serializer.DeserializeResourceLoadXML<BlockFreqModesXML>("XML/BlockFreqModes");

        // Every mode with a matching name is assigned in turn, so if several share the name the
        // last one is kept.
        string blockFreqModeName = ProgressManager.Instance.LevelDataXML.LevelInfo.BlockFreqMode;
        if (!string.IsNullOrEmpty(blockFreqModeName))
        {
            foreach (BlockFreqModeXML blockFreqModeXML in this.BlockFreqModesXML.BlockFreqModes)
            {
                if (blockFreqModeXML.Name.Equals(blockFreqModeName))
                {
                    this.BlockFreqMode = blockFreqModeXML;
                    this.useSpecialBlocks = true;
                }
            }
        }
    }

    void HandleonScreenOrientationChange(ScreenOrientation orientation)
    {
        // Column clipping depends on orientation, so it is recomputed on every orientation change.
        MaterialUpdate();
    }
    
    /// <summary>
    /// Updates the material of board for situations: portrait / landscape orientation  
    /// </summary>
    public void MaterialUpdate()
    {
        // For each column, rows are walked from the top; cells named Slide or Block get clip
        // values 1 and 1, and the first other cell sets the final values and breaks out, so a
        // fully blocked column ends at 1 and 1.
        for (int x = 0; x < Board.Column; x++)
        {
            for (int y = Board.Row - 1; y >= 0; y--)
            {
                if (this.levelBoard.board[x, y].name.Contains("Slide") == false && this.levelBoard.board[x, y].name.Contains("Block") == false)
                {
                    // The bottom clip drops 0.135 per row: a first playable cell in row 5 gives
                    // 0.27, row 0 gives -0.405; rows outside 0 to 7 get the row-7 value.
                    switch (y)
                    {
                        case 7:
                            this.materials[x].SetFloat("_CLIP_DOWN", 0.545f);
                            break;
                        case 6:
                            this.materials[x].SetFloat("_CLIP_DOWN", 0.405f);
                            break;
                        case 5:
                            this.materials[x].SetFloat("_CLIP_DOWN", 0.27f);
                            break;
                        case 4:
                            this.materials[x].SetFloat("_CLIP_DOWN", 0.135f);
                            break;
                        case 3:
                            this.materials[x].SetFloat("_CLIP_DOWN", 0f);
                            break;
                        case 2:
                            this.materials[x].SetFloat("_CLIP_DOWN", -0.135f);
                            break;
                        case 1:
                            this.materials[x].SetFloat("_CLIP_DOWN", -0.27f);
                            break;
                        case 0:
                            this.materials[x].SetFloat("_CLIP_DOWN", -0.405f);
                            break;
                        default:
                            this.materials[x].SetFloat("_CLIP_DOWN", 0.545f);
                            break;
                    } 
                    this.materials [x].SetFloat("_CLIP_TOP", 0.62f);
                    break;
                }
                else
                {
                    this.materials[x].SetFloat("_CLIP_DOWN", 1f);
                    this.materials[x].SetFloat("_CLIP_TOP", 1f);
                }
            }
        }
        // In LandscapeLeft both values are divided by 1 / aspect, that is multiplied by the
        // aspect; e.g. aspect 1.5 turns 0.27 into 0.405. The portrait values are set again above
        // each call, so repeated calls do not compound.
        if (OrientationManager.Instance.CurrentOrientation == ScreenOrientation.LandscapeLeft)
            foreach (UnityEngine.Material mat in this.materials)
            {
                mat.SetFloat("_CLIP_DOWN", mat.GetFloat("_CLIP_DOWN") / (1f / OrientationManager.Instance.CurrentScreenAspect));
                mat.SetFloat("_CLIP_TOP", mat.GetFloat("_CLIP_TOP") / (1f / OrientationManager.Instance.CurrentScreenAspect));
            }
    }

    void StartLevel()
    {
       // Builds background and grid, then moves the level to boardPos so items are laid out around
       // the camera.
       levelBoard.GenerateBackground(-3.5f, -3.8f, false);
       levelBoard.GenBoard();
       this.transform.position = boardPos;

       this.MaterialUpdate();

        // One non-spiral BoardShuffle already rerolls internally until no replaceable match is
        // left.
        Matches = gameplay.CheckMatches(levelBoard.board, false);
        if (Matches.Count > 0)
        {
            BoardShuffle(levelBoard.board, false);
        }

        Moves = gameplay.NextMove(levelBoard.board);

        // No cap: reshuffles until NextMove finds at least one move.
        while (Moves.Count == 0)
        {
            BoardShuffle(levelBoard.board, false);
            Moves = gameplay.NextMove(levelBoard.board);
        }

        // DropDown levels place cherries, and the cherry count comes from the first goal's limit.
        if (gameModes.ContainsKey(en_GameModes.DropDown))
        {
            levelBoard.GenCherries();

            levelBoard.cherryCount = ProgressManager.Instance.LevelDataXML.Goals[0].Limit;
        }
    }

    void GetDataFile(int lvl)
    {
        // The item generator comes from the level XML and lives on gameplay.
        this.gameplay.AnimalsGenerator = ProgressManager.Instance.LevelDataXML.Generator.Create();
        
        LevelDataAnimalXML[] animals = ProgressManager.Instance.LevelDataXML.Animals;
        // Prefabs are inserted at index n in XML order, so levelBoard.Items[n] matches Animals[n].
        for (int n = 0; n < animals.Length; n++)
        {
            GameElementsItemXml itemInfo = ProgressManager.Instance.GameElementsXml.ReturnItem(animals[n].Type);
            this.levelBoard.Items.Insert(n, LevelsManager.GetLevelItemPrefab(itemInfo));
        }

        LevelDataRowXML[] rows = ProgressManager.Instance.LevelDataXML.Board;

        // Only the first Board.Row XML rows describe the play grid; LevelData is indexed [row,
        // column], unlike board[x, y].
        for (int i = 0; i < Board.Row; i++ )
        {
            // Splitting on single spaces with RemoveEmptyEntries tolerates repeated spaces, so "A
            // B C" gives three cells.
            string[] cells = rows[i].Row.ToString().Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
            for (int j = 0; j < cells.Length; j++)
            {
                levelBoard.LevelData[i, j] = cells[j].Trim();
            }
        }

        LevelDataGameModeXML[] modes = ProgressManager.Instance.LevelDataXML.GameModes;
        for (int k = 0; k < modes.Length; k++)
        {
            // Dictionary.Add throws if the XML lists the same mode twice.
            this.gameModes.Add(modes[k].GameMode, new GameplayBase());
        }

        SetGamePlayMode();

        MovesTotal = ProgressManager.Instance.LevelDataXML.LevelInfo.Moves;

        ScoreInc = ProgressManager.Instance.LevelDataXML.Score.Multiplier;

        // Goals, GoalsWin and gameplay.GoalsAmount are built in lockstep so index l means the same
        // goal in all three, with progress starting at 0.
        for (int l = 0; l < ProgressManager.Instance.LevelDataXML.Goals.Length; l++)
        {
            this.Goals.Insert(l, (int)ProgressManager.Instance.LevelDataXML.Goals[l].Type);
            this.GoalsWin.Insert(l, ProgressManager.Instance.LevelDataXML.Goals[l].Limit);
            this.gameplay.GoalsAmount.Insert(l, 0);
        }

        // For Mine levels, XML rows after the first Board.Row describe ground below the board,
        // stored as GroundData[column, depth] with the last XML row at depth 0; e.g. 10 rows and
        // Board.Row 8 give depth 2, row 9 at depth 0 and row 8 at depth 1.
        if (this.gameModes.ContainsKey(en_GameModes.Mine))
        {
            int firstCount = Board.Column;
            int secondCount = rows.Length - Board.Row;

            this.levelBoard.GroundData = new string[firstCount, secondCount];

            for (int k = rows.Length - 1; k >= Board.Row; k--) 
            {
                string[] ground = rows[k].Row.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);

                for (int l = 0; l < ground.Length; l++)
                {
                    this.levelBoard.GroundData[l, rows.Length - 1 - k] = ground[l].Trim();
                }
            }
        }
    }

    void SetGamePlayMode()
    {
        // Keys are copied first because assigning gameModes[key] while enumerating the dictionary
        // itself would invalidate its enumerator.
        List<en_GameModes> modes = new List<en_GameModes>(gameModes.Keys);

        foreach (en_GameModes key in modes)
        {
            GameplayBase mode = new GameplayBase();
            // Modes without a case, such as Balance, keep a plain GameplayBase.
            switch (key)
            {
                case en_GameModes.Sigil:
                    mode = new GameplayDestroy();
                    break;
                case en_GameModes.Torches:
                    mode = new GameplayTorches();
                    break;
                case en_GameModes.Bombs:
                    mode = new GameplayBombs();
                    break;
                case en_GameModes.Mirrors:
                    mode = new GameplayMirrors();
                    break;
                case en_GameModes.Hatches:
                    mode = new GameplayHatches();
                    break;
                case en_GameModes.Robber:
                    mode = new GameplayRobber();
                    break;
                case en_GameModes.Lead:
                    mode = new GameplayLead();
                    break;
                case en_GameModes.DropDown:
                    mode = new GameplayDropDown();
                    break;
                case en_GameModes.Mine:
                    mode = new GameplayMine();
                    break;
                case en_GameModes.Excavation:
                    mode = new GameplayExcavation();
                    break;
                case en_GameModes.Ghost:
                    mode = new GameplayGhost();
                    break;
                case en_GameModes.Shooter:
                    mode = new GameplayShooter();
                    break;
                case en_GameModes.SpiderWeb:
                    mode = new GameplaySpiderWeb();
                    break;
                case en_GameModes.Digger:
                    mode = new GameplayDigger();
                    break;

            }
            // Init gets this Level before the handler is stored, so it can read level state.
            mode.Init(this);
            gameModes[key] = mode;
        }
    }

    /// <summary>
    /// Returns the stored handler for gameMode cast through Convert.ChangeType, or default(T), null
    /// for class types, when the level has no such mode.
    /// </summary>
    public T GetGameMode<T>(en_GameModes gameMode)
    {
        if (this.gameModes.ContainsKey(gameMode))
        {
            return (T)Convert.ChangeType(this.gameModes[gameMode], typeof(T));
        }

        return default(T);
    }

    /// <summary>
    /// Polls every frame for the scene's lifetime; work starts only when a move is pending and no
    /// HOTween tween runs.
    /// </summary>
    IEnumerator GameplayLoop()
    {
        while (Application.isPlaying)
        {
            if (!IsEpicMode)
            {
                this.timeMain += Time.deltaTime;
            }

            if (MadeMove && HOTween.GetTweenInfos() == null)
            {
                // Input stays blocked while the move resolves, across its yields.
                blockInput = true;

                // Matches is taken right after the swap, before special items and mode checks
                // change the board.
                Matches = gameplay.CheckMatches(levelBoard.board, false);
                // Special items are handled only for a player swap, when both Selected and
                // Destination are set.
                if (gameplay.Selected != null && gameplay.Destination != null)
                {
                    yield return StartCoroutine(gameplay.CheckSpecialItems(levelBoard.board));
                }
                foreach (GameplayBase mode in gameModes.Values)
                {
                    mode.CheckMatchesMethod(false);
                }
                // A player swap that made no match is animated back and undone, unless a mine
                // shift is pending.
                if ((!levelBoard.IsMatch && gameplay.Selected != null && gameplay.Destination != null) && !moveMineUp)
                {
                    SoundManager.Instance.PlayOneSound("unswap");
                    ItemBase.SwapMotion(gameplay.Selected, gameplay.Destination);
                    ItemBase.Swap(gameplay.Selected, gameplay.Destination, ref levelBoard.board);
                    gameplay.Selected = null;
                    gameplay.Destination = null;

                    MadeMove = false;
                    blockInput = false;
                }

                // The flag is cleared before MoveMineUp starts so the shift runs once.
                if ((!levelBoard.IsMatch) && moveMineUp)
                {
                    moveMineUp = false;
                    yield return StartCoroutine(MoveMineUp());
                }

                if (levelBoard.IsMatch)
                {
                    if (gameplay.Selected != null && gameplay.Destination != null)
                    {
                        // A move is charged only when the swap matched; the property setter
                        // notifies listeners.
                        CurrentMoves--;
                        gameplay.allowSpawnSpecialBlock = true;

                        if (!IsEpicMode)
                        {
                            this.usedMoves++;
                        }
                        else
                        {
                            this.usedMovesEpic++;
                        }
                        CurrentSteps++;

                        // The first matching swap of a session spends lives: 1 by default, or
                        // SpecialLevelManager's count when it is 0 or more; e.g. -1 keeps 1. With
                        // fewer lives than that, nothing is spent but PlayerStartPlaying is still
                        // set.
                        if (!ProgressManager.Instance.PlayerStartPlaying)
                        {
                            int livesLimit = 1;
                            if (SpecialLevelManager.Instance.LivesToSubtract >= 0)
                            {
                                livesLimit = SpecialLevelManager.Instance.LivesToSubtract;
                            }
                            ProgressManager.Instance.PlayerStartPlaying = true;

                            if (ProgressManager.Instance.PlayerDataXml.Lifes >= livesLimit)
                            {
                                CurrencyManager.SpendLives(livesLimit);
                                ProgressManager.Instance.LostLife = true;
                            }
                        }
                    }

                    // A match restarts the idle hint countdown and clears any shown hint.
                    hintTime = initHintTime;
                    gameplay.UnHint(levelBoard.board);

                    // Only these modes run their coroutine check, one after another, before
                    // matched items are removed.
                    foreach (KeyValuePair<en_GameModes, GameplayBase> entry in gameModes)
                    {
                        switch (entry.Key)
                        {
                            case en_GameModes.Sigil:
                            case en_GameModes.Torches:
                            case en_GameModes.Bombs:
                            case en_GameModes.Mirrors:
                            case en_GameModes.Ghost:
                            case en_GameModes.Mine:
                            case en_GameModes.Excavation:
                                yield return StartCoroutine(entry.Value.CheckMatchesCoroutine());
                                break;
                        }
                    }

                    // Match lists longer than three are checked for super sets before removal.
                    if (Matches.Count > 3)
                    {
                        yield return StartCoroutine(gameplay.GetSuperSets(Matches));
                    }

                    if (Matches.Count > 0)
                    {
                        yield return StartCoroutine(gameplay.RemoveSpecialItems(Matches));
                    }

                    yield return StartCoroutine(gameplay.RemoveMatches(Matches, 2.5f, true));

                    yield return new WaitForSeconds(0.1f);
                    // Refill runs after a 0.1 s pause once removal has finished.
                    yield return StartCoroutine(gameplay.FillEmpty(levelBoard.board));

                    Matches.Clear();

                    gameplay.Selected = null;
                    gameplay.Destination = null;

                    // Started without waiting, so the loop goes on while available moves are
                    // checked.
                    StartCoroutine(gameplay.CheckAvailableMoves());
                }
                else
                {
                    // MadeMove stays true after a match, so the next idle frame re-checks the
                    // refilled board for cascades; only a pass with no match clears it here.
                    MadeMove = false;
                }

                blockInput = false;
            }
            yield return null;
        }
    }

    /// <summary>
    /// True when some item has more than three later items with the same GameObject name, that is
    /// at least five alike; e.g. five equal names give count 4 for the first item. count restarts
    /// for each outer item.
    /// </summary>
    bool IsSuperset(List<ItemBase> matches)
    {
        int count = 0;
        for (int i = 0; i < matches.Count - 1; i++)
        {
            count = 0;
            for (int j = i + 1; j < matches.Count; j++)
            {
                if (matches[i].name.Equals(matches[j].name))
                {
                    count++;
                }
                if (count > 3)
                {
                    return true;
                }
            }
        }
        return count > 3 ? true : false;
    }

    // destroy mirror in epic mode because it depends on position
    public void DestroyMirrors()
    {
        // Only items whose name starts with MirrorStart are destroyed.
        foreach (ItemBase item in this.levelBoard.Mirrors)
        {
            if (item.name.StartsWith("MirrorStart"))
            {
                Destroy(item.gameObject);
            }
        }
    }

    void Update()
    {
        // The epic countdown runs only while moves remain and no shadow window shows; the timer
        // display updates only while the time is not negative.
        if (this.runTimer && this.CurrentMoves >= 1 && GUIShadowWindow.IsHide)
        {
            this.timeEpic -= Time.deltaTime;
            if (this.timeEpic >= 0f)
            {
                this.timerEpic.SetTime(this.timeEpic);
            }
        }

        System.Text.StringBuilder strWin = new System.Text.StringBuilder();
        System.Text.StringBuilder strCur = new System.Text.StringBuilder();

        foreach (int i in this.GoalsWin)
        {
            strWin.Append(i.ToString() + "/");
        }
        foreach (int j in this.gameplay.GoalsAmount)
        {
            strCur.Append(j.ToString() + "/");
        }

        // The state machine runs only while GUIShadowWindow reports hidden, so any open window
        // freezes play logic.
        if (GUIShadowWindow.IsHide)
        {
            switch (currentState)
            {
                case State.isLoading:
                    blockInput = true;
                    hintTime = initHintTime;
                    gameplay.UnHint(levelBoard.board);
                    break;
                case State.isPlaying:
                    /// CHECK GAMEMODES
                    if (HOTween.GetTweenInfos() == null && !blockInput && !usingTool)
                    {
                        foreach (KeyValuePair<en_GameModes, GameplayBase> entry in gameModes)
                        {
                            if (entry.Key.Equals(en_GameModes.Mirrors) || entry.Key.Equals(en_GameModes.Hatches) || entry.Key.Equals(en_GameModes.Excavation))
                            {
                                entry.Value.CheckMatchesMethod(true);
                            }
                        }
                        if (!isCleanBoard)
                        {
                            // CheckWin sets isPaused, then within the same call sets isFinished or
                            // isPlaying again.
                            CheckWin();
                        }

                        // Epic mode starts over several frames: the first idle frame sets
                        // IsEpicBoard, the next starts epic mode, and later frames run its timer.
                        if (isGoalsComplete && CurrentMoves >= 1)
                        {
                            if (IsEpicMode)
                            {
                                if (!this.tutorial.isPlaying)
                                {
                                    runTimer = true;
                                }
                                // When epic time runs out, the moves are zeroed and CheckWin runs
                                // again so the level can end.
                                if (timeEpic <= 0f)
                                {
                                    this.timeEpic = 0f;
                                    this.CurrentMoves = 0;
                                    CheckWin();
                                }
                            }

                            if (IsEpicBoard && !IsEpicMode)
                            {
                                timeEpic = timeMax;
                                IsEpicMode = true;
                                this.effect.SetActive(true);

                                EventManager.Instance.OnHideGUIWindow("ToolsPanel", "Tools");

                                this.tutorial.Tutorial.tutorialType = TutorialType.None;

                                ///show Anim epic board
                                EventManager.OnTreasureHunt();

                                // The analytics result counts as won when the score reaches a
                                // third of the 3-star limit; e.g. a limit of 9000 gives 2997.
                                int scoreLimit = ProgressManager.Instance.LevelDataXML.Score.Limit;

                                int limitPointsStar_3 = scoreLimit;
                                float limitPointsStar_1 = limitPointsStar_3 * 0.333f;

                                bool hasFacebookConnected = FacebookManager.hasFacebookConnected;
                                int totalStarsCount = SaveManager.GetTotalStarsCount();
                                int playTime = FacebookManager.daysSinceStart;
                                int completedLevelsCount = SaveManager.GetTotalCompletedLevelsCount();

                                AnalyticsGlobalScript.SendLevelResult(gameplay.CurrentScore >= limitPointsStar_1 ? en_LevelResult.Won : en_LevelResult.Lost, gameplay, 0);

                                AnalyticsGlobalScript.SendLogScreenLevel(ProgressManager.Instance.CurrentWorldId, ProgressManager.Instance.CurrentLevel.Id, hasFacebookConnected, playTime, totalStarsCount, completedLevelsCount, true);

                                StartCoroutine(StartEpicMode());
                                EventManager.Instance.OnClick("WindowCoinInfo", this.gameObject, "show");
                                EventManager.Instance.OnHideGUIElement("PanelRobber");
                            }
                            if (!IsEpicMode && HOTween.GetTweenInfos() == null)
                            {
                                IsEpicBoard = true;
                                // The balance mode object is removed once the epic phase is
                                // queued.
                                if (balanceController != null)
                                {
                                    balanceController.DestroyBalance();
                                }
                            }
                        }
                        // Editor-only: S forces a spiral reshuffle.
                        if (Application.isEditor && Input.GetKeyDown(KeyCode.S))
                        {
                            BoardShuffle(levelBoard.board, true);
                        }
                    }

                    // Tool use waits for tweens to end, then blocks input and runs the tool picked
                    // by ToolType from OnUseToolStarted; 0 and values outside 1 to 7 do nothing.
                    if (HOTween.GetTweenInfos() == null && usingTool)
                    {
                        PlayerPrefs.SetInt("UsedToolOnLevel", 1);
                        blockInput = true;
                        hintTime = initHintTime;
                        gameplay.UnHint(levelBoard.board);
                        switch (ToolType)
                        {
                            case 0:
                                break;
                            case 1:
                                Tools.Instance.Scope();
                                break;
                            case 2:
                                Tools.Instance.Whip();
                                break;
                            case 3:
                                Tools.Instance.Shovel();
                                break;
                            case 4:
                                Tools.Instance.MagicScroll();
                                break;
                            case 5:
                                Tools.Instance.Dynamite();
                                break;
                            case 6:
                                Tools.Instance.Lighter();
                                break;
                            case 7:
                                Tools.Instance.Compass();
                                break;
                            default:
                                break;
                        }
                    }

                    // On idle frames the hint countdown advances, the player's swap is read, and
                    // CheckForSpeak starts unless voices are disabled.
                    if (HOTween.GetTweenInfos() == null && !blockInput && !usingTool)
                    {
                        ShowHint();
                        CheckMove();
                        if (!this.voiceDisabled)
                        {
                            StartCoroutine(this.CheckForSpeak());
                        }
                    }
                    break;
                case State.isPaused:
                    blockInput = true;
                    hintTime = initHintTime;
                    gameplay.UnHint(levelBoard.board);

                    // A reshuffle pause ends here once no tween is left.
                    if (this.isReshuffling && HOTween.GetAllTweens().Count <= 0)
                    {
                        currentState = State.isPlaying;
                        EventManager.Instance.OnClick("Reshuffling", this.gameObject, "hide");
                        isReshuffling = false;
                    }
                    break;
                case State.isFinished:
                    /// CHECK WIN LOSE STATUS
                    blockInput = true;
                    MadeMove = false;
                    // Stops GameplayLoop and every other coroutine of this component on each
                    // finished frame; OnAddMoves starts GameplayLoop again.
                    StopAllCoroutines();

                    gameplay.UnHint(levelBoard.board);

                    break;
            }
        }

        // Editor shortcuts: L or W fills every goal and sets the mode flags, W also adds 5000
        // score, R reloads the scene, N zeroes the move field without notifying, and A or Menu
        // reports two achievements.
        if (Application.isEditor)
        {
            if (Input.GetKeyDown(KeyCode.L) || Input.GetKeyDown(KeyCode.W))
            {
                for (int i = 0; i < gameplay.GoalsAmount.Count; i++)
                {
                    gameplay.GoalsAmount[i] = GoalsWin[i];
                }
                bombsDone = true;
                this.sigilsDone = true;
                this.torchesDone = true;
                this.levelBoard.isNearKeyHole = this.levelBoard.countKeyHole;
                this.levelBoard.mirrorsDone = true;
                this.robberKilled = true;

                if (Input.GetKeyDown(KeyCode.W))
                {
                    this.gameplay.CurrentScore += 5000;
                }
            }
            if (Input.GetKeyDown(KeyCode.R))
            {
                Application.LoadLevel(Application.loadedLevel);
            }
            if (Input.GetKeyDown(KeyCode.N))
            {
                currentMoves = 0;
            }
            if (Input.GetKeyDown(KeyCode.Menu) || Input.GetKeyDown(KeyCode.A))
            {
                AchievementsManager.Instance.ReportAchievement("achievement_bingo");
                AchievementsManager.Instance.ReportAchievement("achievement_sweet_spot");
            }
        }
    }

    IEnumerator CheckForSpeak()
    {
        yield return new WaitForSeconds(0.1f);
        delta = 0f;

        // Records the key's first position once; zero marks it as not yet set.
        if (this.lastKeyPosition == Vector3.zero && GameObject.Find("key(Clone)") != null)
        {
            this.lastKeyPosition = GameObject.Find("key(Clone)").transform.position;
        }
        // The voice block is skipped while gameplay.allChecked is true and sets it to true at its
        // end.
        if (!gameplay.allChecked)
        {
            if (gameplay.currentMatchCount > 3 && currentState == State.isPlaying && !voiceDisabled && !isEpicStarting)
            {
                // A combo of 4 plays one voice and 5 another, only outside epic mode; larger
                // counts play nothing.
                switch (gameplay.currentMatchCount)
                {
                    case 4:
                        if (!IsEpicMode)
                        {
                            VoiceManager.Instance.PlayOneSoundWithPriority("super_02");
                        }
                        break;
                    case 5:
                        if (!IsEpicMode)
                        {
                            VoiceManager.Instance.PlayOneSoundWithPriority("excelent_01");
                        }
                        break;
                }
            }
            gameplay.currentMatchCount = 0;

            if (GameObject.Find("key(Clone)") != null && currentState == State.isPlaying)
            {
                // If the key stays put over three passes in a row, the compass voice plays and the
                // counter restarts; any movement resets it.
                if (GameObject.Find("key(Clone)").transform.position == this.lastKeyPosition)
                {
                    if (++this.keyStand == 3)
                    {
                        this.keyStand = 0;

                        if (!isEpicStarting)
                        {
                            VoiceManager.Instance.PlayOneSoundWithPriority("use_a_compas_02");
                        }
                    }
                }
                else
                {
                    this.keyStand = 0;
                }
                this.lastKeyPosition = GameObject.Find("key(Clone)").transform.position;
            }
            gameplay.allChecked = true;
        }

        isEpicStarting = false;
        // Clears the epic-intro flag, then has VoiceManager play its chosen sound with 0.7.
        VoiceManager.Instance.PlayChosenSound(0.7f);
    }

    IEnumerator AddItem(ItemBase item, int x, int y)
    {

        // Writes item into the board cell, then waits 0.01 s.
        this.levelBoard.board[x, y] = item;
        yield return new WaitForSeconds(0.01f);
    }

    IEnumerator StartEpicMode()
    {
        // delta grows by 0.4 per call and delays the voice; CheckForSpeak sets it back to 0.
        delta += 0.4f;
        VoiceManager.Instance.PlayOneSound(delta, "th_03");
        isEpicStarting = true;

        SoundManager.Instance.PlayOneSound("epic_start");
        // The special music plays in every world except Xmas.
        if (WorldMapScene.LastWorldId != "Xmas")
        {
            MusicManager.Instance.PlayClip("puzzle_special");
        }
        GameObject epicEffect = null;

        // The epic effect prefab depends on orientation: portrait or LandscapeLeft.
        if (OrientationManager.Instance.CurrentOrientation == ScreenOrientation.Portrait)
        {
            epicEffect =
              Instantiate(this.gameplay.effectsManager.EpicP, Vector3.zero, Quaternion.identity) as GameObject;
        }
        else if (OrientationManager.Instance.CurrentOrientation == ScreenOrientation.LandscapeLeft)
        {
            epicEffect =
              Instantiate(this.gameplay.effectsManager.EpicL, Vector3.zero, Quaternion.identity) as GameObject;
        }

        ItemBase[,] board = this.levelBoard.board;
        int rows = board.GetLength(0);
        int columns = board.GetLength(1);
        // Every board item tagged Match is removed; items with other tags stay in place.
        for (int row = 0; row < rows; row++)
        {
            for (int col = 0; col < columns; col++)
            {
                ItemBase item = board[row, col];
                if (item.gameObject.CompareTag("Match"))
                {
                    gameplay.RemoveItem(item, false);
                }
            }
        }

        // Hatch objects are destroyed on Hatches levels.
        if (this.gameModes.ContainsKey(en_GameModes.Hatches))
        {
            GameObject[] objs;
            objs = GameObject.FindGameObjectsWithTag("Hatch");

            foreach (GameObject hatch in objs)
            {
                Destroy(hatch);
            }
        }

        // Spider webs and, when present, mine items are hidden rather than destroyed.
        ItemBase[,] spiderWebs = this.levelBoard.SpiderWebs;
        int webRows = spiderWebs.GetLength(0);
        int webColumns = spiderWebs.GetLength(1);
        for (int row = 0; row < webRows; row++)
        {
            for (int col = 0; col < webColumns; col++)
            {
                ItemBase item = spiderWebs[row, col];
                if (item)
                    item.gameObject.SetActive(false);
            }
        }

        if (levelBoard.mine != null)
        {
            ItemBase[,] mine = this.levelBoard.mine;
            int mineRows = mine.GetLength(0);
            int mineColumns = mine.GetLength(1);
            for (int row = 0; row < mineRows; row++)
            {
                for (int col = 0; col < mineColumns; col++)
                {
                    ItemBase item = mine[row, col];
                    if (item)
                        item.gameObject.SetActive(false);
                }
            }
        }
                
        // Waits for GenEpicBoard, then keeps waiting in fixed steps until the board reports
        // generation done.
        yield return StartCoroutine(this.levelBoard.GenEpicBoard(this.levelBoard.board));


        while (!(levelBoard.isEpicBoardGenerated))
        {
            yield return new WaitForFixedUpdate();
        }
        

        // Same de-match and move check as StartLevel; in epic mode BoardShuffle fills cells from
        // Crystals.
        Matches = gameplay.CheckMatches(levelBoard.board, false);
        if (Matches.Count > 0)
        {
            BoardShuffle(levelBoard.board, false);
        }

        Moves = gameplay.NextMove(levelBoard.board);

        while (Moves.Count == 0)
        {
            BoardShuffle(levelBoard.board, false);
            Moves = gameplay.NextMove(levelBoard.board);
        }

        // After 1.2 s the effect shrinks to zero over 0.5 s, ending at 1.7 s, and it is destroyed
        // at 2 s.
        TweenParms paramShow = new TweenParms().Prop("localScale", Vector3.zero).Ease(EaseType.EaseInBack).Delay(1.2f);
        HOTween.To(epicEffect.transform, 0.5f, paramShow);
        Destroy(epicEffect, 2.0f);

        // Egypt levels play the epic tutorial on the new board.
        if (WorldMapScene.LastWorldId == "Egypt")
        {
            tutorial.PlayTutorial(new Tutorial_Default_Epic(), levelBoard.board);
        }
        yield return null;
    }

    void CheckMoveAndGoals()
    {
        // Reached when every mode reports won: with no moves left the level is won at once;
        // otherwise goals are marked complete and Update starts the epic phase.
        if (CurrentMoves == 0)
        {
            isWin = true;
            StartCoroutine(this.levelBoard.CleanEpicBoard(false));
            if (!sendAnalytics)
            {
                StartCoroutine(LevelWin());
            }

        }
        else
        {
            isGoalsComplete = true;
        }
    }

    void CheckWin()
    {
        // The paused state lasts only for this call; the end of the method sets the final state.
        this.currentState = State.isPaused;

        int modesWon = 0;
        int modesCount = this.gameModes.Keys.Count;

        foreach (KeyValuePair<en_GameModes, GameplayBase> entry in this.gameModes)
        {
            // Listed modes ask their handler; any other mode, such as Hatches, DropDown, Mine or
            // Excavation, uses the numeric goals.
            switch (entry.Key)
            {
                case en_GameModes.Sigil:
                case en_GameModes.Torches:
                case en_GameModes.Bombs:
                case en_GameModes.Lead:
                case en_GameModes.Robber:
                case en_GameModes.Mirrors:
                case en_GameModes.Ghost:
                    if (entry.Value.CheckWin())
                    {
                        modesWon++;
                    }
                    break;
                default:
                    // Each reached target is zeroed in place so it stays met; e.g. targets [10, 5]
                    // with progress [12, 3] become [0, 5].
                    for (int i = 0; i < GoalsWin.Count; i++)
                    {
                        if ((gameplay.GoalsAmount[i] >= GoalsWin[i]))
                        {
                            GoalsWin[i] = 0;
                        }
                    }

                    // The first time all targets are met, the list is cleared and the win and
                    // goals-complete flags are set.
                    if (CheckTableConditions() && !isGoalsComplete)
                    {
                        GoalsWin.Clear();
                        isWin = true;
                        this.isGoalsComplete = true;


                    }

                    // Goals done and no moves left: the epic board is cleaned and LevelWin starts
                    // unless a result was already sent.
                    if (isGoalsComplete && this.CurrentMoves <= 0)
                    {
                        StartCoroutine(this.levelBoard.CleanEpicBoard(false));
                        if (!sendAnalytics)
                        {
                            this.StartCoroutine(this.LevelWin());
                        }

                    }
                    break;
            }
        }

        // Default-branch modes never add to modesWon, so this is reached only when every mode is a
        // listed kind that reports a win, or when there are no modes.
        if (modesWon >= modesCount)
        {
            CheckMoveAndGoals();
        }

        // Out of moves without a win: the level ends and the no-moves finish window opens.
        if (currentMoves == 0 && !isWin)
        {
            currentState = State.isFinished;
            EventManager.Instance.OnClick("FinishLevel", this.gameObject, "no_moves");
            noMoves = true;
        }
        else
        {
            currentState = State.isPlaying;
        }
    }

    bool CheckTableConditions()
    {
        // True when every target is zero or less, and also for an empty list, as after CheckWin
        // clears it.
        foreach (int goal in GoalsWin)
        {
            if (goal > 0)
                return false;
        }

        return true;
    }

    /// <summary>
    /// Static, so its value persists across scene loads until something resets it.
    /// </summary>
    public static bool noMoves = false;

    /// <summary>
    /// Ends the level as lost: fades music, zeroes the star counter, blocks any later LevelWin
    /// through sendAnalytics and reports 0 to ProgressManager.
    /// </summary>
    public void LevelLost()
    {
        // Started on MusicManager so this object's StopAllCoroutines in the finished state does
        // not cut the fade short.
        MusicManager.Instance.StartCoroutine(MusicManager.Instance.VolumeDown(5.0f, 0.2f));

        SoundManager.Instance.PlayOneSound("levelwin1");

        if (!this.sendAnalytics)
        {
            this.sendAnalytics = true;
        }

        BigCounterControl counter = FindObjectOfType<BigCounterControl>();
        counter.starsCount = 0;

        currentState = State.isFinished;
        LORLEZADebug.Log("         LOSE              ");

        ProgressManager.Instance.UpdateGame(0);

    }

    /// <summary>
    /// Progress per goal as amount / limit in XML order; e.g. 6 of 8 gives 0.75. Values can exceed
    /// 1, and a limit of 0 gives infinity, or NaN with 0 progress.
    /// </summary>
    public float[] GetGoalsPercents()
    {
        List<float> percentsList = new List<float>();
        int i = 0;

        foreach (LevelDataGoalXML goalXML in ProgressManager.Instance.LevelDataXML.Goals)
        {
            percentsList.Add(((float)this.gameplay.GoalsAmount[i] / goalXML.Limit));
            i++;
        }

        return percentsList.ToArray();
    }

    public IEnumerator LevelWin()
    {
        this.tutorial.Tutorial.tutorialType = TutorialType.None;


        int scoreLimit = ProgressManager.Instance.LevelDataXML.Score.Limit;

        int limitPointsStar_3 = scoreLimit;
        float limitPointsStar_1 = limitPointsStar_3 * 0.333f;

        // Counts as a real win only if the score reaches a third of the 3-star limit; otherwise
        // UpdateGame gets 0.
        bool wonInFact = this.gameplay.CurrentScore >= limitPointsStar_1;

        // Set first so repeated CheckWin calls during the wait below do not start LevelWin again.
        sendAnalytics = true;
        // Coins collected during epic mode are credited as gold.
        if (IsEpicMode && gameplay.CurrentCoin > 0)
        {
            CurrencyManager.AddGold(TransactionType.TH, gameplay.CurrentCoin, null);
        }


        // Board items are hidden before the one-second wait; the state becomes finished only after
        // it.
        StartCoroutine(MoveToLuggage(wonInFact));
        this.voiceDisabled = true;
        yield return new WaitForSeconds(1f);

        LORLEZADebug.Log("         WIN              ");
        currentState = State.isFinished;
        this.isWin = true;

        ProgressManager.Instance.UpdateGame(wonInFact ? 1 : 0);
    }

    IEnumerator MoveToLuggage(bool win)
    {
        // epic_end plays once, only for a real win.
        if (!played && win)
        {
            SoundManager.Instance.PlayOneSound("epic_end");
            played = true;
            voiceDisabled = true;
        }

        ItemBase[,] board = this.levelBoard.board;
        int rows = board.GetLength(0);
        int columns = board.GetLength(1);
        // Every cell's item is scaled to zero, hiding the whole board.
        for (int row = 0; row < rows; row++)
        {
            for (int col = 0; col < columns; col++)
            {
                ItemBase item = board[row, col];
                item.transform.localScale = new Vector3(0f, 0f, 0f);
            }
        }

        yield return null;
    }

    void ShowHint()
    {
        // Counts down only on idle, non-tutorial frames; once it reaches zero it stays 0, so the
        // hint fires once until something resets hintTime.
        if (hintTime > 0f && HOTween.GetTweenInfos() == null && !blockInput && !this.tutorial.isPlaying)
        {
            hintTime -= Time.deltaTime;
            if (hintTime <= 0)
            {
                if (IsEpicMode)
                {
                    // In epic mode, available moves are checked only while more than one second of
                    // epic time remains.
                    if (timeEpic > 1f && CurrentMoves > 0)
                    {
                        StartCoroutine(gameplay.CheckAvailableMoves());
                    }
                }
                else
                {
                    if (CurrentMoves > 0)
                    {
                        StartCoroutine(gameplay.CheckAvailableMoves());
                    }
                }
                hintTime = 0f;
                gameplay.Hint(levelBoard.board);
                // Four seconds later a voice prompts the player if gameplay still reports hint
                // time.
                StartCoroutine(SayAboutHint(4));
            }
        }
    }

    /// <summary>
    /// Starts a mine shift without a swap: deselects the tile, marks a move so GameplayLoop treats
    /// the board as busy, and blocks input until MoveMineUp clears it.
    /// </summary>
    public void MoveMineUpExcavation()
    {
        gameplay.DeselectTile();

        MadeMove = true;
        blockInput = true;
        StartCoroutine(MoveMineUp());
    }

    IEnumerator MoveMineUp()
    {
        // Waits for all tweens to end and no match to be pending, so the grid is stable before
        // shifting.
        while (HOTween.GetAllPlayingTweens().Count > 0 || levelBoard.IsMatch)
        {
            yield return new WaitForFixedUpdate();
        }
        List<ItemBase> toDrop = new List<ItemBase>();
        List<Vector3> dropPosition = new List<Vector3>();
        List<GameObject> toDestroy = new List<GameObject>();

        // Shifts every column up one row; toDrop and dropPosition are parallel lists of items and
        // target local positions for gameplay.Fall. Rows are walked from the top down so each
        // source cell is read before it is overwritten.
        for (int y = levelBoard.board.GetUpperBound(1); y >= 0; y--)
        {
            for (int x = 0; x <= levelBoard.board.GetUpperBound(0); x++)
            {

                // The top item leaves the grid: it targets y + 1, is destroyed after the fall and,
                // in excavation, is first checked for being ground.
                if (y == levelBoard.board.GetUpperBound(1))
                {
                    if (this.gameModes.ContainsKey(en_GameModes.Excavation) && !this.excavationFail)
                    {
                        this.CheckExcavationFail(levelBoard.board[x, y]);
                    }

                    toDrop.Add(levelBoard.board[x, y]);
                    dropPosition.Add(new Vector3(x, y + 1, -1));
                    toDestroy.Add(levelBoard.board[x, y].gameObject);

                    levelBoard.board[x, y] = levelBoard.board[x, y - 1];
                    toDrop.Add(levelBoard.board[x, y - 1]);
                    dropPosition.Add(new Vector3(x, y, -1));
                }
                else if ((y < levelBoard.board.GetUpperBound(1)) && y > 0)
                {
                    levelBoard.board[x, y] = levelBoard.board[x, y - 1];
                    toDrop.Add(levelBoard.board[x, y - 1]);
                    dropPosition.Add(new Vector3(x, y, -1));
                }
                else if (y == 0)
                {
                    // Row 0 takes the mine's top row, which also joins levelBoard.Ground.
                    levelBoard.board[x, y] = levelBoard.mine[x, levelBoard.mine.GetUpperBound(1)];
                    levelBoard.Ground.Add(levelBoard.mine[x, levelBoard.mine.GetUpperBound(1)]);
                    toDrop.Add(levelBoard.mine[x, levelBoard.mine.GetUpperBound(1)]);
                    dropPosition.Add(new Vector3(x, y, -1));
                }
            }
        }
        // The mine also shifts up one row, targeting negative local y below the board; e.g. with
        // lastMineRow 3, the item from mine row 2 moves into row 3 and targets y = 3 - 4 = -1.
        int lastMineRow = levelBoard.mine.GetUpperBound(1);
        for (int y = lastMineRow; y > 0; y--)
        {
            for (int x = 0; x <= levelBoard.mine.GetUpperBound(0); x++)
            {
                toDrop.Add(levelBoard.mine[x, y - 1]);
                dropPosition.Add(new Vector3(x, y - (lastMineRow + 1), -1));
                levelBoard.mine[x, y] = levelBoard.mine[x, y - 1];
            }
        }

        // Column tops may have changed, so clipping is recomputed before the fall animates.
        MaterialUpdate();
        yield return StartCoroutine(gameplay.Fall(toDrop, dropPosition));

        // Items pushed off the top are destroyed only after the fall has run.
        foreach (GameObject go in toDestroy)
        {
            Destroy(go);
        }
        // Excavation adds a new row and recomputes whether shuffling is allowed.
        if (gameModes.ContainsKey(en_GameModes.Excavation))
        {
            this.GetGameMode<GameplayExcavation>(en_GameModes.Excavation).AddRow();
            this.CheckIfCanShuffle();
        }
        blockInput = false;
    }

    private void CheckIfCanShuffle()
    {
        // Shuffling is allowed only with more than six Match-tagged cells: 7 allows it, 6 does
        // not.
        int count = 0;
        foreach (ItemBase itemBase in this.levelBoard.board)
        {
            if (itemBase.CompareTag("Match"))
            {
                count++;
            }
        }

        this.canShuffle = count > 6;
    }

    /// <summary>
    /// Ends excavation when a ground item is pushed off the top: shuffling and the countdown stop,
    /// and all collected bonuses are paid out.
    /// </summary>
    void CheckExcavationFail(ItemBase item)
    {
        if (this.currentState == State.isFinished || this.excavationFail)
        {
            return;
        }

        if (Level.CheckIsGround(item.Type))
        {
            GameplayExcavation excavation = this.GetGameMode<GameplayExcavation>(en_GameModes.Excavation);

            this.canShuffle = false;
            this.excavationFail = true;

            excavation.allowCountDown = false;


            int gold = 0;
            int life = 0;
            // Tool amounts are summed by their en_ToolsTypes value, since each index i is cast to
            // that enum when granted.
            int[] tools = new int[8];

            foreach (GameplayExcavation.Bonus bonus in excavation.bonuses)
            {
                switch (bonus.bonusType)
                {
                    case ExcavationBonus.BonusType.Coin:
                        gold += bonus.amount;
                        break;
                    case ExcavationBonus.BonusType.Life:
                        life += bonus.amount;
                        break;
                    case ExcavationBonus.BonusType.Spyglass:
                        tools[1] += bonus.amount;
                        break;
                    case ExcavationBonus.BonusType.Whip:
                        tools[2] += bonus.amount;
                        break;
                    case ExcavationBonus.BonusType.Shovel:
                        tools[3] += bonus.amount;
                        break;
                    case ExcavationBonus.BonusType.MagicScroll:
                        tools[4] += bonus.amount;
                        break;
                    case ExcavationBonus.BonusType.Dynamite:
                        tools[5] += bonus.amount;
                        break;
                    case ExcavationBonus.BonusType.Compass:
                        tools[7] += bonus.amount;
                        break;
                    default:
                        break;
                }
            }

            if (gold > 0)
            {
                CurrencyManager.AddGold(TransactionType.NEW_YEAR_LEVEL, gold, null);
            }
            if (life > 0)
            {
                CurrencyManager.AddLives(life);
            }
            for (int i = 0; i < tools.Length; i++)
            {
                // No bonus type writes to indices 0 or 6, so they are skipped.
                if (i == 0 || i == 6) continue;
                if (tools[i] > 0)
                {
                    CurrencyManager.AddTool((en_ToolsTypes)i, tools[i], null);
                }
            }

            // Player data is saved after the rewards are granted.
            StartCoroutine(ProgressManager.Instance.SavePlayerData());


            EventManager.Instance.OnShowGUIWindow("WindowMain", "WindowSpecialLevelFinish", false);

            TouchManager.currentWindow = "WindowSpecialLevelFinish";
        }
    }

    public static bool CheckIsGround(en_ItemsTypes type)
    {
        // Item type values 100 through 115, inclusive, count as ground.
        return ((int)type >= 100 && (int)type <= 115);
    }

    public static bool IsSelfDestroyableObstacle(ItemBase item)
    {
        // True only for a non-null obstacle already flagged as about to be destroyed.
        if (item != null && item.Type == en_ItemsTypes.Obstacle && item.IsAboutToDestroy)
        {
            return true;
        }
        return false;
    }

    IEnumerator SayAboutHint(float sec)
    {

        yield return new WaitForSeconds(sec);

        // Plays the prompt only if the hint is still active after the wait.
        if (gameplay.isHintTime)
        {
            VoiceManager.Instance.PlayOneSound("move_on_03");
        }
    }

    void CheckMove()
    {
        // Lets gameplay read the player's selection into Selected and Destination.
        if (EventManager.Instance && levelBoard != null)
            gameplay.SelectAnimal(levelBoard.board);


        // Once both cells are chosen, the swap is animated and applied at once; GameplayLoop then
        // keeps it or undoes it depending on the match.
        if (gameplay.Selected != null && gameplay.Destination != null)
        {
            SoundManager.Instance.PlayOneSound("swap");
            ItemBase.SwapMotion(gameplay.Selected, gameplay.Destination);
            ItemBase.Swap(gameplay.Selected, gameplay.Destination, ref levelBoard.board);
            MadeMove = true;
        }
    }

    /// <summary>
    /// Builds a square spiral of offsets from the centre and keeps those that land on the board
    /// after a +3 shift and hold Match-tagged items. Starting at (0, 0) heading (0, -1), the turn
    /// rules give (0,0), (1,0), (1,1), (0,1), (-1,1), (-1,0), that is cells (3,3), (4,3), (4,4),
    /// (3,4), (2,4), (2,3).
    /// </summary>
    void InitPositions()
    {
        this.positions.Clear();

        int startX = 0;
        int startY = 0;

        int dx = 0;
        int y = startY;
        int x = startX;
        int dy = -1;

        int width = levelBoard.board.GetUpperBound(0) + 1;
        int height = levelBoard.board.GetUpperBound(1) + 1;

        int boardMaxLength = Math.Max(width, height);
        // The walk is limited to the square of the larger board side, e.g. 64 steps for an 8 by 8
        // grid.
        int maxIterationCount = boardMaxLength * boardMaxLength;

        for (int i = 0; i < maxIterationCount; i++)
        {
            if ((-width / 2 <= x) && (x <= width / 2) && (-height / 2 <= y) && (y <= height /2))
            {
                int boardX = x + 3;
                int boardY = y + 3;

                if (levelBoard.board[boardX, boardY].CompareTag("Match"))
                {
                    this.positions.Add(new Vector3(boardX, boardY));
                }
            }

            // The direction turns 90 degrees on the diagonal x == y, on x == -y for x < 0, and on
            // x == 1 - y for x > 0, which makes each ring one step larger.
            if ((x == y) || ((x < 0) && (x == -y)) || ((x > 0) && (x == 1 - y)))
            {
                int temp = dx;
                dx = -dy;
                dy = temp;
            }

            x += dx;
            y += dy;
        }
    }

    /// <summary>
    /// Returns the spiral position after pos, keeping pos.z; when pos is the last entry or is not
    /// in the list it wraps to the first. Throws if positions is empty.
    /// </summary>
    Vector3 Spiral(Vector3 pos)
    {
        for (int i = 0; i < this.positions.Count; i++)
        {
            if (this.positions[i].x == pos.x)
            {
                if (this.positions[i].y == pos.y && i + 1 < this.positions.Count)
                {
                    return new Vector3(this.positions[i + 1].x, this.positions[i + 1].y, pos.z);
                }
            }
        }

        return new Vector3(this.positions[0].x, this.positions[0].y, pos.z);
    }
    
    public void BoardShuffle(ItemBase[,] b, bool spiral)
    {
        if (spiral)
        {
            // The spiral flag only adds the reshuffle effect, destroyed after one second.
            GameObject reshuffleEffect = Instantiate(gameplay.effectsManager.Reshufle, Vector3.zero, Quaternion.identity) as GameObject;
            Destroy(reshuffleEffect, 1.0f);
        }

        for (int x = 0; x <= b.GetUpperBound(0); x++)
        {
            for (int y = 0; y <= b.GetUpperBound(1); y++)
            {

                ItemBase item = b[x, y];

                // Only plain Match-tagged items are rerolled: obstacles, predefined, tutorial and
                // spider-web-covered items keep their cells.
                if (item.CompareTag("Match") && item.Type != en_ItemsTypes.Obstacle && !item.IsPredifined && !item.IsTutorial && !gameplay.CheckIsSpiderweb(item.X, item.Y))
                {
                    Vector3 position = item.transform.position;

                    bool notslide = item.IsNotSlide;
                    bool tutHelp = item.IsTutorialHelp;
                    bool tutSelect = item.IsTutorialSelectable;
                    bool predefined = item.IsPredifined;
                    bool forceNotSlidable = item.ForceNotSlidable;

                    ItemBase.SpecialType spType = item.specialType; 

                    // Unity destroys objects at frame end, so the old item's fields are still
                    // readable below.
                    Destroy(item.gameObject);

                    GameObject go = null;

                    // Epic mode draws from Crystals, tutorial-help items draw from Items with
                    // range arguments 1 and Count - 1, and all others from all of Items.
                    if (IsEpicMode)
                    {
                        go = Instantiate(RandomGenerate.GetRandom(levelBoard.Crystals), new Vector3(position.x, position.y, -1), transform.rotation) as GameObject;
                    }
                    else if (item.IsTutorialHelp)
                    {
                        go = Instantiate(RandomGenerate.GetRandom(levelBoard.Items, 1, levelBoard.Items.Count - 1), new Vector3(position.x, position.y, -1), transform.rotation) as GameObject;
                    }
                    else if (!IsEpicMode && !item.IsTutorialHelp)
                    {
                        go = Instantiate(RandomGenerate.GetRandom(levelBoard.Items), new Vector3(position.x, position.y, -1), transform.rotation) as GameObject;
                    }

                    // Replacements are parented to this transform, so their local position is
                    // their grid cell.
                    go.transform.parent = transform;
                    
                    b[x, y] = go.GetComponent<ItemBase>();
                    b[x, y].IsTutorialHelp = tutHelp;
                    b[x, y].IsTutorialSelectable = tutSelect;
                    b[x, y].IsPredifined = predefined;
                    b[x, y].ForceNotSlidable = forceNotSlidable;
                    b[x, y].SetSpecialType(spType);
                }
            }
        }

        // Then every non-tutorial, non-predefined matched item is rerolled until none remains; the
        // loop has no iteration cap.
        Matches = gameplay.CheckMatches(levelBoard.board, false);

        do
        {
            foreach (ItemBase match in Matches)
            {
                if (match.IsTutorial)
                {
                    continue;
                }
                if (match.IsPredifined)
                {
                    continue;
                }
                bool notslide = match.IsNotSlide;
                bool tutHelp = match.IsTutorialHelp;
                bool tutSelect = match.IsTutorialSelectable;
                bool predefined = match.IsPredifined;
                bool forceNotSlidable = match.ForceNotSlidable;

                ItemBase.SpecialType spType = match.specialType; 

                Transform matchTransform = match.transform;
                Destroy(match.gameObject);

                GameObject go = null;

                if (IsEpicMode)
                {
                    go = Instantiate(RandomGenerate.GetRandom(levelBoard.Crystals), new Vector3(matchTransform.position.x, matchTransform.position.y, -1), transform.rotation) as GameObject;
                }
                else if (match.IsTutorialHelp)
                {
                    go = Instantiate(RandomGenerate.GetRandom(levelBoard.Items, 1, levelBoard.Items.Count - 1), new Vector3(matchTransform.position.x, matchTransform.position.y, -1), transform.rotation) as GameObject;
                }
                else if (!IsEpicMode && !match.IsTutorialHelp)
                {
                    go = Instantiate(RandomGenerate.GetRandom(levelBoard.Items), new Vector3(matchTransform.position.x, matchTransform.position.y, -1), transform.rotation) as GameObject;
                }
                go.transform.parent = transform;

                // The cell comes from the old item's local position, read before the deferred
                // Destroy takes effect.
                int x = (int)matchTransform.localPosition.x;
                int y = (int)matchTransform.localPosition.y;
                
                b[x, y] = go.GetComponent<ItemBase>();
                b[x, y].IsTutorialHelp = tutHelp;
                b[x, y].IsTutorialSelectable = tutSelect;
                b[x, y].IsPredifined = predefined;
                b[x, y].ForceNotSlidable = forceNotSlidable;
                b[x, y].SetSpecialType(spType);
            }
            Matches = gameplay.CheckMatches(levelBoard.board, false);
        } while (Matches.Exists(match => !match.IsTutorial && !match.IsPredifined));
        Matches.Clear();
    }

    public bool CheckJellies(ItemBase[,] board)
    {
        // Returns true as soon as any cell is non-null; an all-null or empty grid gives false.
        // ItemBase is a Unity component, so destroyed items also compare as null.
        bool result = false;
        for (int i = 0; i <= board.GetUpperBound(0); i++)
        {
            for (int j = 0; j <= board.GetUpperBound(1); j++)
            {
                if (board[i, j] != null)
                {
                    result = true;
                    break;
                }
            }

            if (result) break;
        }

        return result;
    }

    IEnumerator HideReshuffling()
    {
        // Hides the reshuffle window one second after the shuffle; its hide transition comes back
        // through OnFinishTransitionGUIElement.
        yield return new WaitForSeconds(1f);

        EventManager.Instance.OnClick("Reshuffling", this.gameObject, "hide");

    }

    private void OnFinishTransitionGUIElement(string eventName, string parameter)
    {
        if (eventName.Equals("WindowReshuffling"))
        {
            // Once the reshuffle window has appeared, the board is spiral-shuffled until NextMove
            // finds a move and the hide is scheduled.
            if (parameter.Equals("show"))
            {
                AnalyticsGlobalScript.SendLevelResult(en_LevelResult.Reshuffled, this.gameplay, 0);
                do
                {
                    BoardShuffle(this.levelBoard.board, true);
                    Moves = this.gameplay.NextMove(this.levelBoard.board);
                } while (Moves.Count == 0);
                // Lets Update's paused state also end the pause once no tween is left.
                isReshuffling = true;

                StartCoroutine(this.HideReshuffling());
            }
            // When the window has finished hiding, input and play resume.
            if (parameter.Equals("hide"))
            {
                this.blockInput = false;
                this.currentState = Level.State.isPlaying;
                this.isReshuffling = false;
                EventManager.Instance.OnClick("Reshuffling", this.gameObject, "hide");
            }
        }
    }

    private void OnDestroy()
    {
        // The EventManager events are static, so each handler added in Start is removed here to
        // keep the destroyed Level from being referenced.
        EventManager.onLevelPause -= this.OnLevelPause;
        EventManager.onUseToolStarted -= this.OnUseToolStarted;
        EventManager.onFinishTransitionGUIElement -= this.OnFinishTransitionGUIElement;
        EventManager.onNoMoreMovesAndQuit -= this.OnNoMoreMovesAndQuit;
        EventManager.onAddMoves -= this.OnAddMoves;
        EventManager.onScreenOrientationChange -= HandleonScreenOrientationChange;
    }

    public void OnNoMoreMovesAndQuit()
    {
        this.LevelLost();
    }

    public void OnAddMoves(int movesToAdd)
    {
        // Sets rather than adds: movesToAdd becomes the new move count. With a positive count,
        // play resumes and GameplayLoop restarts, since the finished state stopped all coroutines.
        this.CurrentMoves = movesToAdd;
        if (this.CurrentMoves > 0)
        {
            this.blockInput = false;
            this.currentState = State.isPlaying;
            StartCoroutine(GameplayLoop());
        }
    }

    public void OnLevelPause(bool pause)
    {
        // Pausing only changes the state; Update's paused branch blocks input each frame, and
        // unpausing unblocks it.
        if (pause)
        {
            this.currentState = State.isPaused;
        }

        if (!pause)
        {
            this.blockInput = false;
            this.currentState = State.isPlaying;
        }
    }

    /// <summary>
    /// Defaults to 8, which Update's tool switch treats as no tool.
    /// </summary>
    int ToolType = 8;

    public void OnUseToolStarted(int toolType)
    {
        // The tool itself runs in Update once tweens finish, since usingTool is set and the state
        // is isPlaying.
        this.blockInput = true;
        this.usingTool = true;
        this.currentState = State.isPlaying;

        this.ToolType = toolType;
    }
    #endregion
}
