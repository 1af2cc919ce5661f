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
    private bool instantiateObjectOnlyOnce;
    public string[] FolderPath;
    public bool LoadAsChildren;
    public string[] Prefabs;

    private bool isWorldMapScene;

    private void Awake() {
        isWorldMapScene = Application.loadedLevelName.Equals(worldMapSceneName);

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
            objectsPath = Path.Combine(objectsPath, path);
        }

        if (!string.IsNullOrEmpty(objectsPath)) {
            foreach (string prefabName in Prefabs) {
                string prefabNameTmp = prefabName;
                if (isWorldMapScene) {
                    prefabNameTmp = string.Format(prefabName, MapScroller.worldId);
                }
                if (string.IsNullOrEmpty(prefabNameTmp)) {
                    continue;
                }
                var currentObjectPath = Path.Combine(objectsPath, prefabNameTmp);
                var gameObjectResources = Load(currentObjectPath) as GameObject;
                if (gameObjectResources != null) {
                    GameObject objectInstance = null;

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
        if (LoadAsChildren == false) {
            Destroy(gameObject);
        }
        else {
            Destroy(this);
        }
        return createdGameObjects;
    }

    // Loads and storage resource path. Resource Load method takes too much ram memory.
    public static T Load<T>(string t_lp_Path) {
        return (T)(object)Load(t_lp_Path);
    }

    public static Object Load(string t_lp_Path) {
        Object result = null;
        var t_lp_PathL = t_lp_Path.ToLower();
        var kvp = ResourcesBuffer.FirstOrDefault(s => s.Key == t_lp_PathL);
        if (kvp.Key != null) {
            ResourcesBuffer.Remove(kvp);
            ResourcesBuffer.AddFirst(kvp);
            return kvp.Value;
        }
        result = Resources.Load(t_lp_Path);
        if (ResourcesBuffer.Count >= BufferSize) {
            ResourcesBuffer.RemoveLast();
        }
        ResourcesBuffer.AddFirst(new KeyValuePair<string, Object>(t_lp_Path.ToLower(), result));

        return result;
    }

    internal static GameObject Instantiate(string t_lp_Path, GameObject t_Parent = null, bool t_bl_SetLayerFromParent = true) {
        GameObject gmo = Load<GameObject>(t_lp_Path);
        if (gmo == null) {
            Debug.LogError("ResourcesLoader : Not found prefab : " + t_lp_Path);
            return null;
        }

        GameObject gmo_inst = Instantiate(gmo) as GameObject;

        if (t_Parent != null && gmo_inst) {
            gmo_inst.transform.SetParent(t_Parent.transform, false);
            if (t_bl_SetLayerFromParent) {
                gmo_inst.ChangeLayersRecursively(t_Parent.layer);
            }
        }

        return gmo_inst;
    }
}
