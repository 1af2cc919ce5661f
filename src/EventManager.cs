/*
 * Keeps one EventManager alive across scene loads and uses it as a central message hub. For each
 * kind of notification it declares a delegate type and a static event, and a raise method that
 * passes its arguments unchanged to every subscribed handler. Four level-update signatures use
 * public static delegate fields instead of events. Listeners subscribe to the static members with
 * +=, while senders call the raise methods, mostly through Instance (three raisers are static).
 * Each raiser checks for null first, so raising with no subscribers does nothing. Only
 * OnShowGUIWindow touches outside state, by writing TouchManager.currentWindow.
 */
using UnityEngine;

public class EventManager : MonoBehaviour 
{
    /// <summary>
    /// Holds the first EventManager whose Awake ran; it stays null until then, and Unity's
    /// overloaded equality makes it compare equal to null again once that object has been
    /// destroyed.
    /// </summary>
    private static EventManager instance = null;
    /// <summary>
    /// Read-only accessor with no lazy creation: a call such as
    /// EventManager.Instance.OnGoldUpdated() throws a NullReferenceException unless an EventManager
    /// exists in a loaded scene and has already woken.
    /// </summary>
    public static EventManager Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// Each delegate type fixes the argument list its event carries; handlers must match it
    /// exactly, so changing a signature here means updating every subscriber and the matching raise
    /// method together.
    /// </summary>
    public delegate void ScreenOrientationChange(ScreenOrientation orientation);
    /// <summary>
    /// Events are static, so subscriptions belong to the class rather than to an instance: a
    /// handler added with += stays in the list across scene loads and across replacement of the
    /// singleton, until it is removed with -= using an equal delegate.
    /// </summary>
    public static event ScreenOrientationChange onScreenOrientationChange;

    /// <summary>
    /// ObjectScaleChange and the CameraChangeSize event below share the same (string, string) shape
    /// but keep separate invocation lists, so raising one never reaches handlers of the other.
    /// </summary>
    public delegate void ObjectScaleChange(string eventName, string parameter);
    public static event ObjectScaleChange onObjectScaleChange;

    public delegate void CameraChangeSize(string eventName, string parameter);
    public static event CameraChangeSize onCameraChangeSize;

    public delegate void RatioInitialized();
    public static event RatioInitialized onRatioInitialized;

    /// <summary>
    /// The target, bounds collider and camera size are forwarded as given; nothing here checks for
    /// a null collider or a non-positive size, so handlers receive such values unchanged.
    /// </summary>
    public delegate void ZoomInCamera(Vector3 target, BoxCollider2D bounds, float cameraSize);
    public static event ZoomInCamera onZoomInCamera;

    public delegate void ZoomOutCamera(Vector3 target);
    public static event ZoomOutCamera onZoomOutCamera;

    public delegate void ZoomFinishCamera(string parameter);
    public static event ZoomFinishCamera onZoomFinishCamera;

    public delegate void DestroyGUI(int state);
    /// <summary>
    /// Unlike most events here, this one has no "on" prefix, and its raiser is DestroyGUITrigger
    /// rather than a method named after the event.
    /// </summary>
    public static event DestroyGUI destroyGui;

    /// <summary>
    /// The default for showAnother applies only when code invokes the delegate directly and leaves
    /// it out; OnShowGUIWindow always passes the value it received, so its own default of false
    /// decides the usual case.
    /// </summary>
    public delegate void ShowGUIWindow(string element, string elementName, bool showAnother = false);
    public static event ShowGUIWindow onShowGUIWindow;

    public delegate void HideGUIWindow(string element, string elementName);
    public static event HideGUIWindow onHideGUIWindow;

    public delegate void ShowGUIWindowElement(string elementName);
    public static event ShowGUIWindowElement onShowGUIWindowElement;

    public delegate void HideGUIWindowElement(string elementName);
    public static event HideGUIWindowElement onHideGUIWindowElement;

    public delegate void ShowGUIElement(string elementName);
    public static event ShowGUIElement onShowGUIElement;

    public delegate void HideGUIElement(string elementName);
    public static event HideGUIElement onHideGUIElement;

