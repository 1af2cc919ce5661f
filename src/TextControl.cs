/*
 * Text on a TextBox shown by localization key (tutorial texts).
 */
using UnityEngine;
using CatlikeCoding.TextBox;

public class TextControl : MonoBehaviour
{
    private TextBox textBox;

    void Awake()
    {
        textBox = GetComponentInChildren<TextBox>();
    }

    public void RefreshText(string key)
    {
        FontManager.Instance.SetTextBoxWithKey(textBox, key);
    }
}
