using UnityEngine;

[DisallowMultipleComponent]
[ExecuteInEditMode]
public class LORLEZAPositionLocker : MonoBehaviour 
{
    [SerializeField]
    public Vector3 LockedPosition = Vector3.zero;
    [SerializeField]
    public bool OnlyOnStart = true;

    public void Start()
    {
        RefreshPosition();
    }

    public void OnTransformParentChanged()
    {
        if(!OnlyOnStart)
        {
            if(LockedPosition != transform.localPosition)
                RefreshPosition();
        }
    }

    public void RefreshPosition()
    {
        transform.localPosition = LockedPosition;
    }
    
    /// <summary>
    /// Add LORLEZAPositionLocker to object and return it
    /// </summary>
    public static LORLEZAPositionLocker AddToObject(GameObject target)
    {
        Vector3 position = target.transform.localPosition;

        LORLEZAPositionLocker locker = target.AddComponent<LORLEZAPositionLocker>();
        locker.LockedPosition = position;
        locker.RefreshPosition();

        return locker;
    }
}
