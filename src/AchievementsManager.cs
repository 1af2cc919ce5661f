/*
 * Tracks player achievements: it loads their definitions from an XML resource, restores each one's
 * saved step and shared flag from secure prefs, and mirrors progress to the active social platform
 * when the user is signed in. Init must run before any other call, because it creates
 * LocalAchievments, which every lookup reads. ReportAchievement computes the new progress, reports
 * it online for non-local entries, stores the step, and records newly unlocked IDs. After sign-in,
 * LoadLocalAchievementsFromSocial fills OnlineAchievments and then calls SyncLocalAchievments.
 * That sync raises local steps to the online values and pushes the local progress back.
 */
using UnityEngine;
using System;
using System.Text;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using UnityEngine.SocialPlatforms;


/// <summary>
/// Менеджер достижений,
/// данный класс высчитывает должно ли выполниться достижение прямо или в фоне
/// метод ReportAchievementAsync реализовывает выполнение достижений в фоне
/// И инициализирует все достижения
/// </summary>
class AchievementsManager : MonoBehaviour {
    //Имя файла из которого загружаяться иконки
    private const string iconsPath = "Prefabs/GUI/AchievementLoader";

    /// <summary>
    /// Holds the definitions loaded by Init. It stays null until Init runs, so every lookup through
    /// its string indexer depends on Init being called first.
    /// </summary>
    public static PlayerDataAchievmentsXml LocalAchievments { get; private set; }

    /// <summary>
    /// Keyed by online achievement id. It is rebuilt each time the social platform returns its
    /// list, and GetProgress prefers these entries over local steps.
    /// </summary>
    private Dictionary<string, IAchievement> OnlineAchievments = new Dictionary<string, IAchievement>();

    /// <summary>
    /// These fields only control whether SyncLocalAchievments shows and then hides the
    /// cloud-connection indicator.
    /// </summary>
    private List<int> syncQueue = new List<int>();
    bool startSyncTimeOut;
    float syncTimer;

    /// <summary>
    /// Filled by LoadAchievementsIcons; GetAchievementIcon reads it.
    /// </summary>
    [HideInInspector]
    public AchievementIcon[] Icons;
    /// <summary>
    /// Secure-prefs key for one string that holds every shared id, each followed by ";".
    /// </summary>
    public const string PKey_SharedAchievment = "SharedAchievment";

    #region Singelton
    private static AchievementsManager _Instance;
    /// <summary>
    /// Returns the scene's existing manager or creates a host GameObject for one, so callers never
    /// receive null.
    /// </summary>
    public static AchievementsManager Instance {
        get {
            if (_Instance == null) {
                _Instance = FindObjectOfType(typeof(AchievementsManager)) as AchievementsManager;
                if (_Instance == null) {
                    GameObject container = new GameObject("__AchievementsManager__");
                    _Instance = container.AddComponent<AchievementsManager>();
                }
            }
            return _Instance;
        }
    }

    /// <summary>
    /// A second manager removes its own component and keeps the first, so the static instance stays
    /// unique across scene loads.
    /// </summary>
    void Awake() {
        if (_Instance != null && _Instance != this) {
            DestroyImmediate(this, true);
            return;
        }
        _Instance = this;
        DontDestroyOnLoad(this);
    }
    #endregion


    /// <summary>
    /// Runs the report synchronously, then yields one frame; the boolean result is discarded.
    /// </summary>
    public IEnumerator ReportAchievementAsync(string achievementId, double step, bool incremental) {
        ReportAchievement(achievementId, step, incremental);
        yield return null;
    }

    public IEnumerator ReportAchievementAsync(string achievementId) {
        ReportAchievement(achievementId);
        yield return null;
    }

    /// <summary>
    /// A step of -1 that is not incremental marks the achievement complete: GetProgress treats a
    /// stored step of -1 as 100 percent, and the online report sends 100.
    /// </summary>
    public bool ReportAchievement(string achievementId) {
        return ReportAchievement(achievementId, -1, false);
    }

