/*
 * Tracks one reward entry: whether its daily and additional rewards were collected, stored as
 * attributes, and what each grants, stored as nested RewardContent elements. On the
 * SerializationInfo path both contents are stored as whole objects under their own keys.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.Serialization;
	[Serializable()]
	[XmlType("PlayerReward")]
	public class PlayerRewardXML : ISerializable
	{

		#region ISerializable implementation

		[XmlAttribute("CollectedDailyReward")]
		public bool CollectedDailyReward;
		[XmlAttribute("CollectedAdditionalReward")]
		public bool CollectedAdditionalReward;

		[XmlElement("DailyRewardContent")]
		public RewardContentXML DailyRewardContent;
		[XmlElement("AdditionalRewardContent")]
		public RewardContentXML AdditionalRewardContent;

		/// <summary>
		/// Both rewards start uncollected and both contents start null, so content must be assigned
		/// before anything reads it.
		/// </summary>
		public PlayerRewardXML()
		{
			CollectedDailyReward = false;
			CollectedAdditionalReward = false;
		}

		public PlayerRewardXML (SerializationInfo info, StreamingContext ctxt)
		{
			// These four keys are exactly the ones GetObjectData writes; if any is missing,
			// GetValue throws.
			CollectedDailyReward = (bool)info.GetValue ("CollectedDailyReward", typeof(bool));
			CollectedAdditionalReward = (bool)info.GetValue ("CollectedAdditionalReward", typeof(bool));

			DailyRewardContent = (RewardContentXML)info.GetValue ("DailyRewardContent", typeof(RewardContentXML));
			AdditionalRewardContent = (RewardContentXML)info.GetValue ("AdditionalRewardContent", typeof(RewardContentXML));
		}
		
		public void GetObjectData (SerializationInfo info, StreamingContext context)
		{
			info.AddValue ("CollectedDailyReward", CollectedDailyReward);
			info.AddValue ("CollectedAdditionalReward", CollectedAdditionalReward);

			info.AddValue ("DailyRewardContent", DailyRewardContent);
			info.AddValue ("AdditionalRewardContent", AdditionalRewardContent);
		}

		#endregion

	}
