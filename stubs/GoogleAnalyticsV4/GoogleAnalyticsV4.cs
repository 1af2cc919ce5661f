// Stand-in for Google Analytics v4 for Unity: the tracker component; each hit is logged on one line, nothing is sent.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public enum DebugMode { ERROR, WARNING, INFO, VERBOSE }

    public string androidTrackingCode, IOSTrackingCode, otherTrackingCode;
    public string productName, bundleIdentifier, bundleVersion;
    public DebugMode logLevel;
    public bool enableAdId;
    protected bool initialized;

    protected void Awake() { InitializeTracker(); }

    protected void InitializeTracker()
    {
        if (initialized) return;
        initialized = true;
        // It always shows the Android code and ignores logLevel, whereas the real tracker uses the
        // code for its platform.
        Debug.Log("GA tracker: " + androidTrackingCode + " " + productName + " " + bundleIdentifier + " " + bundleVersion);
    }

    public void StartSession() { Debug.Log("GA session start"); }

    public void LogEvent(EventHitBuilder builder) { Debug.Log("GA event: " + builder); }

    public void LogScreen(AppViewHitBuilder builder) { Debug.Log("GA screen: " + builder); }

    public void LogItem(ItemHitBuilder builder) { Debug.Log("GA item: " + builder); }

    public void LogTransaction(TransactionHitBuilder builder) { Debug.Log("GA transaction: " + builder); }
}