    public delegate void ActionGUIWindow(string name);
    /// <summary>
    /// Also lacks the "on" prefix; it is raised by OnActionGUIWindow and carries a single name
    /// string.
    /// </summary>
    public static event ActionGUIWindow actionGUIWindow;

    public delegate void FinishTransitionGUIElement(string elementName, string parameter);
    public static event FinishTransitionGUIElement onFinishTransitionGUIElement;

    public delegate void SkipOffer();
    public static event SkipOffer onSkipOffer;

    public delegate void ActiveNewOffersInShop();
    public static event ActiveNewOffersInShop onActiveNewOffersInShop;

    public delegate void Click(string elementName, GameObject gameObject, string parameter);
    /// <summary>
    /// Click and the ClickForward event below have identical signatures but separate invocation
    /// lists; the sender chooses which set of handlers hears a click by calling OnClick or
    /// OnClickForward.
    /// </summary>
    public static event Click onClick;

    public delegate void ClickForward(string elementName, GameObject gameObject, string parameter);
    public static event ClickForward onClickForward;

    public delegate void UpdateGUIElement(string elementName);
    public static event UpdateGUIElement onUpdateGUIElement;

    public delegate void ResetGUIElement(string elementName);
    public static event ResetGUIElement onResetGUIElement;

    /// <summary>
    /// Unlike the events, these four members are plain public static delegate fields, so any code
    /// may assign them with = (dropping every other handler), set them to null, or invoke them
    /// directly without the raise methods. Declaring the field before its delegate type is legal
    /// C#, because member order inside a class does not matter.
    /// </summary>
    public static UpdateGUIElement_LevelStart onUpdateGUIElement_LevelStart;
    public delegate void UpdateGUIElement_LevelStart(string elementName, int spriteId, int limit);

    public static UpdateGUIElement_LevelStartMulti onUpdateGUIElement_LevelStartMulti;
    /// <summary>
    /// Arrays are reference types, so every handler receives the same int[] instance the sender
    /// passed; a handler that changes an element changes what later handlers and the caller see.
    /// </summary>
    public delegate void UpdateGUIElement_LevelStartMulti(string elementName, int spriteId, int[] limit);

    public static UpdateGUIElement_Level onUpdateGUIElement_Level;
    public delegate void UpdateGUIElement_Level(string elementName, int value);

    public static UpdateGUIElement_LevelMulti onUpdateGUIElement_LevelMulti;
    public delegate void UpdateGUIElement_LevelMulti(string elementName, int[] value);

    public delegate void MapControl(string parameter, string parameter2);
    public static event MapControl onMapControl;

    /// <summary>
    /// The remaining time arrives as separate hours, minutes and seconds plus a show flag; no
    /// normalisation happens here, so a raise with (true, 0, 90, 0) reaches handlers exactly as 0
    /// hours, 90 minutes, 0 seconds.
    /// </summary>
    public delegate void LifeCounterChangedEventHandler(bool show, int hours, int minutes, int seconds);
    public static event LifeCounterChangedEventHandler onLifeCounterChanged;

    public delegate void LifesUpdatedEventHandler();
    public static event LifesUpdatedEventHandler onLifesUpdated;

    public delegate void AvatarUpdatedEventHandler();
    public static event AvatarUpdatedEventHandler onAvatarUpdated;

    public delegate void GoldUpdatedEventHandler();
    public static event GoldUpdatedEventHandler onGoldUpdated;

    public delegate void ItemsCountUpdatedEventHandler();
    public static event ItemsCountUpdatedEventHandler onItemsCountUpdated;

    public delegate void AddMoves(int movesToAdd);
    public static event AddMoves onAddMoves;

    public delegate void MovesUpdatedEventHandler(int availableMoves);
    public static event MovesUpdatedEventHandler onMovesUpdated;

    public delegate void PointsUpdatedEventHandler(int currentPointsValue);
    public static event PointsUpdatedEventHandler onPointsUpdated;

    public delegate void CoinsUpdatedEventHandler(int currentCoinsValue);
    public static event CoinsUpdatedEventHandler onCoinsUpdated;

