/*
 * The settings page of WindowSmall: music and sound labels that follow their switches, and the
 * cycle through the languages.
 */
using System;
using UnityEngine;

public class WindowSettings : MonoBehaviour
{
    public TextControl music;
    public TextControl sound;
    public string[] languages;

    void Awake()
    {
        EventManager.onShowGUIWindow += OnShowGUIWindow;
    }

    void OnDestroy()
    {
        EventManager.onShowGUIWindow -= OnShowGUIWindow;
    }

    /// <summary>
    /// Only a window whose elementName equals this GameObject's name refreshes the labels, so they
    /// match the current switches each time the page opens. The element and showAnother arguments
    /// are ignored.
    /// </summary>
    void OnShowGUIWindow(string element, string elementName, bool showAnother)
    {
        if (elementName == name)
        {
            Refresh();
        }
    }

    public void Refresh()
    {
        music.RefreshText(MusicManager.Instance.MusicEnabled ? "Settings.MusicOn" : "Settings.MusicOff");
        sound.RefreshText(SoundManager.Instance.SoundEnabled ? "Settings.SoundOn" : "Settings.SoundOff");
    }

    public void NextLanguage()
    {
        // A saved code missing from languages gives -1, so the next index is 0, the first entry.
        // With {en, de, fr} and "fr" saved, (2 + 1) % 3 = 0 selects "en".
        int current = Array.IndexOf(languages, PlayerPrefs.GetString("LanguageCode", "en"));
        ProgressManager.Instance.SetLanguage(languages[(current + 1) % languages.Length], true);
    }
}
