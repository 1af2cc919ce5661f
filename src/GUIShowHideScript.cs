/*
 * Shows or hides everything beneath its object when a window element event names it, and a hide
 * event for ALL also hides it. It starts hidden on Awake. GUIMovableScript calls SetEnableRender
 * directly to hide its parts before revealing one.
 */
using UnityEngine;

public class GUIShowHideScript : MonoBehaviour
{
    public string windowName;

    void Awake()
    {
        EventManager.onShowGUIWindowElement += EventManager_onShowGUIWindowElement;
        EventManager.onHideGUIWindowElement += EventManager_onHideGUIWindowElement;
        
        SetEnableRender (false);
    }

    void EventManager_onShowGUIWindowElement (string elementName)
    {
        if (elementName.Equals(windowName))
        {
            SetEnableRender(true);
        }
    }

    void EventManager_onHideGUIWindowElement (string elementName)
    {
        if (elementName.Equals(windowName) || elementName.Equals("ALL"))
        {
            Debug.Log("Hide window : " + elementName);

            SetEnableRender (false);
        }
    }

    void OnDestroy ()
    {
        EventManager.onShowGUIWindowElement -= EventManager_onShowGUIWindowElement;
        EventManager.onHideGUIWindowElement -= EventManager_onHideGUIWindowElement;
    }

    public void SetEnableRender(bool value)
    {
        // GetComponentsInChildren includes this object and only active ones, so inactive children
        // keep their state.
        SpriteRenderer[] childsSprite = GetComponentsInChildren<SpriteRenderer>();

        foreach (SpriteRenderer childSprite in childsSprite)
        {
			childSprite.enabled = value;
        }

		Renderer[] childsRender = GetComponentsInChildren<Renderer>();

		foreach (Renderer childRender in childsRender)
		{
			childRender.enabled = value;
		}

		Collider2D[] childsCollider = GetComponentsInChildren<Collider2D>();
		
		foreach (Collider2D childCollider in childsCollider)
		{
			// When enabling, colliders that carry a locked ToolElement stay disabled; disabling
			// always applies.
			ToolElement toolElement = childCollider.GetComponent<ToolElement>();

			if (value && toolElement)
			{
				if (!toolElement.IsLocked)
				{
					childCollider.enabled = value;
				}
			} else {
				childCollider.enabled = value;
			}
		}

		// Animators are turned off along with the visuals, so hidden parts do not keep animating.
		Animator[] childsAnimator = GetComponentsInChildren<Animator>();
		
		foreach (Animator childAnimator in childsAnimator)
		{
         	childAnimator.enabled = value;
        }
    }
}
