/*
 * Keeps reward entries in a SerializableDictionary keyed by string under a PlayerRewards root. The
 * SerializationInfo path stores the whole dictionary under the single key Rewards.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;
	
	[Serializable]
	[XmlRoot("PlayerRewards")]
	public class PlayerRewardsXML : ISerializable
	{

		#region ISerializable implementation

		/// <summary>
		/// This field has no XML attribute, so XmlSerializer names its element after the field. The
		/// parameterless constructor starts it empty rather than null.
		/// </summary>
		public SerializableDictionary<string, PlayerRewardXML> Rewards;

		public PlayerRewardsXML() 
		{
			Rewards = new SerializableDictionary<string, PlayerRewardXML>();
		}

		public PlayerRewardsXML (SerializationInfo info, StreamingContext ctxt)
		{
			Rewards = (SerializableDictionary<string, PlayerRewardXML>)info.GetValue ("Rewards", typeof(SerializableDictionary<string, PlayerRewardXML>));
		}
		
		public void GetObjectData (SerializationInfo info, StreamingContext context)
		{
			info.AddValue ("Rewards", Rewards);
		}
		#endregion
		
	}
