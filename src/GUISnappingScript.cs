/*
 * Pins its object to a screen edge or corner chosen by snapping, offset by half the size of its
 * renderers so the object's edge sits on the screen edge. The position is recomputed on Awake, on
 * Start, on every orientation change and whenever the loaded scene name changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUISnappingScript : MonoBehaviour
{
	public Snapping snapping = Snapping.Custom;
	private Vector3 combineBounds;
	/// <summary>
	/// Renderers measured for the size; when the list is empty, all child sprite renderers are used
	/// instead.
	/// </summary>
	public List<GameObject> rendererList;
    private string currentScene = string.Empty;
	
	// Use this for initialization
	void Awake ()
	{
		CheckSnapping ();

		EventManager.onScreenOrientationChange += EventManager_onScreenOrientationChange;
	}

	void OnDestroy ()
	{
		EventManager.onScreenOrientationChange -= EventManager_onScreenOrientationChange;
	}

	void EventManager_onScreenOrientationChange (ScreenOrientation orientation)
	{
		CheckSnapping ();
	}

    void Start()
    {
        CheckSnapping();
    }

    void Update()
    {
        if (currentScene != Application.loadedLevelName)
        {
            currentScene = Application.loadedLevelName;

            CheckSnapping();
        }
    }

    public void CheckSnapping()
    {
        combineBounds = GetRenderSize();

		GameObject guiCameraObject = GameObject.FindGameObjectWithTag ("GUICamera");
		
		Camera guiCamera = null;
		
		if (guiCameraObject != null)
		{
			guiCamera = guiCameraObject.GetComponent<Camera>();
		} else {
			guiCamera = Camera.main;
		}

        // The top-right screen corner in world space. Its negation serves as the bottom-left
        // corner, which holds only when the camera is centred on the origin. Results are written
        // to localPosition, so the parent's offset and scale also count.
        Vector3 range = guiCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
        Vector3 position = transform.localPosition;
            

        if (snapping.Equals(Snapping.Left) || snapping.Equals(Snapping.LeftBottom) || snapping.Equals(Snapping.LeftTop))
        {
            // For example, range.x of 5 and a width of 2 give x = -4, which puts the left edge at
            // -5.
            position.x = -range.x + combineBounds.x / 2;
        } else if (snapping.Equals(Snapping.Right) || snapping.Equals(Snapping.RightBottom) || snapping.Equals(Snapping.RightTop)) {
            position.x = range.x - combineBounds.x / 2;
        } else if (snapping.Equals(Snapping.Bottom) || snapping.Equals(Snapping.Center) || snapping.Equals(Snapping.Top)) {
            position.x = 0;
        }
           
        if (snapping.Equals(Snapping.LeftTop) || snapping.Equals(Snapping.Top) || snapping.Equals(Snapping.RightTop))
        {
			position.y = range.y - combineBounds.y / 2;
        } else if (snapping.Equals(Snapping.LeftBottom) || snapping.Equals(Snapping.Bottom) || snapping.Equals(Snapping.RightBottom)) {
            position.y = -range.y + combineBounds.y / 2;
        } else if (snapping.Equals(Snapping.Left) || snapping.Equals(Snapping.Center) || snapping.Equals(Snapping.Right)) {
            position.y = 0;
        }

        // OnlyLeft and OnlyRight match none of the groups above and keep the current y. Custom
        // matches nothing, so its position stays unchanged.
        if (snapping.Equals(Snapping.OnlyLeft)) {
			position.x = -range.x + combineBounds.x / 2;
            position.y = transform.localPosition.y;
        } else if (snapping.Equals(Snapping.OnlyRight)) {
            position.x = range.x - combineBounds.x / 2;
            position.y = transform.localPosition.y;
        }

        transform.localPosition = position;
    }

    private Vector3 GetRenderSize()
    {
        Vector3 localCombineBounds = Vector3.zero;

        // Takes the largest width and the largest height separately, not the union of the bounds;
        // for example, sizes (2,1) and (1,3) give (2,3). The bounds are in world space. Objects
        // without a renderer are skipped, and with no renderers the size is zero, so the object's
        // centre lands on the edge.
        if (rendererList.Count > 0)
        {            
            foreach (GameObject elementRender in rendererList)
            {
                if (elementRender.renderer != null)
                {
                    if (elementRender.renderer.bounds.size.x > localCombineBounds.x)
                    {
                        localCombineBounds.x = elementRender.renderer.bounds.size.x;
                    }
                        
                    if (elementRender.renderer.bounds.size.y > localCombineBounds.y)
                    {
                        localCombineBounds.y = elementRender.renderer.bounds.size.y;
                    }
                }
            }
        } else {
            SpriteRenderer[] allRenders = GetComponentsInChildren<SpriteRenderer>();
        
            foreach (SpriteRenderer elementRender in allRenders)
            {
                if (elementRender.bounds.size.x > localCombineBounds.x)
                {
                    localCombineBounds.x = elementRender.bounds.size.x;
                }

                if (elementRender.bounds.size.y > localCombineBounds.y)
                {
                    localCombineBounds.y = elementRender.bounds.size.y;
                }
            }
        }

        return localCombineBounds;
    }
}
