// Stand-in for the Unity engine: its plain enums.
namespace UnityEngine
{
    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }
    /// <summary>
    /// Holds only some of Unity's platforms.
    /// </summary>
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum Space { World = 0, Self = 1 }
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum AudioRolloffMode { Logarithmic, Linear, Custom }
    public enum UserAuthorization { WebCam = 1, Microphone = 2 }
}
