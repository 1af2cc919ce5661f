/*
 * The elements of one daily reward: DailyRewards/DailyReward[@Id]/Elements/Element @Name @Count in
 * the catalogue. ERROR when the reward is missing.
 */
using System.Collections.Generic;
using System.Xml;

public class DailyRewardInfo
{
	public bool ERROR;
	public List<string> elementsNames = new List<string>();
	public List<int> elementsCounts = new List<int>();

	public DailyRewardInfo(string rewardId)
	{
		XmlNode reward = ShopManager.Instance.ShopData.SelectSingleNode("DailyRewards/DailyReward[@Id='" + rewardId + "']");
		if (reward == null)
		{
			ERROR = true;
			return;
		}
		foreach (XmlNode el in reward.SelectNodes("Elements/Element"))
		{
			elementsNames.Add(el.Attributes.GetNamedItem("Name").InnerText);
			elementsCounts.Add(int.Parse(el.Attributes.GetNamedItem("Count").InnerText));
		}
	}
}
