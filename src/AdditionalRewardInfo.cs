/*
 * The possible outcomes of one additional reward:
 * DailyRewards/AdditionalReward[@Id]/Elements/Element @Name @Count @Probability @ProbabilityGroup
 * [@Condition] in the catalogue. ERROR when the reward is missing.
 */
using System.Collections.Generic;
using System.Xml;

public class AdditionalRewardInfo
{
	/// <summary>
	/// One outcome. An empty Name is a "nothing" outcome; a missing Condition always holds.
	/// </summary>
	public class RewardData
	{
		public string Condition;
		public int probabilityGroup;
		public float probability;
		public string Name;
		public int Count;
	}

	public bool ERROR;
	public List<RewardData> dataList = new List<RewardData>();

	public AdditionalRewardInfo(string rewardId)
	{
		XmlNode reward = ShopManager.Instance.ShopData.SelectSingleNode("DailyRewards/AdditionalReward[@Id='" + rewardId + "']");
		if (reward == null)
		{
			ERROR = true;
			return;
		}
		foreach (XmlNode el in reward.SelectNodes("Elements/Element"))
		{
			RewardData data = new RewardData();
			XmlNode condition = el.Attributes.GetNamedItem("Condition");
			data.Condition = condition != null ? condition.InnerText : "true()";
			data.probabilityGroup = int.Parse(el.Attributes.GetNamedItem("ProbabilityGroup").InnerText);
			data.probability = float.Parse(el.Attributes.GetNamedItem("Probability").InnerText);
			data.Name = el.Attributes.GetNamedItem("Name").InnerText;
			data.Count = int.Parse(el.Attributes.GetNamedItem("Count").InnerText);
			dataList.Add(data);
		}
	}
}
