// Stand-in for the Unity engine: Social and UnityEngine.SocialPlatforms. The default platform has no signed-in user; a plugin may set Social.Active.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface IAchievement
    {
        string id { get; set; }
        double percentCompleted { get; set; }
        bool completed { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void LoadAchievements(Action<IAchievement[]> callback);
    }

    internal sealed class LocalPlatform : ISocialPlatform, ILocalUser
    {
        public ILocalUser localUser { get { return this; } }
        public string userName { get { return "Local"; } }
        public string id { get { return "0"; } }
        public bool authenticated { get { return false; } }
        /// <summary>
        /// Sign-in always fails in this stub, whereas Unity's built-in Local platform marks its
        /// user authenticated and calls back with true.
        /// </summary>
        public void Authenticate(Action<bool> callback) { Debug.Log("Social: Authenticate (no sign-in in the stand-in)"); callback?.Invoke(false); }
        public void ReportProgress(string achievementID, double progress, Action<bool> callback) { Debug.Log("Social: ReportProgress " + achievementID + " " + progress); callback?.Invoke(false); }
        public void LoadAchievements(Action<IAchievement[]> callback) { callback?.Invoke(new IAchievement[0]); }
    }
}

namespace UnityEngine
{
    using UnityEngine.SocialPlatforms;

    public static class Social
    {
        public static ISocialPlatform Active { get; set; } = new LocalPlatform();
        public static ILocalUser localUser { get { return Active.localUser; } }
        public static void LoadAchievements(Action<IAchievement[]> callback) { Active.LoadAchievements(callback); }
    }
}
