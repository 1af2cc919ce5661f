// One animation of a story scenario, played by ScenarioScript before or after the dialogs.
using UnityEngine;

public class AnimationItem : MonoBehaviour
{
    public void Play()
    {
        throw new System.NotImplementedException("[13 settings]");
    }
}
