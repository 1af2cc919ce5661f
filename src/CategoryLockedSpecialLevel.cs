/*
 * Fills the locked-level panel from two int arguments, current stars and goal stars. It writes the
 * localized goal line with the goal count, a stars/goal counter, and the localized line giving the
 * number of stars still needed.
 */
using UnityEngine;

public class CategoryLockedSpecialLevel : CategoryBaseSpecialLevel
{
	const string descriptionKey = "WindowSpecialLevel.UnlockDescription";
	const string toGoKey = "WindowSpecialLevel.UnlockToGo";

	public CatlikeCoding.TextBox.TextBox textBoxGoal;
	public CatlikeCoding.TextBox.TextBox textBoxSteps;
	public CatlikeCoding.TextBox.TextBox textBoxStarsToGo;

	public override void Init(params object[] parameters)
	{
		// Both arguments must be boxed ints; any other type makes the unboxing casts throw.
		int stars = (int)parameters[0];
		int goalStars = (int)parameters[1];

		string description = ProgressManager.Instance.GetLanguageValue(descriptionKey);
		description = description.Replace(pattern, goalStars.ToString());
		FontManager.Instance.SetTextBoxWithText(textBoxGoal, description, FontManager.Style.NORMAL, 0f);

		string goal = stars + "/" + goalStars;
		FontManager.Instance.SetTextBoxWithText(textBoxSteps, goal, FontManager.Style.NORMAL, 0f);

		string toGo = ProgressManager.Instance.GetLanguageValue(toGoKey);
		// Example: 7 of 10 stars shows the counter 7/10 and puts 3 in place of pattern in the to-go
		// text.
		int starsToGo = goalStars - stars;
		toGo = toGo.Replace(pattern, starsToGo.ToString());
		FontManager.Instance.SetTextBoxWithText(textBoxStarsToGo, toGo, FontManager.Style.NORMAL, 0f);
	}

	public override void AutoUpdate()
	{
	}
}
