/*
 * Runs a scripted scene as a per-frame state machine. It plays a one-shot list of animations, then
 * steps through dialogs one frame at a time, then plays a second one-shot animation list. It then
 * starts the world map level and deactivates itself. Three flags track which phases remain.
 * ResetScenario re-arms them for replay, and EndDialog jumps straight to done.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScenarioScript : MonoBehaviour
{
	public List<AnimationItem> animationsBefore;
	public float timePause1;
	public List<DialogItem> dialogs;
	public string avatarPrimaryPath;
	public string avatarSecondaryPath;

	private GameObject avatarNell;
	private GameObject avatarSecondary;
	public float timePause2;
	public List<AnimationItem> animationsAfter;

	private float currentTime;
	[HideInInspector]
	public bool scenarioComplete;
	private DialogWindow dialogWindow;
	private	int currentDialogIndex;
	private bool firstPlay;
	private bool isPlayAnimationBefore = true;
	private bool isPlayDialogs = true;
	private bool isPlayAnimationAfter = true;

	/// <summary>
	/// Finds the dialog window by object name and loads both avatar prefabs from the GUI avatars
	/// folder; every dialog's Play receives these two prefabs.
	/// </summary>
	void Awake ()
	{
		dialogWindow = GameObject.Find("DialogWindow").GetComponent<DialogWindow>();
		avatarNell = ResourcesLoader.Load("Prefabs/GUI/avatars/" + avatarPrimaryPath) as GameObject;
		avatarSecondary = ResourcesLoader.Load("Prefabs/GUI/avatars/" + avatarSecondaryPath) as GameObject;
	}
	
	void Update()
	{
		if(!scenarioComplete)
		{
			currentTime += Time.deltaTime;
			
				// Phases are checked in order each frame, and an empty list fails its check, so
				// with no before-animations the dialog phase starts in the same frame.
				if(CheckActionList(isPlayAnimationBefore, animationsBefore.Count))
				{
					PlayAnimationList(animationsBefore);
					isPlayAnimationBefore = false;
					currentTime = 0;
				}
				else if(CheckActionList(isPlayDialogs, dialogs.Count))
				{
					// On the first dialog frame only, this hides the regular GUI and shows the
					// shadow window; it also shows the skip button unless the start-level window
					// is open.
					if(!firstPlay)
					{	
						TouchManager.Instance.HideHideableGUI();
						EventManager.Instance.OnHideGUIElement( "QuickMenuElements" );
						EventManager.Instance.OnShowGUIElement( "WindowShadow" );
						GameObject.FindGameObjectWithTag("Shadow").renderer.enabled = false;
						if(TouchManager.currentWindow != "WindowStartLevel")
						{
							EventManager.Instance.OnShowGUIElement("SkipButton");
						}
						firstPlay = true;
					}
					PlayDialog();
					currentTime = 0;
				}
				else if(CheckActionList(isPlayAnimationAfter, animationsAfter.Count))
				{
					PlayAnimationList(animationsAfter);
					isPlayAnimationAfter = false;
					currentTime = 0;
				}
				else
				{
					// Reached once every phase is done or empty; deactivating the object stops
					// further Update calls.
					EventManager.Instance.OnHideGUIElement("SkipButton");
					scenarioComplete = true;
					StartCoroutine(ElementManager.Instance.Get<WorldMapScene>("WorldMapSceneComponentId").StartLevelCoroutine());
					gameObject.SetActive( false );
				}
		}
	}
	
	void PlayDialog()
	{
		// Each frame replays the current dialog until it reports complete, and the index moves on
		// the following frame; after the last dialog, a left mouse release clears the window and
		// ends the phase.
		if(dialogs.Count > currentDialogIndex)
		{
			if(!dialogs[currentDialogIndex].isComplete)
			{
				dialogs[currentDialogIndex].Play(avatarNell, avatarSecondary);
			}
			else
			{
				currentDialogIndex++;
			}
		}
		else
		{
			if(Input.GetMouseButtonUp (0))
			{
				if(isPlayDialogs)
				{
					dialogWindow.ClearWindow();
				}
				isPlayDialogs = false;
				currentDialogIndex = 0;
			}
		}
		
	}
	
	void PlayAnimationList(List<AnimationItem> list)
	{
		foreach(AnimationItem item in list)
		{
			item.Play ();
		}
	}

	public void ResetScenario()
	{	
		firstPlay = false;
		currentDialogIndex = 0;
		isPlayAnimationBefore = true;
		isPlayDialogs = true;
		isPlayAnimationAfter = true;
		scenarioComplete = false;
		// Dialogs must be marked incomplete again, or PlayDialog would step straight past them.
		foreach(DialogItem dialog in dialogs)
		{
			dialog.isComplete = false;
		}
	}

	bool CheckActionList(bool trigger, int objectsCount)
	{
		if (trigger) {		
			return objectsCount > 0 ? true : false;
		} else {
			return false;
		}		
	}
	
	public void EndDialog()
	{
		// Setting scenarioComplete stops Update before its final branch, so this method does not
		// hide the skip button, start the level or deactivate the object.
		scenarioComplete = true;
		firstPlay = false;
		isPlayAnimationBefore = false;
		isPlayDialogs = false;
		isPlayAnimationAfter = false;
		
		foreach (DialogItem item in dialogs) {
			item.isComplete = true;
		}
		dialogWindow.ClearWindow();
	}
}
