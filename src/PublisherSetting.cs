/*
 * Reward amounts, life timer and Facebook object ids that the publisher sets.
 */
using System;
using System.Collections.Generic;

public static class PublisherSetting
{
    public static int BonusGold = 100;
    public static int ShareGold = 100;
    public static int AdsGold = 300;

    public static TimeSpan Game_LivesRecoveryDelay = TimeSpan.FromMinutes(30);

    public static Dictionary<string, string> FB_Objects = new Dictionary<string, string>
    {
        { "Lifes", "Lifes" },
        { "Moves", "Moves" }
    };
}
