/*
 * Runs the player's board tools: shovel, whip, scope, dynamite, magic scroll, a random cleaner and
 * a compass that turns the whole board. Each tool method is polled, and each call does two things:
 * a mouse click picks a target and shows a highlight, and once the accept event sets useAccepted
 * and HOTween reports no running tweens, the tool is applied and the flags are reset. The accept
 * and deny events are handled here, and so are the rotate-board events. A denied compass use puts
 * back the board, hatches, spider webs, mirror angles and grid transform from the snapshot taken
 * when the compass was chosen.
 */
using UnityEngine;
using System;
using System.Collections;
using Holoville.HOTween;
using System.Collections.Generic;
using System.Linq;

public class Tools : MonoBehaviour
{
	/// <summary>
	/// Static handle set in Awake; if several Tools objects exist, the last one to wake is the one
	/// stored.
	/// </summary>
	public static Tools Instance;

	/// <summary>
	/// Taken from the "LevelMain" object in Start, so that object must exist with Gameplay, Level
	/// and Board components before this script starts.
	/// </summary>
	private Gameplay gameplay;
	private Level level;
	private Board levelBoard;

	/// <summary>
	/// Templates for the highlight markers; the line, column and three-line ones are cloned once in
	/// Start, the square one on every square pick.
	/// </summary>
	public GameObject LineHighlight;
	public GameObject ColumnHighlight;
	public GameObject SquareHighlight;
	public GameObject ThreeLineHighLight;
	/// <summary>
	/// Live clones of the templates; the three reused ones are hidden by moving them to (0, -100)
	/// rather than being destroyed.
	/// </summary>
	private GameObject _squareHighlight;
	private GameObject _lineHighlight;
	private GameObject _columnHighlight;
	private GameObject _threeLineHighlight;
	/// <summary>
	/// The grid's local position at Start; every rotation offset is measured from it so the offsets
	/// never add up.
	/// </summary>
	private Vector3 _gridPos = new Vector3(0, 0, 0);
	/// <summary>
	/// Grid position and the three 8 by 8 arrays below hold the compass snapshot that
	/// OnUseToolDenied copies back.
	/// </summary>
	private Vector3 initGridPos = new Vector3(0, 0, 0);
	private ItemBase[,] initBoard = new ItemBase[8,8];
	private ItemBase[,] initSpiderWebs = new ItemBase[8,8];
	private ItemBase[,] initHatches = new ItemBase[8,8];
	/// <summary>
	/// Mirror angles in the same order as levelBoard.Mirrors, so the restore loop can match them up
	/// by index.
	/// </summary>
	public List<int> initMirrors = new List<int> ();
	/// <summary>
	/// World position of the mirror named "MirrorStart" at snapshot time, put back on deny.
	/// </summary>
	private Vector3 startMirrorPos = Vector3.zero;
	/// <summary>
	/// Name of the effect spawned at positionEffect when use is accepted; an empty string means no
	/// effect is spawned.
	/// </summary>
	private string currentEffect = string.Empty;

	/// <summary>
	/// True from the first valid pick until the tool is applied or denied; it keeps
	/// OnUseToolSelected from firing again when the player re-picks.
	/// </summary>
	public bool useToolSelected;
	/// <summary>
	/// Set only by the accept event; the polled tool methods wait on it before they act.
	/// </summary>
	public bool useAccepted;
	/// <summary>
	/// Tile transforms the player picked for whip, dynamite and scope; non-null means a target is
	/// waiting for accept.
	/// </summary>
	private Transform whipPos;
	private Transform dynamitePos;
	private Transform scopePos;
	/// <summary>
	/// Target of shovel and magic scroll, read again when the tool is applied.
	/// </summary>
	private ItemBase selectedItem;
	/// <summary>
	/// Target z angle for the grid tween, worked out from the grid's current angle plus or minus 90
	/// on each rotate.
	/// </summary>
	private int _rotateAmount = 0;
	/// <summary>
	/// Count of "left1"/"right1" rotations; FillEmpty compares it after a delay to tell whether
	/// another rotation came in.
	/// </summary>
	private int rotates = 0;

	private GameObject _grid;
	/// <summary>
	/// Grid z angle stored when the compass is chosen, tweened back on deny.
	/// </summary>
	private int initRotation;
	/// <summary>
	/// Net quarter turns since the snapshot: "left" subtracts and "right" adds, and reaching -4 or
	/// 4 wraps to 0 because four turns rebuild the starting layout.
	/// </summary>
	private	int _rotateCounter = 0;
	/// <summary>
	/// Set whenever a rotation moves the "MirrorStart" mirror; its light is turned off then, and it
	/// is refreshed and cleared on accept or deny.
	/// </summary>
	private ItemBase startMirror = null;
	/// <summary>
	/// Where the accept effect is spawned: the picked tile for shovel, scroll and dynamite, or the
	/// highlight position for whip and scope.
	/// </summary>
	private Vector3 positionEffect = Vector3.zero;

	private TutorialsManager tutorial;

	/// <summary>
	/// None after Start, Choosen whenever a tool method runs, and Accepted or Denied from the
	/// matching event handler.
	/// </summary>
	public State state = State.None;

	public enum State
	{
		None,
		Choosen,
		Accepted,
		Denied
	}

	/// <summary>
	/// Awake runs before any Start, so other scripts can reach Instance in their own Start.
	/// </summary>
	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Looks up the scene objects, hooks the tool events and builds the reused highlight clones.
	/// </summary>
	void Start()
	{
		var levelMain = GameObject.Find ("LevelMain");
		gameplay = levelMain.GetComponent<Gameplay>();
		level = levelMain.GetComponent<Level>();
		levelBoard = levelMain.GetComponent<Board>();
		tutorial = FindObjectOfType<TutorialsManager>();

		// These three subscriptions are removed again in OnDestroy, so the static events never
		// call a destroyed object.
		EventManager.onUseToolAccepted += OnUseToolAccepted;
		EventManager.onUseToolDenied += OnUseToolDenied;
		EventManager.onRotateBoardClicked += OnRotateBoardClicked;
		// Aligns the line highlight template with the background's x and the row of cell [0,0];
		// OnUseToolDenied does the same.
		LineHighlight.transform.position = new Vector3(levelBoard.Background.transform.position.x, levelBoard.board[0,0].transform.position.y, LineHighlight.transform.position.z);

		_grid = GameObject.FindGameObjectWithTag("Grid");
		_gridPos = _grid.transform.localPosition;
		// Clones start at y = -100, which keeps them hidden until a pick moves them onto the
		// board.
		_lineHighlight = Instantiate(LineHighlight, new Vector3(0, -100), Quaternion.identity) as GameObject;
		_lineHighlight.transform.parent = transform;
		_columnHighlight = Instantiate(ColumnHighlight, new Vector3(0, -100), Quaternion.identity) as GameObject;
		_columnHighlight.transform.parent = transform;
		_threeLineHighlight = Instantiate(ThreeLineHighLight, new Vector3(0, -100), Quaternion.identity) as GameObject;
		_threeLineHighlight.transform.parent = transform;
		state = State.None;
	}

