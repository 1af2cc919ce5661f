using UnityEngine;
using System.Collections.Generic;
using System;

public class AnalyticsGlobalScript : MonoBehaviour
{
    static string currentScreen = "MainMenu";

    //logTransactionItem
    public static void SendLogTransactionItem(string orderId, string itemSKU, string itemCategory, double itemPrice, long itemQuantity, string currencyCode, LORLEZAExternalPluginsWrapper.AccountType accountType, string bundleId = "_NOT_SPECIAL_")
    {
        ProgressManager.Instance.googleAnalytics.LogItem(new ItemHitBuilder()
            .SetTransactionID(orderId)         //Order ID. Must match the Transaction ID of the parent transaction. (Required)
            .SetName(itemSKU)                  //Item Name. Required.
            .SetSKU(itemSKU)                   //Item SKU. Required.
            .SetCategory(itemCategory)         //Item category.
            .SetPrice(itemPrice)               //Item price.
            .SetQuantity(itemQuantity)         //Item quantity.
            .SetCurrencyCode(currencyCode)      //Currency code. Defaults to the tracker's currency code if not provided. The currency code should be supplied using a ISO 4217 supported three digit currency code
            .SetCustomDimension(1, LevelsManager.GetLevelPackId())// store current island during purchasing
            .SetCustomDimension(2, bundleId)// set special bundle ID if buy is Special
            .SetCustomDimension(3, accountType.ToString()) // store account type will be necessary when do revenue report by store
        );
        Analytics.Flurry.Instance.LogEvent(currentScreen, new Dictionary<string, string>()
        {
            {"TransactionID", orderId},                  //Order ID. Must match the Transaction ID of the parent transaction. (Required)
            {"Name", itemSKU},                           //Item Name. Required.
            {"Category", itemCategory},                  //Item category.
            {"Price", itemPrice.ToString()},             //Item price.
            {"Quantity", itemQuantity.ToString()},       //Item quantity.
            {"CurrencyCode", currencyCode},               //Currency code. Defaults to the tracker's currency code if not provided. The currency code should be supplied using a ISO 4217 supported three digit currency code
            {"LevelPackId", LevelsManager.GetLevelPackId()},// store current island during purchasing
            {"SpecialOfferId", bundleId},// temporary solution to detect special offer
            {"StoreId", accountType.ToString()} // store account type will be necessary when do revenue report by store
        });
    }

    //logTransaction
    public static void SendLogTransaction(string orderId, string storeName, double totalOrder, double totalTax, double shippingCost, string currencyCode, LORLEZAExternalPluginsWrapper.AccountType accountType, string bundleId = "_NOT_SPECIAL_")
    {
        Debug.Log("TRANSACTON_1 " + orderId + "|" + storeName + "|" + currencyCode);
        ProgressManager.Instance.googleAnalytics.LogTransaction(new TransactionHitBuilder()
            .SetTransactionID(orderId)           //	Transaction ID for this transaction.  Typically this is the order ID (e.g., 1234).This should match the order ID for all corresponding transaction items.(Required).
            .SetAffiliation(storeName)           //	Affiliation or store name (e.g., Gamestore). (Required)
            .SetRevenue(totalOrder)              //	Total order revenue, including tax and shipping (e.g., 42.42). (Required)
            .SetTax(totalTax)                    //	Total tax amount for this transaction (e.g., 3.50).
            .SetShipping(shippingCost)           //	Shipping cost for this transaction (e.g., 1.25).
            .SetCurrencyCode(currencyCode)        //	Currency of all transaction hit data (e.g. USD). If not supplied, this value defaults to the currency code set in the app or tracker.
            .SetCustomDimension(1, LevelsManager.GetLevelPackId())// store current island during purchasing
            .SetCustomDimension(2, bundleId)// set special bundle ID if buy is Special
            .SetCustomDimension(3, accountType.ToString()) // store account type will be necessary when do revenue report by store
        );
        Analytics.Flurry.Instance.LogEvent(currentScreen, new Dictionary<string, string>()
        {
            {"TransactionID", orderId},           //	Transaction ID for this transaction.  Typically this is the order ID (e.g., 1234).This should match the order ID for all corresponding transaction items.(Required).
            {"Affiliation", storeName},           //	Affiliation or store name (e.g., Gamestore). (Required)
            {"Revenue", totalOrder.ToString()},   //	Total order revenue, including tax and shipping (e.g., 42.42). (Required)
            {"Tax", totalTax.ToString()},         //	Total tax amount for this transaction (e.g., 3.50).
            {"Shipping", shippingCost.ToString()},//	Shipping cost for this transaction (e.g., 1.25).
            {"CurrencyCode", currencyCode},        //	Currency of all transaction hit data (e.g. USD). If not supplied, this value defaults to the currency code set in the app or tracker.
            {"LevelPackId", LevelsManager.GetLevelPackId()},// store current island during purchasing
            {"SpecialOfferId", bundleId},// temporary solution to detect special offer
            {"StoreId", accountType.ToString()} // store account type will be necessary when do revenue report by store
        });
    }

