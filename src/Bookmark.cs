/*
 * One bookmark of the shop window: shows or hides its page and its notification mark. WindowShop
 * matches it to a page by name.
 */
using UnityEngine;

public class Bookmark : MonoBehaviour
{
	public GameObject pageObject;
	public GameObject notification;
	[HideInInspector]
	public bool seen;

	public void SetActivePage(bool value)
	{
		pageObject.SetActive(value);
	}

	public void SetActiveNotification(bool value)
	{
		notification.SetActive(value);
	}
}
