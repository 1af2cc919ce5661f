/*
 * The sprite shown for one achievement id.
 */
using System;
using UnityEngine;

[Serializable]
public class AchievementIcon
{
    public string id;
    public Sprite icon;
}