    public delegate void UpdateGoalEventHandler(en_ItemsTypes goalType, int newValue);
    public static event UpdateGoalEventHandler onUpdateGoal;

    public delegate void UpdateGoalRobberEventHandler(en_ItemsTypes goalName, int newValue);
    public static event UpdateGoalRobberEventHandler onUpdateGoalRobber;

    public delegate void RemovedItemEventHandler(ItemBase item);
    public static event RemovedItemEventHandler onRemovedItem;

    public delegate void ComponentsArrowLeftHandler();
    public static event ComponentsArrowLeftHandler onComponentsArrowLeft;

    public delegate void ComponentsArrowRightHandler();
    public static event ComponentsArrowRightHandler onComponentsArrowRight;

    public delegate void AvatarArrowLeftHandler();
    public static event AvatarArrowLeftHandler onAvatarArrowLeft;

    public delegate void AvatarArrowRightHandler();
    public static event AvatarArrowRightHandler onAvatarArrowRight;

    public delegate void PromoCodeHandler();
    public static event PromoCodeHandler onPromoCode;

    public delegate void PromoCodeOkHandler();
    public static event PromoCodeOkHandler onPromoCodeOk;

    public delegate void PromoQRHandler();
    public static event PromoQRHandler onPromoQR;

    public delegate void PromoQROffHandler();
    public static event PromoQROffHandler onPromoQROff;

    public delegate void SendSupportMailHandler();
    public static event SendSupportMailHandler onSendSupportMailHandler;

    public delegate void HowToArrowLeftHandler();
    public static event HowToArrowLeftHandler onHowToArrowLeft;

    public delegate void HowToArrowRightHandler();
    public static event HowToArrowRightHandler onHowToArrowRight;

    public delegate void ShadowShowHandler();
    public static event ShadowShowHandler onShadowShow;

    public delegate void CloudConnectionShowHandler();
    public static event CloudConnectionShowHandler onCloudConnectionShow;

    public delegate void CloudConnectionHideHandler();
    public static event CloudConnectionHideHandler onCloudConnectionHide;

    public delegate void ShadowHideHandler();
    public static event ShadowHideHandler onShadowHide;

    public delegate void LevelSelectedEventHandler();
    public static event LevelSelectedEventHandler onLevelSelected;

    public delegate void SetCloudsHandler();
    public static event SetCloudsHandler onSetClouds;

    /// <summary>
    /// count defaults to 0 both here and in OnToolsUpdated, so a parameterless OnToolsUpdated()
    /// delivers 0 to every handler.
    /// </summary>
    public delegate void ToolsUpdatedEventHandler(int count = 0);
    public static event ToolsUpdatedEventHandler onToolsUpdated;

    public delegate void RotateBoardClickedEventHandler(string direction);
    public static event RotateBoardClickedEventHandler onRotateBoardClicked;

    public delegate void UseToolStartedEventHandler(int toolType);
    public static event UseToolStartedEventHandler onUseToolStarted;

    public delegate void UseToolAcceptedEventHandler();
    public static event UseToolAcceptedEventHandler onUseToolAccepted;

    public delegate void UseToolDeniedEventHandler();
    public static event UseToolDeniedEventHandler onUseToolDenied;

    public delegate void UseToolSelectedEventHandler();
    public static event UseToolSelectedEventHandler onUseToolSelected;

    public delegate void LevelPause(bool pause);
    public static event LevelPause onLevelPause;

    public delegate void NoMoreMovesAndQuit();
    public static event NoMoreMovesAndQuit onNoMoreMovesAndQuit;

    /// <summary>
    /// Handlers receive the AccountType value exactly as it was passed to OnChangeShopAccount.
    /// </summary>
    public delegate void ChangeShopAccountHandler(LORLEZAExternalPluginsWrapper.AccountType type);
    public static event ChangeShopAccountHandler onChangeShopAccount;

    public delegate void ChangeShopPageHandler(string pageName);
    public static event ChangeShopPageHandler onChangeShopPage;

    public delegate void UpdateOffersHandler();
    public static event UpdateOffersHandler onUpdateOffers;