    public static void SendLogScreenEvent(AnalyticsScreen type, bool hasFb, int daysSinceStart, int starsTotal, int levelsCompleted)
    {
        Debug.Log("SendLogScreenLevel\t" + type);
        currentScreen = type.ToString();

        string fb = (hasFb) ? "FB" : "NO";
        string days = daysSinceStart.ToString("D4");
        string bars = (starsTotal / 10).ToString("D4");
        string levels = levelsCompleted.ToString("D4");

        ProgressManager.Instance.googleAnalytics.LogScreen(new AppViewHitBuilder().SetScreenName(currentScreen)
                                                                                .SetCustomDimension(4, fb)
                                                                                .SetCustomDimension(5, days)
                                                                                .SetCustomDimension(6, bars)
                                                                                .SetCustomDimension(7, levels));
    }

    public static void SendLogScreenLevel(string worldId, int levelID, bool hasFb, int daysSinceStart, int starsTotal, int levelsCompleted, bool treasureHunt = false)
    {
        if (string.IsNullOrEmpty(worldId) || worldId.Equals("Egypt", StringComparison.OrdinalIgnoreCase))
        {
            worldId = "Main";
        }

        Debug.Log("SendLogScreenLevel\t" + worldId + "\t" + levelID + "\t" + treasureHunt);
        currentScreen = string.Format("Game_{0}{1}-{2:D3}", worldId, (treasureHunt) ? "_TH" : string.Empty, levelID);

        string fb = (hasFb) ? "FB" : "NO";
        string days = daysSinceStart.ToString("D4");
        string bars = (starsTotal / 10).ToString("D4");
        string levels = levelsCompleted.ToString("D4");

        ProgressManager.Instance.googleAnalytics.LogScreen(new AppViewHitBuilder().SetScreenName(currentScreen)
                                                                                .SetCustomDimension(4, fb)
                                                                                .SetCustomDimension(5, days)
                                                                                .SetCustomDimension(6, bars)
                                                                                .SetCustomDimension(7, levels));
    }

