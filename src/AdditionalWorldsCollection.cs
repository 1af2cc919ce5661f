/*
 * Root of the additional-worlds XML, holding the world list and the special-level list that
 * LevelsManager.Init loads from Resources and that the manager's lookups search. Each XmlArray
 * name doubles as the binary serialization key. The field initializers keep both lists non-null
 * for an object built with the default constructor.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;

[System.Serializable]
[XmlRoot("Root")]
public class AdditionalWorldsCollection : ISerializable
{
    [XmlArray("AdditionalWorldsCollection"), XmlArrayItem("AdditionalWorld")]
    public List<AdditionalWorld> AdditionalWorlds = new List<AdditionalWorld>();

    [XmlArray("SpecialLevels"), XmlArrayItem("SpecialLevel")]
    public List<SpecialLevel> SpecialLevels = new List<SpecialLevel>();

    public AdditionalWorldsCollection()
    {
    }
    public AdditionalWorldsCollection(SerializationInfo info, StreamingContext ctxt)
    {
        AdditionalWorlds = (List<AdditionalWorld>)info.GetValue("AdditionalWorldsCollection", typeof(List<AdditionalWorld>));
        SpecialLevels = (List<SpecialLevel>)info.GetValue("SpecialLevels", typeof(List<SpecialLevel>));
    }
    public void GetObjectData(SerializationInfo info,StreamingContext context)
    {
		info.AddValue("AdditionalWorldsCollection", AdditionalWorlds);
		info.AddValue("SpecialLevels", SpecialLevels);
    }
}