    /// <summary>
    /// Returns true at once when the achievement is already unlocked. IsUnlocked runs before the
    /// null check, which is harmless because GetProgress returns 0 for an unknown id.
    /// </summary>
    public bool ReportAchievement(string achievementId, double step, bool incremental, bool computePercent = false) {
        PlayerDataAchievmentXml achi = LocalAchievments[achievementId];
        bool wasUnlocked = IsUnlocked(achievementId);

        if (wasUnlocked)
            return true;

        if (achi == null) {
            Debug.Log("Not found achievement : " + achievementId);
            return false;
        }

        // Incremental progress is the current percentage plus the step's share of MaxStep, or a
        // full 100 when MaxStep is 0 or -1. Example: with MaxStep 10, a stored step of 3 (30%) and
        // step 2, the result is 30 + 20 = 50.
        double progress = !incremental
            ? step
            : GetProgress(achievementId) + (achi.MaxStep == 0 || achi.MaxStep == -1 ? 100 : step * 100 / achi.MaxStep);
        // Turns a raw count into a percentage and makes the stored step absolute. Example:
        // progress 5 with MaxStep 20 reports 25.
        if (computePercent) {
            incremental = false;
            progress = progress * 100 / achi.MaxStep;
        }

        // Local-only achievements, and sessions without a signed-in user, skip the online report
        // but still update the local step below.
        if (Social.Active.localUser.authenticated && !achi.IsLocal) {
            string onlineId = GetOnlineId(achi);
            if (onlineId != null) {
                Social.Active.ReportProgress(onlineId, step == -1 ? 100 : progress, (bool success) => {
                    if (!success) {
                        Debug.Log("Achievements : ReportAchievement Failed.");
                    }
                    else {
                        Debug.Log("Achievements : Success ReportAchievement.");
                    }
                });
            }
        }

        // Incremental steps are added to the stored step, and other steps replace it. The value is
        // truncated to int before saving.
        SetStep(achi.Id, (int)(!incremental ? step : achi.Step + step));

        // LastAchieveID holds the newly unlocked IDs joined by "+". An id is appended only if it
        // is not already in the list, so each unlock is recorded once.
        string achieveID = PlayerPrefs.GetString("LastAchieveID");

        // When an online entry for this id is loaded, GetProgress reads that entry's percentage
        // rather than the step just stored.
        bool isNowUnlocked = IsUnlocked(achievementId);

        if (isNowUnlocked && !wasUnlocked && !achieveID.Split('+').Contains(achievementId)) {
            if (achieveID == string.Empty)
                PlayerPrefs.SetString("LastAchieveID", achievementId);
            else if (!achieveID.Split('+').Contains(achievementId))
                PlayerPrefs.SetString("LastAchieveID", achieveID + "+" + achievementId);
        }

        return isNowUnlocked;
    }

    /// <summary>
    /// Updates the in-memory step and persists it under a per-id secure key, so the two copies stay
    /// equal.
    /// </summary>
    private void SetStep(string id, int step) {
        LocalAchievments[id].Step = step;
        SecurePlayerPrefs.SetString(AchievementProgressPKey(id), step.ToString(), Serializer.PKey);
    }

    /// <summary>
    /// Yields 0 when nothing is saved or the saved text is not an integer. Init starts each
    /// achievement from this value.
    /// </summary>
    int GetLocalStep(string id) {
        if (SecurePlayerPrefs.HasKey(AchievementProgressPKey(id))) {
            int progressOut = 0;
            string progressValue = SecurePlayerPrefs.GetString(AchievementProgressPKey(id), "0", Serializer.PKey);
            if (int.TryParse(progressValue, out progressOut))
                return progressOut;
            Debug.Log("Can't parse Achievement progress : " + AchievementProgressPKey(id) + " string : " + progressValue.ToStringSafe());
            return 0;
        }
        else {
            return 0;
        }
    }

    /// <summary>
    /// Membership is a substring test for "id;" in the combined shared string.
    /// </summary>
    bool GetLocalAchievementIsShared(string id) {
        if (SecurePlayerPrefs.HasKey(PKey_SharedAchievment)) {
            string val = SecurePlayerPrefs.GetString(PKey_SharedAchievment, string.Empty, Serializer.PKey);
            return val.Contains(id + ";");
        }
        else {
            return false;
        }
    }

    string AchievementProgressPKey(string id) { return "AchievementProgress_" + id; }
    string GetOnlineId(PlayerDataAchievmentXml achi) {
        if (achi.IsLocal)
            return null;
        return achi.GoogleId;
    }