    private static void SendLevelResult(en_LevelResult result, int score, int movesUsed, float timeUsed, int goldEarned, int groundRows, params float[] goalsPercents)
    {
        string levels = SaveManager.GetTotalCompletedLevelsCount().ToString();

        Debug.Log("SendLevelResult\t" + result + "\t" + movesUsed + "\t" + timeUsed + "\t" + goalsPercents.ToStringArray(";"));
        EventHitBuilder builder = new EventHitBuilder()
                                        .SetEventCategory(AnalyticsCategory.Level.ToString())
                                        .SetEventAction(AnalyticsAction.Result.ToString())
                                        .SetEventLabel(result.ToString())
                                        .SetCustomMetric(6, movesUsed.ToString())
                                        .SetCustomMetric(7, timeUsed.ToString())
                                        .SetCustomMetric(8, score.ToString())
                                        .SetCustomMetric(9, levels)
                                        .SetCustomMetric(10, goldEarned.ToString())
                                        .SetCustomMetric(11, groundRows.ToString())
                                        .SetCustomDimension(1, LevelsManager.GetLevelPackId());
        int i = 1;
        foreach (float item in goalsPercents)
        {
            builder.SetCustomMetric(i, item.ToString());
            i++;
        }

        ProgressManager.Instance.googleAnalytics.LogEvent(builder); //Level:Result:Win:<n_Levelnumber>
    }

    public static void SendLevelResult(en_LevelResult result, Gameplay gameplay, int groundRows = 0)
    {
        if (gameplay.level.IsEpicMode)
        {
            SendLevelResult(result, gameplay.CurrentScore, gameplay.level.usedMovesEpic, gameplay.level.timeEpic, gameplay.CurrentCoin, groundRows, gameplay.level.GetGoalsPercents());
        }
        else
        {
            SendLevelResult(result, gameplay.CurrentScore, gameplay.level.usedMoves, gameplay.level.timeMain, gameplay.CurrentCoin, groundRows, gameplay.level.GetGoalsPercents());
        }
    }

    public static void SendEvent(AnalyticsCategory category, AnalyticsAction action, string label, float value)
    {
        Debug.Log("SendEvent\t" + category + "\t" + action + "\t" + label + "\t" + value);
        ProgressManager.Instance.googleAnalytics.LogEvent(new EventHitBuilder()
                                                        .SetEventCategory(category.ToString())
                                                        .SetEventAction(action.ToString())
                                                        .SetEventLabel(label)
                                                        .SetEventValue((long)value)
                                                        .SetCustomDimension(1, LevelsManager.GetLevelPackId()));
        Analytics.Flurry.Instance.LogEvent(currentScreen, new Dictionary<string, string>()
        {
            { category + ":" + action + ":" + label, value.ToString()},
            { "LevelPackId", LevelsManager.GetLevelPackId()},
        });
    }

    public static void SendEvent(AnalyticsCategory category, AnalyticsAction action, float value)
    {
        Debug.Log("SendEvent\t" + category + "\t" + action + "\t" + value);
        ProgressManager.Instance.googleAnalytics.LogEvent(new EventHitBuilder()
                                                            .SetEventCategory(category.ToString())
                                                            .SetEventAction(action.ToString())
                                                            .SetEventValue((long)value).SetCustomDimension(1, LevelsManager.GetLevelPackId()));
        Analytics.Flurry.Instance.LogEvent(currentScreen, new Dictionary<string, string>()
        {
            { category + ":" + action, value.ToString()},
        });
    }

    public static void SendPromoCode(string promoCode, int value)
    {
        Debug.Log("SendPromoCode\t" + promoCode + "\t" + value);
        ProgressManager.Instance.googleAnalytics.LogEvent(new EventHitBuilder()
                                                        .SetEventCategory(AnalyticsCategory.PromoCodes.ToString())
                                                        .SetEventLabel(promoCode.Substring(2, 4))
                                                        .SetEventAction(promoCode.Substring(6, 2))
                                                        .SetEventValue((long)value)
                                                        .SetCustomDimension(1, LevelsManager.GetLevelPackId()));
    }

    public static void SendSpecialOfferState(SpecialOfferState state, string offerId)
    {
        ProgressManager.Instance.googleAnalytics.LogEvent(new EventHitBuilder()
                                                        .SetEventCategory(AnalyticsCategory.SpecialOffer.ToString())
                                                        .SetEventAction(state.ToString())
                                                        .SetEventLabel(offerId)
                                                        .SetCustomDimension(2, offerId));
    }
}
