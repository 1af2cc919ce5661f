/*
 * A tappable button: while active, a tap on its collider raises EventManager.OnClick with its name
 * and onClickParameter.
 */
using UnityEngine;

public class ButtonControl : MonoBehaviour
{
    public bool isActive = true;
    public string onClickParameter = string.Empty;

    public void SetActiveButton(bool value)
    {
        isActive = value;
    }

    void OnMouseUp()
    {
        if (isActive)
        {
            EventManager.Instance.OnClick(gameObject.name, gameObject, onClickParameter);
        }
    }
}
