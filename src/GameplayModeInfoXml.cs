/*
 * Describes one gameplay mode as read from a GameplayMode XML element: its mode, goal text key,
 * icon prefab, goal-limit flag and a text list of tool ids that count as infinite in that mode.
 * The same fields also round-trip through ISerializable, paired by key name between GetObjectData
 * and the serialization constructor. ToolIsInfinity answers whether a given tool id appears in
 * that list.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

[System.Serializable]
[XmlType(TypeName = "GameplayMode")]
public class GameplayModeInfoXml : ISerializable
{
    [XmlAttribute("Mode")]
    public en_GameModes Mode;
    [XmlAttribute("GoalLocalizationKey")]
    public string GoalLocalizationKey;
    /// <summary>
    /// Holds tool ids as text joined by ';'; for example "3;7" marks tools 3 and 7 as infinite.
    /// </summary>
    [XmlAttribute("InfinityToolsIds")]
    public string InfinityToolsIds;
    [XmlAttribute("IconPrefab")]
    public string IconPrefab;
    /// <summary>
    /// The initializer gives true when the XML element has no GoalsLimit attribute, because
    /// XmlSerializer leaves absent attributes untouched.
    /// </summary>
    [XmlAttribute("GoalsLimit")]
    public bool GoalsLimit = true;


    /// <summary>
    /// Конструктор по умолчанию
    /// </summary>
    public GameplayModeInfoXml()
    { }

    /// <summary>
    /// Конструктор сериализации
    /// </summary>
    /// <param name="info"></param>
    /// <param name="ctxt"></param>
    public GameplayModeInfoXml(SerializationInfo info, StreamingContext ctxt)
    {
        //получить значения
        this.Mode = (en_GameModes)((int)info.GetValue("Mode", typeof(en_GameModes)));
        this.GoalLocalizationKey = info.GetString("GoalLocalizationKey");
        this.InfinityToolsIds = info.GetString("InfinityToolsIds");
        this.IconPrefab = info.GetString("IconPrefab");
        this.GoalsLimit = info.GetBoolean("GoalsLimit");
    }

    #region ISerializable interface

    /// <summary>
    /// Вызывается при сериализации
    /// </summary>
    /// <param name="info">Информация</param>
    /// <param name="context">Контекст</param>
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("Mode", this.Mode);
        info.AddValue("GoalLocalizationKey", this.GoalLocalizationKey);
        info.AddValue("InfinityToolsIds", this.InfinityToolsIds);
        info.AddValue("IconPrefab", this.IconPrefab);
        info.AddValue("GoalsLimit", GoalsLimit);
    }

    #endregion

    /// <summary>
    /// The enum overload casts to int, so each en_ToolsTypes value must equal the numeric id
    /// written in InfinityToolsIds.
    /// </summary>
    public bool ToolIsInfinity(en_ToolsTypes tool) {
        return ToolIsInfinity((int)tool);
    }
    public bool ToolIsInfinity(int toolId)
    {
        if (string.IsNullOrEmpty(InfinityToolsIds)) {
            return false;
        }
        // Pieces are not trimmed: with "3;7" and toolId 7 the pieces are "3" and "7" and the
        // result is true, but with "3; 7" the piece " 7" does not equal "7" and the result is
        // false.
        string[] toolIds = InfinityToolsIds.Split(';');
        return toolIds.Any(s => s.Equals(toolId.ToString(), System.StringComparison.OrdinalIgnoreCase));
    }
}
