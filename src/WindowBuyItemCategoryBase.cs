/*
 * Base for buy-item windows: Init stores the cost, shows it in the cost text box and starts an
 * empty button list that subclasses fill and lay out in OrderButtons. RunEffect waits 0.2 s, then
 * activates the effect and enables its renderer; OnHide deactivates the effect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class WindowBuyItemCategoryBase : MonoBehaviour
{
	protected int cost;

	public Xft.XffectComponent effect;

	public AdsButtonScript adsButton;
	public Transform adsHost;

	public CatlikeCoding.TextBox.TextBox textBoxCost;
	protected List<Transform> buttons;

	public virtual void Init(int cost)
	{
		this.cost = cost;

		// A new list on each Init, so buttons from an earlier opening are not kept.
		buttons = new List<Transform>();

		FontManager.Instance.SetTextBoxWithText(textBoxCost, cost.ToString(), FontManager.Style.NORMAL, 0f);
	}

	protected abstract void OrderButtons();

	protected virtual IEnumerator RunEffect()
	{
		yield return new WaitForSeconds(0.2f);

		if (effect != null)
		{
			if (!effect.gameObject.activeInHierarchy)
				effect.Active();
			effect.GetComponentInChildren<Renderer>().enabled = true;
		}
	}

	public virtual void OnHide()
	{
		effect.DeActive ();
	}
}
