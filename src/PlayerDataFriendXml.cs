/*
 * Stores one friend as the Id and Name attributes of a Friend element, and writes and reads the
 * same two keys through SerializationInfo.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.Serialization;
	[Serializable]
	[XmlType(TypeName="Friend")]
	public class PlayerDataFriendXml : ISerializable
	{
		#region ISerializable implementation
		[XmlAttribute("Id")]
		public string Id;
		[XmlAttribute("Name")]
		public string Name;

		public PlayerDataFriendXml(){}
		/// <summary>
		/// Both keys must be present in the stored data, because GetValue throws on a missing name.
		/// </summary>
		public PlayerDataFriendXml (SerializationInfo info, StreamingContext ctxt)
		{
			Id = (string)info.GetValue ("Id", typeof(string));
			Name = (string)info.GetValue ("Name", typeof(string));
		}

		public void GetObjectData (SerializationInfo info, StreamingContext context)
		{
			info.AddValue ("Id", Id);
			info.AddValue ("Name", Name);
		}
		#endregion
	}
