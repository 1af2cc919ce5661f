/*
 * Holds one avatar record that can be written as attributes of an Avatar XML element or through
 * ISerializable. The SerializationInfo constructor reads back exactly the names that GetObjectData
 * writes, and both paths carry all seven fields.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
[Serializable]
[XmlType(TypeName = "Avatar")]
public class PlayerDataAvatarXml : ISerializable
{
#region ISerializable implementation

	[XmlAttribute("Id")]
	public string Id;

	/// <summary>
	/// State still travels on both paths. Dropping it from GetObjectData would make the constructor
	/// below fail, since GetValue throws when a name is missing.
	/// </summary>
	[XmlAttribute("State"), Obsolete("Please use \"IsBought\"")]
	public int State;

	[XmlAttribute("IsBought")]
	public bool IsBought;

	[XmlAttribute("PrefabPath")]
	public string PrefabPath;

	/// <summary>
	/// The XML attribute name is IsSeen, but the SerializationInfo key is SeenStatus, so the two
	/// formats name this value differently.
	/// </summary>
	[XmlAttribute("IsSeen")]
	public int SeenStatus;

	[XmlAttribute("AvatarAbility")]
	public AvatarAbility AvatarAbility;

	[XmlAttribute("AbilityParameter")]
	public float AbilityParameter;

	public PlayerDataAvatarXml () { }

	public PlayerDataAvatarXml (SerializationInfo info, StreamingContext ctxt)
	{
		Id			= (string)info.GetValue ("Id", 		typeof (string));
		State		= (int) 	info.GetValue ("State", 	typeof (int));

		IsBought    = (bool)		info.GetValue ("IsBought",		typeof(bool));
		PrefabPath	= (string)	info.GetString ("PrefabPath");
		SeenStatus	= (int)		info.GetValue ("SeenStatus",	typeof(int));

		AvatarAbility	= (AvatarAbility)info.GetValue ("AvatarAbility",	typeof(AvatarAbility));
		AbilityParameter	= (float)info.GetValue ("AbilityParameter",	typeof(float));
	}

	public void GetObjectData (SerializationInfo info, StreamingContext context)
	{
		info.AddValue ("Id", 			Id);
		info.AddValue ("State", 		State);

		info.AddValue ("IsBought", 		IsBought);
		info.AddValue ("PrefabPath", 	PrefabPath);
		info.AddValue ("SeenStatus", 	SeenStatus);

		info.AddValue ("AvatarAbility", AvatarAbility);
		info.AddValue ("AbilityParameter", AbilityParameter);
	}

#endregion
}
