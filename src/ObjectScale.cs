/*
 * Rescales its object by one factor in portrait and another in landscape, both relative to the
 * scale it had at Start. Start works out the two target scales and applies one of them from the
 * screen ratio. Later orientation events from EventManager apply the matching scale again. After
 * each change a named scale event is raised, if eventName is set.
 */
using UnityEngine;

public class ObjectScale : MonoBehaviour {
	
	public string eventName;
	public float portraitScale;
	public float landscapeScale;
	
	private Vector3 rememberedScale;
	private Vector3 newPortraitScale;
	private Vector3 newLandscapeScale;
	
	private bool duringTranslation = false;
	private bool initialized = false;
	
	public bool DuringTranslation{
		get{ return duringTranslation; }
	}
	
	public bool Initialized{
		
		get{ return initialized; }
		
	}
	
	void Awake(){
		EventManager.onScreenOrientationChange += OnScreenOrientationChange;
	}
	
	// Use this for initialization
	void Start () {
		CalculateScales();
		CheckStartRatio();
		
		initialized = true;		
	}
		
	void OnDestroy(){
		EventManager.onScreenOrientationChange -= OnScreenOrientationChange;
	}
	
	
	// Update is called once per frame
	void Update () {
				
	}
	
	//--- functions
	private void CalculateScales(){
		
		// The scale is taken only once, so later changes do not compound; for example, a base of 2
		// with portraitScale 0.5 always gives 1.
		rememberedScale = gameObject.transform.localScale;
		
		newPortraitScale = new Vector3(rememberedScale.x * portraitScale, rememberedScale.y * portraitScale, rememberedScale.z * portraitScale);
		newLandscapeScale = new Vector3(rememberedScale.x * landscapeScale, rememberedScale.y * landscapeScale, rememberedScale.z * landscapeScale);
		
	}
	
	private void CheckStartRatio(){
		
		float ratio = (float)Screen.width / (float)Screen.height;
		
		// A square screen counts as landscape, and 1920 by 1080 gives 1.78, also landscape.
		if(ratio >= 1f)
			SetScale(ScreenOrientation.LandscapeLeft);
		else
			SetScale(ScreenOrientation.Portrait);
	}
	
	//--- callbacks
	private void OnScreenOrientationChange(ScreenOrientation orientation){
		duringTranslation = true;
		SetScale(orientation);
	}
	
	private void SetScale(ScreenOrientation orientation){
		// Orientations other than these two leave the scale as it is, but the event below is still
		// raised.
		switch(orientation){
				case ScreenOrientation.Portrait:
					transform.localScale = newPortraitScale;
					break;
				case ScreenOrientation.LandscapeLeft:
					transform.localScale = newLandscapeScale;
					break;
				}
				
		//--- inform objects that we finish
		if(eventName != null && eventName != string.Empty){
			EventManager.Instance.OnObjectScaleChange(eventName, string.Empty);
		}
		
		duringTranslation = false;		
	}
	
	
}
