/*
 * Shows a random avatar with a random hint text in a dialog. Some hints are held back until the
 * player's level is high enough. The hint's scale is kept at its base size in portrait and
 * stretched by the camera aspect in landscape-left, both on orientation events and after each
 * SetHint.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class HintsManager : MonoBehaviour {
	public List<GameObject> avatarsTable;
	public List<string> hintsTable;
	public DialogCloud dialog;

	string levelName;
	
	private Vector3 baseScale;

	private bool hintChosen;
	private int hintNum;

	/// <summary>
	/// Maps a hint index to a level limit. The hint may be picked only while the current level Id
	/// is below that limit, so hint 7 appears only on levels below 4.
	/// </summary>
	Dictionary<int, int> hintLevelLimits = new Dictionary<int, int>();

	void Start () {
		hintLevelLimits.Add(7, 4);
		hintLevelLimits.Add(11, 101);
		hintLevelLimits.Add(13, 4);
		hintLevelLimits.Add(14, 5);
		hintLevelLimits.Add(15, 6);
		hintLevelLimits.Add(16, 6);
		hintLevelLimits.Add(17, 6);
		hintLevelLimits.Add(18, 6);
		hintLevelLimits.Add(20, 64);
		hintLevelLimits.Add(21, 94);
		hintLevelLimits.Add(22, 9);
		hintLevelLimits.Add(23, 18);
		hintLevelLimits.Add(26, 35);

		baseScale = transform.localScale;
		
		EventManager.onScreenOrientationChange += HandleonScreenOrientationChange;
	}

	void OnDestroy () {
		EventManager.onScreenOrientationChange -= HandleonScreenOrientationChange;
	}

	void HandleonScreenOrientationChange (ScreenOrientation orientation)
	{
		if ( orientation == ScreenOrientation.Portrait )
		{
			transform.localScale = baseScale;
		}
		else if ( orientation == ScreenOrientation.LandscapeLeft )
		{
			// Only LandscapeLeft is stretched; other non-portrait orientations leave the scale as
			// it was.
			transform.localScale = new Vector3(baseScale.x * Camera.main.aspect, baseScale.y * Camera.main.aspect, baseScale.z);
		}
	}
	
	public void UpdateScaleHint ()
	{
		if ( OrientationManager.Instance.CurrentOrientation == ScreenOrientation.Portrait )
		{
			transform.localScale = baseScale;
		}
		else if ( OrientationManager.Instance.CurrentOrientation == ScreenOrientation.LandscapeLeft )
		{
			transform.localScale = new Vector3(baseScale.x * Camera.main.aspect, baseScale.y * Camera.main.aspect, baseScale.z);
		}
	}

	public void SetHint()
	{
		dialog.gameObject.SetActive(true);

		// Resets to the base scale first; UpdateScaleHint at the end then applies the orientation
		// stretch once.
		transform.localScale = baseScale;

		foreach (GameObject avatar in avatarsTable)
		{
			avatar.SetActive(false);
		}
		// Random.Range with ints excludes the maximum, so any avatar index can be picked.
		avatarsTable[UnityEngine.Random.Range(0, avatarsTable.Count)].SetActive(true);

		hintChosen = false;
		// Draws indexes until one is unrestricted or its limit is above the current level Id.
		while (!hintChosen)
		{
			hintNum = UnityEngine.Random.Range(0, hintsTable.Count);
			if (!hintLevelLimits.ContainsKey(hintNum))
			{
				hintChosen = true;
			}
			else if (hintLevelLimits[hintNum] > ProgressManager.Instance.CurrentLevel.Id)
			{
				hintChosen = true;
			}
		}
		dialog.SetDialogWithKey(hintsTable[hintNum]);

		UpdateScaleHint();
	}
}
