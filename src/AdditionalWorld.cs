/*
 * Describes one additional world or timed event world as a flat record. It loads from XML
 * attributes through XmlSerializer and also round-trips through ISerializable binary
 * serialization. Each XmlAttribute name equals the key used in GetObjectData and in the
 * serialization constructor, so renaming one side alone breaks that format. LevelsManager finds
 * records by WorldId, orders worlds by their list position, and tests the EventStart/EventEnd
 * window against the current time.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

[System.Serializable]
[XmlType(TypeName = "AdditionalWorld")]
public class AdditionalWorld : ISerializable
{
    public AdditionalWorld()
    {
    }
    /// <summary>
    /// Builds a record in code. LastLevelHostPrefab and OverrideAvatarId are not parameters and
    /// stay null. The int EventStart and EventEnd widen into the long properties, and both default
    /// to -1.
    /// </summary>
    public AdditionalWorld(string WorldId, int LevelsCount, string SceneName, string SplashPath = "", string SpecialEventHostPrefab = "", string EventAchievementId = "", int EventStart = -1, int EventEnd = -1, string Publishers = null)
    {
        this.WorldId = WorldId;
        this.LevelsCount = LevelsCount;
        this.SceneName = SceneName;
        this.SplashPath = SplashPath;
        this.SpecialEventHostPrefab = SpecialEventHostPrefab;
        this.EventAchievementId = EventAchievementId;
        this.EventStart = EventStart;
        this.EventEnd = EventEnd;
        this.Publishers = Publishers;
    }
    /// <summary>
    /// Reads every key that GetObjectData writes, so a stream missing any of them throws
    /// SerializationException. EventStart and EventEnd are requested as int and converted by the
    /// formatter before they widen back to long.
    /// </summary>
    public AdditionalWorld(SerializationInfo info, StreamingContext ctxt)
    {
        WorldId = (string)info.GetValue("WorldId", typeof(string));
        LevelsCount = (int)info.GetValue("LevelsCount", typeof(int));
        SceneName = (string)info.GetValue("SceneName", typeof(string));
        SplashPath = (string)info.GetValue("SplashPath", typeof(string));
        SpecialEventHostPrefab = (string)info.GetValue("SpecialEventHostPrefab", typeof(string));
        LastLevelHostPrefab = (string)info.GetValue("LastLevelHostPrefab", typeof(string));
        EventAchievementId = (string)info.GetValue("EventAchievementId", typeof(string));
        EventStart = (int)info.GetValue("EventStart", typeof(int));
        EventEnd = (int)info.GetValue("EventEnd", typeof(int));
        Publishers = (string)info.GetValue("Publishers", typeof(string));
        OverrideAvatarId = info.GetString("OverrideAvatarId");
    }

    [XmlAttribute("WorldId")]
    public string WorldId { get; set; }

    [XmlAttribute("LevelsCount")]
    public int LevelsCount { get; set; }

    [XmlAttribute("SceneName")]
    public string SceneName { get; set; }

    [XmlAttribute("SplashPath")]
    public string SplashPath { get; set; }

    [XmlAttribute("SpecialEventHostPrefab")]
    public string SpecialEventHostPrefab { get; set; }

    [XmlAttribute("LastLevelHostPrefab")]
    public string LastLevelHostPrefab { get; set; }

    [XmlAttribute("EventAchievementId")]
    public string EventAchievementId { get; set; }

    /// <summary>
    /// LevelsManager.GetActualEvent reads this and EventEnd as Unix time stamps. The world is the
    /// live event only while the current time lies strictly between them.
    /// </summary>
    [XmlAttribute("EventStart")]
    public long EventStart { get; set; }

    [XmlAttribute("EventEnd")]
    public long EventEnd { get; set; }

    /// <summary>
    /// Matched, ignoring case, as a substring against the build's publisher name. Null or empty
    /// admits every publisher.
    /// </summary>
    [XmlAttribute("Publishers")]
    public string Publishers { get; set; }

    [XmlAttribute("OverrideAvatarId")]
    public string OverrideAvatarId { get; set; }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("WorldId", WorldId);
        info.AddValue("LevelsCount", LevelsCount);
        info.AddValue("SceneName", SceneName);
        info.AddValue("SplashPath", SplashPath);
        info.AddValue("SpecialEventHostPrefab", SpecialEventHostPrefab);
        info.AddValue("LastLevelHostPrefab", LastLevelHostPrefab);
        info.AddValue("EventAchievementId", EventAchievementId);
        info.AddValue("EventStart", EventStart);
        info.AddValue("EventEnd", EventEnd);
        info.AddValue("Publishers", Publishers);
        info.AddValue("OverrideAvatarId", OverrideAvatarId);
    }
}
