/*
 * A speech cloud that shows a localized text.
 */
using UnityEngine;
using CatlikeCoding.TextBox;

public class DialogCloud : MonoBehaviour
{
    public TextBox textBox;

    public void SetDialogWithKey(string key)
    {
        FontManager.Instance.SetTextBoxWithKey(textBox, key);
    }
}
