/*
 * Fills one shop tile for a coin pack and squashes it vertically near the list edges. SetPack
 * writes the texts through FontManager, stores the sku as the buy button's click parameter and
 * chooses the icon. CheckPosition is given the top and bottom edge each time it runs and sets the
 * tile's scale.
 */
using System;
using UnityEngine;

public class CoinsPackControl : MonoBehaviour
{
    public ButtonControl buyButton;
    public ProductIcon[] coinsPackIcons;
    public CatlikeCoding.TextBox.TextBox priceText;
    public CatlikeCoding.TextBox.TextBox discountText;
    public CatlikeCoding.TextBox.TextBox goldCountText;
    public SpriteRenderer packIcon;

    public String coinsPackSku;

    public void ActiveSet(bool value)
    {
        gameObject.SetActive(value);
    }

    public void SetPack(String sku, String price, String goldCount, String image, String discount)
    {
        FontManager.Instance.SetTextBoxWithText(priceText, price);
        FontManager.Instance.SetTextBoxWithText(goldCountText, goldCount);
        buyButton.onClickParameter = sku;

        // Names starting with "coinsPack" come from the local icon array; any other name is taken
        // from ShopManager's downloaded images.
        packIcon.sprite = image.StartsWith("coinsPack") ? GetImageByName(image) : ShopManager.Instance.GetDownloadedImage(image);

        if (discount.Length > 0 && !discount.Equals("0"))
        {
            FontManager.Instance.SetTextBoxWithText(discountText, "+" + discount + "%");
        }
        else
        {
            // An empty or "0" discount hides the whole parent badge, not only the text.
            discountText.transform.parent.gameObject.SetActive(false);
        }
    }

    public Sprite GetImageByName(String spriteName)
    {
        foreach (ProductIcon curIcon in coinsPackIcons)
        {
            if (curIcon.name.Equals(spriteName))
            {
                return curIcon.icon;
            }
        }
        // An unmatched name falls back to the first icon, so the array must not be empty.
        return coinsPackIcons[0].icon;
    }

    public void CheckPosition(float topY, float bottomY)
    {
        float scaleY = 0.0f;
        if (transform.position.y > (topY - 3))
        {
            // The tile shrinks by a quarter per unit past topY - 3. With topY 10 and y 8, scaleY
            // is 0.85 - 1/4 = 0.6; from y 10.4 it is at most zero, so the scale becomes 0.001.
            scaleY = 0.85f - (transform.position.y - (topY - 3)) / 4;
            if (scaleY > 0)
            {
                transform.localScale = new Vector3(0.85f, scaleY, 1);
            }
            else
            {
                transform.localScale = new Vector3(0.001f, 0.001f, 1);
            }
        } 
        else
            if (transform.position.y < (bottomY + 2))
            {
                // Example: with bottomY -10 and y -9, scaleY is 0.85 - (-8 - -9)/4 = 0.6.
                scaleY = 0.85f - ((bottomY + 2) - transform.position.y) / 4;
                if (scaleY > 0)
                {
                    transform.localScale = new Vector3(0.85f, scaleY, 1);
                }
                else
                {
                    transform.localScale = new Vector3(0.001f, 0.001f, 1);
                }
            }
            else
            {
                // Between the two bands the tile is set active and restored to the full 0.85
                // scale.
                Active(true);
                transform.localScale = new Vector3(0.85f, 0.85f, 1);
            }
    }

    private void Active(bool value)
    {
        gameObject.SetActive(value);
    }
}
