/*
 * Finds a component on a named object under this one.
 */
using UnityEngine;

public class ReferenceManager : MonoBehaviour
{
    public T Get<T>(string name) where T : Component
    {
        foreach (T component in GetComponentsInChildren<T>())
        {
            if (component.name == name)
                return component;
        }
        return null;
    }
}
