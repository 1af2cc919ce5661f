/*
 * Holds the input state shared by menus and map (open window, scene loading, waiting), the item
 * being bought and the hideable HUD elements.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class TouchManager : MonoBehaviour
{
    public static string currentWindow = string.Empty;
    public static bool isVisibleWindow;
    public static bool loadingLevel;

    private static TouchManager instance = null;
    public static TouchManager Instance
    {
        get { return instance; }
    }

    public SceneLoader clouds;
    public string previousWindow = "empty";
    public CurrentUseItem currentUseItem = new CurrentUseItem();
    public CurrentUseItem CurrentUseItem
    {
        get { return currentUseItem; }
    }
    public bool isWaiting { get; set; }
    public bool AvatarWorldMap { get; set; }

    // What one purchase of moves or lives gives: the counts at which
    // ShopManager.CalculateOfferDiscount prices the "Moves" and "Lifes" costs.
    private const int MovesToBuy = 6;
    private const int LivesToBuy = 5;

    // Names of the GUI elements (GUIMovableScript.windowName) hidden while a window or story covers
    // the screen.
    public string[] hideableGUI;

    private void Awake()
    {
        if ((instance != null) && (instance != this))
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(gameObject);
        EventManager.onClick += OnLevelClick;
        EventManager.onClick += OnSettingsClick;
        EventManager.onClick += OnFacebookClick;
        EventManager.onClick += OnNavigationClick;
        EventManager.onClick += OnAdsClick;
        EventManager.onClick += OnPromoClick;
        EventManager.onClick += OnShopClick;
        EventManager.onClick += OnToolClick;
    }

    // The click handlers are static events: the instance that goes (at the end of a run) takes its
    // own off.
    private void OnDestroy()
    {
        if (instance != this)
            return;
        EventManager.onClick -= OnLevelClick;
        EventManager.onClick -= OnSettingsClick;
        EventManager.onClick -= OnFacebookClick;
        EventManager.onClick -= OnNavigationClick;
        EventManager.onClick -= OnAdsClick;
        EventManager.onClick -= OnPromoClick;
        EventManager.onClick -= OnShopClick;
        EventManager.onClick -= OnToolClick;
    }

    // A tap on an ad button plays the ad of its placement; during the cool-down the button takes no
    // taps.
    private void OnAdsClick(string elementName, GameObject sender, string parameter)
    {
        AdsButtonScript adsButton = sender.GetComponent<AdsButtonScript>();
        if (adsButton != null)
        {
            if (adsButton.placement == en_AdPlacementType.ShopMove || adsButton.placement == en_AdPlacementType.ShopTool)
            {
                sender.SetActive(false);
                currentWindow = string.Empty;
                EventManager.Instance.OnHideGUIWindow("WindowSmall", "WindowBuyItem");
                EventManager.Instance.OnShadowHide();
            }
            AppManager.Instance.adsManager.PlayAds(adsButton.placement);
        }
    }

    // The way to a level and back: the main menu's play, the back buttons (parameter: the scene),
    // the chosen world, the start window's play and close, the unlock window, the event's banner
    // and the special level's start, play and finish (parameter: its id).
    private void OnNavigationClick(string elementName, GameObject sender, string parameter)
    {
        switch (elementName)
        {
            case "ButtonPlay":
                PlayerPrefs.SetInt("FromMenu", 1);
                LoadScene("WorldChooser");
                break;
            case "ButtonBack":
                LoadScene(parameter);
                break;
            case "ChangeWorld":
                WorldMapScene.LastWorldId = MapScroller.worldId;
                ProgressManager.Instance.CurrentWorldId = MapScroller.worldId;
                LoadScene(parameter);
                break;
            case "ButtonPlayLevel":
                // Only the start window shown in full starts its level.
                if (!GUIMovableScript.windowMainIsShow)
                    break;
                // A level with a story on the map plays it first; the story then starts the level.
                ScenarioScript story = ProgressManager.Instance.CurrentLevelControl.GetComponentInChildren<ScenarioScript>(true);
                if (story != null)
                {
                    story.ResetScenario();
                    story.gameObject.SetActive(true);
                }
                else
                {
                    StartCoroutine(ElementManager.Instance.Get<WorldMapScene>(ElementManager.WorldMapSceneComponentId).StartLevelCoroutine());
                }
                break;
            case "ButtonEventWorld":
                WorldMapScene.LastWorldId = parameter;
                LoadScene("WorldChooser");
                break;
            case "ButtonSpecialLevel":
                ShowMainWindow("WindowSpecialLevelStart");
                break;
            case "ButtonPlaySpecialLevel":
                SpecialLevelManager.CurrentLevelId = parameter;
                SpecialLevelManager.Instance.LivesToSubtract = SpecialLevelManager.Instance.GetLivesToPlay(parameter);
                ProgressManager.Instance.CurrentWorldId = parameter;
                ProgressManager.Instance.CurrentLevel = SaveManager.GetSpecialLevelProgress(parameter);
                StartCoroutine(ElementManager.Instance.Get<WorldMapScene>(ElementManager.WorldMapSceneComponentId).StartLevelCoroutine());
                break;
            case "ButtonSpecialLevelFinish":
                SpecialLevelManager.CurrentLevelId = string.Empty;
                SpecialLevelManager.Instance.LivesToSubtract = -1;
                ProgressManager.Instance.CurrentWorldId = WorldMapScene.LastWorldId;
                LoadScene("WorldMapScene");
                break;
            case "ButtonUnlockWorld":
                ElementManager.Instance.Get<WindowUnlockWorld>("WindowUnlockWorld").Unlock();
                break;
            case "ButtonClose":
                currentWindow = string.Empty;
                EventManager.Instance.OnHideGUIWindow("WindowMain", string.Empty);
                EventManager.Instance.OnHideGUIWindowElement("ALL");
                ShowHideableGUI();
                break;
        }
    }

    void LoadScene(string sceneName)
    {
        AppManager.nextSceneName = sceneName;
        StartCoroutine(LoadNextScene());
    }

    // Facebook and mailbox clicks: log-in/out, invite, ask for a life, send moves, the inbox and
    // its messages ("DATA;fid&id"), the account-switch window and the close of its message windows
    // (connection failed, canceled, disconnected).
    private void OnFacebookClick(string elementName, GameObject sender, string parameter)
    {
        FacebookManager facebook = FacebookManager.Instance;
        switch (elementName)
        {
            case "ButtonFacebook":
                if (FacebookManager.hasFacebookConnected)
                    facebook.LogOut();
                else
                    facebook.LogIn();
                break;
            case "ButtonInvite":
                facebook.Invite();
                break;
            case "ButtonAskLife":
                facebook.AskForLife();
                break;
            case "ButtonSendMoves":
                facebook.SendMoves();
                break;
            case "ButtonInbox":
                ShowMainWindow("WindowInbox");
                EventManager.Instance.OnCheckMailbox(true);
                break;
            case "ButtonInboxClose":
                currentWindow = string.Empty;
                EventManager.Instance.OnCheckMailbox(false);
                EventManager.Instance.OnHideGUIWindow("WindowMain", "WindowInbox");
                ShowHideableGUI();
                break;
            case "ButtonAcceptAll":
                facebook.AcceptAllRequests();
                break;
            case "ButtonMessageAccept":
                string[] message = parameter.Split(';', '&');
                if (message[0] == "ASK_LIFE")
                    facebook.SendLife(message[1], message[2]);
                else if (message[0] == "SEND_LIFE")
                    facebook.AcceptLife(message[2]);
                else
                    facebook.AcceptMoves(message[2]);
                break;
            case "ButtonFacebookSwitch":
            case "ButtonFacebookStay":
                EventManager.Instance.OnHideGUIWindow("WindowMain", "WindowFacebookExists");
                currentWindow = string.Empty;
                if (elementName == "ButtonFacebookSwitch")
                    facebook.LogInAnother();
                else
                    ShowHideableGUI();
                break;
            case "ButtonFacebookClose":
                currentWindow = string.Empty;
                EventManager.Instance.OnHideGUIWindow("WindowSmall", string.Empty);
                break;
        }
    }

    // The settings window: music and sound switches, the language, the support mail and the dial
    // pad of the debug tools.
    private void OnSettingsClick(string elementName, GameObject sender, string parameter)
    {
        WindowSettings settings = ElementManager.Instance.Get<WindowSettings>("WindowSettings");
        switch (elementName)
        {
            case "ButtonSettings":
                EventManager.Instance.OnShowGUIWindow("WindowSmall", "WindowSettings");
                break;
            case "ButtonSettingsClose":
                currentWindow = string.Empty;
                EventManager.Instance.OnHideGUIWindow("WindowSmall", "WindowSettings");
                break;
            case "ButtonMusic":
                if (MusicManager.Instance.MusicEnabled)
                    MusicManager.Instance.DisableMusic();
                else
                    MusicManager.Instance.EnableMusic();
                settings.Refresh();
                break;
            case "ButtonSound":
                if (SoundManager.Instance.SoundEnabled)
                    SoundManager.Instance.DisableSound();
                else
                    SoundManager.Instance.EnableSound();
                settings.Refresh();
                break;
            case "ButtonLanguage":
                settings.NextLanguage();
                break;
            case "ButtonSupport":
                DebugManager.Instance.SendMessageToSupport();
                break;
            case "Dial0":
            case "Dial1":
            case "Dial2":
            case "Dial3":
            case "Dial4":
            case "Dial5":
            case "Dial6":
            case "Dial7":
            case "Dial8":
            case "Dial9":
                DebugManager.Instance.Dial(parameter);
                break;
        }
    }

    // The level's own clicks: its end (back to the world map, or a replay), the reshuffle window
    // and the treasure-hunt info.
    private void OnLevelClick(string elementName, GameObject sender, string parameter)
    {
        switch (elementName)
        {
            case "FinishLevel":
                if (parameter == "no_moves")
                {
                    currentUseItem.SetItemAsMoves();
                    AskToBuy();
                    // Moves from an ad are offered once a level.
                    ElementManager.Instance.Get("WindowBuyItem").transform.Find("ButtonAdsMoves").gameObject.SetActive(
                        !AdsManager.MovesFromAdsUsed && AppManager.Instance.adsManager.CheckAds(en_AdPlacementType.ShopMove));
                }
                else
                    StartCoroutine(clouds.LoadLevel(parameter == "restart" ? "island_1" : "WorldMapScene"));
                break;
            case "Reshuffling":
                // The window's opening and its closing, once, go on to the level.
                bool open = currentWindow == "WindowReshuffling";
                currentWindow = parameter == "show" ? "WindowReshuffling" : string.Empty;
                if (parameter == "show" || open)
                    EventManager.Instance.OnFinishTransitionGUIElement("WindowReshuffling", parameter);
                break;
            case "WindowCoinInfo":
                EventManager.Instance.OnShowGUIWindow("WindowSmall", "WindowCoinInfo");
                break;
        }
    }

    // The promo-code window: open and close it, the code field (opens the on-screen keyboard), OK
    // (checks and sends the code) and the QR scan.
    private void OnPromoClick(string elementName, GameObject sender, string parameter)
    {
        switch (elementName)
        {
            case "ButtonPromo":
                ShowMainWindow("WindowPromo");
                break;
            case "ButtonPromoCode":
                PromoCodes.keyboard = TouchScreenKeyboard.Open(PromoCodes.code);
                EventManager.Instance.OnPromoCode();
                break;
            case "ButtonPromoOk":
                EventManager.Instance.OnPromoCodeOk();
                break;
            case "ButtonPromoQR":
                EventManager.Instance.OnPromoQR();
                break;
            case "ButtonPromoClose":
                EventManager.Instance.OnPromoQROff();
                HideMainWindow("WindowPromo");
                break;
        }
    }

    // The shop: its button and pages, gold buys of tools, avatars and gold offers, store buys of
    // coin packs and money offers; the buy-lives window.
    private void OnShopClick(string elementName, GameObject sender, string parameter)
    {
        switch (elementName)
        {
            case "ButtonShop":
                ShowMainWindow("WindowShop");
                break;
            case "ButtonShopClose":
                HideMainWindow("WindowShop");
                EventManager.Instance.OnShadowHide();
                // The shop opened for want of gold for moves gives back their buy window.
                if (currentUseItem.PreviousItemToBuy == CurrentUseItem.Item.Moves)
                    OnLevelClick("FinishLevel", sender, "no_moves");
                currentUseItem.PreviousItemToBuy = CurrentUseItem.Item.None;
                break;
            case "Offers":
            case "Gold":
            case "Tools":
            case "Avatars":
                EventManager.Instance.OnChangeShopPage(elementName);
                break;
            case "ButtonBuyTool1":
            case "ButtonBuyTool2":
            case "ButtonBuyTool3":
            case "ButtonBuyTool4":
            case "ButtonBuyTool5":
            case "ButtonBuyTool7":
                int tool = int.Parse(parameter);
                currentUseItem.SetItemAsTool(((en_ToolsTypes)tool).ToString(), tool, 1);
                Buy(false);
                break;
            case "ButtonBuyAvatar":
                currentUseItem.AvatarID = parameter;
                currentUseItem.SetItemAsAvatar();
                Buy(false);
                break;
            case "ButtonBuyOffer":
                if (ShopManager.Instance.IsOfferByGold(parameter))
                {
                    currentUseItem.PurchaseId = parameter;
                    currentUseItem.SetItemAsSpecialOffer();
                    Buy(false);
                }
                else
                    FindObjectOfType<IAPManager>().Purchase(parameter);
                break;
            case "ButtonBuyCoinsPack":
                FindObjectOfType<IAPManager>().Purchase(parameter);
                break;
            case "ButtonLives":
                currentUseItem.SetItemAsLife();
                AskToBuy();
                WindowBuyItemCategoryLives lives = ElementManager.Instance.Get("WindowBuyItem").GetComponentInChildren<WindowBuyItemCategoryLives>(true);
                lives.gameObject.SetActive(true);
                lives.transform.parent.Find("ButtonBuyItem").gameObject.SetActive(false);
                lives.Init(currentUseItem.ItemCost);
                break;
            case "ButtonBuyItem":
            case "ButtonBuyItemClose":
                ElementManager.Instance.Get("WindowBuyItem").GetComponentInChildren<WindowBuyItemCategoryLives>(true).gameObject.SetActive(false);
                ElementManager.Instance.Get("WindowBuyItem").transform.Find("ButtonBuyItem").gameObject.SetActive(true);
                break;
        }
    }

    // A window of WindowMain opened over the hideable GUI, and closed back to it.
    void ShowMainWindow(string window)
    {
        HideHideableGUI();
        EventManager.Instance.OnShowGUIWindow("WindowMain", window);
    }

    void HideMainWindow(string window)
    {
        currentWindow = string.Empty;
        EventManager.Instance.OnHideGUIWindow("WindowMain", window);
        ShowHideableGUI();
    }

    public void ShowHideableGUI()
    {
        foreach (string element in hideableGUI)
        {
            EventManager.Instance.OnShowGUIElement(element);
        }
    }

    public void HideHideableGUI()
    {
        foreach (string element in hideableGUI)
        {
            EventManager.Instance.OnHideGUIElement(element);
        }
    }

    public IEnumerator LoadNextScene()
    {
        return clouds.LoadLevel(AppManager.nextSceneName);
    }

    // The level's boosters: a tool's button (parameter: its type) starts it when one is in stock or
    // the mode makes it free, else asks to buy it under the shadow, which holds the level; accept
    // (spends one) and deny of the target picked, the compass' turns; the buy window's buy and close
    // (out of moves: give up).
    private void OnToolClick(string elementName, GameObject sender, string parameter)
    {
        switch (elementName)
        {
            case "ButtonTool":
                int toolType = int.Parse(parameter);
                currentUseItem.SetItemAsTool(((en_ToolsTypes)toolType).ToString(), toolType, 1);
                if (ProgressManager.Instance.PlayerDataXml.Tools[toolType].Count <= 0 && !ToolIsFree(toolType))
                {
                    AskToBuy();
                    EventManager.Instance.OnShadowShow();
                    ElementManager.Instance.Get("WindowBuyItem").transform.Find("ButtonAdsTool").gameObject.SetActive(AppManager.Instance.adsManager.CheckAds(en_AdPlacementType.ShopTool));
                }
                else if (FindObjectOfType<Level>() != null && !currentUseItem.DuringUseTool)
                {
                    currentUseItem.DuringUseTool = true;
                    EventManager.Instance.OnHideGUIWindowElement("Tools");
                    EventManager.Instance.OnShowGUIWindowElement("ToolUse");
                    EventManager.Instance.OnUseToolStarted(toolType);
                }
                break;
            case "ButtonToolAccept":
                if (currentUseItem.DuringUseTool && Tools.Instance.useToolSelected)
                {
                    if (!ToolIsFree(currentUseItem.ToolType))
                        CurrencyManager.SpendTool((en_ToolsTypes)currentUseItem.ToolType, 1);
                    EventManager.Instance.OnUseToolAccepted();
                    EndToolUse();
                }
                break;
            case "ButtonToolDeny":
                if (currentUseItem.DuringUseTool)
                {
                    EventManager.Instance.OnUseToolDenied();
                    EndToolUse();
                }
                break;
            case "ButtonRotateLeft":
                EventManager.Instance.OnRotateBoardClicked("left");
                break;
            case "ButtonRotateRight":
                EventManager.Instance.OnRotateBoardClicked("right");
                break;
            case "ButtonBuyItem":
            case "ButtonBuyItemClose":
                currentWindow = string.Empty;
                EventManager.Instance.OnHideGUIWindow("WindowSmall", "WindowBuyItem");
                EventManager.Instance.OnShadowHide();
                ElementManager.Instance.Get("WindowBuyItem").transform.Find("ButtonAdsMoves").gameObject.SetActive(false);
                ElementManager.Instance.Get("WindowBuyItem").transform.Find("ButtonAdsTool").gameObject.SetActive(false);
                if (elementName == "ButtonBuyItem")
                    Buy(false);
                else if (currentUseItem.ItemToBuy == CurrentUseItem.Item.Moves)
                    EventManager.Instance.OnNoMoreMovesAndQuit();
                break;
        }
    }

    void EndToolUse()
    {
        currentUseItem.DuringUseTool = false;
        EventManager.Instance.OnHideGUIWindowElement("ToolUse");
        EventManager.Instance.OnShowGUIWindowElement("Tools");
    }

    bool ToolIsFree(int toolType)
    {
        en_GameModes mode = ProgressManager.Instance.LevelDataXML.GameModes[0].GameMode;
        GameplayModeInfoXml info = ProgressManager.Instance.GameElementsXml.GameplayModesInfo.FirstOrDefault(m => m.Mode == mode);
        return info != null && info.ToolIsInfinity(toolType);
    }

    // The buy window for the item set in currentUseItem, at its price.
    void AskToBuy()
    {
        currentUseItem.UpdateItemCost();
        currentWindow = "WindowBuyItem";
        EventManager.Instance.OnShowGUIWindow("WindowSmall", "WindowBuyItem");
    }

    // Buys the item set in currentUseItem: paid in gold (from an ad: free, moves at the ad's
    // count), then given; short of gold, the shop opens on its gold page. Gold and money offers go
    // to the store.
    public void Buy(bool fromAds)
    {
        CurrentUseItem item = currentUseItem;
        PlayerDataXml player = ProgressManager.Instance.PlayerDataXml;
        item.UpdateItemCost();
        int cost = fromAds ? 0 : item.ItemCost;
        if (item.ItemToBuy == CurrentUseItem.Item.Gold
            || (item.ItemToBuy == CurrentUseItem.Item.SpecialOffer && !ShopManager.Instance.IsOfferByGold(item.PurchaseId)))
        {
            FindObjectOfType<IAPManager>().Purchase(item.PurchaseId);
            return;
        }
        if (item.ItemToBuy == CurrentUseItem.Item.SpecialOffer)
            cost = ShopManager.Instance.GetPriceInGold(item.PurchaseId);
        if (cost > player.Gold)
        {
            item.PreviousItemToBuy = item.ItemToBuy;
            currentWindow = "WindowShop";
            EventManager.Instance.OnShowGUIWindow("WindowMain", "WindowShop");
            EventManager.Instance.OnShadowShow();
            EventManager.Instance.OnChangeShopPage("Gold");
            return;
        }
        switch (item.ItemToBuy)
        {
            case CurrentUseItem.Item.Tool:
                CurrencyManager.SpendGold(TransactionType.TOOL, cost);
                CurrencyManager.PurchaseTool((en_ToolsTypes)item.ToolType, item.ToolNumberValue);
                break;
            case CurrentUseItem.Item.Moves:
                CurrencyManager.SpendGold(TransactionType.MOVES, cost);
                int moves = fromAds ? AppManager.Instance.adsManager.GetMovesFromAdsCount() : MovesToBuy;
                Level level = FindObjectOfType<Level>();
                if (level != null)
                    EventManager.Instance.OnAddMoves(level.CurrentMoves + moves);
                else
                    CurrencyManager.PurchaseMoves(moves);
                break;
            case CurrentUseItem.Item.Life:
                CurrencyManager.SpendGold(TransactionType.LIFE, cost);
                CurrencyManager.PurchaseLives(LivesToBuy);
                break;
            case CurrentUseItem.Item.Avatar:
                CurrencyManager.SpendGold(TransactionType.AVATAR, cost);
                AvatarsManager.SetAvatarIsBought(item.AvatarID);
                break;
            case CurrentUseItem.Item.SpecialOffer:
                ShopManager.Instance.GetOfferReward(item.PurchaseId);
                break;
        }
        StartCoroutine(ProgressManager.Instance.SavePlayerData());
    }
}