	/// <summary>
	/// An object counts as destroyable only if it has an ItemBase that says so; objects without one
	/// give false.
	/// </summary>
	private bool IsDestroyableByTool(GameObject go)
	{
		ItemBase item = go.GetComponent<ItemBase>();
		if (item != null)
		{
			return item.IsDestroyableByTool;
		}
		return false;
	}

	/// <summary>
	/// Only marks the item: it raises damage or sets a tool flag and changes counters, and removes
	/// nothing itself; null input does nothing.
	/// </summary>
	private void DestroyItem(ItemBase item)
	{
		if (item == null)
		{
			return;
		}
		// Bombs, sigils, torches and ground types take one point of damage and the special flag,
		// so they are not simply cleared like an ordinary tile.
		if (item.Type == en_ItemsTypes.Bomb || item.Type == en_ItemsTypes.Sigil || item.Type == en_ItemsTypes.Torch || Level.CheckIsGround(item.Type))
		{
			item.DamageCount++;
			item.destroyingSpecialByTool = true;
			if (item.Type == en_ItemsTypes.Bomb)
			{
				levelBoard.BombsDestroyed++;
			}
		}
		else
		{
			// Every other item just gets the plain destroyed-by-tool flag.
			item.destroyingByTool = true;
		}
	}

	/// <summary>
	/// Single-tile tool: a click picks the tile under the cursor, and after accept only that item
	/// is marked for destruction.
	/// </summary>
	public void Shovel()
	{
		currentEffect = "xShovel";
		tutorial.Tutorial.tool = this;
		gameplay.DeselectTile();
		state = State.Choosen;
		// Input.GetMouseButtonDown is true only in the frame the button goes down, and picks are
		// ignored while the shadow window is shown.
		if (Input.GetMouseButtonDown(0) && GUIShadowWindow.IsHide)
		{
			RaycastHit2D hit;
			var cursorPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			// A zero-direction ray works as a point test, so only colliders on the LevelBoard
			// layer under the cursor count.
			hit = Physics2D.Raycast(cursorPos, Vector2.zero, float.PositiveInfinity, 1 << LayerMask.NameToLayer("LevelBoard"));

			if (hit.collider != null)
			{
				// Hits with a negative local y are ignored, so only cells at row 0 and above can
				// be picked.
				if(hit.transform.localPosition.y >= 0)
				{
					if(hit.transform.gameObject.CompareTag("Match") || IsDestroyableByTool(hit.transform.gameObject))
					{
						// The old square marker is removed first, so re-picking leaves only one
						// marker.
						Destroy(_squareHighlight);
						// Only the first pick fires the selection event and clears useAccepted;
						// later picks just move the target.
						if(!useToolSelected)
						{
							EventManager.Instance.OnUseToolSelected();
							useToolSelected = true;
							useAccepted = false;
						}
						selectedItem = hit.transform.GetComponent<ItemBase>();
						_squareHighlight = Instantiate(SquareHighlight, hit.transform.position, Quaternion.identity) as GameObject;
						_squareHighlight.transform.parent = transform;
						positionEffect = hit.transform.position;
					}
				}
			}
		}

		// Applies the tool once: the tool needs a target and the accept event, and HOTween must
		// report no tweens so an animation never runs into the change.
		if (selectedItem != null && HOTween.GetTweenInfos() == null && useAccepted)
		{
			SoundManager.Instance.PlayOneSound("shovel");
			DestroyItem(selectedItem);
			useToolSelected = false;
			level.MadeMove = true;
			level.usingTool = false;
			selectedItem = null;
			levelBoard.ShovelsUsed++;
			AnalyticsGlobalScript.SendEvent(AnalyticsCategory.Tools, AnalyticsAction.Used, en_ToolsTypes.Shovel.ToString(), 1);
		}
	}

	/// <summary>
	/// Row tool: the pick chooses a row, and after accept every matchable or tool-destroyable item
	/// in that row is marked.
	/// </summary>
	public void Whip()
	{
		currentEffect = "xWhipSlash";
		tutorial.Tutorial.tool = this;
		state = State.Choosen;
		gameplay.DeselectTile();
		if (Input.GetMouseButtonDown(0) && GUIShadowWindow.IsHide)
		{
			RaycastHit2D hit;
			var cursorPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			hit = Physics2D.Raycast(cursorPos, Vector2.zero, float.PositiveInfinity, 1 << LayerMask.NameToLayer("LevelBoard"));

			if (hit.collider != null)
			{

				if(hit.transform.localPosition.y >= 0)
				{
					if(hit.transform.gameObject.CompareTag("Match") || IsDestroyableByTool(hit.transform.gameObject))
					{
						if(!useToolSelected)
						{
							useAccepted = false;
							EventManager.Instance.OnUseToolSelected();
							useToolSelected = true;
						}
						
						// The line highlight is set at a fixed x of -3.5 and the picked tile's
						// world y, so it covers the row.
						_lineHighlight.transform.position = new Vector3(-3.5f, hit.transform.position.y);
						whipPos = hit.transform;
						positionEffect = _lineHighlight.transform.position;
					}
				}
			}
		}

		// Same apply gate as the shovel, keyed on whipPos.
		if(whipPos != null && HOTween.GetTweenInfos() == null && useAccepted)
		{
			// The tile's local y is its row index, because the rotation code places cells at
			// localPosition (column, row).
			int row = (int)whipPos.localPosition.y;
			for (int j = 0; j <= levelBoard.board.GetUpperBound(0); j++)
			{
				// Null cells and objects whose name contains "Empty" are skipped before the tag
				// and destroyable checks.
				if(levelBoard.board[j, row] != null && !levelBoard.board[j,row].name.Contains("Empty"))
				{
					if(levelBoard.board[j, row].CompareTag("Match") || IsDestroyableByTool(levelBoard.board[j, row].gameObject))
					{
						DestroyItem(levelBoard.board[j, row]);
					}
				}
			}
			SoundManager.Instance.PlayOneSound("whip");
			// In shooter mode the mode is told which row was cleared; false marks it as a row,
			// while Scope passes true for a column.
			if (level.gameModes.ContainsKey(en_GameModes.Shooter))
			{
				level.GetGameMode<GameplayShooter>(en_GameModes.Shooter).CheckMatchesMethod(row, false);
			}
			
			useToolSelected = false;
			level.MadeMove = true;
			level.usingTool = false;
			whipPos = null;
			levelBoard.WhipsUsed++;
			AnalyticsGlobalScript.SendEvent(AnalyticsCategory.Tools, AnalyticsAction.Used, en_ToolsTypes.Whip.ToString(), 1);
		}
	}

