using UnityEngine;
using System.Collections;

internal class BinderUtil 
{
    public static void CreateElements<T>(GameObject t_Target, GameObject t_Prefab, IEnumerable t_Elements, Vector3 scale) where T : BinderComponent
    {
        foreach (System.Object elem in t_Elements)
        {
            GameObject go = GameObject.Instantiate(t_Prefab, Vector3.zero, Quaternion.identity) as GameObject;
            T comp = go.GetComponent<T>();
            comp.SetBinding(elem);
            go.transform.SetParent(t_Target.transform, false);

			LORLEZAScaler scaler = go.GetComponent<LORLEZAScaler>();
			if (scaler != null)
			{
				scaler.BaseScale = scale;
			} 
			else
			{
				go.transform.localScale = scale;
			}
            go.ChangeLayersRecursively(t_Target.layer);
        }
    }
}
