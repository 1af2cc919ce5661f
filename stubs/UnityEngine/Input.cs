// Stand-in for the Unity engine: Input and Touch, fed by EngineLoop (Tap, Drag); no key is ever down.

namespace UnityEngine
{
    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        internal static Vector3 m_mousePosition;
        internal static bool held, down, up;
        internal static Touch[] m_touches = new Touch[0];
        internal static void EndFrame()
        {
            down = up = false;
            if (m_touches.Length > 0 && m_touches[0].phase == TouchPhase.Ended) m_touches = new Touch[0];
        }
        internal static void Reset() { EndFrame(); held = false; m_touches = new Touch[0]; m_mousePosition = Vector3.zero; }

        public static Vector3 mousePosition { get { return m_mousePosition; } }
        /// <summary>
        /// Only button 0 exists here, fed by Tap and Drag.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
        public static int touchCount { get { return m_touches.Length; } }
        public static Touch[] touches { get { return (Touch[])m_touches.Clone(); } }
        public static Touch GetTouch(int index) { return m_touches[index]; }
        /// <summary>
        /// No key, axis or tilt is ever reported here, where Unity reads the device.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return false; }
        public static float GetAxisRaw(string axisName) { return 0f; }
        public static Vector3 acceleration { get { return Vector3.zero; } }
    }
}
