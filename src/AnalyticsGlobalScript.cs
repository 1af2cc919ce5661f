using UnityEngine;
using System.Collections.Generic;
using System;

public class AnalyticsGlobalScript : MonoBehaviour
{
    static string currentScreen = "MainMenu";

    //logTransactionItem
    public static void SendLogTransactionItem(string orderId, string itemSKU, string itemCategory, double itemPrice, long itemQuantity, string curencyCode, LORLEZAExternalPluginsWrapper.AccountType oAccountType, string sBundleId = "_NOT_SPECIAL_")
    {
        ProgressManager.Instance.googleAnalytics.LogItem(new ItemHitBuilder()
            .SetTransactionID(orderId)         //Order ID. Must match the Transaction ID of the parent transaction. (Required)
            .SetName(itemSKU)                  //Item Name. Required.
            .SetSKU(itemSKU)                   //Item SKU. Required.
            .SetCategory(itemCategory)         //Item category.
            .SetPrice(itemPrice)               //Item price.
            .SetQuantity(itemQuantity)         //Item quantity.
            .SetCurrencyCode(curencyCode)      //Currency code. Defaults to the tracker's currency code if not provided. The currency code should be supplied using a ISO 4217 supported three digit currency code
            .SetCustomDimension(1, LevelsManager.GetLevelPackId())// store current island during purchasing
            .SetCustomDimension(2, sBundleId)// set special bundle ID if buy is Special
            .SetCustomDimension(3, oAccountType.ToString()) // store account type will be necessary when do revenue report by store
        );
        Analytics.Flurry.Instance.LogEvent(currentScreen, new Dictionary<string, string>()
        {
            {"TransactionID", orderId},                  //Order ID. Must match the Transaction ID of the parent transaction. (Required)
            {"Name", itemSKU},                           //Item Name. Required.
            {"Category", itemCategory},                  //Item category.
            {"Price", itemPrice.ToString()},             //Item price.
            {"Quantity", itemQuantity.ToString()},       //Item quantity.
            {"CurrencyCode", curencyCode},               //Currency code. Defaults to the tracker's currency code if not provided. The currency code should be supplied using a ISO 4217 supported three digit currency code
            {"LevelPackId", LevelsManager.GetLevelPackId()},// store current island during purchasing
            {"SpecialOfferId", sBundleId},// temporary solution to detect special offer
            {"StoreId", oAccountType.ToString()} // store account type will be necessary when do revenue report by store
        });
    }

