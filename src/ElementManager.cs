/*
 * Keeps one GameObject that lives across scene loads and maps string keys to GameObjects, so other
 * code can register objects and look them up by key later. Awake picks the first instance as the
 * shared one and creates the dictionary; Add, Get, Remove and Contains all use that dictionary, so
 * they must not be called before that Awake has run.
 */
using System.Collections.Generic;
using UnityEngine;

public class ElementManager : MonoBehaviour
{
    public const string WorldMapSceneComponentId = "WorldMapSceneComponentId";
    public const string WMS_CloudsNear = "Clouds_rare";
    public const string WMS_CloudsFar = "Clouds";

    private static ElementManager instance;

    public Dictionary<string, GameObject> dictionary;

    public static ElementManager Instance
    {
        get { return instance; }
    }

    private void Awake()
    {
        // A second manager, such as one placed in a newly loaded scene, destroys its own
        // GameObject and leaves the existing instance and its registrations unchanged.
        if ((instance != null) & (instance != this))
        {
            Destroy(this.gameObject);
            return;
        }

        instance = this;
        dictionary = new Dictionary<string, GameObject>();
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// If the key is already registered, the first GameObject stays and this call does nothing.
    /// </summary>
    public void Add(string key, GameObject go)
    {
        if (!dictionary.ContainsKey(key))
        {
            dictionary.Add(key, go);
        }
    }

    /// <summary>
    /// Returns null both for a missing key and for a registered object that has no component of
    /// type T.
    /// </summary>
    public T Get<T>(string key) where T : Component
    {
        return dictionary.ContainsKey(key) ? dictionary[key].GetComponent<T>() : null;
    }

    public GameObject Get(string key)
    {
        return dictionary.ContainsKey(key) ? dictionary[key] : null;
    }

    public void Remove(string key)
    {
        if (dictionary.ContainsKey(key))
        {
            dictionary.Remove(key);
        }
    }

    public bool Contains(string key)
    {
        return dictionary.ContainsKey(key);
    }
}