    public delegate void AchieveScroll(string dir);
    public static event AchieveScroll onAchieveScroll;

    public delegate void ShowSpecialOffer(float delay);
    public static event ShowSpecialOffer onShowSpecialOffer;

    public delegate void ShowSubtitlesHandler(string subName, float sec);
    /// <summary>
    /// Like destroyGui, this event lacks the "on" prefix; its raiser is ShowSubtitles, which
    /// forwards the subtitle name and the seconds value unchanged.
    /// </summary>
    public static event ShowSubtitlesHandler showSubtitles;

    public delegate void LanguageChangedEventHandler();
    public static event LanguageChangedEventHandler onLanguageChanged;

    public delegate void IAPInventoryUpdatedEventHandler();
    public static event IAPInventoryUpdatedEventHandler onIAPInventoryUpdated;

    public delegate void OnUpdateStandingsEventHandler(string worldId, int score, int level, string objectName);
    public static event OnUpdateStandingsEventHandler onUpdateStandings;

    public delegate void OnFacebookLoginChangedEventHandler(bool value);
    public static event OnFacebookLoginChangedEventHandler onFacebookLoginChanged;

    public delegate void OnBombPauseEventHandler(bool value);
    public static event OnBombPauseEventHandler onBombPause;

    public delegate void OnCheckMailboxEventHandler(bool value);
    public static event OnCheckMailboxEventHandler onCheckMailbox;

    public delegate void OnChangeMailsCountEventHandler(int messages);
    public static event OnChangeMailsCountEventHandler onChangeMails;

    public delegate void OnTreasureHuntEventHandler();
    public static event OnTreasureHuntEventHandler onTreasureHunt;

    public delegate void OnConditionsManagerUpdateEventHandler();
    public static event OnConditionsManagerUpdateEventHandler onConditionsManagerUpdate;

    public delegate void OnWorldUnlockedEventHandler(string worldId);
    public static event OnWorldUnlockedEventHandler onWorldUnlocked;

    public delegate void OnStarsUpdatedEventHandler();
    public static event OnStarsUpdatedEventHandler onStarsUpdated;

    public delegate void OnFirstWinChangedHandler(bool value);
    public static event OnFirstWinChangedHandler onFirstWinChanged;

    public delegate void OnShopUpdatedEventHandler(bool value);
    public static event OnShopUpdatedEventHandler onShopUpdated;

    /// <summary>
    /// Both parameters have defaults, mirrored in OnShowReward, so a bare OnShowReward() delivers
    /// RewardType.INVALID and a null string; handlers have to cope with both.
    /// </summary>
    public delegate void OnShowRewardEventHandler(RewardType rewardType = RewardType.INVALID, string parameter = null);
    public static event OnShowRewardEventHandler onShowReward;

    public delegate void OnHideRewardEventHandler();
    public static event OnHideRewardEventHandler onHideReward;

    /// <summary>
    /// Keeps a single live EventManager: the first one to wake claims instance, and any later one,
    /// such as a copy in a scene loaded afterwards, destroys itself.
    /// </summary>
    private void Awake()
    {
        // Unity's == treats a destroyed object as null, so if the previous holder has been
        // destroyed this test fails and the new object takes over instead of destroying itself.
        if ((instance != null) && (instance != this))
        {
            // Destroying gameObject removes the whole GameObject, including any other components
            // on it; the return stops the duplicate from overwriting instance or being marked
            // persistent.
            Destroy(gameObject);
            return;
        }

        instance = this;

        // Persisting across scene loads keeps Instance non-null after a scene change, so senders
        // can keep raising through it.
        DontDestroyOnLoad(gameObject);

    }

    void Update()
    {

    }

    /// <summary>
    /// Every raiser follows this pattern: the null check avoids the NullReferenceException that
    /// invoking an empty event would throw. When handlers are subscribed they run synchronously in
    /// subscription order, and an exception in one skips the rest and propagates to whoever called
    /// the raiser.
    /// </summary>
    public void OnScreenOrientationChange(ScreenOrientation orient)
    {
        if (onScreenOrientationChange != null)
        {
            onScreenOrientationChange(orient);
        }
    }

