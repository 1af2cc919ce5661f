/*
 * Extension methods on engine objects: the [RequiredValue] field check and replacing or destroying
 * an object's children.
 */
using System.Reflection;
using UnityEngine;

public static class UnityObjectExtensions
{
    /// <summary>
    /// Only logs an error for each bad field; it neither throws nor stops. GetFields with NonPublic
    /// returns private fields declared on the component's own type, not those of its base classes,
    /// so a marked private field in a base class is never checked.
    /// </summary>
    public static void CheckComponentFields(this MonoBehaviour component)
    {
        foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            if (!field.IsDefined(typeof(RequiredValueAttribute), true))
                continue;

            object value = field.GetValue(component);
            // The cast matters here: !(Object)value uses the engine's bool conversion, which also
            // catches a destroyed object or an unassigned reference that the plain null test lets
            // through.
            if (value == null || (value is Object && !(Object)value) || (value is string && ((string)value).Length == 0))
                Debug.LogError(component.GetType().Name + "." + field.Name + " is not set on " + component.name);
        }
    }

    public static void DestroyAllChildren(this GameObject go)
    {
        // Destroy is deferred until the end of the frame, so changing the children while the loop
        // runs is avoided, and the old children still exist right after this returns.
        foreach (Transform child in go.transform)
            Object.Destroy(child.gameObject);
    }

    public static GameObject ReplaceChildren(this GameObject go, string resPath)
    {
        // The as cast turns a loaded asset that is not a GameObject into null, which then goes to
        // Instantiate as the prefab.
        return go.ReplaceChildren(ResourcesLoader.Load(resPath) as GameObject);
    }

    public static GameObject ReplaceChildren(this GameObject go, GameObject prefab, bool sameLayer = false)
    {
        go.DestroyAllChildren();

        GameObject child = Object.Instantiate(prefab) as GameObject;
        // Passing false keeps the prefab's local position, rotation and scale under the new parent
        // instead of keeping its world placement.
        child.transform.SetParent(go.transform, false);
        if (sameLayer)
            child.ChangeLayersRecursively(go.layer);
        return child;
    }
}
