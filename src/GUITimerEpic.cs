/*
 * Shows a countdown in both the portrait and landscape timers found through ElementManager. Each
 * time the whole second drops, it plays a tick sound and a tick animation.
 */
using UnityEngine;
using CatlikeCoding.TextBox;

public class GUITimerEpic : MonoBehaviour
{
	private Animator clockLandscape;
	private Animator clockPortrait;

	private TextBox timerLandscape;
	private TextBox timerPortrait;

	private int currentTime = 0;
	private int lastTime = 15;

	void Start () {
		GameObject timerPortraitObject = ElementManager.Instance.Get("TimerEpicP");
		GameObject timerLandscapeObject = ElementManager.Instance.Get("TimerEpicL");

		clockPortrait = timerPortraitObject.GetComponent<Animator> ();
		timerPortrait = timerPortraitObject.GetComponent<ReferenceManager>().Get<TextBox>("timerTextBox");

		clockLandscape = timerLandscapeObject.GetComponent<Animator> ();
		timerLandscape = timerLandscapeObject.GetComponent<ReferenceManager>().Get<TextBox>("timerTextBox");

        // Shows 0 s until the first tick, unless SetTime ran before Start.
        UpdateTextBox(timerPortrait, (currentTime.ToString() + " s"));
        UpdateTextBox(timerLandscape, (currentTime .ToString()+ " s"));
	}
	
	public void UpdateTime (float time)
	{
		// Resets the baseline without a tick, so after a rise such as UpdateTime(20),
		// SetTime(19.9) ticks 19.
		lastTime = (int)time;
	}

	public void SetTime (float time)
	{
		currentTime = (int)time;

		// Ticks only when the truncated second falls below the last one shown. From 15,
		// SetTime(14.7) ticks 14, and a following SetTime(14.2) does nothing.
		if (currentTime < lastTime) {
			lastTime = currentTime;

			Tick (lastTime);
		}
	}

	void Tick (int time)
	{
        SoundManager.Instance.PlayOneSound("tick-tock");

		if(clockPortrait != null)
		{
			clockPortrait.SetTrigger("tick");
		}

		if(clockLandscape != null)
		{
			clockLandscape.SetTrigger("tick");
		}

        UpdateTextBox(timerLandscape, time.ToString() + " s");
		UpdateTextBox (timerPortrait, time.ToString() + " s");
	}

	private void UpdateTextBox (TextBox textBox, string text)
	{
        FontManager.Instance.SetTextBoxWithText(textBox, text, FontManager.Style.NORMAL, 0);
	}
}
