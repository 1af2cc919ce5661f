/*
 * Sets the main camera's orthographic size from the current orientation, in Awake and after every
 * orientation change. Each update then sends a size change event for MovableCamera.
 */
using UnityEngine;
using System;

#pragma warning disable 219

public class CameraScaling : MonoBehaviour
{
    public float portraitCameraSize = 7.4f;
    public float landscapeCameraSize = 1.0f;

    void Awake ()
    {
        UpdateCameraSize();
        EventManager.onScreenOrientationChange += OnScreenOrientationChange;
    }

    void OnDestroy()
    {
        EventManager.onScreenOrientationChange -= OnScreenOrientationChange;
    }

    void OnScreenOrientationChange(ScreenOrientation orientation)
    {
        UpdateCameraSize();
    }

    void UpdateCameraSize()
    {
        if (OrientationManager.Instance.CurrentOrientation == UnityEngine.ScreenOrientation.LandscapeLeft)
        {
            // In LandscapeLeft the portrait size is divided by the width/height ratio; for example
            // 7.4 on a 1920×1080 screen gives 7.4 / 1.778 ≈ 4.16.
            Camera.main.orthographicSize = portraitCameraSize / ((float)Screen.width / (float)Screen.height);
        }
        else if (OrientationManager.Instance.CurrentOrientation == UnityEngine.ScreenOrientation.Portrait)
        {
            Camera.main.orthographicSize = portraitCameraSize;
        }
        // Other orientations leave the size as it is but still send this event.
        EventManager.Instance.OnCameraChangeSize("MovableCamera", String.Empty);
    }
}
