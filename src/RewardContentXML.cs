/*
 * Describes what one reward grants: gold, lives, extra moves, a list of tool amounts and a list of
 * avatar numbers. AddTool grows the tool list on demand so that tool type n sits at index n - 1.
 * Both serialization paths carry all five members.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Runtime.Serialization;

	[Serializable()]
	[XmlType("RewardContent")]
	public class RewardContentXML: ISerializable
	{
		#region ISerializable implementation
		[XmlElement("Gold")]
		public int Gold;
		[XmlElement("Lifes")]
		public int Lifes;
		[XmlElement("ExtraMoves")]
		public int ExtraMoves;
		[XmlElement("Tools")]
		public List<RewardToolXml> Tools;
        /// <summary>
        /// Avatars has no XML attribute, so it is written under its field name.
        /// </summary>
        public List<int> Avatars;

        public RewardContentXML()
		{
			Tools = new List<RewardToolXml>();
            Avatars = new List<int>();
		}

		public RewardContentXML (SerializationInfo info, StreamingContext ctxt)
		{
			Gold = (int)info.GetValue ("Gold", typeof(int));
			Lifes = (int)info.GetValue ("Lifes", typeof(int));
			ExtraMoves = (int)info.GetValue ("ExtraMoves", typeof(int));

			Tools = (List<RewardToolXml>)info.GetValue ("Tools", typeof(List<RewardToolXml>));
            Avatars = (List<int>)info.GetValue("Avatars", typeof(List<int>));
		}

		/// <summary>
		/// Pads the list with empty entries until it holds at least toolType items, then adds to
		/// the entry at toolType - 1. For example, AddTool(3, 2) on an empty list adds three
		/// entries; the third gets Id 3 and Count 2, and the first two keep Id 0 and Count 0.
		/// toolType must be at least 1, because 0 gives index -1 and the indexer throws.
		/// </summary>
		public void AddTool(int toolType, int count)
		{
			while(toolType > Tools.Count)
			{
				Tools.Add(new RewardToolXml());
			}
			int toolIndex= toolType-1;
			RewardToolXml tool = Tools[toolIndex];
			tool.Id = toolType;
			tool.Count+=count;
			Tools[toolIndex] = tool;
		}
		
		public void GetObjectData (SerializationInfo info, StreamingContext context)
		{
			info.AddValue ("Gold", Gold);
			info.AddValue ("Lifes", Lifes);
			info.AddValue ("ExtraMoves", ExtraMoves);

			info.AddValue ("Tools", Tools);
            info.AddValue("Avatars", Avatars);
		}
		#endregion
	}
