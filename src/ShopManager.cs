/*
 * Keeps the shop catalogue as an XML tree and answers every shop question from it: prices, SKUs,
 * world unlocks, offer visibility, discounts and reward grants. At start the catalogue comes from
 * the stored copy, or the bundled resource on first run or reset. It may then be replaced by a
 * server copy, which is stored and triggers a second initialisation pass. Each pass rebuilds the
 * SKU list handed to IAPManager, the offer and coin-pack id arrays and the saved per-offer state.
 * Store prices arrive later through the IAP inventory event and override the catalogue's default
 * prices wherever both exist.
 */
using System;
using System.IO;
using System.Xml;
using UnityEngine;
using System.Linq;
using System.Collections;
using OnePF;
using System.Collections.Generic;
using System.Xml.XPath;
using GarleRia;

/// <summary>
/// Scene-persistent singleton. Every lookup below reads shopData, so it may only be called after
/// InitShopData has run at least once from Start.
/// </summary>
public class ShopManager : MonoBehaviour
{
    /// <summary>
    /// When true, the server copy is never requested. Start then passes true as fromNet, so
    /// IAPManager is initialised at once from the local catalogue.
    /// </summary>
    public bool doNotDownloadShopDataFromNet = false;
    /// <summary>
    /// Forces the bundled resource to overwrite the stored catalogue on the next InitShopData pass,
    /// even if a copy is already stored.
    /// </summary>
    public bool resetShopData = false;
    private static ShopManager instance = null;
    public static ShopManager Instance { get { return instance; } }
    public SpecialOffersInfoXml OffersInfo { get { return offersInfo; } set { offersInfo = value; } }
    [HideInInspector]
    public string[] SKUS_MAP;
    [HideInInspector]
    public string[] offersIdsArray;
    /// <summary>
    /// Coin-pack ids in catalogue order. Index 0 is the reference pack that CalculateCoinsPackBonus
    /// measures every other pack against.
    /// </summary>
    public string[] coinsIdsArray;
    XPathNavigator navigator;
    /// <summary>
    /// Saved per-offer state (shown, showing in shop, last shown and used timestamps). It is
    /// replaced by InitOffersData and written back to secure storage by SaveOffersData.
    /// </summary>
    SpecialOffersInfoXml offersInfo = new SpecialOffersInfoXml();
    /// <summary>
    /// XML text of offersInfo, refreshed after every load or save so that it always mirrors the
    /// last persisted state.
    /// </summary>
    string offersInfoXmlString = string.Empty;
    /// <summary>
    /// Root ShopData node of the active catalogue. It is swapped to the downloaded document as soon
    /// as that document parses.
    /// </summary>
    private XmlNode shopData;
    private XmlNode offersData;
    private XmlNode dailyRewardsData;
    private XmlNode additionalRewardsData;
    private string dailyRewardsInfoXmlString = string.Empty;
    private string additionalRewardsInfoXmlString = string.Empty;
    private IAPManager iapManager;
    [HideInInspector]
    public bool toUpdateOfferWindow = true;
    /// <summary>
    /// Internet state from the last connection check. It stays false until the first check
    /// completes, so real-money offers are left out of GetOffersToShow until then.
    /// </summary>
    bool connected = false;
    /// <summary>
    /// Set once a server catalogue has been stored. The InitShopData pass started by that download
    /// checks it and stops before starting another download.
    /// </summary>
    bool newShopDataDownloaded = false;
    /// <summary>
    /// Store-side SKU details from the IAP inventory. The list stays empty until the inventory
    /// event fires, and while empty every price falls back to the catalogue's DefaultPrice.
    /// </summary>
    List<SkuDetails> skusDetails = new List<SkuDetails>();
    public XmlNode ShopData { get { return shopData; } }

    private void Awake()
    {
        // The handler is attached before the duplicate check. A duplicate that is destroyed
        // straight away removes it again in OnDestroy, so only the surviving instance keeps
        // listening.
        EventManager.onIAPInventoryUpdated += EventManager_onIAPInventoryUpdated;

        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        else
        {
            instance = this;
        }

        DontDestroyOnLoad(gameObject);
    }

    private void OnDestroy()
    {
        EventManager.onIAPInventoryUpdated -= EventManager_onIAPInventoryUpdated;
    }

    /// <summary>
    /// Caches the IAPManager and its SKU details each time the inventory updates.
    /// CalculateCoinsPackBonus uses the cached manager being non-null to choose store prices over
    /// catalogue prices.
    /// </summary>
    void EventManager_onIAPInventoryUpdated()
    {
        iapManager = GameObject.FindObjectOfType<IAPManager>();
        if (iapManager != null && iapManager._inventory != null)
        {
            skusDetails = iapManager._inventory.GetAllAvailableSkus();
        }
    }

    private void Start()
    {
        // Conditions must be ready before InitShopData, because GetWorldsSKUs evaluates world
        // unlock conditions while building the SKU list.
        ConditionsManager.Instance.ForceStart();
        // Passing doNotDownloadShopDataFromNet as fromNet means IAP is initialised immediately
        // only when no download will follow. Otherwise initialisation waits for the download
        // outcome, which calls InitIAPManager on both success and failure.
        StartCoroutine(InitShopData(doNotDownloadShopDataFromNet));
        StartCoroutine(ProgressManager.Instance.CheckInternetConnection(delegate(bool isConnected)
            {
                connected = isConnected;
            }));
    }

    /// <summary>
    /// Re-runs the asynchronous connection check. connected keeps its old value until the callback
    /// arrives.
    /// </summary>
    public void UpdateConnection()
    {
        StartCoroutine(ProgressManager.Instance.CheckInternetConnection(delegate(bool isConnected)
        {
            connected = isConnected;
        }));
    }

    /// <summary>
    /// Grants a bought special offer. The offer is confirmed and its LastUsedTimestamp saved first,
    /// then any gold price is charged, then each Element is granted by its name prefix. Player data
    /// is serialised after every element, so a failure partway through keeps the elements already
    /// granted. The refresh and update events fire only after all elements are done.
    /// </summary>
    public void GetOfferReward(string offerId, Purchase purchase = null)
    {
        ConditionsManager.Instance.ConfirmPurchase(offerId);
        SetOfferUsed(offerId);

        // Offers with a Price attribute are paid in gold and charged here. Offers without one were
        // paid through the store SKU, so no gold is taken.
        if (IsOfferByGold(offerId))
        {
            int priceInGold = int.Parse(shopData.SelectSingleNode("SpecialOffers/SpecialOffer[@Id='" + offerId + "']").Attributes.GetNamedItem("Price").InnerText);
            CurrencyManager.SpendGold(TransactionType.SPECIAL_OFFER_BY_GOLD_XXX, priceInGold, offerId);
        }

        XmlNodeList elements = shopData.SelectSingleNode("SpecialOffers/SpecialOffer[@Id='" + offerId + "']").SelectNodes("Elements/Element");
        for (int i = 0; i < elements.Count; i++)
        {
            string elementName = elements[i].Attributes.GetNamedItem("Name").InnerText;
            int elementCount = int.Parse(elements[i].Attributes.GetNamedItem("Count").InnerText);

            if (elementName.StartsWith("tool"))
            {
                // The tool index is only the last character of the name: "tool3" gives 3. The
                // format therefore supports tool indices 0 to 9 only.
                int toolIdx = int.Parse("" + elementName[elementName.Length - 1]);
                en_ToolsTypes type = (en_ToolsTypes)toolIdx;
                CurrencyManager.PurchaseTool(type, elementCount);
            }
            else if (elementName.StartsWith("coins"))
            {
                // The store purchase object is passed along for coins so that
                // CurrencyManager.PurchaseGold receives it together with the offer id. It is null
                // for gold-priced offers.
                CurrencyManager.PurchaseGold(purchase, elementCount, true, offerId);
            }
            else if (elementName.StartsWith("lifes"))
            {
                CurrencyManager.PurchaseLives(elementCount);
            }
            else if (elementName.StartsWith("moves"))
            {
                CurrencyManager.PurchaseMoves(elementCount);
            }
            else if (elementName.StartsWith("avatar"))
            {
                // Like tools, the avatar id is the single last character, e.g. "avatar5" gives
                // "5". The avatar is both marked as bought and made current.
                string avatarId = "" + elementName[elementName.Length - 1];
                AvatarsManager.SetAvatarIsBought(avatarId);
                AvatarsManager.SetCurrentAvatar(avatarId);
                EventManager.Instance.OnAvatarUpdated();
            }

            Serializer.Crypto2SerializeXML<PlayerDataXml>("PlayerData", ProgressManager.Instance.PlayerDataXml);
        }

        ConditionsManager.Instance.RefreshAllData();
        EventManager.Instance.OnUpdateOffers();
        EventManager.Instance.OnItemsCountUpdated();
        AnalyticsGlobalScript.SendSpecialOfferState(SpecialOfferState.Purchased, offerId);
        EventManager.Instance.OnShowReward(RewardType.Bundle);
    }

