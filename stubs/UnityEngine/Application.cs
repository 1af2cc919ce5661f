// Stand-in for the Unity engine: Application (scene loading through EngineLoop, folders from GAME_DATA_DIR).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        static LogCallback registered;
        [ThreadStatic] static bool inLog;
        internal static void OnLog(string condition, string stackTrace, LogType type)
        {
            if (inLog) return;
            inLog = true;
            try { registered?.Invoke(condition, stackTrace, type); }
            finally { inLog = false; }
        }
        public static void RegisterLogCallback(LogCallback handler) { registered = handler; }
        internal static void Reset() { registered = null; loadedLevelName = ""; loadedLevel = 0; }

        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        /// <summary>
        /// platform is always Android here, whatever the host, unlike Unity, which reports the
        /// running platform.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static string loadedLevelName { get; internal set; } = "";
        public static int loadedLevel { get; internal set; }

        internal static string DataDir
        {
            get
            {
                string d = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                return Path.GetFullPath(string.IsNullOrEmpty(d) ? "gamedata" : d);
            }
        }
        public static string persistentDataPath { get { return Directory.CreateDirectory(Path.Combine(DataDir, "persistent")).FullName; } }

        public static void LoadLevel(string name) { EngineLoop.QueueLoad(name, -1, null); }
        public static void LoadLevel(int index) { EngineLoop.QueueLoad(null, index, null); }
        public static AsyncOperation LoadLevelAsync(string name) { var op = new AsyncOperation(); EngineLoop.QueueLoad(name, -1, op); return op; }

        /// <summary>
        /// OpenURL only logs here; Unity opens the address.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
        /// <summary>
        /// Finishes at once with no prompt here.
        /// </summary>
        public static AsyncOperation RequestUserAuthorization(UserAuthorization mode) { return new AsyncOperation { m_isDone = true }; }
    }
}
