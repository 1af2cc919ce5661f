/*
 * One avatar of the shop window's avatar list: its price and a buy button carrying the avatar id,
 * both hidden once bought.
 */
using UnityEngine;
using CatlikeCoding.TextBox;

public class WindowShop_AvatarElement : BinderComponent
{
	[HideInInspector]
	public int index;

	public TextBox priceText;
	public ButtonControl buyButton;
	public GameObject boughtMark;

	public void SetBinding(PlayerDataAvatarXml avatar, int avatarIndex)
	{
		index = avatarIndex;
		SetBinding(avatar);
	}

	public override void RefreshBindings()
	{
		PlayerDataAvatarXml avatar = (PlayerDataAvatarXml)BindingSource;
		bool isBought = AvatarsManager.GetAvatarIsBought(avatar.Id);
		boughtMark.SetActive(isBought);
		buyButton.gameObject.SetActive(!isBought);
		buyButton.onClickParameter = avatar.Id;
		string price = isBought || !ShopManager.Instance.IsAvatarShowInShop(avatar.Id) ? string.Empty : ShopManager.Instance.GetAvatarPrice(avatar.Id).ToString();
		FontManager.Instance.SetTextBoxWithText(priceText, price, FontManager.Style.CLIP);
	}
}
