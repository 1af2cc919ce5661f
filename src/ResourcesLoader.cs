/*
 * Component that loads the prefabs named in Prefabs from a Resources folder built from FolderPath,
 * instantiates them on Awake or after a scene load, and then removes itself. Loading goes through
 * a static most-recently-used cache of up to BufferSize entries keyed by lowercase path. That
 * cache is shared by all loaders and by the static Instantiate helper. In the world map scene,
 * prefab names are format strings filled with the current world id.
 */
using System.Linq;
using System.IO;
using UnityEngine;
using System.Collections.Generic;

public class ResourcesLoader : MonoBehaviour {
    public const int BufferSize = 150;
    private static LinkedList<KeyValuePair<string, Object>> ResourcesBuffer = new LinkedList<KeyValuePair<string, Object>>();
    private const string worldMapSceneName = "WorldMapScene";

    public bool InstantiateOnAwake = true;
    public bool InstantiateAfterLoad;
    public bool InstantiateObjectOnlyOnce;
    /// <summary>
    /// Holds the shared InstantiateOnlyOnce flag as it was before this loader set it; when true,
    /// creation is skipped.
    /// </summary>
    private bool instantiateObjectOnlyOnce;
    public string[] FolderPath;
    public bool LoadAsChildren;
    public string[] Prefabs;

    private bool isWorldMapScene;

    private void Awake() {
        isWorldMapScene = Application.loadedLevelName.Equals(worldMapSceneName);

        // The first loader with this option sees false and creates its objects, then sets the
        // shared flag so that later ones skip.
        if (InstantiateObjectOnlyOnce && GetComponent<InstantiateOnlyOnce>() != null) {
            instantiateObjectOnlyOnce = InstantiateOnlyOnce.instantiateOnlyOnce;
            InstantiateOnlyOnce.instantiateOnlyOnce = true;
        }

        if (!instantiateObjectOnlyOnce) {
            if (InstantiateOnAwake) {
                CreateObjects();
            }
        }
    }

    private void OnLevelWasLoaded(int level) {
        isWorldMapScene = Application.loadedLevelName.Equals(worldMapSceneName);

        if (!instantiateObjectOnlyOnce) {
            if (InstantiateAfterLoad) {
                CreateObjects();
            }
        }
    }

    public List<GameObject> CreateObjects() {
        List<GameObject> createdGameObjects = new List<GameObject>();
        var objectsPath = string.Empty;
        foreach (var path in FolderPath) {
            // Joins the FolderPath segments in order with the platform's separator, so "Prefabs"
            // and "UI" become "Prefabs/UI" on a forward-slash platform.
            objectsPath = Path.Combine(objectsPath, path);
        }

        if (!string.IsNullOrEmpty(objectsPath)) {
            foreach (string prefabName in Prefabs) {
                string worldPrefabName = prefabName;
                if (isWorldMapScene) {
                    // For example, "Map{0}" with world id 3 becomes "Map3". An empty result is
                    // skipped.
                    worldPrefabName = string.Format(prefabName, MapScroller.worldId);
                }
                if (string.IsNullOrEmpty(worldPrefabName)) {
                    continue;
                }
                var currentObjectPath = Path.Combine(objectsPath, worldPrefabName);
                var gameObjectResources = Load(currentObjectPath) as GameObject;
                if (gameObjectResources != null) {
                    GameObject objectInstance = null;

                    // Top-level copies keep the prefab's world position and rotation. Child copies
                    // reuse those values as local ones under this object.
                    if (LoadAsChildren == false) {
                        objectInstance = Instantiate(gameObjectResources, gameObjectResources.transform.position, gameObjectResources.transform.rotation) as GameObject;
                    }
                    else {
                        objectInstance = Instantiate(gameObjectResources) as GameObject;
                        objectInstance.transform.parent = transform;
                        objectInstance.transform.localPosition = gameObjectResources.transform.position;
                        objectInstance.transform.localRotation = gameObjectResources.transform.rotation;
                        objectInstance.transform.localScale = gameObjectResources.transform.localScale;
                    }
                    objectInstance.name = objectInstance.name.Replace("(Clone)", string.Empty);
                    createdGameObjects.Add(objectInstance);
                }
                else {
                    Debug.LogError("Cannot load resource on " + gameObject.name + " Game Object on path " + currentObjectPath);
                }
            }
        }
        else {
            Debug.LogError("Cannot load resources on " + gameObject.name + " Game Object. Path is empty");
        }
        // Without children, the whole host object is destroyed. With children, only this component
        // is removed, so the spawned children survive.
        if (LoadAsChildren == false) {
            Destroy(gameObject);
        }
        else {
            Destroy(this);
        }
        return createdGameObjects;
    }

    // Loads and storage resource path. Resource Load method takes too much ram memory.
    public static T Load<T>(string path) {
        // Casts through object, so a loaded asset of another type throws InvalidCastException,
        // while null passes through.
        return (T)(object)Load(path);
    }

    public static Object Load(string path) {
        var lowerPath = path.ToLower();
        // Linear lookup; a miss yields a default pair with a null key. A hit is moved to the
        // front.
        var cached = ResourcesBuffer.FirstOrDefault(s => s.Key == lowerPath);
        if (cached.Key != null) {
            ResourcesBuffer.Remove(cached);
            ResourcesBuffer.AddFirst(cached);
            return cached.Value;
        }
        // A null result is cached too, so a missing resource is not looked up again until its
        // entry is evicted.
        Object result = Resources.Load(path);
        // When the cache is full, the least recently used entry at the back is evicted.
        if (ResourcesBuffer.Count >= BufferSize) {
            ResourcesBuffer.RemoveLast();
        }
        ResourcesBuffer.AddFirst(new KeyValuePair<string, Object>(lowerPath, result));

        return result;
    }

    internal static GameObject Instantiate(string path, GameObject parent = null, bool setLayerFromParent = true) {
        GameObject prefab = Load<GameObject>(path);
        if (prefab == null) {
            Debug.LogError("ResourcesLoader : Not found prefab : " + path);
            return null;
        }

        GameObject instance = Instantiate(prefab) as GameObject;

        if (parent != null && instance) {
            // Passing false keeps the prefab's local position, rotation and scale under the parent
            // rather than its world placement. The parent's layer is then applied recursively
            // unless setLayerFromParent is false.
            instance.transform.SetParent(parent.transform, false);
            if (setLayerFromParent) {
                instance.ChangeLayersRecursively(parent.layer);
            }
        }

        return instance;
    }
}
