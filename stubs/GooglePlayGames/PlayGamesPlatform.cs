// Stand-in for Google Play Games: keeps the configuration and event counts in memory and logs them.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        static PlayGamesPlatform instance;
        public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform(new PlayGamesClientConfiguration())); } }

        public PlayGamesClientConfiguration Configuration { get; private set; }
        public EventsClient Events { get; private set; }
        public static bool Activated { get; private set; }

        PlayGamesPlatform(PlayGamesClientConfiguration configuration)
        {
            Configuration = configuration;
            Events = new EventsClient();
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            Console.WriteLine("[PlayGames] InitializeInstance");
            instance = new PlayGamesPlatform(configuration);
        }

        public static void Activate()
        {
            Console.WriteLine("[PlayGames] Activate");
            Activated = true;
        }
    }

    public class EventsClient
    {
        public Dictionary<string, ulong> Counts { get; } = new Dictionary<string, ulong>();

        public void IncrementEvent(string eventId, uint stepsToIncrement)
        {
            ulong count;
            Counts.TryGetValue(eventId, out count);
            Counts[eventId] = count + stepsToIncrement;
            Console.WriteLine("[PlayGames] IncrementEvent " + eventId + " +" + stepsToIncrement + " = " + Counts[eventId]);
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }
}
