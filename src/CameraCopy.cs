/*
 * Keeps this object's camera at the same orthographic size as the camera tagged GUICamera. The
 * size is copied once in Awake and again after each orientation change. OnDestroy removes the
 * handler, so a destroyed object stays unsubscribed.
 */
using UnityEngine;
using System;

#pragma warning disable 219

//A script that copies the orthographic size of the GUI camera to the Camera Object it is put on
//Use it if you need two cameras with both the actual camera and the gui camera with their own properties
public class CameraCopy : MonoBehaviour
{
    private Camera currentCamera;

    private void Awake()
    {
        currentCamera = this.GetComponent<Camera>();

        EventManager.onScreenOrientationChange += HandleonScreenOrientationChange;
        CopyGuiCameraSize();
    }

    private void OnDestroy()
    {
        EventManager.onScreenOrientationChange -= HandleonScreenOrientationChange;
    }

    void HandleonScreenOrientationChange(UnityEngine.ScreenOrientation orientation)
    {
        CopyGuiCameraSize();
    }

    private void CopyGuiCameraSize()
    {
        GameObject guiCameraObj = GameObject.FindGameObjectWithTag("GUICamera");
        Camera guiCamera = null;

        // If no object carries the tag, the size is left unchanged.
        if (guiCameraObj != null)
        {
            guiCamera = guiCameraObj.GetComponent<Camera>();
            currentCamera.orthographicSize = guiCamera.orthographicSize;
        }
    }
}
