/*
 * Tool button ("Tool"-tagged) as a tool tutorial sees it: on or off while the tutorial runs.
 */
using UnityEngine;

public class TutorialTool : MonoBehaviour
{
    public void SetTutorial(bool value)
    {
        throw new System.NotImplementedException("[6 boosters]");
    }
}
