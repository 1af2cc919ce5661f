/*
 * Holds the achievement icons on the prefab Prefabs/GUI/AchievementLoader.
 */
using UnityEngine;

public class AchievementsLoader : MonoBehaviour
{
    public AchievementIcon[] Icons;
}
