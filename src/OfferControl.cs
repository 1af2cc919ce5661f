/*
 * Fills and runs one offer card in the shop list. SetOffer hides every pack, then shows either a
 * downloaded picture or the pack that matches the element count. It also fills in the texts, the
 * price, the discount badge, the offer id on the buy button, and the end time of the offer. Update
 * redraws the countdown every frame while the shop window is open. CheckPosition is called as the
 * list scrolls, to squash the card near the edges. The orientation handler is subscribed in Awake
 * and removed in OnDestroy, and it swaps the material on every child sprite.
 */
using UnityEngine;
using System.Collections.Generic;
using CatlikeCoding.TextBox;
using System;

public class OfferControl:MonoBehaviour
{
	#region FIELDS

	public ButtonControl buyButton;

	/* TEXTS */
	public TextBox priceText;
	public TextBox coinsPriceText;
	public TextBox timerLine1;
	public TextBox timerLine2;
	public TextBox title;
	public TextBox descriptionText;
	public TextBox discountText;

	/* OBJECTS */
	public SpriteRenderer specialIcon;
	public GameObject packWithSpecialIcon;
	public ProductIcon[] elementsIcons;
	public Material matLand;
	public Material matPort;

	/* RENDERERS */
	public SpriteRenderer coinIco;

	/* DYNAMIC */
	public Pack[] packs;
	private Pack currentPack;
	private string timerText = string.Empty;
	public string offerId = string.Empty;
	private DateTime end;
	private bool timeless;


	#endregion FIELDS





	#region METHODS

	/// <summary>
	/// Empties the card for reuse: hides all packs, drops the picture, makes the card active again
	/// and blanks both timer lines.
	/// </summary>
	public void Reset()
	{
		for(int i=0;i<packs.Length;i++){packs[i].transform.gameObject.SetActive(false);}
		specialIcon.sprite=null;
		ActiveSet(true);

		FontManager.Instance.SetTextBoxWithText(timerLine1,string.Empty,FontManager.Style.CLIP);
		FontManager.Instance.SetTextBoxWithText(timerLine2,string.Empty,FontManager.Style.CLIP);
	}

	// Awake function from Unity's MonoBehavior
	private void Awake ()
	{
		#region Subscribing event

		EventManager.onScreenOrientationChange+=OnScreenOrientationChange;

		#endregion Subscribing event
	}
	
	private void OnDestroy()
	{
		#region Unsubscribing event
		
		EventManager.onScreenOrientationChange-=OnScreenOrientationChange;
		
		#endregion Unsubscribing event
	}

	private void OnScreenOrientationChange(ScreenOrientation orientation)
	{
		SpriteRenderer[] sprites = gameObject.transform.GetComponentsInChildren<SpriteRenderer> ();
		foreach (SpriteRenderer spr in sprites) 
		{
			// Only LandscapeLeft gets matLand; every other orientation, LandscapeRight included,
			// gets matPort.
			spr.material = orientation == ScreenOrientation.LandscapeLeft ? matLand : matPort;
		}
	}

	public void ActiveSet(bool value)
	{
		gameObject.SetActive(value);
	}


