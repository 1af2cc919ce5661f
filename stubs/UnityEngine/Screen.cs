// Stand-in for the Unity engine: Screen (size from GAME_SCREEN, e.g. "720x1280", the default).
using System;

namespace UnityEngine
{
    public static class Screen
    {
        static int w, h;
        static void Read()
        {
            if (w > 0) return;
            string[] p = (Environment.GetEnvironmentVariable("GAME_SCREEN") ?? "720x1280").Split('x');
            if (p.Length != 2 || !int.TryParse(p[0], out w) || !int.TryParse(p[1], out h)) { w = 720; h = 1280; }
        }
        internal static void Turn()
        {
            Read();
            int t = w; w = h; h = t;
        }
        internal static void Reset() { w = h = 0; }
        public static int width { get { Read(); return w; } }
        public static int height { get { Read(); return h; } }
        /// <summary>
        /// Fixed at 320 here; Unity reports the device's real dpi.
        /// </summary>
        public static float dpi { get { return 320f; } }
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}
