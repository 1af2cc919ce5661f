/*
 * Connects the game to Facebook and to a GameSparks backend, and keeps player progress, currency
 * and purchase records matched between the device and the server. On start it checks connectivity
 * and initializes the Facebook SDK. The stored "facebook" secure preference then decides the next
 * step: "true" resumes or starts a Facebook login, and no stored value leads to anonymous device
 * authentication. A Facebook login ends in GetUserInfo, which either uploads local saves
 * (SyncToGS) or downloads server saves (SyncFromGS), depending on whether the stored Facebook ID
 * matches the current user. Static flags such as hasFacebookConnected, segmentSet and languageSet
 * are shared by all instances and gate later calls. The rest sends and consumes Facebook app
 * requests for lives and moves, each tagged with a data string (INVITE, ASK_LIFE, SEND_LIFE,
 * SEND_MOVES) that the mailbox callbacks match by substring.
 */
using System;
using System.Collections.Generic;
using Facebook;
using Facebook.MiniJSON;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// A MonoBehaviour singleton that survives scene loads, so the asynchronous Facebook and GameSparks
/// callbacks started here still have a live object to run on. Most public entry points return
/// results through callbacks rather than return values, and several of them nest further requests
/// inside those callbacks.
/// </summary>
public class FacebookManager : MonoBehaviour
{

    /// <summary>
    /// Facebook request IDs waiting to be deleted once an outgoing gift request succeeds. SendLife
    /// replaces its contents with one ID, and AcceptAllRequestsCallback appends to it.
    /// SendRequestCallback or DeleteRequestCallback empty it.
    /// </summary>
    List<string> ids = new List<string>();

    /// <summary>
    /// Secure preference key that holds the server's last sync time as decimal text. SyncToGS
    /// writes it after a successful upload, and GetLastSyncTime reads it back.
    /// </summary>
    private const string SYNC_KEY = "SYNC_TIME_SAVE";

    /// <summary>
    /// Facebook user ID recorded when a sync finishes with a non-empty FB.UserId; it is written
    /// together with the "FID" preference.
    /// </summary>
    public string facebookID;
    public string GSID;

    /// <summary>
    /// Static and shared by every instance. It becomes true once a Facebook-linked session is in
    /// place. While it is false, SyncToGS reports success without uploading and UpdateUserScores
    /// sends nothing. LogOut resets it.
    /// </summary>
    public static bool hasFacebookConnected;

    /// <summary>
    /// Number of batch deletions still outstanding. DeleteAllRequestCallback counts it down while
    /// startDelete is set.
    /// </summary>
    int deleteCount;

    /// <summary>
    /// True while a batch delete started by SendRequestCallback is running. In that state
    /// DeleteAllRequestCallback refreshes the mailbox once when the batch ends, instead of after
    /// every single deletion.
    /// </summary>
    bool startDelete;

    #region Singleton

    /// <summary>
    /// Assigned in Awake by the first instance. Any later copy destroys itself, so Instance returns
    /// the surviving object, or null before any Awake has run.
    /// </summary>
    static FacebookManager instance = null;
    public static FacebookManager Instance
    {
        get
        {
            return instance;
        }
    }
    #endregion

    #region Init

    /// <summary>
    /// Awake function from Unity's MonoBehavior
    /// </summary>
    void Awake()
    {
        // A second copy, for example one placed in a scene loaded later, removes itself and
        // returns. This means the connectivity check and FB.Init below run only for the instance
        // that is kept.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad (gameObject);
        // The connectivity coroutine belongs to ProgressManager but runs on this object. Its
        // callback chooses between initializing Facebook and the offline fallback.
        StartCoroutine (ProgressManager.Instance.CheckInternetConnection (isConnected => {
            if(isConnected)
            {
                // A "failed" marker left by an earlier offline start is turned back into "true"
                // before FB.Init. Without this, SetInit would see a value other than "true" and
                // skip the login path.
                if(SecurePlayerPrefs.HasKey("facebook")&&SecurePlayerPrefs.GetString("facebook")=="failed")
                {
                    SecurePlayerPrefs.SetString("facebook","true");
                    PlayerPrefs.Save();
                }
                // SetInit runs as the initialization callback and OnHideUnity handles the game
                // being hidden or shown; both are passed to FB.Init here.
                FB.Init(SetInit, OnHideUnity);
            }
            else
            {
                // When offline, only a player with a stored Facebook state is affected. The state
                // is marked "failed" so that the next online start restores it. The login-changed
                // event is raised with true, the same value LogOut uses, and the connection-failed
                // dialog appears only in MainMenuScene. A player with no stored state gets no
                // fallback here, because LogInDevice is reached only through SetInit.
                if(SecurePlayerPrefs.HasKey("facebook"))
                {
                    SecurePlayerPrefs.SetString("facebook","failed");
                    PlayerPrefs.Save();
                    EventManager.Instance.OnFacebookLoginChanged(true);
                    if(Application.loadedLevelName=="MainMenuScene")
                    {
                        EventManager.Instance.OnHideGUIWindow("WindowSmall", string.Empty, false);
                        EventManager.Instance.OnShowGUIWindow("WindowSmall", "WindowConnectionFailed", false);
                        EventManager.Instance.OnShadowShow();
                    }
                }
            }
        }));
    }

    #region Facebook

    /// <summary>
    /// Facebook's initialization callback
    /// </summary>
    void SetInit()
    {
        // Called by FB.Init and also directly from LogIn. ActivateApp is called only when the SDK
        // reports it is initialized, but the login decision below runs in either case.
        if (FB.IsInitialized)
        {
            Debug.Log("Acctivating facebook app");
            FB.ActivateApp();
        }
        // The stored state has three outcomes. If it is absent, the device logs in anonymously. If
        // it is "true", a live SDK session is resumed or, without one, a login is started. Any
        // other value, such as "false" written by LogOut, starts no server authentication here.
        if (SecurePlayerPrefs.HasKey("facebook"))
        {
            if (SecurePlayerPrefs.GetString("facebook") == "true")
            {
                if (FB.IsLoggedIn)
                {
                    hasFacebookConnected = true;
                    // LoginCallback does not read its argument, so null is passed to run the same
                    // flow as a completed SDK login.
                    LoginCallback(null);
                    // Bonus gold is granted only while the FBGOLD key is absent.
                    // ShowAccountExists, ConnectToFacebookNew and LoginFacebookAnother also set
                    // that key, so after any of them the bonus is never granted again.
                    if (!SecurePlayerPrefs.HasKey("FBGOLD"))
                    {
                        CurrencyManager.AddGold(TransactionType.FBGOLD, PublisherSetting.BonusGold);

                        SecurePlayerPrefs.SetString("FBGOLD", "true");
                        PlayerPrefs.Save();

                    }
                }
                else
                {
                    LogIn();
                }
            }
        }
        else
        {
            LogInDevice();
        }
    }
    #endregion

    #region GSLogin
    /// <summary>
    /// Anonymous GameSparks login, reached from SetInit when no Facebook state is stored. On
    /// success it sets the publisher segment and registers for push only after that succeeds. It
    /// also sends the language, fetches the account age and reports unsent transactions; these
    /// requests run concurrently. Errors are only logged, and none of the follow-up steps run.
    /// </summary>
    public void LogInDevice()
    {
        new GameSparks.Api.Requests.DeviceAuthenticationRequest()
            .Send((response) =>
                  {
            if (response.HasErrors)
            {

                Debug.LogError(response.Errors.JSON);
            }
            else
            {
                SetSegment(answer => {
                    if(answer)
                    {
                        SetPush();
                    }
                });
                SetPlayerLanguage();
                GetAccountCreatedDate();


                ReportTransactions();

            }
        });

    }

