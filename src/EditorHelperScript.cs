/*
 * Holds one public apply flag, settable from the Unity Inspector.
 */
using UnityEngine;

public class EditorHelperScript : MonoBehaviour {
	
	public bool apply = true;
}