    public void OnObjectScaleChange(string eventName, string parameter)
    {
        if (onObjectScaleChange != null)
        {
            onObjectScaleChange(eventName, parameter);
        }
    }

    public void OnCameraChangeSize(string eventName, string parameter)
    {
        if (onCameraChangeSize != null)
        {
            onCameraChangeSize(eventName, parameter);
        }
    }

    public void OnRatioInitialized()
    {
        if (onRatioInitialized != null)
        {
            onRatioInitialized();
        }
    }

    public void OnZoomInCamera(Vector3 target, BoxCollider2D bounds, float cameraSize)
    {
        if (onZoomInCamera != null)
        {
            onZoomInCamera(target, bounds, cameraSize);
        }
    }

    public void OnZoomOutCamera(Vector3 target)
    {
        if (onZoomOutCamera != null)
        {
            onZoomOutCamera(target);
        }
    }

    public void OnZoomFinishCamera(string parameter)
    {
        if (onZoomFinishCamera != null)
        {
            onZoomFinishCamera(parameter);
        }
    }

    public void DestroyGUITrigger(int state)
    {
        if (destroyGui != null)
        {
            destroyGui(state);
        }
    }

    /// <summary>
    /// TouchManager.currentWindow is updated before the event fires, even when nobody is
    /// subscribed, so handlers already read the new value; it receives elementName, not nameWindow.
    /// </summary>
    public void OnShowGUIWindow(string nameWindow, string elementName, bool showAnother = false)
    {
        TouchManager.currentWindow = elementName;
        if (onShowGUIWindow != null)
        {
            onShowGUIWindow(nameWindow, elementName, showAnother);
        }
    }

    /// <summary>
    /// Only the two names are forwarded, and TouchManager.currentWindow is left as it is, so it
    /// keeps the value from the latest OnShowGUIWindow.
    /// </summary>
    public void OnHideGUIWindow(string nameWindow, string elementName, bool showAnother = false)
    {
        if (onHideGUIWindow != null)
        {
            onHideGUIWindow(nameWindow, elementName);
        }
    }

    public void OnShowGUIWindowElement(string elementName)
    {
        if (onShowGUIWindowElement != null)
        {
            onShowGUIWindowElement(elementName);
        }
    }

    public void OnHideGUIWindowElement(string elementName)
    {
        if (onHideGUIWindowElement != null)
        {
            onHideGUIWindowElement(elementName);
        }
    }

    public void OnShowGUIElement(string name)
    {
        if (onShowGUIElement != null)
        {
            onShowGUIElement(name);
        }
    }

    /// <summary>
    /// Raises the same event twice, first with name and then with windowType. OnShowGUIElement("A",
    /// "B") calls every handler with "A" and then every handler with "B". If a handler throws
    /// during the first round, the second round never happens.
    /// </summary>
    public void OnShowGUIElement(string name, string windowType)
    {
        if (onShowGUIElement != null)
        {
            onShowGUIElement(name);
            onShowGUIElement(windowType); 
        }
    }

    public void OnHideGUIElement(string name)
    {
        if (onHideGUIElement != null)
        {
            onHideGUIElement(name);
        }
    }

    /// <summary>
    /// Uses the same two-round scheme as the showing overload: handlers see name first, then
    /// windowType.
    /// </summary>
    public void OnHideGUIElement(string name, string windowType)
    {
        if (onHideGUIElement != null)
        {
            onHideGUIElement(name);
            onHideGUIElement(windowType);
        }
    }

    public void OnActionGUIWindow(string name)
    {
        if (actionGUIWindow != null)
        {
            actionGUIWindow(name);
        }
    }

    public void OnFinishTransitionGUIElement(string name, string parameter)
    {
        if (onFinishTransitionGUIElement != null)
        {
            onFinishTransitionGUIElement(name, parameter);
        }
    }

    public void OnSkipOffer()
    {
        if (onSkipOffer != null)
        {
            onSkipOffer();
        }
    }

