/*
 * Tracks the screen aspect ratio, rounded to one decimal, through one persistent instance, and
 * reports landscape or portrait to EventManager at startup and whenever the rounded ratio changes.
 */
using UnityEngine;

public class OrientationManager : MonoBehaviour {

	private static OrientationManager instance = null;
	public static OrientationManager Instance {
		get{return instance;}
	}


	float currentScreenAspect;
	ScreenOrientation currentOrientation;


	public float CurrentScreenAspect {
		get{return currentScreenAspect;}
	}
	public ScreenOrientation CurrentOrientation {
		get{return currentOrientation;}
	}
	



	void Awake ()
	{
		//singleton
		if (instance!=null & instance != this)
		{
			Destroy(gameObject);
			return;
		}
		else
		{
			instance = this;
		}
		
		DontDestroyOnLoad(gameObject);
		

		float aspect = (float)Screen.width/(float)Screen.height;
		// For example 1920 by 1080 gives 1.777, which rounds to 1.8; resizes that keep the same
		// rounded value trigger nothing.
		currentScreenAspect=Mathf.Round(aspect * 10f) / 10f;

		CheckOrientation();
	}

	void Update ()
	{
		float aspect = (float)Screen.width/(float)Screen.height;
		aspect=Mathf.Round(aspect * 10f) / 10f;

		if(currentScreenAspect!=aspect)
		{
			CheckOrientation();
		}


	}

	void CheckOrientation()
	{
		float aspect = (float)Screen.width/(float)Screen.height;
		currentScreenAspect=Mathf.Round(aspect * 10f) / 10f;

		// A square screen counts as landscape. The event fires on every rounded aspect change,
		// even when the orientation stays the same.
		if(currentScreenAspect >=1f)
		{            
			currentOrientation=ScreenOrientation.LandscapeLeft;
			EventManager.Instance.OnScreenOrientationChange(currentOrientation);
		}
		else
		{
			currentOrientation=ScreenOrientation.Portrait;
			EventManager.Instance.OnScreenOrientationChange(currentOrientation);
		}
	}

}
