/*
 * Sets up the buy-lives window for the player's current lives. It first hides the buy button, both
 * ads buttons and the ads host and shows the timer, then enables only the parts that fit and adds
 * the shown buttons, in order, to the list OrderButtons lays out. Full lives hide the timer and
 * offer only the ask button; 1 to 4 lives offer ask plus ads when available; 0 or fewer offer ask,
 * buy and, optionally, ads. The title and the two info lines come from localized keys chosen for
 * each case.
 */
using UnityEngine;

public class WindowBuyItemCategoryLives : WindowBuyItemCategoryBase
{
	public GameObject timer;

	public AdsButtonScript adsLongerButton;

	public Transform askButton;
	public Transform buyButton;

	public CatlikeCoding.TextBox.TextBox textBoxTitle;
	public CatlikeCoding.TextBox.TextBox textBoxInfo1;
	public CatlikeCoding.TextBox.TextBox textBoxInfo2;

	public override void Init (int cost)
	{
		base.Init (cost);

		int lives = ProgressManager.Instance.PlayerDataXml.Lifes;

		buyButton.gameObject.SetActive (false);

		adsHost.gameObject.SetActive (false);
		adsButton.SetActiveButton (false);
		adsLongerButton.gameObject.SetActive (false);
		timer.SetActive (true);

		// 5 or more lives get the Full title and a single centred ask button.
		if (lives >= 5) {
			timer.SetActive (false);
			SetLivesTexts (ProgressManager.Instance.GetLanguageValue("WindowBuyItem.Lifes.Info.1b"),
				ProgressManager.Instance.GetLanguageValue("WindowBuyItem.Lifes.Info.2a"));
			buttons.Add (askButton);
			FontManager.Instance.SetTextBoxWithKey(textBoxTitle, "WindowBuyItem.Lifes.Full", FontManager.Style.NORMAL, 0f);
			
		} else if (lives < 5 && lives > 0) {
			string info = ProgressManager.Instance.GetLanguageValue("WindowBuyItem.Lifes.Info.2a");
			// Exactly 3 lives get the Half title; 1, 2 or 4 get the Get title.
			if (lives == 3)
			{
				FontManager.Instance.SetTextBoxWithKey(textBoxTitle, "WindowBuyItem.Lifes.Half", FontManager.Style.NORMAL, 0f);
			}
			else 
			{
				FontManager.Instance.SetTextBoxWithKey(textBoxTitle, "WindowBuyItem.Lifes.Get", FontManager.Style.NORMAL, 0f);
			}
			buttons.Add (askButton);
			
			// Ads are offered only when adsButton.isActive is true, and then a line about them is
			// added to the info text after a newline.
			if (adsButton.isActive)
			{
				adsLongerButton.gameObject.SetActive (true);
				adsButton.SetActiveButton (true);
				adsLongerButton.SetActiveButton (true);
				adsHost.gameObject.SetActive (true);
				buttons.Add (adsHost);
				info += "\n" + ProgressManager.Instance.GetLanguageValue("WindowBuyItem.Lifes.Info.3a");
			}
			SetLivesTexts (ProgressManager.Instance.GetLanguageValue("WindowBuyItem.Lifes.Info.1a"), info);
		} else if (lives <= 0) {
			SetLivesTexts (ProgressManager.Instance.GetLanguageValue("WindowBuyItem.Lifes.Info.1a"), ProgressManager.Instance.GetLanguageValue("WindowBuyItem.Lifes.Info.2b") + " " + ProgressManager.Instance.GetLanguageValue("WindowBuyItem.Lifes.Info.3a"));
			FontManager.Instance.SetTextBoxWithKey(textBoxTitle, "WindowBuyItem.Lifes.Title", FontManager.Style.NORMAL, 0f);
			
			buttons.Add (askButton);
			
			// Only the no-lives case shows the buy button, placed second after ask.
			buyButton.gameObject.SetActive (true);
			
			buttons.Add (buyButton);
			
			if (adsButton.isActive)
			{
				adsButton.SetActiveButton (true);
				adsHost.gameObject.SetActive (true);
				buttons.Add (adsHost);
			}
			
		}
		StartCoroutine (RunEffect ());
		OrderButtons ();
	}
	
	protected override void OrderButtons ()
	{
		int count = buttons.Count;
		for (int i = 0; i < count; i++) {
			// Layout by button count: one button sits at (0,0); two are stacked at (0,1) and
			// (0,-1); with three, the first is at (0,1) and the others at (-1,-1) and (3.5,-1).
			// All get z -1.
			float x = (i == 0 || count < 3) ? 0 : (i == 1) ? -1 : 3.5f;
			float y = (count == 1) ? 0 : (i == 0) ? 1 : -1;
			buttons [i].localPosition = new Vector3 (x, y, -1);
		}
	}
	
	void SetLivesTexts (string text1, string text2)
	{
		FontManager.Instance.SetTextBoxWithText(textBoxInfo1, text1, FontManager.Style.NORMAL, 0f);
		FontManager.Instance.SetTextBoxWithText(textBoxInfo2, text2, FontManager.Style.NORMAL, 0f);
	}

}