    /// <summary>
    /// Sends the locally stored transactions whose State is 0 to the CHECK_TRANSACTIONS event,
    /// together with the current gold, tool counts and extra moves. The response is passed to
    /// action whether or not it has errors; SyncToGS checks HasErrors and then reads scriptData.OK.
    /// The trailing 20 is passed to Send as its timeout argument.
    /// </summary>
    void CheckTransactions(Action<GameSparks.Api.Responses.LogEventResponse> action)
    {
        List<TransactionXML> transactions = new List<TransactionXML>();
        // Transactions are reloaded from the encrypted "Transactions" file rather than read from
        // ProgressManager.Instance.transactions.
        transactions = Serializer.Crypto2DeserializeXML<TransactionsXML>("Transactions").Transactions;
            SimpleJSON.JSONArray transactionsArray = new SimpleJSON.JSONArray();
            int index = 0;



            for (int i = 0; i < transactions.Count; i++)
            {
                TransactionXML trans = transactions[i];
                // Only unreported entries (State 0) are included, and index advances only for
                // included entries, so the array stays dense. For example, with states 1, 0, 0 the
                // two unsent transactions land at positions 0 and 1.
                if (trans.State == 0)
                {
                    transactionsArray[index]["type"] = trans.Type;
                    transactionsArray[index]["value"] = trans.Value;
                    transactionsArray[index]["time"] = trans.Time.ToString();
                    if (!String.IsNullOrEmpty(trans.ID))
                    {
                        transactionsArray[index]["id"] = trans.ID;
                    }
                    // Purchase fields are attached only when an OrderID is present. Each device
                    // field is written only when it is non-null, so missing fields are omitted
                    // rather than sent empty. ReportTransactions selects purchases differently, by
                    // a Type containing "coinspack".
                    if (!String.IsNullOrEmpty(trans.OrderID))
                    {
                        transactionsArray[index]["orderID"] = trans.OrderID;
                        transactionsArray[index]["store"] = trans.Store;
                        transactionsArray[index]["signature"] = trans.Signature;
                        if (trans.IP != null)
                        {
                            transactionsArray[index]["ip"] = trans.IP;
                        }
                        if (trans.MMC != null)
                        {
                            transactionsArray[index]["mmc"] = trans.MMC;
                        }
                        if (trans.MNC != null)
                        {
                            transactionsArray[index]["mnc"] = trans.MNC;
                        }
                        if (trans.BRAND != null)
                        {
                            transactionsArray[index]["device-brand"] = trans.BRAND;
                        }
                        if (trans.MODEL != null)
                        {
                            transactionsArray[index]["device-model"] = trans.MODEL;
                        }
                        if (trans.OS != null)
                        {
                            transactionsArray[index]["device-os"] = trans.OS;
                        }
                    }
                index++;
                }

            }
            GameSparks.Core.GSData transactionData = new GameSparks.Core.GSData();
            // The array is serialized to text and parsed by GSJson, so it travels as structured
            // GSData under the TRANSACTIONS key rather than as a plain string.
            transactionData.BaseData.Add("TRANSACTIONS", GameSparks.Core.GSJson.From(transactionsArray.ToString()));
            new GameSparks.Api.Requests.LogEventRequest_CHECK_TRANSACTIONS()
                                .Set_TRANSACTIONS(transactionData)
                                .Set_MONEY(ProgressManager.Instance.PlayerDataXml.Gold.ToString())
                                .Set_TOOL1(ProgressManager.Instance.PlayerDataXml.Tools[1].Count.ToString())
                .Set_TOOL2(ProgressManager.Instance.PlayerDataXml.Tools[2].Count.ToString())
                .Set_TOOL3(ProgressManager.Instance.PlayerDataXml.Tools[3].Count.ToString())
                .Set_TOOL4(ProgressManager.Instance.PlayerDataXml.Tools[4].Count.ToString())
                .Set_TOOL5(ProgressManager.Instance.PlayerDataXml.Tools[5].Count.ToString())
                .Set_TOOL7(ProgressManager.Instance.PlayerDataXml.Tools[7].Count.ToString())
                .Set_EXTRAMOVES(ProgressManager.Instance.PlayerDataXml.ExtraMoves.ToString())
                .Send((response) =>
            {
                action(response);
            },20);
    }
    /// <summary>
    /// Returns the stored server sync time, or 0 when the key is missing or its text does not parse
    /// as a long, because TryParse leaves the output at 0 on failure. CheckSyncTime treats 0 as
    /// unknown and never counts it as a match.
    /// </summary>
    long GetLastSyncTime()
    {
        long time = 0;

        if(SecurePlayerPrefs.HasKey(SYNC_KEY))
        {
            var storedTime = SecurePlayerPrefs.GetString(SYNC_KEY);
            long.TryParse(storedTime, out time);
        }

        return time;
    }
    /// <summary>
    /// Reports 0 when the request fails, 1 to go ahead with the upload, and 2 when the server and
    /// local sync times are equal and both non-zero. forceSync skips the request and reports 1 at
    /// once. Examples: server 5000 and local 5000 give 2; server 5000 and local 0 give 1; a
    /// response without "time" gives 1.
    /// </summary>
    void CheckSyncTime(bool forceSync, Action<int> result)
    {
        if (forceSync)
        {
            result(1);
            return;
        }

        // send hardcourse sync message
        new GameSparks.Api.Requests.LogEventRequest_SYNC_TIME()
            .Set_PARAMETER("GET")
            .Send((response) =>
            {
                if (response.HasErrors)
                {
                    result(0);
                }
                else
                {
                    var time = response.ScriptData.GetLong("time");
                    if (time != null)
                    {
                        long serverTime = (long)time;
                        long localTime = GetLastSyncTime();

                        if (serverTime > 0 && localTime > 0 && serverTime == localTime)
                        {
                            result(2); // dialog "you are lastest"
                        }
                        else
                        {
                            result(1); // YES
                        }
                    }
                    else
                    {
                        result(1);// YES
                    }
                }
            });
    }
    /// <summary>
    /// Entry point after a Facebook connect. It needs an available, authenticated GameSparks
    /// session and first makes sure the publisher segment is set. It then uploads (syncToGS true,
    /// with forceSync so the sync-time comparison is skipped) or downloads. success(false) is
    /// reported if GameSparks is not ready or the segment request fails.
    /// </summary>
    public void GetUserInfo(Action<bool> success, bool syncToGS)
    {
        if (GameSparks.Core.GS.Available && GameSparks.Core.GS.Authenticated)
        {
            SetSegment(answer => {
                if(answer)
                {
                    if (syncToGS)
                    {
                        SyncToGS(true, success);
                    }
                    else
                    {
                        SyncFromGS(success);
                    }
                }
                else
                {
                    success(false);
                }
            });

        }
        else
        {            
            success(false);
        }
    }
    /// <summary>
    /// Upload path. Each step starts from the previous step's callback: server time check,
    /// transaction check, save upload, then server time SET. If hasFacebookConnected is false,
    /// action(true) is reported at once and nothing is uploaded. A network error, a request error
    /// or a failed upload along the way is reported as action(false).
    /// </summary>
    public void SyncToGS(bool forceSync, Action<bool> action)
    {
        if (TouchManager.Instance.CurrentUseItem.ItemToBuy == CurrentUseItem.Item.Gold)
        {
            EventManager.Instance.OnHideGUIWindow("WindowMain", "WindowShop", false);
            TouchManager.currentWindow = string.Empty;
        }

        if (hasFacebookConnected)
        {
            // The cloud-connection indicator is shown here; the upload path itself does not hide
            // it again.
            EventManager.Instance.OnCloudConnectionShow();

            // local sync time that we exported from param when hardcourse sync
            StartCoroutine(ProgressManager.Instance.CheckInternetConnection(isConnected =>
                            {
                                if (isConnected)
                                {
                                    if (GameSparks.Core.GS.Available && GameSparks.Core.GS.Authenticated)
                                    {
                                        CheckSyncTime(forceSync, (result) =>
                                                      {
                                            // result (0) network err, (1): sync ok, (2): already latest time sync

                                            switch (result)
                                            {
                                                case 0: // network error

                                                    action(false);
                                                    break;

                                                case 1: // healthy

                                                    // Before any save is uploaded, the server is given
                                                    // the local unreported transactions and balances,
                                                    // and its scriptData.OK answer chooses the branch
                                                    // below.
                                                    CheckTransactions(success =>
                                                                      {
                                                        if (success.HasErrors)
                                                        {
                                                            action(false);
                                                        }
                                                        else
                                                        {

                                                            var json = SimpleJSON.JSON.Parse(success.JSONString);
                                                            string responseOK = (string)json["scriptData"]["OK"];

                                                            // On "true", local saves are uploaded first, and a
                                                            // new server sync time is requested afterwards. The
                                                            // sync counts as successful only when that SET
                                                            // request succeeds.
                                                            if (responseOK == "true")
                                                            {
                                                                SaveManager.UploadSaves((uploaded =>
                                                                                         {
                                                                    if (uploaded)
                                                                    {

                                                                                new GameSparks.Api.Requests.LogEventRequest_SYNC_TIME()
                                                                            .Set_PARAMETER("SET")
                                                                            .Send((response) =>
                                                                            {
                                                                            if (response.HasErrors)
                                                                            {
                                                                                action (false);
                                                                            }
                                                                            else
                                                                            {
                                                                                // action(true) is called before the bookkeeping
                                                                                // below runs. Callers therefore see success while
                                                                                // the sync time, scores, transaction states and
                                                                                // preferences are still being written in this same
                                                                                // callback.
                                                                                action (true);

                                                                                // save gs sync time to local storage
                                                                                var time = response.ScriptData.GetLong("time");
                                                                                if (time != null)
                                                                                {
                                                                                    long serverTime = (long)time;

                                                                                    // Storing the server's time lets the next non-forced
                                                                                    // CheckSyncTime report 2 while the server time is
                                                                                    // still unchanged.
                                                                                    SecurePlayerPrefs.SetString(SYNC_KEY, serverTime.ToString());
                                                                                    PlayerPrefs.Save();
                                                                                }


                                                                                UpdateUserScores();
                                                                                // Every stored transaction is reloaded and marked
                                                                                // State 1, so later CheckTransactions and
                                                                                // ReportTransactions calls leave them out. The list
                                                                                // is then saved through ProgressManager's
                                                                                // transactions object.
                                                                                List<TransactionXML> transactions = new List<TransactionXML>();
                                                                                transactions = Serializer.Crypto2DeserializeXML<TransactionsXML>("Transactions").Transactions;
                                                                                for (int i = 0; i < transactions.Count; i++)
                                                                                {
                                                                                    transactions[i].State = 1;
                                                                                }
                                                                                ProgressManager.Instance.transactions.Transactions = transactions;
                                                                                Serializer.Crypto2SerializeXML<TransactionsXML>("Transactions", ProgressManager.Instance.transactions);

                                                                                hasFacebookConnected = true;
                                                                                EventManager.Instance.OnFacebookLoginChanged(false);
                                                                                SecurePlayerPrefs.SetString("facebook", "true");
                                                                                // The FID preference stored here is what
                                                                                // LoginFacebook later compares with FB.UserId to
                                                                                // choose between upload and download.
                                                                                if (FB.UserId != String.Empty)
                                                                                {
                                                                                    SecurePlayerPrefs.SetString("FID", FB.UserId);
                                                                                    facebookID = FB.UserId;
                                                                                }
                                                                                PlayerPrefs.Save();
                                                                            }
                                                                            });

                                                                    }
                                                                    else
                                                                    {
                                                                                action (false);
                                                                    }
                                                                }));
                                                            }
                                                            else if(responseOK=="false")
                                                            {
                                                                    action (true);
                                                                    EventManager.Instance.OnHideGUIWindow("WindowMain", "ALL", false);
                                                                    EventManager.Instance.OnShadowShow();
                                                                    EventManager.Instance.OnShowGUIWindow("WindowMain", "WindowProfileHacking", false);
                                                                    EventManager.Instance.OnCloudConnectionHide();
                                                            }
                                                        }
                                                    });

                                                    break;

                                                case 2: // already up to date

                                                    action(true);
                                                    break;
                                            }
                                        });

                                    }
                                    else
                                    {
                                        if (hasFacebookConnected)
                                        {
                                            action(false);
                                        }
                                        else
                                        {
                                            action(true);
                                        }
                                    }
                                }
                                else
                                {
                                    if (hasFacebookConnected)
                                    {
                                        action(false);
                                    }
                                    else
                                    {
                                        action(true);
                                    }
                                }
                            }));
        }
        else
        {
            action(true);
        }
    }
    /// <summary>
    /// Download path. GET_MONEY supplies gold and tools, GET_SAVE supplies serialized progress, and
    /// SaveManager.DownloadSaves fetches the save files. Each stage starts in the previous stage's
    /// callback, and a failure at any stage reports success(false). The trailing 20 on the first
    /// request is its timeout argument.
    /// </summary>
    public void SyncFromGS(Action<bool> success)
    {
        if (GameSparks.Core.GS.Available && GameSparks.Core.GS.Authenticated)
        {
            new GameSparks.Api.Requests.LogEventRequest_GET_MONEY()
				.Send((response) => {
					if (!response.HasErrors)
					{
												JSONNode responseJSONNode = SimpleJSON.JSON.Parse(response.JSONString);

                                                // A missing MONEY value, or the text "undefined",
                                                // counts as failure, and the download stops before
                                                // GET_SAVE is sent.
                                                if((responseJSONNode["scriptData"]["MONEY"]==null) || (responseJSONNode["scriptData"]["MONEY"]=="undefined"))
                                                {
                                                    success(false);
                                                }
                                                else
                                                {
                            new GameSparks.Api.Requests.LogEventRequest_GET_SAVE()
                                       .Send((answer) => {
                                                if (!answer.HasErrors)
                                                {
                                                    SaveManager.DownloadSaves((downloaded) =>
                                                                               {
                                                        if(downloaded)
                                                        {
                                                            // success(true) fires before the downloaded values
                                                            // are applied below, so callers continue while local
                                                            // state is still being overwritten.
                                                            success(true);
                                                            // PROGRESS is optional. When it is present, it
                                                            // replaces LocalProgress, is saved by a coroutine
                                                            // and is then passed to
                                                            // LevelsManager.OverrideProgressToNewSystem.
                                                            if(!String.IsNullOrEmpty(answer.ScriptData.GetString("PROGRESS")))
                                                            {
                                                                ProgressManager.Instance.LocalProgress = Serializer.DeserializeXMLFromString<LocalProgressXML>(answer.ScriptData.GetString("PROGRESS"));
                                                                StartCoroutine(ProgressManager.Instance.SaveProgress());

                                                                LevelsManager.OverrideProgressToNewSystem(ProgressManager.Instance.LocalProgress);
                                                            }
                                                            // Local transactions are cleared, and the server's
                                                            // gold, tools 1 to 5 and 7, and extra moves (when
                                                            // present) overwrite the local values. The player
                                                            // data is then saved and the item, tool and gold
                                                            // events are raised so the UI refreshes.
                                                            ProgressManager.Instance.ClearTransactions();
                            if((responseJSONNode["scriptData"]["MONEY"]!=null) && (responseJSONNode["scriptData"]["MONEY"]!="undefined"))
                            {
                                ProgressManager.Instance.PlayerDataXml.Gold = responseJSONNode["scriptData"]["MONEY"].AsInt;
                                ProgressManager.Instance.PlayerDataXml.Tools[1].Count = responseJSONNode["scriptData"]["TOOL1"].AsInt;
                                                ProgressManager.Instance.PlayerDataXml.Tools[2].Count = responseJSONNode["scriptData"]["TOOL2"].AsInt;
                                                ProgressManager.Instance.PlayerDataXml.Tools[3].Count = responseJSONNode["scriptData"]["TOOL3"].AsInt;
                                                ProgressManager.Instance.PlayerDataXml.Tools[4].Count = responseJSONNode["scriptData"]["TOOL4"].AsInt;
                            ProgressManager.Instance.PlayerDataXml.Tools[5].Count = responseJSONNode["scriptData"]["TOOL5"].AsInt;
                            ProgressManager.Instance.PlayerDataXml.Tools[7].Count = responseJSONNode["scriptData"]["TOOL7"].AsInt;
                                                if((responseJSONNode["scriptData"]["EXTRAMOVES"]!=null) && (responseJSONNode["scriptData"]["EXTRAMOVES"]!="undefined"))
                                                {
                                                    ProgressManager.Instance.PlayerDataXml.ExtraMoves = responseJSONNode["scriptData"]["EXTRAMOVES"].AsInt;
                                                }
                                                            StartCoroutine(ProgressManager.Instance.SavePlayerData());
                                                            EventManager.Instance.OnItemsCountUpdated();
                                                            EventManager.Instance.OnToolsUpdated(0);
                                                            EventManager.Instance.OnGoldUpdated();
                            }
                                                            // Once data is downloaded, the player is treated as
                                                            // Facebook-connected: the stored state becomes
                                                            // "true", the FID is recorded, and the flag and
                                                            // login event are updated.
                                                            SecurePlayerPrefs.SetString("facebook", "true");
                            if(FB.UserId != String.Empty)
                            {
                                                                SecurePlayerPrefs.SetString("FID", FB.UserId);
                                facebookID = FB.UserId;
                            }
                                                            PlayerPrefs.Save();
                                                            EventManager.Instance.OnFacebookLoginChanged(false);
                                                            hasFacebookConnected = true;

                                                            // In any scene other than MainMenuScene and
                                                            // island_1, the main menu is loaded next through
                                                            // TouchManager.
                                                            if(Application.loadedLevelName!="MainMenuScene"&&Application.loadedLevelName!="island_1")
                                                            {
                                                                AppManager.nextSceneName = "MainMenuScene";

                                                                StartCoroutine(TouchManager.Instance.LoadNextScene());
                                                            }

                                                        }
                                                        else
                                                        {
                                                            success(false);
                                                        }
                                                    });
                                                }
                                                else
                                                {
                                                    success(false);
                                                }
                                               });
                                                }
					}
					else
					{
                        success(false);
					}
			},20);

        }
        else
        {
            success(false);
        }
    }
    /// <summary>
    /// User-triggered Facebook login. With GameSparks ready and the SDK initialized, it asks for
    /// the user_friends permission and continues in LoginCallback. If the SDK is not initialized,
    /// it shows the connection-failed dialog and starts FB.Init again, which leads back to SetInit.
    /// </summary>
    public void LogIn()
    {

        if (GameSparks.Core.GS.Available && GameSparks.Core.GS.Authenticated)
        {
            EventManager.Instance.OnCloudConnectionShow();
            if (FB.IsInitialized)
                FB.Login("user_friends", LoginCallback);
            else
            {
                EventManager.Instance.OnHideGUIWindow("WindowSmall", string.Empty, false);
                EventManager.Instance.OnShowGUIWindow("WindowSmall", "WindowConnectionFailed", false);
                EventManager.Instance.OnShadowShow();
                EventManager.Instance.OnCloudConnectionHide();
                FB.Init (SetInit, OnHideUnity);
            }

        }
        else
        {
            EventManager.Instance.OnHideGUIWindow("WindowSmall", string.Empty, false);
            EventManager.Instance.OnShowGUIWindow("WindowSmall", "WindowConnectionFailed", false);
            EventManager.Instance.OnCloudConnectionHide();
            // When GameSparks is not ready, SetInit is rerun only if the SDK is already logged in
            // or the stored state is not "true". A stored "true" without a session is skipped,
            // because SetInit would then call LogIn again.
            if (FB.IsLoggedIn || SecurePlayerPrefs.GetString("facebook") != "true")
                SetInit();
        }

    }
    /// <summary>
    /// Reports unsent transactions to the SET_TRANSACTION event without asking the server for a
    /// verdict. It runs after device authentication. When GameSparks is not ready, only a log line
    /// is written.
    /// </summary>
    public void ReportTransactions()
    {
        if (GameSparks.Core.GS.Available && GameSparks.Core.GS.Authenticated)
        {
            
            List<TransactionXML> transactions = new List<TransactionXML>();
            transactions = Serializer.Crypto2DeserializeXML<TransactionsXML>("Transactions").Transactions;
            // The first pass counts State 0 entries so that no request is sent when nothing is
            // pending.
            int count = 0;
            if (transactions.Count > 0)
            {
                for (int i = 0; i < transactions.Count; i++)
                {
                    TransactionXML trans = transactions[i];
                    if (trans.State == 0)
                    {
                        count++;
                    }
                }
            }
            if (count > 0)
            {
                SimpleJSON.JSONArray transactionsArray = new SimpleJSON.JSONArray();
                int index = 0;


                for (int i = 0; i < transactions.Count; i++)
                {
                    TransactionXML trans = transactions[i];
                    if (trans.State == 0)
                    {
                        transactionsArray[index]["type"] = trans.Type;
                        transactionsArray[index]["value"] = trans.Value;
                        transactionsArray[index]["time"] = trans.Time.ToString();
                        if (!String.IsNullOrEmpty(trans.ID))
                        {
                            transactionsArray[index]["id"] = trans.ID;
                        }
                        // Here purchase details are selected by a Type containing "coinspack". An
                        // entry of another type is sent with only type, value, time and the
                        // optional ID.
                        if (trans.Type.Contains("coinspack"))
                        {
                            transactionsArray[index]["orderID"] = trans.OrderID;
                            transactionsArray[index]["store"] = trans.Store;
                            transactionsArray[index]["signature"] = trans.Signature;
                            if (trans.IP != null)
                            {
                                transactionsArray[index]["ip"] = trans.IP;
                            }
                            if (trans.MMC != null)
                            {
                                transactionsArray[index]["mmc"] = trans.MMC;
                            }
                            if (trans.MNC != null)
                            {
                                transactionsArray[index]["mnc"] = trans.MNC;
                            }
                            if (trans.BRAND != null)
                            {
                                transactionsArray[index]["device-brand"] = trans.BRAND;
                            }
                            if (trans.MODEL != null)
                            {
                                transactionsArray[index]["device-model"] = trans.MODEL;
                            }
                            if (trans.OS != null)
                            {
                                transactionsArray[index]["device-os"] = trans.OS;
                            }
                        }
                        index++;
                    }

                }
                GameSparks.Core.GSData transactionData = new GameSparks.Core.GSData();
                transactionData.BaseData.Add("TRANSACTIONS", GameSparks.Core.GSJson.From(transactionsArray.ToString()));
                new GameSparks.Api.Requests.LogEventRequest_SET_TRANSACTION()
                    .Set_TRANSACTIONS(transactionData)
                    .Send((response) =>
                          {
                    if (response.HasErrors)
                    {
                        Debug.LogError(response.Errors.JSON);
                    }
                    else
                    {
                        // On success, every loaded entry is set to State 1 and the file is saved
                        // again. The trailing 60 is the timeout argument for this request.
                        Debug.Log("REPORTED"); for (int i = 0; i < transactions.Count; i++)
                        {
                            transactions[i].State = 1;
                        }
                        ProgressManager.Instance.transactions.Transactions = transactions;
                        Serializer.Crypto2SerializeXML<TransactionsXML>("Transactions", ProgressManager.Instance.transactions);
                    }
                },60);
            }
        }
        else
        {
            Debug.Log("GS Available: " + GameSparks.Core.GS.Available + "GS.Authenticated: " + GameSparks.Core.GS.Authenticated);
        }
    }
    /// <summary>
    /// Reached from LoginFacebook when the connect error mentions ACCOUNT_SWITCH. It hides the
    /// hideable GUI and shows WindowFacebookExists. Setting FBGOLD, which happens only when a
    /// Facebook state exists, stops SetInit from granting the bonus gold later.
    /// </summary>
    void ShowAccountExists()
    {
        TouchManager.Instance.HideHideableGUI();
        EventManager.Instance.OnShowGUIWindow("WindowMain", "WindowFacebookExists", false);
        EventManager.Instance.OnCloudConnectionHide();
        if (SecurePlayerPrefs.HasKey("facebook"))
        {
            SecurePlayerPrefs.SetString("FBGOLD", "true");
            PlayerPrefs.Save();
        }
    }
    /// <summary>
    /// Reached when the Facebook account is not found on the server. On success, transactions are
    /// reset, the bonus gold is granted and marked as given, and local data is uploaded.
    /// hasFacebookConnected is set before GetUserInfo because SyncToGS uploads nothing while it is
    /// false. On error, the timeout dialog is shown and success is not called.
    /// </summary>
    void ConnectToFacebookNew(Action<bool> success)
    {
        new GameSparks.Api.Requests.FacebookConnectRequest().SetDoNotLinkToCurrentPlayer(true)
            .SetAccessToken(FB.AccessToken)
            .Send((response) =>
                  {
            if (!response.HasErrors)
            {
                ProgressManager.Instance.ResetTransactions();
                CurrencyManager.AddGold(TransactionType.FBGOLD,PublisherSetting.BonusGold);

                SecurePlayerPrefs.SetString("FBGOLD", "true");
                PlayerPrefs.Save();

                hasFacebookConnected = true;
                EventManager.Instance.OnFacebookLoginChanged(false);
                GetUserInfo(success, true);

            }
            else
            {
                ShowTimeOut();
            }
        });
    }
    /// <summary>
    /// Continues after an SDK login. Without an access token, the login counts as cancelled and
    /// WindowCanceled is shown. With a token, LoginFacebook runs; when it succeeds, the push ID,
    /// language and account age are sent, and when it fails the connection-failed dialog is shown.
    /// </summary>
    void LoginCallback(FBResult result)
    {
        EventManager.Instance.OnCloudConnectionShow();
        if (!String.IsNullOrEmpty(FB.AccessToken))
        {
            LoginFacebook(success =>
                          {
                if(!success)
                {
                    ShowTimeOut();
                }
                else
                {
                    HideTimeOut();
                    SetPush();
                    SetPlayerLanguage();
                    GetAccountCreatedDate();
                }
            });

        }
        else
        {
            EventManager.Instance.OnCloudConnectionHide();
            EventManager.Instance.OnHideGUIWindow("WindowSmall", string.Empty, false);
            EventManager.Instance.OnShowGUIWindow("WindowSmall", "WindowCanceled", false);
            EventManager.Instance.OnShadowShow();
        }
    }
    /// <summary>
    /// Same flow as LoginCallback but through LoginFacebookAnother, which downloads server data
    /// rather than choosing a direction by FID.
    /// </summary>
    public void LogInAnother()
    {
        EventManager.Instance.OnCloudConnectionShow();
        if (!String.IsNullOrEmpty(FB.AccessToken))
        {
            LoginFacebookAnother(success =>
                          {
                if(!success)
                {
                    ShowTimeOut();
                }
                else
                {
                    HideTimeOut();
                    SetPush();
                    SetPlayerLanguage();
                    GetAccountCreatedDate();
                }
            });

        }
        else
        {
            EventManager.Instance.OnCloudConnectionHide();
            EventManager.Instance.OnHideGUIWindow("WindowSmall", string.Empty, false);
            EventManager.Instance.OnShowGUIWindow("WindowSmall", "WindowCanceled", false);
            EventManager.Instance.OnShadowShow();
        }
    }
    /// <summary>
    /// Connects the current Facebook token to GameSparks, with SetErrorOnSwitch enabled, and
    /// branches on the error text. ACCOUNT_SWITCH reports success and shows the account-exists
    /// window. NOT_FOUND goes to ConnectToFacebookNew. Any other error reports failure. The
    /// trailing 20 is the timeout argument.
    /// </summary>
    void LoginFacebook(Action<bool> success)
    {

        new GameSparks.Api.Requests.FacebookConnectRequest().SetDoNotLinkToCurrentPlayer(true)
            .SetErrorOnSwitch(true)
            .SetAccessToken(FB.AccessToken)
            .Send((response) =>
                  {
            if (response.HasErrors)
            {
                if(response.Errors.JSON.Contains("ACCOUNT_SWITCH"))
                {
                    success(true);
                    ShowAccountExists();
                }
                else if (response.Errors.JSON.Contains("NOT_FOUND"))
                {
                    ConnectToFacebookNew(success);
                }
                else
                {
                    success(false);
                }
            }
            else
            {
                // On success, the sync direction depends on the stored FID. If it matches the
                // current user, local data is uploaded. If it differs, server data is downloaded.
                // If there is no FID, transactions are reset and local data is uploaded. In each
                // branch the flag is set before GetUserInfo, so an upload is not skipped.
                if (SecurePlayerPrefs.HasKey("FID"))
                {
                    if (SecurePlayerPrefs.GetString("FID") == FB.UserId)
                    {
                        EventManager.Instance.OnFacebookLoginChanged(false);
                        hasFacebookConnected = true;
                        GetUserInfo(success, true);
                    }
                    else
                    {
                        EventManager.Instance.OnFacebookLoginChanged(false);
                        hasFacebookConnected = true;
                        GetUserInfo(success, false);
                    }
                }
                else
                {
                    ProgressManager.Instance.ResetTransactions();
                    EventManager.Instance.OnFacebookLoginChanged(false);
                    hasFacebookConnected = true;
                    GetUserInfo(success, true);
                }
            }
        },20);
    }

