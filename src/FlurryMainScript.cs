/*
 * Starts a Flurry analytics session on scene start with platform keys from the inspector, and sets
 * a user ID.
 */
using UnityEngine;

public class FlurryMainScript : MonoBehaviour
{
	public string iOSApiKey;
	public string androidApiKey;
	
	void Start ()
	{
		Analytics.FlurryAndroid.SetLogEnabled(true);
		Analytics.MonoSingleton<Analytics.Flurry>.Instance.StartSession(iOSApiKey, androidApiKey);
		Analytics.MonoSingleton<Analytics.Flurry>.Instance.LogUserID("Test Player");
	}
}