    /// <summary>
    /// Reads a flat gold price from the Others section by name and returns 0 when the entry or its
    /// Price is absent. CalculateOfferDiscount reads the Lifes and Moves entries through it.
    /// </summary>
    public int GetOtherCost(string otherName)
    {
        XmlNode other = shopData.SelectSingleNode("Others/Other[@Name='" + otherName + "']");
        if (other != null && other.Attributes != null && other.Attributes.GetNamedItem("Price") != null)
        {
            return int.Parse(other.Attributes.GetNamedItem("Price").InnerText);
        }

        return 0;
    }

    /// <summary>
    /// Returns the localised text for the avatar's ConditionDescription key, or an empty string
    /// when the avatar or attribute is missing.
    /// </summary>
    public string GetAvatarConditionDescription(string avatarId)
    {
        XmlNode avatar = shopData.SelectSingleNode("Avatars/Avatar[@Index='" + avatarId + "']");
        if (avatar != null && avatar.Attributes != null && avatar.Attributes.GetNamedItem("ConditionDescription") != null)
        {
            return ProgressManager.Instance.GetLanguageValue(avatar.Attributes.GetNamedItem("ConditionDescription").InnerText,false);
        }

        return string.Empty;
    }

    /// <summary>
    /// An avatar with no Condition attribute, or one not in the catalogue, counts as buyable.
    /// Otherwise its Condition text decides.
    /// </summary>
    public bool IsAvatarAvailableForBuy(string avatarId)
    {
        XmlNode avatar = shopData.SelectSingleNode("Avatars/Avatar[@Index='" + avatarId + "']");
        if (avatar != null && avatar.Attributes != null && avatar.Attributes.GetNamedItem("Condition") != null)
        {
            return ConditionsManager.CheckCondition(avatar.Attributes.GetNamedItem("Condition").InnerText);
        }

        return true;
    }

    public bool IsAvatarShowInShop(string avatarId)
    {
        XmlNode avatar = shopData.SelectSingleNode("Avatars/Avatar[@Index='" + avatarId + "']");
        return avatar != null;
    }

    public int GetToolCost(string toolId)
    {
        XmlNode tool = shopData.SelectSingleNode("Tools/Tool[@Index='" + toolId + "']");
        if (tool != null && tool.Attributes != null && tool.Attributes.GetNamedItem("Price") != null)
        {
            return int.Parse(tool.Attributes.GetNamedItem("Price").InnerText);
        }
        return 0;
    }

    public bool IsOfferByGold(string offerId)
    {
        return shopData.SelectSingleNode("SpecialOffers/SpecialOffer[@Id='" + offerId + "']").Attributes.GetNamedItem("Price") != null;
    }

    /// <summary>
    /// Throws when the offer has no Price. Call it only after IsOfferByGold returns true.
    /// </summary>
    public int GetPriceInGold(string offerId)
    {
        return int.Parse(shopData.SelectSingleNode("SpecialOffers/SpecialOffer[@Id='" + offerId + "']").Attributes.GetNamedItem("Price").InnerText);
    }

    public int GetGoldCount(string coinsPackId)
    {
        return int.Parse(shopData.SelectSingleNode("CoinsPacks/CoinsPack[@Id='" + coinsPackId + "']").Attributes.GetNamedItem("Count").InnerText);
    }

    /// <summary>
    /// Collects Stars-type price categories that have both a Stars attribute and a ConditionUnlock
    /// child. The star counts are passed as ids and the ConditionUnlock texts as conditions. The
    /// world counts as unlocked when any of those conditions holds, and as locked when it is not in
    /// the catalogue.
    /// </summary>
    public bool IsWorldUnlocked(string worldId)
    {
        XmlNode world = shopData.SelectSingleNode("Worlds/World[@WorldId='" + worldId + "']");
        if (world != null)
        {
            XmlNodeList pricesList = world.SelectNodes("PriceCategories/PriceCategory");
            List<string> starCounts = new List<string>();
            List<string> unlockConditions = new List<string>();
            foreach (XmlNode price in pricesList)
            {
                XmlNode type = price.Attributes.GetNamedItem("Type");
                if (type != null && type.InnerText == "Stars")
                {
                    XmlNode condition = price.SelectSingleNode("ConditionUnlock");
                    XmlNode stars = price.Attributes.GetNamedItem("Stars");
                    if (stars != null && condition != null)
                    {
                        starCounts.Add(stars.InnerText);
                        unlockConditions.Add(condition.InnerText);
                    }
                }
            }

            return (ConditionsManager.ReturnTrueConditionIds(starCounts,unlockConditions).Count > 0);
        }

        return false;
    }

    /// <summary>
    /// Returns the Stars value of the first Stars-type category only. It returns 0 when the world
    /// or such a category is missing, or when the text does not parse as an integer.
    /// </summary>
    public int GetStarsCountToUnlockWorld(string worldId)
    {
        XmlNode world = shopData.SelectSingleNode("Worlds/World[@WorldId='" + worldId + "']");
        if (world != null)
        {
            XmlNodeList pricesList = world.SelectNodes("PriceCategories/PriceCategory");
            List<string> starsList = new List<string>();
            foreach (XmlNode price in pricesList)
            {
                XmlNode type = price.Attributes.GetNamedItem("Type");
                if (type != null && type.InnerText == "Stars") {
                    XmlNode stars = price.Attributes.GetNamedItem("Stars");
                    if (stars != null) {
                        starsList.Add(stars.InnerText);
                    }
                }
            }
            if (starsList.Count > 0)
            {
                int count = 0;
                int.TryParse(starsList[0], out count);
                return count;
            }
        }

        return 0;
    }

    /// <summary>
    /// Works on raw XML text rather than shopData, so it reads exactly the string InitShopData is
    /// processing. A world contributes only SKU-type categories whose ConditionUnlock is absent or
    /// currently true, so the result can change as conditions change.
    /// </summary>
    private string[] GetWorldsSKUs(string xmlString)
    {
        List<string> worldsSKUs = new List<string>();
        XmlDocument document = new XmlDocument();
        document.LoadXml(xmlString);
        XmlNode shopData = document.SelectSingleNode("ShopData");
        XmlNodeList worlds = shopData.SelectNodes("Worlds/World");
        foreach (XmlNode world in worlds)
        {
            XmlNodeList pricesList = world.SelectNodes("PriceCategories/PriceCategory");
            foreach (XmlNode price in pricesList)
            {
                XmlNode type = price.Attributes.GetNamedItem("Type");
                if (type != null && type.InnerText == "SKU")
                {
                    XmlNode condition = price.SelectSingleNode("ConditionUnlock");
                    if (condition == null || (condition != null && ConditionsManager.CheckCondition(condition.InnerText)))
                    {
                        XmlNode sku = price.Attributes.GetNamedItem("SKU");
                        if (sku != null)
                        {
                            worldsSKUs.Add(sku.InnerText);
                        }
                    }
                }
            }
        }
        return worldsSKUs.ToArray();
    }

