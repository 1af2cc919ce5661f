/*
 * The world map scene's component (ElementManager id "WorldMapSceneComponentId"): the shown world,
 * its level buttons and the start of the chosen level.
 */
using UnityEngine;
using System.Collections;

public class WorldMapScene : MonoBehaviour
{
    public static string LastWorldId { get; set; }

    public LevelControl[] MapLevelControls;

    public Avatar avatar;

    IEnumerator Start()
    {
        TouchManager.Instance.ShowHideableGUI();

        // After a first win (StartMap 2) the avatar walks to the newly opened level, then its start window opens.
        if (ProgressManager.Instance.StartMap == 2)
        {
            ProgressManager.Instance.SetStartMapConditions(0);
            ProgressManager.Instance.CurrentLevel = ProgressManager.Instance.FindLastAvailableLevel();
            while (!avatar.Initialized)
            {
                yield return null;
            }
            avatar.ShowNewLevel();
        }
    }

    public IEnumerator StartCurrentLevel()
    {
        TouchManager.Instance.isWaiting = false;
        ProgressManager.Instance.CurrentLevelControl = MapLevelControls[ProgressManager.Instance.CurrentLevel.Id - 1];
        TouchManager.Instance.HideHideableGUI();
        EventManager.Instance.OnShowGUIWindow("WindowMain", "WindowStartLevel");
        yield break;
    }

    public IEnumerator StartLevelCoroutine()
    {
        ProgressManager.Instance.CopyOfCurrentLevel = ProgressManager.Instance.CurrentLevel.ForceClone();
        ProgressManager.Instance.PlayerStartPlaying = false;
        AppManager.nextSceneName = "island_1";
        yield return TouchManager.Instance.LoadNextScene();
    }
}
