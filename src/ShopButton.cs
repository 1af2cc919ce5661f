/*
 * Shows or hides the notification object whenever the shop-updated event fires, subscribing in
 * Awake and unsubscribing in OnDestroy.
 */
using UnityEngine;

public class ShopButton : MonoBehaviour
{
	public GameObject notification;

	void Awake () {
		EventManager.onShopUpdated += HandleonShopUpdated;
	}

	void HandleonShopUpdated (bool value)
	{
		notification.SetActive (value);
	}

	void OnDestroy () {
		EventManager.onShopUpdated -= HandleonShopUpdated;
	}
}
