/*
 * Subclasses GoogleAnalyticsV4 to expose tracker setup publicly and to gate Awake.
 */
using UnityEngine;

public class GoogleAnalyticsV4LORLEZA : GoogleAnalyticsV4 
{

    public void InitialiseTrackerPublic()
    {
        InitializeTracker();
    }
    /// <summary>
    /// Runs the base Awake only after initialized is set.
    /// </summary>
    private void Awake()
    {
        if (!initialized)
            return;
        base.Awake();
    }
}
