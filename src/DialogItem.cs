/*
 * One line of a story dialog, played by ScenarioScript until isComplete: shown in the DialogWindow,
 * complete on the next tap.
 */
using UnityEngine;

public class DialogItem : MonoBehaviour
{
    public bool isComplete;
    public string textKey;
    public bool secondarySpeaks;
    private bool shown;

    public void Play(GameObject avatarPrimary, GameObject avatarSecondary)
    {
        if (!shown)
        {
            shown = true;
            GameObject.Find("DialogWindow").GetComponent<DialogWindow>().Show(secondarySpeaks ? avatarSecondary : avatarPrimary, textKey);
        }
        else if (Input.GetMouseButtonUp(0))
        {
            shown = false;
            isComplete = true;
        }
    }
}
