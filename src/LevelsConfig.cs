/*
 * Holds the compatibility id and version of the level pack in use. It also holds a flag, never
 * written to XML, that chooses bundled Resources levels over downloaded ones.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
public class LevelsConfig
{
    [XmlAttribute]
    public int CurrentVersion { get; set; }

    [XmlAttribute]
    public int ComatibilityId { get; set; }

    private bool useLevelsFromResources;

    [XmlIgnore]
    public bool UseLevelsFromResources
    {
        get
        {
            // In debug or editor builds, choosing the Release level set forces bundled levels
            // whatever the stored flag says.
            if (Debug.isDebugBuild || Application.isEditor)
            {
                if (DevOptions.currentLevelsSet == DevOptions.LevelsSet.Release)
                    return true;
            }

            return useLevelsFromResources;
        }

        set
        {
            useLevelsFromResources = value;
        }
    }
}
