/*
 * Declares the Adsorb provider type, adding nothing to AdsProviderBase.
 */
using UnityEngine;

#pragma warning disable 219

class AdsProvider_Adsorb : AdsProviderBase
{
    public AdsProvider_Adsorb()
    {
    }
}
