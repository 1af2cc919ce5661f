using UnityEngine;

#pragma warning disable 219

/// <summary>
/// Declares the Vungle provider type, adding nothing to AdsProviderBase.
/// </summary>
class AdsProvider_Vungle : AdsProviderBase
{
    public AdsProvider_Vungle()
    {
    }
}
