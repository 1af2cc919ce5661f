using UnityEngine;

public class LORLEZAOrientationPosition : MonoBehaviour
{
    public Vector3 PortraitPosition = Vector3.zero;
    public Vector3 LandscapePosition = Vector3.zero;

    // Use this for initialization
    void Awake()
    {
        EventManager.onScreenOrientationChange += HandleonScreenOrientationChange;

        if (OrientationManager.Instance.CurrentOrientation == ScreenOrientation.Portrait)
        {
            transform.localPosition = PortraitPosition;
        }
        else if (OrientationManager.Instance.CurrentOrientation == ScreenOrientation.Landscape)
        {
            transform.localPosition = LandscapePosition;
        }

    }

    void OnDestroy()
    {
        EventManager.onScreenOrientationChange -= HandleonScreenOrientationChange;
    }

    void HandleonScreenOrientationChange(ScreenOrientation orientation)
    {
        if(orientation == ScreenOrientation.Portrait)
        {
            transform.localPosition = PortraitPosition;
        }
        else if( orientation == ScreenOrientation.Landscape )
        {
            transform.localPosition = LandscapePosition;
        }
    }
}
