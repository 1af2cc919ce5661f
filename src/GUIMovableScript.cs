/*
 * Slides a target object between a hidden and a shown anchor transform with HOTween, driven by
 * window and element events from EventManager. Show and Hide start a tween and set the transition
 * flag, and the tween completion callbacks clear it, update the shown state and notify
 * EventManager. A show request for a different element that arrives during a transition is queued
 * and run once the hide finishes. Orientation changes rescale the target and work out its shown
 * state again from the nearest anchor.
 */
using UnityEngine;
using Holoville.HOTween;

[ExecuteInEditMode]
public class GUIMovableScript : MonoBehaviour
{
	public GameObject targetObject;//Обьект который двигаем
	public GameObject defaultObject;
	public GameObject anotherObject;
	public string windowName;
	public bool objectIsAboutToShow;
	private Vector3 baseScale;

    public bool reactOnHideAll = true;
    public bool objectShowed = true;
    public bool isScalable = true;

	public Transform positionHide;//Позиция сокрытого состояния
	public Transform positionShow;//Позиция показаного состояния
	public EaseType easeType_show = EaseType.EaseInOutBack;
	public EaseType easeType_hide = EaseType.EaseInBack;
	public float delayShow = 0;
	public float delayHide = 0;
	public float durationShow = 0.7f;
	public float durationHide = 0.5f;
	TweenParms paramShow;
	TweenParms paramHide;
	/// <summary>
	/// Static and shared by every instance; the WindowMain instance sets it when its show or hide
	/// tween finishes.
	/// </summary>
	public static bool windowMainIsShow = false;

	/// <summary>
	/// Element shown by the last immediate show; new requests are compared with it to decide
	/// whether to queue them.
	/// </summary>
	private string currentElementsShowName = string.Empty;
	/// <summary>
	/// Element name queued for a later show; Show clears it after announcing it.
	/// </summary>
	private string elementsShowName = string.Empty;
	private string elementsHideName = "empty";

	private bool duringTransition = false;
	public bool DuringTransition
	{
		get { return duringTransition; }
	}
	/// <summary>
	/// Set when a show request has to wait for the running transition; FinishTransitionHide
	/// consumes it.
	/// </summary>
	private bool showAfterHide = false;
    private string currentScene = string.Empty;
	
	void Awake()
	{
        if (targetObject != null)
        {
		    // The base scale is fixed at one rather than read from the target, so orientation
		    // scaling always starts from unit size.
		    baseScale = Vector3.one;

            SetStartPosition();

            EventManager.onShowGUIWindow += EventManager_onShowGUIWindow;
            EventManager.onHideGUIWindow += EventManager_onHideGUIWindow;
            EventManager.onShowGUIElement += EventManager_onShowGUIElement;
            EventManager.onHideGUIElement += EventManager_onHideGUIElement;
            EventManager.actionGUIWindow += EventManager_actionGUIWindow;
		    EventManager.onScreenOrientationChange += EventManager_onScreenOrientationChange;
		
		    if (OrientationManager.Instance != null)
		    {
		    	EventManager_onScreenOrientationChange(OrientationManager.Instance.CurrentOrientation);
		    }
        }
	}

    void Update()
    {
        // currentScene starts empty, so this also runs on the first frame, and it reapplies the
        // orientation layout whenever the loaded scene name changes.
        if (currentScene != Application.loadedLevelName)
        {
            currentScene = Application.loadedLevelName;

            if (OrientationManager.Instance != null)
            {
                EventManager_onScreenOrientationChange(OrientationManager.Instance.CurrentOrientation);
            }
        }
    }
	
	void EventManager_actionGUIWindow (string name)
	{
		// Toggles between shown and hidden; requests that arrive while a tween runs are dropped.
		if (name.Equals(windowName) && !duringTransition)
		{
			if (objectShowed)
			{
				Hide ();
			} else {
                Show(string.Empty);
			}
		}
	}

	void EventManager_onHideGUIElement (string elementName)
	{
		if (elementName.Equals (windowName)) {
			Hide ();
		} else if (elementName.Equals ("ALL") && reactOnHideAll) {
			Hide ();
		} 
	}

	void EventManager_onShowGUIElement (string elementName)
	{
		if (elementName.Equals (windowName)) {
			// Shows with any element name that a window request queued during a transition; Show
			// then clears that name.
			Show (elementsShowName);
		}
	}

	void EventManager_onHideGUIWindow (string element, string elementName)
	{
        elementsHideName = elementName;

		if (element.Equals (windowName)) {
			Hide ();
		} else if (element.Equals ("ALL") && reactOnHideAll) {
			Hide ();
		}
	}
	
