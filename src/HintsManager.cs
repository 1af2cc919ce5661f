using UnityEngine;
using System;
using System.Collections.Generic;


public class HintsManager : MonoBehaviour {
	public List<GameObject> avatarsTable;
	public List<string> hintsTable;
	public DialogCloud dialog;

	string levelName;
	
	private Vector3 baseScale;

	private bool OK;
	private int hintNum;

	Dictionary<int, int> dic = new Dictionary<int, int>();

	void Start () {
		dic.Add(7, 4);
		dic.Add(11, 101);
		dic.Add(13, 4);
		dic.Add(14, 5);
		dic.Add(15, 6);
		dic.Add(16, 6);
		dic.Add(17, 6);
		dic.Add(18, 6);
		dic.Add(20, 64);
		dic.Add(21, 94);
		dic.Add(22, 9);
		dic.Add(23, 18);
		dic.Add(26, 35);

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

		transform.localScale = baseScale;

		foreach (GameObject avatar in avatarsTable)
		{
			avatar.SetActive(false);
		}
		avatarsTable[UnityEngine.Random.Range(0, avatarsTable.Count)].SetActive(true);

		OK = false;
		while (!OK)
		{
			hintNum = UnityEngine.Random.Range(0, hintsTable.Count);
			if (!dic.ContainsKey(hintNum))
			{
				OK = true;
			}
			else if (dic[hintNum] > ProgressManager.Instance.CurrentLevel.Id)
			{
				OK = true;
			}
		}
		dialog.SetDialogWithKey(hintsTable[hintNum]);

		UpdateScaleHint();
	}
}
