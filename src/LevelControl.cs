/*
 * A level button on the world map; WorldMapScene.MapLevelControls lists them in level order. Shows
 * the level's saved state (locked, stars) and starts an open level when tapped.
 */
using UnityEngine;

public class LevelControl : MonoBehaviour
{
    public int levelId;
    public GameObject locked;
    public GameObject[] stars;

    LocalProgressLevelXML Progress
    {
        get { return SaveManager.GetLevelProgress(WorldMapScene.LastWorldId, levelId - 1); }
    }

    void Start()
    {
        LocalProgressLevelXML progress = Progress;
        locked.SetActive(progress.State == 0);
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].SetActive(progress.Stars > i);
        }
    }

    void OnMouseUp()
    {
        // Refused while a window is open, and while WindowMain still hides one (it would drop the
        // start window shown again).
        if (TouchManager.Instance.isWaiting || TouchManager.currentWindow != string.Empty || TouchManager.loadingLevel
            || GUIMovableScript.windowMainIsShow)
        {
            return;
        }
        LocalProgressLevelXML progress = Progress;
        if (progress.State == 0)
        {
            Debug.Log("Level " + levelId + " of " + WorldMapScene.LastWorldId + " is locked");
            return;
        }
        SoundManager.Instance.PlayOneSound("click");
        ProgressManager.Instance.CurrentLevel = progress;
        ProgressManager.Instance.NextCurrentLevel = progress;
        WorldMapScene worldMap = ElementManager.Instance.Get<WorldMapScene>(ElementManager.WorldMapSceneComponentId);
        StartCoroutine(worldMap.StartCurrentLevel());
    }
}
