// One line of a story dialog, played by ScenarioScript until isComplete.
using UnityEngine;

public class DialogItem : MonoBehaviour
{
    public bool isComplete;

    public void Play(GameObject avatarPrimary, GameObject avatarSecondary)
    {
        throw new System.NotImplementedException("[13 settings]");
    }
}
