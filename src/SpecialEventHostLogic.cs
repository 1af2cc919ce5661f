/*
 * On Start, if there is a current event and it names a host prefab, creates that prefab by passing
 * this object to ResourcesLoader.Instantiate and exposes the result as SpecialEventElements, which
 * otherwise stays null.
 */
using UnityEngine;


public class SpecialEventHostLogic : MonoBehaviour {

	public void Start()
	{
		AdditionalWorld actualEvent = LevelsManager.GetActualEvent ();
		if (actualEvent != null && !string.IsNullOrEmpty(actualEvent.SpecialEventHostPrefab))
		{
			SpecialEventElements = ResourcesLoader.Instantiate( actualEvent.SpecialEventHostPrefab, this.gameObject, true);
		}
	}

	public GameObject SpecialEventElements { get; private set;}

}
