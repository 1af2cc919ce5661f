/*
 * Builds and runs the 8x8 match board of a Unity level from a grid of text codes, keeping every
 * placed piece in the `board` array and also in per-kind lists that other components read.
 * GenBoard reads LevelData and creates each piece through InstantiateItem or one of the
 * AddTile2Board overloads. It then builds the mine layer, or hands that job to the excavation
 * mode. CreateBackground must run before GenerateBackground, because it makes the Grid object that
 * the checkerboard tiles are parented to. CleanEpicBoard later finds that Grid by its tag to
 * shrink it. GenCherries and GenEpicBoard rewrite cells of an existing board, swapping pieces for
 * logs or crystals, so both need a fully built grid.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
 
public class Board : MonoBehaviour 
{
    #region Variables
    
    private Level level;

    private Gameplay gameplay;

    /// <summary>
    /// Indexed as [x, y], with x the column and y the row counted from the bottom. Each piece's
    /// world position at creation is (x, y), so a cell's indices match its coordinates.
    /// </summary>
    [HideInInspector] public ItemBase[,] board = new ItemBase[maxRow, maxColumn];

    [HideInInspector] public GameObject[,] Blockers = new GameObject[maxRow, maxColumn];

    /// <summary>
    /// Holds the level's text codes as [row from the top, column]. GenBoard and GenerateBackground
    /// flip the row index when reading it.
    /// </summary>
    [HideInInspector] public string[,] LevelData = new string[maxRow, maxColumn];

	[HideInInspector] public List<GameObject> Tiles = new List<GameObject>();
	/// <summary>
	/// Pool of ordinary piece prefabs that random cells draw from. Tutorial codes use the first
	/// entry (x, z, v) and the last entry (w) directly.
	/// </summary>
	[HideInInspector] public List<GameObject> Items = new List<GameObject>();

	[HideInInspector] public List<GameObject> Crystals = new List<GameObject>();
	[HideInInspector] public List<ItemBase> CrossMatches = new List<ItemBase>();

    [HideInInspector] public List<ItemBase> SuperSetItems = new List<ItemBase>();

    /// <summary>
    /// Web overlays for the "i" and "z" codes, at z = 2. Cells without a web stay null.
    /// </summary>
    [HideInInspector] public ItemBase[,] SpiderWebs = new ItemBase[maxRow, maxColumn];

	[HideInInspector] public List<ItemBase> Sigils = new List<ItemBase>();
	[HideInInspector] public List<ItemBase> Ghosts = new List<ItemBase>();

	[HideInInspector] public List<ItemBase> Hatches = new List<ItemBase>();
	/// <summary>
	/// Same hatches as the Hatches list, stored by cell so they can be looked up by position.
	/// </summary>
	[HideInInspector] public ItemBase[,] hatches = new ItemBase[maxRow, maxColumn];

	[HideInInspector] public List<ItemBase> Crates = new List<ItemBase>();
	[HideInInspector] public List<ItemBase> Mirrors = new List<ItemBase>();
	[HideInInspector] public List<ItemBase> Torches = new List<ItemBase>();
	[HideInInspector] public List<ItemBase> Bombs = new List<ItemBase>();
	[HideInInspector] public List<ItemBase> Ground = new List<ItemBase>();
	[HideInInspector] public List<ItemBase> GhostCatchers = new List<ItemBase>();
	[HideInInspector] public List<ItemBase> Bottles = new List<ItemBase>();

	[HideInInspector] public GameObject Background;
	/// <summary>
	/// Read only by GenerateMine, which sizes the mine from this array's own bounds rather than
	/// from the board's.
	/// </summary>
	[HideInInspector] public string[,] GroundData;
	[HideInInspector] public ItemBase[,] mine;
	/// <summary>
	/// Gates the InstantiateCherry setter. cherrySpawned goes up by one for each log GenCherries
	/// places.
	/// </summary>
	[HideInInspector] public int cherryCount;
	[HideInInspector] public int cherrySpawned;

	[HideInInspector] public int isNearKeyHole;
	/// <summary>
	/// GenBoard adds one here for every "@" cell, which places a Key piece.
	/// </summary>
	[HideInInspector] public int countKeyHole;
	[HideInInspector] public bool mirrorsDone;

	[HideInInspector] public int GhostDestroyed;
	[HideInInspector] public int CountGhost;
	[HideInInspector] public int SpiderWebsDestroyed;	
	[HideInInspector] public int CompassUsed;
	[HideInInspector] public int TMatched;
	[HideInInspector] public int BombsDestroyed;
	
	[HideInInspector] public int MirrorsRotated;
	[HideInInspector] public int DynamitesUsed;
	[HideInInspector] public int MagicScrollesUsed;
	[HideInInspector] public int SpyGlassesUsed;
	[HideInInspector] public int WhipsUsed;
	[HideInInspector] public int ShovelsUsed;

	[HideInInspector] public int LeavesCollected;
	[HideInInspector] public int MushroomsCollected;
	[HideInInspector] public int DiamoondsCollected;
	[HideInInspector] public int FlowersCollected;
	[HideInInspector] public int ObelisksCollected;

	[HideInInspector] public bool IsMatch;
	[HideInInspector] public bool InstantiateObstacle = false;
	private bool instantiateCherry = false;

	[HideInInspector] public bool isEpicBoardGenerated = false;

	private GameObject grid;

	private const string gridName = "Grid";
	private const string groundCollection = "Prefabs/Tiles/NewYear/ground{0}Collection/";
	private const string groundName = "ground_{0}NY{1}";
	/// <summary>
	/// The field initializers above size every per-cell array from these two values. Row and Column
	/// expose them read-only.
	/// </summary>
	private static int maxRow = 8;
	private static int maxColumn = 8;
	
	public static int Row {
		get {
			return maxRow;		
		}
	}
	public static int Column {
		get {
			return maxColumn;
		}
	}

	/// <summary>
	/// While cherryCount is 0 or below, assignments are ignored, so the flag can be changed in
	/// neither direction.
	/// </summary>
	public bool InstantiateCherry {
		get {
			return instantiateCherry;
		}
		set {
			if(cherryCount > 0)
				instantiateCherry = value;
		}
	}
	
	#endregion

	#region private
	
	#endregion
	
	#region Unity base methods

	/// <summary>
	/// Each component is looked up only if it is still unset.
	/// </summary>
	void Awake()
	{
		// init components
		if (this.level == null)
		{
			this.level = this.GetComponent<Level>();
		}
		if (this.gameplay == null) 
		{
			this.gameplay = this.GetComponent<Gameplay>();
		}
	}
	 
	void Start()
	{
		level = GetComponent<Level>();
		gameplay = GetComponent<Gameplay>();
	}
	
	#endregion
	
	#region private methods
	/// <summary>
	/// Creates the prefab registered for the item type and parents it under the board. Setting
	/// transform.parent this way keeps the world position. The angle is written only when supplied;
	/// otherwise the prefab's own Angle stays.
	/// </summary>
	public ItemBase InstantiateItem(en_ItemsTypes itemType, Vector3 position, int? angle = null)
	{
		GameObject go = Instantiate(LevelsManager.GetLevelItemPrefab(itemType), position, transform.rotation) as GameObject;
		go.transform.parent = transform;

		if(angle.HasValue)
			go.GetComponent<ItemBase>().Angle = angle.Value;

		return go.GetComponent<ItemBase>();
	}

	/// <summary>
	/// Integer Random.Range excludes its upper bound, so num runs from 1 to max inclusive. Example:
	/// collection 2, max 3, num 3 gives "Prefabs/Tiles/NewYear/ground2Collection/ground_2NY3".
	/// </summary>
	public ItemBase InstantiateRandomGround(int collection, int max, Vector3 position)
	{
		int num = UnityEngine.Random.Range(1, max + 1);
		string path = string.Format(groundCollection, collection) + string.Format(groundName, collection, num);
		UnityEngine.Object prefab = ResourcesLoader.Load(path);

		GameObject go = Instantiate(prefab, position, transform.rotation) as GameObject;
		go.transform.parent = transform;

		return go.GetComponent<ItemBase>();
	}

	/* Metoda odpowiada za przypisanie odpowiedniego obiektu us³ugowego do pola planszy */
	private ItemBase AddTile2Board(en_ItemsTypes nameTile, ref ItemBase[,] board, int x, int y, int depth)
	{
		// Writes the new piece into the cell and returns it, so GenBoard can add it to a per-kind
		// list in the same expression.
		board[x,y] = InstantiateItem(nameTile, new Vector3(x, y, depth));
		return board[x,y]; 
	}

	private ItemBase AddTile2Board(en_ItemsTypes nameTile, ref ItemBase[,] board, int x, int y, int depth, bool deactivateParticle)
	{
		board[x,y] = InstantiateItem(nameTile, new Vector3(x, y, depth));

		// Compares the exact runtime type, so subclasses of Item keep their particle even when
		// deactivateParticle is true.
		if(board[x,y].GetType() == typeof(Item))
		{
			Item item = (Item) board[x,y];
			if(deactivateParticle && item.particle != null)
				item.particle.DeActive();
		}

		return board[x,y]; 
	}

	private ItemBase AddTile2Board(ItemBase item, ref ItemBase[,] board, int x, int y, int depth)
	{
		// Clones a given piece's GameObject, usually an entry from Items, instead of looking up a
		// prefab by type.
		GameObject go = Instantiate(item.gameObject, 
									new Vector3(x, y, depth), 
									transform.rotation) as GameObject;
		go.transform.parent = transform;

		board[x,y] = go.GetComponent<ItemBase>();
		return board[x,y]; 
	}
	
	#endregion
	#region public methods

	/* Metoda ma za zadanie wygenerowanie planszy para metrami z xml'a (poziom trudnoœci) 
	   Plansza powstaje na podstawie tablicy LevelData, której wartoœci ustalane s¹ na podastawie 
	   pliku XML. */
	public void GenBoard() 
	{
		// x walks the columns and y the rows from the bottom. LevelData[Column-1-y, x] flips the
		// rows, so the first LevelData row becomes the top row. Example: LevelData[0, 2] becomes
		// board[2, 7]. A code that matches no case leaves the cell as it was, which is null on a
		// fresh board.
		for(int x = 0; x <= Row-1; x++) 
		{
			for(int y = 0; y <= Column-1; y++) 
			{
				switch(LevelData[Column-1-y, x]) {
				    // Dla danej pozycji wartoœæ 0 oznacza puste miejsce (brak zdefiniowanej p³ytki)
				    case "0": AddTile2Board(en_ItemsTypes.Block, ref board, x, y, -1); break;
				    case "s": AddTile2Board(en_ItemsTypes.Slide, ref board, x, y, -1); break;
				    case "k": Sigils.Add(AddTile2Board(en_ItemsTypes.Sigil, ref board, x, y, -1, true)); break;
				    case "t": Torches.Add(AddTile2Board(en_ItemsTypes.Torch, ref board, x, y, -1, true)); break;
				    case "b": Bombs.Add(AddTile2Board(en_ItemsTypes.Bomb, ref board, x, y, -1)); break;
				    // The key is marked as predefined and counted in countKeyHole.
				    case "@": AddTile2Board(en_ItemsTypes.Key, ref board, x, y, -1).IsPredifined = true; countKeyHole +=1; break;
				    case "h":
						// The hatch sits at z = 0.1 and is kept outside the board. The cell itself
						// receives a random piece.
						hatches[x, y] = InstantiateItem(en_ItemsTypes.Hatch, new Vector3(x, y, 0.1f));
						Hatches.Add(hatches[x, y]);
						AddTile2Board(RandomGenerate.GetRandomItem(Items), ref board, x, y, -1); 
				    break;
				    case "*": Crates.Add(AddTile2Board(en_ItemsTypes.Crate, ref board, x, y, -1)); break;
				    case "e": AddTile2Board(en_ItemsTypes.KeyHole, ref board, x, y, -1); break;
				    case "i": 
						AddTile2Board(RandomGenerate.GetRandomItem(Items), ref board, x, y, -1);
						// The webbed piece is flagged ForceNotSlidable, and its web is recorded in
						// SpiderWebs at the same indices.
						SpiderWebs[x, y] = InstantiateItem(en_ItemsTypes.Spiderweb, new Vector3(x, y, 2));
						board[x, y].ForceNotSlidable = true;
					break;	
				    case "1": AddTile2Board(RandomGenerate.GetRandomItem(Items), ref board, x, y, -1); break;
					case "f": AddTile2Board(en_ItemsTypes.Dune, ref board, x, y, -1);   board[x, y].IsPredifined = true;	break;
					case "r": AddTile2Board(en_ItemsTypes.Ruins, ref board, x, y, -1);  board[x, y].IsPredifined = true; break;
					case "R": AddTile2Board(en_ItemsTypes.Rock, ref board, x, y, -1);   board[x, y].IsPredifined = true; break;
					case "m": AddTile2Board(en_ItemsTypes.Grass, ref board, x, y, -1);  board[x, y].IsPredifined = true; break;
					case "d": AddTile2Board(en_ItemsTypes.Gem, ref board, x, y, -1);    board[x, y].IsPredifined = true; break;
					case "l": AddTile2Board(en_ItemsTypes.Tree, ref board, x, y, -1);   board[x, y].IsPredifined = true; break;
				    // The mirror start is placed six cells away from the cell it belongs to and is
				    // not stored in the board. The cell gets a random piece. Example: "su" at (3,
				    // 5) puts the start at (3, -1) with angle 0, and "sl" at (1, 4) puts it at (7,
				    // 4) with angle 90.
				    case "su": Mirrors.Add(InstantiateItem(en_ItemsTypes.MirrorStart, new Vector3(x, y - 6, -1), 0)); AddTile2Board(RandomGenerate.GetRandomItem(Items), ref board, x, y, -1); break;
				    case "sl": Mirrors.Add(InstantiateItem(en_ItemsTypes.MirrorStart, new Vector3(x + 6, y, -1), 90)); AddTile2Board(RandomGenerate.GetRandomItem(Items), ref board, x, y, -1); break;
				    case "sd": Mirrors.Add(InstantiateItem(en_ItemsTypes.MirrorStart, new Vector3(x, y + 6, -1), 180)); AddTile2Board(RandomGenerate.GetRandomItem(Items), ref board, x, y, -1); break;
				    case "sr": Mirrors.Add(InstantiateItem(en_ItemsTypes.MirrorStart, new Vector3(x - 6, y, -1), 270)); AddTile2Board(RandomGenerate.GetRandomItem(Items), ref board, x, y, -1); break;

				    // Mirrors and mirror ends go straight into the cell with their angle,
				    // bypassing AddTile2Board, and are also added to Mirrors.
				    case "mu": board[x, y] = InstantiateItem(en_ItemsTypes.Mirror, new Vector3(x, y, -1), 0); Mirrors.Add(board[x, y]); break;
				    case "ml": board[x, y] = InstantiateItem(en_ItemsTypes.Mirror, new Vector3(x, y, -1), 90); Mirrors.Add(board[x, y]); break;
				    case "md": board[x, y] = InstantiateItem(en_ItemsTypes.Mirror, new Vector3(x, y, -1), 180); Mirrors.Add(board[x, y]); break;
				    case "mr": board[x, y] = InstantiateItem(en_ItemsTypes.Mirror, new Vector3(x, y, -1), 270); Mirrors.Add(board[x, y]); break;
				    case "eu": board[x, y] = InstantiateItem(en_ItemsTypes.MirrorEnd, new Vector3(x, y, -1), 0); Mirrors.Add(board[x, y]); break;
				    case "el": board[x, y] = InstantiateItem(en_ItemsTypes.MirrorEnd, new Vector3(x, y, -1), 90); Mirrors.Add(board[x, y]); break;
				    case "ed": board[x, y] = InstantiateItem(en_ItemsTypes.MirrorEnd, new Vector3(x, y, -1), 180); Mirrors.Add(board[x, y]); break;
				    case "er": board[x, y] = InstantiateItem(en_ItemsTypes.MirrorEnd, new Vector3(x, y, -1), 270); Mirrors.Add(board[x, y]); break;

				    case "j": AddTile2Board(en_ItemsTypes.Obstacle, ref board, x, y, -1); break;
				    case "x": 
						AddTile2Board(Items[0].GetComponent<ItemBase>(), ref board, x, y, -1); 
						board[x, y].IsTutorial = true;
					break;

				    case "y": 
						// The range starts at index 1, skipping Items[0], which the x, z and v
						// tutorial codes use.
						AddTile2Board(RandomGenerate.GetRandomItem(Items, 1, Items.Count - 1), ref board, x, y, -1); 
						board[x, y].IsTutorialHelp = true;
                    break;                  
                    case "z":
                        AddTile2Board(Items[0].GetComponent<ItemBase>(), ref board, x, y, -1);
                        board[x, y].IsTutorial = true;
                        board[x, y].ForceNotSlidable = true;
                        SpiderWebs[x, y] = InstantiateItem(en_ItemsTypes.Spiderweb, new Vector3(x, y, 2));

                        break;
                    case "v":
						AddTile2Board(Items[0].GetComponent<ItemBase>(), ref board, x, y, -1);
						board[x, y].IsTutorial = true;
						board[x, y].IsTutorialSelectable = true;
					break;
					case "w": 
						AddTile2Board(Items[Items.Count - 1].GetComponent<ItemBase>(), ref board, x, y, -1);
						board[x, y].IsTutorialHelp = true;
						board[x, y].IsTutorialSelectable = true;
					break;
				    
					// The ground kinds and the silver and gold cells share the Ground list.
					case "_": Ground.Add(AddTile2Board(en_ItemsTypes.Ground_1, ref board, x, y, -1)); break;
				    case "-": Ground.Add(AddTile2Board(en_ItemsTypes.Ground_2, ref board, x, y, -1)); break;
				    case "=": Ground.Add(AddTile2Board(en_ItemsTypes.Ground_3, ref board, x, y, -1)); break;
				    case "a": Ground.Add(AddTile2Board(en_ItemsTypes.Silver, ref board, x, y, -1)); break;
				    case "g": Ground.Add(AddTile2Board(en_ItemsTypes.Gold, ref board, x, y, -1)); break;

					case "#": GhostCatchers.Add(AddTile2Board(en_ItemsTypes.GhostCatcher, ref board, x, y, -1)); break;

					case "q": 
						Bottles.Add(InstantiateItem(en_ItemsTypes.BottleSmall, new Vector3(x, y + 1, -1)));
						AddTile2Board(RandomGenerate.GetRandomItem(Items), ref board, x, y, -1);
					break;	
					case "p": 
						Bottles.Add(InstantiateItem(en_ItemsTypes.BottleBig, new Vector3(x, y + 1, -1)));
						AddTile2Board(RandomGenerate.GetRandomItem(Items), ref board, x, y, -1);
					break;
					
					case "H":
					{
						// H, V and X pick any piece except the one named "2_ruins", give it a
						// stripe type and mark it predefined. G allows any piece and leaves
						// IsPredifined untouched.
						ItemBase item = AddTile2Board(RandomGenerate.GetRandomItemExcept(Items, "2_ruins"), ref board, x, y, -1);
						item.SetSpecialType(ItemBase.SpecialType.Horizontal);
						item.IsPredifined = true;
						break;
					}
					
					case "V": 
					{				
						ItemBase item = AddTile2Board(RandomGenerate.GetRandomItemExcept(Items, "2_ruins"), ref board, x, y, -1);
						item.SetSpecialType(ItemBase.SpecialType.Vertical);
						item.IsPredifined = true;
						break;
					}
					
					case "X": 
					{
						ItemBase item = AddTile2Board(RandomGenerate.GetRandomItemExcept(Items, "2_ruins"), ref board, x, y, -1);
						item.SetSpecialType(ItemBase.SpecialType.Cross);
						item.IsPredifined = true;
						break;
					}
										
					case "G": 
					{
						ItemBase item = AddTile2Board(RandomGenerate.GetRandomItem(Items), ref board, x, y, -1);
						item.SetSpecialType(ItemBase.SpecialType.Giant);
						break;
					}
					
					// Special pieces are created directly into the cell and added to no list.
					case "J": board[x, y] = InstantiateItem(en_ItemsTypes.SpecialJoker, new Vector3(x, y, -1)); break;
					case "C": board[x, y] = InstantiateItem(en_ItemsTypes.SpecialColor, new Vector3(x, y, -1)); break;
					case "S": board[x, y] = InstantiateItem(en_ItemsTypes.SpecialShuffle, new Vector3(x, y, -1)); break;
			    } // switch
			} // for
		} // for
		
		// Runs after every cell exists. Because of the else-if, only one mine layer is built, and
		// the Mine mode wins if both modes are present.
		if (level.gameModes.ContainsKey(en_GameModes.Mine)) // mode mine
		{
			GenerateMine();
		}
		else if (level.gameModes.ContainsKey(en_GameModes.Excavation)) // excavation mode
		{
			level.GetGameMode<GameplayExcavation>(en_GameModes.Excavation).CreateMine();
		}
	} // GenBoard()


	private void GenerateMine()
	{
		// GetUpperBound(n) + 1 is the length of dimension n.
		int width = this.GroundData.GetUpperBound(0) + 1;
		int height = this.GroundData.GetUpperBound(1) + 1;
		this.mine = new ItemBase[width, height];

		for (int x = 0; x < width; x++)
		{
			for (int y = 0; y < height; y++)
			{
				switch (this.GroundData[x, y])
				{
					// Pieces are placed at y - height, stacking the mine below the board. Example:
					// with height 5, y = 0 lands at -5 and y = 4 at -1. Each column takes
					// level.materials[x], so that list needs at least width entries. Unknown codes
					// leave the mine cell null.
					case "_": mine[x, y] = InstantiateItem(en_ItemsTypes.Ground_1, new Vector3(x, y - height, -1)); mine[x, y].SetMaterial(this.level.materials[x]); break;
					case "-": mine[x, y] = InstantiateItem(en_ItemsTypes.Ground_2, new Vector3(x, y - height, -1)); mine[x, y].SetMaterial(this.level.materials[x]); break;
					case "=": mine[x, y] = InstantiateItem(en_ItemsTypes.Ground_3, new Vector3(x, y - height, -1)); mine[x, y].SetMaterial(this.level.materials[x]); break;
					case "a": mine[x, y] = InstantiateItem(en_ItemsTypes.Silver,   new Vector3(x, y - height, -1)); mine[x, y].SetMaterial(this.level.materials[x]); break;
					case "g": mine[x, y] = InstantiateItem(en_ItemsTypes.Gold,     new Vector3(x, y - height, -1)); mine[x, y].SetMaterial(this.level.materials[x]); break;
				}
			}
		}
	}

	/* Method responsible for creating a new wave of falling logs */
	public void GenCherries() 
	{
		ItemBase lastRowItem = null;
		List<ItemBase> cells = new List<ItemBase>();
		int startRow;
		int startColumn;

		// Scans rows from the top down and each row left to right, stopping at the first
		// "Match"-tagged piece in the highest row that has one. This needs every board cell to be
		// non-null and at least one Match piece on the board.
		for(int y = this.board.GetUpperBound(1); y >= 0; y--) {
			for(int x = 0; x <= this.board.GetUpperBound(0); x++) {
				if(this.board[x, y].CompareTag("Match")) {
					lastRowItem = this.board[x, y];
					break;
				}
			}

			if(lastRowItem != null) {
				break;
			}
		}

		// The start is taken from the found piece's local position, not from the loop indices.
		startRow = (int)lastRowItem.transform.localPosition.y;
		startColumn = (int)lastRowItem.transform.localPosition.x;


		// Collects Match pieces from startColumn to the right edge, in startRow and the row below
		// it. Example: start (2, 7) checks x = 2..7 at y = 7 and y = 6.
		for(int x = startColumn; x <= this.board.GetUpperBound(0); x++) {
			for(int y = startRow; y >= startRow - 1; y--) {
				if(this.board[x, y].CompareTag("Match")) {
					cells.Add(this.board[x, y]);
				}
			}
		}

		// A configured value of 0 or below is raised to 1, so each call places at least one log.
		int numDropDown = ProgressManager.Instance.LevelDataXML.NumDropdownOnScreen;
		
		if(numDropDown <= 0)
			numDropDown = 1;
		
		for(int k = 0; k < numDropDown; k++) {
			// Each picked cell is removed from the candidate list before the next draw, so no cell
			// gets two logs. The log takes the cell's world position at z = -1, replaces the old
			// piece in the board, and the old piece is destroyed.
			ItemBase cell = RandomGenerate.GetRandomItem(cells);

			GameObject log = Instantiate(LevelsManager.GetLevelItemPrefab(en_ItemsTypes.Log), 
											                               new Vector3(cell.transform.position.x, 
											                                           cell.transform.position.y, -1), transform.rotation) as GameObject;
			log.transform.parent = transform;
			board[(int)cell.transform.localPosition.x, (int)cell.transform.localPosition.y] = log.GetComponent<ItemBase>();
			log.GetComponent<ItemBase>().IsPredifined = true;
			cells.Remove(cell);
            DestroyObject(cell.gameObject);

            cherrySpawned++;
		}
	}
	
	public void CreateBackground(Vector3 initPos)
	{
		// Makes a fresh root object and passes it the current level's background prefab.
		this.Background = new GameObject("Background");
		UnityEngine.GameObject backgroundItem = LevelsManager.GetLevelBackgroundPrefab(ProgressManager.Instance.CurrentLevel);
		
		Background.ReplaceChildren(backgroundItem, true);
		
		// The Grid child carries the "Grid" tag. GenerateBackground parents its tiles here, and
		// CleanEpicBoard looks it up by that tag.
		grid = new GameObject(gridName);
		grid.tag = gridName;
		grid.transform.parent = Background.transform;
		grid.transform.localPosition = new Vector3(0, 0, 1);

		// Lifts the background 0.3 above initPos while keeping its own z.
		Vector3 pos = new Vector3(initPos.x, initPos.y + 0.3f, Background.transform.position.z);
		this.Background.transform.position = pos;
	}

	/* Method for generating backgrounds under the board and presenting them.
	   Goes in turn to each list element, creates a new instance of the object, 
	   appoints him a parent and change its x and y */
	public void GenerateBackground(float xTranslate, float yTranslate, bool isEpic = false) {
			
		// Earlier tiles are deactivated rather than destroyed, so repeated calls leave them as
		// inactive children. The grid field must already have been set by CreateBackground.
		for(int i = 0; i < grid.transform.childCount; i++) {
			grid.transform.GetChild(i).gameObject.SetActive(false);
		}
				
		int[,] w = new int[maxRow, maxColumn];
        string tileName = string.Empty;

		for(int x = 0; x <= maxRow - 1; x++) {
			for(int y = 0; y <= maxColumn - 1; y++) {
			    // Cells coded "0" or "s" get no tile. Every other code gets one.
			    switch(LevelData[maxColumn-1 - y,x]) {
                        case "0": 
                            break;
                        
				        case "s": 
                            break;

                        default: 

                            if (x > 0)
                                w[x - 1, y] += 11;
						    if (x < maxRow - 1) 
						        w[x + 1, y] += 5;
						    if (y > 0)
						        w[x, y - 1] += 3;
						    if (y < maxColumn - 1)
						        w[x, y + 1] += 7;
						
                            // The shade alternates with the parity of x + y: "Pole_ciemne" when
                            // the sum is even, "Pole_jasne" when it is odd. Example: (1, 1) and
                            // (0, 0) get the first, and (0, 1) the second.
                            if (x % 2 > 0) 
                            {
                                if (y % 2 > 0)
                                    tileName = "Pole_ciemne";
                                else
                                    tileName = "Pole_jasne";
                            } 
                            else 
                            {
                                if (y % 2 > 0)
                                    tileName = "Pole_jasne";
                                else
                                    tileName = "Pole_ciemne";
                            }

                            GameObject tile = (GameObject) Instantiate(LevelsManager.GetLevelBoardElementPrefab(tileName, isEpic));
                            tile.transform.parent = grid.transform;
                            
                            // Offsets are added to the local position, so callers shift the whole
                            // pattern relative to the grid. isEpic picks the epic variant of the
                            // tile prefab.
                            tile.transform.localPosition = new Vector3(x + xTranslate, y + yTranslate, -1);
                        break;
				}
			}
		}
	}
	
	public IEnumerator CleanEpicBoard(bool lost = false)
	{
		// The flag stays true for the whole two-second wait, then clears.
		level.isCleanBoard = true;

		// The text object is destroyed after three seconds. The "Game Over" text is set only when
		// lost is true.
		GameObject finishLevelText = (GameObject)Instantiate(Resources.Load<GameObject>("Prefabs/GUI/FinishLevelText"));

		if(lost)
		{
			string text = "Game Over";
			FontManager.Instance.SetTextBoxWithText(finishLevelText.GetComponentInChildren<CatlikeCoding.TextBox.TextBox>(), text, FontManager.Style.NORMAL, 0f); 
		}

		Destroy(finishLevelText, 3.0f);

		// Looked up by tag into a local variable that shadows the grid field. HOTween then scales
		// it to zero over 0.5 seconds with EaseInBack.
		GameObject grid = GameObject.FindGameObjectWithTag("Grid");
		
		TweenParms parms = new TweenParms().Prop("localScale", new Vector3(0,0,1)).Ease(EaseType.EaseInBack);
		HOTween.To(grid.transform, 0.5f, parms);
		
		gameplay.DeselectTile();
		
		yield return new WaitForSeconds(2.0f);

		level.isCleanBoard = false;

	}
	
	public bool CheckMoveOutGhost()
	{
		// row is the first board index (column x) and col the second (row y from the bottom).
		for (int row = 0; row < Board.maxRow; row++) {
			for (int col = 0; col < Board.maxColumn; col++) {
				// Returns true as soon as an Obstacle sits on the bottom row, or directly above a
				// piece whose name contains "Block" or "Slide". Returns false if no obstacle meets
				// either test. Every cell must be non-null.
				if (board[row, col].Type == en_ItemsTypes.Obstacle)
				{
					if (col == 0)
						return true;
					if (board[row, col - 1].name.Contains("Block") || board[row, col - 1].name.Contains("Slide"))
						return true;
				}
			}
		}		 
		
		return false;
	}
	
	/// <summary>
	/// The parameter shadows the board field, so crystals are written into whichever array the
	/// caller passes in.
	/// </summary>
	public IEnumerator GenEpicBoard(ItemBase[,] board)
	{
		isEpicBoardGenerated = false;
        // Redraws the background with the epic tile variants at a fixed offset of (-3.5, -3.8).
        this.GenerateBackground(-3.5f, -3.8f, true);
		
		//Tworzy listê z epickimi klockami
		for(int i = 1; i <= 5; i++)
		{
			// Loads crystal prefabs 1 to 5 into Crystals, the pool that replacements are drawn
			// from.
			Crystals.Add(ResourcesLoader.Load<GameObject>("Prefabs/Items/EpicItems/" + (i) + "_crystal"));    
		}
		
		for(int x = 0; x <= board.GetUpperBound(0); x++) {
			for(int y = 0; y <= board.GetUpperBound(1); y++) {
				// Unity names instances "<prefab>(Clone)", so Block, Slide and Torch cells are
				// kept and every other cell is replaced.
				if(board[x, y].name != "Block(Clone)" && board[x, y].name != "Slide(Clone)" && board[x, y].name != "Torch(Clone)") {
					
                    // The crystal is parented first and then given local position (x, y, -1), so
                    // it lines up with the board's own coordinates. The old piece is destroyed.
                    GameObject crystal = (GameObject) Instantiate(RandomGenerate.GetRandom(Crystals));
					crystal.transform.parent = transform;
					crystal.transform.localPosition = new Vector3(x, y, -1);
					
                    Destroy(board[x, y].gameObject);
					board[x, y] = crystal.GetComponent<ItemBase>();
				}
			}
		}
		// The flag turns true only after every replacement is done. The single yield just lets the
		// coroutine finish.
		isEpicBoardGenerated = true;
		yield return null; 
	}
	
	#endregion
}
