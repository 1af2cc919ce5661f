/*
 * Names for analytics events: an action, a category, a label and a screen, plus how a currency
 * changed. These values have no explicit numbers, so their order sets them.
 */
using UnityEngine;

using Facebook.MiniJSON;

public enum AnalyticsAction
{
    Used,
    Acquired,
    AskedFor,
    Received,
    Watched,
    Skipped,
    Failed,
    Unavailable,
    Result,
    AppUpdated,
    Rated,
    Postponed,
    Initialised,
    Registered,
    Unlocked,
    Attribution,
    /// <summary>
    /// Purchase actions sit beside the plain ones, so gold buys and special offer buys are logged
    /// apart.
    /// </summary>
    PurchaseGold,
    PurchaseSpecialOffer,
    Won
}

public enum AnalyticsCategory
{
    Tools,
    Moves,
    Lifes,
    Ads,
    Level,
    PromoCodes,
    RateApp,
    SpecialOffer,
    Push,
    World,
    Game,
    Shop
}

public enum AnalyticsLabel
{
    Unknown,
    Adjust
}

public enum AnalyticsScreen
{
    WorldMap,
    MainMenu,
    WorldChooser
}

public enum CurrencyEventType
{
    Collected,
    Spent,
    Purchased
}