    /// <summary>
    /// Connects without SetErrorOnSwitch and, on success, marks the bonus as given and downloads
    /// server data. hasFacebookConnected is not set here; SyncFromGS sets it after a successful
    /// download.
    /// </summary>
    void LoginFacebookAnother(Action<bool> success)
    {
        new GameSparks.Api.Requests.FacebookConnectRequest().SetDoNotLinkToCurrentPlayer(true).SetAccessToken(FB.AccessToken).Send((response) =>
                                                                                                                                    {
            if (response.HasErrors)
            {
                success(false);
            }
            else
            {
                SecurePlayerPrefs.SetString("FBGOLD", "true");
                PlayerPrefs.Save();
                GetUserInfo(success, false);
            }
        });
    }
    /// <summary>
    /// Facebook's on OnHideUnity callback
    /// </summary>
    /// <param name="isGameShown"></param>
    void OnHideUnity(bool isGameShown)
    {
        // Pauses game time (timeScale 0) while the Facebook UI hides the game, and restores it to
        // 1 when the game is shown again.
        if (isGameShown == false)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }

    #endregion
    #endregion

    #region Online Storage

    /// <summary>
    /// Sends level scores only when GameSparks is ready and a Facebook session exists. Each save
    /// contributes one array, keyed by the save's key, that contains its levels with Points above
    /// 0. Each special level contributes a one-entry array under its own key. For example, a save
    /// whose levels score 0, 120 and 90 adds two entries.
    /// </summary>
    public void UpdateUserScores()
    {
        if (GameSparks.Core.GS.Available && GameSparks.Core.GS.Authenticated&&hasFacebookConnected)
        {
            GameSparks.Core.GSData data = new GameSparks.Core.GSData();
            bool hasScores = false;
            foreach (KeyValuePair<string, LocalProgressXML> save in SaveManager.GetSaves())
            {
                JSONArray scores = new JSONArray();
                for (int i = 0; i < save.Value.Levels.Length; i++)
                {
                    LocalProgressLevelXML level = save.Value.Levels[i];
                    if (level.Points > 0)
                    {
                        scores[i]["ID_LEVEL"] = level.Id.ToString();
                        scores[i]["SCORE"].AsInt = level.Points;
                    }
                }
                // A save with no scored level adds nothing, so the request carries only keys that
                // have scores.
                if (scores.Count > 0)
                {
                    hasScores = true;
                    data.BaseData.Add(save.Key, GameSparks.Core.GSJson.From(scores.ToString()));
                }
            }
            foreach (KeyValuePair<string, LocalProgressLevelXML> save in SaveManager.GetSpecialLevels())
            {
                JSONArray scores = new JSONArray();
                LocalProgressLevelXML level = save.Value;
                if (level.Points > 0)
                {
                    scores[0]["ID_LEVEL"] = level.Id.ToString();
                    scores[0]["SCORE"].AsInt = level.Points;
                }
                if (scores.Count > 0)
                {
                    hasScores = true;
                    data.BaseData.Add(save.Key, GameSparks.Core.GSJson.From(scores.ToString()));
                }
            }
            // The UPDATE_SCORES request is sent only if at least one key was added; errors are
            // only logged, and 60 is the timeout argument.
            if (hasScores)
            {
                new GameSparks.Api.Requests.LogEventRequest_UPDATE_SCORES()
                    .Set_LEVELS(data).Send((response) =>
                                    {
                    if (response.HasErrors)
                    {
                        Debug.LogError(response.Errors.JSON);
                    }
                },60);
            }

        }
    }

