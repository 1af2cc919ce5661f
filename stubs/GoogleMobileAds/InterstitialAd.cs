// Stand-in for AdMob (GoogleMobileAds.Api): an interstitial loads on the next frame, shows nothing and closes on the frame after.
using System;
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
            // A load always succeeds, so AdFailedToLoad is never raised, and Show never raises
            // AdLeftApplication. Real AdMob loads can fail for lack of fill or network.
            EngineLoop.Later(() => { if (AdLoaded != null) AdLoaded(this, EventArgs.Empty); });
        }

        public void Show()
        {
            Debug.Log("[AdMob] Show " + adUnitId + ": closed");
            EngineLoop.Later(() => { if (AdClosed != null) AdClosed(this, EventArgs.Empty); });
        }

        public void Destroy() { Debug.Log("[AdMob] Destroy " + adUnitId); }
    }
}
