/*
 * Deactivates its object at start unless the LevelMain level lists one of the given game modes or
 * matches one of the given level numbers. Later it also deactivates in epic mode unless THVisible
 * is set.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Обьект виден только в определенном игровом режиме
/// </summary>
public class GUIVisibleInLevel : MonoBehaviour
{
	private Level level;
	private bool isFound = false;
	public List<string> modes = new List<string>();
	public List<int> levels = new List<int>();
	public bool THVisible = false;
	 
	void Start ()
	{
		GameObject levelGO = GameObject.Find ("LevelMain");

		if (levelGO != null)
		{
			level = levelGO.GetComponent<Level>();
		}

		foreach (string modeName in modes)
		{
			// Enum.Parse ignores case here and throws for a name that is not an en_GameModes
			// value.
			if (level != null && level.gameModes.ContainsKey ((en_GameModes)System.Enum.Parse (typeof(en_GameModes), modeName.ToLower (), true)))
			{
				isFound = true;
            }
        }

		foreach (int localLevel in levels)
		{
			if (level != null && localLevel == level.currentLevel)
			{
				isFound = true;
            }
        }
		
		if (isFound == false)
		{
			gameObject.SetActive (false);
		}
	}

	void Update ()
	{
		if (gameObject.activeInHierarchy && THVisible == false && level != null && level.IsEpicMode)
		{
			gameObject.SetActive (false);
		}
	}
}