    #endregion
    /// <summary>
    /// Shared failure handler. It hides the cloud indicator, shows the connection-failed dialog and
    /// clears TouchManager's waiting flag so input is accepted again.
    /// </summary>
    public void ShowTimeOut()
    {
        EventManager.Instance.OnCloudConnectionHide();
        Debug.LogError("Time out to connect");
        EventManager.Instance.OnHideGUIWindow("WindowSmall", string.Empty, false);
        EventManager.Instance.OnShowGUIWindow("WindowSmall", "WindowConnectionFailed", false);
        EventManager.Instance.OnShadowShow();
        TouchManager.Instance.isWaiting = false;
    }

    public void HideTimeOut()
    {
        EventManager.Instance.OnCloudConnectionHide();
        EventManager.Instance.OnShadowHide();
    }

    /// <summary>
    /// Does nothing unless connected. The stored state "false" it writes makes SetInit on later
    /// starts run neither a Facebook login nor a device login.
    /// </summary>
    public void LogOut()
    {
        if (hasFacebookConnected)
        {
            EventManager.Instance.OnCloudConnectionHide();
            FB.Logout();
            hasFacebookConnected = false;
            SecurePlayerPrefs.SetString("facebook", "false");
            PlayerPrefs.Save();
            EventManager.Instance.OnFacebookLoginChanged(true);
            EventManager.Instance.OnHideGUIWindow("WindowSmall", string.Empty, false);
            EventManager.Instance.OnShowGUIWindow("WindowSmall", "WindowDisconnected", false);
            EventManager.Instance.OnShadowShow();
        }
    }
    /// <summary>
    /// Set after the first successful SET_PLAYER_SEGMENT request. Later SetSegment calls skip the
    /// request and report true.
    /// </summary>
    public static bool segmentSet;

