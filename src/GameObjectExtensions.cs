/*
 * Extension methods on GameObject: the size of its renderers and 2D colliders, and setting the
 * layer of a whole tree.
 */
using System.Linq;
using UnityEngine;

public static class GameObjectExtensions
{
    /// <summary>
    /// World bounds of the object's renderers and 2D colliders (with its children's when asked), with the size taken
    /// back out of the object's own scale; null when there are none.
    /// </summary>
    public static Bounds? GetSize(this GameObject go, bool includeChildren = false)
    {
        Renderer[] renderers = includeChildren ? go.GetComponentsInChildren<Renderer>() : go.GetComponents<Renderer>();
        Collider2D[] colliders = includeChildren ? go.GetComponentsInChildren<Collider2D>() : go.GetComponents<Collider2D>();

        Bounds? result = null;
        foreach (Bounds b in renderers.Select(r => r.bounds).Concat(colliders.Select(c => c.bounds)))
        {
            Bounds all = result ?? b;
            all.Encapsulate(b);
            result = all;
        }
        if (!result.HasValue)
            return null;

        Vector3 scale = go.transform.lossyScale;
        Vector3 size = result.Value.size;
        return new Bounds(result.Value.center, new Vector3(
            scale.x == 0 ? size.x : size.x / scale.x,
            scale.y == 0 ? size.y : size.y / scale.y,
            scale.z == 0 ? size.z : size.z / scale.z));
    }

    public static void ChangeLayersRecursively(this GameObject go, int layer)
    {
        go.layer = layer;
        foreach (Transform child in go.transform)
            child.gameObject.ChangeLayersRecursively(layer);
    }
}
