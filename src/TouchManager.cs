// Holds the input state shared by menus and map (open window, scene loading, waiting), the item being bought and the hideable HUD elements.
using UnityEngine;
using System.Collections;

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
    public string previouslyWindow = "empty";
    public CurrentUseItem currentUseItem = new CurrentUseItem();
    public CurrentUseItem CurrentUseItemm
    {
        get { return currentUseItem; }
    }
    public bool isWaiting { get; set; }
    public bool AvatarWorldMap { get; set; }

    // Names of the GUI elements (GUIMovableScript.windowName) hidden while a window or story covers the screen.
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
        EventManager.onClick += OnShopClick;
    }

    private void OnDestroy()
    {
        EventManager.onClick -= OnLevelClick;
        EventManager.onClick -= OnSettingsClick;
        EventManager.onClick -= OnFacebookClick;
        EventManager.onClick -= OnNavigationClick;
        EventManager.onClick -= OnShopClick;
    }

    // The way to a level and back: the main menu's play, the back buttons (parameter: the scene), the chosen world, the start window's play and close, the unlock window.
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
                StartCoroutine(ElementManager.Instance.Get<WorldMapScene>(ElementManager.WorldMapSceneComponentId).StartLevelCoroutine());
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

    // Facebook and mailbox clicks: log-in/out, invite, ask for a life, send moves, the inbox and its messages ("DATA;fid&id"), the account-switch window.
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
                HideHideableGUI();
                EventManager.Instance.OnShowGUIWindow("WindowMain", "WindowInbox");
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
        }
    }

    // The settings window: music and sound switches, the language, the support mail and the dial pad of the debug tools.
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
            case "Dial0": case "Dial1": case "Dial2": case "Dial3": case "Dial4":
            case "Dial5": case "Dial6": case "Dial7": case "Dial8": case "Dial9":
                DebugManager.Instance.Dial(parameter);
                break;
        }
    }

    // The level's own clicks: its end (back to the world map, or a replay), the reshuffle window and the treasure-hunt info.
    private void OnLevelClick(string elementName, GameObject sender, string parameter)
    {
        switch (elementName)
        {
            case "FinishLevel":
                if (parameter == "no_moves")
                    EventManager.Instance.OnNoMoreMovesAndQuit();
                else
                    StartCoroutine(clouds.LoadLevel(parameter == "restart" ? "island_1" : "WorldMapScene"));
                break;
            case "Reshuffling":
                currentWindow = parameter == "show" ? "WindowReshuffling" : string.Empty;
                if (parameter == "show")
                    EventManager.Instance.OnFinishTransitionGUIElement("WindowReshuffling", "show");
                break;
            case "WindowCoinInfo":
                EventManager.Instance.OnShowGUIWindow("WindowSmall", "WindowCoinInfo");
                break;
        }
    }

    // The shop: its button and pages, gold buys of tools, avatars and gold offers, store buys of coin packs and money offers; the buy-lives window.
    private void OnShopClick(string elementName, GameObject sender, string parameter)
    {
        switch (elementName)
        {
            case "ButtonShop":
                HideHideableGUI();
                EventManager.Instance.OnShowGUIWindow("WindowMain", "WindowShop");
                break;
            case "ButtonShopClose":
                currentWindow = string.Empty;
                EventManager.Instance.OnHideGUIWindow("WindowMain", "WindowShop");
                ShowHideableGUI();
                break;
            case "Offers": case "Gold": case "Tools": case "Avatars":
                EventManager.Instance.OnChangeShopPage(elementName);
                break;
            case "ButtonBuyTool1": case "ButtonBuyTool2": case "ButtonBuyTool3":
            case "ButtonBuyTool4": case "ButtonBuyTool5": case "ButtonBuyTool7":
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
                currentUseItem.UpdateItemCost();
                HideHideableGUI();
                EventManager.Instance.OnShowGUIWindow("WindowMain", "WindowBuyItem");
                ElementManager.Instance.Get<WindowBuyItemCategoryLives>("WindowBuyItem").Init(currentUseItem.ItemCost);
                break;
            case "ButtonBuyItem":
                Buy(false);
                break;
            case "ButtonBuyItemClose":
                currentWindow = string.Empty;
                EventManager.Instance.OnHideGUIWindow("WindowMain", "WindowBuyItem");
                ShowHideableGUI();
                break;
        }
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

    // Buys the current item with gold at the catalogue's price (free after an ad); a gold offer is charged by ShopManager. Refused when the gold doesn't cover it.
    public void Buy(bool fromAds)
    {
        currentUseItem.UpdateItemCost();
        if (currentUseItem.ItemToBuy == CurrentUseItem.Item.SpecialOffer)
            currentUseItem.ItemCost = ShopManager.Instance.GetPriceInGold(currentUseItem.PurchaseId);
        int cost = fromAds ? 0 : currentUseItem.ItemCost;
        PlayerDataXml playerData = ProgressManager.Instance.PlayerDataXml;
        if (playerData.Gold < cost)
        {
            Debug.Log("TouchManager : Buy : not enough gold for " + currentUseItem.ItemToBuy);
            return;
        }
        switch (currentUseItem.ItemToBuy)
        {
            case CurrentUseItem.Item.Tool:
                CurrencyManager.SpendGold(TransactionType.TOOL, cost);
                CurrencyManager.PurchaseTool((en_ToolsTypes)currentUseItem.ToolType, 1);
                break;
            case CurrentUseItem.Item.Life:
                CurrencyManager.SpendGold(TransactionType.LIFE, cost);
                CurrencyManager.PurchaseLives(5 - playerData.Lifes);
                break;
            case CurrentUseItem.Item.Avatar:
                CurrencyManager.SpendGold(TransactionType.AVATAR, cost);
                AvatarsManager.SetAvatarIsBought(currentUseItem.AvatarID);
                break;
            case CurrentUseItem.Item.SpecialOffer:
                ShopManager.Instance.GetOfferReward(currentUseItem.PurchaseId);
                break;
        }
        EventManager.Instance.OnGoldUpdated();
    }
}