    /// <summary>
    /// Set after the first successful language request. A failed request leaves it false, so the
    /// next SetPlayerLanguage call retries.
    /// </summary>
    public static bool languageSet;

    /// <summary>
    /// Assigns the player to the PUBLISHER segment once, reporting true or false through action. A
    /// failure reports false and leaves segmentSet false, so a later call retries. The trailing 20
    /// is the timeout argument.
    /// </summary>
    public void SetSegment(Action<bool> action)
    {
        if(!segmentSet)
        {
        new GameSparks.Api.Requests.LogEventRequest_SET_PLAYER_SEGMENT()
            .Set_SEGMENT("PUBLISHER")
            .Set_SEGMENTPART("PUBLISHER_"+en_Publisher.LORLEZA)
            .Send((response)=>
                  {
            if(response.HasErrors)
            {
                LORLEZADebug.LogError(response.Errors.JSON);
                action(false);
            }
            else
            {
                segmentSet = true;
                action(true);
            }
        },20);
        }
        else
        {
            action(true);
        }
    }
    /// <summary>
    /// Sends the currently loaded language code once, with no callback to the caller. Errors are
    /// logged.
    /// </summary>
    public void SetPlayerLanguage()
    {
        if(!languageSet)
        {
        new GameSparks.Api.Requests.LogEventRequest_SET_PLAYER_LANGUAGE()
            .Set_LANGUAGECODE(ProgressManager.Instance.LangManager.LoadedLanguage)
            .Send((response)=>
                  {
            if(response.HasErrors)
            {
                LORLEZADebug.LogError(response.Errors.JSON);

            }
            else
            {
                languageSet = true;
            }
        });
        }
    }
    /// <summary>
    /// Fetches the account details and registers their UserId with ProgressManager's push
    /// notificator. Nothing happens on error.
    /// </summary>
    void SetPush()
    {
        new GameSparks.Api.Requests.AccountDetailsRequest().Send((response) =>
                                                                  {
            if(!response.HasErrors)
            {
                ProgressManager.Instance.pushNotificator.RegisterGSID(response.UserId);
            }
        });
    }
    /// <summary>
    /// Whole days since the server account was created, or 0 when no creation time is known;
    /// GetAccountCreatedDate sets it.
    /// </summary>
    public static int daysSinceStart;

