/*
 * Configuration record for one special level: its host prefabs, unlock and play requirements, an
 * event window and a publisher filter. It is loaded as an item of
 * AdditionalWorldsCollection.SpecialLevels and looked up by Id through LevelsManager. The XML
 * attribute names are also the ISerializable keys, so the two must change together.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

[System.Serializable]
[XmlType(TypeName = "SpecialLevel")]
public class SpecialLevel : ISerializable
{
    public SpecialLevel()
    {
    }
    /// <summary>
    /// Reads every key that GetObjectData writes, so a stream lacking any of them throws
    /// SerializationException.
    /// </summary>
    public SpecialLevel(SerializationInfo info, StreamingContext ctxt)
    {
        Id = (string)info.GetValue("Id", typeof(string));

        ButtonHostPrefab = (string)info.GetValue("ButtonHostPrefab", typeof(string));
        StartWindowHostPrefab = (string)info.GetValue("StartWindowHostPrefab", typeof(string));
        FinishWindowHostPrefab = (string)info.GetValue("FinishWindowHostPrefab", typeof(string));

        StarsToUnlock = (int)info.GetValue("StarsToUnlock", typeof(int));
        LevelsToPlay = (int)info.GetValue("LevelsToPlay", typeof(int));
        LivesToPlay = (int)info.GetValue("LivesToPlay", typeof(int));

        // Unix time stamps for LevelsManager.IsValidSpecialLevel, which accepts the level only
        // strictly between start and end.
        EventStart = (int)info.GetValue("EventStart", typeof(int));
        EventEnd = (int)info.GetValue("EventEnd", typeof(int));

        Publishers = (string)info.GetValue("Publishers", typeof(string));
    }

    [XmlAttribute("Id")]
    public string Id { get; set; }

    [XmlAttribute("ButtonHostPrefab")]
    public string ButtonHostPrefab { get; set; }

    [XmlAttribute("StartWindowHostPrefab")]
    public string StartWindowHostPrefab { get; set; }

    [XmlAttribute("FinishWindowHostPrefab")]
    public string FinishWindowHostPrefab { get; set; }

    [XmlAttribute("StarsToUnlock")]
    public int StarsToUnlock { get; set; }

    [XmlAttribute("LevelsToPlay")]
    public int LevelsToPlay { get; set; }

    [XmlAttribute("LivesToPlay")]
    public int LivesToPlay { get; set; }

    [XmlAttribute("EventStart")]
    public int EventStart { get; set; }

    [XmlAttribute("EventEnd")]
    public int EventEnd { get; set; }

    /// <summary>
    /// Null or empty admits every publisher. Otherwise the build's publisher name must appear in
    /// it, ignoring case.
    /// </summary>
    [XmlAttribute("Publishers")]
    public string Publishers { get; set; }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("Id", Id);

        info.AddValue("ButtonHostPrefab", ButtonHostPrefab);
        info.AddValue("StartWindowHostPrefab", StartWindowHostPrefab);
        info.AddValue("FinishWindowHostPrefab", FinishWindowHostPrefab);

        info.AddValue("StarsToUnlock", StarsToUnlock);
        info.AddValue("LevelsToPlay", LevelsToPlay);
        info.AddValue("LivesToPlay", LivesToPlay);

        info.AddValue("EventStart", EventStart);
        info.AddValue("EventEnd", EventEnd);

        info.AddValue("Publishers", Publishers);
    }
}
