/*
 * Passes each orientation change on as a camera size event that carries this game object's name.
 * It subscribes in Start and unsubscribes in OnDestroy.
 */
using UnityEngine;

#pragma warning disable 219

/// <summary>
/// Reports a camera size change for this camera whenever the screen orientation changes.
/// </summary>

public class CameraOrientationSize : MonoBehaviour
{
    public int pixelPerUnit = 100;

    void Start()
    {
        EventManager.onScreenOrientationChange += OnOrientationChange;
    }

    void OnDestroy()
    {
        EventManager.onScreenOrientationChange -= OnOrientationChange;
    }

    void OnOrientationChange(UnityEngine.ScreenOrientation orientation)
    {
        EventManager.Instance.OnCameraChangeSize(gameObject.name, string.Empty);
    }
}