    /// <summary>
    /// Reads "created" as milliseconds since 1970-01-01 and stores the difference from the current
    /// UTC time as whole days, truncated by the int cast. For example, a creation time 10.7 days
    /// ago gives 10. A missing value gives 0 instead of a count from 1970.
    /// </summary>
    void GetAccountCreatedDate()
    {
        new GameSparks.Api.Requests.LogEventRequest_GET_CREATED()
            .Send((response)=>
                  {
            if (!response.HasErrors)
            {
                long? created = response.ScriptData.GetLong("created");
                long timestamp = created != null ? (long)created : 0;
                DateTime epoch = new System.DateTime(1970, 1, 1);

                DateTime createdDate = epoch.AddMilliseconds(timestamp);
                DateTime currentTime = System.DateTime.UtcNow;
                daysSinceStart = timestamp == 0 ? 0 : (int)(currentTime - createdDate).TotalDays;
            }
        });
    }
    /// <summary>
    /// Sends text to the given target IDs through the SEND_PUSH event, with the array carried as
    /// GSData under "targetIDs". The result is only logged.
    /// </summary>
    public void SendPush(string[] targetIDs,string text)
    {
        GameSparks.Core.GSData data = new GameSparks.Core.GSData();
        data.BaseData.Add("targetIDs",targetIDs);

        new GameSparks.Api.Requests.LogEventRequest_SEND_PUSH()
            .Set_TARGET_IDS(data)
            .Set_TEXT(text)
            .Send((response)=>
                  {
            if(!response.HasErrors)
            {
                LORLEZADebug.Log("Push sent");
            }
            else
            {
                LORLEZADebug.LogError(response.Errors.JSON);
            }
        });
    }

    /// <summary>
    /// Reports the server's "answer" string, or "NODATA" when GameSparks is not ready or the
    /// request fails, so the caller always gets a callback.
    /// </summary>
    public void GetLastPaymentDate(Action<string> action)
    {
        if (GameSparks.Core.GS.Available && GameSparks.Core.GS.Authenticated)
        {
            new GameSparks.Api.Requests.LogEventRequest_GET_LAST_PAYMENT()
                .Send((response) =>
                      {
                if (!response.HasErrors)
                {
                    action(response.ScriptData.GetString("answer"));
                }
                else
                {
                    action("NODATA");
                    Debug.LogError(response.Errors.JSON);
                }
            });
        }
        else
        {
            action("NODATA");
        }
    }

    #region Requests

    /// <summary>
    /// Opens the Facebook invite dialog with localized text. The "INVITE" data tag lets
    /// GetAllRequestsCallback find these requests and delete them.
    /// </summary>
    public void Invite()
    {
        FB.AppRequest(ProgressManager.Instance.GetLanguageValue("FB.CheckOut"), null, null, null, "INVITE", ProgressManager.Instance.GetLanguageValue("FB.LetsPlay"), AppRequestCallback);
    }

    /// <summary>
    /// Asks friends for a life, tagging the request "ASK_LIFE" and using the Lifes object.
    /// AppRequestLifeCallback records an analytics event when the request is actually sent.
    /// </summary>
    public void AskForLife()
    {
        FB.AppRequest(ProgressManager.Instance.GetLanguageValue("FB.RescueLife"), OGActionType.AskFor, PublisherSetting.FB_Objects["Lifes"], null, "ASK_LIFE", ProgressManager.Instance.GetLanguageValue("FB.RequestLife"), AppRequestLifeCallback);
    }

