// Stand-in for Google Play Games: once activated it is Social.Active, signs in a local player, lists the game's achievements (XML/Achievments), keeps their progress in GAME_DATA_DIR/playgames/achievements.txt ("id percent" a line) and logs what it is asked.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;
        public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform()); } }

        public EventsClient Events { get; private set; }
        readonly LocalPlayer player = new LocalPlayer();

        PlayGamesPlatform()
        {
            Events = new EventsClient();
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            // The configuration is ignored, whereas Play Games builds its client from it.
            Console.WriteLine("[PlayGames] InitializeInstance");
            instance = new PlayGamesPlatform();
        }

        public static void Activate()
        {
            Console.WriteLine("[PlayGames] Activate");
            Social.Active = Instance;
        }

        public ILocalUser localUser { get { return player; } }

        static string FilePath
        {
            get { return Path.Combine(Environment.GetEnvironmentVariable("GAME_DATA_DIR") ?? "gamedata", "playgames", "achievements.txt"); }
        }

        static Dictionary<string, double> Read()
        {
            var progress = new Dictionary<string, double>();
            if (File.Exists(FilePath))
                foreach (string[] line in File.ReadAllLines(FilePath).Select(l => l.Split(' ')).Where(l => l.Length == 2))
                    progress[line[0]] = double.Parse(line[1], CultureInfo.InvariantCulture);
            return progress;
        }

        // Progress is a percentage (0..100); it never goes down.
        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Console.WriteLine("[PlayGames] ReportProgress " + achievementID + " " + progress.ToString(CultureInfo.InvariantCulture));
            if (!player.authenticated) { callback?.Invoke(false); return; }
            Dictionary<string, double> all = Read();
            double old;
            all[achievementID] = all.TryGetValue(achievementID, out old) ? Math.Max(old, Math.Min(progress, 100)) : Math.Min(progress, 100);
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllLines(FilePath, all.Select(a => a.Key + " " + a.Value.ToString(CultureInfo.InvariantCulture)));
            callback?.Invoke(true);
        }

        // Every achievement the game has (the online ids that XML/Achievments maps), at its kept progress.
        public void LoadAchievements(Action<IAchievement[]> callback)
        {
            Dictionary<string, double> kept = Read();
            IEnumerable<string> ids = XDocument.Parse(Resources.Load<TextAsset>("XML/Achievments").text).Descendants("Achievment").Select(a => (string)a.Attribute("GoogleId"));
            callback?.Invoke(player.authenticated ? ids.Select(id => (IAchievement)new Achievement { id = id, percentCompleted = kept.GetValueOrDefault(id) }).ToArray() : new IAchievement[0]);
        }

        /// <summary>
        /// The name and id are fixed, and sign-in always succeeds at once with no account chooser.
        /// Real Play Games sign-in goes through the device's Google account and can fail or be
        /// cancelled.
        /// </summary>
        class LocalPlayer : ILocalUser
        {
            public string userName { get { return "Local Player"; } }
            public string id { get { return "g01"; } }
            public bool authenticated { get; private set; }

            public void Authenticate(Action<bool> callback)
            {
                Console.WriteLine("[PlayGames] Authenticate");
                authenticated = true;
                callback?.Invoke(true);
            }
        }

        class Achievement : IAchievement
        {
            public string id { get; set; }
            public double percentCompleted { get; set; }
            public bool completed { get { return percentCompleted >= 100; } }
        }
    }

    public class EventsClient
    {
        public void IncrementEvent(string eventId, uint stepsToIncrement)
        {
            Console.WriteLine("[PlayGames] IncrementEvent " + eventId + " +" + stepsToIncrement);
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
