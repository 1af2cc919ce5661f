/*
 * Declares the Unity Ads provider type, adding nothing to AdsProviderBase.
 */
using UnityEngine;
using UnityEngine.Advertisements;

#pragma warning disable 219

class AdsProvider_UnityAds : AdsProviderBase
{
    public AdsProvider_UnityAds()
    {
    }
}
