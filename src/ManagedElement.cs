/*
 * Registers its GameObject with ElementManager under key on Awake and unregisters it on destroy;
 * an empty key only logs an error.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ManagedElement : MonoBehaviour {

	public string key;


	void Awake()
	{
		if (!String.IsNullOrEmpty(key))
		{
			ElementManager.Instance.Add(key, gameObject);
		}
		else
		{
			Debug.LogError("Key in "+gameObject.name+" is empty.");
		}
	}

	void OnDestroy()
	{
		if (!String.IsNullOrEmpty(key))
		{
			ElementManager.Instance.Remove(key);
		}
		else
		{
			Debug.LogError("Key in "+gameObject.name+" is empty.");
		}
	}

}
