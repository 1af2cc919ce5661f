/*
 * Shows a character face and a localized bubble text picked from a star count. Call Reset first,
 * since SetFace does not hide faces shown earlier.
 */
using UnityEngine;

public class NellySummary : MonoBehaviour
{
    enum State
    {
        Lost,
        Medium,
        Win,
    }

    const string languageKey = "WindowSummary.Nelly.";
	public CatlikeCoding.TextBox.TextBox textBox;
    public GameObject[] faces;
    public GameObject bubble;

    public void Reset()
    {
        FontManager.Instance.SetTextBoxWithText(textBox, string.Empty, FontManager.Style.NORMAL, 0);

        bubble.gameObject.SetActive(false);
        foreach (var face in faces) face.SetActive(false);
    }

    public void SetFace(int starsCount)
    {
        // Three stars gives Win, one or two gives Medium, and anything else gives Lost. faces is
        // indexed in enum order, so two stars uses faces[1] and the key
        // WindowSummary.Nelly.Medium.1.
        State state = State.Lost;

        if (starsCount > 0 && starsCount < 3)
            state = State.Medium;
        else if (starsCount == 3)
            state = State.Win;

        bubble.gameObject.SetActive(true);
        faces[(int)state].SetActive(true);

        int tip = 1;
        string key = languageKey + state.ToString() + "." + tip;
        FontManager.Instance.SetTextBoxWithKey(textBox, key, FontManager.Style.NORMAL, 0);
    }
}
