/*
 * Drives the in-game tutorials on a match board. A shared base takes the overlay pieces from
 * TutorialsManager: four shadow rectangles, a pointing hand with its animator, and a text box.
 * Each subclass stages one lesson by dimming the board around highlighted items, showing a
 * localized text key and animating the hand. TutorialsManager calls SetTutorial(manager, board)
 * once, which caches those pieces and scene objects before the subclass's SetTutorial(board) runs,
 * then calls Update every frame while isPlaying is set. Lessons advance on board matches or
 * clicks, using waitForClick as a step counter, and finish by setting tutorialType to None, after
 * which the base Update clears the overlay, restores the tools and clears isPlaying.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

#region Base classes
public abstract class TutorialBase
{
    /// <summary>
    /// Set by each subclass's SetTutorial; the value None is the signal that ends the lesson,
    /// picked up by the base Update.
    /// </summary>
    public TutorialType tutorialType;
    public TutorialsManager Manager { get; set; }
    /// <summary>
    /// Hand start position and swipe direction for lessons that call SetHand(false, HandSetting);
    /// SetHand reads its members, so it needs a value before those lessons start.
    /// </summary>
    public HandSetting HandSetting;
    /// <summary>
    /// Shared with the manager; SetShadows reads indexes 0 to 3 as top, left, right and bottom, so
    /// the list needs at least four entries.
    /// </summary>
    protected List<Transform> shadows;
    protected Transform hand;
    protected Animator handAnimator;

    public abstract void SetTutorial(ItemBase[,] board);
    /// <summary>
    /// Replaced by the board passed to SetTutorial(manager, board) before the subclass overload
    /// runs, so inside a subclass SetTutorial, Board and the board parameter are the same array.
    /// </summary>
    protected ItemBase[,] Board = new ItemBase[8, 8];

	/// <summary>
	/// Step counter for multi-step lessons: 0 means the first instruction is shown, 1 means a
	/// follow-up text waits for a click or Escape, and the key lesson also uses 2. While it is
	/// non-zero the base Update does not end the lesson on a match.
	/// </summary>
	protected int waitForClick;
	/// <summary>
	/// Makes ShowTools open the tools panel at most once per tutorial instance.
	/// </summary>
	protected bool	shown;
    public bool isToolTutorial, isToolTutorialAnother;
	
	protected TextControl tutorialText;

    protected Gameplay gameplay;
    protected Level level;
	protected Board levelBoard;

    public Tools tool;

    protected TutorialBase() { }

    /// <summary>
    /// Entry point used by TutorialsManager. The manager's overlay pieces and the Gameplay, Level
    /// and Board scene objects are cached first, because every subclass SetTutorial(board) and
    /// Update uses them.
    /// </summary>
    public virtual void SetTutorial(TutorialsManager manager, ItemBase[,] board)
    {
        this.Board = board;
        Manager = manager;
		shadows			= manager.shadows;
		tutorialText	= manager.tutorialText;
		hand			= manager.hand;
		handAnimator	= manager.handAnimator;
		gameplay	= GameObject.FindObjectOfType<Gameplay>();
		level	    = GameObject.FindObjectOfType<Level>();
		levelBoard	= GameObject.FindObjectOfType<Board>();
		SetTutorial(board);
    }

    /// <summary>
    /// Key under which the manager records the lesson as played; it defaults to the class name, so
    /// each subclass is played once unless it overrides this, as the tool lesson does.
    /// </summary>
    public virtual string GetTutorialId()
    {
        return GetType().Name;
    }

    /// <summary>
    /// Hook called from the manager's OnDestroy; the tool lesson uses it to unsubscribe its
    /// orientation handler.
    /// </summary>
    public virtual void Destroy() { }

    /// <summary>
    /// Shared per-frame logic, called at the end of most subclass Update overrides. Once
    /// tutorialType is None it hides the hand and shadows, resets the text, returns tools to
    /// normal, opens the tools panel once and clears Manager.isPlaying. Otherwise a board match
    /// with waitForClick at 0 ends the lesson, with the cleanup following on the next call, and a
    /// click with waitForClick at 0 only parks the hand.
    /// </summary>
    public virtual void Update()
	{
        if (tutorialType == TutorialType.None)
        {
            ZeroHand();
            ShadowsReset();

            tutorialText.RefreshText("Tutorial.None");

            //Tools fix
            SetTools(-1, false);
            ShowTools();

            // Clearing this is what makes TutorialsManager.Update stop calling this object.
            Manager.isPlaying = false;
            EventManager.Instance.OnToolsUpdated(0);
        }
        else
        {
            // For lessons that do not override Update, this is the only exit: the first match ends
            // them. Lessons with a follow-up step set waitForClick to 1 before reaching here, so
            // their match is not treated as the end.
            if (levelBoard.IsMatch && waitForClick == 0)
            {
                waitForClick = 0;
                tutorialType = TutorialType.None;
                EventManager.Instance.OnToolsUpdated(0);
            }
            if (Input.GetMouseButtonDown(0) && waitForClick == 0)
            {
                ZeroHand();
            }
		}
	}

    /// <summary>
    /// Places the four shadows directly; both lists need at least four entries, paired by index.
    /// </summary>
    protected void SetShadows(List<Vector3> positions, List<Vector3> scales)
    {
        for (int i = 0; i < 4; i++)
        {
            shadows[i].transform.localPosition = positions[i];
            shadows[i].transform.localScale = scales[i];
        }
    }
    /// <summary>
    /// Frames a rectangle of the board by surrounding it with the four shadows. With full false the
    /// rectangle bounds items flagged IsTutorial; with full true it bounds every non-null item
    /// whose name contains neither Block nor Slide. Positions are truncated to int, so items are
    /// expected at whole-number local coordinates.
    /// </summary>
    protected void SetShadows(ItemBase[,] board, bool full)
    {
        List<Vector3> positions = new List<Vector3>();
        if (!full)
        {
            foreach (ItemBase item in board)
            {
                if(item != null)
                    if (item.IsTutorial)
                        positions.Add(item.transform.localPosition);
            }
        }
        if (full)
        {
            foreach (ItemBase item in board)
            {
                if (item != null)
                    if (!item.name.Contains("Block") && !item.name.Contains("Slide"))
                        positions.Add(item.transform.localPosition);
            }
        }
        int[] xLocs = new int[positions.Count];
        int[] yLocs = new int[positions.Count];

        for (int i = 0; i <= positions.Count - 1; i++)
        {
            xLocs[i] = (int)positions[i].x;
            yLocs[i] = (int)positions[i].y;
        }

        int minX = Mathf.Min(xLocs);
        int maxX = Mathf.Max(xLocs);
        int minY = Mathf.Min(yLocs);
        int maxY = Mathf.Max(yLocs);
        // Inclusive row count, e.g. highlighted items on rows 1 and 2 give height 2.
        int height = maxY - minY + 1;
        float shadowPositionY = 0;
        // Even heights need a half-unit shift to centre the side shadows, because height / 2 below
        // is integer division. Rows 1..2 give y = 1 - 0.5 + 1 = 1.5; rows 1..3 give y = 1 - 0 + 1
        // = 2; both are the midpoints.
        if (height % 2 == 0)
        {
            shadowPositionY = 0.5f;
        }

    // Top band centred at maxY + 5.5 with height 10, so its lower edge sits at maxY + 0.5, just
    // above the top highlighted row; the bottom band mirrors this, with its upper edge at minY -
    // 0.5.
    shadows[0].localScale = new Vector3(20f, 10f);
    shadows[0].localPosition = new Vector3(3f, 4.5f + maxY + 1f);

    // Side shadows span only the highlighted rows. Width 8 centred at minX - 4.5 ends at minX -
    // 0.5, and the right one centred at maxX + 4.5 starts at maxX + 0.5; for columns 2..4 they are
    // centred at x -2.5 and 8.5.
    shadows[1].localScale = new Vector3(8f, height);
    shadows[1].localPosition = new Vector3(-4.5f + minX, minY - shadowPositionY + height / 2);

    shadows[2].localScale = new Vector3(8f, height);
    shadows[2].localPosition = new Vector3(3.5f + maxX + 1f, minY - shadowPositionY + height / 2);

    shadows[3].localScale = new Vector3(20f, 10f);
    shadows[3].localPosition = new Vector3(3f, -5.5f + minY);
}
/// <summary>
/// Moves all four shadows off-screen at y -20 with unit scale, removing the dimming.
/// </summary>
protected void ShadowsReset()
    {
        for (int i = 0; i < 4; i++)
        {
            shadows[i].transform.localPosition	= new Vector3(0f, -20f);
            shadows[i].transform.localScale		= new Vector3(1f, 1f);
        }
    }
    /// <summary>
    /// Covers the view with shadow 0 scaled to 30x30 and parks the other three, so nothing is
    /// highlighted while a text-only step is shown.
    /// </summary>
    protected void ShadowsFill()
    {
        shadows[0].transform.localPosition	= new Vector3(0f, 0f);
        shadows[0].transform.localScale		= new Vector3(30f, 30f);
        for (int i = 1; i < 4; i++)
        {
            shadows[i].transform.localPosition	= new Vector3(0f, -20f);
            shadows[i].transform.localScale		= new Vector3(1f, 1f);
        }
    }

    /// <summary>
    /// Gives all four shadows the same sorting order; the bomb and balance lessons raise it to 7
    /// before reframing the board.
    /// </summary>
    protected void SetShadowLayer(int index)
    {
        for (int i = 0; i < 4; i++)
        {
            shadows[i].renderer.sortingOrder = (index);
        }
    }
    /// <summary>
    /// Plays Item_paired on every non-null item flagged IsTutorial, the same items that
    /// SetShadows(board, false) frames.
    /// </summary>
    protected void PlayTutorialAnim(ItemBase[,] board)
{
    foreach (ItemBase item in board)
    {
        if (item != null && item.IsTutorial)
            item.animation.Play("Item_paired");
    }
}
    protected void SetHatchesLayer(int layer, int layer2)
    {
    }

    /// <summary>
    /// With boing true, the hand is rotated to point in dir (Down 0, Up 180, Left 270, Right 90
    /// degrees) and the Boing trigger fires. With boing false, the rotation is kept and the
    /// animator gets the directional trigger named after dir. The position is applied in both
    /// cases.
    /// </summary>
    protected void SetHand(bool boing, TutorialsManager.Direction dir, Vector3 pos)
    {
        hand.localPosition = pos;
        if (boing)
        {
            handAnimator.SetTrigger("Boing");
            switch (dir)
            {
                case TutorialsManager.Direction.Up: hand.rotation = Quaternion.Euler(0f, 0f, 180f); break;
                case TutorialsManager.Direction.Down: hand.rotation = Quaternion.Euler(0f, 0f, 0f); break;
                case TutorialsManager.Direction.Left: hand.rotation = Quaternion.Euler(0f, 0f, 270f); break;
                case TutorialsManager.Direction.Right: hand.rotation = Quaternion.Euler(0f, 0f, 90f); break;
            }
        }
        else
        {
            switch (dir)
            {
                case TutorialsManager.Direction.Up: handAnimator.SetTrigger("Up"); break;
                case TutorialsManager.Direction.Down: handAnimator.SetTrigger("Down"); break;
                case TutorialsManager.Direction.Left: handAnimator.SetTrigger("Left"); break;
                case TutorialsManager.Direction.Right: handAnimator.SetTrigger("Right"); break;
            }
        }
    }
    /// <summary>
    /// StartPosition is a Vector2, so the hand's local z becomes 0.
    /// </summary>
    protected void SetHand(bool boing, HandSetting handSetting)
    {
        SetHand(boing, handSetting.Direction, handSetting.StartPosition);
    }
    /// <summary>
    /// Parks the hand off-screen at y -50, unrotated and on the Boing trigger; this is how every
    /// lesson hides the hand.
    /// </summary>
    protected void ZeroHand()
    {
        hand.localPosition = new Vector3(0f, -50f, 0f);
        hand.rotation = Quaternion.Euler(0f, 0f, 0f);
        handAnimator.SetTrigger("Boing");
    }

    /// <summary>
    /// Walks every object tagged Tool. An object whose ToolElement source type equals toolId is put
    /// in tutorial mode and may get the hand moved onto it. Every other object gets
    /// TutorialTool.SetTutorial(value); the base Update and ResetTools pass -1 and false to return
    /// tools to normal.
    /// </summary>
    protected void SetTools(int toolId, bool value)
    {
        var gameObjects = GameObject.FindGameObjectsWithTag("Tool");
        foreach (GameObject toolObject in gameObjects)
        {
            ToolElement tool = toolObject.GetComponentInChildren<ToolElement>();
            if (tool != null && tool.Source.Type == toolId)
            {
                tool.SetTutorial();
                // Placement depends on orientation and the tool's layer (13 for LandscapeLeft, 14
                // for LandscapeRight). The hand and its children join that layer, its sprites get
                // sorting order 0, and it grows to 1.5x and bounces pointing down or right from an
                // offset of the tool. Any other orientation or layer leaves the hand unchanged.
                if (OrientationManager.Instance.CurrentOrientation == ScreenOrientation.LandscapeLeft)
                {
                    if (toolObject.layer == 13)
                    {
                    hand.gameObject.layer = 13;
                    foreach (Transform tr in this.hand.GetComponentsInChildren<Transform>())
                    {
                        tr.gameObject.layer = 13;
                    }
                    foreach (SpriteRenderer sr in this.hand.GetComponentsInChildren<SpriteRenderer>())
                    {
                        sr.sortingOrder = 0;
                    }
                    hand.localScale = new Vector3(1.5f, 1.5f, 1f);
                    SetHand(true, TutorialsManager.Direction.Down, toolObject.transform.position + new Vector3(4f, 4f, 0f));
                    }
                }
                else if (OrientationManager.Instance.CurrentOrientation == ScreenOrientation.LandscapeRight)
                            if (toolObject.layer == 14)
                            {
                                hand.gameObject.layer = 14;
                                foreach (Transform tr in this.hand.GetComponentsInChildren<Transform>())
                                {
                                    tr.gameObject.layer = 14;
                                }
                                foreach (SpriteRenderer sr in this.hand.GetComponentsInChildren<SpriteRenderer>())
                                {
                                    sr.sortingOrder = 0;
                                }
                                hand.localScale = new Vector3(1.5f, 1.5f, 1f);
                                SetHand(true, TutorialsManager.Direction.Right, toolObject.transform.position + new Vector3(2f, 4f, 0f));
                            }
            }
            else
                toolObject.GetComponent<TutorialTool>().SetTutorial(value);
        }
    }
    /// <summary>
    /// Opens the tools panel once per instance, except in epic mode or when the level has the
    /// Excavation game mode.
    /// </summary>
    protected void ShowTools()
    {
        if (!this.level.IsEpicMode && !this.shown && !this.level.gameModes.ContainsKey(en_GameModes.Excavation))
        {
            EventManager.Instance.OnShowGUIWindow("ToolsPanel", "Tools", false);
            this.shown = true;
        }
    }

    //Temporary solution for no-change-size elements like epic boss
    protected IEnumerator ResetTools()
    {
        // If ToolsPortrate exists, the coroutine yields one frame at a time until its
        // GUIMovableScript reports objectShowed false, then restores the tools with SetTools(-1,
        // false). Without that object it ends at once.
        GameObject go = GameObject.Find("ToolsPortrate");
        if (go)
        {
            GUIMovableScript gms = go.GetComponent<GUIMovableScript>();
            while (gms.objectShowed)
            {
                yield return null;
            }
            SetTools(-1, false);
        }
    }
}
/// <summary>
/// Per-lesson hand placement read by SetHand(bool, HandSetting): Direction picks the animator
/// trigger and StartPosition the hand's local position.
/// </summary>
public class HandSetting
{
    public TutorialsManager.Direction Direction;
    public Vector2 StartPosition;

    public HandSetting() { }
}
#endregion

#region Base tutorials
/// <summary>
/// Two-step lesson: items are highlighted with a swipe hint until the player matches, then a
/// full-screen shadow shows a second text until a click or Escape.
/// </summary>
class Tutorial_Default_Shooter : TutorialBase
{
    public Tutorial_Default_Shooter() { }
    public override void SetTutorial(ItemBase[,] board)
    {
        tutorialType = TutorialType.Shooter;
        PlayTutorialAnim(Board);
        SetShadows(Board, false);
        tutorialText.RefreshText("Tutorial.Shooter.1");
        SetHand(false, HandSetting);
    }
    /// <summary>
    /// Order matters: the match check sets waitForClick to 1 before base.Update runs, so the base
    /// no longer ends the lesson on that match. A later click or Escape sets tutorialType to None,
    /// and base.Update cleans up in the same call.
    /// </summary>
    public override void Update()
    {
        if (levelBoard.IsMatch && waitForClick == 0)
        {
            ShadowsFill();
            tutorialText.RefreshText("Tutorial.Shooter.2");
            waitForClick = 1;
        }
        if (Input.GetMouseButtonDown(0) && waitForClick == 0)
        {
            ZeroHand();
        }
        if (waitForClick == 1)
        {
            if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Escape))
            {
                waitForClick = 0;
                tutorialType = TutorialType.None;
            }
        }
        base.Update();
    }
}
/// <summary>
/// One-step lesson: the first match dims the view and sets tutorialType to None, so base.Update in
/// the same call resets the shadows and ends it.
/// </summary>
class Tutorial_Default_Mine : TutorialBase
{
    public Tutorial_Default_Mine() { }
    public override void SetTutorial(ItemBase[,] board)
    {
        tutorialType = TutorialType.Mine;
        PlayTutorialAnim(Board);
        SetShadows(Board, false);
        tutorialText.RefreshText("Tutorial.Mine.1");
        SetHand(false, HandSetting);
    }
    public override void Update()
    {
        if (levelBoard.IsMatch && waitForClick == 0)
        {
            ShadowsFill();
            tutorialType = TutorialType.None;
        }
        if (Input.GetMouseButtonDown(0) && waitForClick == 0)
        {
            ZeroHand();
        }
        base.Update();
    }
}
/// <summary>
/// Relies on base.Update alone: the lesson ends on the first match, and a click only parks the
/// hand.
/// </summary>
class Tutorial_Default_Sigil : TutorialBase
{
    public Tutorial_Default_Sigil() { }
    public override void SetTutorial(ItemBase[,] board)
    {
        tutorialType = TutorialType.Sigil;
        PlayTutorialAnim(board);
        SetShadows(board, false);
        tutorialText.RefreshText("Tutorial.Sigil.1");
        SetHand(false, HandSetting);
    }
}
/// <summary>
/// Same shape as the sigil lesson with its own text key; the base Update ends it on the first
/// match.
/// </summary>
class Tutorial_Default_Super4 : TutorialBase
{
    public Tutorial_Default_Super4() { }
    public override void SetTutorial(ItemBase[,] board) { tutorialType = TutorialType.Super4; PlayTutorialAnim(board); SetShadows(board, false); tutorialText.RefreshText("Tutorial.Super4.1"); SetHand(false, HandSetting); }
}
/// <summary>
/// Sets both tool flags on start. Its Update only parks the hand on a click or Escape while
/// waitForClick is 0, leaving the end to the base match check.
/// </summary>
class Tutorial_Default_Super5 : TutorialBase
{
    public Tutorial_Default_Super5() { }
    public override void SetTutorial(ItemBase[,] board)
    {
        tutorialType = TutorialType.Super5;
        PlayTutorialAnim(board);
        isToolTutorial = true;
        isToolTutorialAnother = true;
        SetShadows(board, false);
        tutorialText.RefreshText("Tutorial.Super5.1");
        SetHand(false, HandSetting);
    }
    public override void Update()
    {
        if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Escape))
        {
	    if (waitForClick == 0)
            {
                ZeroHand();
	    }
	}
        base.Update();
    }
}
/// <summary>
/// Same shape as the sigil lesson with the Boss text key.
/// </summary>
class Tutorial_Default_Boss : TutorialBase
{
    public Tutorial_Default_Boss() { }
    public override void SetTutorial(ItemBase[,] board) { tutorialType = TutorialType.Boss; PlayTutorialAnim(board); SetShadows(board, false); tutorialText.RefreshText("Tutorial.Boss.1"); SetHand(false, HandSetting); }
}
/// <summary>
/// Same shape as the sigil lesson with the SuperL text key.
/// </summary>
class Tutorial_Default_SuperL : TutorialBase
{
    public Tutorial_Default_SuperL() { }
    public override void SetTutorial(ItemBase[,] board) { tutorialType = TutorialType.SuperL; PlayTutorialAnim(board); SetShadows(board, false); tutorialText.RefreshText("Tutorial.SuperL.1"); SetHand(false, HandSetting); }
}
/// <summary>
/// Same shape as the sigil lesson with the SuperT text key.
/// </summary>
class Tutorial_Default_SuperT : TutorialBase
{
    public Tutorial_Default_SuperT() { }
    public override void SetTutorial(ItemBase[,] board) { tutorialType = TutorialType.SuperT; PlayTutorialAnim(board); SetShadows(board, false); tutorialText.RefreshText("Tutorial.SuperT.1"); SetHand(false, HandSetting); }
}
/// <summary>
/// Same two-step flow as the shooter lesson, with the Ghost text keys.
/// </summary>
class Tutorial_Default_Ghost : TutorialBase
{
    public Tutorial_Default_Ghost() { }
    public override void SetTutorial(ItemBase[,] board)
    {
        tutorialType = TutorialType.Ghost;
        PlayTutorialAnim(Board);
        SetShadows(Board, false);
        tutorialText.RefreshText("Tutorial.Ghost.1");
        SetHand(false, HandSetting);
    }
    public override void Update()
    {
        if (levelBoard.IsMatch && waitForClick == 0)
        {
            ShadowsFill();
            tutorialText.RefreshText("Tutorial.Ghost.2");
            waitForClick = 1;
        }
        if (Input.GetMouseButtonDown(0) && waitForClick == 0)
        {
            ZeroHand();
        }
        if (waitForClick == 1)
        {
            if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Escape))
            {
                waitForClick = 0;
                tutorialType = TutorialType.None;
            }
        }
        base.Update();
    }
}
/// <summary>
/// Text-only lesson over a full-screen shadow with the hand parked; any click or Escape ends it.
/// </summary>
class Tutorial_Default_Hatch : TutorialBase
{
    public Tutorial_Default_Hatch() { }
    public override void SetTutorial(ItemBase[,] board)
    {
        tutorialType = TutorialType.Hatch;
        PlayTutorialAnim(board);
        ShadowsFill();
        SetHatchesLayer(6, 5);
        tutorialText.RefreshText("Tutorial.Hatch.1");
        ZeroHand();
    }
    public override void Update()
    {
        if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Escape))
        {
            SetHatchesLayer(0, 0);
            waitForClick = 0;
            tutorialType = TutorialType.None;
        }
        base.Update();
    }
}
/// <summary>
/// Two-step lesson whose second step reframes the shadows around every non-Block, non-Slide item
/// instead of covering the screen. The closing click also parks the hand.
/// </summary>
class Tutorial_Default_Pick : TutorialBase
{
    public Tutorial_Default_Pick() { }
    public override void SetTutorial(ItemBase[,] board)
    {
        tutorialType = TutorialType.Pick;
        PlayTutorialAnim(board);
        SetShadows(board, false);
        tutorialText.RefreshText("Tutorial.Pick.1");
        SetHand(false, this.HandSetting);
    }
    public override void Update()
    {
        if (levelBoard.IsMatch && waitForClick == 0)
        {
            SetShadows(Board, true);
            tutorialText.RefreshText("Tutorial.Pick.2");
            waitForClick = 1;
        }
        if (Input.GetMouseButtonDown(0) && waitForClick == 0)
        {
            ZeroHand();
        }

        if (waitForClick == 1)
        {
            if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Escape))
            {
                ZeroHand();
                waitForClick = 0;
                tutorialType = TutorialType.None;
            }
        }
        base.Update();
    }
}
/// <summary>
/// Same two-step flow as the shooter lesson, with the Obstracle text keys.
/// </summary>
class Tutorial_Default_Obstracle : TutorialBase
{
    public Tutorial_Default_Obstracle() { }

    public override void SetTutorial(ItemBase[,] board)
    {
        tutorialType = TutorialType.Obstracle;
        PlayTutorialAnim(board);
        SetShadows(board, false);
        tutorialText.RefreshText("Tutorial.Obstracle.1");
        SetHand(false, HandSetting);
    }
    public override void Update()
    {
        if (levelBoard.IsMatch && waitForClick == 0)
        {
            ShadowsFill();
            tutorialText.RefreshText("Tutorial.Obstracle.2");
            waitForClick = 1;
        }
        if (Input.GetMouseButtonDown(0) && waitForClick == 0)
        {
            ZeroHand();
        }

        if (waitForClick == 1)
        {
            if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Escape))
            {
                waitForClick = 0;
                tutorialType = TutorialType.None;
            }
        }
        base.Update();
    }
}
/// <summary>
/// Same shape as the sigil lesson with the Torch text key.
/// </summary>
class Tutorial_Default_Torch : TutorialBase
{
    public Tutorial_Default_Torch() { }

    public override void SetTutorial(ItemBase[,] board) { tutorialType = TutorialType.Torch; PlayTutorialAnim(board); SetShadows(board, false); tutorialText.RefreshText("Tutorial.Torch.1"); SetHand(false, HandSetting); }
}
/// <summary>
/// Same two-step flow as the shooter lesson, with the Mirror text keys.
/// </summary>
class Tutorial_Default_Mirror : TutorialBase
{
    public Tutorial_Default_Mirror() { }
    public override void SetTutorial(ItemBase[,] board)
    {
        tutorialType = TutorialType.Mirror;
        PlayTutorialAnim(board);
        SetShadows(board, false);
        tutorialText.RefreshText("Tutorial.Mirror.1");
        SetHand(false, HandSetting);
    }
    public override void Update()
    {
        if (levelBoard.IsMatch && waitForClick == 0)
        {
            ShadowsFill();
            tutorialText.RefreshText("Tutorial.Mirror.2");
            waitForClick = 1;
        }
        if (Input.GetMouseButtonDown(0) && waitForClick == 0)
        {
            ZeroHand();
        }

        if (waitForClick == 1)
        {
            if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Escape))
            {
                waitForClick = 0;
                tutorialType = TutorialType.None;
            }
        }
        base.Update();
    }
}
/// <summary>
/// Like the pick lesson, but the shadows' sorting order is raised to 7 before they reframe the
/// whole board.
/// </summary>
class Tutorial_Default_Bomb : TutorialBase
{
    public Tutorial_Default_Bomb() { }
    public override void SetTutorial(ItemBase[,] board)
    {
        tutorialType = TutorialType.Bomb;
        PlayTutorialAnim(board);
        SetShadows(board, false);
        tutorialText.RefreshText("Tutorial.Bomb.1");
        SetHand(false, HandSetting);
    }
    public override void Update()
    {
        if (levelBoard.IsMatch && waitForClick == 0)
        {
            SetShadowLayer(7);
            SetShadows(this.Board, true);
            tutorialText.RefreshText("Tutorial.Bomb.2");
            waitForClick = 1;
        }
        if (Input.GetMouseButtonDown(0) && waitForClick == 0)
        {
            ZeroHand();
        }
        if (waitForClick == 1)
        {
            if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Escape))
            {
                waitForClick = 0;
                tutorialType = TutorialType.None;
            }
        }
        base.Update();
    }
}
/// <summary>
/// Text-only lesson with no highlight or item animation; any click or Escape ends it.
/// </summary>
class Tutorial_Default_DropDown : TutorialBase
{
    public Tutorial_Default_DropDown() { }
    public override void SetTutorial(ItemBase[,] board)
    {
        tutorialType = TutorialType.DropDown;
        ShadowsFill();
        tutorialText.RefreshText("Tutorial.DropDown.1");
        ZeroHand();
    }
    public override void Update()
    {
        if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Escape))
        {
            waitForClick = 0;
            tutorialType = TutorialType.None;
        }
        base.Update();
    }
}
/// <summary>
/// Same flow as the bomb lesson, with the Ballance text keys.
/// </summary>
class Tutorial_Default_Ballance : TutorialBase
{
    public Tutorial_Default_Ballance() { }
    public override void SetTutorial(ItemBase[,] board)
    {
        tutorialType = TutorialType.Ballance;
        PlayTutorialAnim(board);
        SetShadows(board, false);
        tutorialText.RefreshText("Tutorial.Ballance.1");
        SetHand(false, HandSetting);
    }
    public override void Update()
    {
        if (levelBoard.IsMatch && waitForClick == 0)
        {
            SetShadowLayer(7);
            SetShadows(this.Board, true);
            tutorialText.RefreshText("Tutorial.Ballance.2");
            waitForClick = 1;
	    }
        if (Input.GetMouseButtonDown(0) && waitForClick == 0)
        {
            ZeroHand();
        }
        if (waitForClick == 1)
        {
            if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Escape))
            {
                waitForClick = 0;
                tutorialType = TutorialType.None;
            }
        }
        base.Update();
    }
}
/// <summary>
/// The shadows frame the whole board with the hand hidden; a click or Escape ends the lesson.
/// </summary>
class Tutorial_Default_Epic : TutorialBase
{
    public Tutorial_Default_Epic() { }
    public override void SetTutorial(ItemBase[,] board)
    {
        tutorialType = TutorialType.Epic;
        SetShadows(Board, true);
        ZeroHand();
        tutorialText.RefreshText("Tutorial.Epic");
        // This reads the mouse on the frame the lesson starts, so a click on that frame ends it
        // before the first Update.
        if (Input.GetMouseButtonDown(0))
        {
            waitForClick = 0;
            tutorialType = TutorialType.None;
        }
    }
    public override void Update()
    {
        if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Escape))
        {
            waitForClick = 0;
            tutorialType = TutorialType.None;
        }
        // base.Update is skipped while the lesson runs, so a board match does not end it; only the
        // cleanup branch runs, once tutorialType is None.
        if (tutorialType == TutorialType.None)
        {
            base.Update();
        }
    }
}
/// <summary>
/// Same shape as the sigil lesson with the SpiderWeb text key.
/// </summary>
class Tutorial_Default_SpiderWeb : TutorialBase
{
    public Tutorial_Default_SpiderWeb() { }
    public override void SetTutorial(ItemBase[,] board) { tutorialType = TutorialType.SpiderWeb; PlayTutorialAnim(board); SetShadows(board, false); tutorialText.RefreshText("Tutorial.SpiderWeb.1"); SetHand(false, HandSetting); }
}
/// <summary>
/// Played by the manager when there is no lesson or it was already played. tutorialType starts as
/// None, so the first base.Update restores the tools, opens the panel and stops the manager.
/// </summary>
class Tutorial_None : TutorialBase
{
    public Tutorial_None() { }
    public override void SetTutorial(ItemBase[,] board)
    {
        tutorialType = TutorialType.None;
        ZeroHand();
        ShadowsReset();
        tutorialText.RefreshText("Tutorial.None");
    }
}
/// <summary>
/// Lesson driven by the state of the tool field rather than by board matches; toolNumber picks the
/// tool, its text keys and its played id.
/// </summary>
class Tutorial_Default_Tool : TutorialBase
{
    public int toolNumber;
    /// <summary>
    /// Last tool state handled, so Update reacts only when tool.state changes; it is null until the
    /// first state is handled.
    /// </summary>
    private Tools.State? LastToolState = null;
    public Tutorial_Default_Tool() { }
    /// <summary>
    /// Subscribes to orientation changes so the hand can be placed over the tool again when the
    /// layout flips; Destroy removes the handler.
    /// </summary>
    public override void SetTutorial(ItemBase[,] board)
    {
        EventManager.onScreenOrientationChange += EventManager_onScreenOrientationChange;
        tutorialType = TutorialType.Tool;
        isToolTutorial = true;
        tutorialText.RefreshText("Tutorial.Tool" + toolNumber + ".1");
        ShadowsFill();
        ZeroHand();
        SetTools(toolNumber, true);
    }
    public override string GetTutorialId()
    {
        // Appends the tool number, e.g. toolNumber 3 gives Tutorial_Default_Tool_3, so each tool's
        // lesson is recorded as played separately.
        return base.GetTutorialId() + "_" + toolNumber;
    }
    public override void Update()
    {
        // While tool is unset or destroyed, SetTools is repeated each frame. State None shows step
        // 1 over a full shadow. Choosen moves the tool colliders, frames the board and shows step
        // 2. Accepted or Denied resets the tool to None and ends the lesson, and base.Update
        // cleans up in the same call.
        if (tool)
        {
            if (LastToolState.HasValue && LastToolState.Value == tool.state)
            {
                return;
            }
            LastToolState = tool.state;
            switch (tool.state)
            {
                case Tools.State.None:
                    ShadowsFill();
                    tutorialText.RefreshText("Tutorial.Tool" + toolNumber + ".1");
                    break;
                case Tools.State.Choosen:
                    HardToolHack(true);
                    SetShadows(Board, true);
                    tutorialText.RefreshText("Tutorial.Tool" + toolNumber + ".2");
                    ZeroHand();
                    break;
                case Tools.State.Accepted:
                case Tools.State.Denied:
                    isToolTutorial = false;
                    tool.state = Tools.State.None;
                    tutorialType = TutorialType.None;
                    HardToolHack(false);
                    ZeroHand();
                    EventManager.Instance.OnToolsUpdated(0);
                    break;
            }
        }
        else
            SetTools(toolNumber, true);
        base.Update();
    }
    /// <summary>
    /// Sets the collider transform of every ToolElement in the scene to local z 1000 when value is
    /// true and to -0.5 when false, keeping x and y.
    /// </summary>
    void HardToolHack(bool value)
    {
        ToolElement[] toolElements = GameObject.FindObjectsOfType<ToolElement>();
        foreach (ToolElement toolElement in toolElements)
        {
            if (toolElement.collider2D != null)
                toolElement.collider2D.transform.localPosition = value ? new Vector3(toolElement.collider2D.transform.localPosition.x, toolElement.collider2D.transform.localPosition.y, 1000f) : new Vector3(toolElement.collider2D.transform.localPosition.x, toolElement.collider2D.transform.localPosition.y, -.5f);
        }
    }
    public override void Destroy()
    {
        EventManager.onScreenOrientationChange -= EventManager_onScreenOrientationChange;
    }
    /// <summary>
    /// Places the hand again for the new orientation, but only while this is still marked as a tool
    /// lesson and the manager is playing.
    /// </summary>
    private void EventManager_onScreenOrientationChange(ScreenOrientation orientation)
    {
        if (isToolTutorial && Manager.isPlaying)
            SetTools(toolNumber, true);
    }

}
/// <summary>
/// Counter lesson: while waitForClick is 0 it keeps isToolTutorial set. The first click or Escape
/// shows the second text and moves to 1; the next one moves to 2 and sets None.
/// </summary>
class Tutorial_Default_Key : TutorialBase
{
    public Tutorial_Default_Key() { }
    public override void SetTutorial(ItemBase[,] board)
    {
        tutorialType = TutorialType.Key;
        ShadowsFill();
        tutorialText.RefreshText("Tutorial.Key.1");
        ZeroHand();
    }
    public override void Update()
    {
        if (waitForClick == 0)
        {
            isToolTutorial = true;
        }
        // The 1-to-2 check comes before the 0-to-1 check, so one click advances only one step; in
        // the reverse order a single click would pass both and skip the second text.
        if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Escape))
        {
            if (waitForClick == 1)
            {
                tutorialType = TutorialType.None;
                waitForClick = 2;
            }
        }
        if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Escape))
        {
            if (waitForClick == 0)
            {
                tutorialText.RefreshText("Tutorial.Key.2");
                waitForClick = 1;
            }
        }
        base.Update();
	}
}
#endregion
