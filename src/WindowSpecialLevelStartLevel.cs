/*
 * Shows a special level's start window in one of four states, each a child group in states. The
 * state is read from secure prefs when the window is shown, and a Locked state is rechecked
 * against total stars and saved. Init then hides every group, shows the current one and passes it
 * state-specific parameters.
 */
using UnityEngine;

public class WindowSpecialLevelStartLevel : MonoBehaviour {
	/// <summary>
	/// The values index the states array, so its order must follow them.
	/// </summary>
	public enum State{
		Locked = 0,
		FirstPlay = 1,
		SacrificePlay = 2,
		UnlimitedPlay = 3
	}

	private const string windowName = "WindowSpecialLevelStart";

	public string id;

	private State currentState;
	private SpecialLevel specialLevel;

	private long unlimitedAccessTime;
	private string keyUnlimitedAccessTime;
	private string keyLevelState;

	private int starsCount;

	public Transform[] states;
	public Transform content;

	void Awake(){
		// Both keys are built from id in Awake, so id must already be set by then.
		keyUnlimitedAccessTime = "SPECIAL_LEVEL_ACCESS_TIME_" + id;
		keyLevelState = "SPECIAL_LEVEL_STATE_" + id;
		EventManager.onShowGUIWindow += HandleonShowGUIWindow;
	}

	void HandleonShowGUIWindow(string element,string elementName, bool showAnother)
	{
		if(elementName.Equals(windowName))
		{  
			InitState ();
			Init ();
		}
	}

	void OnDestroy(){
		EventManager.onShowGUIWindow -= HandleonShowGUIWindow;
	}


	void Init ()
	{
		SpecialLevelManager.Instance.LivesToSubtract = -1;

		foreach (Transform t in states)
		{
			SetVisibleChildren (t, false);
		}

		int curState = (int)currentState;

		SetVisibleChildren (states[curState], true);
		object[] parameters = new object[1];

		switch(currentState)
		{
			// Locked passes the current and required stars, and FirstPlay keeps a one-slot empty
			// array. SacrificePlay fills the first three of five slots, and UnlimitedPlay passes
			// the access time.
			case State.Locked: parameters = new object[2]; parameters[0] = starsCount; parameters [1] = specialLevel.StarsToUnlock; break;
			case State.FirstPlay: break;
			case State.SacrificePlay: parameters = new object[5]; parameters[0] = specialLevel.LivesToPlay; parameters[1] = specialLevel.LevelsToPlay; parameters[2] = SpecialLevelManager.Instance.CurrentPlayedLevels; break;
			case State.UnlimitedPlay: parameters = new object[1]; parameters[0] = unlimitedAccessTime; break;
		}

		states [curState].GetComponent<CategoryBaseSpecialLevel> ().Init (parameters);
	}

	void InitState ()
	{
		specialLevel = SpecialLevelManager.Instance.GetSpecialLevel(id);

		if (SecurePlayerPrefs.HasKey (keyLevelState)) {
			currentState = (State)(int.Parse(SecurePlayerPrefs.GetString (keyLevelState, Serializer.PKey)));
		}

		// Only Locked, which is also the default when nothing is saved, is re-evaluated here, and
		// enough stars move it to FirstPlay. Other saved states are kept unchanged.
		if((int)currentState == 0)
		{
			starsCount = 0;
			starsCount += SaveManager.GetTotalStarsCount();
			if (starsCount < specialLevel.StarsToUnlock)
			{
				currentState = State.Locked;
			}else{
				currentState = State.FirstPlay;
			}

			SecurePlayerPrefs.SetString(keyLevelState, ((int)currentState).ToString(), Serializer.PKey);
			PlayerPrefs.Save ();
		}

	}

	/// <summary>
	/// Toggles the renderers and 2D colliders of the whole subtree instead of deactivating objects,
	/// so hidden groups stay active but cannot be seen or touched.
	/// </summary>
	void SetVisibleChildren(Transform t, bool value)
	{
		Renderer[] rends = t.GetComponentsInChildren<Renderer> ();
		Collider2D[] cols = t.GetComponentsInChildren<Collider2D> ();

		foreach(Renderer r in rends)
		{
			r.enabled = value;
		}

		foreach(Collider2D c in cols)
		{
			c.enabled = value;
		}
	}
}
