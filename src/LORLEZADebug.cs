/*
 * Gates Unity console logging behind three static switches copied from inspector flags on Start.
 * The static methods can be called from anywhere, but until an instance has started all three
 * switches are false and nothing is logged. The coloured overload wraps text in a rich-text color
 * tag built by ColorToHex.
 */
using UnityEngine;

public class LORLEZADebug : MonoBehaviour
{
	public bool showLog;
	public bool showLogWarning;
	public bool showLogError;
	
	private static bool isShowLog;
	private static bool isShowLogWarning;
	private static bool isShowLogError;
	
	// Use this for initialization
	void Start ()
	{
		SetVariable();
	}
	
	public static void Log (string text)
	{
		if (isShowLog){
			Debug.Log(text);
		}
	}
	
	public static void Log (string text, Color color)
	{
		if (isShowLog){
			Debug.Log("<color=#" + ColorToHex(color) + ">" + text + "</color>" );
		}
	}
	
	public static void LogWarning (string text)
	{
		if (isShowLogWarning){
			Debug.LogWarning(text);
		}
	}
	
	public static void LogError (string text)
	{
		if (isShowLogError){
			Debug.LogError(text);
		}
	}
	
	/// <summary>
	/// Scales each channel to 0–255 and writes two hex digits, e.g. r=0.5 gives 127, "7F", and 0
	/// gives "0" padded to "00".
	/// </summary>
	public static string ColorToHex (Color color)
	{
		string red = ToHex((int)(color.r * 255)).Replace("0x", string.Empty); 
		if (red.Length == 1)
		{
			red = red.Insert(0, "0");
		}
		string green = ToHex((int)(color.g * 255)).Replace("0x", string.Empty);
		if (green.Length == 1)
		{
			green = green.Insert(0, "0");
		}
		string blue = ToHex((int)(color.b * 255)).Replace("0x", string.Empty);
		if (blue.Length == 1)
		{
			blue = blue.Insert(0, "0");
		}
			
		return red + green + blue; 
	}
			
	public static string ToHex (int value){
		return string.Format("0x{0:X}", value);
	}
	
	void SetVariable (){
		isShowLog = showLog;
		isShowLogWarning = showLogWarning;
		isShowLogError = showLogError;
	}
}
