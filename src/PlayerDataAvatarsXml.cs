/*
 * Puts the avatar list under a PlayerAvatar root, with each entry as an Avatar element inside
 * Avatars, and keeps the default avatar's Id as a root attribute. The SerializationInfo path
 * stores the whole array under one key.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
	[Serializable]
	[XmlRoot ("PlayerAvatar")]
	public class PlayerDataAvatarsXml : ISerializable {

		#region ISerializable implementation
	
		[XmlArray ("Avatars"), XmlArrayItem ("Avatar")]
		public PlayerDataAvatarXml[] Avatars;

		/// <summary>
		/// This is a plain string; nothing here checks that it matches an Id in Avatars.
		/// </summary>
		[XmlAttribute("DefaultAvatarId")]
		public string DefaultAvatarId;

		public PlayerDataAvatarsXml() {}

		public PlayerDataAvatarsXml (SerializationInfo info, StreamingContext ctxt) {

			Avatars = (PlayerDataAvatarXml[]) info.GetValue ("Avatars", typeof (PlayerDataAvatarXml[]));
			DefaultAvatarId = (string) info.GetValue ("DefaultAvatarId", typeof (string));
		}

		public void GetObjectData (SerializationInfo info, StreamingContext context) {

			info.AddValue ("Avatars", Avatars);
			info.AddValue ("DefaultAvatarId", DefaultAvatarId);
		}

		#endregion
	}
