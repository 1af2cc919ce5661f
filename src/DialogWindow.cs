/*
 * The story dialog window (object "DialogWindow") in which ScenarioScript's dialogs are shown: a
 * speaker's avatar and a text.
 */
using UnityEngine;
using CatlikeCoding.TextBox;

public class DialogWindow : MonoBehaviour
{
    public TextBox text;
    public Transform avatarPlace;
    private GameObject avatar;

    public void Show(GameObject avatarPrefab, string key)
    {
        ClearWindow();
        avatar = Instantiate(avatarPrefab) as GameObject;
        avatar.transform.parent = avatarPlace;
        avatar.transform.localPosition = Vector3.zero;
        FontManager.Instance.SetTextBoxWithKey(text, key);
    }

    public void ClearWindow()
    {
        if (avatar != null)
        {
            Destroy(avatar);
        }
        FontManager.Instance.SetTextBoxWithoutStyle(text, string.Empty);
    }
}