	/// <summary>
	/// Column tool: works like Whip but on the picked column and a column highlight.
	/// </summary>
	public void Scope()
	{
		currentEffect = "xScope";
		tutorial.Tutorial.tool = this;
		state = State.Choosen;
		gameplay.DeselectTile();
		if (Input.GetMouseButtonDown(0) && GUIShadowWindow.IsHide)
		{
			RaycastHit2D hit;
			var cursorPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			hit = Physics2D.Raycast(cursorPos, Vector2.zero, float.PositiveInfinity, 1 << LayerMask.NameToLayer("LevelBoard"));

			if (hit.collider != null)
			{

				if(hit.transform.localPosition.y >= 0)
				{
					if(hit.transform.gameObject.CompareTag("Match") || IsDestroyableByTool(hit.transform.gameObject))
					{
						if(!useToolSelected)
						{
							useAccepted = false;
							EventManager.Instance.OnUseToolSelected();
							useToolSelected = true;
						}
						
						_columnHighlight.transform.position = new Vector3(hit.transform.position.x, -3.5f);
						scopePos = hit.transform;
						positionEffect = _columnHighlight.transform.position;
					}
				}
			}
		}

		if(scopePos != null && HOTween.GetTweenInfos() == null && useAccepted)
		{
			// The tile's local x is its column index, and the loop walks the rows of that column
			// through the array's second dimension.
			int column = (int)scopePos.localPosition.x;
			for (int j = 0; j <= levelBoard.board.GetUpperBound(1); j++)
			{
				if(levelBoard.board[column, j] != null && !levelBoard.board[column,j].name.Contains("Empty"))
				{
					if (levelBoard.board[column, j].CompareTag("Match") || IsDestroyableByTool(levelBoard.board[column, j].gameObject))
					{
						DestroyItem(levelBoard.board[column, j]);
					}
				}
			}
			
			if (level.gameModes.ContainsKey(en_GameModes.Shooter))
			{
				level.GetGameMode<GameplayShooter>(en_GameModes.Shooter).CheckMatchesMethod(column, true);
			}
			SoundManager.Instance.PlayOneSound("scope");
			
			useToolSelected = false;
			level.MadeMove = true;
			level.usingTool = false;
			scopePos = null;
			levelBoard.SpyGlassesUsed++;
			AnalyticsGlobalScript.SendEvent(AnalyticsCategory.Tools, AnalyticsAction.Used, en_ToolsTypes.Spyglass.ToString(), 1);
		}
	}

	/// <summary>
	/// Three-row tool: the picked row and its neighbours are marked, and the band is moved inward
	/// at the board's top or bottom edge.
	/// </summary>
	public void Dynamite()
	{
		currentEffect = "xDynamite";
		tutorial.Tutorial.tool = this;
		state = State.Choosen;
		gameplay.DeselectTile();
		if (Input.GetMouseButtonDown(0) && GUIShadowWindow.IsHide)
		{
			RaycastHit2D hit;
			var cursorPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			hit = Physics2D.Raycast(cursorPos, Vector2.zero, float.PositiveInfinity, 1 << LayerMask.NameToLayer("LevelBoard"));

			if (hit.collider != null)
			{
				if(hit.transform.localPosition.y >= 0)
				{
					if(hit.transform.gameObject.CompareTag("Match") || IsDestroyableByTool(hit.transform.gameObject))
					{
						if(!useToolSelected)
						{
							useAccepted = false;
							EventManager.Instance.OnUseToolSelected();
							useToolSelected = true;
						}
						
						// A row strictly inside keeps the highlight centred on it; at the top edge
						// it moves down one unit and at row 0 up one, so the three rows drawn stay
						// on the board.
						if(hit.transform.localPosition.y <= (levelBoard.board.GetUpperBound(1) - 1) && hit.transform.localPosition.y >= 1)
						{
							_threeLineHighlight.transform.position = new Vector3(-3.5f, hit.transform.position.y);
							dynamitePos = hit.transform;
						}
						else if(hit.transform.localPosition.y == levelBoard.board.GetUpperBound(1))
						{
							_threeLineHighlight.transform.position = new Vector3(-3.5f, hit.transform.position.y - 1);
							dynamitePos = hit.transform;
						}
						else if(hit.transform.localPosition.y == 0)
						{
							_threeLineHighlight.transform.position = new Vector3(-3.5f, hit.transform.position.y + 1);
							dynamitePos = hit.transform;
						}
						positionEffect = hit.transform.position;
					}
				}
			}
		}

		if (dynamitePos != null && HOTween.GetTweenInfos() == null && useAccepted)
		{
			// Same clamp as the highlight: with an upper bound of 7, row 7 becomes 6 and blasts
			// rows 5 to 7, and row 0 becomes 1 and blasts rows 0 to 2.
			int blastRow = (int)dynamitePos.localPosition.y;

			if(blastRow == levelBoard.board.GetUpperBound(1))
			{
				blastRow--;
			}
			else if(blastRow == 0)
			{
				blastRow++;
			}

			SoundManager.Instance.PlayOneSound("dynamite");
			for (int j = 0; j <= levelBoard.board.GetUpperBound(0); j++)
			{
				for (int i = blastRow - 1; i <= blastRow + 1; i++)
				{
					// Besides the bounds check, objects named with "Empty" or "Slide" are left
					// alone.
					if (i >= 0 && i <= levelBoard.board.GetUpperBound(1) &&
					    levelBoard.board [j, i] != null &&
					    !levelBoard.board [j, i].name.Contains ("Empty") &&
					    !levelBoard.board [j, i].name.Contains ("Slide"))
					{
						if (levelBoard.board [j, i].CompareTag ("Match") || IsDestroyableByTool (levelBoard.board [j, i].gameObject))
						{
							DestroyItem (levelBoard.board [j, i]);
						}
					}
				}
			}
			
			useToolSelected = false;
			level.MadeMove = true;
			level.usingTool = false;
			dynamitePos = null;
			levelBoard.DynamitesUsed++;
			AnalyticsGlobalScript.SendEvent(AnalyticsCategory.Tools, AnalyticsAction.Used, en_ToolsTypes.Dynamite.ToString(), 1);
		}
	}

