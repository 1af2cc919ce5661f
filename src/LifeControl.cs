using UnityEngine;
using CatlikeCoding.TextBox;

public class LifeControl : MonoBehaviour
{
	//Components
	public TextBox timer;
	public TextBox livesCount;
	public ParticleSystem LostLife;

	//Reference
	public GameObject animatorOB;

	//Animator
	private Animator animatorLife;

	private int heartsNumberValue;
	
	public int HeartsNumberValue
	{
		get
		{
			return heartsNumberValue;
		}
		set
		{
			heartsNumberValue = value;
		}
	}
	
	bool initialized = false;
	
	public bool Initialized
	{
		get
		{
			return initialized;
		}
	}
	
	#region RegisterMethods

	/***************************************
	/* Method: Awake
	/* Obs.: Called when the class is populated
	/* 
	/***************************************/
	void Awake()
	{
		//Register Events
		EventManager.onLifesUpdated += OnLifesUpdated;
		EventManager.onLifeCounterChanged += OnLifeCounterChanged;

		SetAnimator();
	}
	
	#endregion
	
	/***************************************
	/* Method: Start
	/* Obs.: Called after the Awake method on when the game starts
	/* 
	/***************************************/
	void Start()
	{
		if (Init())
		{
			SetAnimator();

			UpdateData();
			
			HideCounter(); 
			
			initialized = true;
		}

		SetLivesCount(ProgressManager.Instance.PlayerDataXml.Lifes + "");
	}
	
	void OnEnable()
	{
		OnLifesUpdated();
	}
	
	/***************************************
	/* Method: OnDestroy
	/* Obs.: Called when the level restart or the game finishes
	/* 
	/***************************************/
	void OnDestroy()
	{
		//Unregister Events
		EventManager.onLifesUpdated -= OnLifesUpdated;
		EventManager.onLifeCounterChanged -= OnLifeCounterChanged;
	}

	private void SetAnimator()
	{
		if (animatorOB.activeInHierarchy)
		{
			if (animatorLife == null)
			{
				animatorLife = animatorOB.GetComponent<Animator>();
			}
			if (animatorLife != null)
			{
				if (ProgressManager.Instance.PlayerDataXml.Lifes >= 3)
				{
					animatorLife.SetBool("HealthLow", false);
				}
				else
				{
					animatorLife.SetBool("HealthLow", true);
				}
			}
		}
	}

	

	/***************************************
	/* Method: Init
	/* Obs.: Init all the data 
	/* 
	/***************************************/
	bool Init()
	{
		if(timer == null)
		{
			return false;
		}

		return true;
	}
	
	/***************************************
	/* Method: UpdateData
	/* Obs.: Update when a life has been lost or the amount restarted 
	/* 
	/***************************************/
	void UpdateData()
	{
		HeartsNumberValue = ProgressManager.Instance.PlayerDataXml.Lifes;

		SetAnimator();

	}
	
	
	/***************************************
	/* Method: OnLifesUpdated
	/* Obs.: Called when the lifes has been updated
	/* 
	/***************************************/
	void OnLifesUpdated()
	{
		//Update Data
		UpdateData();
		
		if(ProgressManager.Instance.PlayerDataXml.Lifes >= 5)
		{
			HideCounter();
		}

		if(!ProgressManager.Instance.LostLife)
		{
			SetLivesCount(ProgressManager.Instance.PlayerDataXml.Lifes + "");
		}
		
		//If is losted a live
		if(ProgressManager.Instance.LostLife && this.gameObject.activeSelf)
		{
			SetLivesCount(ProgressManager.Instance.PlayerDataXml.Lifes + "");
			
			//Update the amout of Hearts
			HeartsNumberValue = ProgressManager.Instance.PlayerDataXml.Lifes;
			
			//Play a sound 
			SoundManager.Instance.PlayOneSound("lifelost");
			
			//Play a particle
			LostLife.Play();
			
			//reset the trigger
			ProgressManager.Instance.LostLife = false;
		}
	}

	#region Timers
	private void HideCounter()
	{
		//Set the counter
		SetTimers(string.Empty);
	}
	
	private void ShowCounter(int hours, int minutes, int seconds)
	{
		string timerText = string.Empty;
		
		if(hours > 0)
		{
			timerText += hours < 10 ? "0" + hours.ToString() + ":" : hours.ToString() + ":";
		}
		
		timerText += minutes < 10 ? "0" + minutes.ToString() + ":" : minutes.ToString() + ":";
		
		timerText += seconds < 10 ? "0" + seconds.ToString() : seconds.ToString();;
		
		//Set the counter
		SetTimers(timerText);
		
	}
	

	
	private void OnLifeCounterChanged(bool show, int hours, int minutes, int seconds)
	{
		//If should show
		if(show)
		{
			ShowCounter(hours, minutes, seconds);
		}
		//If should hide
		else
		{
			HideCounter();
		}
		
	}
	#endregion
	
	#region Text
	private void SetTimers(string text)
	{
		if (timer != null)
		{
			FontManager.Instance.SetTextBoxWithText(timer, text , FontManager.Style.NORMAL, 0);
		}
	}

	private void SetLivesCount(string text)
	{
		if (livesCount != null)
		{
			FontManager.Instance.SetTextBoxWithText(livesCount, text , FontManager.Style.NORMAL, 0);
		}
	}
	#endregion
}