    /// <summary>
    /// Falls back to a fixed default icon URL when the id is not defined.
    /// </summary>
    public string FindAchievementURL(string achievementId) {
        var achievement = LocalAchievments.Achievments.FirstOrDefault(s => s.Id == achievementId);
        if (achievement != null) {
            return achievement.URL;
        }
        else {
            Debug.Log("AchievementsManager,FindAchievementURL : Not found achievement : " + achievementId);
            return "http://img.game.example/AndroidIcon_256x256.png";
        }
    }

    /// <summary>
    /// Completes only the first locked achievement, in definition order, by reporting it with step
    /// -1.
    /// </summary>
    public void UnlockNextLockedAchievement() {
        foreach (var achi in LocalAchievments.Achievments) {
            if (!IsUnlocked(achi.Id)) {
                ReportAchievement(achi.Id);
                Debug.Log("Achievement " + achi.Id.ToStringSafe() + " unlocked!");
                break;
            }
        }
    }
    #region ACHIEVMENT INIT
    /// <summary>
    /// Order matters. Saved steps are applied first. Then the two legacy prefs keys overwrite them,
    /// and each key is deleted so the migration runs once. Only then does the online sync and
    /// sign-in begin.
    /// </summary>
    internal void Init() {
        //Загрузка данных о достижения в сериализуемый класс с помощью xml + secure player prefs
        LocalAchievments = Serializer.DeserializeResourceLoadXML<PlayerDataAchievmentsXml>("XML/Achievments");
        foreach (PlayerDataAchievmentXml achi in LocalAchievments.Achievments) {
            achi.Step = GetLocalStep(achi.Id);
            achi.IsShared = GetLocalAchievementIsShared(achi.Id);
            Debug.Log("Achievement " + achi.Id.ToStringSafe() + " progress : " + achi.Step + " isShared : " + achi.IsShared);
        }

        //Проверяем 1 раз на наличие старых достижений и вместо того чтоб их удалить обновляем
        if (SecurePlayerPrefs.HasKey("Achievments") &&
            SecurePlayerPrefs.GetString("Achievments", null, Serializer.PKey) != null &&
            SecurePlayerPrefs.GetString("Achievments", null, Serializer.PKey).StartsWith("<")) {
            Debug.Log("AchievementsManager : LoadProgressFromOldVersion");
            // Legacy entries are matched by their old Id against the new definitions' GoogleId,
            // not against the new Id.
            LoadProgressFromOldVersion(LocalAchievments);
            //Удаляем старую версию
            SecurePlayerPrefs.DeleteKey("Achievments");
        }

        if (SecurePlayerPrefs.HasKey("Achievements")) {
            Debug.Log("AchievementsManager : old_but_new");
            // In this format, entries keep the current ids, so their steps are copied over
            // directly.
            var oldAchievements = Serializer.Crypto2DeserializeXML<PlayerDataAchievmentsXml>("Achievements");
            foreach (var oldAchi in oldAchievements.Achievments) {
                SetStep(oldAchi.Id, oldAchi.Step);
            }
            SecurePlayerPrefs.DeleteKey("Achievements");
        }

        GooglePlayGames.PlayGamesPlatform.Activate();

        if (Social.Active.localUser.authenticated)
            LoadLocalAchievementsFromSocial();

        Authenticate();
    }

    /// <summary>
    /// The callback may fire after the "Finished" log line. It replaces the whole online
    /// dictionary, so an id that the platform returns twice would throw in Dictionary.Add.
    /// </summary>
    void LoadLocalAchievementsFromSocial() {
        Debug.Log("LoadLocalAchievementsFromSocial Started");
        Social.LoadAchievements((IAchievement[] achievements) => {
            OnlineAchievments = new Dictionary<string, IAchievement>();

            foreach (IAchievement achi in achievements) {
                OnlineAchievments.Add(achi.id, achi);
                Debug.Log("Found online achievement " + achi.id.ToStringSafe());
            }

            Instance.SyncLocalAchievments();
        });
        Debug.Log("LoadLocalAchievementsFromSocial Finished");
    }


