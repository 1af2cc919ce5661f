/*
 * Defines the records that saved game data is read from and written to. Each class maps to XML
 * through XmlSerializer attributes and also implements ISerializable. Its GetObjectData writes
 * fields under string keys, and the matching (SerializationInfo, StreamingContext) constructor
 * reads them back, so the two key lists must stay in step. The small records (offers,
 * special-block settings, achievements, device info, player stats, orders and items, time) nest
 * into the ConditionsDataXml aggregate. Only the device record saves itself, through Serializer
 * under the name "PlayerInfo".
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Runtime.Serialization;

#region --- OfferInfoXml ---
/// <summary>
/// Holds one special offer's state, written as attributes of an &lt;Offer&gt; element.
/// </summary>
[Serializable]
[XmlTypeAttribute(TypeName = "Offer")]
public class OfferInfoXml : ISerializable
{
	[XmlAttribute("Id")]
	public string Id;

	[XmlAttribute("Shown")]
	public bool Shown;

	[XmlAttribute("ShowingInShop")]
	public bool ShowingInShop;

	[XmlAttribute("LastShownTimestamp")]
	public double LastShownTimestamp;

	[XmlAttribute("LastUsedTimestamp")]
	public double LastUsedTimestamp;

	#region --- Constructors ---
	/// <summary>
	/// XmlSerializer needs this parameterless constructor to create instances while reading; the
	/// same holds for the other empty constructors below.
	/// </summary>
	public OfferInfoXml(){}

	/// <summary>
	/// Builds a fresh record for an offer id, with both flags false and both timestamps 0.
	/// </summary>
	public OfferInfoXml(string id)
	{
		Id = id;
		Shown = false;
		ShowingInShop = false;
		LastShownTimestamp = 0;
		LastUsedTimestamp = 0;
	}

	/// <summary>
	/// SerializationInfo.GetValue throws when a key is absent, so stored data must contain all five
	/// keys that GetObjectData writes.
	/// </summary>
	public OfferInfoXml(SerializationInfo info, StreamingContext ctxt)
	{
		Id = (String)info.GetValue("Id", typeof(string));
		Shown = (bool)info.GetValue("Shown", typeof(bool));
		ShowingInShop = (bool)info.GetValue("ShowingInShop", typeof(bool));
		LastShownTimestamp = (double)info.GetValue("LastShownTimestamp", typeof(double));
		LastUsedTimestamp = (double)info.GetValue("LastUsedTimestamp", typeof(double));
    }
    #endregion

	public void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		info.AddValue("Id", Id);
		info.AddValue("Shown", Shown);
		info.AddValue("ShowingInShop", ShowingInShop);
		info.AddValue("LastShownTimestamp", LastShownTimestamp);
		info.AddValue("LastUsedTimestamp", LastUsedTimestamp);
	}
}
#endregion
#region --- SpecialOffersInfo ---
/// <summary>
/// Holds a standalone list of offers. In XML an inner &lt;SpecialOffers&gt; array element sits
/// inside the &lt;SpecialOffers&gt; root, and each entry is an &lt;Offer&gt;.
/// </summary>
[Serializable]
[XmlRootAttribute("SpecialOffers")]
public class SpecialOffersInfoXml : ISerializable
{
	[XmlArrayAttribute("SpecialOffers")]
	[XmlArrayItemAttribute("Offer")]
	public OfferInfoXml[] Offers;

	public SpecialOffersInfoXml(){}

	public SpecialOffersInfoXml(SerializationInfo info, StreamingContext ctxt)
	{
		// The array comes back as a whole, and each entry is rebuilt through OfferInfoXml's own
		// deserialization constructor.
		Offers = (OfferInfoXml[])info.GetValue("Offers", typeof(OfferInfoXml[]));
	}

	public void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		info.AddValue("Offers", Offers);
	}
}
#endregion


/// <summary>
/// Root container for the special-block frequency presets, laid out as
/// &lt;Root&gt;&lt;BlockFreqModes&gt;&lt;BlockFreqMode&gt; elements.
/// </summary>
[Serializable]
[XmlRootAttribute("Root")]
public class BlockFreqModesXML : ISerializable
{
	[XmlArrayAttribute("BlockFreqModes")]
	[XmlArrayItemAttribute("BlockFreqMode")]
	public BlockFreqModeXML[] BlockFreqModes;

	public BlockFreqModesXML(){}

	public BlockFreqModesXML(SerializationInfo info, StreamingContext ctxt)
	{
        BlockFreqModes = (BlockFreqModeXML[])info.GetValue("BlockFreqModes", typeof(BlockFreqModeXML[]));
	}

	public void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		info.AddValue("BlockFreqModes", BlockFreqModes);
	}
}

/// <summary>
/// A named preset that lists settings for each special block, stored as &lt;SpecialBlock&gt;
/// entries under &lt;SpecialBlocks&gt;.
/// </summary>
[Serializable]
[XmlTypeAttribute(TypeName = "BlockFreqMode")]
public class BlockFreqModeXML : ISerializable
{
	[XmlAttribute("Name")]
	public string Name;

	[XmlArrayAttribute("SpecialBlocks")]
	[XmlArrayItemAttribute("SpecialBlock")]
	public SpecialBlockXML[] SpecialBlocks;

	public BlockFreqModeXML(){}

	public BlockFreqModeXML(SerializationInfo info, StreamingContext ctxt)
	{
		Name = (string)info.GetValue("Name", typeof(string));
		SpecialBlocks = (SpecialBlockXML[])info.GetValue("SpecialBlocks", typeof(SpecialBlockXML[]));
	}

	public void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		info.AddValue("Name", Name);
		info.AddValue("SpecialBlocks", SpecialBlocks);
	}
}

/// <summary>
/// Settings for one special block kind; Id, MatchesInRow, Chance and Limit are all XML attributes.
/// </summary>
[Serializable]
[XmlTypeAttribute(TypeName = "SpecialBlock")]
public class SpecialBlockXML : ISerializable
{
	[XmlAttribute("Id")]
	public int Id;

	[XmlAttribute("MatchesInRow")]
	public int MatchesInRow;

	[XmlAttribute("Chance")]
	public float Chance;

	[XmlAttribute("Limit")]
	public int Limit;

	/// <summary>
	/// Count has no XML attribute mapping, so XmlSerializer writes it as a child element.
	/// GetObjectData leaves it out, so after an ISerializable round trip it is 0.
	/// </summary>
	public int Count;

	public SpecialBlockXML(){}

	public SpecialBlockXML(SerializationInfo info, StreamingContext ctxt)
	{
		Id = (int)info.GetValue("Id", typeof(int));
		MatchesInRow = (int)info.GetValue("MatchesInRow", typeof(int));
		// The key is spelled "Chanse" both here and in GetObjectData. Change both together, or
		// stored chances stop loading.
		Chance = (float)info.GetValue("Chanse", typeof(float));
		Limit = (int)info.GetValue("Limit", typeof(int));
	}

	public void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		info.AddValue("Id", Id);
		info.AddValue("MatchesInRow", MatchesInRow);
		info.AddValue("Chanse", Chance);
		info.AddValue("Limit", Limit);
	}
}

#region --- ConditionsDataAchievement ---

/// <summary>
/// One achievement's saved state, with Progress as a whole percentage.
/// </summary>
[Serializable]
[XmlTypeAttribute(TypeName = "Achievement")]
public class ConditionsDataAchievementXML : ISerializable
{
	[XmlAttribute("Id")]
	public string Id;

	[XmlAttribute("Unlocked")]
	public bool Unlocked;

	[XmlAttribute("Progress")]
	public int Progress;

	public ConditionsDataAchievementXML(){}

	public ConditionsDataAchievementXML(SerializationInfo info, StreamingContext ctxt)
	{
		Id = (String)info.GetValue("Id", typeof(string));
		Unlocked = (bool)info.GetValue("Unlocked", typeof(bool));
		Progress = (int)info.GetValue("Progress", typeof(int));
	}

	/// <summary>
	/// Builds the record from step counters. A step of -1 marks the achievement unlocked and forces
	/// Progress to 100. A maxStep of 0 gives 0 instead of dividing by zero. Otherwise the
	/// percentage is truncated toward zero: step 3 of maxStep 8 gives 37.5, stored as 37.
	/// </summary>
	public ConditionsDataAchievementXML(string id, int step, int maxStep)
	{
		Id 		 = id;
		Unlocked = step.Equals(-1);

		if (Unlocked)
		{
			Progress = 100;
		}
		else if (maxStep.Equals(0))
		{
			Progress = 0;
		}
		else
		{
			// The casts to double keep the division from truncating to 0 before the multiply by
			// 100.
			Progress = (int)((double)step / (double)maxStep * 100.0);
		}
	}

	public void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		info.AddValue("Id", Id);
		info.AddValue("Unlocked", Unlocked);
		info.AddValue("Progress", Progress);
	}
}

#endregion

#region --- ConditionsDataDeviceInfo ---

/// <summary>
/// Describes the device and build, with each field written as its own child element under
/// &lt;DeviceInfo&gt;.
/// </summary>
[Serializable]
[XmlRootAttribute("DeviceInfo")]
public class ConditionsDataDeviceInfoXml : ISerializable
{
	[XmlElementAttribute("Manufacturer")]
	public string Manufacturer;

	[XmlElementAttribute("Brand")]
	public string Brand;

	[XmlElementAttribute("Model")]
	public string Model;

	[XmlElementAttribute("Product")]
	public string Product;

	[XmlElementAttribute("Device")]
	public string Device;

	[XmlElementAttribute("Release")]
	public string Release;

	[XmlElementAttribute("SDK_Int")]
	public string SDK_Int;

	[XmlElementAttribute("Bundle_Id")]
	public string Bundle_Id;

	[XmlElementAttribute("Bundle_Version")]
	public string Bundle_Version;

	[XmlElementAttribute("Publisher")]
	public string Publisher;

	[XmlElementAttribute("Store")]
	public string Store;

	public ConditionsDataDeviceInfoXml(){}

	public ConditionsDataDeviceInfoXml(SerializationInfo info, StreamingContext ctxt)
	{
		Manufacturer = (string)info.GetValue("Manufacturer", typeof(string));
		Brand = (string)info.GetValue("Brand", typeof(string));
		Model = (string)info.GetValue("Model", typeof(string));
		Product = (string)info.GetValue("Product", typeof(string));
		Device = (string)info.GetValue("Device", typeof(string));
		Release = (string)info.GetValue("Release", typeof(string));
		SDK_Int = (string)info.GetValue("SDK_Int", typeof(string));
		Bundle_Id = (string)info.GetValue("Bundle_Id", typeof(string));
		Bundle_Version = (string)info.GetValue("Bundle_Version", typeof(string));
		Publisher = (string)info.GetValue("Publisher", typeof(string));
		Store = (string)info.GetValue("Store", typeof(string));
	}

	/// <summary>
	/// Writes this record through Serializer.Crypto2SerializeXML under the name "PlayerInfo".
	/// Nothing is written while ProgressManager is in debug mode, but the log line is emitted
	/// either way.
	/// </summary>
	public void Save()
	{
		LORLEZADebug.Log("========================Save DeviceData - SAVE========================");

		if (!ProgressManager.Instance.DebugMode)
		{
			Serializer.Crypto2SerializeXML<ConditionsDataDeviceInfoXml>("PlayerInfo", this);
		}
	}

	public void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		info.AddValue("Manufacturer", Manufacturer);
		info.AddValue("Brand", Brand);
		info.AddValue("Model", Model);
		info.AddValue("Product", Product);
		info.AddValue("Device", Device);
		info.AddValue("Release", Release);
		info.AddValue("SDK_Int", SDK_Int);
		info.AddValue("Bundle_Id", Bundle_Id);
		info.AddValue("Bundle_Version", Bundle_Version);
		info.AddValue("Publisher", Publisher);
		info.AddValue("Store", Store);
	}
}

#endregion

#region --- ConditionsDataPlayerData ---

/// <summary>
/// A snapshot of player currency, counters, session timestamps and tools, used inside
/// ConditionsDataXml.
/// </summary>
[Serializable]
[XmlRootAttribute("PlayerData")]
public class ConditionsDataPlayerDataXML : ISerializable
{
	[XmlElementAttribute("Gold")]
	public int Gold;

	[XmlElementAttribute("Lifes")]
	public int Lifes;

	[XmlElementAttribute("Steps")]
	public int Steps;

	[XmlElementAttribute("FirstSessionTimestamp")]
	public double FirstSessionTimestamp;

	[XmlElementAttribute("CurrentSessionTimestamp")]
	public double CurrentSessionTimestamp;

	[XmlElementAttribute("PreviousSessionTimestamp")]
	public double PreviousSessionTimestamp;

	[XmlElementAttribute("NextAllowTimestampToShow")]
	public double NextAllowTimestampToShow;

	[XmlElementAttribute("PlayedConsecutiveDays")]
	public int PlayedConsecutiveDays;

	[XmlElementAttribute("VisitShopCount")]
	public int VisitShopCount;

	[XmlArrayAttribute("Tools")]
	[XmlArrayItemAttribute("Tool")]
	public PlayerDataToolXml[] Tools;

	public ConditionsDataPlayerDataXML(){}

	/// <summary>
	/// Copies every field from a PlayerDataXml. Tools is an array, so the snapshot shares the same
	/// array object with the source, and changes through either one show in both.
	/// </summary>
	public ConditionsDataPlayerDataXML(PlayerDataXml playerData)
	{
		Gold = playerData.Gold;
		Lifes = playerData.Lifes;
		Steps = playerData.Steps;
		Tools = playerData.Tools;
		FirstSessionTimestamp = playerData.FirstSessionTimestamp;
		CurrentSessionTimestamp = playerData.CurrentSessionTimestamp;
		PreviousSessionTimestamp = playerData.PreviousSessionTimestamp;
		NextAllowTimestampToShow = playerData.NextAllowTimestampToShow;
		PlayedConsecutiveDays = playerData.PlayedConsecutiveDays;
		VisitShopCount = playerData.VisitShopCount;
	}

	public ConditionsDataPlayerDataXML(SerializationInfo info, StreamingContext ctxt)
	{
		Gold = (int)info.GetValue("Gold", typeof(int));
		Lifes = (int)info.GetValue("Lifes", typeof(int));
		Steps = (int)info.GetValue("Steps", typeof(int));
		Tools = (PlayerDataToolXml[])info.GetValue("Tools", typeof(PlayerDataToolXml[]));
		PreviousSessionTimestamp = (double)info.GetValue ("PreviousSessionTimestamp", typeof(double));
		CurrentSessionTimestamp = (double)info.GetValue ("CurrentSessionTimestamp", typeof(double));
		FirstSessionTimestamp = (double)info.GetValue("FirstSessionTimestamp", typeof(double));
		NextAllowTimestampToShow = (double)info.GetValue("NextAllowTimestampToShow", typeof(double));
		PlayedConsecutiveDays = (int)info.GetValue("PlayedConsecutiveDays", typeof(int));
		VisitShopCount = (int)info.GetValue("VisitShopCount", typeof(int));
	}

	public void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		info.AddValue("Gold", Gold);
		info.AddValue("Lifes", Lifes);
		info.AddValue("Steps", Steps);
		info.AddValue("Tools", Tools);
		info.AddValue("PreviousSessionTimestamp", PreviousSessionTimestamp);
		info.AddValue("CurrentSessionTimestamp", CurrentSessionTimestamp);
		info.AddValue("FirstSessionTimestamp", FirstSessionTimestamp);
		info.AddValue("NextAllowTimestampToShow", NextAllowTimestampToShow);
		info.AddValue("PlayedConsecutiveDays", PlayedConsecutiveDays);
		info.AddValue("VisitShopCount", VisitShopCount);
	}
}

#endregion

#region --- ConditionsDataPurchases ---

/// <summary>
/// A standalone purchase list: the &lt;Purchases&gt; root holds an inner &lt;Purchases&gt; array of
/// &lt;Order&gt; entries.
/// </summary>
[Serializable]
[XmlRootAttribute("Purchases")]
public class ConditionsDataPurchasesXml : ISerializable
{
	[XmlArrayAttribute("Purchases")]
	[XmlArrayItemAttribute("Order")]
	public ConditionsDataOrderXml[] Purchases;

	public ConditionsDataPurchasesXml(){}

	public ConditionsDataPurchasesXml(SerializationInfo info, StreamingContext ctxt)
	{
		Purchases = (ConditionsDataOrderXml[])info.GetValue("Purchases", typeof(ConditionsDataOrderXml[]));
	}

	public void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		info.AddValue("Purchases", Purchases);
	}
}

#endregion

#region --- ConditionsDataOrder ---

/// <summary>
/// One purchase. Type records which constructor built it, "SpecialOffer" or "CoinsPack", and Items
/// lists what was granted.
/// </summary>
[Serializable]
[XmlRootAttribute("Order")]
public class ConditionsDataOrderXml : ISerializable
{
	[XmlAttributeAttribute("Id")]
	public string Id;
	
	[XmlAttributeAttribute("Type")]
	public string Type;
	
	[XmlArrayAttribute("Items")]
	[XmlArrayItemAttribute("Item")]
	public ConditionsDataItemXml[] Items;

	public ConditionsDataOrderXml(){}

	/// <summary>
	/// Pairs names and counts by index, and the Items length follows itemsNames. itemsCounts
	/// therefore needs at least that many entries, or the loop throws ArgumentOutOfRangeException;
	/// any extra counts are ignored. Example: names ["a", "b"] with counts [2, 5] give items a×2
	/// and b×5.
	/// </summary>
	public ConditionsDataOrderXml(string offerId, List<string> itemsNames, List<int> itemsCounts)
	{
		Id = offerId;
		Type = "SpecialOffer";
		Items = new ConditionsDataItemXml[itemsNames.Count];

		for (int i = 0; i < itemsNames.Count; i++)
		{
			Items[i] = new ConditionsDataItemXml(itemsNames[i], itemsCounts[i]);
		}
	}

	/// <summary>
	/// A coin pack order always holds exactly one item, named "coins", carrying the gold amount.
	/// </summary>
	public ConditionsDataOrderXml(string coinsPackId, int goldCount)
	{
		Id = coinsPackId;
		Type = "CoinsPack";
		Items = new ConditionsDataItemXml[1];
		Items[0] = new ConditionsDataItemXml("coins", goldCount);
	}

	public ConditionsDataOrderXml(SerializationInfo info, StreamingContext ctxt)
	{
		Id = (string)info.GetValue("Id", typeof(string));
		Type = (string)info.GetValue("Type", typeof(string));
		Items = (ConditionsDataItemXml[])info.GetValue("Items", typeof(ConditionsDataItemXml[]));
	}

	public void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		info.AddValue("Id", Id);
		info.AddValue("Type", Type);
		info.AddValue("Items", Items);
    }
}
#endregion
#region --- ConditionsDataItem ---

/// <summary>
/// A name and count pair inside an order, written as XML attributes.
/// </summary>
[Serializable]
[XmlRootAttribute("Item")]
public class ConditionsDataItemXml : ISerializable
{
	[XmlAttributeAttribute("Name")]
	public string Name;

	[XmlAttributeAttribute("Count")]
	public int Count;

	public ConditionsDataItemXml(){}

	public ConditionsDataItemXml(string name, int count)
	{
		Name = name;
		Count = count;
	}

	public ConditionsDataItemXml(SerializationInfo info, StreamingContext ctxt)
	{
		Name = (string)info.GetValue("Name", typeof(string));
		Count = (int)info.GetValue("Count", typeof(int));
	}

	public void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		info.AddValue("Name", Name);
		info.AddValue("Count", Count);
	}
}

#endregion

#region --- ConditionsDataTime ---

/// <summary>
/// A clock snapshot stored in ConditionsDataXml, holding both a formatted date string and separate
/// numeric parts.
/// </summary>
[Serializable]
[XmlRootAttribute("Time")]
public class ConditionsDataTimeXml : ISerializable
{
	[XmlElementAttribute("DateYMD")]
	public string DateYMD;

	[XmlElementAttribute("CurrentTimestamp")]
	public double CurrentTimestamp;

	[XmlElementAttribute("DayOfWeek")]
	public int DayOfWeek;

	[XmlElementAttribute("Year")]
	public int Year;

	[XmlElementAttribute("Month")]
	public int Month;

	[XmlElementAttribute("Day")]
	public int Day;

	[XmlElementAttribute("Hour")]
	public int Hour;

	public ConditionsDataTimeXml(){}

	public ConditionsDataTimeXml(SerializationInfo info, StreamingContext ctxt)
	{
		DateYMD = (string)info.GetValue("DateYMD", typeof(string));
		CurrentTimestamp = (double)info.GetValue("CurrentTimestamp", typeof(double));
		DayOfWeek = (int)info.GetValue("DayOfWeek", typeof(int));
		Year = (int)info.GetValue("Year", typeof(int));
		Hour = (int)info.GetValue("Hour", typeof(int));
		Day = (int)info.GetValue("Day", typeof(int));
		Month = (int)info.GetValue("Month", typeof(int));
	}

	public void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		info.AddValue("DateYMD", DateYMD);
		info.AddValue("CurrentTimestamp", CurrentTimestamp);
		info.AddValue("DayOfWeek", DayOfWeek);
		info.AddValue("Year", Year);
		info.AddValue("Hour", Hour);
		info.AddValue("Day", Day);
		info.AddValue("Month", Month);
	}
}

#endregion

#region --- ConditionsData ---

/// <summary>
/// Aggregates all condition data. Each member becomes a child element or a wrapped array; for
/// example, Levels is written under &lt;LocalProgress&gt; as &lt;World&gt; entries.
/// </summary>
[Serializable]
[XmlRootAttribute("ConditionsData")]
public class ConditionsDataXml : ISerializable
{
	[XmlElementAttribute("DeviceInfo")]
	public ConditionsDataDeviceInfoXml DeviceInfo;
	
	[XmlElementAttribute("PlayerData")]
	public ConditionsDataPlayerDataXML PlayerData;
	
	[XmlElementAttribute("GameStatistics")]
	public GameStatisticsXML GameStatistics;
	
	[XmlArrayAttribute("LocalProgress")]
	[XmlArrayItemAttribute("World")]
	public WorldLocalProgressXML[] Levels = null;
	
	[XmlArrayAttribute("Achievements")]
	[XmlArrayItemAttribute("Achievement")]
	public ConditionsDataAchievementXML[] Achievements;
	
	[XmlArrayAttribute("SpecialOffers")]
	[XmlArrayItemAttribute("Offer")]
	public OfferInfoXml[] SpecialOffers;
	
	[XmlElementAttribute("PlayerRewards")]
	public PlayerRewardsXML PlayerRewards;

	[XmlArrayAttribute("Purchases")]
	[XmlArrayItemAttribute("Order")]
	public ConditionsDataOrderXml[] Purchases;

	[XmlElementAttribute("Time")]
	public ConditionsDataTimeXml Time;

	public ConditionsDataXml(){}

	/// <summary>
	/// Each member is read under the same key that GetObjectData writes. Nested records are rebuilt
	/// by the formatter through their own deserialization constructors.
	/// </summary>
	public ConditionsDataXml(SerializationInfo info, StreamingContext ctxt)
	{
		DeviceInfo = (ConditionsDataDeviceInfoXml)info.GetValue("DeviceInfo", typeof(ConditionsDataDeviceInfoXml));
		PlayerData = (ConditionsDataPlayerDataXML)info.GetValue("PlayerData", typeof(ConditionsDataPlayerDataXML));
		GameStatistics = (GameStatisticsXML)info.GetValue("GameStatistics", typeof(GameStatisticsXML));
		Levels = (WorldLocalProgressXML[])info.GetValue("Levels", typeof(WorldLocalProgressXML[]));
		Achievements = (ConditionsDataAchievementXML[])info.GetValue("Achievements", typeof(ConditionsDataAchievementXML[]));
        SpecialOffers = (OfferInfoXml[])info.GetValue("SpecialOffers", typeof(OfferInfoXml[]));
        PlayerRewards = (PlayerRewardsXML)info.GetValue("PlayerRewards", typeof(PlayerRewardsXML));
		Purchases = (ConditionsDataOrderXml[])info.GetValue("Purchases", typeof(ConditionsDataOrderXml[]));
		Time = (ConditionsDataTimeXml)info.GetValue("Time", typeof(ConditionsDataTimeXml));
	}

	public void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		info.AddValue("DeviceInfo", DeviceInfo);
		info.AddValue("PlayerData", PlayerData);
		info.AddValue("GameStatistics", GameStatistics);
		info.AddValue("Levels", Levels);
		info.AddValue("Achievements", Achievements);
		info.AddValue("SpecialOffers", SpecialOffers);
		info.AddValue("PlayerRewards", PlayerRewards);
		info.AddValue("Purchases", Purchases);
		info.AddValue("Time", Time);
	}
}

#endregion