	public void SetOffer(string id,List<string> elementsNames,List<int> elementsCounts,string name,string description,double endDateTimestamp,string price,string discount, string imageLink)
	{
		for(int i=0;i<packs.Length;i++){packs[i].transform.gameObject.SetActive(false);}

		// A downloaded picture takes the place of the pack view, so no element icons or counts are
		// set in that case.
		Sprite img = ShopManager.Instance.GetDownloadedImage (imageLink);
		if (img != null) 
		{
			specialIcon.sprite = img;
			packWithSpecialIcon.gameObject.SetActive(true);
		}
		else
		{
			// The pack is picked by the number of elements: three names select packs[2]. The count
			// must be between 1 and packs.Length. The name and count lists must be at least as
			// long as that pack's offerElements.
			currentPack=packs[elementsNames.Count-1];
			currentPack.transform.gameObject.SetActive(true);
			for(int j=0;j<currentPack.offerElements.Length;j++)
			{
				FontManager.Instance.SetTextBoxWithText(currentPack.offerElements[j].countTextBox,string.Empty+elementsCounts[j],FontManager.Style.CLIP);
				currentPack.offerElements[j].icon.sprite=GetElementIcon(elementsNames[j]);
			}
		}
		FontManager.Instance.SetTextBoxWithText(title,name,FontManager.Style.CLIP);
		FontManager.Instance.SetTextBoxWithText(descriptionText,description,FontManager.Style.CLIP);
		// A description of zero or one character lowers the title to y 0.35 instead of 0.66, since
		// there is no second line to make room for.
		title.transform.localPosition=(description.Length<2)?new Vector3(-3.2f,0.35f,-0.35f):new Vector3(-3.2f,0.66f,-0.35f);

		bool isByGold=ShopManager.Instance.IsOfferByGold(id);

		coinIco.gameObject.SetActive(isByGold);

		FontManager.Instance.SetTextBoxWithText(coinsPriceText,string.Empty,FontManager.Style.CLIP);
		FontManager.Instance.SetTextBoxWithText(priceText,string.Empty,FontManager.Style.CLIP);
		if(isByGold)
		{
			FontManager.Instance.SetTextBoxWithText(coinsPriceText,price,FontManager.Style.CLIP);
		}
		else
		{
			FontManager.Instance.SetTextBoxWithText(priceText,price,FontManager.Style.CLIP);
		}

		// The discount badge shows only for real-money offers, though its text is always written.
		discountText.transform.parent.gameObject.SetActive (!isByGold);
		FontManager.Instance.SetTextBoxWithText (discountText, "-" + discount + "%", FontManager.Style.CLIP);

		offerId=id;
		buyButton.onClickParameter=id;


		// A timestamp of 0 marks an offer with no end, which turns off the countdown in Update.
		timeless=endDateTimestamp.Equals(0);
		
		if(!timeless)
		{
			FontManager.Instance.SetTextBoxWithText(timerLine1,ProgressManager.Instance.GetLanguageValue("SpecialOffer.TimeLabelIntro",false),FontManager.Style.CLIP);
			end=AppManager.TimestampToDate(endDateTimestamp);
		}
		else
		{
			FontManager.Instance.SetTextBoxWithText(timerLine1,string.Empty,FontManager.Style.CLIP);
			FontManager.Instance.SetTextBoxWithText(timerLine2,string.Empty,FontManager.Style.CLIP);
		}
	}

	#region TIMER

	private void Update()
	{
		if(!timeless)
		{
			if(TouchManager.currentWindow.Equals("WindowShop"))
			{
				TimeSpan timeLeft=(end-DateTime.Now);
				if(timeLeft.TotalSeconds>0)
				{
					string timer=ShopManager.Instance.GetTimerString(timeLeft);
					// The timer string from GetTimerString takes placeholders 0 to 3 for days,
					// hours, minutes and seconds.
					timerText=string.Format(timer,timeLeft.Days,timeLeft.Hours,timeLeft.Minutes,timeLeft.Seconds);
				}
				else
				{
					// Once the end has passed, timerText is not changed, so the last countdown
					// text is shown again.
					EventManager.Instance.OnUpdateOffers();
				}
				FontManager.Instance.SetTextBoxWithText(timerLine2,timerText,FontManager.Style.CLIP);
			}
		}
	}

	#endregion TIMER

	#region PAGE MOVING

	public void CheckPosition(float topY,float bottomY)
	{
		// Near the top edge the height shrinks by a quarter per unit. For example, with topY 10
		// and y 8 the scale is 0.85 - (8 - 7)/4 = 0.6; at y 10.4 it reaches 0, so the card drops
		// to 0.001.
		if(transform.position.y>topY-3)
		{
			float scaleY=(0.85f-(transform.position.y-(topY-3))/4);
			if(scaleY>0)
			{
				transform.localScale=new Vector3(0.85f,scaleY,1f);
			}
			else
			{
				transform.localScale=new Vector3(0.001f,0.001f,1f);
			}
		}
		else if(transform.position.y<bottomY+2)
		{
			// The bottom case shrinks by a quarter per unit below bottomY + 2. With bottomY -10
			// and y -9, the scale is 0.85 - (-8 - -9)/4 = 0.6.
			float scaleY=(0.85f-((bottomY+2)-transform.position.y)/4);
			if(scaleY>0)
			{
				transform.localScale=new Vector3(0.85f,scaleY,1f);
			}
			else
			{
				transform.localScale=new Vector3(0.001f,0.001f,1f);
			}
		}
		else
		{
			Active(true);
			transform.localScale=new Vector3(0.85f,0.85f,1f);
		}
	}

	void Active(bool value)
	{
		gameObject.SetActive(value);
	}

	#endregion PAGE MOVING

	#region UTILS

	private Sprite GetElementIcon(string name)
	{
		Sprite icon=null;
		// The loop does not stop at a match, so the last icon with that name wins. If no name
		// matches, it returns null.
		foreach(ProductIcon pi in elementsIcons){if(pi.name.Equals(name)){icon=pi.icon;}}
		return icon;
	}

	#endregion UTILS

	#endregion METHODS
}

[System.Serializable]
public class Pack
{
	public Transform transform;
	public OfferElement[] offerElements;
}
