/*
 * Keeps one FontManager alive across scenes that puts a style tag in front of text, either
 * localised through ProgressManager or given directly. It writes that text into a TextBox and
 * renders it, optionally setting a text scale first. Clip variants then write top and bottom clip
 * values into the materials of matching renderers. In the editor, number keys switch the active
 * language.
 */
using UnityEngine;
using CatlikeCoding.TextBox;

public class FontManager : MonoBehaviour
{
    private static FontManager instance = null;

    public static FontManager Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// A style's tag is its enum name in angle brackets, so CLIP yields "&lt;CLIP&gt;"; renaming a
    /// member changes the tag that is emitted.
    /// </summary>
    public enum Style
    {
        NORMAL = 0,
        CLIP,
        SMALL,
        BIG,
        DARK,
        PREMIUM,
        PREMIUM_CLIP,
    }

    private void Awake()
    {
        if ((instance != null) && (instance != this))
        {
            Destroy(gameObject);
            return;
        }

        instance = this;

        DontDestroyOnLoad(gameObject);
    }

    public string GetStyleWithKey(string key, FontManager.Style style)
    {
        string styleText = "<" + style.ToString() + ">";
        // The key is resolved through ProgressManager, so that singleton must exist; the tag goes
        // first, so a key with BIG gives "<BIG>" followed by the localised value.
        string keyText = ProgressManager.Instance.GetLanguageValue(key, true);
        string finalText = styleText + keyText;
        return finalText;
    }

    public string GetStyleWithText(string text, FontManager.Style style)
    {
        string styleText = "<" + style.ToString() + ">";
        string finalText = styleText + text;
        return finalText;
    }


    public void SetTextBoxWithKey(CatlikeCoding.TextBox.TextBox textBox, string key, FontManager.Style style = FontManager.Style.NORMAL, float scale = 0f)
    {
        string text = GetStyleWithKey( key, style );
        // Only a positive scale is applied; the default 0 or any negative value leaves the
        // TextBox's current textScale in place.
        if ( scale > 0f )
        {
            textBox.textScale = scale;
        }
        textBox.SetText(text);
        textBox.RenderText();
    }

    public void SetTextBoxWithText(CatlikeCoding.TextBox.TextBox textBox, string text, FontManager.Style style = FontManager.Style.NORMAL, float scale = 0f)
    {
        string finalText = GetStyleWithText(text, style);
        if (scale > 0f)
        {
            textBox.textScale = scale;
        }
        textBox.SetText( finalText );
        textBox.RenderText();
    }

    public void SetClipTextBoxWithKey(float top, float bottom, CatlikeCoding.TextBox.TextBox textBox, string key, float scale = 0f)
    {
        // The text is set and rendered before the clip values are written.
        this.SetTextBoxWithKey(textBox, key, FontManager.Style.CLIP, scale);
        this.SetClip(textBox, top, bottom);
    }

    public void SetClipTextBoxWithText(float top, float bottom, CatlikeCoding.TextBox.TextBox textBox, string text, float scale = 0f)
    {
        this.SetTextBoxWithText(textBox, text, FontManager.Style.CLIP, scale);
        this.SetClip(textBox, top, bottom);
    }

    public void SetTextBoxWithoutStyle(CatlikeCoding.TextBox.TextBox textBox, string text)
    {
        textBox.SetText( text );
        textBox.RenderText();
    }

    public void SetClip(CatlikeCoding.TextBox.TextBox textBox, float top, float bottom)
    {
        for ( int i = 0; i < textBox.TextRendererCount; i++ )
        {
            CatlikeCoding.TextBox.TextRenderer renderer = textBox.GetTextRenderer(i);
            GameObject rendererGo = renderer.gameObject;
            // Only renderers that are active in the hierarchy and whose GameObject name contains
            // "Clip" (case-sensitive) are touched.
            if ( ( rendererGo.activeInHierarchy == true ) &&
                ( rendererGo.name.Contains("Clip") == true ) )
            {
                Renderer rendererRendererComponent = renderer.renderer;
                if ( rendererRendererComponent != null )
                {
                    // These calls write to sharedMaterial, so every renderer using that material
                    // gets the same clip range, not only this TextBox.
                    rendererRendererComponent.sharedMaterial.SetFloat("_CLIP_TOP", top);
                    rendererRendererComponent.sharedMaterial.SetFloat("_CLIP_DOWN", bottom);
                }
            }
        }
    }

    private void Update()
    {
        // Editor-only shortcut: keys 1 to 5 switch the language through ProgressManager; if
        // several are pressed in one frame they are applied in order and the last one wins.
        if (Application.isEditor == true)
        {
            if (Input.GetKeyDown(KeyCode.Alpha1) == true)
            {
                ProgressManager.Instance.SetLanguage("pl-PL", true);
            }
            if (Input.GetKeyDown(KeyCode.Alpha2) == true)
            {
                ProgressManager.Instance.SetLanguage("en", true);
            }
            if (Input.GetKeyDown(KeyCode.Alpha3) == true)
            {
                ProgressManager.Instance.SetLanguage("es", true);
            }
            if (Input.GetKeyDown(KeyCode.Alpha4) == true)
            {
                ProgressManager.Instance.SetLanguage("de", true);
            }
            if (Input.GetKeyDown(KeyCode.Alpha5) == true)
            {
                ProgressManager.Instance.SetLanguage("fr", true);
            }
        }
    }
}