    public void OnActiveNewOffersInShop()
    {
        if (onActiveNewOffersInShop != null)
        {
            onActiveNewOffersInShop();
        }
    }

    /// <summary>
    /// The parameter named gameObject hides the inherited Component.gameObject property inside this
    /// method, so the GameObject forwarded is the caller's and not the one carrying the
    /// EventManager.
    /// </summary>
    public void OnClick(string name, GameObject gameObject, string parameter)
    {
        if (onClick != null)
        {
            onClick(name, gameObject, parameter);
        }
    }

    /// <summary>
    /// The same hiding of gameObject by the parameter applies here as in OnClick.
    /// </summary>
    public void OnClickForward(string name, GameObject gameObject, string parameter)
    {
        if (onClickForward != null)
        {
            onClickForward(name, gameObject, parameter);
        }
    }

    public void OnUpdateGUIElement(string name)
    {
        if (onUpdateGUIElement != null)
        {
            onUpdateGUIElement(name);
        }
    }

    public void OnResetGUIElement(string name)
    {
        if (onResetGUIElement != null)
        {
            onResetGUIElement(name);
        }
    }

    /// <summary>
    /// This raiser and the three after it invoke the public delegate fields declared earlier;
    /// because outside code can reassign those fields, the handlers called are whatever was last
    /// assigned or combined into them.
    /// </summary>
    public void OnUpdateGUIElement_LevelStart(string elementName, int spriteId, int limit)
    {
        if (onUpdateGUIElement_LevelStart != null)
        {
            onUpdateGUIElement_LevelStart(elementName, spriteId, limit);
        }
    }

    public void OnUpdateGUIElement_LevelStartMulti(string elementName, int spriteId, int[] limit)
    {
        if (onUpdateGUIElement_LevelStartMulti != null)
        {
            onUpdateGUIElement_LevelStartMulti(elementName, spriteId, limit);
        }
    }

    public void OnUpdateGUIElement_Level(string elementName, int value)
    {
        if (onUpdateGUIElement_Level != null)
        {
            onUpdateGUIElement_Level(elementName, value);
        }
    }

    public void OnUpdateGUIElement_LevelMulti(string elementName, int[] value)
    {
        if (onUpdateGUIElement_LevelMulti != null)
        {
            onUpdateGUIElement_LevelMulti(elementName, value);
        }
    }

    public void OnMapControl(string parameter, string parameter2)
    {
        if (onMapControl != null)
        {
            onMapControl(parameter, parameter2);
        }
    }

    public void OnLifeCounterChanged(bool show, int hours, int minutes, int seconds)
    {
        if (onLifeCounterChanged != null)
        {
            onLifeCounterChanged(show, hours, minutes, seconds);
        }
    }

    public void OnLifesUpdated()
    {
        if (onLifesUpdated != null)
        {
            onLifesUpdated();
        }
    }

    public void OnAvatarUpdated()
    {
        if (onAvatarUpdated != null)
        {
            onAvatarUpdated();
        }
    }

    public void OnGoldUpdated()
    {
        if (onGoldUpdated != null)
        {
            onGoldUpdated();
        }
    }

    public void OnItemsCountUpdated()
    {
        if (onItemsCountUpdated != null)
        {
            onItemsCountUpdated();
        }
    }

    /// <summary>
    /// The move count is forwarded untouched; zero and negative values reach handlers as they are.
    /// </summary>
    public void OnAddMoves(int movesToAdd)
    {
        if (onAddMoves != null)
        {
            onAddMoves(movesToAdd);
        }
    }

    public void OnMovesUpdated(int availableMoves)
    {
        if (onMovesUpdated != null)
        {
            onMovesUpdated(availableMoves);
        }
    }

    public void OnPointsUpdated(int currentPointsValue)
    {
        if (onPointsUpdated != null)
        {
            onPointsUpdated(currentPointsValue);
        }
    }

    public void OnCoinsUpdated(int currentCoinsValue)
    {
        if (onCoinsUpdated != null)
        {
            onCoinsUpdated(currentCoinsValue);
        }
    }

