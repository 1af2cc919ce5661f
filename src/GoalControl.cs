/*
 * Shows one level goal as a points counter plus a completed badge. Start subscribes to
 * goal-update, GUI-reset and orientation events, captures the base scale, clears the text, and
 * then LoadData reads goal slot goalNameNumber (1-based) from the level data. It sets the
 * separator before the points so the text reads like "0/10". Goal values, whether from the event
 * or pulled from Gameplay by UpdateGoal, go through OnUpdateGoal into CurrentPoints and then
 * CheckConditionsComplete, which toggles the badge once each time the limit is crossed. OnDestroy
 * removes the same three handlers.
 */
using System;
using UnityEngine;
using System.Collections;

public class GoalControl : MonoBehaviour
{	
	//Controls the Goal window
	#region Fields
	
	public en_ItemsTypes goalType;
	/// <summary>
	/// The setter rebuilds the counter text from the current points, a slash when SeparatorPoints
	/// is on, and the limit when LimitPoints is not negative; for example 3 points, separator on
	/// and limit 10 give "3/10".
	/// </summary>
	public int CurrentPoints
	{
		get
		{
			return currentPoints;
		}
		set	
		{
			currentPoints = value;

			string goalCount = "";
			
			goalCount = currentPoints.ToString();
			
			if (SeparatorPoints)
			{
				goalCount += "/";	
			}
			
			if (LimitPoints >= 0)
			{
				goalCount += limitPoints;
			}
			
			SetGoalCount(goalCount);
		}
		
	}
	public bool SeparatorPoints
	{
		get;
		set;
	}
	
	public int LimitPoints
	{
		get
		{
			return limitPoints;
		}
		set
		{
			limitPoints = value;
			
			string goalCount = "";
			
			// Unlike the CurrentPoints setter, a negative current value is shown as "0" here, so
			// -2 points with limit 5 give "0/5".
			goalCount = currentPoints >= 0 ? currentPoints.ToString() : "0";

			if (SeparatorPoints)
			{
				goalCount += "/";	
			}
			
			if (LimitPoints >= 0)
			{
				goalCount += limitPoints;
			}
			
			SetGoalCount(goalCount);
		}
	}
	#endregion
	
	#region Components
	
	public GameObject goalGO;
	public GameObject goalCompletedGO;

	/// <summary>
	/// Records whether the badge has been triggered, so CheckConditionsComplete reacts only when
	/// the points cross the limit and not on every update.
	/// </summary>
	private bool goalCompleted = false;
	
	public ParticleSystem goalCompletedParticle;
	public CatlikeCoding.TextBox.TextBox currentPointsGO;  //объявляем объект = текст 
	private int currentPoints;	
	
	public bool isPopping;
	/// <summary>
	/// Seconds that ShowGoalCompleted waits after starting the particle before it shows the badge.
	/// </summary>
	float delayToAppearGoalCompletedGO = 0.3f;
	
	#endregion
	
	//Reference
	public Gameplay gameplay;
	
	//Goal number for Internal System
	public int goalNameNumber = 1;
	
	private int limitPoints;
	
	private en_GameModes currentMode;

	/// <summary>
	/// Scale that PopUp tweens from and back to; it stays Vector3.zero until Start sets it.
	/// </summary>
	private Vector3 initialScale;
	
	void Start()
	{
		EventManager.onScreenOrientationChange += EventManager_onScreenOrientationChange;
		//Reference
		gameplay = FindObjectOfType<Gameplay>();
	
		//Register
		EventManager.onUpdateGoal += OnUpdateGoal;
		
		EventManager.onResetGUIElement += OnResetGUIElement;
		
		//Get Skin Style
		int skinStyle = ((int)ProgressManager.Instance.CurrentLevel.Id / 20) + 1;
		
		//Set Skin Style
		if (skinStyle > 5)
		{
			skinStyle = 5;
		}

		// Captured once before any pop, so repeated pops return to this size instead of growing
		// each time.
		initialScale = goalGO.transform.localScale;

		// Clears the badge, separator and text before LoadData fills them for this level.
		ResetGUIElements();
		
		LoadData();
	}

	void EventManager_onScreenOrientationChange (ScreenOrientation orientation)
	{
		UpdateGoal();
	}

	#region OnDestroy
	
	//Unregister
	void OnDestroy()
	{
		EventManager.onScreenOrientationChange -= EventManager_onScreenOrientationChange;
		EventManager.onUpdateGoal -= OnUpdateGoal;
		
		EventManager.onResetGUIElement -= OnResetGUIElement;
	}
	
	#endregion

	#region Pop Up

	public void PopUp()
	{
		SoundManager.Instance.PlayOneSound("popup", 0.4f);
		isPopping = true;
		
		Holoville.HOTween.TweenParms tp = new Holoville.HOTween.TweenParms();
		// Grows to 1.5 times the base scale over 0.2 s; the second tween waits those 0.2 s and
		// then shrinks back.
		tp.Prop("localScale", initialScale * 1.5f);
		tp.Ease(Holoville.HOTween.EaseType.EaseOutBack);
		Holoville.HOTween.HOTween.To(goalGO.transform, 0.2f, tp);
		
		Holoville.HOTween.TweenParms tpback = new Holoville.HOTween.TweenParms();
		tpback.Prop("localScale", initialScale);
		tpback.Delay(0.2f);
		tpback.Ease(Holoville.HOTween.EaseType.EaseOutBack);
		Holoville.HOTween.HOTween.To(goalGO.transform, 0.2f, tpback);
		// isPopping is cleared after 0.2 s, while the shrink tween is still running.
		StartCoroutine(PopDown());
	}
	
