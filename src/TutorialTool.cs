/*
 * Tool button ("Tool"-tagged) as a tool tutorial sees it: on or off while the tutorial runs.
 */
using UnityEngine;

public class TutorialTool : MonoBehaviour
{
    // While a tool tutorial runs, the tools it does not point at can't be tapped.
    public void SetTutorial(bool value)
    {
        ToolElement tool = GetComponentInChildren<ToolElement>();
        if (tool != null)
        {
            tool.IsLocked = value;
            tool.collider2D.enabled = !value;
        }
    }
}