	void EventManager_onShowGUIWindow (string element, string elementName, bool showAnother)
	{
        elementsHideName = elementName;

        // If the open-window flag is set, the windows named WindowMain and WindowSmall are hidden
        // first; these events reach every instance, this one included.
        if (TouchManager.isVisibleWindow)
        {
            EventManager.Instance.OnHideGUIWindow("WindowMain", string.Empty);
            EventManager.Instance.OnHideGUIWindow("WindowSmall", string.Empty);

            TouchManager.isVisibleWindow = false;
        }

        if (element.Equals(windowName))
        {
			EventManager.Instance.OnHideGUIElement("QuickMenuElements");

			// When idle, the window shows at once. Otherwise, a request for a different element
			// than the current one is queued and replayed by FinishTransitionHide.
			if (!duringTransition && !showAfterHide) {
                Show (elementName);

                currentElementsShowName = elementName;
            } else {
				if (currentElementsShowName != elementName)
				{
					showAfterHide = true;

					elementsShowName = elementName;
				}
            }
        }

		// This swap runs for every instance that has a default object, whatever window was named,
		// so anotherObject must then be set too.
		if (showAnother)
		{
			if (defaultObject != null)
			{
				defaultObject.SetActive (false);
				anotherObject.SetActive (true);
			}
		} else {
			if (defaultObject != null)
			{
				defaultObject.SetActive (true);
				anotherObject.SetActive (false);
			}
		}
	}

    void EventManager_onScreenOrientationChange(ScreenOrientation orientation)
    {
		GameObject guiCameraObject = GameObject.FindGameObjectWithTag ("GUICamera");
		
		Camera guiCamera = null;
		
		if (guiCameraObject != null)
		{
			guiCamera = guiCameraObject.GetComponent<Camera>();
		} else {
			guiCamera = Camera.main;
		}

        // In LandscapeLeft, WindowMain is recentred slightly lower and enlarged to 1.35. Other
        // windows scale x and y by the camera aspect, for example 1.78 on a 16:9 screen. Other
        // orientations leave the scale as it is.
        if (isScalable)
        {
            if (windowName.Equals("WindowMain"))
            {
                if (orientation == ScreenOrientation.Portrait)
                {
                    gameObject.transform.localPosition = new Vector3(0, 0, transform.localPosition.z);
                    targetObject.transform.localScale = baseScale;
                }
                else if (orientation == ScreenOrientation.LandscapeLeft)
                {
                    gameObject.transform.localPosition = new Vector3(0, -0.3f, transform.localPosition.z);
                    targetObject.transform.localScale = new Vector3(1.35f, 1.35f, baseScale.z);
                }
            }
            else
            {
                if (orientation == ScreenOrientation.Portrait)
                {
                    targetObject.transform.localScale = baseScale;
                }
                else if (orientation == ScreenOrientation.LandscapeLeft)
                {
                    targetObject.transform.localScale = new Vector3(baseScale.x * guiCamera.aspect, baseScale.y * guiCamera.aspect, baseScale.z);
                }
            }
        }

        SetStartPosition();
    }

	void OnDestroy ()
	{
		EventManager.onShowGUIWindow -= EventManager_onShowGUIWindow;
		EventManager.onHideGUIWindow -= EventManager_onHideGUIWindow;
		EventManager.onShowGUIElement -= EventManager_onShowGUIElement;
		EventManager.onHideGUIElement -= EventManager_onHideGUIElement;
		EventManager.actionGUIWindow -= EventManager_actionGUIWindow;
		EventManager.onScreenOrientationChange -= EventManager_onScreenOrientationChange;
	}

   	public void OnHideGUIElement(string guiElement)
	{
		if (guiElement.Equals (windowName)) {
			Hide ();
		} else if (guiElement.Equals ("ALL") && reactOnHideAll) {
			Hide ();
		} 
	} 

	public void FinishTransitionShow()
    {
        // The tween moved x and y with the shown z that Show had already set; this pins z to the
        // shown anchor again.
        Vector3 position = targetObject.transform.localPosition;
        position.z = positionShow.localPosition.z;
        targetObject.transform.localPosition = position;

        if (windowName != null)

        {
            EventManager.Instance.OnFinishTransitionGUIElement(windowName, "show");
        }
		// This name is non-empty here only if a different element was requested while the show
		// tween ran. It is announced so that element's parts become visible. Names of one
		// character are ignored, as in Show.
		if (elementsShowName.Length > 1)
		{
        	EventManager.Instance.OnShowGUIWindowElement (elementsShowName);
		}

		duringTransition = false;

		objectShowed = true;

		objectIsAboutToShow = false;
        
        TouchManager.isVisibleWindow = true;

		if (windowName.Equals ("WindowMain")) {
			windowMainIsShow = true;
        }
	}
	
