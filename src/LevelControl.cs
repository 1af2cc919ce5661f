// A level button on the world map; WorldMapScene.MapLevelControls lists them in level order.
using UnityEngine;

public class LevelControl : MonoBehaviour
{
}
