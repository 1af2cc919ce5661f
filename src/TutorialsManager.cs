/*
 * Owns the tutorial overlay and runs one TutorialBase lesson at a time. Awake collects the shadow,
 * text and hand children by name. PlayTutorial replaces a lesson whose id was already recorded
 * with Tutorial_None; otherwise it starts the lesson and records the id. Update forwards to the
 * lesson while isPlaying is set, and the played ids live in a static object kept in
 * SecurePlayerPrefs as XML.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Text;


public class TutorialsManager : MonoBehaviour
{
	public const string PKey_TutorialsManagerData = "PKey_TutorialsManagerData";

	public enum Direction { Up, Down, Left, Right }
	
	public bool isPlaying = false;
	static TutorialsManagerDataXML TutorialsManagerData;

	public Transform hand = null;
	public Animator handAnimator = null;
	public TextControl tutorialText = null;
	public List<Transform> shadows = new List<Transform>();

	public TutorialBase Tutorial { get; set; }

	void Awake ()
	{
		// Only direct children are scanned, and shadows keep child order, which SetShadows reads
		// as top, left, right and bottom.
		foreach (Transform child in transform) 
		{
			if (child.name.Contains("shadow") && !shadows.Contains(child))
				shadows.Add(child);

			if (child.name.Contains("text"))
				tutorialText = child.GetComponent<TextControl>();

			if (child.name.Contains("hand"))
			{
				hand = child;
				handAnimator = hand.GetComponentInChildren<Animator>();
			}
		}
	}

	void OnDestroy ()
	{
		if (Tutorial != null)
			Tutorial.Destroy();
	}

	void Update ()
	{
		if (isPlaying)
		{
			Tutorial.Update();
		}
	}
	
	public void SetTutorial (ItemBase[,] board)
	{
		Tutorial = ProgressManager.Instance.LevelDataXML.LevelInfo.Tutorial;

		PlayTutorial(Tutorial, board);
	}
	
	public void PlayTutorial (TutorialBase tutorial, ItemBase[,] board)
	{
		Tutorial = tutorial;

		if (Tutorial != null) 
		{
			CheckTutorialsManagerData();
			// Tutorial_None is exempt from this check, which keeps the replacement call below from
			// recursing again.
			if (tutorial.GetType() != typeof(Tutorial_None) && TutorialsManagerData.PlayedTutorials.Contains(Tutorial.GetTutorialId()))
			{
				PlayTutorial(new Tutorial_None(), board);
				Debug.Log("TutorialsManager : Tutorial : \"" + tutorial.GetTutorialId() + "\" skipped becouse played.");
				return;
			}
			
			isPlaying = true;
			Tutorial.SetTutorial(this, board);
			
			if (tutorial.GetType() != typeof(Tutorial_None))
			{
				// Recorded after SetTutorial returns, then persisted immediately.
				TutorialsManagerData.PlayedTutorials.Add(Tutorial.GetTutorialId());
				SaveTutorialsManagerData();
			}
		} 
		else
		{
			PlayTutorial(new Tutorial_None(), board);
		}
	}
	
	void SaveTutorialsManagerData ()
	{
		if (TutorialsManagerData != null)
		{
			String xmlString = Serializer.SerializeXMLToString<TutorialsManagerDataXML>(TutorialsManagerData);
			SecurePlayerPrefs.SetString(PKey_TutorialsManagerData, xmlString, Serializer.PKey);
		}
	}
	
	void CheckTutorialsManagerData ()
	{
		if (TutorialsManagerData == null)
		{
			if (SecurePlayerPrefs.HasKey(PKey_TutorialsManagerData))
			{
				String xmlString = SecurePlayerPrefs.GetString(PKey_TutorialsManagerData, Serializer.PKey);
				TutorialsManagerData = Serializer.DeserializeXMLFromString<TutorialsManagerDataXML>(xmlString);
			}
			else
			{
				LoadFromOldVersion();	
			}
		}
		
		// Covers both a missing key and a null deserialization result, so the data object is never
		// null after this call.
		if (TutorialsManagerData == null)
			TutorialsManagerData = new TutorialsManagerDataXML();
	}

	void LoadFromOldVersion ()
	{
	}
}
