/*
 * Fills the special-level finish window when it is shown. It keeps the better of the saved and
 * current score, reports standings, sends analytics, and tallies excavation bonuses into coins,
 * lives and per-tool counts. After that, Update cycles the tool icon and count through
 * collectedTools every two seconds.
 */
using UnityEngine;
using CatlikeCoding.TextBox;

public class WindowSpecialLevelFinishLevel : MonoBehaviour {

	[System.Serializable]
	public struct CollectedTool
	{
		/// <summary>
		/// Recomputed on every show of the window.
		/// </summary>
		public int Amount { get; set; }
		public Sprite sprite;
	}
	
	private const string windowName = "WindowSpecialLevelFinish";

	public TextBox textBoxScore;
	public TextBox textBoxHighScore;

	public TextBox textBoxCoinsAmount;
	public TextBox textBoxLivesAmount;

	public TextBox textBoxToolsAmount;

	public string id;

	public CollectedTool[] collectedTools;
	public SpriteRenderer toolIcon;

	private bool initialized;
	private float deltaTime;

	private int index;
	/// <summary>
	/// Seconds each tool stays shown before the next one.
	/// </summary>
	private float timeToChange = 2f;

	void Awake(){
		EventManager.onShowGUIWindow += HandleonShowGUIWindow;
	}

	void OnDestroy(){
		EventManager.onShowGUIWindow -= HandleonShowGUIWindow;
	}

	void HandleonShowGUIWindow(string element,string elementName, bool showAnother)
	{
		if(elementName.Equals(windowName))
		{  
			UpdateScores();
		}
	}

	void UpdateScores ()
	{
		Level level = ElementManager.Instance.Get<Level>(en_Element.LevelMain.ToString());
		int curScore = level.gameplay.CurrentScore;

        FontManager.Instance.SetTextBoxWithText(textBoxScore, curScore.ToString(), FontManager.Style.PREMIUM);

		LocalProgressLevelXML progress = SaveManager.GetSpecialLevelProgress (id);

		int currentPoints = 0;
		int highScore = 0;

		// Действительно ли вообще уже начали играть этот уровень?
		if(progress != null)
		{
			currentPoints = progress.Points;
		}

		// The saved points are kept only when they are non-zero and not below the current score.
		// Saved 1200 with score 900 keeps 1200, and saved 0 takes the score.
		if(curScore > currentPoints  || currentPoints == 0)
		{
			highScore = curScore;
		}
		else {
			highScore = currentPoints;
		}

		// A level with no saved progress gets a new record before the high score is written.
		if (progress == null)
			progress = new LocalProgressLevelXML(1, 0, 0, 0, id);
		progress.Points = highScore;
		SaveManager.UpdateSpecialLevel(id, progress);


		FontManager.Instance.SetTextBoxWithText(textBoxHighScore, highScore.ToString(), FontManager.Style.PREMIUM);

		EventManager.Instance.OnUpdateStandings(id, curScore, 1, windowName);

		GameplayExcavation excavation = level.GetGameMode<GameplayExcavation> (en_GameModes.Excavation);

		int coinsCount = 0;
		int livesCount = 0;

		// Инструменты
		for (int i = 0; i < collectedTools.Length; i++)
		{
			// Counts are cleared first because the array persists between shows. Array elements
			// are changed in place, so the struct writes stick.
			collectedTools[i].Amount = 0;
		}
		foreach (GameplayExcavation.Bonus bonus in excavation.bonuses) {
			switch(bonus.bonusType) {
				case ExcavationBonus.BonusType.Coin: 
					coinsCount += bonus.amount;
					break;
				case ExcavationBonus.BonusType.Life: 
					livesCount += bonus.amount;
					break;
				case ExcavationBonus.BonusType.Spyglass:
				case ExcavationBonus.BonusType.Whip:
				case ExcavationBonus.BonusType.Shovel:
				case ExcavationBonus.BonusType.MagicScroll:
				case ExcavationBonus.BonusType.Dynamite:
				case ExcavationBonus.BonusType.Compass:
					// The slot is the bonus enum value minus one, so the enum order must line up
					// with collectedTools, while Compass always goes to slot 5.
					if (bonus.bonusType != ExcavationBonus.BonusType.Compass)
					{
						collectedTools[(int)bonus.bonusType - 1].Amount += bonus.amount;
					} else {
						collectedTools[5].Amount += bonus.amount;
					}
					AnalyticsGlobalScript.SendEvent(AnalyticsCategory.Tools, AnalyticsAction.Won, bonus.bonusType.ToString(), bonus.amount);
					break;
			}
		}
		AnalyticsGlobalScript.SendEvent(AnalyticsCategory.Lifes, AnalyticsAction.Won, livesCount);

		// Награда
		FontManager.Instance.SetTextBoxWithText(textBoxCoinsAmount, coinsCount.ToString(), FontManager.Style.NORMAL);
		FontManager.Instance.SetTextBoxWithText(textBoxLivesAmount, livesCount.ToString(), FontManager.Style.NORMAL);

		// Restarts the cycle at the first tool and lets Update begin switching.
		index = 0;
		SetTool();
		initialized = true;

		AnalyticsGlobalScript.SendLevelResult(en_LevelResult.Won, level.gameplay, excavation.destroyedRows);
	}

	void Update () {
		if(initialized)
		{
			deltaTime += Time.deltaTime;
			if(deltaTime >= timeToChange)
			{
				deltaTime = 0;
				index ++;
				// Wraps to 0 after the last tool; with 6 tools, index 5 is followed by 0.
				if(index >= collectedTools.Length)
				{
					index = 0;
				}
				SetTool();
			}
		}
	}

	void SetTool ()
	{
		FontManager.Instance.SetTextBoxWithText(textBoxToolsAmount, collectedTools[index].Amount.ToString(), FontManager.Style.NORMAL);
		toolIcon.sprite = collectedTools[index].sprite;
	}
}
