/*
 * Text on a TextBox shown by localization key (tutorial texts, window labels); shown again in the
 * new language when it changes.
 */
using UnityEngine;
using CatlikeCoding.TextBox;

public class TextControl : MonoBehaviour
{
    public string key;
    private TextBox textBox;

    void Awake()
    {
        textBox = GetComponentInChildren<TextBox>();
        EventManager.onLanguageChanged += OnLanguageChanged;
    }

    void Start()
    {
        OnLanguageChanged();
    }

    void OnDestroy()
    {
        EventManager.onLanguageChanged -= OnLanguageChanged;
    }

    void OnLanguageChanged()
    {
        if (!string.IsNullOrEmpty(key))
        {
            RefreshText(key);
        }
    }

    public void RefreshText(string key)
    {
        this.key = key;
        FontManager.Instance.SetTextBoxWithKey(textBox, key);
    }
}
