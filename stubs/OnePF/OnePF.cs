// Stand-in for OnePF OpenIAB (store billing): lists the mapped SKUs and answers every purchase unpaid.
using System;
using System.Collections.Generic;
using System.Linq;

namespace OnePF
{
    public class Options
    {
        public string[] prefferedStoreNames = new string[0];
    }

    public static class OpenIAB_Android
    {
        public const string STORE_GOOGLE = "com.google.play";
    }

    public class SkuDetails
    {
        public string Sku { get; set; }
        public string Price { get; set; }
        public string PriceValue { get; set; }
    }

    public class Purchase
    {
        public string Sku { get; set; }
        public string OrderId { get; set; }
        public long PurchaseTime { get; set; }
        public string Signature { get; set; }
        public string AppstoreName { get; set; }
    }

    public class Inventory
    {
        internal Dictionary<string, SkuDetails> skus = new Dictionary<string, SkuDetails>();
        public List<SkuDetails> GetAllAvailableSkus() { return skus.Values.ToList(); }
    }

    public static class OpenIABEventManager
    {
        public static Action billingSupportedEvent;
        public static Action<string> billingNotSupportedEvent;
        public static Action<Inventory> queryInventorySucceededEvent;
        public static Action<string> queryInventoryFailedEvent;
        public static Action<Purchase> purchaseSucceededEvent;
        public static Action<int, string> purchaseFailedEvent;
    }

    public static class OpenIAB
    {
        // Only test code may set this: purchases then succeed.
        public static bool StandInPaid;

        static readonly HashSet<string> mapped = new HashSet<string>();
        static readonly Inventory inventory = new Inventory();

        public static void init(Options options)
        {
            Console.WriteLine("[OpenIAB] init, stores: " + string.Join(",", options.prefferedStoreNames));
            OpenIABEventManager.billingSupportedEvent?.Invoke();
        }

        public static void mapSku(string sku, string storeName, string storeSku)
        {
            Console.WriteLine("[OpenIAB] mapSku " + sku + " -> " + storeName + ":" + storeSku);
            mapped.Add(sku);
        }

        public static void queryInventory(string[] skus)
        {
            Console.WriteLine("[OpenIAB] queryInventory " + string.Join(",", skus));
            foreach (string sku in skus.Where(mapped.Contains))
                inventory.skus[sku] = new SkuDetails { Sku = sku, Price = "", PriceValue = "" };
            OpenIABEventManager.queryInventorySucceededEvent?.Invoke(inventory);
        }

        public static void purchaseProduct(string sku)
        {
            Console.WriteLine("[OpenIAB] purchaseProduct " + sku + (StandInPaid ? ": paid (test switch)" : ": unpaid"));
            // Unless StandInPaid is set, every purchase fails here with no store shown; OpenIAB
            // opens the store's purchase flow.
            if (!StandInPaid)
            {
                OpenIABEventManager.purchaseFailedEvent?.Invoke(-1005, "Stand-in store: payment not made");
                return;
            }
            string id = Guid.NewGuid().ToString("N");
            Purchase purchase = new Purchase
            {
                Sku = sku, OrderId = "STANDIN." + id, Signature = "",
                PurchaseTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), AppstoreName = OpenIAB_Android.STORE_GOOGLE
            };
            OpenIABEventManager.purchaseSucceededEvent?.Invoke(purchase);
        }

        public static void consumeProduct(Purchase purchase)
        {
            // Only logs; OpenIAB reports the consumption through an event on OpenIABEventManager,
            // which this stub neither declares nor raises.
            Console.WriteLine("[OpenIAB] consumeProduct " + purchase.Sku);
        }
    }
}
