// Stand-in for the Unity engine: SystemInfo, GUI/GUIStyle (no drawing), TouchScreenKeyboard (typed into by the start) and WebCamTexture (one camera whose frames are blank).
using System;

namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return "stand-in-device"; } }
        public static string operatingSystem { get { return "Android OS (stand-in)"; } }
    }

    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public class GUIStyleState
    {
        public Color textColor = new Color(0, 0, 0);
    }

    public class GUIStyle
    {
        public FontStyle fontStyle;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        public static void Label(Rect position, string text, GUIStyle style) { }
    }

    public class TouchScreenKeyboard
    {
        // The keyboard last opened: the start's typed text goes to it.
        internal static TouchScreenKeyboard open;
        public string text = "";

        public static TouchScreenKeyboard Open(string text)
        {
            return open = new TouchScreenKeyboard { text = text ?? "" };
        }
    }

    public struct WebCamDevice
    {
        public string name { get; internal set; }
    }

    public sealed class WebCamTexture : Texture
    {
        public static WebCamDevice[] devices { get { return new[] { new WebCamDevice { name = "Camera" } }; } }
        public int videoRotationAngle { get { return 0; } }
        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight) { width = requestedWidth; height = requestedHeight; }
        public void Play() { }
        public void Stop() { }
        public Color32[] GetPixels32() { return new Color32[width * height]; }
    }
}
