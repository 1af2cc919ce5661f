/*
 * Shows a rewarded-ad button that hides itself when no ad is available for its placement, and
 * greys out with an M:SS countdown while ads are on cooldown. Awake and Start check availability
 * through the ads manager. FixedUpdate then re-reads the cooldown each physics step and calls
 * SetActiveButton, which changes the look and the ButtonControl state. LocalUpdate draws the timer
 * text only while the button is inactive.
 */
using UnityEngine;
using CatlikeCoding.TextBox;

public class AdsButtonScript : MonoBehaviour
{

    public GameObject bubble;
	public GameObject timerObject;
	public TextBox timerText;
	private ButtonControl button;
	public SpriteRenderer playSign;

	private Vector3 startBubbleScale;
	private BoxCollider2D myCollider;
	
	private Color activeColor = new Color(1,1,1);
	private Color inactiveColor = new Color(.65f,.65f,.65f);

	private bool isActiveButton = true;

	public bool isSingleBtn;

	public bool isActive;

	/// <summary>
	/// Placement passed to CheckAds; ShopTool and ShopGold also decide which window keeps the
	/// collider on.
	/// </summary>
	public en_AdPlacementType placement = en_AdPlacementType.none;

	public bool m_isActive
	{
		get;
		set;
	}
	
	public bool IsActiveButton
	{
		get 
		{
			return isActiveButton;
		}
	}

	void Awake()
	{
		// Only single buttons check ad availability; once isActive is false, FixedUpdate keeps the
		// object hidden.
		if(isSingleBtn)
		{
			if(!AppManager.Instance.adsManager.CheckAds(placement))
			{
				isActive = false;
				gameObject.SetActive(false);
			}
			else{
				isActive = true;
			}
		}
	}
    // Use this for initialization
    void Start()
    {
		startBubbleScale = bubble.transform.localScale;
		button = GetComponent<ButtonControl>();
		myCollider = GetComponent<BoxCollider2D>();

		if(isSingleBtn && !AppManager.Instance.adsManager.CheckAds(placement))
		{
			gameObject.SetActive(false);
		}
    }

	void FixedUpdate()
	{
		if(!isActive)
		{
			gameObject.SetActive(false);
		}

		if(isSingleBtn && gameObject.activeInHierarchy)
		{
			LocalUpdate();
			// The button stays disabled only while the cooldown is positive and the stored
			// "isAdsPlayed" flag equals 1; otherwise it is re-enabled every step.
			if(AppManager.Instance.adsManager.AdsUnableTime >0 && PlayerPrefs.GetInt(AdsManager.PKey_AdsIsPlayed) == 1)
			{
				SetActiveButton(false);
			}
			else{
				SetActiveButton(true);
			}
		}

		// Each placement is paired with its own window name; the collider is on only while that
		// window is open.
		if(placement == en_AdPlacementType.ShopTool || placement == en_AdPlacementType.ShopGold)
		{
			myCollider.enabled = TouchManager .currentWindow.Equals(placement == en_AdPlacementType.ShopTool ? "WindowBuyItem" : "WindowShop");
		}
	}
	
	public void LocalUpdate()
	{
		if(!isActiveButton)
		{
			// Integer division and remainder split seconds, e.g. 125 gives "2" and "5", padded
			// below to "2:05".
			string minute = (AppManager.Instance.adsManager.AdsUnableTime/60).ToString();
			string sec = (AppManager.Instance.adsManager.AdsUnableTime%60).ToString();
			if(AppManager.Instance.adsManager.AdsUnableTime%60 < 10)
			{	
				sec = "0"+AppManager.Instance.adsManager.AdsUnableTime%60 ;
			}
			FontManager.Instance.SetTextBoxWithText(timerText,minute+":"+sec,FontManager.Style.NORMAL,0);
		}
	}

	public void SetActiveButton(bool value)
	{
		isActiveButton = value;
		// Fetched lazily because this can run before Start has cached the component.
		if(button == null)
		{
			button = GetComponent<ButtonControl>();
		}
		button.SetActiveButton(value);
		if(value)
		{
			playSign.color = activeColor;
			bubble.transform.localScale = startBubbleScale;
			// Clearing the text hides the countdown once the button is usable again.
			FontManager.Instance.SetTextBoxWithText(timerText,string.Empty,FontManager.Style.NORMAL,0);
		}else{
			playSign.color = inactiveColor;
			// Scaling the bubble to zero hides it without deactivating the object.
			bubble.transform.localScale = Vector3.zero;
		}
	}
}
