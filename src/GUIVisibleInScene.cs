/*
 * After each scene load, activates or deactivates the children, not the object itself, depending
 * on whether the scene name is listed. The world variant also shows them on the world map or in
 * WorldChooser.
 */
using UnityEngine;

public class GUIVisibleInScene : MonoBehaviour
{
    public bool IsVisible { get; protected set; }

    public string currentScene { get; private set; }

    public System.Collections.Generic.List<string> visibleScenes;

    protected void OnLevelWasLoaded(int level)
    {
        IsVisible = false;

        foreach (string sceneName in visibleScenes)
        {
            if (Application.loadedLevelName.Equals(sceneName))
            {
                IsVisible = true;
            }
        }

        SetEnableRender(IsVisible);
    }

    protected void SetEnableRender(bool value)
    {
        // Only the children are toggled, so this component stays active and keeps receiving
        // scene-load callbacks.
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(value);
        }
    }
}

class GUIVisibleInWorldScene : GUIVisibleInScene
{
    void OnLevelWasLoaded(int level)
    {
        base.OnLevelWasLoaded(level);

        if (!IsVisible)
        {
            IsVisible = ElementManager.Instance.Contains("WorldMapSceneComponentId") || Application.loadedLevelName == "WorldChooser";
            SetEnableRender(IsVisible);
        }
    }
}
