/*
 * Runs scene changes in the background behind a loading background and progress bar, and fits that
 * background to screen orientation. LoadLevel sends an analytics screen event, records the level
 * name, hides GUI windows unless this is the boot load, and starts an asynchronous load. Update
 * then polls that load each frame, moving the bar and, once it finishes, hiding windows and the
 * background and clearing touch loading state. FirstScene starts the boot load with an ad. Awake
 * subscribes to orientation events and OnDestroy unsubscribes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Scene loader.
/// </summary>
public class SceneLoader : MonoBehaviour
{
	public GameObject background;
	
	private AsyncOperation async = null; // When assigned, load is in progress.
	public Transform progressBar;
	
	private bool firstStart;
	/// <summary>
	/// Stays true until the first load completes, so Update does not force the background on during
	/// the boot load.
	/// </summary>
	private bool startGame = true;

	/// <summary>
	/// Set by LoadLevel and cleared in Update when the load finishes; Update only does loading work
	/// while it is true.
	/// </summary>
	private bool startSwitching;
	
	private static Dictionary<string,int> ui;

	public string LastLevelName { get; set; }

	private float landScale = 4.4f;
	private float portScale = 2.4f;
	private float landPos = 50f;
	private float portPos = 40f;


	private void Awake()
	{
		EventManager.onScreenOrientationChange += HandleonScreenOrientationChange;
	}

	void HandleonScreenOrientationChange (ScreenOrientation orientation)
	{
		// Only ScreenOrientation.Landscape gets scale 4.4 and y 50; every other value gets scale
		// 2.4 and y 40, with z at -40 in both cases.
		if (orientation == ScreenOrientation.Landscape)
		{
			background.transform.localScale = new Vector3(landScale, landScale, 1);
			background.transform.localPosition = new Vector3(0, landPos, - 40);
		}
		else
		{
			background.transform.localScale = new Vector3(portScale, portScale, 1);
			background.transform.localPosition = new Vector3(0, portPos, - 40);
		}
	}

	private void OnDestroy()
	{
        EventManager.onScreenOrientationChange -= HandleonScreenOrientationChange;
	}

	// Use this for initialization
	void Start ()
	{
		SetProgressBarScale(0f);
		// The handler only runs on orientation changes, so the current orientation is applied once
		// here.
		HandleonScreenOrientationChange(OrientationManager.Instance.CurrentOrientation);
    }

    // Update is called once per frame
    void Update ()
	{
		if (startSwitching)
		{
			if (!startGame)
			{
				background.SetActive(true);
			}

			// async is null before a load starts and after Update finishes it.
			if (async != null)
			{
				SetProgressBarScale(async.progress);
			}

			if (async != null && async.isDone)
			{

				startGame = false;
				startSwitching = false;
				// WindowMain is hidden only if it is showing, but WindowSmall is always hidden.
				if (GUIMovableScript.windowMainIsShow)
				{
					EventManager.Instance.OnHideGUIWindow ("WindowMain", string.Empty);
				}
				EventManager.Instance.OnHideGUIWindow("WindowSmall", string.Empty);
				TouchManager.loadingLevel = false;

				TouchManager.currentWindow = string.Empty;
				background.SetActive (false);
				EventManager.Instance.OnShadowHide();
				// Clearing async stops further progress updates until the next LoadLevel.
				async = null;
			}
		}
	}

    private void LogScreen(string levelName)
    {
        bool hasFacebook = FacebookManager.hasFacebookConnected;
        int totalStarsCount = SaveManager.GetTotalStarsCount();
        int daysSinceStart = FacebookManager.daysSinceStart;
        int totalCompletedLevelsCount = SaveManager.GetTotalCompletedLevelsCount();

        // Scene names not listed here send no event.
        switch (levelName)
        {
            case "MainMenuScene":
                AnalyticsGlobalScript.SendLogScreenEvent(AnalyticsScreen.MainMenu, hasFacebook, daysSinceStart, totalStarsCount, totalCompletedLevelsCount);
                break;
            case "WorldChooser":
                AnalyticsGlobalScript.SendLogScreenEvent(AnalyticsScreen.WorldChooser, hasFacebook, daysSinceStart, totalStarsCount, totalCompletedLevelsCount);
                break;
            case "WorldMapScene":
                AnalyticsGlobalScript.SendLogScreenEvent(AnalyticsScreen.WorldMap, hasFacebook, daysSinceStart, totalStarsCount, totalCompletedLevelsCount);
                break;
            case "island_1":
                // A non-empty special level id takes priority over the last world id.
                string worldId = (!string.IsNullOrEmpty(SpecialLevelManager.CurrentLevelId)) ? SpecialLevelManager.CurrentLevelId : WorldMapScene.LastWorldId;
                AnalyticsGlobalScript.SendLogScreenLevel(worldId
                    , ProgressManager.Instance.CurrentLevel.Id
                    , hasFacebook, daysSinceStart, totalStarsCount, totalCompletedLevelsCount, false);
                break;
        }
    }

	public void FirstScene()
	{
		firstStart = true;
		AppManager.Instance.adsManager.PlayAds(en_AdPlacementType.Bootscreen);
		StartCoroutine(LoadLevel("MainMenuScene"));
	}
	
	/// <summary>
	/// Writes progress into the bar's local y, so an async progress of 0.5 sets y to 0.5.
	/// </summary>
	private void SetProgressBarScale(float progress)
	{
		Vector3 position = progressBar.localPosition;
		position.y = progress;
		
		progressBar.localPosition = position;
	}
	
	public IEnumerator LoadLevel(string levelName)
	{
        this.LogScreen(levelName);

		this.LastLevelName = levelName;
		startSwitching = true;
		// On the boot load, FirstScene has already shown an ad, so the GUI cleanup and background
		// display are skipped.
		if (!firstStart)
		{
			SetProgressBarScale(0f);
			background.SetActive(true);
			
			TouchManager.Instance.previousWindow = "empty";
			TouchManager.loadingLevel = true;
			TouchManager.Instance.currentUseItem.DuringUseTool = false;
			EventManager.Instance.OnHideGUIWindow ("WindowMain", string.Empty);
			EventManager.Instance.OnHideGUIWindow("WindowSmall", string.Empty);
			EventManager.Instance.OnHideGUIElement("SkipButton");
			EventManager.Instance.OnShadowHide ();
		}
		#region First scene
		if (firstStart)
		{
			firstStart = false; 
		}
		#endregion	
		async = Application.LoadLevelAsync(levelName);
		yield return async;
	}
}
