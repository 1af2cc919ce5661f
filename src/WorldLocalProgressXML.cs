/*
 * The level progress of one world, as a "World" entry of the conditions data.
 */
using System;
using System.Xml.Serialization;

[Serializable]
public class WorldLocalProgressXML
{
    [XmlAttribute("WorldId")]
    public string WorldId;

    [XmlElement("Progress")]
    public LocalProgressXML Progress;
}
