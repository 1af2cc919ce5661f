/*
 * Fades a shadow sprite in and out over timeTransition seconds when EventManager raises shadow
 * events. The WindowShadow element show is raised at the start of a fade-in, and its hide is
 * raised at the end of a fade-out.
 */
using UnityEngine;

public class GUIShadowWindow : MonoBehaviour
{
	public GameObject shadowObject;
	private SpriteRenderer shadowRenderer;

	public Transform positionShow;
	private bool runTransition = false;
	private float currentTimeTransition = 0;
	public float timeTransition = 0.5f;
	/// <summary>
	/// Static, so the fade direction is shared by every instance.
	/// </summary>
	private static bool isHide = false;
	public static bool IsHide
	{
		get { return isHide; }
	}

	void Start ()
	{
		shadowRenderer = shadowObject.GetComponent<SpriteRenderer>();

		EventManager.onShadowShow += HandleonShadowShow;
		EventManager.onShadowHide += HandleonShadowHide;
	}

	void OnDestroy()
	{
		EventManager.onShadowShow -= HandleonShadowShow;
		EventManager.onShadowHide -= HandleonShadowHide;
	}

	void Update ()
	{
		if (runTransition)
		{
			currentTimeTransition += Time.deltaTime;

			Color color = shadowRenderer.color;

			if (isHide)
			{
				// Alpha is capped at 0.5. With timeTransition 0.5, a fade-out stays at 0.5 until
				// 0.25 s and then falls to 0 at 0.5 s, while a fade-in reaches 0.5 at 0.25 s and
				// holds there.
				color.a = Mathf.Clamp (1 - (1 / timeTransition) * currentTimeTransition, 0f, 0.5f);
			} else {
				color.a = Mathf.Clamp ((1 / timeTransition) * currentTimeTransition, 0f, 0.5f);
			}

			shadowRenderer.color = color;

			if (currentTimeTransition >= timeTransition)
			{
				currentTimeTransition = 0;
				runTransition = false;

				if (isHide)
				{
					EventManager.Instance.OnHideGUIElement ("WindowShadow");
				}
			}
		}
	}

	void HandleonShadowHide ()
	{
		isHide = true;
		runTransition = true;
		currentTimeTransition = 0;

		Color color = shadowRenderer.color;
		color.a = 0.5f;
		shadowRenderer.color = color;
	}
	
	void HandleonShadowShow ()
	{
		isHide = false;
		runTransition = true;
		currentTimeTransition = 0;

		Color color = shadowRenderer.color;
		color.a = 0;
		shadowRenderer.color = color;

        EventManager.Instance.OnShowGUIElement ("WindowShadow");
	}
}
