/*
 * Rescales its transform for screen orientation: portrait restores the starting scale, and
 * LandscapeLeft multiplies x and y by the main camera aspect.
 */
using UnityEngine;

public class GUIScale : MonoBehaviour
{
	private Vector3 baseScale;

	void Start ()
	{
		baseScale = transform.localScale;

		EventManager.onScreenOrientationChange += EventManager_onScreenOrientationChange;

		// Applied once at start, so the object matches the orientation that is current when it
		// appears.
		EventManager_onScreenOrientationChange (OrientationManager.Instance.CurrentOrientation);
	}

	void OnDestroy ()
	{
		EventManager.onScreenOrientationChange -= EventManager_onScreenOrientationChange;
	}

	void EventManager_onScreenOrientationChange (ScreenOrientation orientation)
	{
		if (orientation == ScreenOrientation.Portrait)
		{
			transform.localScale = baseScale;
		} else if (orientation == ScreenOrientation.LandscapeLeft) {
			transform.localScale = new Vector3 (baseScale.x * Camera.main.aspect, baseScale.y * Camera.main.aspect, baseScale.z);
		}
	}
}
