using UnityEngine;

public abstract class BinderComponent : MonoBehaviour 
{
	public object BindingSource{ get; private set; }

    public virtual void SetBinding(object t_Source)
    {
        BindingSource = t_Source;
        RefreshBindings();
    }

    public abstract void RefreshBindings();
}