    /// <summary>
    /// onUpdateGoal and onUpdateGoalRobber take identical arguments; which one fires depends only
    /// on which raiser the sender calls.
    /// </summary>
    public void OnUpdateGoal(en_ItemsTypes goalType, int newValue)
    {
        if (onUpdateGoal != null)
        {
            onUpdateGoal(goalType, newValue);
        }
    }

    public void OnUpdateGoalRobber(en_ItemsTypes goalName, int newValue)
    {
        if (onUpdateGoalRobber != null)
        {
            onUpdateGoalRobber(goalName, newValue);
        }
    }

    public void OnRemovedItem(ItemBase item)
    {
        if (onRemovedItem != null)
        {
            onRemovedItem(item);
        }
    }

    public void OnComponentsArrowLeft()
    {
        if (onComponentsArrowLeft != null)
        {
            onComponentsArrowLeft();
        }
    }

    public void OnComponentsArrowRight()
    {
        if (onComponentsArrowRight != null)
        {
            onComponentsArrowRight();
        }
    }

    public void OnAvatarArrowLeft()
    {
        if (onAvatarArrowLeft != null)
        {
            onAvatarArrowLeft();
        }
    }

    public void OnAvatarArrowRight()
    {
        if (onAvatarArrowRight != null)
        {
            onAvatarArrowRight();
        }
    }

    public void OnPromoCode()
    {
        if (onPromoCode != null)
        {
            onPromoCode();
        }
    }

    public void OnPromoCodeOk()
    {
        if (onPromoCodeOk != null)
        {
            onPromoCodeOk();
        }
    }

    public void OnPromoQR()
    {
        if (onPromoQR != null)
        {
            onPromoQR();
        }
    }

    public void OnPromoQROff()
    {
        if (onPromoQROff != null)
        {
            onPromoQROff();
        }
    }

    public void OnSendSupportMailHandler()
    {
        if (onSendSupportMailHandler != null)
        {
            onSendSupportMailHandler();
        }
    }

    public void OnHowToArrowLeft()
    {
        if (onHowToArrowLeft != null)
        {
            onHowToArrowLeft();
        }
    }

    public void OnHowToArrowRight()
    {
        if (onHowToArrowRight != null)
        {
            onHowToArrowRight();
        }
    }

    public void OnShadowShow()
    {
        if (onShadowShow != null)
        {
            onShadowShow();
        }
    }

    public void OnCloudConnectionShow()
    {
        if (onCloudConnectionShow != null)
        {
            onCloudConnectionShow();
        }
    }

    public void OnCloudConnectionHide()
    {
        if (onCloudConnectionHide != null)
        {
            onCloudConnectionHide();
        }
    }

    public void OnShadowHide()
    {
        if (onShadowHide != null)
        {
            onShadowHide();
        }
    }

    public void OnLevelSelected()
    {
        if (onLevelSelected != null)
        {
            onLevelSelected();
        }
    }

    public void OnSetClouds()
    {
        if (onSetClouds != null)
        {
            onSetClouds();
        }
    }

    public void OnToolsUpdated(int count = 0)
    {
        if (onToolsUpdated != null)
        {
            onToolsUpdated(count);
        }
    }

    public void OnRotateBoardClicked(string direction)
    {
        if (onRotateBoardClicked != null)
        {
            onRotateBoardClicked(direction);
        }
    }

    /// <summary>
    /// toolType is a plain int with no range check here, so any value is passed on to handlers.
    /// </summary>
    public void OnUseToolStarted(int toolType)
    {
        if (onUseToolStarted != null)
        {
            onUseToolStarted(toolType);
        }
    }

    public void OnUseToolAccepted()
    {
        if (onUseToolAccepted != null)
        {
            onUseToolAccepted();
        }
    }

    public void OnUseToolDenied()
    {
        if (onUseToolDenied != null)
        {
            onUseToolDenied();
        }
    }

    public void OnUseToolSelected()
    {
        if (onUseToolSelected != null)
        {
            onUseToolSelected();
        }
    }

    public void OnLevelPause(bool pause)
    {
        if (onLevelPause != null)
        {
            onLevelPause(pause);
        }
    }

