// Stand-in for the device-info native plugin wrapper: the plain values of a headless device, no native calls.
using UnityEngine;

public static class LORLEZAExternalPluginsWrapper
{
    public enum InfoType { BUNDLE_VERSION, MANUFACTURER, BRAND, MODEL, PRODUCT, DEVICE, RELEASE, SDK_INT, BUNDLE_ID }

    public enum AccountType { GOOGLE }

    public static void Init() { Debug.Log("LORLEZAExternalPluginsWrapper: Init"); }

    public static string GetInfo(InfoType type, bool refresh = false)
    {
        switch (type)
        {
            case InfoType.BUNDLE_VERSION: return "20.126";
            case InfoType.RELEASE:
            case InfoType.SDK_INT: return "0";
            default: return "headless";
        }
    }

    // No SIM: empty mobile network and country codes.
    public static string GetMNC() { return string.Empty; }

    public static string GetMMC() { return string.Empty; }
}
