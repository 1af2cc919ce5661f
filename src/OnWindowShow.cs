/*
 * Creates the objects of a ResourcesLoader the first time a window named windowName is shown;
 * later shows of that window create nothing more.
 */
using UnityEngine;

public class OnWindowShow : MonoBehaviour {
	
	public string windowName;
	public ResourcesLoader resourcesLoader;
	
	private bool instantiated = false;
	
	void Awake(){
		EventManager.onShowGUIWindow += HandleonShowGUIWindow;
	}

	void HandleonShowGUIWindow (string element, string elementName, bool showAnother = false)
	{
		if(elementName.Equals(windowName)){
			InstantiatePrefab();
		}
	}
	
	private void InstantiatePrefab(){
		
		if(!instantiated){
			resourcesLoader.CreateObjects();
			instantiated = true;
		}
	}
			
	void OnDestroy(){
		EventManager.onShowGUIWindow -= HandleonShowGUIWindow;
	}
}
