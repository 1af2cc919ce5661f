/*
 * Shows how many required levels the player has finished as a row of active and inactive sprites.
 * It enables the sacrifice-with-levels button only when enough levels are finished. Init expects
 * three boxed ints: the lives to play, the number of levels needed and the number finished.
 */
using UnityEngine;

public class CategorySacrificePlaySpecialLevel : CategoryBaseSpecialLevel
{
	const string playForLivesKey = "WindowSpecialLevel.PlayUsingLives";
	const string playForLevelsKey = "WindowSpecialLevel.PlayUsingLevels";

	public ButtonControl buttonSacrificeWithLevels;
	public SpriteRenderer[] levels;

	public Sprite activeSprite;
	public Sprite inactiveSprite;

	public override void Init(params object[] parameters)
	{
		int livesToPlay = (int)parameters[0];
		int countLevelsNeeded = (int)parameters[1];
		int countLevelsFinished = (int)parameters[2];

		for (int i = 0; i < levels.Length; i++) 
		{
			// Sprite i is lit when at least i+1 levels are finished: with 2 finished and 4 slots,
			// slots 0 and 1 are active and slots 2 and 3 inactive.
			if (countLevelsFinished >= i+1)
				levels[i].sprite = activeSprite;
			else
				levels[i].sprite = inactiveSprite;
		}

		if (countLevelsFinished >= countLevelsNeeded)
			buttonSacrificeWithLevels.SetActiveButton(true);
		else
			buttonSacrificeWithLevels.SetActiveButton(false);
	}

	/// <summary>
	/// Turns every renderer and 2D collider on this transform and below on or off, hiding the
	/// branch without deactivating it.
	/// </summary>
	private void SetVisibleChildren(Transform t, bool value)
	{
		if (t.renderer != null)
			t.renderer.enabled = value;
		if (t.collider2D != null)
			t.collider2D.enabled = value;

		foreach(Renderer renderer in t.GetComponentsInChildren<Renderer>())
		{
			renderer.enabled = value;
		}

		foreach(Collider2D collider in t.GetComponentsInChildren<Collider2D>())
		{
			collider.enabled = value;
		}
	}	

	public override void AutoUpdate()
	{
	}
}
