// The world map scene's component (ElementManager id "WorldMapSceneComponentId"): the shown world, its level buttons and the start of the chosen level.
using UnityEngine;
using System.Collections;

public class WorldMapScene : MonoBehaviour
{
    public static string LastWorldId { get; set; }

    public LevelControl[] MapLevelControls;

    public IEnumerator StartCurrentLevel()
    {
        throw new System.NotImplementedException("[3 navigation]");
    }

    public IEnumerator StartLevelCoroutine()
    {
        throw new System.NotImplementedException("[3 navigation]");
    }
}
