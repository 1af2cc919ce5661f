/*
 * Keeps one persistent snapshot of player, purchase, device, time, level and achievement data, and
 * serializes it into the ConditionsDataXML string that ExpressionEngine evaluates condition
 * expressions against. ForceStart builds the snapshot from stored and bundled data. RefreshAllData
 * later pulls fresh values from the shop, progress, save and achievement managers, and the
 * purchase confirmations append orders and persist them. A change reaches condition checks only
 * after SaveDynamicData rewrites the XML string, so the mutating paths end with that call. The
 * static check methods go through Instance, so this manager's Awake must have run before they are
 * called.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ConditionsManager : MonoBehaviour {
    [HideInInspector]
    public string ConditionsDataXML;
    [HideInInspector]
    public bool initialized;
	public bool debugData;

	/// <summary>
	/// Seconds stamp read back from PlayerPrefs in RefreshTimeInfo to count consecutive play days.
	/// </summary>
	private int lastRegisteredTimeStamp;

	private static ConditionsManager instance = null;
	private ConditionsDataXml conditionsData = new ConditionsDataXml();

	public ConditionsDataXml ConditionsData {
		get {
			return conditionsData;
		}
		set {
			conditionsData = value;
		}
	}

	public static ConditionsManager Instance {
		get {
			return instance;
		}
	}

	/// <summary>
	/// The first instance becomes the singleton and survives scene loads. Any later copy destroys
	/// its whole GameObject, so AvatarsManager.Init runs only for the surviving manager.
	/// </summary>
	private void Awake() {
		if (instance != null && instance != this) {
			Destroy(gameObject);
		} else {
			instance = this;
			DontDestroyOnLoad(gameObject);

			AvatarsManager.Init();
		}
	}

    public void ForceStart() {
        InitConditionsData();
        // This reset is in memory only. Stored statistics and the XML snapshot pick it up on the
        // next SaveGameStatistics or SaveDynamicData.
        conditionsData.GameStatistics.GamesWithoutBreak = 0;
    }

    #region Saves system
	private void LoadGameStatistics() {
		conditionsData.GameStatistics = new GameStatisticsXML();
		// On a first run with no stored key, the bundled default statistics resource is used;
		// later runs read the encrypted saved copy.
		if (!SecurePlayerPrefs.HasKey("GameStatistics")) {
			conditionsData.GameStatistics = Serializer.DeserializeResourceLoadXML<GameStatisticsXML>("XML/GameStatistics");
		} else {
			conditionsData.GameStatistics = Serializer.Crypto2DeserializeXML<GameStatisticsXML>("GameStatistics");
		}
	}

	public void SaveGameStatistics() {
		Serializer.Crypto2SerializeXML<GameStatisticsXML>("GameStatistics", conditionsData.GameStatistics);
		SaveDynamicData();
	}

	private void LoadPurchasesInfo() {
		if (!SecurePlayerPrefs.HasKey("Purchases")) {
			// With nothing stored, the list starts empty rather than null, so the confirm methods
			// can always read its Length.
			conditionsData.Purchases = new ConditionsDataOrderXml[0];
		} else {
			conditionsData.Purchases = Serializer.Crypto2DeserializeXML<ConditionsDataOrderXml[]>("Purchases");
		}
	}

	private void SavePurchasesInfo() {
		Serializer.Crypto2SerializeXML<ConditionsDataOrderXml[]>("Purchases", conditionsData.Purchases);
		SaveDynamicData();
	}

	public void ConfirmCoinsPackPurchase(string coinsPackId) {
		// Grows the order list by copying into an array one longer and putting the new pack at the
		// end, so orders stay oldest first. For example, two stored orders become three, with the
		// pack at index 2. The list is saved immediately.
		var array = new ConditionsDataOrderXml[conditionsData.Purchases.Length + 1];

		for (var i = 0; i < conditionsData.Purchases.Length; i++) {
			array[i] = conditionsData.Purchases[i];
		}

		var orderInfo = new CoinsPackInfo(coinsPackId);

		array[array.Length - 1] = new ConditionsDataOrderXml(orderInfo.id, orderInfo.goldCount);
		conditionsData.Purchases = array;

		SavePurchasesInfo();
    }

    public void ConfirmPurchase(string offerId) {
        var array = new ConditionsDataOrderXml[conditionsData.Purchases.Length + 1];

        for (int i = 0; i < conditionsData.Purchases.Length; i++) {
            array[i] = conditionsData.Purchases[i];
        }
        var orderInfo = new OfferInfo(offerId).allOfferInfo;

        // Offer orders store element names and counts, while coin pack orders store a gold count.
        array[array.Length - 1] = new ConditionsDataOrderXml(orderInfo.id, orderInfo.elementsNames, orderInfo.elementsCounts);
        conditionsData.Purchases = array;

        SavePurchasesInfo();
	}
	#endregion

	private void InitConditionsData() {
        conditionsData = new ConditionsDataXml();

        // Device and time objects must exist before LoadDeviceInfo runs, because it writes into
        // DeviceInfo fields directly.
        conditionsData.DeviceInfo = new ConditionsDataDeviceInfoXml();
        conditionsData.Time = new ConditionsDataTimeXml();

		LoadGameStatistics();
		LoadPurchasesInfo();
		LoadDeviceInfo();

		SaveDynamicData();

		// With debugData set, everything just loaded is replaced by the bundled debug snapshot.
		// RefreshAllData then returns early, so this snapshot is not overwritten.
		if (debugData) {
			conditionsData = Serializer.DeserializeResourceLoadXML<ConditionsDataXml>("XML/Debug/ConditionsData_Debug");
			SaveDynamicData();
        }
    }

    public void RefreshAllData() {
        if(debugData) {
            return;
        }
		// Needs ShopManager, ProgressManager, SaveManager and AchievementsManager to be ready. The
		// time object is rebuilt before RefreshTimeInfo fills it, and initialized turns true only
		// after a full refresh completes.
		conditionsData.Time = new ConditionsDataTimeXml();
		RefreshTimeInfo();
		RefreshPlayerData();

		conditionsData.SpecialOffers = ShopManager.Instance.OffersInfo.Offers;
		conditionsData.PlayerRewards = ProgressManager.Instance.PlayerRewards;

		var levels = new List<WorldLocalProgressXML>();

		// The combined "Default" entry comes first, followed by one entry per saved world under
		// its own key.
		levels.Add(new WorldLocalProgressXML { WorldId = "Default", Progress = GetTotalProgress() });

		foreach (var info in SaveManager.instance.saves) {
			levels.Add(new WorldLocalProgressXML { WorldId = info.Key, Progress = info.Value });
		}

		conditionsData.Levels = levels.ToArray();

		var achievements = AchievementsManager.LocalAchievments.Achievments;

		conditionsData.Achievements = new ConditionsDataAchievementXML[achievements.Length];

		for (var i = 0; i < achievements.Length; i++) {
			// Each achievement copies its id, its current step and its max step truncated to int.
			conditionsData.Achievements[i] = new ConditionsDataAchievementXML(achievements[i].Id, achievements[i].Step, (int)achievements[i].MaxStep);
		}

		SaveDynamicData();

		initialized = true;
	}

	/// <summary>
	/// Combines the level progress of the main worlds into one progress, numbering the levels in sequence
	/// </summary>
	/// <returns>Returns Total progress for the main worlds</returns>
	private LocalProgressXML GetTotalProgress() {
		var progress = new LocalProgressXML(100);
		var i = 0;

		// Worlds are walked in this fixed order, not save order, and a world absent from the saves
		// adds nothing. For example, if Egypt has 2 levels and Jungle 3, Jungle's first level
		// becomes level 3. Points are summed over every copied level.
		var importantWorldIds = new List<string>() { "Egypt", "Jungle", "Tibet", "Piratebay", "Atlantis" };
		var points = 0;
		foreach (var worldId in importantWorldIds) {
			foreach (var worldProgress in SaveManager.instance.saves) {
				if (worldId == worldProgress.Key) {
					foreach (var level in worldProgress.Value.Levels) {
						progress.Levels[i] = new LocalProgressLevelXML(i + 1, level.State, level.Points, level.Stars, "Default")
						{
							FirstAttempTimestamp = level.FirstAttempTimestamp,
							GamesCount = level.GamesCount,
							LastWonTimestamp = level.LastWonTimestamp,
							LostCount = level.LostCount,
							WonCount = level.WonCount
						};
						i++;
						points += level.Points; 
					}
				}
			}
		}

		progress.Points = points;
		progress.Unlocked = true;

		return progress;
	}

	private void LoadDeviceInfo() {
		conditionsData.DeviceInfo.Manufacturer = LORLEZAExternalPluginsWrapper.GetInfo(LORLEZAExternalPluginsWrapper.InfoType.MANUFACTURER, true);
		conditionsData.DeviceInfo.Brand = LORLEZAExternalPluginsWrapper.GetInfo(LORLEZAExternalPluginsWrapper.InfoType.BRAND, true);
		conditionsData.DeviceInfo.Model = LORLEZAExternalPluginsWrapper.GetInfo(LORLEZAExternalPluginsWrapper.InfoType.MODEL, true);
		conditionsData.DeviceInfo.Product = LORLEZAExternalPluginsWrapper.GetInfo(LORLEZAExternalPluginsWrapper.InfoType.PRODUCT, true);
		conditionsData.DeviceInfo.Device = LORLEZAExternalPluginsWrapper.GetInfo(LORLEZAExternalPluginsWrapper.InfoType.DEVICE, true);
		conditionsData.DeviceInfo.Release = LORLEZAExternalPluginsWrapper.GetInfo(LORLEZAExternalPluginsWrapper.InfoType.RELEASE, true);
		conditionsData.DeviceInfo.SDK_Int = LORLEZAExternalPluginsWrapper.GetInfo(LORLEZAExternalPluginsWrapper.InfoType.SDK_INT, true);
		conditionsData.DeviceInfo.Bundle_Id = LORLEZAExternalPluginsWrapper.GetInfo(LORLEZAExternalPluginsWrapper.InfoType.BUNDLE_ID, true);
		conditionsData.DeviceInfo.Bundle_Version = LORLEZAExternalPluginsWrapper.GetInfo(LORLEZAExternalPluginsWrapper.InfoType.BUNDLE_VERSION, true);
		conditionsData.DeviceInfo.Publisher = en_Publisher.LORLEZA.ToString();

		// The store name comes from an IAPManager found in the scene; without one it is left
		// empty.
		var iapManager = FindObjectOfType<IAPManager>();
		if (iapManager) {
			conditionsData.DeviceInfo.Store = iapManager.GetStoreType().ToString();
        }
        else {
			conditionsData.DeviceInfo.Store = string.Empty;
        }        
	}

    private void RefreshTimeInfo() {
        conditionsData.Time.CurrentTimestamp = GetTimeStamp();
        conditionsData.Time.DateYMD = string.Format("{0:yyyy-MM-dd}", DateTime.Now);

        conditionsData.Time.DayOfWeek = (int) DateTime.Now.DayOfWeek;
        conditionsData.Time.Year = DateTime.Now.Year;
        conditionsData.Time.Month = DateTime.Now.Month;
        conditionsData.Time.Day = DateTime.Now.Day;
        conditionsData.Time.Hour = DateTime.Now.Hour;

		lastRegisteredTimeStamp = PlayerPrefs.GetInt("LastRegisteredTimeStamp");

		var timeSinceLastPlay = DateTime.Now - AppManager.TimestampToDate(lastRegisteredTimeStamp);
		// Elapsed time since the last stored stamp is rounded to whole days and made positive, so
		// a clock set back counts like one set forward. For example, 1.4 days rounds to 1 and
		// extends the streak, 1.6 rounds to 2 and resets it, and 0.3 rounds to 0 and leaves it
		// unchanged.
		int daysDelta = (int) Math.Abs(Math.Round(timeSinceLastPlay.TotalDays));

		if (daysDelta > 1) {
			ProgressManager.Instance.PlayerDataXml.PlayedConsecutiveDays = 0;
		} else if (daysDelta == 1) {
			ProgressManager.Instance.PlayerDataXml.PlayedConsecutiveDays++;
		}

        // The new stamp is written after the comparison, so the next refresh measures from this
        // moment.
        PlayerPrefs.SetInt("LastRegisteredTimeStamp", (int) GetTimeStamp());
    }

    public double GetTimeStamp() {
        // Returns seconds since 1970-01-01 08:00 local time as a double; callers here truncate it
        // to int.
        DateTime unixTimeStampStartTime = new DateTime(1970, 1, 1, 8, 0, 0, DateTimeKind.Local);
        return (DateTime.Now - unixTimeStampStartTime).TotalSeconds;
    }

    private void RefreshPlayerData() {
		conditionsData.PlayerData = new ConditionsDataPlayerDataXML(ProgressManager.Instance.PlayerDataXml);
	}

    public void SaveDynamicData() {
		ConditionsDataXML = Serializer.ConvertObjectToXml(conditionsData);
	}

	/// <summary>
	/// Both statics evaluate against the last saved XML string, not the live object. They throw if
	/// no manager instance exists.
	/// </summary>
	public static List<string> ReturnTrueConditionIds(List<string> ids, List<string> conditions) {
        return ExpressionEngine.ReturnTrueIds(Instance.ConditionsDataXML, ids, conditions);
    }

	public static bool CheckCondition(string condition) {
		return ExpressionEngine.CheckCondition(Instance.ConditionsDataXML, condition);
	}
}
