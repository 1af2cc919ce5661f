/*
 * Shows the life-refill countdown in a text box while the life-counter event says to show it, and
 * clears the text when it says to hide it.
 */
using UnityEngine;
using CatlikeCoding.TextBox;

public class LifeTimer : MonoBehaviour {

	public TextBox timer;
		
	void Awake()
	{
		//Register Events
		EventManager.onLifeCounterChanged += OnLifeCounterChanged;
	}

	void OnDestroy()
	{
		//Unregister Events
		EventManager.onLifeCounterChanged -= OnLifeCounterChanged;
	}

	private void OnLifeCounterChanged(bool show, int hours, int minutes, int seconds)
	{
		//If should show
		if(show)
		{
			ShowCounter(hours, minutes, seconds);
		}
		//If should hide
		else
		{
			FontManager.Instance.SetTextBoxWithText(timer, string.Empty , FontManager.Style.NORMAL, 0);
		}
		
	}

	private void ShowCounter(int hours, int minutes, int seconds)
	{
		string timerText = string.Empty;
		
		// Hours appear only when positive, so 0 h 5 m 7 s gives "05:07" and 1 h 2 m 3 s gives
		// "01:02:03".
		if(hours > 0)
		{
			timerText += hours < 10 ? "0" + hours.ToString() + ":" : hours.ToString() + ":";
		}
		
		timerText += minutes < 10 ? "0" + minutes.ToString() + ":" : minutes.ToString() + ":";
		
		timerText += seconds < 10 ? "0" + seconds.ToString() : seconds.ToString();;
		
		//Set the counter
		FontManager.Instance.SetTextBoxWithText(timer, timerText , FontManager.Style.NORMAL, 0);
		
	}
}
