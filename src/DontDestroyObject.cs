/*
 * Keeps the attached GameObject alive across scene loads.
 */
using UnityEngine;

public class DontDestroyObject : MonoBehaviour {

	void Awake() {
		DontDestroyOnLoad(gameObject);
	}
}
