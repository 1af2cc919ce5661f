// Stand-in for Unity Ads (UnityEngine.Advertisements): shows nothing and reports every ad as watched to the end.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        static bool isInitialized;

        public static void Initialize(string gameId, bool testMode)
        {
            Console.WriteLine("[UnityAds] Initialize " + gameId + (testMode ? " (test mode)" : ""));
            isInitialized = true;
        }

        public static bool IsReady(string placementId)
        {
            return isInitialized;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            Console.WriteLine("[UnityAds] Show " + (placementId ?? "default placement") + ": Finished");
            // Show always reports Finished here at once; Unity Ads can also report Skipped or
            // Failed.
            if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Finished);
        }
    }
}