	/// <summary>
	/// Type-clearing tool: after accept every board item with the same Type as the picked one is
	/// marked, then the picked one too.
	/// </summary>
	public void MagicScroll()
	{
		currentEffect = "xRepelScroll";
		tutorial.Tutorial.tool = this;
		state = State.Choosen;
		gameplay.DeselectTile();
		if (Input.GetMouseButtonDown(0) && GUIShadowWindow.IsHide)
		{
			RaycastHit2D hit;
			var cursorPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			hit = Physics2D.Raycast(cursorPos, Vector2.zero, float.PositiveInfinity, 1 << LayerMask.NameToLayer("LevelBoard"));

			if (hit.collider != null)
			{
				if(hit.transform.localPosition.y >= 0 )
				{
					if(hit.transform.gameObject.CompareTag("Match")|| IsDestroyableByTool(hit.transform.gameObject))
					{
						Destroy(_squareHighlight);
						if(!useToolSelected)
						{
							EventManager.Instance.OnUseToolSelected();
							useToolSelected = true;
							useAccepted = false;
						}
						selectedItem = hit.transform.GetComponent<ItemBase>();
						_squareHighlight = Instantiate(SquareHighlight, hit.transform.position, Quaternion.identity) as GameObject;
						_squareHighlight.transform.parent = transform;
						positionEffect = hit.transform.position;
					}
				}
			}
		}
		
		if (selectedItem != null && HOTween.GetTweenInfos() == null && useAccepted)
		{
			// Sets the gameplay flag doNotMinusMoves before anything is marked.
			gameplay.doNotMinusMoves = true;
			SoundManager.Instance.PlayOneSound("scroll");
			// Compares every cell against the picked item's Type, skipping the picked item itself
			// so it is marked once, after the loop.
			for (int j = 0; j <= levelBoard.board.GetUpperBound(0); j++)
			{
				for (int i = 0; i <= levelBoard.board.GetUpperBound(1); i++)
				{
					if (levelBoard.board[j,i].Type == selectedItem.Type && levelBoard.board[j,i] != selectedItem)
					{
						DestroyItem(levelBoard.board[j,i]);
					}
				}
			}

			DestroyItem(selectedItem);
			useToolSelected = false;
			level.MadeMove = true;
			level.usingTool = false;
			selectedItem = null;
			levelBoard.MagicScrollesUsed++;
			AnalyticsGlobalScript.SendEvent(AnalyticsCategory.Tools, AnalyticsAction.Used, en_ToolsTypes.MagicScroll.ToString(), 1);
		}
	}
	
	/// <summary>
	/// Coroutine that removes up to 16 randomly chosen matchable tiles one at a time and then
	/// refills the board.
	/// </summary>
	public IEnumerator RandomCleaner()
	{
		// The first call without a selection only fires the selection event; because useAccepted
		// is then false, nothing more runs until it is started again after accept.
		if(!useToolSelected)
		{
			useAccepted = false;
			EventManager.Instance.OnUseToolSelected();
			useToolSelected = true;
		}
		// Only runs once the accept event has set useAccepted.
		if(useAccepted)
		{
			// Random.Range with int bounds excludes the maximum, so the +1 makes every index from
			// 0 to the upper bound possible.
			int randX = UnityEngine.Random.Range(0, levelBoard.board.GetUpperBound(0) + 1);
			int randY = UnityEngine.Random.Range(0, levelBoard.board.GetUpperBound(1) + 1);

			List<ItemBase> toDestroy = new List<ItemBase>();

			// i goes up only when a new Match-tagged tile is found, so misses just roll again; the
			// loop ends after 16 picks or when no Match-tagged item is left.
			for (int i = 0; i < 16 && levelBoard.board.Cast<ItemBase>().Any(item => item != null && item.CompareTag("Match"));)
			{
				if(levelBoard.board[randX, randY] != null &&
				   levelBoard.board[randX, randY].CompareTag("Match") &&
				   !toDestroy.Contains(levelBoard.board[randX, randY]))
				{
					toDestroy.Add(levelBoard.board[randX, randY]);
					i++;
				}
				
				randX = UnityEngine.Random.Range(0, levelBoard.board.GetUpperBound(0) + 1);
				randY = UnityEngine.Random.Range(0, levelBoard.board.GetUpperBound(1) + 1);

				if(toDestroy.Count > 0)
				{
					// Each pick is removed at once through RemoveMatches, which the loop waits on
					// before it clears the list and pauses 0.01 seconds.
					yield return StartCoroutine(gameplay.RemoveMatches(toDestroy, 3, false));
					toDestroy.Clear();
					yield return new WaitForSeconds(0.01f);
				}
			}
			// Short pause after the last removal, then a refill that runs on its own while the
			// flags are reset.
			yield return new WaitForSeconds(0.1f);
			StartCoroutine(gameplay.FillEmpty(levelBoard.board));
			
			useToolSelected = false;
			level.MadeMove = true;
			level.usingTool = false;

		}
	}

	public void Lighter()
	{

	}

