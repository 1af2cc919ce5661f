/*
 * Store billing on the CORE object. ForceInit maps the shop's SKUs and starts the billing; once it
 * is supported the inventory of those SKUs is queried and EventManager.OnIAPInventoryUpdated tells
 * the shop that store prices are known.
 */
using System.Linq;
using System.Globalization;
using UnityEngine;
using OnePF;

public class IAPManager : MonoBehaviour
{
	public LORLEZAExternalPluginsWrapper.AccountType storeType = LORLEZAExternalPluginsWrapper.AccountType.GOOGLE;

	[HideInInspector]
	public Inventory _inventory;

	// The coin pack, offer or world SKU being bought, granted when the store confirms it.
	private string pendingPurchaseId;

	void Awake()
	{
		OpenIABEventManager.billingSupportedEvent += OnBillingSupported;
		OpenIABEventManager.billingNotSupportedEvent += OnBillingNotSupported;
		OpenIABEventManager.queryInventorySucceededEvent += OnQueryInventorySucceeded;
		OpenIABEventManager.queryInventoryFailedEvent += OnQueryInventoryFailed;
		OpenIABEventManager.purchaseSucceededEvent += OnPurchaseSucceeded;
		OpenIABEventManager.purchaseFailedEvent += OnPurchaseFailed;
	}

	void OnDestroy()
	{
		OpenIABEventManager.billingSupportedEvent -= OnBillingSupported;
		OpenIABEventManager.billingNotSupportedEvent -= OnBillingNotSupported;
		OpenIABEventManager.queryInventorySucceededEvent -= OnQueryInventorySucceeded;
		OpenIABEventManager.queryInventoryFailedEvent -= OnQueryInventoryFailed;
		OpenIABEventManager.purchaseSucceededEvent -= OnPurchaseSucceeded;
		OpenIABEventManager.purchaseFailedEvent -= OnPurchaseFailed;
	}

	/// <summary>
	/// Maps every SKU of ShopManager.SKUS_MAP to the same SKU of the store and starts billing. It is
	/// called again when a new catalogue has been downloaded.
	/// </summary>
	public void ForceInit()
	{
		foreach (string sku in ShopManager.Instance.SKUS_MAP)
		{
			OpenIAB.mapSku(sku, OpenIAB_Android.STORE_GOOGLE, sku);
		}
		Options options = new Options();
		options.prefferedStoreNames = new string[] { OpenIAB_Android.STORE_GOOGLE };
		OpenIAB.init(options);
	}

	/// <summary>
	/// Buys the coin pack or offer with this id, or a world by its SKU, through the store. Nothing is
	/// granted until the store reports the purchase paid.
	/// </summary>
	public void Purchase(string purchaseId)
	{
		string sku = ShopManager.Instance.GetPurchaseSku(purchaseId);
		pendingPurchaseId = purchaseId;
		OpenIAB.purchaseProduct(sku.Length > 0 ? sku : purchaseId);
	}

	public LORLEZAExternalPluginsWrapper.AccountType GetStoreType()
	{
		return storeType;
	}

	/// <summary>
	/// The number in a formatted store price, e.g. 1.99 for "$1.99" or "1,99 €"; 0 when there is none.
	/// </summary>
	public static float getCurrencyValue(string price)
	{
		float value = 0;
		if (!string.IsNullOrEmpty(price))
		{
			string number = new string(price.Where(c => char.IsDigit(c) || c == '.' || c == ',').ToArray()).Replace(',', '.');
			float.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
		}
		return value;
	}

	void OnBillingSupported()
	{
		OpenIAB.queryInventory(ShopManager.Instance.SKUS_MAP);
	}

	void OnBillingNotSupported(string error)
	{
		Debug.LogWarning("IAPManager: billing not supported: " + error);
	}

	void OnQueryInventorySucceeded(Inventory inventory)
	{
		_inventory = inventory;
		EventManager.Instance.OnIAPInventoryUpdated();
	}

	// Grants the paid purchase: gold for a coin pack, the elements of an offer, else the world of
	// the SKU; logs the transaction and consumes the coin pack or offer.
	void OnPurchaseSucceeded(Purchase purchase)
	{
		ShopManager shop = ShopManager.Instance;
		string purchaseId = pendingPurchaseId;
		pendingPurchaseId = null;
		string category;
		string bundleId = "_NOT_SPECIAL_";
		if (shop.IsCoinsPack(purchaseId))
		{
			category = "CoinsPack";
			CurrencyManager.PurchaseGold(purchase, shop.GetGoldCount(purchaseId));
			ConditionsManager.Instance.ConfirmCoinsPackPurchase(purchaseId);
			EventManager.Instance.OnGoldUpdated();
		}
		else if (shop.GetPurchaseSku(purchaseId).Length > 0)
		{
			category = "SpecialOffer";
			bundleId = purchaseId;
			shop.GetOfferReward(purchaseId, purchase);
			EventManager.Instance.OnGoldUpdated();
		}
		else
		{
			category = "World";
			shop.UnlockWorldsFromPurchases(purchase.Sku);
		}
		double price = getCurrencyValue(shop.GetPriceInCurrency(purchase.Sku, true));
		AnalyticsGlobalScript.SendLogTransaction(purchase.OrderId, purchase.AppstoreName, price, 0, 0, string.Empty, storeType, bundleId);
		AnalyticsGlobalScript.SendLogTransactionItem(purchase.OrderId, purchase.Sku, category, price, 1, string.Empty, storeType, bundleId);
		if (category != "World")
		{
			OpenIAB.consumeProduct(purchase);
		}
	}

	void OnPurchaseFailed(int errorCode, string error)
	{
		pendingPurchaseId = null;
		Debug.LogWarning("IAPManager: purchase failed (" + errorCode + "): " + error);
	}

	void OnQueryInventoryFailed(string error)
	{
		Debug.LogWarning("IAPManager: inventory query failed: " + error);
	}
}
