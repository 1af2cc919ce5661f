/*
 * Holds a bound source object; SetBinding stores it, then calls the subclass's RefreshBindings.
 */
using UnityEngine;

public abstract class BinderComponent : MonoBehaviour 
{
	public object BindingSource{ get; private set; }

    public virtual void SetBinding(object source)
    {
        BindingSource = source;
        RefreshBindings();
    }

    public abstract void RefreshBindings();
}
