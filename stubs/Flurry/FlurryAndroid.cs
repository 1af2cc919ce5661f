// Stand-in for the Flurry analytics SDK: the Android-side settings.
using UnityEngine;

namespace Analytics
{
    public static class FlurryAndroid
    {
        public static void SetLogEnabled(bool enabled) { Debug.Log("Flurry log enabled: " + enabled); }
    }
}