	/// <summary>
	/// Takes the board, hatch and spider web snapshot and resets the rotation count; mirror angles
	/// are added to initMirrors, not written over it.
	/// </summary>
	public void StoreInitBoardPosition()
	{
		_rotateCounter = 0;
		for (int j = 0; j <= levelBoard.board.GetUpperBound(0); j++)
		{
			for (int i = 0; i <= levelBoard.board.GetUpperBound(1); i++)
			{
				initHatches[j, i] = levelBoard.hatches[j, i];
				initBoard[j, i] = levelBoard.board[j, i];
				initSpiderWebs[j,i] = levelBoard.SpiderWebs[j, i];
			}
		}
		// The first loop stores every mirror's angle; the second records where "MirrorStart" sits.
		foreach (var mirror in levelBoard.Mirrors)
		{
			initMirrors.Add(mirror.Angle);
		}
		
		foreach (var mirror in levelBoard.Mirrors)
		{
			if(mirror.name.Contains("MirrorStart"))
			{
				startMirrorPos = mirror.transform.position;
			}
		}
	}
	
	/// <summary>
	/// Board-rotation tool: choosing it takes a snapshot, rotate events turn the board, accept
	/// keeps the result and deny restores the snapshot.
	/// </summary>
	public void Compass()
	{
		// No effect name, so accepting the compass spawns no effect.
		currentEffect = string.Empty;
		tutorial.Tutorial.tool = this;
		state = State.Choosen;
		gameplay.DeselectTile();
		// The snapshot is taken only on the first call of a selection, so later polls don't
		// overwrite the starting layout with a rotated one.
		if (!useToolSelected)
		{
			useAccepted = false;
			useToolSelected = true;
			EventManager.Instance.OnUseToolSelected();
			for (int j = 0; j <= levelBoard.board.GetUpperBound(0); j++)
			{
				for (int i = 0; i <= levelBoard.board.GetUpperBound(1); i++)
				{
					initHatches[j, i] = levelBoard.hatches[j, i];
					initBoard[j, i] = levelBoard.board[j, i];
					initSpiderWebs[j,i] = levelBoard.SpiderWebs[j, i];
				}
			}
			// If the list is empty it is filled from the mirrors, and then the first Mirrors.Count
			// entries are written over by index with the current angles.
			if (initMirrors.Count <= 0)
			{
				foreach (var mirror in levelBoard.Mirrors)
				{
					initMirrors.Add(mirror.Angle);
				}
			}
			if (initMirrors.Count > 0)
			{
				for (int i = 0; i < levelBoard.Mirrors.Count; i++)
				{
					initMirrors[i] = levelBoard.Mirrors[i].Angle;
				}
			}
			
			foreach (var mirror in levelBoard.Mirrors)
			{
				if(mirror.name.Contains("MirrorStart"))
				{
					startMirrorPos = mirror.transform.position;
				}
			}
			
			// The grid's z angle is cut to an int; the rotation code only ever tweens it to
			// multiples of 90.
			initRotation = (int)_grid.transform.localEulerAngles.z;
			initGridPos = _grid.transform.localPosition;
		}

		// On accept the rotated layout is kept: materials are updated, the use is counted and the
		// board is refilled.
		if (useAccepted)
		{
			currentEffect = string.Empty;
			level.MaterialUpdate();
			levelBoard.CompassUsed++;
			level.MadeMove = true;
			useToolSelected = false;
			level.usingTool = false;

			StartCoroutine(gameplay.FillEmpty(levelBoard.board));
			
			if(startMirror != null)
			{
				startMirror.Refresh();
			}
			
			// Clearing the counter here means a later deny has nothing to restore.
			_rotateCounter = 0;
			AnalyticsGlobalScript.SendEvent(AnalyticsCategory.Tools, AnalyticsAction.Used, en_ToolsTypes.Compass.ToString(), 1);
		}
	}

	/// <summary>
	/// Handles the accept event: spawns the tool's effect at positionEffect, lets the polled tool
	/// act, and hides every highlight.
	/// </summary>
	private void OnUseToolAccepted()
	{
		if (currentEffect != string.Empty)
		{
			gameplay.effectsManager.EffectInstanceDestroy(currentEffect, new Vector3(positionEffect.x, positionEffect.y, -5), 2);
			currentEffect = string.Empty;
		}
		useAccepted = true;
		// Parking the reused highlights at y = -100 hides them; the square one is destroyed
		// because it is rebuilt on each pick.
		_lineHighlight.transform.position = new Vector3(0, -100);
		_threeLineHighlight.transform.position = new Vector3(0, -100);
		_columnHighlight.transform.position = new Vector3(0, -100);
		Destroy(_squareHighlight);
		state = State.Accepted;
	}

