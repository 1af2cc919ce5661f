/*
 * What the shop shows of one coin pack, read from its CoinsPack node in the catalogue.
 */
using System.Xml;

public class CoinsPackInfo
{
	public string id;
	public string price;
	public string image;
	public string discount;
	public int goldCount;

	public CoinsPackInfo(string id) : this(ShopManager.Instance.ShopData.SelectSingleNode("CoinsPacks/CoinsPack[@Id='" + id + "']"))
	{
	}

	/// <summary>
	/// The price is the store price once the inventory is known, else DefaultPrice. The discount is
	/// the bonus over the reference pack, in percent.
	/// </summary>
	public CoinsPackInfo(XmlNode pack)
	{
		id = pack.Attributes.GetNamedItem("Id").InnerText;
		goldCount = int.Parse(pack.Attributes.GetNamedItem("Count").InnerText);
		price = ShopManager.Instance.GetPriceInCurrency(pack.Attributes.GetNamedItem("SKU").InnerText, false);
		if (price.Length == 0)
		{
			price = pack.Attributes.GetNamedItem("DefaultPrice").InnerText;
		}
		XmlNode imageAttr = pack.Attributes.GetNamedItem("Image");
		image = imageAttr != null ? imageAttr.InnerText : string.Empty;
		discount = ShopManager.Instance.CalculateCoinsPackBonus(id).ToString();
	}
}
