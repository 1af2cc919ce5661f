/*
 * Panel variant with nothing to set up or refresh: Init and AutoUpdate are both empty.
 */
using UnityEngine;

public class CategoryFirstPlaySpecialLevel : CategoryBaseSpecialLevel
{
	public override void Init(params object[] parameters)
	{
	}

	public override void AutoUpdate()
	{
	}
}
