/*
 * Base for special-level panels: each subclass casts Init's arguments itself, and pattern is the
 * placeholder replaced in localized text.
 */
using UnityEngine;

public abstract class CategoryBaseSpecialLevel : MonoBehaviour
{
	protected const string pattern = "XXX";
	public abstract void Init(params object[] parameters);
	public abstract void AutoUpdate();
}