	/// <summary>
	/// Handles the deny event: clears the pick and highlights, and if the compass left the board
	/// turned, puts the snapshot back.
	/// </summary>
	private void OnUseToolDenied()
	{
		currentEffect = string.Empty;
		state = State.Denied;
		useAccepted = false;
		_lineHighlight.transform.position = new Vector3(0, -100);
		_columnHighlight.transform.position = new Vector3(0, -100);
		_threeLineHighlight.transform.position = new Vector3(0, -100);
		Destroy(_squareHighlight);

		if (level.currentIndicator != null)
		{
			StartCoroutine(gameplay.effectsManager.DestroyToBuffer(level.currentIndicator, 0f));
		}
		// Same alignment of the line highlight template as in Start.
		LineHighlight.transform.position = new Vector3(levelBoard.Background.transform.position.x, levelBoard.board[0,0].transform.position.y, LineHighlight.transform.position.z);

		// A counter of zero means no net turn, such as four turns one way, so the layout already
		// matches the snapshot.
		if (_rotateCounter != 0)
		{
			for (int j = 0; j <= levelBoard.board.GetUpperBound(0); j++)
			{
				for (int i = 0; i <= levelBoard.board.GetUpperBound(1); i++)
				{
					// References are copied back, board items are placed at once at z -1, and
					// hatches (z 0.1) and webs (z -1) are moved with zero-length tweens.
					levelBoard.board[j,i] = initBoard[j, i];
					levelBoard.hatches[j,i] = initHatches[j, i];
					levelBoard.SpiderWebs[j, i] = initSpiderWebs[j,i];

					TweenParms parms = new TweenParms().Prop(
						"localPosition", new Vector3(j, i, -1));
					levelBoard.board[j, i].transform.localPosition = new Vector3(j, i, -1);

					if (levelBoard.hatches[j, i] != null)
					{
						parms = new TweenParms().Prop(
							"localPosition", new Vector3(j, i, 0.1f));
						HOTween.To(levelBoard.hatches[j, i].transform, 0.0f, parms).WaitForCompletion();
					}
					if(levelBoard.SpiderWebs[j,i] != null)
					{
						parms = new TweenParms().Prop(
							"localPosition", new Vector3(j,i, -1));
						HOTween.To(levelBoard.SpiderWebs[j,i].transform, 0, parms).WaitForCompletion();
					}
				}
			}
			// The start mirror is put back at its stored world position, and each mirror's angle
			// at its stored index; only objects tagged "Mirror" are refreshed here.
			if(startMirror)
				startMirror.transform.position = startMirrorPos;

			for (int i = 0; i < initMirrors.Count; i++)
			{
				levelBoard.Mirrors[i].Angle = initMirrors[i];
				if (levelBoard.Mirrors[i].tag == "Mirror")
				{
					levelBoard.Mirrors[i].Refresh();
				}
			}

			// Zero-length tweens snap the grid back to the stored angle and position.
			TweenParms parms1 = new TweenParms().Prop("localRotation", 
			                                          new Vector3(0, 0, initRotation));
			HOTween.To(_grid.transform, 0, parms1).WaitForCompletion();

			parms1 = new TweenParms().Prop("localPosition", initGridPos);
			HOTween.To(_grid.transform, 0f, parms1).WaitForCompletion();
		}
		// Runs for every deny, rotated or not: clears the rotate state and flags and marks a move
		// made; the start mirror is refreshed and then let go.
		_rotateAmount = 0;
		_rotateCounter = 0;
		useToolSelected = false;
		useAccepted = false;
		level.usingTool = false;
		level.MadeMove = true;
		if(startMirror)
		{
			startMirror.Refresh();
			startMirror = null;
		}
	}

