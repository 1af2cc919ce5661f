/*
 * Holds a tool id and amount for reward content, written either as Id and Count attributes of a
 * Tool element or as two SerializationInfo keys.
 */
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System;

	[Serializable]
	[XmlType(TypeName="Tool")]
	public class RewardToolXml : ISerializable
	{
		#region ISerializable implementation
		/// <summary>
		/// Inside RewardContentXML, AddTool sets this to the one-based tool type, which is one more
		/// than the entry's list index.
		/// </summary>
		[XmlAttribute("Id")]
		public int Id;
		[XmlAttribute("Count")]
		public int Count;
		public RewardToolXml() {}

		public RewardToolXml (SerializationInfo info, StreamingContext ctxt)
		{
			Id = (int)info.GetValue ("Id", typeof(int));
			Count = (int)info.GetValue ("Count", typeof(int));
		}

		public void GetObjectData (SerializationInfo info, StreamingContext context)
		{
			info.AddValue ("Id", Id);
			info.AddValue ("Count", Count);
		}
		#endregion
	}
