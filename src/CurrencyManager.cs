/*
 * Applies changes to the player's gold, tools, extra moves and lives, and writes the player data
 * encrypted under "PlayerData" after each change. Gold and tool changes are logged as transactions
 * through ProgressManager. Every public change also increments Play Games events, whose ids come
 * from a per-publisher currency collection loaded from a bundled XML resource. CreateInstance must
 * run before any event is reported, since ReportEvent reads that collection from the static
 * instance. Spend methods reuse the private increase helpers with a negated amount, while events
 * receive the positive amount and tell direction by event type.
 */
using UnityEngine;
using OnePF;
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using GooglePlayGames;

using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

public class CurrencyManager {
	private const string DATA_PATH = "XML/CurrencyCollection";
	/// <summary>
	/// Placeholder inside TransactionType names that is replaced with caller-supplied text or a
	/// store sku before reporting.
	/// </summary>
	private const string PATTERN = "XXX";

	private static CurrencyManager instance;
	
	private CurrencyCollectionRootXML currencyCollection;
	/// <summary>
	/// Event ids for the current publisher. It is an empty array when no collection matches, and
	/// then ReportEvent sends nothing.
	/// </summary>
	private CurrencyXML[] currentCollection;

	public static void CreateInstance() {
        // The instance must exist before LoadData writes the collection into it.
        instance = new CurrencyManager();
        InitGooglePlay();
        LoadData();
    }

    private static void InitGooglePlay() {
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();

        // Initialize the platform
        PlayGamesPlatform.InitializeInstance(config);
    }

	private static void LoadData() {
        instance.currencyCollection = Serializer.DeserializeResourceLoadXML<CurrencyCollectionRootXML>(DATA_PATH);

		string publisher = en_Publisher.LORLEZA.ToString();

		foreach (CurrencyCollectionXML collection in instance.currencyCollection.Collections) {
			// Publishers is a single string, so this is a substring test. The first collection
			// whose text contains the publisher name wins.
			if (collection.Publishers.Contains(publisher)) {
				instance.currentCollection = collection.Collection;
				return;
			}
		}

		Debug.LogWarning("Cannot find currency collection for publisher " + publisher + ". Using default");

		instance.currentCollection = new CurrencyXML[] {};

		return;
	}

    /// <summary>
    /// Converts between enums by member name. Each en_ToolsTypes name passed here must also exist
    /// in CurrencyType, or Enum.Parse throws an ArgumentException.
    /// </summary>
    public static T ToEnum<T>(Enum value) {
        return (T)Enum.Parse(typeof(T), value.ToString());
    }

