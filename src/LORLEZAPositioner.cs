using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PublisherPosition
{
    public Vector3      position;
    public en_Publisher publisher;

    public PublisherPosition(en_Publisher publisher, Vector3 position)
    {
        this.publisher = publisher;
        this.position = position;
    }
}

[ExecuteInEditMode]
public class LORLEZAPositioner : MonoBehaviour
{
    [HideInInspector]
    public List<PublisherPosition> positions;
    public bool run;

    private void Start()
    {
        RefreshPosition(en_Publisher.LORLEZA);
    }

    public void RefreshPosition(en_Publisher publisher)
    {
        transform.localPosition = GetPublisherPosition(publisher);
    }

    private Vector3 GetPublisherPosition(en_Publisher publisher)
    {
        for (int i = 0; i < positions.Count; ++i)
        {
            if(positions[i].publisher == publisher)
                return positions[i].position;
        }

        return Vector3.zero;
    }
    
    void LateUpdate()
    {
        if(run)
        {
            RefreshPosition(en_Publisher.LORLEZA);
            run = false;
        }
    }
}
