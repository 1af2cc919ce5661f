/*
 * Shows a countdown in a text box and keeps the play button active while time remains. Init stores
 * the remaining time, read as TimeSpan ticks, and enables the button. AutoUpdate does nothing
 * before Init; after that it rewrites the text on each call, and at zero or less it shows 00:00
 * and disables the button.
 */
using UnityEngine;
using System;

public class CategoryUnlimitedAccessSpecialLevel : CategoryBaseSpecialLevel
{
	public CatlikeCoding.TextBox.TextBox textBoxtimeRemained;
	public ButtonControl playButton;

	long timeRemained;
	bool initialized;

	public override void Init(params object[] parameters)
	{
		// The argument must be a boxed long; a boxed int would fail this unboxing cast.
		timeRemained = (long)parameters[0];
		playButton.SetActiveButton(true);

		initialized = true;
	}

	public override void AutoUpdate()
	{
		if (initialized)
		{
			string text = string.Empty;
			if (timeRemained > 0)
			{
				TimeSpan t = new TimeSpan(timeRemained);
				text = GetTime(t.Hours, t.Minutes, t.Seconds);
			}
			else
			{
				text = "00:00";
				playButton.SetActiveButton(false);
			}
			FontManager.Instance.SetTextBoxWithText(textBoxtimeRemained, text, FontManager.Style.NORMAL, 0f);
		}
	}

	string GetTime(int hours, int minutes, int seconds)
	{
		string text = string.Empty;
		// Hours appear only when non-zero: 1 h 2 m 3 s gives 01:02:03, and 5 m 7 s gives 05:07.
		if (hours > 0)
		{
			text += (hours < 10 ? "0" + hours.ToString() + ":" : hours.ToString() + ":");
		}
		text += (minutes < 10 ? "0" + minutes.ToString() + ":" : minutes.ToString() + ":");
		text += (seconds < 10 ? "0" + seconds.ToString() : seconds.ToString());
		return text;
	}
}
