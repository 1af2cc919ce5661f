/*
 * The world map camera that the player drags up and down; offset is its current scroll offset from
 * the start.
 */
using UnityEngine;

public class MovableCamera : MonoBehaviour
{
    public Vector3 offset;
    public float minY;
    public float maxY;

    Vector3 start;

    void Awake()
    {
        start = transform.position;
        EventManager.onCameraChangeSize += HandleCameraChangeSize;
    }

    void OnDestroy()
    {
        EventManager.onCameraChangeSize -= HandleCameraChangeSize;
    }

    void HandleCameraChangeSize(string eventName, string parameter)
    {
        if (eventName == "MovableCamera")
        {
            MoveBy(0f);
        }
    }

    void Update()
    {
        if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Moved && TouchManager.currentWindow == string.Empty)
        {
            // Screen pixels to world units: the orthographic view is 2 * orthographicSize high.
            MoveBy(-Input.touches[0].deltaPosition.y * 2f * camera.orthographicSize / Screen.height);
        }
    }

    void MoveBy(float dy)
    {
        Vector3 position = transform.position;
        position.y = Mathf.Clamp(position.y + dy, minY, maxY);
        transform.position = position;
        offset = position - start;
    }
}