    public void OnNoMoreMovesAndQuit()
    {
        if (onNoMoreMovesAndQuit != null)
        {
            onNoMoreMovesAndQuit();
        }
    }

    public void OnChangeShopAccount(LORLEZAExternalPluginsWrapper.AccountType type)
    {
        if (onChangeShopAccount != null)
        {
            onChangeShopAccount(type);
        }
    }

    public void OnChangeShopPage(string pageName)
    {
        if (onChangeShopPage != null)
        {
            onChangeShopPage(pageName);
        }
    }

    public void OnUpdateOffers()
    {
        if (onUpdateOffers != null)
        {
            onUpdateOffers();
        }
    }

    public void OnAchieveScroll(string dir)
    {
        if (onAchieveScroll != null)
        {
            onAchieveScroll(dir);
        }
    }

    /// <summary>
    /// The delay is only forwarded; nothing here waits, so any timing is up to the handlers.
    /// </summary>
    public void OnShowSpecialOffer(float delay)
    {
        if (onShowSpecialOffer != null)
        {
            onShowSpecialOffer(delay);
        }
    }

    public void ShowSubtitles(string subName, float sec)
    {
        if (showSubtitles != null)
        {
            showSubtitles(subName, sec);
        }
    }

    public void OnLanguageChanged()
    {
        if (onLanguageChanged != null)
        {
            onLanguageChanged();
        }
    }

    public void OnIAPInventoryUpdated()
    {
        if (onIAPInventoryUpdated != null)
        {
            onIAPInventoryUpdated();
        }
    }

    public void OnUpdateStandings(string worldId, int score, int level, string objectName)
    {
        if (onUpdateStandings != null)
        {
            onUpdateStandings(worldId, score, level, objectName);
        }
    }

    public void OnFacebookLoginChanged(bool value)
    {
        if (onFacebookLoginChanged != null)
        {
            onFacebookLoginChanged(value);
        }
    }

    public void OnBombPause(bool value)
    {
        if (onBombPause != null)
        {
            onBombPause(value);
        }
    }

    public void OnCheckMailbox(bool value)
    {
        if (onCheckMailbox != null)
        {
            onCheckMailbox(value);
        }
    }

    public void OnChangeMails(int messages)
    {
        if (onChangeMails != null)
        {
            onChangeMails(messages);
        }
    }

    /// <summary>
    /// Static, unlike most raisers: since it touches only the static event, it works without
    /// Instance and even when no EventManager exists in the scene.
    /// </summary>
    public static void OnTreasureHunt()
    {
        if (onTreasureHunt != null)
        {
            onTreasureHunt();
        }
    }

    /// <summary>
    /// Also static, so it can be called as EventManager.OnConditionsManagerUpdate() without an
    /// instance.
    /// </summary>
    public static void OnConditionsManagerUpdate()
    {
        if (onConditionsManagerUpdate != null)
        {
            onConditionsManagerUpdate();
        }
    }

    public void OnWorldUnlocked(string worldId)
    {
        if (onWorldUnlocked != null)
        {
            onWorldUnlocked(worldId);
        }
    }

    public void OnStarsUpdated()
    {
        if (onStarsUpdated != null)
        {
            onStarsUpdated();
        }
    }

    /// <summary>
    /// The third static raiser; the boolean is passed on unchanged.
    /// </summary>
    public static void OnFirstWinChanged(bool value)
    {
        if (onFirstWinChanged != null)
        {
            onFirstWinChanged(value);
        }
    }

    public void OnShopUpdated(bool value)
    {
        if (onShopUpdated != null)
        {
            onShopUpdated(value);
        }
    }

    /// <summary>
    /// Called with no arguments, it forwards RewardType.INVALID and null, the same defaults the
    /// delegate declares.
    /// </summary>
    public void OnShowReward(RewardType rewardType = RewardType.INVALID, string parameter = null)
    {
        if (onShowReward != null)
        {
            onShowReward(rewardType, parameter);
        }
    }

    public void OnHideReward()
    {
        if (onHideReward != null)
        {
            onHideReward();
        }
    }
}