    //logTransaction
    public static void SendLogTransaction(string orderId, string storeName, double totalOrder, double totalTax, double shippingCost, string curencyCode, LORLEZAExternalPluginsWrapper.AccountType oAccountType, string sBundleId = "_NOT_SPECIAL_")
    {
        Debug.Log("TRANSACTON_1 " + orderId + "|" + storeName + "|" + curencyCode);
        ProgressManager.Instance.googleAnalytics.LogTransaction(new TransactionHitBuilder()
            .SetTransactionID(orderId)           //	Transaction ID for this transaction.  Typically this is the order ID (e.g., 1234).This should match the order ID for all corresponding transaction items.(Required).
            .SetAffiliation(storeName)           //	Affiliation or store name (e.g., Gamestore). (Required)
            .SetRevenue(totalOrder)              //	Total order revenue, including tax and shipping (e.g., 42.42). (Required)
            .SetTax(totalTax)                    //	Total tax amount for this transaction (e.g., 3.50).
            .SetShipping(shippingCost)           //	Shipping cost for this transaction (e.g., 1.25).
            .SetCurrencyCode(curencyCode)        //	Currency of all transaction hit data (e.g. USD). If not supplied, this value defaults to the currency code set in the app or tracker.
            .SetCustomDimension(1, LevelsManager.GetLevelPackId())// store current island during purchasing
            .SetCustomDimension(2, sBundleId)// set special bundle ID if buy is Special
            .SetCustomDimension(3, oAccountType.ToString()) // store account type will be necessary when do revenue report by store
        );
        Analytics.Flurry.Instance.LogEvent(currentScreen, new Dictionary<string, string>()
        {
            {"TransactionID", orderId},           //	Transaction ID for this transaction.  Typically this is the order ID (e.g., 1234).This should match the order ID for all corresponding transaction items.(Required).
            {"Affiliation", storeName},           //	Affiliation or store name (e.g., Gamestore). (Required)
            {"Revenue", totalOrder.ToString()},   //	Total order revenue, including tax and shipping (e.g., 42.42). (Required)
            {"Tax", totalTax.ToString()},         //	Total tax amount for this transaction (e.g., 3.50).
            {"Shipping", shippingCost.ToString()},//	Shipping cost for this transaction (e.g., 1.25).
            {"CurrencyCode", curencyCode},        //	Currency of all transaction hit data (e.g. USD). If not supplied, this value defaults to the currency code set in the app or tracker.
            {"LevelPackId", LevelsManager.GetLevelPackId()},// store current island during purchasing
            {"SpecialOfferId", sBundleId},// temporary solution to detect special offer
            {"StoreId", oAccountType.ToString()} // store account type will be necessary when do revenue report by store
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

    public static void SendLogScreenLevel(string t_lp_WorldId, int levelID, bool hasFb, int daysSinceStart, int starsTotal, int levelsCompleted, bool t_bl_TH = false)
    {
        if (string.IsNullOrEmpty(t_lp_WorldId) || t_lp_WorldId.Equals("Egypt", StringComparison.OrdinalIgnoreCase))
        {
            t_lp_WorldId = "Main";
        }

        Debug.Log("SendLogScreenLevel\t" + t_lp_WorldId + "\t" + levelID + "\t" + t_bl_TH);
        currentScreen = string.Format("Game_{0}{1}-{2:D3}", t_lp_WorldId, (t_bl_TH) ? "_TH" : string.Empty, levelID);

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

    private static void SendLevelResult(en_LevelResult t_Result, int t_n_Score, int t_n_Moves_Used, float t_n_Time_Used, int goldEarned, int groundRows, params float[] t_GoalsPercents)
    {
        string levels = SaveManager.GetTotalCompletedLevelsCount().ToString();

        Debug.Log("SendLevelResult\t" + t_Result + "\t" + t_n_Moves_Used + "\t" + t_n_Time_Used + "\t" + t_GoalsPercents.ToStringArray(";"));
        EventHitBuilder builder = new EventHitBuilder()
                                        .SetEventCategory(AnalyticsCategory.Level.ToString())
                                        .SetEventAction(AnalyticsAction.Result.ToString())
                                        .SetEventLabel(t_Result.ToString())
                                        .SetCustomMetric(6, t_n_Moves_Used.ToString())
                                        .SetCustomMetric(7, t_n_Time_Used.ToString())
                                        .SetCustomMetric(8, t_n_Score.ToString())
                                        .SetCustomMetric(9, levels)
                                        .SetCustomMetric(10, goldEarned.ToString())
                                        .SetCustomMetric(11, groundRows.ToString())
                                        .SetCustomDimension(1, LevelsManager.GetLevelPackId());
        int i = 1;
        foreach (float item in t_GoalsPercents)
        {
            builder.SetCustomMetric(i, item.ToString());
            i++;
        }

        ProgressManager.Instance.googleAnalytics.LogEvent(builder); //Level:Result:Win:<n_Levelnumber>
    }

    public static void SendLevelResult(en_LevelResult t_Result, Gameplay gameplay, int groundRows = 0)
    {
        if (gameplay.level.IsEpicMode)
        {
            SendLevelResult(t_Result, gameplay.CurrentScore, gameplay.level.usedMovesEpic, gameplay.level.timeEpic, gameplay.CurrentCoin, groundRows, gameplay.level.GetGoalsPercents());
        }
        else
        {
            SendLevelResult(t_Result, gameplay.CurrentScore, gameplay.level.usedMoves, gameplay.level.timeMain, gameplay.CurrentCoin, groundRows, gameplay.level.GetGoalsPercents());
        }
    }

    public static void SendEvent(AnalyticsCategory kategory, AnalyticsAction action, string label, float value)
    {
        Debug.Log("SendEvent\t" + kategory + "\t" + action + "\t" + label + "\t" + value);
        ProgressManager.Instance.googleAnalytics.LogEvent(new EventHitBuilder()
                                                        .SetEventCategory(kategory.ToString())
                                                        .SetEventAction(action.ToString())
                                                        .SetEventLabel(label)
                                                        .SetEventValue((long)value)
                                                        .SetCustomDimension(1, LevelsManager.GetLevelPackId()));
        Analytics.Flurry.Instance.LogEvent(currentScreen, new Dictionary<string, string>()
        {
            { kategory + ":" + action + ":" + label, value.ToString()},
            { "LevelPackId", LevelsManager.GetLevelPackId()},
        });
    }

    public static void SendEvent(AnalyticsCategory kategory, AnalyticsAction action, float value)
    {
        Debug.Log("SendEvent\t" + kategory + "\t" + action + "\t" + value);
        ProgressManager.Instance.googleAnalytics.LogEvent(new EventHitBuilder()
                                                            .SetEventCategory(kategory.ToString())
                                                            .SetEventAction(action.ToString())
                                                            .SetEventValue((long)value).SetCustomDimension(1, LevelsManager.GetLevelPackId()));
        Analytics.Flurry.Instance.LogEvent(currentScreen, new Dictionary<string, string>()
        {
            { kategory + ":" + action, value.ToString()},
        });
    }

    public static void SendPromoCode(string t_PromoCode, int t_n_Value)
    {
        Debug.Log("SendPromoCode\t" + t_PromoCode + "\t" + t_n_Value);
        ProgressManager.Instance.googleAnalytics.LogEvent(new EventHitBuilder()
                                                        .SetEventCategory(AnalyticsCategory.PromoCodes.ToString())
                                                        .SetEventLabel(t_PromoCode.Substring(2, 4))
                                                        .SetEventAction(t_PromoCode.Substring(6, 2))
                                                        .SetEventValue((long)t_n_Value)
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