    /// <summary>
    /// Legacy entries with no matching GoogleId are dropped without a message.
    /// </summary>
    void LoadProgressFromOldVersion(PlayerDataAchievmentsXml localAchievments) {
        //Не удаляет старую версию файла, так как желательно чтоб предыдущие версии сохранялись (для полной потери данных необходимы user prefs)
        PlayerDataAchievmentsXml oldAchievements = Serializer.Crypto2DeserializeXML<PlayerDataAchievmentsXml>("Achievments");
        foreach (PlayerDataAchievmentXml oldAchi in oldAchievements.Achievments) {
            PlayerDataAchievmentXml sameAchievment = localAchievments.Achievments.FirstOrDefault(s => s.GoogleId == oldAchi.Id);
            if (sameAchievment != null) {
                SetStep(sameAchievment.Id, oldAchi.Step);
            }
        }
    }

    /// <summary>
    /// On success it loads the online achievements, which triggers a sync, and saves "google" =
    /// "true" in plain PlayerPrefs.
    /// </summary>
    public void Authenticate() {
        Debug.Log("Achievements : try Authenticate");
        Debug.Log("Active : " + Social.Active.ToStringSafe());
        Debug.Log("localUser : " + Social.Active.localUser.ToStringSafe());

        Social.Active.localUser.Authenticate((bool success) => {
            if (success) {
                Debug.Log("Achievements : Authenticate success");
                LoadLocalAchievementsFromSocial();
                PlayerPrefs.SetString("google", "true");
                PlayerPrefs.Save();
            }
            else {
                Debug.Log("Achievements : Authenticate unsuccess");
            }
        });
    }

    /// <summary>
    /// Falls back to the first icon when the id has none, and returns null only when Icons is
    /// empty. LoadAchievementsIcons must have filled Icons beforehand.
    /// </summary>
    public Sprite GetAchievementIcon(string id) {
        AchievementIcon foundIcon = Icons.FirstOrDefault(s => s.id == id);
        if (foundIcon == null) {
            foundIcon = Icons.FirstOrDefault();
            Debug.LogWarning("AchievementsManager : Not found icon for : " + id.ToStringSafe());
        }
        return foundIcon == null ? null : foundIcon.icon;
    }

    public bool GetAchievementIsShared(string id) {
        return LocalAchievments[id].IsShared;
    }

    /// <summary>
    /// Does nothing if already shared. Otherwise it prepends "id;" to the stored string, so each id
    /// appears once.
    /// </summary>
    public void SetAchievementIsShared(string id) {
        if (LocalAchievments[id].IsShared)
            return;

        LocalAchievments[id].IsShared = true;
        string currentValues = id + ";";

        if (SecurePlayerPrefs.HasKey(PKey_SharedAchievment)) {
            currentValues += SecurePlayerPrefs.GetString(PKey_SharedAchievment, string.Empty, Serializer.PKey);
        }
        SecurePlayerPrefs.SetString(PKey_SharedAchievment, currentValues, Serializer.PKey);
    }

    /// <summary>
    /// An online percentage wins when one is loaded. Otherwise a step of -1 means 100; a MaxStep of
    /// 0 or -1 means the step is already a percentage; else the result is step × 100 / MaxStep.
    /// Example: step 3 of MaxStep 4 gives 75.
    /// </summary>
    public double GetProgress(string id) {
        PlayerDataAchievmentXml achi = LocalAchievments[id];

        double progress = 0;
        IAchievement onlineAchi = null;
        string onlineId = achi == null ? null : GetOnlineId(achi);
        if (onlineId != null && OnlineAchievments.TryGetValue(onlineId, out onlineAchi))
            progress = onlineAchi.percentCompleted;
        else {
            if (achi == null) {
                Debug.Log("Not found achievement : " + id.ToStringSafe());
                return 0;
            }

            progress = achi.Step == -1 ? 100 : achi.MaxStep == 0 || achi.MaxStep == -1 ? achi.Step : achi.Step * 100 / achi.MaxStep;
        }

        return progress;
    }

    public bool IsUnlocked(string id) {
        return GetProgress(id) >= 100f;
    }

    public bool IsHidden(string id) {
        return LocalAchievments[id].IsHidden;
    }

