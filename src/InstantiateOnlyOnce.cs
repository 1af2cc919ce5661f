/*
 * Holds only a static flag, shared across every instance and scene.
 */
using UnityEngine;

public class InstantiateOnlyOnce : MonoBehaviour 
{

	public static bool instantiateOnlyOnce;
	
}
