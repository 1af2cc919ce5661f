/*
 * Shows or hides a connection cloud object when EventManager raises its events, and keeps the last
 * state in a static flag shared by every instance. On Start, a new instance raises the show event
 * again if the flag is set, so the cloud comes back after the object is recreated.
 */
using UnityEngine;

public class GUIConnectionCloud : MonoBehaviour {

    public GameObject connectionCloud;

    public static bool IsShow { get; set; }

    void Start()
    {
        EventManager.onCloudConnectionShow += HandleonCloudConnectionShow;
        EventManager.onCloudConnectionHide += HandleonCloudConnectionHide;

        if (IsShow)
        {
            EventManager.Instance.OnCloudConnectionShow();
        }
    }

    void OnDestroy()
    {
        EventManager.onCloudConnectionShow -= HandleonCloudConnectionShow;
        EventManager.onCloudConnectionHide -= HandleonCloudConnectionHide;
    }

    void HandleonCloudConnectionHide()
    {
        LORLEZADebug.Log("HandleonCloudConnectionHide",Color.green);

        IsShow = false;
        connectionCloud.SetActive(IsShow);
    }

    void HandleonCloudConnectionShow()
    {
        LORLEZADebug.Log("HandleonCloudConnectionShow", Color.red);

        IsShow = true;
        connectionCloud.SetActive(IsShow);
    }
}
