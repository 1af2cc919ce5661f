// Stand-in for AdMob (GoogleMobileAds.Api): an interstitial loads on the next frame, shows nothing and closes on the frame after.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
    }

    public class InterstitialAd
    {
        readonly string adUnitId;

        public event EventHandler<EventArgs> AdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
        public event EventHandler<EventArgs> AdClosed;
        public event EventHandler<EventArgs> AdLeftApplication;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request)
        {
            Debug.Log("[AdMob] LoadAd " + adUnitId);
            AdMobStandInFrames.Later(() => { if (AdLoaded != null) AdLoaded(this, EventArgs.Empty); });
        }

        public void Show()
        {
            Debug.Log("[AdMob] Show " + adUnitId + ": closed");
            AdMobStandInFrames.Later(() => { if (AdClosed != null) AdClosed(this, EventArgs.Empty); });
        }

        public void Destroy() { Debug.Log("[AdMob] Destroy " + adUnitId); }
    }

    // Runs the ad's events on a later frame, as the SDK does.
    class AdMobStandInFrames : MonoBehaviour
    {
        static AdMobStandInFrames runner;
        static readonly Queue<Action> queue = new Queue<Action>();

        internal static void Later(Action action)
        {
            if (runner == null)
            {
                GameObject go = new GameObject("AdMobStandIn");
                DontDestroyOnLoad(go);
                runner = go.AddComponent<AdMobStandInFrames>();
            }
            queue.Enqueue(action);
        }

        void Update()
        {
            for (int n = queue.Count; n > 0; n--) queue.Dequeue()();
        }
    }
}