	/// <summary>
	/// Turns the board a quarter turn. "left" and "right" count toward _rotateCounter; "left1" and
	/// "right1" do not, only run when no tween is active and no move is made yet, and end by
	/// marking a move and queuing a refill.
	/// </summary>
	private void OnRotateBoardClicked(string direction)
	{
		SoundManager.Instance.PlayOneSound("compass");
		// The four-way swaps below need a square N by N array, with Board.Row as the side.
		int N = Board.Row;

		if (direction.Equals("left") || (direction.Equals("left1") && HOTween.GetTweenInfos() == null && !level.MadeMove))
		{
			if (direction.Equals("left"))
			{
				// Example: three lefts give -3; a fourth gives -4, which wraps to 0 because the
				// layout is back where it started.
				_rotateCounter--;
				if (_rotateCounter == -4)
					_rotateCounter = 0;
			}
			// The grid tween target is the current z angle plus 90; 270 gives 360, which is
			// changed to 0 further down.
			_rotateAmount = ((int)_grid.transform.localEulerAngles.z) + 90;
			// Turns each ring in place with four-way swaps: with N = 8, rings 0 to 3 have 7, 5, 3
			// and 1 swap cycles, 16 in all, which cover the 64 cells. The corners go [0,0] to
			// [7,0], [7,0] to [7,7], [7,7] to [0,7] and [0,7] to [0,0]. Board, hatches, spider
			// webs and blockers go through the same swap so their layers stay lined up.
			for (int x = 0; x < N / 2; x++)
			{
				for (int y = x; y < N - 1 - x; y++)
				{
					int ys = y - x;
					var temp = levelBoard.board[x, y];
					levelBoard.board[x, y] = levelBoard.board[y, N -1 - x];
					levelBoard.board[y, N -1 - x] = levelBoard.board[N - 1 - x, N - 1 - x - ys];
					levelBoard.board[N - 1 - x, N - 1 - x - ys] = levelBoard.board[N - 1 - x - ys, x];
					levelBoard.board[N - 1 - x - ys, x] = temp;
				}
				for (int y = x; y < N - 1 - x; y++)
				{
					int ys = y - x;
					var temp = levelBoard.hatches[x, y];
					levelBoard.hatches[x, y] = levelBoard.hatches[y, N - 1 - x];
					levelBoard.hatches[y, N - 1 - x] = levelBoard.hatches[N - 1 - x, N - 1 - x - ys];
					levelBoard.hatches[N - 1 - x, N - 1 - x - ys] = levelBoard.hatches[N - 1 - x - ys, x];
					levelBoard.hatches[N - 1 - x - ys, x] = temp;
				}
				for (int y = x; y < N - 1 - x; y++)
				{
					int ys = y - x;
					var temp = levelBoard.SpiderWebs[x, y];
					levelBoard.SpiderWebs[x, y] = levelBoard.SpiderWebs[y, N - 1 - x];
					levelBoard.SpiderWebs[y, N - 1 - x] = levelBoard.SpiderWebs[N - 1 - x, N - 1 - x - ys];
					levelBoard.SpiderWebs[N - 1 - x, N - 1 - x - ys] = levelBoard.SpiderWebs[N - 1 - x - ys, x];
					levelBoard.SpiderWebs[N - 1 - x - ys, x] = temp;
				}
				for (int y = x; y < N - 1 - x; y++)
				{
					int ys = y - x;
					var temp = levelBoard.Blockers[x, y];
					levelBoard.Blockers[x, y] = levelBoard.Blockers[y, N - 1 - x];
					levelBoard.Blockers[y, N - 1 - x] = levelBoard.Blockers[N - 1 - x, N - 1 - x - ys];
					levelBoard.Blockers[N - 1 - x, N - 1 - x - ys] = levelBoard.Blockers[N - 1 - x - ys, x];
					levelBoard.Blockers[N - 1 - x - ys, x] = temp;
				}
			}

			// Every cell's objects are tweened over 0.2 seconds to local (column, row); board
			// items and blockers sit at z -1, hatches at 0.1, and webs keep their own z.
			for (int i = 0; i <= levelBoard.board.GetUpperBound(0); i++)
			{
				for(int j = 0; j <= levelBoard.board.GetUpperBound(1); j++)
				{
					TweenParms parms = new TweenParms().Prop(
						"localPosition", new Vector3(i, j, -1));
					if(levelBoard.Blockers[i,j] != null)
						HOTween.To(levelBoard.Blockers[i,j].transform, 0.2f, parms);
					HOTween.To(levelBoard.board[i,j].transform, 0.2f, parms).WaitForCompletion();
					if (levelBoard.hatches[i, j] != null)
					{
						parms = new TweenParms().Prop(
							"localPosition", new Vector3(i, j, 0.1f));
						HOTween.To(levelBoard.hatches[i, j].transform, 0.2f, parms).WaitForCompletion();
					}
					if(levelBoard.SpiderWebs[i,j] != null)
					{
						parms = new TweenParms().Prop(
							"localPosition", new Vector3(i, j, levelBoard.SpiderWebs[i,j].transform.localPosition.z));
						HOTween.To(levelBoard.SpiderWebs[i,j].transform, 0.2f, parms).WaitForCompletion();
					}
				}
			}
			// Each "Mirror" angle moves one step, 0 to 90 to 180 to 270 to 0, and is then
			// refreshed; any other value is left as it is.
			foreach (var mirror in levelBoard.Mirrors)
			{
				if (mirror.tag == "Mirror")
				{
					switch (mirror.Angle)
					{
					case 0:
						mirror.Angle = 90;
						break;
					case 270:
						mirror.Angle = 0;
						break;
					case 180:
						mirror.Angle = 270;
						break;
					case 90:
						mirror.Angle = 180;
						break;
					}
					mirror.Refresh();
				}
			}
			// The start mirror sits outside the 0 to 7 cell range, so it is moved by hand: its new
			// y is its old x, and its new x depends on which side it is on. Example: at (-1, 2) on
			// the left side, x becomes 7 - 2 = 5, giving (5, -1).
			foreach (var mirror in levelBoard.Mirrors)
			{
				if(mirror.name.Contains("MirrorStart"))
				{
					var y = (int)mirror.transform.localPosition.x;
					var x = 0;
					
					if ((int)mirror.transform.localPosition.y > 7)
					{
						x = -6;
					}
					if ((int)mirror.transform.localPosition.x < 0)
					{
						x = 7 - (int)mirror.transform.localPosition.y;
					}
					if ((int)mirror.transform.localPosition.y < 0)
					{
						x = 7 + ((int)mirror.transform.localPosition.y * (-1));
					}
					if ((int)mirror.transform.localPosition.x > 7)
					{
						x = 7 - (int)mirror.transform.localPosition.y;

					}
					
					mirror.transform.localPosition = new Vector3(x, y, mirror.transform.localPosition.z);
					switch (mirror.Angle)
					{
					case 0:
						mirror.Angle = 90;
						break;
					case 270:
						mirror.Angle = 0;
						break;
					case 180:
						mirror.Angle = 270;
						break;
					case 90:
						mirror.Angle = 180;
						break;
					}

					// The moved start mirror is kept and its light turned off; accept or deny
					// refresh it later.
					startMirror = mirror;
					startMirror.HasLight = false;
				}
			}
		}
		// Mirror of the left branch: the counter goes up and wraps at 4, and the angle target is
		// the current angle minus 90.
		if (direction.Equals("right") || (direction.Equals("right1") && HOTween.GetTweenInfos() == null && !level.MadeMove))
		{
			if (direction.Equals("right"))
			{
				_rotateCounter++;
				if (_rotateCounter == 4)
					_rotateCounter = 0;
			}
			_rotateAmount = ((int)_grid.transform.localEulerAngles.z) - 90;
			// Runs the same four-way swap in the other direction, so [0,0] takes the old [7,0] and
			// [7,0] takes the old [7,7].
			for (int x = 0; x < N / 2; x++)
			{
				for (int y = x; y < N - 1 - x; y++)
				{
					int ys = y - x;
					var temp = levelBoard.board[x, y];
					levelBoard.board[x, y] = levelBoard.board[N - 1 - x - ys, x];
					levelBoard.board[N - 1 - x - ys, x] = levelBoard.board[N - 1 - x, N - 1 - x - ys];
					levelBoard.board[N - 1 - x, N - 1 - x - ys] = levelBoard.board[y, N - 1 - x];
					levelBoard.board[y, N - 1 - x] = temp;
				}

				for (int y = x; y < N - 1 - x; y++)
				{
					int ys = y - x;
					var temp = levelBoard.hatches[x, y];
					levelBoard.hatches[x, y] = levelBoard.hatches[N - 1 - x - ys, x];
					levelBoard.hatches[N - 1 - x - ys, x] = levelBoard.hatches[N - 1 - x, N - 1 - x - ys];
					levelBoard.hatches[N - 1 - x, N - 1 - x - ys] = levelBoard.hatches[y, N - 1 - x];
					levelBoard.hatches[y, N - 1 - x] = temp;
				}

				for (int y = x; y < N - 1 - x; y++)
				{
					int ys = y - x;
					var temp = levelBoard.SpiderWebs[x, y];
					levelBoard.SpiderWebs[x, y] = levelBoard.SpiderWebs[N - 1 - x - ys, x];
					levelBoard.SpiderWebs[N - 1 - x - ys, x] = levelBoard.SpiderWebs[N - 1 - x, N - 1 - x - ys];
					levelBoard.SpiderWebs[N - 1 - x, N - 1 - x - ys] = levelBoard.SpiderWebs[y, N - 1 - x];
					levelBoard.SpiderWebs[y, N - 1 - x] = temp;
				}
				for (int y = x; y < N - 1 - x; y++)
				{
					int ys = y - x;
					var temp = levelBoard.Blockers[x, y];
					levelBoard.Blockers[x, y] = levelBoard.Blockers[N - 1 - x - ys, x];
					levelBoard.Blockers[N - 1 - x - ys, x] = levelBoard.Blockers[N - 1 - x, N - 1 - x - ys];
					levelBoard.Blockers[N - 1 - x, N - 1 - x - ys] = levelBoard.Blockers[y, N - 1 - x];
					levelBoard.Blockers[y, N - 1 - x] = temp;
				}
			}

			for (int i = 0; i <= levelBoard.board.GetUpperBound(0); i++)
			{
				for(int j = 0; j <= levelBoard.board.GetUpperBound(1); j++)
				{
					TweenParms parms = new TweenParms().Prop(
						"localPosition", new Vector3(i, j, -1));
					if(levelBoard.Blockers[i,j] != null)
						HOTween.To(levelBoard.Blockers[i,j].transform, 0.2f, parms);
					HOTween.To(levelBoard.board[i,j].transform, 0.2f, parms).WaitForCompletion();
					if (levelBoard.hatches[i, j] != null)
					{
						parms = new TweenParms().Prop(
							"localPosition", new Vector3(i, j, 0.1f));
						HOTween.To(levelBoard.hatches[i, j].transform, 0.2f, parms).WaitForCompletion();
					}
					if(levelBoard.SpiderWebs[i,j] != null)
					{
						parms = new TweenParms().Prop(
							"localPosition", new Vector3(i, j, levelBoard.SpiderWebs[i,j].transform.localPosition.z));
						HOTween.To(levelBoard.SpiderWebs[i,j].transform, 0.2f, parms).WaitForCompletion();
					}
				}
			}
			// Each "Mirror" angle moves one step back: 0 to 270, 270 to 180, 180 to 90 and 90 to
			// 0.
			foreach (var mirror in levelBoard.Mirrors)
			{
				if (mirror.tag == "Mirror")
				{
					switch (mirror.Angle)
					{
					case 0:
						mirror.Angle = 270;
						break;
					case 270:
						mirror.Angle = 180;
						break;
					case 180:
						mirror.Angle = 90;
						break;
					case 90:
						mirror.Angle = 0;
						break;
					}
					mirror.Refresh();
				}
			}
			// Here the new x is the old y, and the new y is worked out from the side. Example: at
			// (-1, 2) on the left side, the new y is 7 + 1 = 8, giving (2, 8).
			foreach (var mirror in levelBoard.Mirrors)
			{
				if(mirror.name.Contains("MirrorStart"))
				{
					var y = (int)mirror.transform.localPosition.y;
					var x = 0;

					if ((int)mirror.transform.localPosition.y < 0)
					{
						x = 7 - (int)mirror.transform.localPosition.x;
					}
					if ((int)mirror.transform.localPosition.x < 0)
					{
						x = 7 + ((int)mirror.transform.localPosition.x * (-1));
					}
					if ((int)mirror.transform.localPosition.y > 7)
					{
						x =  7 - (int)mirror.transform.localPosition.x;
					}
					if ((int)mirror.transform.localPosition.x > 7)
					{
						x = - 6;
						
					}
					
					mirror.transform.localPosition = new Vector3(y, x, mirror.transform.localPosition.z);
					switch (mirror.Angle)
					{
					case 0:
						mirror.Angle = 270;
						break;
					case 270:
						mirror.Angle = 180;
						break;
					case 180:
						mirror.Angle = 90;
						break;
					case 90:
						mirror.Angle = 0;
						break;
					}

					startMirror = mirror;
					startMirror.HasLight = false;
				}
			}
		}

		// The tween uses the value before it is normalized; 360 and -90 show the same angles as 0
		// and 270.
		TweenParms parms2 = new TweenParms().Prop("localRotation", new Vector3(0, 0, _rotateAmount));
		HOTween.To(_grid.transform, 0.2f, parms2).WaitForCompletion();
		// Folds the target back into 0 to 270 so the offset checks below match it.
		if (_rotateAmount == 360)
		{
			_rotateAmount = 0;
		}
		if (_rotateAmount == -90)
		{
			_rotateAmount = 270;
		}
		
		// Each of the four angles has its own fixed offset from the grid's starting position: none
		// at 0, (-0.3, -0.3) at 90, 0.6 down at 180 and (+0.3, -0.3) at 270.
		if(_rotateAmount == 0)
		{
			Debug.Log(_rotateAmount);
			parms2 = new TweenParms().Prop("localPosition", _gridPos);
			HOTween.To(_grid.transform, 0f, parms2).WaitForCompletion();
		}
		if(_rotateAmount == 90)
		{
			Debug.Log(_rotateAmount);
			parms2 = new TweenParms().Prop("localPosition", new Vector3(_gridPos.x -0.3f, _gridPos.y - 0.3f, _gridPos.z));
			HOTween.To(_grid.transform, 0f, parms2).WaitForCompletion();
		}
		if(_rotateAmount == 180)
		{
			Debug.Log(_rotateAmount);
			parms2 = new TweenParms().Prop("localPosition", new Vector3(_gridPos.x, _gridPos.y - 0.6f, _grid.transform.localPosition.z));
			HOTween.To(_grid.transform, 0f, parms2).WaitForCompletion();
		}
		if(_rotateAmount == 270)
		{
			Debug.Log(_rotateAmount);
			parms2 = new TweenParms().Prop("localPosition", new Vector3(_gridPos.x + 0.3f, _gridPos.y - 0.3f, _gridPos.z));
			HOTween.To(_grid.transform, 0f, parms2).WaitForCompletion();
		}
		// Only the "1" directions count as a made move and queue the delayed refill.
		if (direction == "left1" || direction == "right1")
		{
			rotates++;
			level.MadeMove = true;
			StartCoroutine(FillEmpty());
		}
		level.MaterialUpdate();
	}

	
	/// <summary>
	/// Waits for a pause in rotating: it stores the count, waits 0.5 seconds, and refills only if
	/// no other rotation came in meanwhile. Example: with two rotations 0.3 seconds apart, the
	/// first coroutine sees 2 instead of 1 and skips, and the second one refills.
	/// </summary>
	private IEnumerator FillEmpty()
	{
		gameplay.DeselectTile();
		int rotatesNow = rotates;
		yield return new WaitForSeconds(0.5f);
		if (rotatesNow == rotates)
		{
			yield return StartCoroutine(gameplay.FillEmpty(levelBoard.board));
			rotates = 0;
		}
	}

	/// <summary>
	/// Unhooks the same three handlers that Start added.
	/// </summary>
	void OnDestroy()
	{
		EventManager.onUseToolAccepted -= OnUseToolAccepted;
		EventManager.onUseToolDenied -= OnUseToolDenied;
		EventManager.onRotateBoardClicked -= OnRotateBoardClicked;
	}
}