	IEnumerator PopDown()
	{
		yield return new WaitForSeconds(0.2f);		
		isPopping = false;
	}


	#endregion

	#region LoadData

	/***************************************
	/* Method: LoadData
	/* Obs.: Load all information about the Goal
	/* 
	/***************************************/
	
	void LoadData()
	{
		//Saves in a local variable the amount of goals existentes in the levels
		int goalsAmount = ProgressManager.Instance.LevelDataXML.Goals.Length;
		
		//if the goal number is smaller or equals to the total amout of goals, initialize the Goal
		if(goalNameNumber <= goalsAmount)
		{
			// The mode comes only from the first game-mode entry of the level data.
			currentMode = ProgressManager.Instance.LevelDataXML.GameModes[0].GameMode;
			
			goalCompletedGO.SetActive(false);
			
			// Must be set before CurrentPoints and LimitPoints, whose setters build the text, or
			// the slash would be missing.
			SeparatorPoints = true;
			
			
			if (currentMode == en_GameModes.Robber)
			{
				// With the counter inactive, SetGoalCount skips every write, so Robber levels show
				// no number.
				currentPointsGO.gameObject.SetActive(false);
			}
			else
			{
				currentPointsGO.gameObject.SetActive(true);
			}

			// At this point the text uses the old limit value; the LimitPoints assignment below
			// rewrites it with the real one.
			CurrentPoints = 0;
			
			goalType = ProgressManager.Instance.LevelDataXML.Goals[goalNameNumber - 1].Type;
			LimitPoints = ProgressManager.Instance.LevelDataXML.Goals[goalNameNumber - 1].Limit;
		}
		
		else
		{
			//Hide it, in case is necessary
			gameObject.SetActive(false);	
		}
	}
	#endregion
	
	#region OnUpdateGoal
	/// <summary>
	/// Only updates for this goal's item type are applied; others are ignored.
	/// </summary>
	private void OnUpdateGoal(en_ItemsTypes itemType, int newValue)
	{
		//the same goal has been updated, update it
		if(itemType.Equals(goalType))
		{
			CurrentPoints = newValue;
			CheckConditionsComplete();
		}
	}

	/***************************************
	/* Method: UpdateGoal
	/* Obs.: Called when the Goal needs to be updated
	/* 
	/***************************************/
	public void UpdateGoal()
	{
		//First check if the reference is correctly seted
		if(gameplay.GoalsAmount.Count >= goalNameNumber)
		{
			//Update the Goal
			OnUpdateGoal(goalType, gameplay.GoalsAmount[goalNameNumber - 1]);
		}
	}
	#endregion
	
	#region OnResetGUIElement
	private void OnResetGUIElement(string elementName)
	{
		// The reset request names the element by the enum name of the goal type.
		if(elementName.Equals(goalType.ToString()))
		{
			ResetGUIElements();
		}
	}
	
	//should be called in the constructor and restart
	private void ResetGUIElements()
	{
		goalCompletedGO.SetActive(false);

		// Turns the separator off, so any later text lacks the slash until LoadData turns it on
		// again.
		SeparatorPoints = false;

		SetGoalCount(string.Empty);
	}
	#endregion

	private void CheckConditionsComplete()
	{
		if (CurrentPoints >= LimitPoints && goalCompleted == false)
		{
			goalCompleted = true;

			// A coroutine cannot start on an inactive object. In Robber mode completion is
			// recorded but the badge is never shown.
			if (gameObject.activeInHierarchy && currentMode != en_GameModes.Robber)
			{
				StartCoroutine(ShowGoalCompleted(delayToAppearGoalCompletedGO));
			}
		}

		// Falling back below the limit hides the badge and clears the flag, so reaching the limit
		// again shows it again.
		if (CurrentPoints < LimitPoints && goalCompleted == true)
		{
			goalCompleted = false;
			goalCompletedGO.SetActive(false);
		}
	}


	IEnumerator ShowGoalCompleted(float delay)
	{

		if (goalCompletedParticle != null)
		{
			goalCompletedParticle.Play();
		}


		// Waits by adding frame times until the delay is reached, so with the 0.3 s default the
		// badge appears on the first frame after 0.3 s.
		float timer = 0;
		while(timer < delay)
		{
			yield return 0;
			timer += Time.deltaTime;
		}
		goalCompletedGO.SetActive(true);
		if(goalCompletedGO.renderer != null)
		{
			goalCompletedGO.renderer.enabled = true;				
		}	
	}
	
	/// <summary>
	/// Only direct children get the layer; deeper descendants keep theirs.
	/// </summary>
	private void SetLayerForChildren(GameObject obj, int layer)
	{
		for(int i=0; i < obj.transform.childCount; i++)
		{
			obj.transform.GetChild(i).gameObject.layer = layer;	
		}
	}

	private void SetGoalCount(string text)
	{
		// Text is written only while the counter's GameObject is active in the hierarchy.
		if (currentPointsGO.gameObject.activeInHierarchy)
		{
			FontManager.Instance.SetTextBoxWithText(currentPointsGO, text , FontManager.Style.NORMAL, 0);
		}
	}
}