	public void FinishTransitionHide()
    {
		// Clearing the current name lets the next request for the same element show it again.
		currentElementsShowName = string.Empty;

        if (windowName != null)
        {
            EventManager.Instance.OnFinishTransitionGUIElement(windowName, "hide");
        }

		duringTransition = false;

		objectShowed = false;

		// Replays a show that was queued during a transition, using the element name stored with
		// it.
		if (showAfterHide) {
			showAfterHide = false;

			Show (elementsShowName);
		}

        TouchManager.isVisibleWindow = true;

		if (windowName.Equals ("WindowMain")) {
			windowMainIsShow = false;
        }

        Vector3 position = targetObject.transform.localPosition;
        position.z = positionHide.localPosition.z;
        targetObject.transform.localPosition = position;
    }

	void Show(string elementName)
    {
		if (!objectShowed && targetObject != null) {
            objectIsAboutToShow = true;

            // Hides every GUIShowHideScript part under the target first, so the element event
            // below reveals only the requested part.
            GUIShowHideScript[] parts = targetObject.GetComponentsInChildren<GUIShowHideScript>();

            foreach (GUIShowHideScript part in parts)
            {
                part.SetEnableRender(false);
            }

			if (elementName.Length > 1)
			{
				EventManager.Instance.OnShowGUIWindowElement (elementName);
			}

            //Start/Stop sound
            elementsShowName = string.Empty;

            // Only objects whose name starts with Window play sounds, and in the island_1 scene
            // they also pause or resume the bomb.
            if (gameObject.name.StartsWith("Window"))
            {
                SoundManager.Instance.PlayOneSound("show");

                if (Application.loadedLevelName == "island_1" )
                {
                    EventManager.Instance.OnBombPause(true);
                }
            }
			
			duringTransition = true;

            Vector3 position = targetObject.transform.localPosition;
            // z jumps to the shown depth before the move, and the tween then animates the local
            // position to the shown anchor.
            position.z = positionShow.localPosition.z;
            targetObject.transform.localPosition = position;

            Vector3 nextPosition = positionShow.localPosition;

			paramShow = new TweenParms().Prop ("localPosition", nextPosition).Ease (easeType_show).Delay (delayShow).OnComplete (FinishTransitionShow);
			HOTween.To (targetObject.transform, durationShow, paramShow);
		}
	}
	
	void Hide()
    {
		if (objectShowed && targetObject != null)
        {
			if (gameObject.name.StartsWith("Window"))
            {
                SoundManager.Instance.PlayOneSound("hide");

                if (Application.loadedLevelName == "island_1" )
                {
                    EventManager.Instance.OnBombPause(false);
                }
            }

			duringTransition = true;

            // The hide tween keeps the shown z during the motion; FinishTransitionHide sets the
            // hidden z once it ends.
            Vector3 nextPosition = positionHide.localPosition;
            nextPosition.z = positionShow.localPosition.z;

			paramHide = new TweenParms().Prop ("localPosition", nextPosition).Ease (easeType_hide).Delay (delayHide).OnComplete (FinishTransitionHide);
			HOTween.To (targetObject.transform, durationHide, paramHide);            
        }
    }

    void SetStartPosition()
    {
        objectShowed = IsObjectShowed();

        // Vector3.Equals is exact, so a target sitting between the anchors, for example mid-tween,
        // keeps its position and only objectShowed is updated.
        if (targetObject.transform.localPosition.Equals(positionShow.localPosition) || targetObject.transform.localPosition.Equals(positionHide.localPosition))
        {
            if (objectShowed)
            {
                targetObject.transform.localPosition = positionShow.localPosition;
            }
            else
            {
                targetObject.transform.localPosition = positionHide.localPosition;
            }
        }
    }

    bool IsObjectShowed()
    {
        // Shown means closer to the show anchor. For example, show at (0,0,0), hide at (0,10,0)
        // and target at (0,3,0) give 3 < 7, so the target counts as shown. A tie counts as hidden.
        return Vector3.Distance(positionShow.localPosition, targetObject.transform.localPosition) < Vector3.Distance(positionHide.localPosition, targetObject.transform.localPosition);
    }
}