    /// <summary>
    /// Local progress only ever moves up here: a completed online entry sets the full step, and a
    /// higher online percentage is converted back into steps.
    /// </summary>
    void SyncLocalAchievments() {
        Debug.Log("SyncLocalAchievments Started");
        foreach (PlayerDataAchievmentXml localAchi in LocalAchievments.Achievments) {
            if (localAchi.IsLocal)
                continue;

            string onlineId = GetOnlineId(localAchi);

            if (onlineId == null || !OnlineAchievments.ContainsKey(onlineId)) {
                Debug.LogWarning("Online Achievment not found : " + onlineId.ToStringSafe());
                continue;
            }

            IAchievement onlineAchi = OnlineAchievments[GetOnlineId(localAchi)];

            if (localAchi.Id == "achievement_jackadandy" && onlineAchi != null) {
                SyncJackADandy(onlineAchi.percentCompleted);
            }

            if (onlineAchi.completed) {
                // With no MaxStep the stored step is 100, which GetProgress reads as 100 percent.
                SetStep(localAchi.Id, localAchi.MaxStep == 0 || localAchi.MaxStep == -1 ? 100 : (int)localAchi.MaxStep);
                Debug.Log(string.Format("LocalAchievement: [{0}] set progress as completed [{1}/{2}]", localAchi.Id, localAchi.Step, localAchi.MaxStep));
            }
            else {
                if (localAchi.MaxStep != 0 && localAchi.MaxStep != -1) {
                    double localProgress = localAchi.Step * 100d / localAchi.MaxStep;
                    double onlineProgress = onlineAchi.percentCompleted;
                    if (localProgress < onlineProgress) {
                        // Example: with MaxStep 20, a local step of 5 (25%) and online progress of
                        // 40%, the step becomes round(40 × 20 / 100) = 8.
                        int score = (int)Math.Round(onlineProgress * localAchi.MaxStep / 100);
                        SetStep(localAchi.Id, score);
                        Debug.Log(string.Format("LocalAchievement: [{0}] set progress {1} -> {2} [{3}/{4}]", localAchi.Id, localProgress, onlineProgress, localAchi.Step, localAchi.MaxStep));
                    }
                }
            }

            // Achievements with a nonzero step are reported back online, so progress made offline
            // reaches the platform.
            if (localAchi.Step != 0) {
                startSyncTimeOut = true;
                Social.Active.ReportProgress(GetOnlineId(localAchi), GetProgress(localAchi.Id), (bool success) => {
                    if (!success) {
                        Debug.Log("Unsuccess SyncLocalAchievments achivment: " + localAchi.Id + " w/ " + GetOnlineId(localAchi));
                    }
                });
            }
        }

        if (startSyncTimeOut) {
            while (syncQueue.Count > 0 && syncTimer <= 5) {
                syncTimer += Time.deltaTime;
                EventManager.Instance.OnCloudConnectionShow();
            }

            startSyncTimeOut = false;
            syncTimer = 0;
            EventManager.Instance.OnCloudConnectionHide();
        }

        Debug.Log("SyncLocalAchievments: DONE");
    }

    /// <summary>
    /// Converts the online percentage into a count of avatars and reports the surplus of bought
    /// avatars as an incremental step. Example: with 4 avatars, each one is worth 25%, so 50%
    /// online equals 2. Three bought avatars give count 2 (count starts at -1), so delta is 0 and
    /// nothing is reported.
    /// </summary>
    private void SyncJackADandy(double progress) {
        Debug.Log("Syncing Jack-a-dandy");

        PlayerDataAvatarXml[] avatars = AvatarsManager.AvatarsInfo.Avatars;
        if (avatars.Length <= 0)
            return;

        int count = -1;
        double step = 100d / avatars.Length;
        int onlineCount = (int)(progress / step);

        foreach (PlayerDataAvatarXml currAvatar in avatars) {
            if (AvatarsManager.GetAvatarIsBought(currAvatar.Id))
                count += 1;
        }

        int delta = count - onlineCount;
        if (delta <= 0)
            return;

        Debug.Log("Synced " + delta + " avatars");

        ReportAchievement("achievement_jackadandy", delta, true);
    }

    #endregion

    /// <summary>
    /// Loads the prefab under iconsPath and copies the icon array from its AchievementsLoader
    /// component.
    /// </summary>
    public void LoadAchievementsIcons() {
        GameObject achievementLoaderGO = ResourcesLoader.Load(iconsPath) as GameObject;
        AchievementsLoader achievementsLoader = achievementLoaderGO.GetComponent<AchievementsLoader>();
        Icons = achievementsLoader.Icons;
    }
}
