// Stand-in for the Unity engine: Time, advanced by EngineLoop in fixed frames of EngineLoop.FrameTime.
namespace UnityEngine
{
    public static class Time
    {
        internal static float m_time, m_unscaledTime;
        internal static int m_frameCount;
        public static float timeScale = 1f;
        public static float deltaTime { get { return EngineLoop.FrameTime * timeScale; } }
        public static float time { get { return m_time; } }
        public static float realtimeSinceStartup { get { return m_unscaledTime; } }
    }
}
