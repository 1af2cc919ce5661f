// The story dialog window (object "DialogWindow") in which ScenarioScript's dialogs are shown.
using UnityEngine;

public class DialogWindow : MonoBehaviour
{
    public void ClearWindow()
    {
        throw new System.NotImplementedException("[13 settings]");
    }
}
