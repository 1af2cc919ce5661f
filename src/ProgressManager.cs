/*
 * Acts as the lasting singleton that loads, holds and saves the player's state, and it drives the
 * life-refill timer. Awake keeps only the first instance and starts analytics. Start loads the
 * transactions and launches the Init coroutine. Init runs the version check, sound, language,
 * player data, rewards and level-progress loaders strictly in order, saves everything, picks the
 * current level and only then sets initialized. Update reads the shared PlayerDataXml every frame
 * to refill lives from two stored timestamps, and the pause and quit handlers store that timer and
 * schedule a reminder. UpdateGame runs when a level ends: it updates statistics, compares the
 * played level with its stored copy, and opens the next level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class ProgressManager : MonoBehaviour
{
    /// <summary>
    /// Size of the default world's level array and of the gift list; level ids in that array run
    /// from 1 to this value.
    /// </summary>
    public const int NUMBER_OF_NORMAL_LEVELS = 100;
    /// <summary>
    /// Base life cap; LivesLimit raises it through an avatar ability.
    /// </summary>
    private const int DefaultLivesLimit = 5;
    /// <summary>
    /// Set by InitLocalProgress from whether the secure "unlock" key exists; when true, level
    /// progress comes from the bundled debug resource instead of saved data.
    /// </summary>
    public bool unlock;
    private bool debugMode;
    private SmartLocalization.LanguageManager langManager;
    private PlayerDataXml playerDataXml = new PlayerDataXml();
    private LevelDataXML levelDataXML = new LevelDataXML();
    private GameElementsXml gameElementsXml = new GameElementsXml();
    private LocalProgressXML localProgress = new LocalProgressXML();
    private PlayerRewardsXML playerRewards = new PlayerRewardsXML();
    public TransactionsXML transactions = new TransactionsXML();
    /// <summary>
    /// Level being played or selected; its setter also reloads LevelDataXML, so assigning it is not
    /// a plain field write.
    /// </summary>
    private LocalProgressLevelXML currentLevel;
    private LevelControl currentLevelControl;
    private static ProgressManager instance;
    /// <summary>
    /// Stored snapshot of the current level that UpdateGame compares against and restores on a loss
    /// or a lower score.
    /// </summary>
    private LocalProgressLevelXML copyOfCurrentLevel;
    private LevelControl copyOfCurrentLevelControl;
    /// <summary>
    /// Level the map should move to next; SetNext replaces it with a clone of the following level
    /// after a first completion.
    /// </summary>
    private LocalProgressLevelXML nextCurrentLevel;
    private LevelControl nextCurrentLevelControl;
    /// <summary>
    /// Seconds left until the next life. Update refreshes it only while a countdown runs and no
    /// life is due yet, and the pause and quit handlers use it as the reminder delay.
    /// </summary>
    private int remainingTime;
    private bool mapLevelControlsInitialized;
    private int startMap;
    private bool playerStartPlaying;
    private bool playerRestartsLevel;
    /// <summary>
    /// Becomes true only at the end of Init, after data is loaded and the current level is chosen;
    /// Update does no life bookkeeping before that.
    /// </summary>
    private bool initialized;
    /// <summary>
    /// Working copies for the life timer; the stored values live in PlayerDataXml.Times.
    /// </summary>
    private DateTime startRenewLifeTime = DateTime.Now;
    private DateTime currentRenewLifeTime = DateTime.Now;
    public GoogleAnalyticsV4 googleAnalytics;
    public PushNotificator pushNotificator;
    public bool LostLife;
    private string itemBuyName;
    /// <summary>
    /// World whose progress the level accessors read and write; "Default" selects the local
    /// 100-level array, and any other id goes through SaveManager.
    /// </summary>
    private string currentWorldId = "Egypt";

    public bool DebugMode
    {
        get
        {
            return this.debugMode;
        }
        // Switching the mode reruns Init. Argument 1 builds throwaway debug data and 0 reloads
        // real data. While the mode is on, saves go to the _Debug keys and the life timer stops.
        set
        {
            this.debugMode = value;
            if (this.debugMode)
            {
                this.StopCoroutine("Init");
                this.StartCoroutine(this.Init(1));
            }
            else
            {
                this.StopCoroutine("Init");
                this.StartCoroutine(this.Init(0));
            }
        }
    }

    public SmartLocalization.LanguageManager LangManager
    {
        get
        {
            return this.langManager;
        }
        set
        {
            this.langManager = value;
        }
    }

    public PlayerDataXml PlayerDataXml
    {
        get
        {
            return this.playerDataXml;
        }
        set
        {
            this.playerDataXml = value;
        }
    }

    public LevelDataXML LevelDataXML
    {
        get
        {
            return this.levelDataXML;
        }
        set
        {
            this.levelDataXML = value;
        }
    }

    public GameElementsXml GameElementsXml
    {
        get
        {
            return this.gameElementsXml;
        }
        set
        {
            this.gameElementsXml = value;
        }
    }

    public LocalProgressXML LocalProgress
    {
        get
        {
            return this.localProgress;
        }
        set
        {
            this.localProgress = value;
        }
    }

    public PlayerRewardsXML PlayerRewards
    {
        get
        {
            return this.playerRewards;
        }
        set
        {
            this.playerRewards = value;
        }
    }

    public LocalProgressLevelXML CurrentLevel
    {
        get
        {
            return this.currentLevel;
        }
        set
        {
            this.currentLevel = value;
            // Goals and Tools of the outgoing level data are cleared before the new level data
            // replaces it.
            this.LevelDataXML.Goals = null;
            this.LevelDataXML.Tools = null;
            if(currentLevel == null)
                Debug.LogError("this.currentLevel == null");
            // Level data is looked up by the level id, as a string, within the current world, so
            // CurrentWorldId must already name the right world before this setter runs.
            this.LevelDataXML = LevelsManager.GetLevel(currentLevel.Id.ToString(), CurrentWorldId);
        }
    }

    public LevelControl CurrentLevelControl
    {
        get
        {
            return this.currentLevelControl;
        }
        set
        {
            this.currentLevelControl = value;
        }
    }

    public LocalProgressLevelXML CopyOfCurrentLevel
    {
        get
        {
            return this.copyOfCurrentLevel;
        }
        set
        {
            this.copyOfCurrentLevel = value;
        }
    }

    public LevelControl CopyOfCurrentLevelControl
    {
        get
        {
            return this.copyOfCurrentLevelControl;
        }
        set
        {
            this.copyOfCurrentLevelControl = value;
        }
    }

    public LocalProgressLevelXML NextCurrentLevel
    {
        get
        {
            return this.nextCurrentLevel;
        }
        set
        {
            this.nextCurrentLevel = value;
        }
    }

    public LevelControl NextCurrentLevelControl
    {
        get
        {
            return this.nextCurrentLevelControl;
        }
        set
        {
            this.nextCurrentLevelControl = value;
        }
    }

    public int GetRenewLifeTime
    {
        // Returns the cached countdown in seconds rather than computing it.
        get
        {
            return this.remainingTime;
        }
    }

    public bool MapLevelControlsInitialized
    {
        get
        {
            return this.mapLevelControlsInitialized;
        }
        set
        {
            this.mapLevelControlsInitialized = value;
        }
    }

    public int StartMap
    {
        get
        {
            return this.startMap;
        }
        set
        {
            this.startMap = value;
        }
    }

    public bool PlayerStartPlaying
    {
        get
        {
            return this.playerStartPlaying;
        }
        set
        {
            this.playerStartPlaying = value;
        }
    }

    public bool PlayerRestartsLevel
    {
        get
        {
            return this.playerRestartsLevel;
        }
        set
        {
            this.playerRestartsLevel = value;
        }
    }

    public bool Initialized
    {
        get
        {
            return this.initialized;
        }
    }

    public string ItemBuyName
    {
        get
        {
            return this.itemBuyName;
        }
        set
        {
            this.itemBuyName = value;
        }
    }

    public static ProgressManager Instance
    {
        get
        {
            return instance;
        }
    }

    public string CurrentWorldId
    {
        get
        {
            return this.currentWorldId;
        }
        set
        {
            this.currentWorldId = value;
        }
    }

    private int LivesLimit
    {
        get
        {
            // The cap is the base of five plus the integer part of the ability value when the
            // active avatar ability is MaxLives; for a value of 2.7 the cap is 5 + 2 = 7.
            KeyValuePair<AvatarAbility, float> currentAvatarAbility = AvatarsManager.GetCurrentAvatarAbility();

            if (currentAvatarAbility.Key == AvatarAbility.MaxLives)
            {
                return DefaultLivesLimit + (int) currentAvatarAbility.Value;
            }
            else
            {
                return DefaultLivesLimit;
            }
        }
    }

    private void Awake()
    {
        // A second copy arriving with a new scene cancels pending notifications and removes
        // itself, so only the first instance survives scene loads.
        if (instance != null && instance != this)
        {
            pushNotificator.ClearAndCancelNotifications();
            Destroy(gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            // Currency and push services are created once, and only by the surviving instance.
            CurrencyManager.CreateInstance();
            PublisherInizializer.InitPushwoosh();

            googleAnalytics = FindObjectOfType<GoogleAnalyticsV4>();

            // If the scene has no analytics component, one is created through the publisher
            // initializer and searched for again.
            if (googleAnalytics == null)
            {
                Debug.LogWarning("Initialising AppManager.InitGoogleAnalytics() as googleAnalytics is NULL");
                PublisherInizializer.InitGAv4();
                googleAnalytics = FindObjectOfType<GoogleAnalyticsV4>();
            }


            if (googleAnalytics != null)
            {
                Debug.LogWarning("googleAnalytics.StartSession() with " + googleAnalytics.androidTrackingCode);
                googleAnalytics.StartSession();
            }
            else
            {
                Debug.LogError("googleAnalytics is still NULL!");
            }
        }
    }

    private void Start()
    {
        if (googleAnalytics != null)
        {
            // AppManager.Instance must exist by Start, because the analytics bundle version is
            // copied from it.
            googleAnalytics.bundleVersion = AppManager.Instance.appVersion;
        }

        // Static element definitions come from a resource file, not from saved data.
        this.gameElementsXml = Serializer.DeserializeResourceLoadXML<GameElementsXml>("XML/GameElements");
        LangManager = SmartLocalization.LanguageManager.Instance;
        // The list is created before the check, so it is never null even when nothing is stored.
        this.transactions.Transactions = new List<TransactionXML>();

        if (SecurePlayerPrefs.HasKey("Transactions"))
        {
            this.transactions.Transactions = Serializer.Crypto2DeserializeXML<TransactionsXML>("Transactions").Transactions;
        }
        else
        {
            // On first run the empty list is written, so later launches find the key.
            Serializer.Crypto2SerializeXML<TransactionsXML>("Transactions", this.transactions);
        }

        this.StopCoroutine("Init");
        this.StartCoroutine(this.Init(0));
        // The last world is kept in plain PlayerPrefs, not in the encrypted store, and falls back
        // to "Egypt" when never saved; OnApplicationQuit writes it back.
        WorldMapScene.LastWorldId = PlayerPrefs.HasKey("LastPlayedWorld") ? PlayerPrefs.GetString("LastPlayedWorld") : "Egypt";
    }

    void OnApplicationPause()
    {
        // A reminder is scheduled only when the player has no lives and the next life is more than
        // two minutes away. Its delay is the cached remainingTime in seconds, so a countdown that
        // has not yet been computed stays at zero and schedules nothing.
        if (pushNotificator != null && Instance.GetRenewLifeTime > 120 && PlayerDataXml.Lifes <= 0)
        {
            // Clearing first keeps at most one life reminder pending.
            pushNotificator.ClearAndCancelNotifications();
            pushNotificator.scheduleLocalNotification(Instance.GetLanguageValue("Push.LifeRenewed"), Instance.GetRenewLifeTime);
            Debug.LogError("TIME " + instance.GetRenewLifeTime + "\tLife " + PlayerDataXml.Lifes);
        }

        if (this.IsDuringLifeCountdown())
        {
            LORLEZADebug.Log("DuringRenewLife: " + this.PlayerDataXml.DuringRenewLife);
            LORLEZADebug.Log("PlayerDataXml.Times[0]: " + this.PlayerDataXml.Times[0]);
            LORLEZADebug.Log("PlayerDataXml.Times[1]: " + this.PlayerDataXml.Times[1]);

            // StartCoroutine runs the save body at once, up to its first yield, and SavePlayerData
            // writes before that yield, so the timestamps are stored before the app is suspended.
            this.StartCoroutine(this.SavePlayerData());
        }
        // Flushes the plain preference store, so values set elsewhere survive if the process is
        // killed while paused.
        PlayerPrefs.Save();
    }

    private void OnApplicationQuit()
    {
        if (pushNotificator != null && Instance.GetRenewLifeTime > 120 && PlayerDataXml.Lifes <= 0)
        {
            pushNotificator.ClearAndCancelNotifications();
            pushNotificator.scheduleLocalNotification(Instance.GetLanguageValue("Push.LifeRenewed"), Instance.GetRenewLifeTime);
            Debug.LogError("TIME " + instance.GetRenewLifeTime + "\tLife " + PlayerDataXml.Lifes);
        }
        // Every file in the persistent data folder is deleted on quit, so nothing placed there
        // outlives the session; the state this class saves goes to the preference stores instead.
        string[] files = Directory.GetFiles(Application.persistentDataPath);
        if (files.Length > 0)
        {
            for (int i = 0; i < files.Length; i++)
            {
                File.Delete(files[i]);
            }
        }

        LORLEZADebug.Log("Quit");

        // Only a running countdown needs saving here, because Update changes its timestamps every
        // frame.
        if (this.IsDuringLifeCountdown())
        {
            LORLEZADebug.Log("DuringRenewLife: " + this.PlayerDataXml.DuringRenewLife);
            LORLEZADebug.Log("PlayerDataXml.Times[0]: " + this.PlayerDataXml.Times[0]);
            LORLEZADebug.Log("PlayerDataXml.Times[1]: " + this.PlayerDataXml.Times[1]);

            this.StartCoroutine(this.SavePlayerData());
        }
        PlayerPrefs.SetString("LastPlayedWorld", WorldMapScene.LastWorldId);

        // Rewards are written on every quit, whatever their state.
        this.StartCoroutine(this.SavePlayerRewards());

        LORLEZADebug.Log("Save Player Prefs");
        PlayerPrefs.Save();

        LORLEZADebug.Log("EXIT!!!!");
    }

    private void Update()
    {
        // Editor-only shortcuts: D wipes all preferences, and T toggles the time scale between 1
        // and 2.
        if (Input.GetKeyDown(KeyCode.D) && Application.isEditor)
        {
            PlayerPrefs.DeleteAll();
        }

        if (Input.GetKeyDown(KeyCode.T) && Application.isEditor)
        {
            Time.timeScale = Time.timeScale == 2 ? 1 : 2;
        }

        if (this.PlayerDataXml != null)
        {
            // With lives below the cap and Init finished, the refill countdown starts or
            // continues; debug mode freezes it.
            if (this.PlayerDataXml.Lifes < LivesLimit && !this.DebugMode && initialized)
            {
                // DuringRenewLife 0 means no countdown is running: both stored times are set to
                // now and the flag goes to 1, so counting starts on the next frame.
                if (this.PlayerDataXml.DuringRenewLife == 0)
                {
                    this.PlayerDataXml.Times[0] = this.ConvertTime(DateTime.Now);
                    this.PlayerDataXml.Times[1] = this.ConvertTime(DateTime.Now);
                    this.PlayerDataXml.DuringRenewLife = 1;
                }
                else if (this.PlayerDataXml.DuringRenewLife == 1)
                {
                    // The start is read back from storage each frame, so a countdown saved before
                    // a quit resumes from its original moment.
                    this.startRenewLifeTime = this.ConvertTime(this.PlayerDataXml.Times[0]);
                    this.currentRenewLifeTime = DateTime.Now;

                    // Times[1] records the last moment seen and is saved with the player data.
                    this.PlayerDataXml.Times[1] = this.ConvertTime(this.currentRenewLifeTime);
                    // Nothing happens while the device clock reads earlier than the stored start.
                    if (this.currentRenewLifeTime.CompareTo(this.startRenewLifeTime) > 0)
                    {
                        TimeSpan lifeTimeSpan = this.currentRenewLifeTime.Subtract(this.startRenewLifeTime);

                        // Whole elapsed recovery periods become lives, truncated: with a 30-minute
                        // delay and 65 minutes passed, 65 / 30 = 2.16 gives 2 lives.
                        int numberOfLifesToAdd = (int)(lifeTimeSpan.TotalMinutes / PublisherSetting.Game_LivesRecoveryDelay.TotalMinutes);

                        if (numberOfLifesToAdd > 0)
                        {
                            this.AddLifes(numberOfLifesToAdd);
                            // The stored start moves forward by one recovery period for each life
                            // added, and is saved at once.
                            this.PlayerDataXml.Times[0] = this.ConvertTime(this.startRenewLifeTime.AddMinutes(PublisherSetting.Game_LivesRecoveryDelay.TotalMinutes * numberOfLifesToAdd));
                            this.StartCoroutine(this.SavePlayerData());
                        }
                        else
                        {
                            // With no life due yet, the time left in the current period feeds the
                            // on-screen counter and remainingTime: with a 30-minute delay and 12
                            // minutes 30 seconds passed, the counter shows 17:30 and remainingTime
                            // is 1050.
                            TimeSpan lifeRemainingTimespan = PublisherSetting.Game_LivesRecoveryDelay - lifeTimeSpan;
                            EventManager.Instance.OnLifeCounterChanged(true, lifeRemainingTimespan.Hours,
                                lifeRemainingTimespan.Minutes, lifeRemainingTimespan.Seconds);

                            this.remainingTime = (int) lifeRemainingTimespan.TotalSeconds;
                        }
                    }
                }
            }
            else if (PlayerDataXml.Lifes >= LivesLimit && !DebugMode && initialized)
            {
                // At or above the cap the countdown ends, so refilling starts afresh from the next
                // life lost.
                Instance.PlayerDataXml.DuringRenewLife = 0;
                EventManager.Instance.OnLifeCounterChanged(false, 0, 0, 0);
            }
        }
    }

    /// <summary>
    /// Reports whether a refill countdown is running; returns false when no player data is loaded.
    /// </summary>
    public bool IsDuringLifeCountdown()
    {
        if (this.PlayerDataXml != null)
        {
            return (this.PlayerDataXml.DuringRenewLife == 1);
        }
        return false;
    }
    
    private void AddLifes(int numberToAdd)
    {
        if (Instance.PlayerDataXml != null)
        {
            int lives = Instance.PlayerDataXml.Lifes;

            LORLEZADebug.Log("[AddLifes] Lifes before add: " + lives);
            LORLEZADebug.Log("[AddLifes] Lifes to add: " + numberToAdd);

            // The sum is clamped to the range 0 to LivesLimit, and only the difference from the
            // current count goes to CurrencyManager.AddLives. With 4 lives, a cap of 5 and 3 to
            // add, 7 is clamped to 5 and 1 life is added.
            lives += numberToAdd;

            if (lives > LivesLimit)
            {
                lives = LivesLimit;
            }
            else if (lives < 0)
            {
                lives = 0;
            }

            int toAdd = Mathf.Abs(lives - Instance.PlayerDataXml.Lifes);
            CurrencyManager.AddLives(toAdd);
        }
        else
        {
            LORLEZADebug.Log("[AddLifes] CAN'T ADD, PlayerDataXml is null");
        }
    }            

    /// <summary>
    /// Starts a per-frame poll that sets MapLevelControlsInitialized once every map level control
    /// exists.
    /// </summary>
    public void WaitForControls()
    {
        this.StartCoroutine("WaitForAllLevelControls");
    }

    IEnumerator WaitForAllLevelControls()
    {
        while (!this.CheckLevelControls())
        {
            yield return null;
        }
        this.MapLevelControlsInitialized = true;
    }

    /// <summary>
    /// Fetches the world map through ElementManager on each call. It returns true only when no slot
    /// in MapLevelControls is null, and also returns true for an empty array.
    /// </summary>
    public bool CheckLevelControls()
    {
        WorldMapScene worldMapScene = ElementManager.Instance.Get("WorldMapSceneComponentId").GetComponent<WorldMapScene>();

        for (int i = 0; i < worldMapScene.MapLevelControls.Length; i++)
        {
            if (worldMapScene.MapLevelControls[i] == null)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Only 0, 1 and 2 are accepted; any other value leaves StartMap unchanged. UpdateGame passes 2
    /// after a first completion and 1 after a replay or a loss.
    /// </summary>
    public void SetStartMapConditions(int condition)
    {
        switch (condition)
        {
            case 0:
                this.StartMap = 0;
                break;
            case 1:
                this.StartMap = 1;
                break;
            case 2:
                this.StartMap = 2;
                break;
        }
    }

    /// <summary>
    /// A matching stored version leaves preferences alone. A different version is stored, and all
    /// preferences are wiped first only when removeOld is set. With no stored version, preferences
    /// are always wiped, so a first install starts clean. Init runs this before any loader, so a
    /// wipe never follows a load.
    /// </summary>
    IEnumerator CheckAppVersion()
    {
        string appVersion = CurrentBundleVersion.version;
        if (PlayerPrefs.HasKey("AppVersion"))
        {
            string playerPrefsAppVersion = PlayerPrefs.GetString("AppVersion");
            if (appVersion.Equals(playerPrefsAppVersion))
            {
            }
            else
            {
                if (CurrentBundleVersion.removeOld)
                {
                    PlayerPrefs.DeleteAll();
                }
                PlayerPrefs.SetString("AppVersion", appVersion);
            }
        }
        else
        {
            PlayerPrefs.DeleteAll();
            PlayerPrefs.SetString("AppVersion", appVersion);
        }
        yield break;
    }

    /// <summary>
    /// A saved language code is applied and written back. Without one, English is applied but not
    /// saved, so the key stays absent until the player picks a language.
    /// </summary>
    IEnumerator InitLanguage()
    {
        if (PlayerPrefs.HasKey("LanguageCode"))
        {
            SetLanguage(PlayerPrefs.GetString("LanguageCode"), true);
        }
        else
        {
            SetLanguage("en", false);
        }
        yield break;
    }

    /// <summary>
    /// Loads the encrypted player data. On first run it instead builds a new record with the
    /// default lives, a zeroed timer, 1000 gold and two of each of the six tools, and saves it at
    /// once.
    /// </summary>
    IEnumerator InitPlayerData()
    {
        if (SecurePlayerPrefs.HasKey("PlayerData"))
        {
            this.playerDataXml = Serializer.Crypto2DeserializeXML<PlayerDataXml>("PlayerData");
        }
        else
        {
            this.playerDataXml = new PlayerDataXml(8);
            CurrencyManager.AddLives(DefaultLivesLimit);
            this.playerDataXml.Times = new PlayerDataTimeXml[2];
            this.playerDataXml.Times[0] = this.ConvertTime(DateTime.Now);
            this.playerDataXml.Times[1] = this.ConvertTime(DateTime.Now);
            this.playerDataXml.DuringRenewLife = 0;
            CurrencyManager.AddGold(TransactionType.START, 1000, null);

            CurrencyManager.AddTool(en_ToolsTypes.Compass, 2, null);
            CurrencyManager.AddTool(en_ToolsTypes.Dynamite, 2, null);
            CurrencyManager.AddTool(en_ToolsTypes.MagicScroll, 2, null);
            CurrencyManager.AddTool(en_ToolsTypes.Shovel, 2, null);
            CurrencyManager.AddTool(en_ToolsTypes.Spyglass, 2, null);
            CurrencyManager.AddTool(en_ToolsTypes.Whip, 2, null);
            Serializer.Crypto2SerializeXML<PlayerDataXml>("PlayerData", this.playerDataXml);
        }

        // A zero first-session stamp marks a record that has never had session times, so all three
        // are set to now.
        if (this.playerDataXml.FirstSessionTimestamp.Equals(0.0))
        {
            this.playerDataXml.FirstSessionTimestamp = ConditionsManager.Instance.GetTimeStamp();
            this.playerDataXml.CurrentSessionTimestamp = ConditionsManager.Instance.GetTimeStamp();
            this.playerDataXml.PreviousSessionTimestamp = ConditionsManager.Instance.GetTimeStamp();
        }
        else
        {
            // With debugData on, the session stamps are left as loaded.
            if (ConditionsManager.Instance.debugData)
                yield break;

            // Otherwise the session window shifts, and the last current stamp becomes the previous
            // one.
            this.playerDataXml.PreviousSessionTimestamp = playerDataXml.CurrentSessionTimestamp;
            this.playerDataXml.CurrentSessionTimestamp = ConditionsManager.Instance.GetTimeStamp();
        }
        yield break;
    }

    IEnumerator InitLocalProgress()
    {
        // An "unlock" key in the secure store switches to the bundled debug progress and skips
        // saved progress entirely.
        this.unlock = SecurePlayerPrefs.HasKey("unlock");
        if (!this.unlock)
        {
            if (SecurePlayerPrefs.HasKey("LocalProgress"))
            {
                this.localProgress = Serializer.Crypto2DeserializeXML<LocalProgressXML>("LocalProgress");
            }
            else
            {
                // A first run creates levels with ids 1 to 100 and opens only the first by giving
                // it state 1, the value SetNext uses to open a level.
                this.localProgress = new LocalProgressXML();
                this.localProgress.Levels = new LocalProgressLevelXML[NUMBER_OF_NORMAL_LEVELS];
                for (int i = 0; i < NUMBER_OF_NORMAL_LEVELS; i++)
                {
                    this.localProgress.Levels[i] = new LocalProgressLevelXML(i + 1, 0, 0, 0, "Default");
                }
                this.localProgress.Levels[0].State = 1;
                Serializer.Crypto2SerializeXML<LocalProgressXML>("LocalProgress", this.localProgress);
            }
        }
        else
        {
            this.localProgress = Serializer.DeserializeResourceLoadXML<LocalProgressXML>("XML/Debug/LocalProgress_Debug");
        }
        yield break;
    }

    IEnumerator InitPlayerRewards()
    {
        // With no saved rewards, the empty object created with the field is kept.
        if (SecurePlayerPrefs.HasKey("PlayerRewards"))
        {
            this.PlayerRewards = Serializer.Crypto2DeserializeXML<PlayerRewardsXML>("PlayerRewards");
        }
        yield break;
    }
    
    /// <summary>
    /// Each loader is awaited before the next starts, because later steps read what earlier ones
    /// load. The version check comes first since it may wipe preferences, and the progress
    /// conversion needs local progress already loaded.
    /// </summary>
    IEnumerator Init(int debugState)
    {
        if (debugState == 0)
        {
            yield return StartCoroutine(CheckAppVersion());
            yield return StartCoroutine(InitSoundAndMusic());
            yield return StartCoroutine(InitLanguage());
            yield return StartCoroutine(PublisherInizializer.InitUniRate());
            yield return StartCoroutine(InitPlayerData());
            yield return StartCoroutine(InitPlayerRewards());
            yield return StartCoroutine(InitLocalProgress());

            // Converts the just-loaded default progress for the per-world save system; it must
            // follow InitLocalProgress.
            LevelsManager.OverrideProgressToNewSystem(ProgressManager.Instance.LocalProgress);

            // Each of these keys is written only when missing, so existing values survive every
            // launch.
            if (!SecurePlayerPrefs.HasKey("SYNCTIME"))
            {
                SecurePlayerPrefs.SetString("SYNCTIME", "0", Serializer.PKey);
                PlayerPrefs.Save();
            }

            if (!SecurePlayerPrefs.HasKey("LAST_TIME_ADS"))
            {
                SecurePlayerPrefs.SetString("LAST_TIME_ADS", DateTime.UtcNow.ToString(), Serializer.PKey);
                PlayerPrefs.Save();
            }

            if (!SecurePlayerPrefs.HasKey("IS_PAYMENT_USER"))
            {
                SecurePlayerPrefs.SetString("IS_PAYMENT_USER", "false", Serializer.PKey);
                PlayerPrefs.Save();
            }

            if (!SecurePlayerPrefs.HasKey("DID"))
            {
                SecurePlayerPrefs.SetString("DID", SystemInfo.deviceUniqueIdentifier, Serializer.PKey);
                PlayerPrefs.Save();
            }

            if (AchievementsManager.Instance == null)
            {
                Debug.LogError("Achievements doesn't created.");
            }
            else
            {
                AchievementsManager.Instance.Init();
            }

            ConsoleCommands.Inits();
            
            // Gift entries get ids "0" to "99", which are zero-based unlike level ids, and all
            // start with state 0.
            if (!SecurePlayerPrefs.HasKey("Gifts"))
            {
                PlayerDataAvatarsXml gifts = new PlayerDataAvatarsXml();
                gifts.Avatars = new PlayerDataAvatarXml[NUMBER_OF_NORMAL_LEVELS];
                for (int i = 0; i < NUMBER_OF_NORMAL_LEVELS; i++)
                {
                    gifts.Avatars[i] = new PlayerDataAvatarXml();
                    gifts.Avatars[i].Id = i.ToString();
                    gifts.Avatars[i].State = 0;
                }
                Serializer.Crypto2SerializeXML<PlayerDataAvatarsXml>("Gifts", gifts);
            }
        }
        else if (debugState == 1)
        {
            // Debug data is rebuilt in memory each time: 3 of every tool, 3 lives, 100 gold, and
            // progress from the debug resource. The saves below then write it to the _Debug keys.
            this.playerDataXml = new PlayerDataXml(8);
            for (int i = 0; i < this.playerDataXml.Tools.Length; i++)
            {
                this.playerDataXml.Tools[i].Count = 3;
            }
            this.playerDataXml.Lifes = 3;
            this.playerDataXml.Gold = 100;
            this.playerDataXml.Times = new PlayerDataTimeXml[2];
            this.playerDataXml.Times[0] = this.ConvertTime(DateTime.Now);
            this.playerDataXml.Times[1] = this.ConvertTime(DateTime.Now);
            this.playerDataXml.DuringRenewLife = 0;
            this.localProgress = Serializer.DeserializeResourceLoadXML<LocalProgressXML>("XML/Debug/LocalProgress_Debug");
        }

        // Everything is saved before the current level is chosen and initialized is set, so the
        // stores hold the loaded or newly created state even on first run.
        yield return StartCoroutine(SaveProgress());
        yield return StartCoroutine(SavePlayerData());
        yield return StartCoroutine(SavePlayerRewards());

        this.SetCurrentAndNextLevels();

        if (pushNotificator != null)
        {
            pushNotificator.ClearAndCancelNotifications();
        }

        // From here on, Update starts managing lives.
        this.initialized = true;

        // The splash scene and GUI objects are created only after initialization completes.
        TouchManager.Instance.clouds = ElementManager.Instance.Get<SceneLoader>("Clouds_splash");
        TouchManager.Instance.clouds.FirstScene();
        ElementManager.Instance.Get<ResourcesLoader>("GUI").CreateObjects();

        yield break;
    }

    /// <summary>
    /// Waits one frame at a time until both audio managers report Initialized, then applies their
    /// saved preferences.
    /// </summary>
    IEnumerator InitSoundAndMusic()
    {
        while (!MusicManager.Instance.Initialized || !SoundManager.Instance.Initialized)
        {
            yield return false;
        }

        MusicManager.Instance.InitializeMusicPref();
        SoundManager.Instance.InitializeSoundPref();

        yield break;
    }

    /// <summary>
    /// Rebuilds first-run player data, empty rewards, fresh 100-level progress, the sync time and
    /// the gift list, and saves each under its normal key even in debug mode. Transactions and the
    /// current level are left as they are.
    /// </summary>
    public void ResetAll()
    {
        this.playerDataXml = new PlayerDataXml(8);
        CurrencyManager.AddLives(DefaultLivesLimit);
        this.playerDataXml.Times = new PlayerDataTimeXml[2];
        this.playerDataXml.Times[0] = this.ConvertTime(DateTime.Now);
        this.playerDataXml.Times[1] = this.ConvertTime(DateTime.Now);
        this.playerDataXml.DuringRenewLife = 0;
        CurrencyManager.AddGold(TransactionType.START, 1000, null);
        CurrencyManager.AddTool(en_ToolsTypes.Compass, 2, null);
        CurrencyManager.AddTool(en_ToolsTypes.Dynamite, 2, null);
        CurrencyManager.AddTool(en_ToolsTypes.MagicScroll, 2, null);
        CurrencyManager.AddTool(en_ToolsTypes.Shovel, 2, null);
        CurrencyManager.AddTool(en_ToolsTypes.Spyglass, 2, null);
        CurrencyManager.AddTool(en_ToolsTypes.Whip, 2, null);
        Serializer.Crypto2SerializeXML<PlayerDataXml>("PlayerData", this.playerDataXml);

        this.playerRewards = new PlayerRewardsXML();
        Serializer.Crypto2SerializeXML<PlayerRewardsXML>("PlayerRewards", this.playerRewards);

        this.localProgress = new LocalProgressXML();
        this.localProgress.Levels = new LocalProgressLevelXML[NUMBER_OF_NORMAL_LEVELS];
        for (int i = 0; i < NUMBER_OF_NORMAL_LEVELS; i++)
        {
            this.localProgress.Levels[i] = new LocalProgressLevelXML(i + 1, 0, 0, 0, "Default");
        }
        this.localProgress.Levels[0].State = 1;
        Serializer.Crypto2SerializeXML<LocalProgressXML>("LocalProgress", this.localProgress);

        SecurePlayerPrefs.SetString("SYNCTIME", "0", Serializer.PKey);
        PlayerPrefs.Save();

        AvatarsManager.Reset();
        PlayerDataAvatarsXml gifts = new PlayerDataAvatarsXml();
        gifts.Avatars = new PlayerDataAvatarXml[NUMBER_OF_NORMAL_LEVELS];
        for (int i = 0; i < NUMBER_OF_NORMAL_LEVELS; i++)
        {
            gifts.Avatars[i] = new PlayerDataAvatarXml();
            gifts.Avatars[i].Id = i.ToString();
            gifts.Avatars[i].State = 0;
        }
        Serializer.Crypto2SerializeXML<PlayerDataAvatarsXml>("Gifts", gifts);

        SaveManager.ClearSaves();
    }

    private void ClearPlayerPrefsData()
    {
        PlayerPrefs.DeleteAll();
    }

    /// <summary>
    /// Debug mode returns to the first level; otherwise the last available level is picked from the
    /// default-world array, not from the current world.
    /// </summary>
    public void ResetLevels()
    {
        if (Instance.DebugMode)
        {
            this.CurrentLevel = this.localProgress.Levels[0];
        }
        else
        {
            this.CurrentLevel = this.localProgress.FindLastAvailableLevel();
        }
        this.NextCurrentLevel = this.CurrentLevel;
    }

    /// <summary>
    /// Unlike ResetLevels, asks SaveManager for the current world's last available level; current
    /// and next start out as the same level.
    /// </summary>
    public void SetCurrentAndNextLevels()
    {
        this.CurrentLevel = this.FindLastAvailableLevel();
        this.NextCurrentLevel = this.CurrentLevel;
    }

    public void ClearTransactions()
    {
        LORLEZADebug.Log("Clearing transactionss");
        this.transactions.Transactions = new List<TransactionXML>();

        Serializer.Crypto2SerializeXML<TransactionsXML>("Transactions", this.transactions);
    }

    /// <summary>
    /// Sets every transaction state back to 0 and rewrites the list, even when it is empty.
    /// </summary>
    public void ResetTransactions()
    {
        if (this.transactions.Transactions.Count > 0)
        {
            for (int i = 0; i < this.transactions.Transactions.Count; i++)
            {
                this.transactions.Transactions[i].State = 0;
            }
        }
        Serializer.Crypto2SerializeXML<TransactionsXML>("Transactions", this.transactions);
    }

    /// <summary>
    /// Each overload appends a record with state 0 and rewrites the whole encrypted list, so the
    /// stored list matches memory after every report.
    /// </summary>
    public void ReportTransaction(string type, string value, string time, string store, string signature, string orderID,
        string IP, string MMC, string MNC)
    {
        this.transactions.Transactions.Add(new TransactionXML(type, value, time, orderID, store, signature, IP, MMC, MNC,
            string.Empty, 0));
        Serializer.Crypto2SerializeXML<TransactionsXML>("Transactions", this.transactions);
    }

    public void ReportTransaction(string type, string value, string time)
    {
        this.transactions.Transactions.Add(new TransactionXML(type, value, time, string.Empty, string.Empty, string.Empty, string.Empty,
            string.Empty, string.Empty, string.Empty, 0));
        Serializer.Crypto2SerializeXML<TransactionsXML>("Transactions", this.transactions);
    }

    public void ReportTransaction(string type, string value, string time, string ID)
    {
        this.transactions.Transactions.Add(new TransactionXML(type, value, time, string.Empty, string.Empty, string.Empty, string.Empty,
        string.Empty, string.Empty, ID, 0));
        Serializer.Crypto2SerializeXML<TransactionsXML>("Transactions", this.transactions);
    }
    
    /// <summary>
    /// Calls action with true when a request to a fixed web address finishes without error, and
    /// with false otherwise. It must be run with StartCoroutine, and action is called only after
    /// the request ends.
    /// </summary>
    public IEnumerator CheckInternetConnection(Action<bool> action)
    {
        WWW www = new WWW("http://google.com");
        yield return www;
        if (www.error != null)
        {
            action(false);
        }
        else
        {
            action(true);
        }
    }

    /// <summary>
    /// Codes with no culture info change nothing and fire no event.
    /// </summary>
    public void SetLanguage(string languageCode, bool saveToPlayerPrefs)
    {
        if (instance.LangManager.GetCultureInfo(languageCode) != null)
        {
            instance.LangManager.ChangeLanguage(languageCode);
            if (saveToPlayerPrefs)
            {
                PlayerPrefs.SetString("LanguageCode", languageCode);
                PlayerPrefs.Save();
            }

            EventManager.Instance.OnLanguageChanged();
        }
        else
        {
            LORLEZADebug.Log("Trying to set not supported language");
        }
    }

    /// <summary>
    /// Stores local time to the second and drops milliseconds, so a round trip through the two
    /// ConvertTime overloads can lose up to a second.
    /// </summary>
    public PlayerDataTimeXml ConvertTime(DateTime time)
    {
        return new PlayerDataTimeXml()
        {
            Year = time.Year,
            Month = time.Month,
            Day = time.Day,
            Hour = time.Hour,
            Minutes = time.Minute,
            Seconds = time.Second
        };
    }

    public DateTime ConvertTime(PlayerDataTimeXml time)
    {
        // Builds a DateTime of unspecified kind; an out-of-range field makes the constructor
        // throw.
        return new DateTime(time.Year, time.Month, time.Day, time.Hour, time.Minutes, time.Seconds);
    }

    public void UpdateProgress(LocalProgressLevelXML level)
    {
        // "Default" writes to the local array and refreshes it; any other world goes through
        // SaveManager.
        if (this.currentWorldId == "Default")
        {
            LocalProgress.UpdateLevel(level);
            LocalProgress.UpdateLocalProgress();
        }
        else
        {
            SaveManager.UpdateLevel(this.currentWorldId, level);
        }
    }

    /// <summary>
    /// index is zero-based, so level id n is read at n - 1.
    /// </summary>
    public LocalProgressLevelXML GetLevelProgress(int index)
    {
        if (this.currentWorldId.Equals("Default", StringComparison.OrdinalIgnoreCase))
        {
            return this.localProgress.Levels[index];
        }
        else
        {
            return SaveManager.GetLevelProgress(this.currentWorldId, index);
        }
    }

    public LocalProgressLevelXML FindLastAvailableLevel ()
    {
        // Always goes through SaveManager, also for the "Default" world.
        return SaveManager.FindLastAvailableLevel(this.currentWorldId);
    }

    public int GetLevelsCount()
    {
        if (this.currentWorldId == "Default")
        {
            return this.localProgress.Levels.Length;
        }
        else
        {
            return SaveManager.GetLevelsCount(this.currentWorldId);
        }
    }

    public void SetLevelState(int index, int state)
    {
        if (this.currentWorldId == "Default")
        {
            this.localProgress.SetLevelState(index, state);
        }
        else
        {
            SaveManager.SetLevelState(this.currentWorldId, index, state);
        }
    }

    /// <summary>
    /// The Save coroutines write synchronously before their only yield, so starting them without
    /// waiting still saves at once; debug mode writes to separate _Debug keys.
    /// </summary>
    public IEnumerator SaveProgress()
    {
        if (!this.DebugMode)
        {
            Serializer.Crypto2SerializeXML<LocalProgressXML>("LocalProgress", this.localProgress);
        }
        else
        {
            Serializer.Crypto2SerializeXML<LocalProgressXML>("LocalProgress_Debug", this.localProgress);
            LORLEZADebug.LogWarning("LocalProgress_Debug saved...");
        }
        yield break;
    }

    public IEnumerator SavePlayerData()
    {
        if (!this.DebugMode)
        {
            Serializer.Crypto2SerializeXML<PlayerDataXml>("PlayerData", this.playerDataXml);
        }
        else
        {
            Serializer.Crypto2SerializeXML<PlayerDataXml>("PlayerData_Debug", this.playerDataXml);
        }
        yield break;
    }

    public IEnumerator SavePlayerRewards()
    {
        if (!this.DebugMode)
        {
            Serializer.Crypto2SerializeXML<PlayerRewardsXML>("PlayerRewards", this.playerRewards);
        }
        else
        {
            Serializer.Crypto2SerializeXML<PlayerRewardsXML>("PlayerRewards_Debug", this.playerRewards);
        }
        yield break;
    }

    /// <summary>
    /// For a level id from 1 to one less than the level count, passes id + 1 to SetLevelState with
    /// state 1. It then sets NextCurrentLevel to a clone of the entry at zero-based index id, which
    /// is the level after the current one: for id 5 that is index 5, level 6. For the last level
    /// nothing changes.
    /// </summary>
    public void SetNext()
    {
        int currentLevelId = this.CurrentLevel.Id;

        if (((currentLevelId > 0) && (currentLevelId < this.GetLevelsCount())))
        {
            this.SetLevelState(currentLevelId + 1, 1);
            this.NextCurrentLevel = this.GetLevelProgress(currentLevelId).ForceClone();
        }
    }

    /// <summary>
    /// Uses the same range and next-level lookup as SetNext, but passes state 0 for id + 1 instead.
    /// </summary>
    public void ResetNext()
    {
        int currentLevelId = this.CurrentLevel.Id;

        if (((currentLevelId > 0) && (currentLevelId < this.GetLevelsCount())))
        {
            this.SetLevelState(currentLevelId + 1, 0);
            this.NextCurrentLevel = this.GetLevelProgress(currentLevelId).ForceClone();
        }
    }

    public IEnumerator StartFinishLevel()
    {
        // Waits half a second, then sends the won FinishLevel click.
        yield return new WaitForSeconds(0.5f);
        EventManager.Instance.OnClick("FinishLevel", this.gameObject, "won");
    }

    /// <summary>
    /// True when the previously finished level differs from the current one; UpdateGame must call
    /// it before it overwrites LastPlayedLevelId.
    /// </summary>
    bool IsAnotherLevel()
    {
        return !PlayerPrefs.GetInt("LastPlayedLevelId").Equals(Instance.CurrentLevel.Id);
    }

    /// <summary>
    /// True only when UsedToolOnLevel holds 1.
    /// </summary>
    bool ToolUsed()
    {
        return PlayerPrefs.GetInt("UsedToolOnLevel").Equals(1);
    }

    /// <summary>
    /// state 0 is a loss, 1 a win and 2 a win that leads to a restart; analytics receive only 0 and
    /// 1. The level entry at CurrentLevel.Id - 1 gets attempt counts and timestamps. For wins, the
    /// played level is compared with CopyOfCurrentLevel to decide whether to store it and open the
    /// next level. A LevelMain object with a Gameplay component must exist in the scene.
    /// </summary>
    public void UpdateGame(int state)
    {
        // The first-attempt stamp is set only once, while it is still zero.
        if (instance.GetLevelProgress(Instance.CurrentLevel.Id - 1).FirstAttempTimestamp.Equals(0.0))
        {
            instance.GetLevelProgress(Instance.CurrentLevel.Id - 1).FirstAttempTimestamp =
                ConditionsManager.Instance.GetTimeStamp();
        }

        var levelMain = GameObject.Find("LevelMain");
        Gameplay gameplay = levelMain.GetComponent<Gameplay>();
        
        if (state == 0 || state == 1)
        {
            var result = state == 0 ? en_LevelResult.Lost : en_LevelResult.Won;
            AnalyticsGlobalScript.SendLevelResult(result, gameplay, 0);
        }

        // Every result adds a game; losses and wins are counted separately, and state 2 adds to
        // neither.
        Instance.GetLevelProgress(Instance.CurrentLevel.Id - 1).GamesCount++;
        Instance.GetLevelProgress(Instance.CurrentLevel.Id - 1).LostCount += state.Equals(0) ? 1 : 0;
        Instance.GetLevelProgress(Instance.CurrentLevel.Id - 1).WonCount += state.Equals(1) ? 1 : 0;

        instance.GetLevelProgress(Instance.CurrentLevel.Id - 1).LastWonTimestamp = ConditionsManager.Instance.GetTimeStamp();

        ConditionsManager.Instance.ConditionsData.GameStatistics.GamesWithoutBreak++;
        ConditionsManager.Instance.ConditionsData.GameStatistics.TotalStarsCount = SaveManager.GetTotalStarsCount();

        if (state.Equals(0))    //lost level
        {
            ConditionsManager.Instance.ConditionsData.GameStatistics.WonGamesInRow = 0;
            ConditionsManager.Instance.ConditionsData.GameStatistics.WonLevelsInRow = 0;
            ConditionsManager.Instance.ConditionsData.GameStatistics.WonLevelsWithoutToolsInRow = 0;
            ConditionsManager.Instance.ConditionsData.GameStatistics.LostGames++;
            ConditionsManager.Instance.ConditionsData.GameStatistics.LostGamesInRow++;
        }
        else if (state.Equals(1)) //won level
        {
            ConditionsManager.Instance.ConditionsData.GameStatistics.WonGames++;
            ConditionsManager.Instance.ConditionsData.GameStatistics.WonGamesInRow++;

            // A win counts toward WonLevelsInRow only when it differs from the last level
            // finished, so replaying the same level does not extend the run.
            ConditionsManager.Instance.ConditionsData.GameStatistics.WonLevelsInRow += IsAnotherLevel() ? 1 : 0;

            if(!ToolUsed())
            {
                ConditionsManager.Instance.ConditionsData.GameStatistics.WonLevelsWithoutTools++;
                ConditionsManager.Instance.ConditionsData.GameStatistics.WonLevelsWithoutToolsInRow++;
            }

            ConditionsManager.Instance.ConditionsData.GameStatistics.LostGamesInRow = 0;
        }

        if (FacebookManager.hasFacebookConnected)
        {
            ConditionsManager.Instance.ConditionsData.GameStatistics.LoggedGamesAmount++;
        }
        else
        {
            ConditionsManager.Instance.ConditionsData.GameStatistics.UnloggedGamesAmount++;
        }
        

        // Written after IsAnotherLevel has read the previous value.
        PlayerPrefs.SetInt("LastPlayedLevelId", Instance.CurrentLevel.Id);

        // Winning a world's last level reports the world's event achievement, if it has one.
        if (state != 0 && Instance.CurrentLevel.Id == this.GetLevelsCount())
        {
            LevelsManager.WorldLastLevelWon(this.currentWorldId);
        }

        if (state == 1 && !this.DebugMode)
        {
            BigCounterControl bigCounterControl = FindObjectOfType<BigCounterControl>();
            // The stars of a won play go on the level only now, so a lost play leaves the saved level as it was.
            this.CurrentLevel.Stars = Mathf.Max(this.CurrentLevel.Stars, bigCounterControl.starsCount);

            // The best score only ever rises.
            if (levelMain && gameplay.CurrentScore > Instance.GetLevelProgress(Instance.CurrentLevel.Id - 1).Points)
            {
                Instance.GetLevelProgress(Instance.CurrentLevel.Id - 1).Points = gameplay.CurrentScore;
            }

            // On a first completion with at least one star, the level gets state 2 and is saved,
            // the next level is opened, and the map is told to advance (2). On a replay, the
            // played result is kept only if it scored more than the stored copy; otherwise the
            // copy is restored, and the map stays (1). A first completion with no stars matches
            // neither branch.
            if ((this.CopyOfCurrentLevel.State != 2) && (bigCounterControl.starsCount > 0))
            {
                this.CurrentLevel.State = 2;
                Instance.UpdateProgress(this.CurrentLevel);
                this.SetNext();
                this.SetStartMapConditions(2);
            }
            else if (CopyOfCurrentLevel.State == 2)
            {
                if (this.CurrentLevel.Points > this.CopyOfCurrentLevel.Points)
                {
                    Instance.UpdateProgress(this.CurrentLevel);
                }
                else
                {
                    this.CurrentLevel = this.CopyOfCurrentLevel.ForceClone();
                }
                this.SetStartMapConditions(1);
            }
            this.StartCoroutine(this.SaveProgress());
            this.StartCoroutine(this.StartFinishLevel());
        }
        if (state == 2)
        {
            if (levelMain && gameplay.CurrentScore > Instance.GetLevelProgress(Instance.CurrentLevel.Id - 1).Points)
            {
                Instance.GetLevelProgress(Instance.CurrentLevel.Id - 1).Points = gameplay.CurrentScore;
            }

            // Same as the win path but without the star requirement, and it ends with a restart
            // event instead of the delayed won event.
            if (this.CopyOfCurrentLevel.State != 2)
            {
                this.CurrentLevel.State = 2;
                Instance.UpdateProgress(this.CurrentLevel);
                this.SetNext();
                this.SetStartMapConditions(2);
            }
            else if (this.CopyOfCurrentLevel.State == 2)
            {
                if (this.CurrentLevel.Points > this.CopyOfCurrentLevel.Points)
                {
                    Instance.UpdateProgress(this.CurrentLevel);
                }
                else
                {
                    this.CurrentLevel = this.CopyOfCurrentLevel.ForceClone();
                }
                this.SetStartMapConditions(1);
            }
            this.StartCoroutine(this.SaveProgress());
            EventManager.Instance.OnClick("FinishLevel", this.gameObject, "restart");
        }
        if (state == 0)
        {
            // A loss discards the played state by restoring the stored copy.
            this.CurrentLevel = this.CopyOfCurrentLevel.ForceClone();
            this.SetStartMapConditions(1);

            // The lose event is sent here only in the scene named island_1.
            if (Application.loadedLevelName == "island_1")
            {
                EventManager.Instance.OnClick("FinishLevel", this.gameObject, "lose");
            }
        }
        // Stars are refreshed for every result.
        EventManager.Instance.OnStarsUpdated();
    }

    /// <summary>
    /// Never returns null: a missing key comes back as "KeyNotFound: " followed by the key. A found
    /// value passes through QScripts when it detects one, and literal backslash-n pairs become real
    /// line breaks.
    /// </summary>
    public string GetLanguageValue(string key, bool skipArabicFix = false)
    {
        if (LangManager.HasKey(key))
        {
            string value = LangManager.GetTextValue(key);

            if (QScripts.HasQS(value))
            {
                value = QScripts.Invoke<string>(value);                
            }

            value = value.Replace("\\n", "\n");

            return value;
        }
        else
        {
            return "KeyNotFound: " + key;
        }
    }
}
