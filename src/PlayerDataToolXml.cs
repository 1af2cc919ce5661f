/*
 * Records one tool slot as the Id, Count, UsedCount and BoughtCount attributes of a Tool element,
 * and uses the same four names as SerializationInfo keys. PlayerDataXml keeps an array of these
 * and indexes it by tool type.
 */
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System;

	[Serializable]
	[XmlType(TypeName="Tool")]
	public class PlayerDataToolXml : ISerializable
	{
		#region ISerializable implementation
		/// <summary>
		/// When PlayerDataXml(int) builds the array, Id equals the slot's position; for example,
		/// the third slot gets Id 2.
		/// </summary>
		[XmlAttribute("Id")]
		public int Id;
		[XmlAttribute("Count")]
		public int Count;
		[XmlAttribute("UsedCount")]
		public int UsedCount;
		[XmlAttribute("BoughtCount")]
		public int BoughtCount;
		
		public PlayerDataToolXml() {}

		public PlayerDataToolXml (SerializationInfo info, StreamingContext ctxt)
		{
			Id = (int)info.GetValue ("Id", typeof(int));
			Count = (int)info.GetValue ("Count", typeof(int));
			UsedCount = (int)info.GetValue("UsedCount",typeof(int));
			BoughtCount = (int)info.GetValue("BoughtCount", typeof(int));
		}

		public void GetObjectData (SerializationInfo info, StreamingContext context)
		{
			info.AddValue ("Id", Id);
			info.AddValue ("Count", Count);
			info.AddValue ("UsedCount", UsedCount);
			info.AddValue ("BoughtCount", BoughtCount);
		}
		#endregion
	}
