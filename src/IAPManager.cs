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

	void Awake()
	{
		OpenIABEventManager.billingSupportedEvent += OnBillingSupported;
		OpenIABEventManager.billingNotSupportedEvent += OnBillingNotSupported;
		OpenIABEventManager.queryInventorySucceededEvent += OnQueryInventorySucceeded;
		OpenIABEventManager.queryInventoryFailedEvent += OnQueryInventoryFailed;
	}

	void OnDestroy()
	{
		OpenIABEventManager.billingSupportedEvent -= OnBillingSupported;
		OpenIABEventManager.billingNotSupportedEvent -= OnBillingNotSupported;
		OpenIABEventManager.queryInventorySucceededEvent -= OnQueryInventorySucceeded;
		OpenIABEventManager.queryInventoryFailedEvent -= OnQueryInventoryFailed;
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
	/// Buys the coin pack or offer with this id ([7 shop]).
	/// </summary>
	public void Purchase(string purchaseId)
	{
		throw new System.NotImplementedException("[7 shop] shop/gold/lives/avatars");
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

	void OnQueryInventoryFailed(string error)
	{
		Debug.LogWarning("IAPManager: inventory query failed: " + error);
	}
}