    /// <summary>
    /// Sends a request of type Send to the given friends. SendRequestCallback then deletes the
    /// incoming requests listed in ids.
    /// </summary>
    public void SendGift(string[] fids, string message, string objectId, string data, string title)
    {
        FB.AppRequest(message, OGActionType.Send, objectId, fids, data, title, SendRequestCallback);
    }
    /// <summary>
    /// Replies to one life request. ids is cleared first and then holds only this incoming
    /// request's ID, so SendRequestCallback deletes just that one after the gift is sent.
    /// </summary>
    public void SendLife(string fid, string id)
    {
        ids.Clear();
        string[] fids = new string[1];
        fids[0] = fid;
        ids.Add(id);
        FB.AppRequest(ProgressManager.Instance.GetLanguageValue("FB.GrabLife"), OGActionType.Send, PublisherSetting.FB_Objects["Lifes"], fids, "SEND_LIFE", ProgressManager.Instance.GetLanguageValue("FB.SendLife"), SendRequestCallback);
    }
    /// <summary>
    /// Sends moves at most as often as the server's CHECK_TIME event allows, and only on the world
    /// map. An "answer" containing "true" opens the SEND_MOVES dialog; any other answer only logs.
    /// </summary>
    public void SendMoves()
    {
        if (GameSparks.Core.GS.Available && GameSparks.Core.GS.Authenticated && ElementManager.Instance.Contains("WorldMapSceneComponentId"))
        {
            new GameSparks.Api.Requests.LogEventRequest_CHECK_TIME()
				.Send((response) => {
					Debug.Log("SEND REQUEST");
					if (!response.HasErrors)
					{
					Debug.Log("SENT REQUEST");
						SimpleJSON.JSONNode responseJSON = SimpleJSON.JSON.Parse(response.JSONString);
						string answer = (string)responseJSON["scriptData"]["answer"];
					if (answer.Contains("true"))
						{
						Debug.Log("sending moves");
						FB.AppRequest(ProgressManager.Instance.GetLanguageValue("FB.SendMoves"), OGActionType.Send, PublisherSetting.FB_Objects["Moves"], null, "SEND_MOVES", ProgressManager.Instance.GetLanguageValue("FB.SendingMoves"), SendMovesRequestCallback);
						}
					else
					{
					  Debug.Log("Allready sent today");
					}
					}
					else
					{
					  Debug.LogError(response.Errors.JSON);
					}
				});
        }
    }

    /// <summary>
    /// Fetches the incoming app requests; GetAllRequestsCallback counts them for the mailbox badge.
    /// </summary>
    public void ReadAllRequests()
    {
        FB.API("/me/apprequests?access_token=" + FB.AccessToken, HttpMethod.GET, GetAllRequestsCallback);

    }
    /// <summary>
    /// Fetches the incoming app requests; AcceptAllRequestsCallback processes them all.
    /// </summary>
    public void AcceptAllRequests()
    {
        FB.API("/me/apprequests?access_token=" + FB.AccessToken, HttpMethod.GET, AcceptAllRequestsCallback);


    }
    
    /// <summary>
    /// Adds one life at once, records analytics, and deletes the request; the deletion callback
    /// refreshes the mailbox. It then closes the inbox, restores the hideable GUI and spawns the
    /// lives gift effect.
    /// </summary>
    public void AcceptLife(string id)
    {
        CurrencyManager.AddLives(1);
        AnalyticsGlobalScript.SendEvent(AnalyticsCategory.Lifes, AnalyticsAction.Received,1f);
        FB.API(id + "?access_token=" + FB.AccessToken, HttpMethod.DELETE, DeleteAllRequestCallback);

        TouchManager.currentWindow = String.Empty;
        EventManager.Instance.OnCheckMailbox(false);
        EventManager.Instance.OnHideGUIWindow("WindowMain", "WindowInbox", false);

        TouchManager.Instance.ShowHideableGUI ();

        Instantiate(Resources.Load<GameObject>("Prefabs/GUI/lifesGiftSpiral"));

    }
    /// <summary>
    /// Same as AcceptLife but adds 3 moves and spawns the moves gift effect.
    /// </summary>
    public void AcceptMoves(string id)
    {
        AnalyticsGlobalScript.SendEvent(AnalyticsCategory.Moves, AnalyticsAction.Received,3f);
        CurrencyManager.AddMoves(3);
        FB.API(id + "?access_token=" + FB.AccessToken, HttpMethod.DELETE, DeleteAllRequestCallback);

        TouchManager.currentWindow = String.Empty;
        EventManager.Instance.OnCheckMailbox(false);
        EventManager.Instance.OnHideGUIWindow("WindowMain", "WindowInbox", false);

        TouchManager.Instance.ShowHideableGUI ();

        Instantiate(Resources.Load<GameObject>("Prefabs/GUI/movesGiftSpiral"));

    }
    #endregion

    #region Callbacks
    /// <summary>
    /// After a moves request is sent rather than cancelled, the SET_TIME event is logged on the
    /// server. A cancelled request sends nothing further.
    /// </summary>
    void SendMovesRequestCallback(FBResult result)
    {
        
        if (result != null)
        {
            Debug.Log(result.Text);
            var responseObject = Json.Deserialize(result.Text) as Dictionary<string, object>;
            object obj = 0;
            if (responseObject.TryGetValue("cancelled", out obj))
            {
                Debug.Log("Request cancelled");
            }
            else if (responseObject.TryGetValue("request", out obj))
            {
                new GameSparks.Api.Requests.LogEventRequest_SET_TIME()
                    .Send((response) =>
                          {
                    if (response.HasErrors)
                    {
                        Debug.LogError(response.Errors.JSON);
                    }
                    else
                    {
                        Debug.Log(result.Text);
                    }
                });
            }
        }
    }
    /// <summary>
    /// Processes every incoming request by its data tag. For ASK_LIFE, the first request from each
    /// sender is queued for a gift back and its ID is added to ids, and duplicates are deleted at
    /// once. For SEND_LIFE, each sender's first request gives one life and is deleted, and
    /// duplicates are deleted without a life. Every SEND_MOVES request is deleted, and 3 moves are
    /// added per completed delete. Example: two ASK_LIFE from one friend and one from another give
    /// a two-friend gift dialog and one immediate deletion.
    /// </summary>
    void AcceptAllRequestsCallback(FBResult result)
    {
        SimpleJSON.JSONNode requests = SimpleJSON.JSON.Parse(result.Text);
        List<string> lifesQueued = new List<string>();
        List<string> lifesReceived = new List<string>();
        List<string> movesQueued = new List<string>();

        List<string> lifeSenders = new List<string>();
        List<string> lifeAskers = new List<string>();

        List<string> movesFrom = new List<string>();

        // An empty request list leaves the inbox and GUI untouched; the cleanup at the end runs
        // only when there was data.
        if (requests["data"].Count > 0)
        {
            for (int i = 0; i < requests["data"].Count; i++)
            {
                if (requests["data"][i]["data"].ToString().Contains("ASK_LIFE"))
                {
                    if(!lifeAskers.Contains(requests["data"][i]["from"]["id"]))
                    {
                    lifesQueued.Add(requests["data"][i]["from"]["id"]);
                    ids.Add(requests["data"][i]["id"]);
                    lifeAskers.Add(requests["data"][i]["from"]["id"]);
                }
                else
                {
                    FB.API(requests["data"][i]["id"] + "?access_token=" + FB.AccessToken, HttpMethod.DELETE, DeleteAllRequestCallback);
                }
                }
                else if (requests["data"][i]["data"].ToString().Contains("SEND_LIFE"))
                {
                    if(!lifeSenders.Contains(requests["data"][i]["from"]["id"]))
                    {
                    lifesReceived.Add(requests["data"][i]["id"]);
                    lifeSenders.Add(requests["data"][i]["from"]["id"]);
                }
                else
                {
                    FB.API(requests["data"][i]["id"] + "?access_token=" + FB.AccessToken, HttpMethod.DELETE, DeleteAllRequestCallback);
                }
                }
                else if (requests["data"][i]["data"].ToString().Contains("SEND_MOVES"))
                {
                    movesQueued.Add(requests["data"][i]["id"]);
                    movesFrom.Add(requests["data"][i]["from"]["id"]);
                }
            }

            if (lifesQueued.Count > 0)
            {
                string[] fids = new string[lifesQueued.Count];
                for (int i = 0; i < lifesQueued.Count; i++)
                {
                    fids [i] = lifesQueued[i];
                }
                // One gift dialog covers all queued askers. Its callback deletes the ASK_LIFE
                // requests collected in ids.
                SendGift(fids, ProgressManager.Instance.GetLanguageValue("FB.GrabLife"), PublisherSetting.FB_Objects["Lifes"], "SEND_LIFE", ProgressManager.Instance.GetLanguageValue("FB.SendLife"));
            }
            if(movesQueued.Count>0)
            {
                foreach(string id in movesQueued)
                {
                    FB.API(id + "?access_token=" + FB.AccessToken, HttpMethod.DELETE, DeleteMovesRequestCallback);
                }
                
            }
            if(lifesReceived.Count>0)
            {
                foreach(string id in lifesReceived)
                {
                    CurrencyManager.AddLives(1);
                    FB.API(id + "?access_token=" + FB.AccessToken, HttpMethod.DELETE, DeleteAllRequestCallback);
                }
            }

            EventManager.Instance.OnCheckMailbox(true);

            TouchManager.currentWindow = String.Empty;
            EventManager.Instance.OnShadowHide();
            EventManager.Instance.OnHideGUIWindow("WindowMain", "WindowInbox", false);
            TouchManager.Instance.ShowHideableGUI ();
        }
    }
    /// <summary>
    /// Runs after a gift dialog. A cancelled dialog leaves ids unchanged. On send, more than one
    /// pending ID starts a counted batch whose last deletion refreshes the mailbox once. A single
    /// ID uses DeleteRequestCallback, which clears ids afterwards.
    /// </summary>
    void SendRequestCallback(FBResult result)
    {
        if (result != null)
        {
            var responseObject = Json.Deserialize(result.Text) as Dictionary<string, object>;
            object obj = 0;
            if (responseObject.TryGetValue("cancelled", out obj))
            {
                Debug.Log("Request cancelled");
            }
            else if (responseObject.TryGetValue("request", out obj))
            {
                Debug.Log("Request sent");

                if (ids.Count > 1)
                {
                    deleteCount = ids.Count;
                    startDelete = true;
                    for (int i = 0; i < ids.Count; i++)
                    {
                        FB.API(ids[i] + "?access_token=" + FB.AccessToken, HttpMethod.DELETE, DeleteAllRequestCallback);
                    }
                    ids.Clear();
                }
                else if (ids.Count == 1)
                {
                    FB.API(ids[0] + "?access_token=" + FB.AccessToken, HttpMethod.DELETE, DeleteRequestCallback);
                }
            }
        }
    }

