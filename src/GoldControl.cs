/*
 * Displays the player's gold and, on the listed map scenes, animates a rise from the last shown
 * amount to the saved amount. UpdateData compares the saved PrevGold with Gold; when gold has
 * grown, it shows the old value and marks an animation as pending. Update starts that animation
 * once the top-right panel is shown. It stores and saves PrevGold, then spawns seven coin prefabs.
 * CountPlus and LastCountPlus step the shown value toward Gold.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GoldControl : MonoBehaviour
{
	public CatlikeCoding.TextBox.TextBox goldCounterGO;

	public GameObject coinPrefabLand;
	public GameObject coinPrefabPort;

	private int goldNumberValue;

	bool initialized = false;
	
	int deltaGold;

	bool isRightScene = false;

	bool isPopping = false;
	GameObject coinIcon;

	/// <summary>
	/// Scenes where Update may run the coin animation; CheckScene tests the loaded scene name
	/// against this list.
	/// </summary>
	List<string> scenes = new List<string>() {
		"WorldChooser",
		"WorldMapScene"
	};

	Vector3 initialScale;

	/// <summary>
	/// False while an increase from PrevGold to Gold is waiting to be animated.
	/// </summary>
	bool calculated = true;

	public int GoldNumberValue
	{
		get
		{
			return goldNumberValue;
		}
		set
		{
			goldNumberValue = value;
			SetGold(goldNumberValue.ToString());
		}
	}

	public bool Initialized
	{
		get
		{
			return initialized;
		}
	}
	
	void Awake()
	{
		// Subscribed in Awake rather than Start, so gold updates raised before Start still reach
		// this object.
		EventManager.onGoldUpdated += OnGoldUpdated;
	}
	
	void Start()
	{
		coinPrefabLand = ResourcesLoader.Load("Prefabs/GUI/CoinLand") as GameObject;
		coinPrefabPort = ResourcesLoader.Load("Prefabs/GUI/CoinPort") as GameObject;

		UpdateData();

		CheckScene();

		initialized = true;
	}

	void OnDestroy()
	{
		EventManager.onGoldUpdated -= OnGoldUpdated;
	}

	public void UpdateData()
	{
		if (name == "CoinIcon")
		{
			GoldNumberValue = ProgressManager.Instance.PlayerDataXml.Gold;
		}

		// A zero PrevGold counts as no earlier value, so the counter jumps straight to Gold and
		// PrevGold is brought level with it.
		if (ProgressManager.Instance.PlayerDataXml.PrevGold != 0 && ProgressManager.Instance.PlayerDataXml.PrevGold < ProgressManager.Instance.PlayerDataXml.Gold)
		{
			GoldNumberValue = ProgressManager.Instance.PlayerDataXml.PrevGold;
			calculated = false;
		}
		else
		{
			GoldNumberValue = ProgressManager.Instance.PlayerDataXml.Gold;
			ProgressManager.Instance.PlayerDataXml.PrevGold = ProgressManager.Instance.PlayerDataXml.Gold;
		}

	}
	private void OnGoldUpdated()
	{
		UpdateData();
	}

	void OnLevelWasLoaded(int level)
	{
		CheckScene();
	}

	void CheckScene()
	{
		isRightScene = scenes.Contains(Application.loadedLevelName);
	}

	void Update()
	{
		// The animation waits for the right scene, a pending increase, the top-right panel being
		// shown and the loaded coin prefab.
		if (isRightScene == true && calculated == false 
		    	&& ProgressManager.Instance.PlayerDataXml.PrevGold < ProgressManager.Instance.PlayerDataXml.Gold 
		    		&& ElementManager.Instance.Get<GUIMovableScript>("PanelTopRight").objectShowed == true
		    	&& coinPrefabLand != null)
		{
			GoldNumberValue = ProgressManager.Instance.PlayerDataXml.PrevGold;

			deltaGold = ProgressManager.Instance.PlayerDataXml.Gold - ProgressManager.Instance.PlayerDataXml.PrevGold;
			// PrevGold is saved before the coins appear, so a later UpdateData finds no pending
			// increase and does not repeat the animation.
			ProgressManager.Instance.PlayerDataXml.PrevGold = ProgressManager.Instance.PlayerDataXml.Gold;
			ProgressManager.Instance.PlayerDataXml.Save();

			StartCoroutine(CalculateCoin(GoldNumberValue, ProgressManager.Instance.PlayerDataXml.Gold));
			calculated = true;
		}
	}

	IEnumerator CalculateCoin(int valueStart, int valueEnd)
	{
		// Six coins are spawned 0.2 s apart, followed by a seventh named "lastCoin". The prefab
		// chosen depends on whether the GUI camera's culling mask equals 40960.
		for (int i = 0; i < 6; i++)
		{
			yield return new WaitForSeconds(0.2f);
			if (GameObject.FindWithTag("GUICamera").camera.cullingMask == 40960)
			{
				Instantiate(coinPrefabPort);
			}
			else
			{
				Instantiate(coinPrefabLand);
			}
		}

		GameObject lastCoin;
		if (GameObject.FindWithTag("GUICamera").camera.cullingMask == 40960)
		{
			lastCoin = Instantiate(coinPrefabPort) as GameObject;
		}
		else
		{
			lastCoin = Instantiate(coinPrefabLand) as GameObject;
		}
		lastCoin.name = "lastCoin";

	}

	public void CountPlus()
	{
		// Adds a sixth of the increase, at least 1, unless that would reach Gold, in which case it
		// adds exactly the remainder. With 100 shown, Gold 130 and delta 30, each step adds 5, and
		// at 125 the step becomes 130 - 125. With delta 4 each step adds 1.
		GoldNumberValue += GoldNumberValue + ( deltaGold / 6 ) < ProgressManager.Instance.PlayerDataXml.Gold ?  deltaGold / 6 > 0 ? deltaGold / 6 : 1 : ProgressManager.Instance.PlayerDataXml.Gold - GoldNumberValue;
		SetGold(GoldNumberValue.ToString());
	}

	public void LastCountPlus()
	{
		// Sets the shown value to exactly Gold, whatever the earlier steps reached.
		GoldNumberValue += ProgressManager.Instance.PlayerDataXml.Gold - GoldNumberValue;
		SetGold(GoldNumberValue.ToString());
	}

	public void PopUp()
	{
		coinIcon = GameObject.Find("CoinIconP");

		// The fixed scale has a negative x, so the tweens keep the icon mirrored while they scale
		// it by 1.1 and back.
		initialScale = new Vector3(-0.86f, 0.86f, 0.86f);

		isPopping = true;
		
		Holoville.HOTween.TweenParms popUpParms = new Holoville.HOTween.TweenParms();
		popUpParms.Prop("localScale", initialScale * 1.1f);
		popUpParms.Ease(Holoville.HOTween.EaseType.EaseOutBack);
		Holoville.HOTween.HOTween.To(coinIcon.transform, 0.2f, popUpParms);
		
		Holoville.HOTween.TweenParms popBackParms = new Holoville.HOTween.TweenParms();
		popBackParms.Prop("localScale", initialScale);
		popBackParms.Delay(0.2f);
		popBackParms.Ease(Holoville.HOTween.EaseType.EaseOutBack);
		Holoville.HOTween.HOTween.To(coinIcon.transform, 0.2f, popBackParms);
		StartCoroutine(PopDown());
	}
	
	IEnumerator PopDown()
	{
		yield return new WaitForSeconds(0.2f);		
		isPopping = false;
	}

	private void SetGold(string text)
	{
		FontManager.Instance.SetTextBoxWithText(goldCounterGO, text , FontManager.Style.NORMAL, 0);
	}
}
