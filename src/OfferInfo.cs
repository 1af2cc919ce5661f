/*
 * What the shop shows of one special offer, read from its SpecialOffer node in the catalogue. ERROR
 * is set when the offer can't be read.
 */
using System;
using System.Collections.Generic;
using System.Xml;

public class OfferInfo
{
	public bool ERROR;
	public string id;
	public List<string> elementsNames = new List<string>();
	public List<int> elementsCounts = new List<int>();
	public string name = string.Empty;
	public string description = string.Empty;
	public string price = string.Empty;
	public string discount = string.Empty;
	public string imageLink = string.Empty;
	public double endDateTimestamp;

	private XmlNode offer;

	/// <summary>
	/// Reads the id and the elements. Name, description, price, discount, image and end time are
	/// read by allOfferInfo.
	/// </summary>
	public OfferInfo(string id)
	{
		this.id = id;
		offer = ShopManager.Instance.ShopData.SelectSingleNode("SpecialOffers/SpecialOffer[@Id='" + id + "']");
		if (offer == null)
		{
			ERROR = true;
			return;
		}
		foreach (XmlNode el in offer.SelectNodes("Elements/Element"))
		{
			elementsNames.Add(el.Attributes.GetNamedItem("Name").InnerText);
			elementsCounts.Add(int.Parse(el.Attributes.GetNamedItem("Count").InnerText));
		}
	}

	/// <summary>
	/// Fills the rest of the info. The name is the language value of the optional Name attribute;
	/// the description lists the elements. The price is in gold for a gold offer, else the store
	/// price, else DefaultPrice.
	/// </summary>
	public OfferInfo allOfferInfo
	{
		get
		{
			if (ERROR) return this;
			try
			{
				ShopManager shop = ShopManager.Instance;
				XmlNode nameAttr = offer.Attributes.GetNamedItem("Name");
				name = nameAttr != null ? ProgressManager.Instance.GetLanguageValue(nameAttr.InnerText) : string.Empty;
				List<string> parts = new List<string>();
				for (int i = 0; i < elementsNames.Count; i++)
				{
					parts.Add(elementsCounts[i] + " " + shop.GetSpecialOfferItemName(elementsNames[i]));
				}
				description = string.Join(", ", parts.ToArray());
				if (shop.IsOfferByGold(id))
				{
					price = shop.GetPriceInGold(id).ToString();
				}
				else
				{
					price = shop.GetPriceInCurrency(offer.Attributes.GetNamedItem("SKU").InnerText, false);
					XmlNode defaultPrice = offer.Attributes.GetNamedItem("DefaultPrice");
					if (price.Length == 0 && defaultPrice != null)
					{
						price = defaultPrice.InnerText;
					}
				}
				discount = shop.CalculateOfferDiscount(offer).ToString();
				XmlNode image = offer.Attributes.GetNamedItem("Image");
				imageLink = image != null ? image.InnerText : string.Empty;
				endDateTimestamp = shop.GetOfferEndDateTimestamp(id);
			}
			catch (Exception e)
			{
				UnityEngine.Debug.LogWarning("OfferInfo " + id + ": " + e.Message);
				ERROR = true;
			}
			return this;
		}
	}
}
