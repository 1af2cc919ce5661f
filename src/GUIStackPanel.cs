using UnityEngine;

[ExecuteInEditMode]
internal class GUIStackPanel : MonoBehaviour 
{
    public en_Orientation Orientation;
    public en_VerticalAlign Align = en_VerticalAlign.Middle;
    public float SpaceBetweenElements = 2;
	public bool IgnoreInactives = true;

    public void Start()
    {
        Refresh();
    }

	public virtual void Refresh()
    {
        float longitud = 0;
        int elements = 0;

        foreach (Transform t_Element in transform)
        {
			if (IgnoreInactives && !t_Element.gameObject.activeInHierarchy) 
			{
				continue;
			}

            var Bounds = t_Element.gameObject.GetSize();

			longitud += (int)Orientation == 0 ? Bounds.Value.size.y/100 : Bounds.Value.size.x/100;
            longitud += SpaceBetweenElements;
            elements++;
        }

        longitud -= SpaceBetweenElements;

        float counter = longitud / elements;

        if (Align == en_VerticalAlign.Middle)
        {
            longitud = counter * elements * 0.5f + (elements % 2 == 0 ? -counter * 0.5f : -counter * 0.5f);
        }
        else
        {
            longitud = counter * elements + (elements % 2 == 0 ? -counter * 0.5f : -counter * 0.5f);
        }
        if (Align != en_VerticalAlign.Bottom)
        {
            longitud *= -1;
        }

        foreach (Transform t_Element in transform)
        {
			if (IgnoreInactives && !t_Element.gameObject.activeInHierarchy) 
			{
				continue;
			}
			t_Element.localPosition = new Vector3((Orientation == en_Orientation.Horizontal) ? longitud : 0, (int)Orientation == 0 ? longitud : 0, t_Element.localPosition.z);

            if (Align == en_VerticalAlign.Bottom)
            {
                longitud -= counter;
            }
            else
            {
                longitud += counter;
            }
        }
    }

    public void OnTransformChildrenChanged()
    {
        Refresh();
    }
  
    public void OnValidate()
    {
        Refresh();
    }
}
