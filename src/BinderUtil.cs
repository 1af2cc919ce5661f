/*
 * Instantiates the prefab once per collection item, binds its T component to that item, parents it
 * under target, then applies the scale and target's layer.
 */
using UnityEngine;
using System.Collections;

internal class BinderUtil 
{
    public static void CreateElements<T>(GameObject target, GameObject prefab, IEnumerable elements, Vector3 scale) where T : BinderComponent
    {
        foreach (System.Object element in elements)
        {
            GameObject go = GameObject.Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
            T comp = go.GetComponent<T>();
            comp.SetBinding(element);
            // Passing false keeps the prefab's local position and rotation relative to the new
            // parent.
            go.transform.SetParent(target.transform, false);

			LORLEZAScaler scaler = go.GetComponent<LORLEZAScaler>();
			if (scaler != null)
			{
				scaler.BaseScale = scale;
			} 
			else
			{
				go.transform.localScale = scale;
			}
            go.ChangeLayersRecursively(target.layer);
        }
    }
}
