/*
 * Shows ads from a list of AdsItem entries, each of which names a provider, a placement, an ad id
 * and a paying-customer rule. Init creates the AdsManager_LORLEZA implementation and passes it the
 * shared AdsItems list; PlayAds and CheckAds later read that same list. Init also restores the ad
 * cooldown time and the paying-user flag. PlayAds picks the first item allowed for the placement
 * and sends it to a provider-specific show method. For AdMob and Unity Ads, the completion
 * callbacks send analytics, hide the cloud-connection indicator and, on a finished view, hand
 * LastShowedAd to the implementation.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;

/// <summary>
/// One configured ad slot. customerPaying may be null, "true" or "false"; CheckPaymentAds reads it.
/// </summary>
[Serializable]
public class AdsItem
{
    public en_AdProviderType provider;
    public en_AdPlacementType placement;
    public string adsID;
    public string customerPaying;
    public bool incentivized;

    public override string ToString()
    {
        return string.Format("Ads item: [provider:{0}, placement:{1}, adsID:{2}, customerPaying:{3}, incentivized:{4}]",
            provider,
            placement,
            adsID,
            customerPaying,
            incentivized);
    }
}

public class AdsManager : MonoBehaviour
{

    #region variables

    public const string InstanceDefaultName = "__Ads Manager__";

	public const string PKey_IsPaymentUser = "IS_PAYMENT_USER";
	public const string PKey_LastTimeAds = "LAST_TIME_ADS";

    public const string PKey_AdsIsPlayed = "isAdsPlayed";
	
	/// <summary>
	/// Defaults to true when nothing is stored. CheckPaymentUser updates it.
	/// </summary>
	public bool IsPaymentUser { get; private set;}

    private DateTime _LastTimeAds;

    /// <summary>
    /// Seconds left until _LastTimeAds, or 0 once that time has passed. It is built from the Minute
    /// and Second parts of the difference; for example, 2 min 3 s left gives 123.
    /// </summary>
    public int AdsUnableTime
    {
        get
        {
            if (_LastTimeAds.CompareTo(DateTime.UtcNow) <= 0)
                return 0;
            DateTime tempTime = new DateTime(_LastTimeAds.Ticks - DateTime.UtcNow.Ticks);
            return tempTime.Minute * 60 + tempTime.Second;
        }
    }
    public AdsItem LastShowedAd { get; private set; }

    public static bool MovesFromAdsUsed { get; set; }


    private IAdsManagerImplementation _Implementation;
    private static Mute mute;

    public List<AdsItem> AdsItems { get; private set; }

    public static int CountLoadingLevel = 0;

    /// <summary>
    /// Both equals Music | Sound as bit flags.
    /// </summary>
    private enum Mute
    {
        None = 0,
        Music = 1,
        Sound = 2,
        Both = 3,
    }

    #endregion

    #region getters setters
    #endregion

    #region unity methods

    /// <summary>
    /// Keeps a single manager: any duplicate removes its own component.
    /// </summary>
    public void Awake()
    {
        if (_Instance != null && _Instance != this) {
            DestroyImmediate(this, true);
            return;
        }
        _Instance = this;

		DontDestroyOnLoad(this);
    }

    public void OnDestroy()
    {
        if (_Implementation != null)
        {
            _Implementation.Destroy();
        }
    }

	public void Update ()
	{
		if (_Implementation != null)
		{
			_Implementation.Update();
		}
	}

    #endregion

    #region interface methods

    /// <summary>
    /// Must run before PlayAds, CheckAds or any method that uses the implementation, since they
    /// dereference _Implementation or AdsItems.
    /// </summary>
    public void Init()
	{	
		// create ad manager implementation
		_Implementation = new AdsManager_LORLEZA();

		// create ads items
		AdsItems = new List<AdsItem>();

        // start implementation
		StartCoroutine(_Implementation.Start(AdsItems));

		RefreshLastTime();

        if (!SecurePlayerPrefs.HasKey(PKey_IsPaymentUser))
        {
            IsPaymentUser = true;
        }
        else
        {
            IsPaymentUser = SecurePlayerPrefs.GetString(PKey_IsPaymentUser, Serializer.PKey).Equals("true", StringComparison.CurrentCultureIgnoreCase);
        }
	}

	/// <summary>
	/// A stored value shorter than two characters counts as absent, which resets the cooldown end
	/// to now.
	/// </summary>
	public void RefreshLastTime()
	{
        string lastTimeString = SecurePlayerPrefs.GetString(PKey_LastTimeAds, Serializer.PKey);
        if(lastTimeString.Length > 1)
		    _LastTimeAds = DateTime.Parse(lastTimeString);
        else
            _LastTimeAds = DateTime.UtcNow;
	}
	
	/// <summary>
	/// Throws when the implementation is not of type T, rather than returning a default value.
	/// </summary>
	public T GetImplementation<T>()
	{
		if (_Implementation is T)
		{
			return (T)_Implementation;
		}
		else
		{
			throw new Exception("Ads Manager : Incorrect casting ads manager implementation from : " + _Implementation.GetType().ToString() + " to : " + typeof(T).ToString());
		}
	}

    /// <summary>
    /// Takes the first item in list order that matches the placement and passes the payment rule.
    /// The played flag is set even when that provider does not end up showing anything.
    /// </summary>
    public void PlayAds(en_AdPlacementType placement)
    {
        foreach (AdsItem item in AdsItems)
            if (item.placement.Equals(placement) && CheckPaymentAds(item))
            {
                ShowAds(item);
                PlayerPrefs.SetInt(PKey_AdsIsPlayed, 1);
                break;
            }
    }

    /// <summary>
    /// Records LastShowedAd before dispatching, because the analytics callbacks read it. Adsorb and
    /// unknown providers throw, and Vungle does nothing.
    /// </summary>
    private void ShowAds(AdsItem adsItem)
    {
        Debug.Log(adsItem.provider);
        LastShowedAd = adsItem;

        switch (adsItem.provider)
        {
            case en_AdProviderType.AdMob:
                {
                    ShowAdMob(adsItem);
                    break;
                }
            case en_AdProviderType.Adsorb:
                {
                    ShowAdsorb(adsItem);
                    break;
                }
            case en_AdProviderType.UnityAds:
                {
                    ShowUnityAds(adsItem);
                    break;
                }
            case en_AdProviderType.Vungle:
                {
                    ShowVungle(adsItem);
                    break;
                }
            default:
                {
                    throw new UnityException("Ads Manager : not found provider show method : " + adsItem.provider.ToString()); ;
                }
        }
    }

    /// <summary>
    /// An empty id becomes null before the ready check. Nothing is shown, and the screen is not
    /// blocked, unless the ad is ready.
    /// </summary>
    private void ShowUnityAds(AdsItem adsItem)
    {
        if (string.IsNullOrEmpty(adsItem.adsID))
            adsItem.adsID = null;
        ShowOptions options = new ShowOptions();
        options.resultCallback = UnityAdsCallback;
        if (Advertisement.IsReady(adsItem.adsID))
        {
            BlockScreen();
            Advertisement.Show(adsItem.adsID, options);
        }
    }

    /// <summary>
    /// The event handlers are attached after LoadAd, and HandleAdLoaded shows the ad once loading
    /// completes.
    /// </summary>
    private void ShowAdMob(AdsItem adsItem)
    {
        GUIConnectionCloud.IsShow = true;
        EventManager.Instance.OnCloudConnectionShow();

        interstitialAd = new InterstitialAd(adsItem.adsID);

        AdRequest request = new AdRequest.Builder().Build();
        interstitialAd.LoadAd(request);

        interstitialAd.AdLoaded += HandleAdLoaded;
        interstitialAd.AdClosed += HandleAdClosed;
        interstitialAd.AdLeftApplication += HandleAdLeftApplication;
        interstitialAd.AdFailedToLoad += HandleAdFailedToLoad;
    }

    public InterstitialAd interstitialAd { get; set; }

    /// <summary>
    /// Detaches itself so the ad is shown only once per load.
    /// </summary>
    void HandleAdLoaded(object sender, EventArgs e)
    {
        EventManager.Instance.OnCloudConnectionHide();
        interstitialAd.AdLoaded -= HandleAdLoaded;
        interstitialAd.Show();
    }

    /// <summary>
    /// Treats closing as a finished view: it sends analytics, runs the implementation's after-show
    /// action, detaches the remaining handlers and destroys the ad.
    /// </summary>
    void HandleAdClosed(object sender, EventArgs e)
    {
        AnalyticsGlobalScript.SendEvent(AnalyticsCategory.Ads, AnalyticsAction.Watched,
            string.Format("{0}-{1}", LastShowedAd.placement, LastShowedAd.provider), 1);

        AfterShowAction();

        interstitialAd.AdClosed -= HandleAdClosed;
        interstitialAd.AdLeftApplication -= HandleAdLeftApplication;
        interstitialAd.AdFailedToLoad -= HandleAdFailedToLoad;
        
        interstitialAd.Destroy();
    }

    void HandleAdLeftApplication(object sender, EventArgs e)
    {
        EventManager.Instance.OnCloudConnectionHide();
        AnalyticsGlobalScript.SendEvent(AnalyticsCategory.Ads, AnalyticsAction.Skipped,
            string.Format("{0}-{1}", LastShowedAd.placement, LastShowedAd.provider), 1);
    }

    /// <summary>
    /// Cleans up the same handlers as HandleAdClosed, but skips AfterShowAction, so a failed load
    /// grants nothing.
    /// </summary>
    void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        AnalyticsGlobalScript.SendEvent(AnalyticsCategory.Ads, AnalyticsAction.Failed,
            string.Format("{0}-{1}", LastShowedAd.placement, LastShowedAd.provider), 1);

        EventManager.Instance.OnCloudConnectionHide();
        interstitialAd.AdClosed -= HandleAdClosed;
        interstitialAd.AdLeftApplication -= HandleAdLeftApplication;
        interstitialAd.AdFailedToLoad -= HandleAdFailedToLoad;
        interstitialAd.Destroy();
    }

    private void ShowAdsorb(AdsItem adsItem)
    {
        Debug.Log("[ADSORB] Playing ad with ad item: " + adsItem.ToString());
        throw new NotSupportedException("Ads Manager : Adsorb show method is not supported");
    }

    private void ShowVungle(AdsItem adsItem)
    {

    }

    private void BlockScreen()
    {
        GUIConnectionCloud.IsShow = true;
        EventManager.Instance.OnCloudConnectionShow();
    }

    /// <summary>
    /// Only Finished calls AfterShowAction. Failed and Skipped just log analytics and remove the
    /// screen block.
    /// </summary>
    private void UnityAdsCallback(ShowResult result)
    {
        Debug.Log("Ad result: " + result);
        switch (result)
        {
            case ShowResult.Finished:
                {
                    AnalyticsGlobalScript.SendEvent(AnalyticsCategory.Ads, AnalyticsAction.Watched,
                        string.Format("{0}-{1}", LastShowedAd.placement, LastShowedAd.provider), 1);
                    GUIConnectionCloud.IsShow = false;
                    EventManager.Instance.OnCloudConnectionHide();
                    AfterShowAction();
                    break;
                }
            case ShowResult.Failed:
                {
                    AnalyticsGlobalScript.SendEvent(AnalyticsCategory.Ads, AnalyticsAction.Failed,
                        string.Format("{0}-{1}", LastShowedAd.placement, LastShowedAd.provider), 1);
                    GUIConnectionCloud.IsShow = false;
                    EventManager.Instance.OnCloudConnectionHide();
                    break;
                }
            case ShowResult.Skipped:
                {
                    GUIConnectionCloud.IsShow = false;
                    EventManager.Instance.OnCloudConnectionHide();
                    AnalyticsGlobalScript.SendEvent(AnalyticsCategory.Ads, AnalyticsAction.Skipped,
                        string.Format("{0}-{1}", LastShowedAd.placement, LastShowedAd.provider), 1);
                    break;
                }
        }
    }

    /// <summary>
    /// Re-enables whatever the flag records as muted, then clears the flag.
    /// </summary>
    private void UnMute()
    {
        switch (mute)
        {
            case Mute.Both:
                {
                    SoundManager.Instance.EnableSound();
                    MusicManager.Instance.EnableMusic();
                    break;
                }
            case Mute.Sound:
                {
                    SoundManager.Instance.EnableSound();
                    break;
                }
            case Mute.Music:
                {
                    MusicManager.Instance.EnableMusic();
                    break;
                }
        }
        mute = Mute.None;
    }

    public void AfterShowAction()
    {
        _Implementation.AfterAdShowAction(LastShowedAd);
    }

    public void AfterFailedShowAction()
    {
        _Implementation.AfterFailedShowAction();
    }

    /// <summary>
    /// Stores the end of the cooldown: the given time, or now, plus the implementation's MaxTimeAds
    /// seconds. RefreshLastTime parses this value back.
    /// </summary>
    public void ResetLastTimeAds(DateTime? forceTime = null)
    {
        _LastTimeAds = (forceTime == null ? DateTime.UtcNow : (DateTime)forceTime);
        _LastTimeAds = _LastTimeAds.AddSeconds(_Implementation.MaxTimeAds);

        SecurePlayerPrefs.SetString(PKey_LastTimeAds, _LastTimeAds.ToString(), Serializer.PKey);
        PlayerPrefs.Save();
    }

    public bool CheckAvailableDayAds()
    {
		return _Implementation.CheckAvailableDayAds();
    }

    /// <summary>
    /// Example: null or "true" always allows the ad; "false" allows it only for non-paying users;
    /// any other value blocks it.
    /// </summary>
    public bool CheckPaymentAds(AdsItem adsItem)
    {
        if (adsItem.customerPaying == null)
            return true;
        return adsItem.customerPaying.Equals("true", StringComparison.OrdinalIgnoreCase) ||
            (adsItem.customerPaying.Equals("false", StringComparison.OrdinalIgnoreCase) && !IsPaymentUser);
    }

    public bool CheckAds(en_AdPlacementType placement)
    {
        return AdsItems.Any(s => s.placement == placement && CheckPaymentAds(s));
    }

    #region Methods

    public int GetMovesFromAdsCount()
    {
        return _Implementation.MovesFromAdsCount;
    }

    #endregion

    #region Payment user check

    /// <summary>
    /// The coroutine ends after one frame, while the answer arrives later through the callback.
    /// "NODATA" marks the user as non-paying, and any other answer marks them as paying; the result
    /// is persisted.
    /// </summary>
    public IEnumerator CheckPaymentUser()
    {
        if (FacebookManager.Instance != null)
        {
            FacebookManager.Instance.GetLastPaymentDate(answer =>
            {
                if (!answer.Equals("NODATA"))
                {
                    SecurePlayerPrefs.SetString(PKey_IsPaymentUser, "true", Serializer.PKey);
                }
                else
                {
                    SecurePlayerPrefs.SetString(PKey_IsPaymentUser, "false", Serializer.PKey);
                }
                PlayerPrefs.Save();
                IsPaymentUser = !answer.Equals("NODATA");
            });
        }
        yield return null;
    }

    #endregion

	#endregion

    #region Singleton
    private static AdsManager _Instance;
    /// <summary>
    /// Returns the scene's manager or creates one on a new named GameObject.
    /// </summary>
    public static AdsManager Instance 
    {
        get 
        {
            if(_Instance == null) 
            {
                _Instance = FindObjectOfType<AdsManager>();
                if(_Instance == null) 
                {
                    GameObject container = new GameObject(InstanceDefaultName);
                    _Instance = container.AddComponent<AdsManager>();
                }
            }
            return _Instance;
        }
    }
    #endregion
}
