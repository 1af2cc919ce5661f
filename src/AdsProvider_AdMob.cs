/*
 * Declares the AdMob provider type, adding nothing to AdsProviderBase.
 */
using UnityEngine;

#pragma warning disable 219

class AdsProvider_AdMob : AdsProviderBase
{
    public AdsProvider_AdMob()
    {
    }
}
