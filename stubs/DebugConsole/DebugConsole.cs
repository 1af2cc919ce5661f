// Stand-in for the in-game debug console: writes what it is given to standard output.
using System;
using UnityEngine;

public class DebugConsole : MonoBehaviour
{
    public static DebugConsole Instance { get; private set; }

    bool isOpen;
    public bool IsOpen { get { return isOpen; } set { isOpen = value; Console.WriteLine("DebugConsole: " + (value ? "open" : "closed")); } }

    void Awake() { Instance = this; }

    public void Close() { IsOpen = false; }

    public static void Log(string message, Color color) { Console.WriteLine("DebugConsole: " + message); }

    public static void LogError(object message) { Console.WriteLine("DebugConsole error: " + message); }
}
