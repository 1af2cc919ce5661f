/*
 * Lays out active children in one row or column, refreshing on start, on child changes and on
 * inspector edits, also in the editor. Refresh sums child sizes and spacing into an average step,
 * then places each child one step apart from a start offset set by Align.
 */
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
        float offset = 0;
        int elementCount = 0;

        foreach (Transform element in transform)
        {
			if (IgnoreInactives && !element.gameObject.activeInHierarchy) 
			{
				continue;
			}

            var bounds = element.gameObject.GetSize();

			offset += Orientation == en_Orientation.Vertical ? bounds.Value.size.y/100 : bounds.Value.size.x/100;
            offset += SpaceBetweenElements;
            elementCount++;
        }

        offset -= SpaceBetweenElements;

        // step is the average size plus spacing, so children are evenly spaced; vertical sizes of
        // 1 and 3 after dividing by 100, with spacing 2, total 6 and give step 3.
        float step = offset / elementCount;

        if (Align == en_VerticalAlign.Middle)
        {
            offset = step * elementCount * 0.5f + (elementCount % 2 == 0 ? -step * 0.5f : -step * 0.5f);
        }
        else
        {
            offset = step * elementCount + (elementCount % 2 == 0 ? -step * 0.5f : -step * 0.5f);
        }
        // With those numbers Middle starts at -1.5 and places children at -1.5 and 1.5; Bottom
        // keeps a positive start and steps downwards.
        if (Align != en_VerticalAlign.Bottom)
        {
            offset *= -1;
        }

        foreach (Transform element in transform)
        {
			if (IgnoreInactives && !element.gameObject.activeInHierarchy) 
			{
				continue;
			}
			element.localPosition = new Vector3((Orientation == en_Orientation.Horizontal) ? offset : 0, Orientation == en_Orientation.Vertical ? offset : 0, element.localPosition.z);

            if (Align == en_VerticalAlign.Bottom)
            {
                offset -= step;
            }
            else
            {
                offset += step;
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
