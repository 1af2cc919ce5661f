/*
 * Reads and writes the game's XML records: from Resources, from strings, and encrypted in
 * SecurePlayerPrefs.
 */
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

public static class Serializer
{
    /// <summary>
    /// Key passed to SecurePlayerPrefs with every encrypted read and write here.
    /// </summary>
    public const string PKey = "SaveDataPassword";

    public static void Crypto2SerializeXML<T>(string key, T obj)
    {
        SecurePlayerPrefs.SetString(key, SerializeXMLToString<T>(obj), PKey);
    }

    public static T Crypto2DeserializeXML<T>(string key)
    {
        string xml = SecurePlayerPrefs.GetString(key, PKey);
        // A missing or empty entry gives default(T), which is null for the dictionaries
        // SaveManager loads.
        return string.IsNullOrEmpty(xml) ? default(T) : DeserializeXMLFromString<T>(xml);
    }

    public static T DeserializeResourceLoadXML<T>(string path)
    {
        TextAsset asset = Resources.Load<TextAsset>(path);
        // path is relative to a Resources folder, without extension; no asset gives default(T).
        return asset == null ? default(T) : DeserializeXMLFromString<T>(asset.text);
    }

    public static T DeserializeXMLFromString<T>(string xml)
    {
        using (StringReader reader = new StringReader(xml))
        {
            // A new XmlSerializer for T is built on each call; malformed XML throws
            // InvalidOperationException.
            return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
        }
    }

    public static T DeserializeStringXML<T>(string xml)
    {
        return DeserializeXMLFromString<T>(xml);
    }

    public static string SerializeXMLToString<T>(T obj)
    {
        using (StringWriter writer = new StringWriter())
        {
            new XmlSerializer(typeof(T)).Serialize(writer, obj);
            return writer.ToString();
        }
    }

    public static string ConvertObjectToXml(object obj)
    {
        using (StringWriter writer = new StringWriter())
        {
            // Uses the object's runtime type instead of a type parameter, so obj must not be null.
            new XmlSerializer(obj.GetType()).Serialize(writer, obj);
            return writer.ToString();
        }
    }

    public static void SerializeXML<T>(string name, T obj)
    {
        // Plain PlayerPrefs, not encrypted, unlike Crypto2SerializeXML.
        PlayerPrefs.SetString(name, SerializeXMLToString<T>(obj));
    }

    public static T DeserializeXML<T>(string name)
    {
        // A missing key reads as the empty string, which goes to the parser without the empty
        // check Crypto2DeserializeXML makes.
        return DeserializeXMLFromString<T>(PlayerPrefs.GetString(name));
    }
}
