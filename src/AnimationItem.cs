/*
 * One animation of a story scenario, played by ScenarioScript before or after the dialogs: shows
 * its object and fires its Animator trigger.
 */
using UnityEngine;

public class AnimationItem : MonoBehaviour
{
    public string trigger;

    public void Play()
    {
        gameObject.SetActive(true);
        GetComponent<Animator>().SetTrigger(trigger);
    }
}