    /// <summary>
    /// Counts the requests the mailbox badge should show, without granting anything. Invites are
    /// deleted. ASK_LIFE and SEND_LIFE count once per sender, and duplicates are deleted. Each
    /// SEND_MOVES counts. Example: two ASK_LIFE from one friend plus two SEND_MOVES give a count of
    /// 3 and one deletion.
    /// </summary>
    void GetAllRequestsCallback(FBResult result)
    {
        int requestcount = 0;
        SimpleJSON.JSONNode requests = SimpleJSON.JSON.Parse(result.Text);
        List<string> lifesQueued = new List<string>();
        List<string> lifesReceived = new List<string>();
        List<string> movesQueued = new List<string>();
        if (requests["data"].Count > 0)
        {
            for (int i = 0; i < requests["data"].Count; i++)
            {
                if(requests["data"][i]["data"].ToString().Contains("INVITE"))
                {
                    FB.API(requests["data"][i]["id"] + "?access_token=" + FB.AccessToken, HttpMethod.DELETE, DeleteRequestCallback);
                }
                else if (requests["data"][i]["data"].ToString().Contains("ASK_LIFE"))
                {
                    if (!lifesQueued.Contains((string)requests ["data"] [i] ["from"] ["id"]))
                    {
                        requestcount++;
                        lifesQueued.Add((string)requests ["data"] [i] ["from"] ["id"]);
                    }
                    else
                    {
                        FB.API(requests["data"][i]["id"] + "?access_token=" + FB.AccessToken, HttpMethod.DELETE, DeleteAllRequestCallback);
                    }
                }
                else if (requests["data"][i]["data"].ToString().Contains("SEND_LIFE"))
                {
                    if (!lifesReceived.Contains((string)requests ["data"] [i] ["from"] ["id"]))
                    {
                        requestcount++;
                        lifesReceived.Add((string)requests ["data"] [i] ["from"] ["id"]);

                    }
                    else
                    {
                        FB.API(requests["data"][i]["id"] + "?access_token=" + FB.AccessToken, HttpMethod.DELETE, DeleteAllRequestCallback);
                    }
                }
                else if (requests["data"][i]["data"].ToString().Contains("SEND_MOVES"))
                {
                    requestcount++;
                    movesQueued.Add((string)requests["data"][i]["from"]["id"]);
                }
            }

            // The mail count event is raised only for a non-zero count.
            if (requestcount > 0)
            {
                EventManager.Instance.OnChangeMails(requestcount);
            }
        }
        Debug.Log(result.Text);
    }

    /// <summary>
    /// Grants 3 moves whenever a moves-request deletion completes; the result is not inspected.
    /// </summary>
    void DeleteMovesRequestCallback(FBResult result)
    {
        CurrencyManager.AddMoves(3);
    }

    /// <summary>
    /// In batch mode, each completed deletion lowers deleteCount, and the mailbox is refreshed once
    /// when it reaches 0. For example, with a count of 2 the first callback leaves 1 and the second
    /// refreshes and ends the batch. Outside a batch, every completed deletion refreshes the
    /// mailbox.
    /// </summary>
    void DeleteAllRequestCallback(FBResult result)
    {
        if (startDelete)
        {
            deleteCount--;
            if (deleteCount <= 0)
            {
                EventManager.Instance.OnCheckMailbox(true);
                deleteCount = 0;
                startDelete = false;
            }
        }
        else
        {
            
            EventManager.Instance.OnCheckMailbox(true);
        }
        Debug.Log(result.Text);
    }


    /// <summary>
    /// Single-deletion completion: it refreshes the mailbox and empties ids.
    /// </summary>
    void DeleteRequestCallback(FBResult result)
    {
        Debug.Log(result.Text);
        EventManager.Instance.OnCheckMailbox(true);
        ids.Clear();
    }

    /// <summary>
    /// Callback for the invite dialog; it only logs whether the request was cancelled or sent.
    /// </summary>
    void AppRequestCallback(FBResult result)
    {
        if (result != null)
        {
            var responseObject = Json.Deserialize(result.Text) as Dictionary<string, object>;
            object obj = 0;
            if (responseObject.TryGetValue("cancelled", out obj))
            {
                Debug.Log("Request cancelled");
            }
            else if (responseObject.TryGetValue("request", out obj))
            {
                Debug.Log("Request sent");
            }
        }
    }

    /// <summary>
    /// Callback for the life-request dialog; it records an AskedFor analytics event only when a
    /// request was actually sent.
    /// </summary>
    void AppRequestLifeCallback(FBResult result)
    {
        if (result != null)
        {
            var responseObject = Json.Deserialize(result.Text) as Dictionary<string, object>;
            object obj = 0;
            if (responseObject.TryGetValue("cancelled", out obj))
            {
                Debug.Log("Request cancelled");
            }
            else if (responseObject.TryGetValue("request", out obj))
            {
                AnalyticsGlobalScript.SendEvent(AnalyticsCategory.Lifes,AnalyticsAction.AskedFor,1f);
                Debug.Log("Request sent");
            }
        }
    }
    #endregion
}