    /// <summary>
    /// Returns the first world whose SKU-type category carries this SKU and whose unlock condition
    /// is absent or true. Returns an empty string when there is none.
    /// </summary>
    public string GetWorldIdBySKU(string SKU)
    {
        XmlNodeList worlds = shopData.SelectNodes("Worlds/World");
        foreach (XmlNode world in worlds)
        {
            string worldId = world.Attributes.GetNamedItem("WorldId").InnerText;
            XmlNodeList pricesList = world.SelectNodes("PriceCategories/PriceCategory");
            foreach (XmlNode price in pricesList)
            {
                XmlNode type = price.Attributes.GetNamedItem("Type");
                if (type != null && type.InnerText == "SKU")
                {
                    XmlNode sku = price.Attributes.GetNamedItem("SKU");
                    if (sku != null && sku.InnerText == SKU)
                    {
                        XmlNode condition = price.SelectSingleNode("ConditionUnlock");
                        if (condition == null || (condition != null && ConditionsManager.CheckCondition(condition.InnerText)))
                        {
                            return worldId;
                        }
                    }
                }
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// Unlocks every world still locked whose unlockable SKU category matches, so one purchase can
    /// open several worlds that share a SKU. Worlds that are already unlocked are skipped before
    /// their categories are read.
    /// </summary>
    public void UnlockWorldsFromPurchases(string SKU)
    {
        XmlNodeList worlds = shopData.SelectNodes("Worlds/World");
        foreach (XmlNode world in worlds)
        {
            string worldId = world.Attributes.GetNamedItem("WorldId").InnerText;
            if (SaveManager.IsWorldUnlocked(worldId))
            {
                continue;
            }

            XmlNodeList pricesList = world.SelectNodes("PriceCategories/PriceCategory");
            foreach (XmlNode price in pricesList)
            {
                XmlNode type = price.Attributes.GetNamedItem("Type");
                if (type != null && type.InnerText == "SKU")
                {
                    XmlNode sku = price.Attributes.GetNamedItem("SKU");
                    if (sku != null && sku.InnerText == SKU)
                    {
                        XmlNode condition = price.SelectSingleNode("ConditionUnlock");
                        if (condition == null || (condition != null && ConditionsManager.CheckCondition(condition.InnerText)))
                        {
                            SaveManager.UnlockWorld(worldId);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the first SKU-type category whose unlock condition is absent or true. An initialized
    /// value of false means no such category or no such world. Attributes missing from the XML
    /// leave their fields null.
    /// </summary>
    public PriceCategory GetWorldPriceCategory(string worldId)
    {
        PriceCategory pc = new PriceCategory();
        XmlNode world = shopData.SelectSingleNode("Worlds/World[@WorldId='" + worldId + "']");
        if (world != null)
        {
            XmlNodeList pricesList = world.SelectNodes("PriceCategories/PriceCategory");
            foreach (XmlNode price in pricesList)
            {
                XmlNode type = price.Attributes.GetNamedItem("Type");
                if (type != null && type.InnerText == "SKU")
                {
                    XmlNode condition = price.SelectSingleNode("ConditionUnlock");
                    if (condition == null || (condition != null && ConditionsManager.CheckCondition(condition.InnerText)))
                    {
                        XmlNode sku = price.Attributes.GetNamedItem("SKU");
                        XmlNode stars = price.Attributes.GetNamedItem("Stars");
                        XmlNode defaultPrice = price.Attributes.GetNamedItem("DefaultPrice");
                        XmlNode condBuy = price.SelectSingleNode("ConditionBuy");
                        pc.type = type.InnerText;
                        if (condition != null)
                        {
                            pc.conditionUnlock = condition.InnerText;
                        }
                        if (sku != null)
                        {
                            pc.sku = sku.InnerText;
                        }
                        if (stars != null)
                        {
                            pc.stars = stars.InnerText;
                        }
                        if (defaultPrice != null)
                        {
                            pc.defaultPrice = defaultPrice.InnerText;
                        }
                        if (condBuy != null)
                        {
                            pc.conditionBuy  = condBuy.InnerText;
                        }
                        pc.initialized = true;
                        return pc;
                    }
                }
            }
        }
        return pc;
    }

    /// <summary>
    /// Loads the catalogue, rebuilds the SKU map and id arrays, aligns the saved offer state, and
    /// then fetches a newer catalogue and the offer images. It runs once from Start and again from
    /// TryDownloadNewShopData after a successful download. That second run stops before downloading
    /// because newShopDataDownloaded is then true.
    /// </summary>
    private IEnumerator InitShopData(bool fromNet = false)
    {
        string shopDataString;
        // First run, or a requested reset, seeds secure storage from the bundled XML resource.
        // Later runs use whatever was last stored, which may be a downloaded copy.
        if (!SecurePlayerPrefs.HasKey("ShopDataString") || resetShopData)
        {
            TextAsset shopDataText = Resources.Load("XML/ShopData") as TextAsset;
            SecurePlayerPrefs.SetString("ShopDataString", shopDataText.text, Serializer.PKey);
            shopDataString = shopDataText.text;
        }
        else
        {
            shopDataString = SecurePlayerPrefs.GetString("ShopDataString", Serializer.PKey);
        }
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(shopDataString);
        shopData = doc.SelectSingleNode("ShopData");

        // Only offers without a Price, meaning real-money offers, contribute store SKUs. Coin
        // packs always do, and worlds do through GetWorldsSKUs.
        string[] offersSKUS = ExpressionEngine.GetStringValues(shopDataString, "ShopData/SpecialOffers/SpecialOffer[not(@Price)]/@SKU");
        string[] coinsSKUS = ExpressionEngine.GetStringValues(shopDataString, "ShopData/CoinsPacks/CoinsPack/@SKU");
        string[] worldsSKUS = GetWorldsSKUs(shopDataString);
        Debug.Log("WORLDSKUS " + worldsSKUS.Length);
        SKUS_MAP = new string[offersSKUS.Length + coinsSKUS.Length + worldsSKUS.Length];
        List<string> uniqueSkus = new List<string>();
        offersSKUS.CopyTo(SKUS_MAP, 0);
        coinsSKUS.CopyTo(SKUS_MAP, offersSKUS.Length);
        worldsSKUS.CopyTo(SKUS_MAP, offersSKUS.Length + coinsSKUS.Length);
        // Duplicates are dropped keeping first occurrence, e.g. a SKU shared by an offer and a
        // world appears once. Nulls from entries without an SKU attribute are removed next.
        foreach (string sku in SKUS_MAP)
        {
            if (!uniqueSkus.Contains(sku))
            {
                uniqueSkus.Add(sku);
            }
        }
        SKUS_MAP = NullLessArray(uniqueSkus.ToArray());
        // IAPManager is initialised here only when the SKU map reflects the final catalogue: a
        // server copy, or local data when downloading is disabled.
        if (fromNet)
        {
            InitIAPManager();
        }
        offersIdsArray = ExpressionEngine.GetStringValues(shopDataString, "ShopData/SpecialOffers/SpecialOffer/@Id");
        coinsIdsArray = ExpressionEngine.GetStringValues(shopDataString, "ShopData/CoinsPacks/CoinsPack/@Id");
        InitOffersData();
        // Stops the pass started by a download from downloading again. The image download is left
        // to the original pass, which resumes after TryDownloadNewShopData returns.
        if (newShopDataDownloaded)
        {
            yield break;
        }
        if (!doNotDownloadShopDataFromNet)
        {
            yield return StartCoroutine(TryDownloadNewShopData());
        }
        yield return StartCoroutine(DownloadNewImages());
    }

    /// <summary>
    /// The default string sort puts nulls first, so reversing moves them to the end. The array is
    /// then cut at the first null. For example, ["b", null, "a"] sorts to [null, "a", "b"],
    /// reverses to ["b", "a", null] and returns ["b", "a"]. The input array is reordered in place.
    /// </summary>
    private string[] NullLessArray(string[] src)
    {
        Array.Sort<string>(src);
        Array.Reverse(src);
        int nullIndex = Array.IndexOf<string>(src, null);
        if (nullIndex < 0)
        {
            nullIndex = src.Length;
        }
        string[] result = new string[nullIndex];
        for (int i = 0; i < nullIndex; i++)
        {
            result[i] = src[i];
        }
        return result;
    }

    /// <summary>
    /// Looks up IAPManager on the object named CORE each time rather than using the cached
    /// iapManager, which is only set once the inventory event has fired.
    /// </summary>
    private void InitIAPManager()
    {
        GameObject.Find("CORE").GetComponent<IAPManager>().ForceInit();
    }

    /// <summary>
    /// Downloads every Image link of special offers and coin packs, one at a time. Each link is
    /// stored under persistentDataPath/DownloadedImages/ with the SHA-1 hash of the link as the
    /// file name, the same name GetDownloadedImage reads. Failed downloads are skipped without a
    /// message.
    /// </summary>
    private IEnumerator DownloadNewImages()
    {
        List<string> imagesNames = new List<string>();
        XmlNodeList offersImages = shopData.SelectNodes("SpecialOffers/SpecialOffer[@Image]");
        XmlNodeList coinsPacksImages = shopData.SelectNodes("CoinsPacks/CoinsPack[@Image]");
        {
            int i = 0;
            while (i < offersImages.Count)
            {
                imagesNames.Add(offersImages.Item(i).Attributes.GetNamedItem("Image").InnerText);
                i++;
            }
        }
        {
            int i = 0;
            while (i < coinsPacksImages.Count)
            {
                imagesNames.Add(coinsPacksImages.Item(i).Attributes.GetNamedItem("Image").InnerText);
                i++;
            }
        }
        foreach (string imgLink in imagesNames)
        {
            WWW www = new WWW(imgLink);
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                byte[] bytes = www.bytes;
                // A FileInfo on the directory path is used only to reach its Directory, so the
                // folder exists before writing.
                FileInfo file = new FileInfo(Application.persistentDataPath + "/DownloadedImages/");
                file.Directory.Create();
                string imgLinkHash = CodeUtils.GetSHA1HashString(imgLink);
                // A file already stored for a link is kept as it is, so new bytes behind an
                // unchanged link are not written.
                if (!File.Exists(Application.persistentDataPath + "/DownloadedImages/" + imgLinkHash))
                {
                    File.WriteAllBytes(Application.persistentDataPath + "/DownloadedImages/" + imgLinkHash, bytes);
                }
            }
        }
    }

    /// <summary>
    /// Public entry for a later refresh. When it succeeds, the follow-up InitShopData pass stops
    /// before the image download because newShopDataDownloaded is already true.
    /// </summary>
    public void DownloadNewShopData()
    {
        StartCoroutine(TryDownloadNewShopData());
    }

    /// <summary>
    /// Requests the catalogue with a compatibility level and publisher, plus a debug flag when
    /// debug objects are active. The text is stored only if it parses as XML. On success it becomes
    /// shopData and a fresh InitShopData(true) pass reinitialises IAP with the new SKUs.
    /// </summary>
    private IEnumerator TryDownloadNewShopData()
    {
        Debug.LogWarning("Debug mode: " + DebugManager.Instance.DebugObjectsActive + "\nTrying to download ShopData.xml from server...");
        string url = string.Format("https://img.game-config.example/shop/getConfig.php?CompatLevel={0}&publisher={1}", "0", en_Publisher.LORLEZA) + (DebugManager.Instance.DebugObjectsActive ? "&debugMode=1" : string.Empty);
        WWW www = new WWW(url);
        yield return www;
        // On a network error the stored catalogue stays active, and IAP is initialised from it,
        // since the Start pass held that back while waiting for the download.
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogWarning("Can't download ShopData.xml from\n" + url);
            InitIAPManager();
            yield break;
        }
        XmlDocument newShopData = new XmlDocument();
        try
        {
            // Parsing comes before storing, so malformed server text throws into the catch and
            // never replaces the stored catalogue or shopData.
            newShopData.LoadXml(www.text);
            SecurePlayerPrefs.SetString("ShopDataString", www.text, Serializer.PKey);
            PlayerPrefs.Save();
            shopData = newShopData.SelectSingleNode("ShopData");
            newShopDataDownloaded = true;
            Debug.LogWarning("New ShopData.xml successfully downloaded");
            StartCoroutine(InitShopData(true));
        }
        catch (Exception exc)
        {
            Debug.LogWarning("Error while reading XML!\n Message: \n" + exc.Message + "\nStackTrace:\n" + exc.StackTrace);
            InitIAPManager();
        }
    }

    public bool CheckDate(string offerId)
    {
        return CheckDate(shopData.SelectSingleNode("SpecialOffers/SpecialOffer[@Id='" + offerId + "']"));
    }

    /// <summary>
    /// Returns the offer's Theme attribute, or "Default" when the offer or attribute is missing.
    /// </summary>
    public string CheckTheme(string offerId)
    {
        XmlNode offer = shopData.SelectSingleNode("SpecialOffers/SpecialOffer[@Id='" + offerId + "']");

        if (offer != null && offer.Attributes.GetNamedItem("Theme") != null)
            return offer.Attributes.GetNamedItem("Theme").InnerText;
        else  return "Default";
    }

    /// <summary>
    /// Empty or missing DateStart and DateEnd become 0, which CheckDate reads as "no start limit"
    /// and "no end limit". The values are parsed as doubles in the same units as ConditionsManager
    /// timestamps.
    /// </summary>
    public bool CheckDate(XmlNode offer)
    {
        double startDate = (offer.SelectSingleNode("DateStart") != null) && (offer.SelectSingleNode("DateStart").InnerText.Length > 0) ? double.Parse(offer.SelectSingleNode("DateStart").InnerText) : 0;
        double endDate = (offer.SelectSingleNode("DateEnd") != null) && (offer.SelectSingleNode("DateEnd").InnerText.Length > 0) ? double.Parse(offer.SelectSingleNode("DateEnd").InnerText) : 0;

        return CheckDate(startDate, endDate);
    }

    public bool CheckDate(double startDate, double endTime)
    {
        double timestamp = ConditionsManager.Instance.GetTimeStamp();

        // An end of 0 is replaced by now + 1, so the upper bound always passes. For example, start
        // 100, end 0 and now 150 gives 150 > 100 and 150 < 151, which is true. Both bounds are
        // exclusive.
        endTime = endTime.Equals(0) ? timestamp + 1 : endTime;

        return (timestamp > startDate) && (timestamp < endTime);
    }

    /// <summary>
    /// Builds full info for each offer chosen by GetOffersToShow and keeps its order. Offers whose
    /// info reports ERROR are logged and dropped.
    /// </summary>
    public List<OfferInfo> GetNextOffersToShow()
    {
        List<OfferInfo> returnOffersInfos = new List<OfferInfo>();
        OfferInfo info;
        List<string> offersToShow = GetOffersToShow();
        foreach (string id in offersToShow)
        {
            info = new OfferInfo(id).allOfferInfo;
            if (!(info.ERROR))
            {
                returnOffersInfos.Add(info);
            }
            else
            {
                Debug.LogWarning("There is error while reading offer " + id);
            }
        }
        return returnOffersInfos;
    }

    /// <summary>
    /// Bubble pass that moves offers with a ValidTime element behind those without, keeping the
    /// relative order inside each group. For example, [A(valid), B, C(valid)] becomes [B, A, C].
    /// The passed list itself is reordered and returned.
    /// </summary>
    public List<string> SortByValidTime(List<string> inputList)
    {
        bool sorted = false;
        while (!sorted)
        {
            sorted = true;
            for (int i = 0; i < (inputList.Count - 1); i++)
            {
                if (IsHaveValidTime(inputList[i]) && !IsHaveValidTime(inputList[i+1]))
                {
                    sorted = false;
                    string tmp = inputList[i];
                    inputList[i] = inputList[i + 1];
                    inputList[i + 1] = tmp;
                }
            }
        }

        return inputList;
    }

    private bool IsHaveValidTime(string offerId)
    {
        return (shopData.SelectSingleNode("SpecialOffers/SpecialOffer[@Id='" + offerId + "']/ValidTime") != null);
    }

    /// <summary>
    /// From the offers that are available by date and condition, keeps those not already marked as
    /// showing in the shop. Of these, gold-priced offers are always kept, while real-money offers
    /// are kept only when connected is true. The result is ordered by SortByValidTime.
    /// </summary>
    public List<string> GetOffersToShow()
    {
        List<string> offersByRules = new List<string>();
        List<string> availableOffers = GetAvailableOffers();
        if (availableOffers.Count > 0)
        {
            foreach (string offerId in availableOffers)
            {
                if (!IsOfferShowingInShop(offerId))
                {
                    // Если скидка за золото - покупать можно без интернета.
                    if (Instance.IsOfferByGold(offerId) || connected)
                    {
                        offersByRules.Add(offerId);
                    }
                }
            }
        }
        return SortByValidTime(offersByRules);
    }

    /// <summary>
    /// Evaluates offer conditions against the current time, which is written into ConditionsData
    /// first. Offers with more than five elements are skipped entirely. Offers outside their date
    /// window have their showing-in-shop flag cleared in memory only, so they can be picked again
    /// when they come back. The flag is persisted at the next SaveOffersData.
    /// </summary>
    public List<string> GetAvailableOffers()
    {
        XmlNodeList offersList = shopData.SelectNodes("SpecialOffers/SpecialOffer");
        List<string> allOffersIds = new List<string>();
        List<string> allOffersConditions = new List<string>();
        ConditionsManager.Instance.ConditionsData.Time.CurrentTimestamp = ConditionsManager.Instance.GetTimeStamp();
        for (int i = 0; i < offersList.Count; i++)
        {
            XmlNodeList elements = offersList.Item(i).SelectNodes("Elements/Element");
            if (elements.Count > 5)
            {
                continue;
            }
            if (Instance.CheckDate(offersList.Item(i)))
            {
                allOffersIds.Add(offersList.Item(i).Attributes.GetNamedItem("Id").InnerText);
                // Ids and conditions are added in pairs so that both lists stay index-aligned for
                // ReturnTrueConditionIds. Every in-date offer must therefore have a Condition
                // child.
                allOffersConditions.Add(offersList.Item(i).SelectSingleNode("Condition").InnerText);
            }
            else
            {
                SetOfferShowingInShop(offersList.Item(i).Attributes.GetNamedItem("Id").InnerText, false);
            }
        }
        
        return ConditionsManager.ReturnTrueConditionIds(allOffersIds, allOffersConditions);
    }

    /// <summary>
    /// Builds one CoinsPackInfo per id in coinsIdsArray order, from the pack nodes of the current
    /// catalogue.
    /// </summary>
    public List<CoinsPackInfo> GetCoinsPacks()
    {
        List<CoinsPackInfo> returnCoinsPackInfos = new List<CoinsPackInfo>();
        foreach (string id in coinsIdsArray)
        {
            XmlNode coinsPack = shopData.SelectSingleNode("CoinsPacks/CoinsPack[@Id='" + id + "']");
            CoinsPackInfo info = new CoinsPackInfo(coinsPack);
            returnCoinsPackInfos.Add(info);
        }
        return returnCoinsPackInfos;
    }

    /// <summary>
    /// Special offers are searched before coin packs, so an id used in both resolves to the offer's
    /// SKU. Returns an empty string when the id is in neither section.
    /// </summary>
    public string GetPurchaseSku(string purchaseId)
    {
        XmlNode offerItem = shopData.SelectSingleNode("SpecialOffers/SpecialOffer[@Id='" + purchaseId + "']");
        XmlNode coinsPackItem = shopData.SelectSingleNode("CoinsPacks/CoinsPack[@Id='" + purchaseId + "']");
        return offerItem != null ? offerItem.Attributes.GetNamedItem("SKU").InnerText : coinsPackItem != null ? coinsPackItem.Attributes.GetNamedItem("SKU").InnerText : string.Empty;
    }

    /// <summary>
    /// Turns an element name into a label. "tool3" gives "Tool" plus the name of en_ToolsTypes
    /// value 3. Here all characters after "tool" are parsed, unlike the last-character parsing in
    /// GetOfferReward. Unknown prefixes give an empty string.
    /// </summary>
    public string GetSpecialOfferItemName(string inputName)
    {
        string itemName = string.Empty;
        if (inputName.StartsWith("tool"))
        {
            itemName = "Tool " + ((en_ToolsTypes)int.Parse(inputName.Substring(4))).ToString();
        }
        else if (inputName.StartsWith("coin"))
        {
            itemName = "Gold";
        }
        else if (inputName.StartsWith("life"))
        {
            itemName = "Life";
        }
        else if (inputName.StartsWith("move"))
        {
            itemName = "Move";
        }
        return itemName;
    }

    /// <summary>
    /// Loads the saved per-offer state, or creates one record per id on first run. When the saved
    /// count differs from the catalogue's offer count, the array is rebuilt to follow
    /// offersIdsArray, with new records for ids that have no match. State is only written when at
    /// least one offer id exists.
    /// </summary>
    void InitOffersData()
    {
        if (SecurePlayerPrefs.HasKey("SpecialOffersInfo"))
        {
            offersInfo = Serializer.Crypto2DeserializeXML<SpecialOffersInfoXml>("SpecialOffersInfo");
            if (offersInfo.Offers.Length != offersIdsArray.Length)
            {
                OfferInfoXml[] oldOfferInfos = offersInfo.Offers;
                offersInfo = new SpecialOffersInfoXml();
                offersInfo.Offers = new OfferInfoXml[offersIdsArray.Length];
                for (int i = 0; i < offersIdsArray.Length; i++)
                {
                    bool isInfoFound = false;
                    foreach (OfferInfoXml info in oldOfferInfos)
                    {
                        if (info.Id.Equals(offersIdsArray[i]))
                        {
                            offersInfo.Offers[i] = info;
                            isInfoFound = true;
                        }
                    }
                    if (!isInfoFound)
                    {
                        offersInfo.Offers[i] = new OfferInfoXml(offersIdsArray[i]);
                    }
                }
                if (offersIdsArray.Length > 0)
                    Serializer.Crypto2SerializeXML<SpecialOffersInfoXml>("SpecialOffersInfo", offersInfo);
            }
        }
        else
        {
            offersInfo = new SpecialOffersInfoXml();
            offersInfo.Offers = new OfferInfoXml[offersIdsArray.Length];
            for (int i = 0; i < offersIdsArray.Length; i++)
            {
                offersInfo.Offers[i] = new OfferInfoXml(offersIdsArray[i]);
            }
            if (offersIdsArray.Length > 0)
                    Serializer.Crypto2SerializeXML<SpecialOffersInfoXml>("SpecialOffersInfo", offersInfo);
        }

        offersInfoXmlString = Serializer.ConvertObjectToXml(offersInfo);
    }

    /// <summary>
    /// Checks that every catalogue offer id has a record. On the first missing id, or when there
    /// are no records at all, it rebuilds the record array index for index to follow
    /// offersIdsArray. It saves in every case, even when nothing changed.
    /// </summary>
    void RefreshOffersData()
    {
        bool isInfoMissing = false;
        
        for (int i = 0; i < offersIdsArray.Length; i++)
        {
            bool isInfoFound = false;
            if (offersInfo.Offers == null)
            {
                isInfoMissing = true;
                break;
            }
            foreach (OfferInfoXml info in offersInfo.Offers)
            {
                if (info.Id.Equals(offersIdsArray[i]))
                {
                    isInfoFound = true;
                }
            }
            if (!isInfoFound)
            {
                isInfoMissing = true;
                break;
            }
        }
        if (isInfoMissing)
        {
            OfferInfoXml[] newOfferInfos = new OfferInfoXml[offersIdsArray.Length];
            for (int i = 0; i < offersIdsArray.Length; i++)
            {
                bool isInfoFound = false;
                if (offersInfo.Offers != null)
                {
                    foreach (OfferInfoXml info in offersInfo.Offers)
                    {
                        isInfoFound = false;
                        if (info.Id.Equals(offersIdsArray[i]))
                        {
                            newOfferInfos[i] = info;
                            isInfoFound = true;
                            break;
                        }
                    }
                }
                if (!isInfoFound)
                {
                    newOfferInfos[i] = new OfferInfoXml(offersIdsArray[i]);
                }
            }
            offersInfo.Offers = newOfferInfos;
        }
        SaveOffersData();
    }

    /// <summary>
    /// Returns true for an id with no saved record, so an unknown offer is treated as already
    /// showing and GetOffersToShow leaves it out.
    /// </summary>
    public bool IsOfferShowingInShop(string offerId)
    {
        if (offersInfo.Offers != null)
        {
            foreach (OfferInfoXml info in offersInfo.Offers)
            {
                if (info.Id.Equals(offerId))
                {
                    return info.ShowingInShop;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Changes the flag in memory only. Nothing is persisted until a later SaveOffersData.
    /// </summary>
    public void SetOfferShowingInShop(string offerId, bool value)
    {
        if (offersInfo.Offers != null)
        {
            foreach (OfferInfoXml info in offersInfo.Offers)
            {
                if (info.Id.Equals(offerId))
                {
                    info.ShowingInShop = value;
                }
            }
        }
    }

    /// <summary>
    /// Like IsOfferShowingInShop, an id with no record reports true.
    /// </summary>
    public bool isOfferShown(string offerId)
    {
        if (offersInfo.Offers != null)
        {
            foreach (OfferInfoXml info in offersInfo.Offers)
            {
                if (info.Id.Equals(offerId))
                {
                    return info.Shown;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Marks the offer as shown and showing in the shop and stamps the time. That stamp is the
    /// start point GetOfferEndDateTimestamp uses for ValidTime offers. The change is persisted at
    /// once.
    /// </summary>
    public void SetOfferShown(string offerId)
    {
        if (offersInfo.Offers != null)
        {
            foreach (OfferInfoXml info in offersInfo.Offers)
            {
                if (info.Id.Equals(offerId))
                {
                    info.ShowingInShop = true;
                    info.Shown = true;
                    info.LastShownTimestamp = ConditionsManager.Instance.GetTimeStamp();
                }
            }
        }
        SaveOffersData();
    }

    /// <summary>
    /// Records when the offer was used and persists it. GetOfferReward calls it before granting
    /// anything.
    /// </summary>
    public void SetOfferUsed(string offerId)
    {
        if (offersInfo.Offers != null)
        {
            foreach (OfferInfoXml info in offersInfo.Offers)
            {
                if (info.Id.Equals(offerId))
                {
                    info.LastUsedTimestamp = ConditionsManager.Instance.GetTimeStamp();
                }
            }
        }
        SaveOffersData();
    }

    /// <summary>
    /// An offer counts as periodic when it has a DateEnd element, even an empty one. Throws when
    /// the id is not in the catalogue.
    /// </summary>
    public bool CheckIsPeriodlyOffer(string offerId)
    {
        return shopData.SelectSingleNode("SpecialOffers/SpecialOffer[@Id = '" + offerId + "']").SelectSingleNode("DateEnd") != null;
    }

    /// <summary>
    /// A ValidTime offer ends ValidTime after it was last shown. For example, shown at 1000 with
    /// ValidTime 3600 gives 4600. If it was never shown, the current time becomes the start, in
    /// memory only. Without ValidTime, DateEnd gives an absolute end. The result is 0 when neither
    /// applies or no record exists.
    /// </summary>
    public double GetOfferEndDateTimestamp(string offerId)
    {
        if (offersInfo.Offers != null)
        {
            foreach (OfferInfoXml info in offersInfo.Offers)
            {
                if (info.Id.Equals(offerId))
                {
                    string validTime = shopData.SelectSingleNode("SpecialOffers/SpecialOffer[@Id = '" + offerId + "']").SelectSingleNode("ValidTime") != null ? shopData.SelectSingleNode("SpecialOffers/SpecialOffer[@Id = '" + offerId + "']").SelectSingleNode("ValidTime").InnerText : string.Empty;
                    string dateEnd = shopData.SelectSingleNode("SpecialOffers/SpecialOffer[@Id = '" + offerId + "']").SelectSingleNode("DateEnd") != null ? shopData.SelectSingleNode("SpecialOffers/SpecialOffer[@Id = '" + offerId + "']").SelectSingleNode("DateEnd").InnerText : string.Empty;
                    if (validTime.Length > 0)
                    {
                        if (info.LastShownTimestamp.Equals(0))
                        {
                            info.LastShownTimestamp = ConditionsManager.Instance.GetTimeStamp();
                            return ConditionsManager.Instance.GetTimeStamp() + double.Parse(validTime);
                        }
                        else
                        {
                            return info.LastShownTimestamp + double.Parse(validTime);
                        }
                    }
                    else if (dateEnd.Length > 0)
                    {
                        return double.Parse(dateEnd);
                    }
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// Writes offersInfo to secure storage and refreshes its XML text so that the two stay in step.
    /// </summary>
    void SaveOffersData()
    {
        Serializer.Crypto2SerializeXML<SpecialOffersInfoXml>("SpecialOffersInfo", offersInfo);
        offersInfoXmlString = Serializer.ConvertObjectToXml(offersInfo);
    }

    public bool IsCoinsPack(string id)
    {
        if (shopData.SelectSingleNode("CoinsPacks/CoinsPack[@Id='" + id + "']") != null)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Looks the SKU up in the store details and returns an empty string when the details are not
    /// loaded yet or the SKU is missing. With onlyNumbers it returns PriceValue when that is set,
    /// and otherwise the result of IAPManager.getCurrencyValue. Without onlyNumbers it returns the
    /// store's formatted Price.
    /// </summary>
    public string GetPriceInCurrency(string productSku, bool onlyNumbers = false)
    {
        if (skusDetails.Count > 0)
        {
            foreach (SkuDetails item in this.skusDetails)
            {
                if (item.Sku.Equals(productSku))
                {
                    if (onlyNumbers)
                    {
                        if (item.PriceValue != null && !item.PriceValue.Equals(string.Empty))
                        {
                            return item.PriceValue;
                        }
                        else return string.Empty + IAPManager.getCurrencyValue(item.Price);
                    }
                    else return item.Price;
                }
            }
            return string.Empty;
        }
        else return string.Empty;
    }

    /// <summary>
    /// Reads each pack's Count in coinsIdsArray order, so index i matches coinsIdsArray[i].
    /// </summary>
    public int[] GetGoldCounts()
    {
        int[] goldCounts = new int[coinsIdsArray.Length];
        for (int i = 0; i < goldCounts.Length; i++)
        {
            goldCounts[i] = int.Parse(shopData.SelectSingleNode("CoinsPacks/CoinsPack[@Id='" + coinsIdsArray[i] + "']").Attributes.GetNamedItem("Count").InnerText);
        }
        return goldCounts;
    }

    /// <summary>
    /// The pack whose Count is 1000 is the reference gold price in CalculateOfferDiscount, matching
    /// its goldNominal of 1000. Throws when no such pack exists.
    /// </summary>
    public string GetFirstCoinsPackSku()
    {
        return shopData.SelectSingleNode("CoinsPacks/CoinsPack[@Count=1000]").Attributes.GetNamedItem("SKU").InnerText;
    }

    /// <summary>
    /// Only picks the localisation key for the unit label. For example, 1.5 days gives the Days
    /// label, 5 hours gives Hours, and 40 minutes gives the less-than-an-hour label. No number is
    /// formatted here.
    /// </summary>
    public string GetTimerString(TimeSpan ts)
    {
        string result = ProgressManager.Instance.GetLanguageValue("SpecialOffer.TimeLabelLessThanHour");

        if (Math.Floor(ts.TotalDays) > 0)
        {
            result = ProgressManager.Instance.GetLanguageValue("SpecialOffer.TimeLabelDays");
        }
        else if (Math.Floor(ts.TotalHours) > 0)
        {
            result = ProgressManager.Instance.GetLanguageValue("SpecialOffer.TimeLabelHours");
        }

        return result;
    }

    public int GetAvatarPrice(string avatarId)
    {
        return int.Parse(shopData.SelectSingleNode("Avatars/Avatar[@Index='" + avatarId + "']").Attributes.GetNamedItem("Price").InnerText);
    }

    /// <summary>
    /// Reads the file that DownloadNewImages stored under the SHA-1 hash of the same link. Links of
    /// one character or less count as no image. Any read or decode failure, such as a file not
    /// downloaded yet, is logged and gives null.
    /// </summary>
    public Sprite GetDownloadedImage(string imageLink)
    {
        if (imageLink.Length <= 1)
        {
            return null;
        }
        string imgLinkHash = CodeUtils.GetSHA1HashString(imageLink);
        try
        {
            byte[] bytes = File.ReadAllBytes(Application.persistentDataPath + "/DownloadedImages/" + imgLinkHash);
            // The starting size is a placeholder: LoadImage resizes the texture to the decoded
            // image, and the sprite then covers the full image with a centred pivot.
            Texture2D texture = new Texture2D(1000, 2000, TextureFormat.ARGB32, false);
            texture.LoadImage(bytes);
            return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }
        catch
        {
            Debug.LogWarning("Can't load image \"" + imgLinkHash + "\"");
            return null;
        }
    }

    // 0 or negative - no bonus, 10 - 10%, positive - bonus
    public int CalculateCoinsPackBonus(string coinsPackId)
    {
        // Compares the pack's real price with what its coins would cost at the rate of pack 0. For
        // example, pack 0 has 1000 coins for 1.00 and this pack has 5000 coins for 4.00: at the
        // base rate that is 5.00, and (5.00 - 4.00) / 5.00 * 100 gives 20. The result rounds to
        // the nearest integer.
        decimal packCoinsCost = 0;
        decimal packCost = 0;
        decimal defaultCoinsCost = 0;
        decimal defaultCost = 0;

        // Store prices are used once the inventory event has cached IAPManager. Before that, the
        // catalogue's DefaultPrice attributes are used. A price that fails to parse stays 0.
        if (iapManager != null && iapManager._inventory != null)
        {
            decimal.TryParse(instance.GetPriceInCurrency(Instance.GetPurchaseSku(coinsPackId), true), out packCost);
            decimal.TryParse(instance.GetPriceInCurrency(Instance.GetPurchaseSku(Instance.coinsIdsArray[0]), true), out defaultCost);
        }
        else
        {
            decimal.TryParse(shopData.SelectSingleNode("CoinsPacks/CoinsPack[@Id='" + coinsPackId + "']").Attributes.GetNamedItem("DefaultPrice").InnerText, out packCost);
            decimal.TryParse(shopData.SelectSingleNode("CoinsPacks/CoinsPack[@Id='" + instance.coinsIdsArray[0] + "']").Attributes.GetNamedItem("DefaultPrice").InnerText, out defaultCost);
        }

        defaultCoinsCost = instance.GetGoldCount(instance.coinsIdsArray[0]);
        packCoinsCost = instance.GetGoldCount(coinsPackId);
        // Returns 0 when a zero would make the ratio meaningless, e.g. a store price that is still
        // unknown or a pack with Count 0.
        if (packCoinsCost == 0 || defaultCoinsCost == 0 || defaultCost == 0 || packCost == 0)
        {
            return 0;
        }
        return (int)Math.Round(((packCoinsCost / defaultCoinsCost * defaultCost - packCost) / (packCoinsCost / defaultCoinsCost * defaultCost)) * 100);
    }

    /// <summary>
    /// Compares what the offer costs with what its contents would cost in gold bought at the
    /// 1000-coin pack's price. It uses store prices when available and both are non-zero. Otherwise
    /// it falls back to DefaultPrice, but only when the offer has one; without it a zero price
    /// stays.
    /// </summary>
    public int CalculateOfferDiscount(XmlNode offer)
    {
        float goldNominal = 1000f;
        float goldPackPrice = 0;
        float offerPrice = 0;
        float contentsInGold = 0;
        string goldSku = GetFirstCoinsPackSku();
        if (skusDetails.Count > 0)
        {
            string goldPackPriceText = GetPriceInCurrency(goldSku, true);
            string offerPriceText = GetPriceInCurrency(offer.Attributes.GetNamedItem("SKU").InnerText, true);
            goldPackPrice = goldPackPriceText.Length > 0 ? float.Parse(goldPackPriceText) : 0;
            offerPrice = offerPriceText.Length > 0 ? float.Parse(offerPriceText) : 0;
        }

        if (goldPackPrice.Equals(0) || offerPrice.Equals(0))
        {
            if (offer.Attributes.GetNamedItem("DefaultPrice") != null)
            {
                goldPackPrice = float.Parse(shopData.SelectSingleNode("CoinsPacks/CoinsPack[@SKU='" + goldSku + "']").Attributes.GetNamedItem("DefaultPrice").InnerText);
                offerPrice = float.Parse(offer.Attributes.GetNamedItem("DefaultPrice").InnerText);
            }
        }

        // Values the contents in gold. Each tool is worth a third of its shop price, truncated per
        // unit. Lives are worth the Lifes price / 5 and moves the Moves price / 6, truncated per
        // element. Coins count one for one. For example, 2 units of a tool priced 90 add 60.
        XmlNodeList elements = offer.SelectNodes("Elements/Element");
        foreach (XmlNode el in elements)
        {
            string name = el.Attributes.GetNamedItem("Name").InnerText;
            int count = int.Parse(el.Attributes.GetNamedItem("Count").InnerText);
            if (name.StartsWith("tool"))
            {
                int idx = int.Parse(name[name.Length - 1] + "");
                contentsInGold += count * (int)(int.Parse(shopData.SelectSingleNode("Tools/Tool[@Index='" + idx + "']").Attributes.GetNamedItem("Price").InnerText) / 3f);
            }
            else if (name.StartsWith("lifes"))
            {
                contentsInGold += (int)(count * (Instance.GetOtherCost("Lifes") / 5f));
            }
            else if (name.StartsWith("coins"))
            {
                contentsInGold += count;
            }
            else if (name.StartsWith("moves"))
            {
                contentsInGold += (int)(count * (Instance.GetOtherCost("Moves") / 6f));
            }
        }
        // goldPricePer1000 is the 1000-coin pack's price. offerPricePer1000Gold is the offer price
        // per 1000 gold of content. For example, a pack price of 2.00, an offer price of 3.00 and a
        // content value of 3000 give 3.00 / 3 = 1.00, and 100 - (100 / 2.00) * 1.00 = 50 percent.
        // The result is truncated toward zero.
        float goldPricePer1000 = (goldPackPrice / (goldNominal / 1000));
        float offerPricePer1000Gold = (offerPrice / (contentsInGold / 1000));
        return (int)(100 - (100 / goldPricePer1000) * offerPricePer1000Gold);
    }

    /// <summary>
    /// Unlike special offers there is no date or element-count filter. Only each reward's Condition
    /// decides, and every AdditionalReward needs a Condition child.
    /// </summary>
    public List<string> GetAvailableAdditionalRewards()
    {
        XmlNodeList rewardsList = shopData.SelectNodes("DailyRewards/AdditionalReward");
        List<string> allRewardsIds = new List<string>();
        List<string> allRewardsConditions = new List<string>();
        for (int i = 0; i < rewardsList.Count; i++)
        {
            allRewardsIds.Add(rewardsList.Item(i).Attributes.GetNamedItem("Id").InnerText);
            allRewardsConditions.Add(rewardsList.Item(i).SelectSingleNode("Condition").InnerText);
        }

        return ConditionsManager.ReturnTrueConditionIds(allRewardsIds, allRewardsConditions);
    }

    /// <summary>
    /// Grants the elements of one daily reward into content. Nothing is granted when
    /// DailyRewardInfo reports ERROR.
    /// </summary>
    public void GetRewardDaily(string rewardId, ref RewardContentXML content)
    {
        DailyRewardInfo rewardInfo = new DailyRewardInfo(rewardId);
        if (!rewardInfo.ERROR)
        {
            CollectReward(rewardInfo.elementsNames, rewardInfo.elementsCounts, ref content);
        }
    }

    /// <summary>
    /// Draws each additional reward, skipping those that fail to load, and sums counts per element
    /// name before granting them in one go. For example, two rewards that each roll coins 50 grant
    /// coins 100 in a single CollectReward call.
    /// </summary>
    public void GetAndCollectAllRewardsAdditional(List<string> rewardList, ref RewardContentXML content)
    {
        Dictionary<string, int> finalGain = new Dictionary<string, int>();
        foreach (string rewardId in rewardList)
        {
            Dictionary<string, int> result = GetRewardAdditional(rewardId);
            if (result == null)
            {
                continue;
            }
            foreach (string key in result.Keys)
            {
                int count = result[key];
                if (finalGain.ContainsKey(key))
                {
                    count += finalGain[key];
                }
                finalGain[key] = count;
            }
        }
        List<string> namesList = new List<string>();
        List<int> countsList = new List<int>();
        foreach (string key in finalGain.Keys)
        {
            namesList.Add(key);
            countsList.Add(finalGain[key]);
        }
        CollectReward(namesList, countsList, ref content);
    }

    /// <summary>
    /// Получение выигрыша дополнительных ежедневных наград.
    /// </summary>
    /// <returns>Результат в виде словаря, где ключ - тип выигрыша, а значение - количество выигранного.</returns>
    /// <param name="rewardId">Идентификатор задания.</param>
    private Dictionary<string, int> GetRewardAdditional(string rewardId)
    {
        // Drops entries whose Condition fails, groups the rest by probabilityGroup and draws
        // exactly one entry per group. A group with one entry always yields it. An entry with an
        // empty Name acts as a "nothing" outcome. Counts of the same name drawn from several
        // groups are added together.
        AdditionalRewardInfo rewardInfo = new AdditionalRewardInfo(rewardId);
        if (!rewardInfo.ERROR)
        {
            Dictionary<int, List<AdditionalRewardInfo.RewardData>> entriesByGroup = new Dictionary<int, List<AdditionalRewardInfo.RewardData>>();
            Dictionary<string, int> gained = new Dictionary<string, int>();
            for (int i = 0; i < rewardInfo.dataList.Count; i++)
            {
                if (!ConditionsManager.CheckCondition(rewardInfo.dataList[i].Condition))
                {
                    // Removing while iterating requires stepping i back so that the entry shifted
                    // into this index is still checked.
                    rewardInfo.dataList.RemoveAt(i);
                    i--;
                }
                else
                {
                    List<AdditionalRewardInfo.RewardData> list;
                    if (entriesByGroup.ContainsKey(rewardInfo.dataList[i].probabilityGroup))
                    {
                        list = entriesByGroup[rewardInfo.dataList[i].probabilityGroup];
                    }
                    else
                    {
                        list = new List<AdditionalRewardInfo.RewardData>();
                    }
                    list.Add(rewardInfo.dataList[i]);
                    entriesByGroup[rewardInfo.dataList[i].probabilityGroup] = list;
                }
            }
            foreach (int group in entriesByGroup.Keys)
            {
                List<AdditionalRewardInfo.RewardData> groupEntries = entriesByGroup[group];
                AdditionalRewardInfo.RewardData gainedReward = null;
                if (groupEntries.Count == 1)
                {
                    gainedReward = groupEntries[0];
                }
                else
                {
                    // Roulette draw over normalised weights. For example, weights 1 and 3 give
                    // 0.25 and 0.75. A random value of 0.6 passes the first slot, leaving 0.35,
                    // which falls in the second slot.
                    float totalProbability = 0;
                    float[] normProbabilityArr = new float[groupEntries.Count];
                    for (int i = 0; i < groupEntries.Count; i++)
                    {
                        totalProbability += groupEntries[i].probability;
                    }
                    for (int i = 0; i < normProbabilityArr.Length; i++)
                    {
                        normProbabilityArr[i] = groupEntries[i].probability / totalProbability;
                    }
                    float randVal = UnityEngine.Random.value;
                    int j = 0;
                    while (j < normProbabilityArr.Length - 1 && normProbabilityArr[j] < randVal)
                    {
                        randVal -= normProbabilityArr[j];
                        j++;
                    }
                    gainedReward = groupEntries[j];
                }
                if (!string.IsNullOrEmpty(gainedReward.Name))
                {
                    int count = gainedReward.Count;
                    if (gained.ContainsKey(gainedReward.Name))
                    {
                        count += gained[gainedReward.Name];
                    }
                    gained[gainedReward.Name] = count;
                }
            }
            return gained;
        }
        return null;
    }
        
    /// <summary>
    /// Applies rewards directly to ProgressManager's player data by name prefix and records each
    /// amount in content for display. The two lists are paired by index. Tools and avatars take
    /// their index from the name's last character, as in GetOfferReward. Names that match no prefix
    /// are logged and skipped. Conditions are refreshed and one items-updated event fires after all
    /// elements are applied.
    /// </summary>
    private void CollectReward(List<string> elementNameList, List<int> elementCountList, ref RewardContentXML content)
    {
        for (int i = 0; i < elementNameList.Count; i++)
        {
            if (elementNameList[i].StartsWith("tool"))
            {
                int toolIdx = int.Parse("" + elementNameList[i][elementNameList[i].Length - 1]);
                content.AddTool(toolIdx, elementCountList[i]);
                ProgressManager.Instance.PlayerDataXml.Tools[toolIdx].Count += elementCountList[i];
                EventManager.Instance.OnToolsUpdated(elementCountList[i]);
            }
            else if (elementNameList[i].StartsWith("coins"))
            {
                content.Gold += elementCountList[i];
                ProgressManager.Instance.PlayerDataXml.AddGold(elementCountList[i]);
                EventManager.Instance.OnGoldUpdated();
            }
            else if (elementNameList[i].StartsWith("lifes"))
            {
                content.Lifes += elementCountList[i];
                ProgressManager.Instance.PlayerDataXml.AddLife(elementCountList[i]);
                EventManager.Instance.OnLifesUpdated();
            }
            else if (elementNameList[i].StartsWith("moves"))
            {
                content.ExtraMoves += elementCountList[i];
                ProgressManager.Instance.PlayerDataXml.AddExtraMoves(elementCountList[i]);
            }
            else if (elementNameList[i].StartsWith("avatar"))
            {
                string avatarId = "" + elementNameList[i][elementNameList[i].Length - 1];
                content.Avatars.Add(int.Parse(avatarId));
                AvatarsManager.SetAvatarIsBought(avatarId);
                EventManager.Instance.OnAvatarUpdated();
            }
            else
            {
                Debug.LogError("Unknown element name: " + elementNameList[i]);
            }
        }
        ConditionsManager.Instance.RefreshAllData();
        EventManager.Instance.OnItemsCountUpdated();
    }

    /// <summary>
    /// Raw text of one world price category from the catalogue. Fields stay null when their
    /// attribute or child is absent, and initialized tells a found category apart from the default
    /// value.
    /// </summary>
    public struct PriceCategory
    {
        public bool initialized;
        public string type;
        public string sku;
        public string stars;
        public string defaultPrice;
        public string conditionBuy;
        public string conditionUnlock;
    }
}
