/*
 * Draws a black, bold version label in the top-left corner with OnGUI. It adds a debug marker in
 * debug mode, and the current level id when the scene with build index 3 is loaded.
 */
using UnityEngine;
using System.Reflection;
using System;

public class VersionScript : MonoBehaviour
{
	public static string VERSION = "Alpha_";

	public string versionNumber = "280.55";
	float fontSize = 8f;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	public static Version AssemblyVersion
	{
		get
		{
			return Assembly.GetExecutingAssembly().GetName().Version;
		}
	}

	float ratioIndex
	{
		get
		{
			// Scales with screen height: a screen 708 pixels high gives 2, so the 8-point font
			// becomes 16 and the label box 300 by 100.
			return (Screen.height/354f);
		}
	}
	
	void OnGUI ()
	{
		GUIStyle myStyle = new GUIStyle();
		
		myStyle.fontStyle = FontStyle.Bold;
		myStyle.fontSize = (int) (ratioIndex*fontSize);
		myStyle.normal.textColor = new Color(0,0,0);
		string finalVersion = VERSION+versionNumber;

		if (ProgressManager.Instance.DebugMode)
		{
			finalVersion += "|Debug|";
		}
		if(Application.loadedLevel == 3)
		{
			finalVersion += "\tlvl " + ProgressManager.Instance.CurrentLevel.Id;
		}
		GUI.Label(new Rect(0, 0, (int) (150 * ratioIndex), (int) (50*ratioIndex)), finalVersion, myStyle);
	}
}