    private static void ReportTransaction(TransactionType type, int amount, string toReplace = null) {
        // For example, ONTOOLXXX with toReplace "2" is reported as "ONTOOL2". With no replacement,
        // the raw name is sent with XXX included, stamped with the current UTC time.
        var value = string.IsNullOrEmpty(toReplace) ? type.ToString() : type.ToString().Replace(PATTERN, toReplace);

        ProgressManager.Instance.ReportTransaction(value, amount.ToString(), DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss"));
    }

    private static void ReportTransactionWithId(TransactionType type, int amount, string id, string toReplace = null) {
        var value = string.IsNullOrEmpty(toReplace) ? type.ToString() : type.ToString().Replace(PATTERN, toReplace);

        ProgressManager.Instance.ReportTransaction(value, amount.ToString(), DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss"), id);
    }

    public static void ReportTransaction(TransactionType type, int amount, Purchase purchase) {
        // Store purchases are reported with the store's own purchase time, sku, order id and
        // signature instead of the current time.
        var purchaseInfo = new PurchaseInfo(purchase);
        var value = type.ToString().Replace(PATTERN, purchaseInfo.sku);

		ProgressManager.Instance.ReportTransaction(value, amount.ToString(), purchaseInfo.time, purchaseInfo.store, purchaseInfo.signature, purchaseInfo.orderId, purchaseInfo.ip, purchaseInfo.mmc, purchaseInfo.mnc);
    }

    private static void ReportEvent(CurrencyType currencyType, CurrencyEventType eventType, int amount) {
        // Every currency entry of the matching type is incremented, so duplicate entries in the
        // XML count the event more than once.
        foreach (CurrencyXML currency in instance.currentCollection) {
            if (currency.CurrencyType == currencyType) {
                // Collected stays as the key if the event type matches no case below.
                string key = currency.Collected;

                switch (eventType) {
                    case CurrencyEventType.Collected:
                        key = currency.Collected;
                        break;
                    case CurrencyEventType.Purchased:
                        key = currency.Purchased;
                        break;
                    case CurrencyEventType.Spent:
                        key = currency.Spent;
                        break;
                }
                // Events are skipped when the local user is not authenticated.
                if(Social.localUser.authenticated) {
                    PlayGamesPlatform.Instance.Events.IncrementEvent(key, (uint)amount);
                }
            }
        }
    }

	
	private static void IncreaseGold(int amount) {
        ProgressManager.Instance.PlayerDataXml.AddGold(amount);
        // Saved after every change so the encrypted "PlayerData" stays in step with memory.
        Serializer.Crypto2SerializeXML<PlayerDataXml>("PlayerData", ProgressManager.Instance.PlayerDataXml);
	}

	public static void PurchaseGold(Purchase purchase, int amount, bool fromSpecialOffer = false, string toReplace = null) {
		IncreaseGold(amount);
		// For a special offer, the store purchase, if any, is logged as consumed with amount 0 and
		// the gold is logged under the special-offer name, so the gold is counted once. A normal
		// pack logs the gold on the consumed transaction itself.
		if (fromSpecialOffer) {
			if (purchase != null) ReportTransaction(TransactionType.XXX_CONSUMED, 0, purchase);
			ReportTransaction(TransactionType.SPECIAL_OFFER_XXX, amount, toReplace);
		} else {
			ReportTransaction(TransactionType.XXX_CONSUMED, amount, purchase);
		}
		ReportEvent(CurrencyType.Gold, CurrencyEventType.Purchased, amount);

	}

	public static void AddGold(TransactionType type, int amount, string toReplace = null) {
		IncreaseGold(amount);
		ReportTransaction(type, amount, toReplace);
		ReportEvent(CurrencyType.Gold, CurrencyEventType.Collected, amount);
	}

	public static void SpendGold(TransactionType type, int amount, string toReplace = null)
    {
		// Spending is a negative increase. The transaction carries the negative amount, while the
		// event gets the positive one.
		IncreaseGold(-amount);
		ReportTransaction(type, -amount, toReplace);
		ReportEvent(CurrencyType.Gold, CurrencyEventType.Spent, amount);
	}
	
	
	private static void IncreaseTool(en_ToolsTypes toolType, int amount) {
		ProgressManager.Instance.PlayerDataXml.AddTool(toolType, amount);
        // Listeners receive the signed change, negative when spending, before the data is written.
        EventManager.Instance.OnToolsUpdated(amount);
        Serializer.Crypto2SerializeXML<PlayerDataXml>("PlayerData", ProgressManager.Instance.PlayerDataXml);
	}

	public static void PurchaseTool(en_ToolsTypes toolType, int amount) {
		int index = (int)toolType;
		// Tools is indexed by the enum value, so its order must follow en_ToolsTypes. Purchased
		// and granted tools both raise BoughtCount and set BoughtToolNum.
		ProgressManager.Instance.PlayerDataXml.Tools[index].BoughtCount += amount;
		ProgressManager.Instance.PlayerDataXml.BoughtToolNum = index;
		IncreaseTool(toolType, amount);
		var toReplace = ((int)toolType).ToString();
		ReportTransaction(TransactionType.ONTOOLXXX, amount, toReplace);
		ReportEvent(ToEnum<CurrencyType>(toolType), CurrencyEventType.Purchased, amount);
	}

	/// <summary>
	/// Works like PurchaseTool, except the event is Collected and an optional id is attached to the
	/// transaction.
	/// </summary>
	public static void AddTool(en_ToolsTypes toolType, int amount, string id = null) {
		int index = (int)toolType;
		ProgressManager.Instance.PlayerDataXml.Tools[index].BoughtCount += amount;
		ProgressManager.Instance.PlayerDataXml.BoughtToolNum = index;
		IncreaseTool(toolType, amount);
		var toReplace = ((int)toolType).ToString();
        if(string.IsNullOrEmpty(id)) {
            ReportTransaction(TransactionType.ONTOOLXXX, amount, toReplace);
        }
        else {
            ReportTransactionWithId(TransactionType.ONTOOLXXX, amount, id, toReplace);
        }
		ReportEvent(ToEnum<CurrencyType>(toolType), CurrencyEventType.Collected, amount);
	}

	public static void SpendTool(en_ToolsTypes toolType, int amount) {
		int index = (int)toolType;
		// Spending counts toward UsedCount and lowers the held amount through a negative increase.
		ProgressManager.Instance.PlayerDataXml.Tools[index].UsedCount += amount;
		IncreaseTool(toolType, -amount);
		var toReplace = ((int)toolType).ToString();
		ReportTransaction(TransactionType.ONTOOLXXX, -amount, toReplace);
		ReportEvent(ToEnum<CurrencyType>(toolType), CurrencyEventType.Spent, amount);
	}
	
	
	private static void IncreaseMoves(int amount) {
		ProgressManager.Instance.PlayerDataXml.AddExtraMoves(amount);
        Serializer.Crypto2SerializeXML<PlayerDataXml>("PlayerData", ProgressManager.Instance.PlayerDataXml);
	}

	/// <summary>
	/// Moves and lives are reported only as events, with no transaction record.
	/// </summary>
	public static void PurchaseMoves(int amount) {
		IncreaseMoves(amount);
		ReportEvent(CurrencyType.Move, CurrencyEventType.Purchased, amount);
	}

	public static void AddMoves(int amount) {
		IncreaseMoves(amount);
		ReportEvent(CurrencyType.Move, CurrencyEventType.Collected, amount);
	}

	public static void SpendMoves(int amount) {
		IncreaseMoves(-amount);
		ReportEvent(CurrencyType.Move, CurrencyEventType.Spent, amount);
	}
	
	
	private static void IncreaseLives(int amount) {
		ProgressManager.Instance.PlayerDataXml.AddLife(amount);
        Serializer.Crypto2SerializeXML<PlayerDataXml>("PlayerData", ProgressManager.Instance.PlayerDataXml);

        // Lives notify listeners after saving, while tools notify before saving.
        EventManager.Instance.OnLifesUpdated();
	}
	
	public static void PurchaseLives(int amount) {
		IncreaseLives(amount);
		ReportEvent(CurrencyType.Life, CurrencyEventType.Purchased, amount);
	}

	public static void AddLives(int amount) {
		IncreaseLives(amount);
		ReportEvent(CurrencyType.Life, CurrencyEventType.Collected, amount);
	}

	public static void SpendLives(int amount) {
		IncreaseLives(-amount);
		ReportEvent(CurrencyType.Life, CurrencyEventType.Spent, amount);
	}
	
}


/// <summary>
/// XML layout: a root Currency element holds Collections of CurrencyCollection items. Each item has
/// a Publishers attribute and a Collection of Currency items whose attributes carry the event ids
/// for one currency type. The ISerializable members use the same field names.
/// </summary>
[Serializable]
[XmlRoot("Currency")]
public class CurrencyCollectionRootXML : ISerializable {
	[XmlArray("Collections")]
	[XmlArrayItem("CurrencyCollection")]
	public CurrencyCollectionXML[] Collections;

	public CurrencyCollectionRootXML() { }

    // Deserialization Constructor 
    public CurrencyCollectionRootXML(SerializationInfo info, StreamingContext ctxt) {
        Collections = (CurrencyCollectionXML[])info.GetValue("Collections", typeof(CurrencyCollectionXML[]));
    }

    public void GetObjectData(SerializationInfo info, StreamingContext context) {
        info.AddValue("Collections", Collections);
    }
}

[Serializable]
[XmlType(TypeName = "CurrencyCollection")]
public class CurrencyCollectionXML : ISerializable {
	[XmlAttribute("Publishers")]
	public string Publishers;
	
	[XmlArray("Collection")]
	[XmlArrayItem("Currency")]
	public CurrencyXML[] Collection;

	public CurrencyCollectionXML() { }

    // Deserialization Constructor 
    public CurrencyCollectionXML(SerializationInfo info, StreamingContext ctxt) {
        Publishers = (string)info.GetValue("Publishers", typeof(string));
        Collection = (CurrencyXML[])info.GetValue("Collection", typeof(CurrencyXML[]));
    }

    public void GetObjectData(SerializationInfo info, StreamingContext context) {
        info.AddValue("Publishers", Publishers);
        info.AddValue("Collection", Collection);
    }
}

[Serializable]
[XmlType(TypeName = "Currency")]
public class CurrencyXML : ISerializable {
	[XmlAttribute("CurrencyType")]
	public CurrencyType CurrencyType;
	
	/// <summary>
	/// Collected, Spent and Purchased are the Play Games event ids that ReportEvent picks by event
	/// type.
	/// </summary>
	[XmlAttribute("Collected")]
	public string Collected;
	
	[XmlAttribute("Spent")]
	public string Spent;
	
	[XmlAttribute("Purchased")]
	public string Purchased;

	public CurrencyXML() { }
	
	// Deserialization Constructor 
	public CurrencyXML(SerializationInfo info, StreamingContext ctxt) {
		CurrencyType = (CurrencyType)info.GetValue("CurrencyType", typeof(CurrencyType));
		Collected = (string)info.GetValue("Collected", typeof(string));
		Spent = (string)info.GetValue("Spent", typeof(string));
		Purchased = (string)info.GetValue("Purchased", typeof(string));
	}

	public void GetObjectData(SerializationInfo info, StreamingContext context) {
		info.AddValue("CurrencyType", CurrencyType);
		info.AddValue("Collected", Collected);
		info.AddValue("Spent", Spent);
		info.AddValue("Purchased", Purchased);
	}
}
