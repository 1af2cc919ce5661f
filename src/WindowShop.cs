/*
 * Drives the shop window's four bookmarked pages, Offers, Gold, Tools and Avatars, held as
 * bookmarks 0 to 3. Static EventManager events show, hide and switch pages. Showing the shop
 * starts a delayed page reveal, reopens the remembered page or Offers, and replays the inventory
 * animations. Offer and gold-pack items are built into each page's ScrollManager when the page is
 * first visited, avatars are built once ConditionsManager is initialized, and tool prices are set
 * at Start. Badges for new avatars and available offers are recomputed on start, on hide and on
 * each page change, then broadcast through OnShopUpdated.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CatlikeCoding.TextBox;

public class WindowShop : MonoBehaviour {

	/// <summary>
	/// Filled by CreateAvatars in the same order as AvatarsManager.AvatarsInfo.Avatars, and
	/// UpdateAvatars indexes it by that order.
	/// </summary>
	public List<GameObject> avatarElements;

	public List<ButtonBuyGold> buttons;
	public List<Tool> tools;
	public List<Xft.XffectComponent> effects;
	/// <summary>
	/// Kept across offer refreshes: existing controls are reset and rebound, surplus ones are
	/// destroyed, and new ones are appended.
	/// </summary>
	public List<OfferControl> offersObjects;
	public List<CoinsPackControl> coinsPackObjects;

	/// <summary>
	/// Indexed by page: 0 Offers, 1 Gold, 2 Tools, 3 Avatars; each bookmark's name is compared with
	/// the page name.
	/// </summary>
	public Bookmark[] bookmarks;
	/// <summary>
	/// Replaced by the ad pack's button whenever the Gold page is rebuilt with ads available.
	/// </summary>
	public AdsButtonScript adsButton;
	public Transform[] borders;

	public GameObject offerPrefab;
	public GameObject coinsPackPrefab;
	public GameObject coinsPackWithAdsPrefab;

	public SpriteRenderer arrowScrollUp;
	public SpriteRenderer arrowScrollDown;

	public TextBox loadingText;

	public Material matLand;
	public Material matPort;

	public GameObject fbCheckButton;

	/// <summary>
	/// Gold packs are built only once for this component, while offers reload again whenever
	/// ShopManager sets toUpdateOfferWindow.
	/// </summary>
	private bool coinsPacksLoaded;
	private bool offersLoaded;

	/// <summary>
	/// Stays empty until the first page change, and an empty value makes the show handler open
	/// Offers.
	/// </summary>
	string currentPage = string.Empty;
	/// <summary>
	/// True during EnablePage's 0.3 s wait, so a page change in that time keeps every page hidden
	/// until the coroutine reveals one.
	/// </summary>
	bool pageEnabling;



	private Bookmark currentBookmark;

	#region Avatars

	public GameObject Avatars_ElementPrefab;
	public ScrollManager Avatars_StackPanel;
	public float Avatars_SpaceBetweenElements = 1f;

	#endregion

    [HideInInspector]
    public bool _isInitialized;

    public bool resetShopData;

	/// <summary>
	/// Effects start inactive, and avatar creation waits in a coroutine, while tool prices and
	/// badges are filled at once.
	/// </summary>
	void Start ()
    {
		foreach(Xft.XffectComponent xe in effects)
			xe.DeActive();

		StartCoroutine(TryCreateAvatars());


		UpdateTools();

		UpdateNotification();
	}

	/// <summary>
	/// Polls every 0.1 s until ConditionsManager reports initialized, so avatar data is read only
	/// after that.
	/// </summary>
	IEnumerator TryCreateAvatars()
	{
		while (!ConditionsManager.Instance.initialized)
		{
			yield return new WaitForSeconds(0.1f);
		}
		
		CreateAvatars();
	}
		
	/// <summary>
	/// Each of these five subscriptions is removed in OnDestroy, so a destroyed window stops
	/// receiving the static events.
	/// </summary>
	void Awake() {
		EventManager.onShowGUIWindow += HandleonShowGUIWindow;
		EventManager.onChangeShopPage += HandleonChangeShopPage;
		EventManager.onHideGUIWindow += EventManager_onHideGUIWindow;
		EventManager.onUpdateOffers += UpdateOffers;
		EventManager.onHideGUIElement += EventManager_onHideGUIElement;
	}

	/// <summary>
	/// A generic Inventory hide is passed on as separate hides for the land and portrait elements.
	/// </summary>
	void EventManager_onHideGUIElement(string element)
	{
		if(element.Equals("Inventory"))
		{
			EventManager.Instance.OnHideGUIElement("InventoryLand");
			EventManager.Instance.OnHideGUIElement("InventoryPort");
		}
	}

	void OnDestroy() {
		EventManager.onShowGUIWindow-= HandleonShowGUIWindow;
		EventManager.onChangeShopPage-= HandleonChangeShopPage;
		EventManager.onHideGUIWindow-= EventManager_onHideGUIWindow;
		EventManager.onUpdateOffers -= UpdateOffers;
		EventManager.onHideGUIElement -= EventManager_onHideGUIElement;
	}	

	/// <summary>
	/// The ad button is active only while AdsUnableTime is zero or below, and the scroll arrows are
	/// hidden whenever another window is current.
	/// </summary>
	void FixedUpdate()
	{
		if(adsButton != null){
			adsButton.LocalUpdate();
			if (AdsManager.Instance.AdsUnableTime > 0){
				adsButton.SetActiveButton(false);
			}
			else{
				adsButton.SetActiveButton(true);
			}
		}
		if (TouchManager.currentWindow != "WindowShop") {SetScrollArrows (false, false);}
	}

	// Создание аваторов

	void CreateAvatars()
	{
		// Проверка
		if (Avatars_ElementPrefab == null)
		{
			Debug.LogError("WindowShop : Avatars_ElementPrefab == null.");
		}
		if (Avatars_StackPanel == null)
		{
			Debug.LogError("WindowShop : Avatars_StackPanel == null.");
		}

		// One element is made before the loop, and each pass stores and configures it, then makes
		// the next one. With 3 avatars, 4 are made and the spare is destroyed afterwards.
		GameObject element = (GameObject)Instantiate(Avatars_ElementPrefab);

		avatarElements = new List<GameObject>();

		for (int i = 0; i < AvatarsManager.AvatarsInfo.Avatars.Length; i++)
		{
			avatarElements.Add(element);

			// Настройка элемента

			element.transform.parent = Avatars_StackPanel.transform;
			element.transform.localScale = Vector3.one;
			element.GetComponentInChildren<WindowShop_AvatarElement>(true).SetBinding(AvatarsManager.AvatarsInfo.Avatars[i], (i + 1));

			// Создание нового элемента

			element = (GameObject)Instantiate(Avatars_ElementPrefab);
		}

		// Removes the spare element. With zero avatars it is the only one made, and the list stays
		// empty.
		Destroy(element);
		Avatars_StackPanel.Init(avatarElements, ScrollManager.ScrollMode.Vertical);
	}
	
	public void SetScrollArrows(bool upArrow, bool arrowDown){
		arrowScrollUp.enabled 	= upArrow;
		arrowScrollDown.enabled	= arrowDown;
	}

	// Перезапись аваторов

	public void UpdateAvatars()
	{
		// Needs avatarElements to hold an element for every avatar. Each element is rebound before
		// its NEW status turns SEEN, so it still gets the NEW state on this pass.
		for(int i = 0; i < AvatarsManager.AvatarsInfo.Avatars.Length; i++)
		{
			avatarElements[i].GetComponentInChildren<WindowShop_AvatarElement>(true).SetBinding(AvatarsManager.AvatarsInfo.Avatars[i], (i + 1));

			if (AvatarsManager.AvatarsInfo.Avatars[i].SeenStatus == (int)AvatarStateSeen.NEW)
			{
				AvatarsManager.SetAvatarSeenStatus(AvatarsManager.AvatarsInfo.Avatars[i].Id, (int)AvatarStateSeen.SEEN);
			}
		}

		bookmarks[3].seen = true;
	}

	void SaveAvatars()
	{
	}

	public void UpdateMaterials(){

		// Maps the page name to a bookmark index, and any other name, such as Gold, falls to 1.
		// For example, Tools gives 2.
		var pageIndex = currentPage.Equals("Avatars") ? 3 : currentPage.Equals("Tools") ? 2 : currentPage.Equals("Offers") ? 0 : 1;

		bookmarks[pageIndex].pageObject.GetComponent<ScrollManager>().UpdateMaterials(OrientationManager.Instance.CurrentOrientation);
		// Turns input and animation back on for the revealed page.
		bookmarks[pageIndex].pageObject.GetComponent<BoxCollider2D>().enabled = true;
		if (bookmarks[pageIndex].pageObject.GetComponent<Animator>() != null) {bookmarks[pageIndex].pageObject.GetComponent<Animator>().enabled = true;}
	}
	
	/// <summary>
	/// Waits 0.3 s before hiding every page, so the window can close first.
	/// </summary>
	IEnumerator DisablePage(){
		yield return new WaitForSeconds(0.3f);
		foreach (Bookmark bm in bookmarks) {bm.SetActivePage(false);}
	}
	
	/// <summary>
	/// Hides all pages, waits 0.3 s, then shows only the bookmark named currentPage. Gold is left
	/// out of the material refresh that follows.
	/// </summary>
	IEnumerator EnablePage(){
		pageEnabling = true;
		foreach (Bookmark bm in bookmarks) {bm.SetActivePage(false);}
		yield return new WaitForSeconds(0.3f);
		foreach (Bookmark bm in bookmarks) {if (currentPage == bm.name) {bm.SetActivePage(true);}}
		pageEnabling = false;

		if (currentPage == "Avatars" || currentPage == "Tools" || currentPage == "Offers"){
			UpdateMaterials();
		}
	}
	
	/// <summary>
	/// Only the shop's own hide is handled: pages are hidden after a delay, inventory panels are
	/// closed, and badges are recomputed.
	/// </summary>
	void EventManager_onHideGUIWindow (string element,string elementName)
	{
		if(elementName.Equals("WindowShop"))
		{
			StartCoroutine(DisablePage());
			EventManager.Instance.OnGoldUpdated();
			EventManager.Instance.OnHideGUIElement("InventoryLand");
			EventManager.Instance.OnHideGUIElement("InventoryPort");
			UpdateNotification();
		}
	}

	void HandleonShowGUIWindow (string element,string elementName, bool showAnother)
	{
		if(elementName.Equals("WindowShop")) 
		{
			// StartCoroutine runs EnablePage up to its first wait, so pageEnabling is already true
			// when the page change below runs.
			StartCoroutine(EnablePage());
			EventManager.Instance.OnGoldUpdated();
			EventManager.Instance.OnShowGUIElement("InventoryLand");
			EventManager.Instance.OnShowGUIElement("InventoryPort");
			if(currentPage.Equals(string.Empty))
			{
				HandleonChangeShopPage("Offers");
			}else{
				HandleonChangeShopPage(currentPage);
			}
			StartCoroutine(UpdateInventory());
			// Counted on every show of the shop.
			ProgressManager.Instance.PlayerDataXml.VisitShopCount ++;
		}
	}

	/// <summary>
	/// Runs whichever inventory animation runners exist, then raises the item-count update after 2
	/// s.
	/// </summary>
	IEnumerator UpdateInventory()
	{
		RunAnimationWithDelay runnerLand = ElementManager.Instance.Get<RunAnimationWithDelay>("InventoryLand");
		RunAnimationWithDelay runnerPort = ElementManager.Instance.Get<RunAnimationWithDelay>("InventoryPort");
		if (runnerLand){ 
			runnerLand.Run();
		}
		if (runnerPort){ 
			runnerPort.Run();
		}	
		yield return new WaitForSeconds(2f);
		EventManager.Instance.OnItemsCountUpdated();
	}

	#region Обработчики событий

	// Обработчик смены страницы магазина

	void HandleonChangeShopPage (string pageName)
	{
		// Activates only the bookmark with the matching name. Offers reloads when not loaded or
		// flagged, Gold builds once, and Avatars rebinds on every visit.
		currentPage = pageName;
		foreach(Bookmark bm in bookmarks)
		{
			bm.SetActivePage(bm.name.Equals(pageName));
		}
		if (pageName.Equals("Offers"))
		{
			if(!offersLoaded || ShopManager.Instance.toUpdateOfferWindow)
				UpdateOffers();
		}
		if(pageName.Equals("Gold") && !coinsPacksLoaded)
		{
			UpdateCoinsPacks();
		}
		if(pageName.Equals("Avatars"))
		{
			UpdateAvatars();
		}
		// While EnablePage is still waiting, every page is hidden again so that only its delayed
		// reveal shows one.
		if (pageEnabling) {foreach (Bookmark bm in bookmarks) {bm.SetActivePage(false);}}
		UpdateMaterials();

		UpdateNotification();
	}

	#endregion

	#region Инструменты

	void UpdateTools()
	{
		foreach (Tool t in tools)
		{
			// The cost text is the fixed tag prefix plus the price looked up by the tool number as
			// a string.
			t.toolCost.SetText("<CLIP>" + ShopManager.Instance.GetToolCost(t.toolNum + ""));
			t.toolCost.RenderText();
		}
	}

	#endregion

	#region Пакеты монет

	void UpdateCoinsPacks()
	{
		// Layout starts at the scroll list's first position and steps down by its delta.
		float ypos = bookmarks[1].pageObject.GetComponent<ScrollManager>().firstPos.localPosition.y;
		float delta = bookmarks[1].pageObject.GetComponent<ScrollManager>().delta;
		int start = 0;


		coinsPackObjects.Clear();

		bool adsAvailable = AppManager.Instance.adsManager.CheckAds (en_AdPlacementType.ShopGold);

		bookmarks[1].pageObject.GetComponent<ScrollManager>().RemoveAll();

		List<GameObject> cpObjs = new List<GameObject>();

		//WITH ADS
		if (adsAvailable)	{
			GameObject go = (GameObject)Instantiate(coinsPackWithAdsPrefab, bookmarks[1].pageObject.transform.position, Quaternion.identity);
			coinsPackObjects.Add(go.GetComponent<CoinsPackControl>());		
			go.transform.parent = bookmarks[1].pageObject.transform;
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = new Vector3(0f, ypos, 0f);
			start = 1;
			ypos -= delta;
			adsButton = go.GetComponentInChildren<AdsButtonScript>(); 
		}
		
		else{
			Debug.LogWarning("Ads in shop is not available"); 
		}
		

		//WITHOUT ADS
		foreach(CoinsPackInfo cp in ShopManager.Instance.GetCoinsPacks())
		{
			GameObject go = (GameObject)Instantiate(coinsPackPrefab, bookmarks[1].pageObject.transform.position, Quaternion.identity);
			coinsPackObjects.Add(go.GetComponent<CoinsPackControl>());
			go.transform.parent = bookmarks[1].pageObject.transform;
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = new Vector3(0f, (ypos - start * delta), 0f);
			// Index start points at the control just added: the first pack is at 1 with the ad
			// pack present and at 0 without it.
			coinsPackObjects[start].SetPack(cp.id, cp.price, cp.goldCount + "", cp.image, cp.discount);
			start++;
		}

		foreach (CoinsPackControl cpc in coinsPackObjects)
		{
			cpObjs.Add(cpc.gameObject);
		}

		bookmarks[1].pageObject.GetComponent<ScrollManager>().Init(cpObjs, ScrollManager.ScrollMode.Vertical);
		coinsPacksLoaded = true;
	}

	#endregion

	#region Акции

	IEnumerator OffersUpdating()
	{
		// Only the first load shows the loading text, and it waits an extra second when the shop
		// is not the current window.
		if (!offersLoaded)
		{
			if(!TouchManager.currentWindow.Equals("WindowShop"))
				yield return new WaitForSeconds (1f);
			FontManager.Instance.SetTextBoxWithKey(loadingText, "SpecialOffers.Loading");
			yield return new WaitForSeconds (.2f);
		}

		int start = 0;

		List<string> offers = ShopManager.Instance.GetAvailableOffers();

		// Set here from the raw offer count and set again at the end from the offers actually
		// kept.
		fbCheckButton.SetActive(offers.Count.Equals(0));

		foreach (string offerId in offers)
		{
			// Skips offers not shown in the shop, offers whose info has an error, and offers whose
			// end timestamp is past.
			if (!ShopManager.Instance.IsOfferShowingInShop(offerId)) continue;
			OfferInfo offerInfo = new OfferInfo(offerId).allOfferInfo;
			if(offerInfo.ERROR || offerInfo.endDateTimestamp < ConditionsManager.Instance.GetTimeStamp())
			{
				continue;
			}
			if (DebugManager.Instance.DebugObjectsActive)
				DebugConsole.Log("Offer "+ (start+1) +": " + offerId, Color.cyan);
			// Existing controls are reused in order. New ones go 3.5 units apart from y 2.5, so
			// the third one (start 2) lands at y -4.5.
			if(start < offersObjects.Count)
			{
				offersObjects[start].Reset();
			}
			else{
				GameObject go = (GameObject)Instantiate(offerPrefab, bookmarks[0].pageObject.transform.position, Quaternion.identity);
				offersObjects.Add(go.GetComponent<OfferControl>());
				go.transform.parent = bookmarks[0].pageObject.transform;
				go.transform.localScale = new Vector3(0.85f, 0.85f, 1f);
				go.transform.localPosition = new Vector3(0f, (2.5f - start * 3.5f), 0f);
			}
			offersObjects[start].SetOffer(offerInfo.id, offerInfo.elementsNames, offerInfo.elementsCounts, offerInfo.name, offerInfo.description, offerInfo.endDateTimestamp, offerInfo.price, offerInfo.discount, offerInfo.imageLink);
			start ++;
		}

		// Controls past the last kept offer are destroyed and dropped; for example, 5 controls and
		// 3 offers leave 3.
		if (start < offersObjects.Count)
		{
			for(int i = start; i < offersObjects.Count; i++)
			{
				Destroy(offersObjects[i].gameObject);
			}
			offersObjects = offersObjects.GetRange(0,start);
		}

		fbCheckButton.SetActive(offersObjects.Count.Equals(0));

		List<GameObject> offObjs = new List<GameObject>();

		foreach (OfferControl oc in offersObjects)
		{
			offObjs.Add(oc.gameObject);
		}

		bookmarks[0].pageObject.GetComponent<ScrollManager>().Init(offObjs, ScrollManager.ScrollMode.Vertical);
		bookmarks[0].seen = true;
		UpdateMaterials();
		offersLoaded = true;
		// The reload flag and the loading text are cleared only after the list is rebuilt.
		ShopManager.Instance.toUpdateOfferWindow = false;
		FontManager.Instance.SetTextBoxWithText(loadingText, "");
	}

	void UpdateOffers()
	{
		StartCoroutine(OffersUpdating());
	}

	#endregion

	#region Notification
	/// <summary>
	/// The Avatars badge shows for any NEW avatar and the Offers badge for any available offer. The
	/// shop is flagged as updated when their sum is positive; for example, 2 new avatars and 0
	/// offers give true.
	/// </summary>
	void UpdateNotification(){
		
		// Avatars
		int count = 0;

		for (int i = 0; i < AvatarsManager.AvatarsInfo.Avatars.Length; i++)
		{
			if (AvatarsManager.AvatarsInfo.Avatars[i].SeenStatus == (int)AvatarStateSeen.NEW)
			{
				count++;
			}
		}

		bookmarks[3].SetActiveNotification(count > 0);

		// Offers
		int offersNum = ShopManager.Instance.GetAvailableOffers().Count; 
		bookmarks[0].SetActiveNotification(offersNum > 0);
		count += offersNum;

		EventManager.Instance.OnShopUpdated(count > 0);
	}

	#endregion
}
