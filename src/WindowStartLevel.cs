/*
 * Fills the regular level start window whenever an event shows it by its own name. It rebuilds the
 * goal list with a leading score element and the tool list from ProgressManager's current level
 * data, reports standings, and sets a numbered title and a goal description.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using CatlikeCoding.TextBox;
using BindingsExample;

public class WindowStartLevel : MonoBehaviour
{
	public List<GUIGoalItem> goalItems;

	private GameObject scorePrefab;

	/// <summary>
	/// Fields marked this way are checked in Start by CheckComponentFields.
	/// </summary>
	[RequiredValue]
	public string WindowName;

	[RequiredValue]
	public string levelTitlelanguageKey;

	[RequiredValue]
	public TextBox tbLevelName;

	[RequiredValue]
	public TextBox tbLevelDescription;

	[RequiredValue]
	public GameObject spGoals;

	[RequiredValue]
	public GameObject spTools;

	[RequiredValue]
	public GameObject ToolElementPrefab;

	[RequiredValue]
	public GameObject GoalElementPrefab;

	[RequiredValue]
	public GameObject ScoreElementPrefab;

	private Vector3 TempToolScale = new Vector3 (1.4f, 1.4f, 1f);

	#region Инструменты

	void UpdateTools()
	{
		// Old tool elements are removed before the new ones are bound at scale 1.5.
		spTools.DestroyAllChildren();
		
		BinderUtil.CreateElements<ToolElement> (spTools, ToolElementPrefab, ProgressManager.Instance.LevelDataXML.Tools, new Vector3(1.5f, 1.5f, 1.5f));
	}
	#endregion


	#region Цели

	void UpdateGoals()
	{
		en_GameModes curmode = ProgressManager.Instance.LevelDataXML.GameModes [0].GameMode;

		// Replaces all goal children with one score element, then adds the goal elements after it.
		spGoals.ReplaceChildren(ScoreElementPrefab).GetComponent<WindowStartLevel_ScoreElement>().SetBinding(ProgressManager.Instance.LevelDataXML.Score);

        BinderUtil.CreateElements<WindowStartLevel_GoalElement>(spGoals, GoalElementPrefab, ProgressManager.Instance.LevelDataXML.Goals, Vector3.one);
	}
	#endregion



	void Start ()
	{
        UnityObjectExtensions.CheckComponentFields(this);
		// The show handler is subscribed here rather than in Awake, so a show event raised before
		// Start does not fill the window.
		EventManager.onShowGUIWindow += HandleonShowGUIWindow;
	}

	void OnDestroy(){
		EventManager.onShowGUIWindow -= HandleonShowGUIWindow;
	}

	public void UpdateWindow()
	{
        UpdateGoals();
		UpdateTools();

		// The Default world reports standings under LEVELS, and any other world id is used as it
		// is.
		string worldId = WorldMapScene.LastWorldId == "Default" ? "LEVELS" : WorldMapScene.LastWorldId;

		EventManager.Instance.OnUpdateStandings(worldId, ProgressManager.Instance.CurrentLevel.Points, ProgressManager.Instance.CurrentLevel.Id, gameObject.name);

		// The title is the localized label, a space and the level's order number in its world; for
		// example, label Level and order 7 give Level 7.
		string levelText = ProgressManager.Instance.GetLanguageValue(levelTitlelanguageKey, true) + " " + LevelsManager.GetLevelOrderNumber(WorldMapScene.LastWorldId, ProgressManager.Instance.CurrentLevel.Id);
		FontManager.Instance.SetTextBoxWithText(tbLevelName, levelText, FontManager.Style.NORMAL);

		FontManager.Instance.SetTextBoxWithKey(tbLevelDescription, GetDescriptionKey(ProgressManager.Instance.LevelDataXML), FontManager.Style.NORMAL);
	}

	private string GetDescriptionKey(LevelDataXML level)
	{
		var xml = ProgressManager.Instance.GameElementsXml;

		// Uses the first mode's info, or the Mixed entry when the level has more than one mode.
		// First throws if no entry matches.
		GameplayModeInfoXml gameplay = xml.GameplayModesInfo.First(s => level.GameModes[0].GameMode == s.Mode);

		if(level.GameModes.Length > 1)
		{
			gameplay = xml.GameplayModesInfo.First(s => en_GameModes.Mixed == s.Mode);
		}

		return gameplay.GoalLocalizationKey;
	}


	void HandleonShowGUIWindow(string element,string elementName, bool showAnother)
	{
		if(elementName.Equals(WindowName))
		{
			UpdateWindow();
		}
	}
}
