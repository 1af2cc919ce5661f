// Stand-in for the in-game debug console: writes what it is given to standard output.
using System;
using UnityEngine;

public class DebugConsole : MonoBehaviour
{
    public static DebugConsole Instance { get; private set; }

    public bool IsOpen { get; set; }

    void Awake() { Instance = this; }

    public void Close() { IsOpen = false; }

    public static void Log(string message, Color color) { Console.WriteLine("DebugConsole: " + message); }

    public static void LogError(object message) { Console.WriteLine("DebugConsole error: " + message); }
}
