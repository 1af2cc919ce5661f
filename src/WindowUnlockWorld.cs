/*
 * The window that unlocks a locked world by stars or buys it (ElementManager id
 * "WindowUnlockWorld").
 */
using CatlikeCoding.TextBox;
using UnityEngine;

public class WindowUnlockWorld : MonoBehaviour
{
    public TextBox textBoxStars;
    public TextBox textBoxPrice;

    string worldId;
    string sku;

    public void Init(string worldId)
    {
        this.worldId = worldId;
        string stars = SaveManager.GetTotalStarsCount() + "/" + ShopManager.Instance.GetStarsCountToUnlockWorld(worldId);
        FontManager.Instance.SetTextBoxWithText(textBoxStars, stars);

        ShopManager.PriceCategory category = ShopManager.Instance.GetWorldPriceCategory(worldId);
        sku = category.initialized ? category.sku : null;
        string price = string.Empty;
        if (sku != null)
        {
            string priceInCurrency = ShopManager.Instance.GetPriceInCurrency(sku);
            price = priceInCurrency.Length > 0 ? priceInCurrency : category.defaultPrice + "$";
        }
        FontManager.Instance.SetTextBoxWithText(textBoxPrice, price);
    }

    // Unlocks by stars once they are reached; otherwise buys the world's SKU through billing.
    public void Unlock()
    {
        if (ShopManager.Instance.IsWorldUnlocked(worldId))
        {
            EventManager.Instance.OnWorldUnlocked(worldId);
        }
        else if (sku != null)
        {
            FindObjectOfType<IAPManager>().Purchase(sku);
        }
    }
}
