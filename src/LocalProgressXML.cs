/*
 * Holds the save data for level progress and achievements, and a dictionary type that can be
 * written as XML. Each class can be saved two ways: XmlSerializer uses the Xml attributes on the
 * fields, and the ISerializable pair uses a SerializationInfo constructor to read and
 * GetObjectData to write, under the same key names. Level ids start at 1, so id N is stored at
 * Levels[N-1]. Per-level updates do not change the stored total; UpdateLocalProgress recomputes
 * Points from the levels afterwards.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Linq;

[Serializable, XmlRoot("LocalProgress")] public class LocalProgressXML : ISerializable
{
        [XmlAttribute("Points")] public int Points;    
        
        [XmlAttribute("Unlocked")] public bool Unlocked;
        
        /// <summary>
        /// Starts with 100 empty slots. The int constructor and the SerializationInfo constructor
        /// replace this array.
        /// </summary>
        [XmlArray("Levels"), XmlArrayItem("Level")] public LocalProgressLevelXML[] Levels = new LocalProgressLevelXML[100];
        /// <summary>
        /// Neither save path stores this field. After any constructor runs, it is back to -1.
        /// </summary>
        [XmlIgnore] public int LastPlayedLevel = -1;

        /// <summary>
        /// Keeps the 100-slot array from the field initializer.
        /// </summary>
        public LocalProgressXML()
        {
            Points=0;
        }
        
        /// <summary>
        /// Replaces the default array with one sized to levelsCount. Points stays at its default of
        /// 0.
        /// </summary>
        public LocalProgressXML(int levelsCount)
        {
            Levels = new LocalProgressLevelXML[levelsCount];
        }
        
        /// <summary>
        /// Reads values by name, so these keys must match the ones written in GetObjectData.
        /// </summary>
        public LocalProgressXML(SerializationInfo info, StreamingContext ctxt)
        {
            Points = (int)info.GetValue("Points", typeof(int));
            Unlocked = (bool)info.GetValue("Unlocked", typeof(bool));
            Levels = (LocalProgressLevelXML[])info.GetValue("Levels", typeof(LocalProgressLevelXML[]));
        }
        
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Points", Points);
            info.AddValue("Unlocked", Unlocked);
            info.AddValue("Levels", Levels);
        }

        /// <summary>
        /// Copies State, Points and Stars into the slot for newLevel.Id. For example, Id 1 goes to
        /// index 0. An Id of 0, or one greater than Levels.Length, throws IndexOutOfRangeException.
        /// The total Points is left unchanged until UpdateLocalProgress is called.
        /// </summary>
        public void UpdateLevel(LocalProgressLevelXML newLevel)
        {
            int levelIndex = newLevel.Id-1;

            Levels[levelIndex].State = newLevel.State;
            Levels[levelIndex].Points = newLevel.Points;
            Levels[levelIndex].Stars = newLevel.Stars;
        }

        
        /// <summary>
        /// Overwrites Points with a fresh sum rather than adding to it. For example, levels holding
        /// 3, 5 and 0 points give 8.
        /// </summary>
        public void UpdateLocalProgress()
        {
            int points = 0;

            foreach (LocalProgressLevelXML level in Levels)
            {
                points += level.Points;
            }

            Points = points;
        }

        
        /// <summary>
        /// Uses the same 1-based id to index mapping as UpdateLevel, with the same range limits.
        /// </summary>
        public void SetLevelState(int levelId, int state)
        {
            int levelIndex = levelId-1;
            Levels[levelIndex].State = state;
        }

        /// <summary>
        /// Scans from the last slot down and returns the highest-indexed level whose State is at
        /// least 1. If no level qualifies, it returns the first level. An empty array throws.
        /// </summary>
        public LocalProgressLevelXML FindLastAvailableLevel()
        {
            for(int i=(Levels.Length-1); i>=0; i--)
            {
                if(Levels[i].State >= 1)
                {
                    return Levels[i];
                }
            }

            return Levels[0];
        }
        
        /// <summary>
        /// Works like FindLastAvailableLevel but returns the index. A result of 0 can mean either
        /// that only the first level qualifies or that no level does.
        /// </summary>
        public int FindLastAvailableLevelIndex()
        {
            for(int i=(Levels.Length-1);i>=0;i--)
            {
                if(Levels[i].State >=1)
                {
                    return i;
                }
            }
            return 0;
        }

        public string GetWorldName(int levelId)
        {
            string result;
            string titleKey = string.Empty;

            // Groups ids into worlds of 20. For example, id 45 falls in the third range. Zero and
            // negative ids take the first key. Ids above 100 leave titleKey empty and still pass
            // it to the lookup.
            if (levelId <= 20)
            {
                titleKey = "Island_1.Title.1";
            }
            else if (levelId > 20 && levelId <= 40)
            {
                titleKey = "Island_2.Title.2";
            }
            else if (levelId > 40 && levelId <= 60)
            {
                titleKey = "Island_3.Title.3";
            }
            else if (levelId > 60 && levelId <= 80)
            {
                titleKey = "Island_4.Title.4";
            }
            else if (levelId > 80 && levelId <= 100)
            {
                titleKey = "Island_5.Title.5";
            }

            // Returns the looked-up text when it is not null. Otherwise the fixed fallback string
            // is returned.
            if ((result = ProgressManager.Instance.GetLanguageValue(titleKey, false)) != null)
            {
                return result;
            }

            return "Missed value";
        }
}

/// <summary>
/// Each instance is one achievement record. In XML its element is named by the XmlType name, and
/// every field is written as an attribute.
/// </summary>
[Serializable, XmlTypeAttribute(TypeName="Achievment")]
    public class PlayerDataAchievmentXml :  ISerializable
    {
        [XmlAttribute("Id")]
        public string Id;

        [XmlAttribute("Step")]
        public int Step;
        
        [XmlAttribute("URL")]
        public string URL;
        
        [XmlAttribute("IsShared")]
        public bool IsShared;
        
        [XmlAttribute("IsLocal")]
        public bool IsLocal;
        
        [XmlAttribute("MaxStep")]
        public double MaxStep;
            
        [XmlAttribute("GoogleId")]
        public string GoogleId;
        
        [XmlAttribute("AppleId")]
        public string AppleId;
    
        [XmlAttribute("IsHidden")]
        public bool IsHidden;
        
        public PlayerDataAchievmentXml()
        {}
        
        /// <summary>
        /// SerializationInfo looks values up by name, so the order of these reads does not have to
        /// match the order in GetObjectData. Only the names must match.
        /// </summary>
        public PlayerDataAchievmentXml(SerializationInfo info, StreamingContext ctxt)
        {
            Id = (string)info.GetValue("Id", typeof(string));
            IsLocal = (bool)info.GetValue("IsLocal", typeof(bool));
            AppleId = (string)info.GetValue("AppleId", typeof(string));
            GoogleId = (string)info.GetValue("GoogleId", typeof(string));
            Step = (int)info.GetValue("Step", typeof(int));
            MaxStep = (double)info.GetValue("MaxStep", typeof(double));
            URL = (string)info.GetValue("URL", typeof(string));
            IsShared = (bool)info.GetValue("IsShared", typeof(bool));
            IsHidden = (bool)info.GetValue("IsHidden", typeof(bool));
        }
        
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {   
            info.AddValue("Id", Id); 
            info.AddValue("IsLocal", IsLocal);
            info.AddValue("AppleId", AppleId);
            info.AddValue("GoogleId", GoogleId);
            info.AddValue("Step", Step);
            info.AddValue("MaxStep", MaxStep);
            info.AddValue("URL", URL);
            info.AddValue("IsShared", IsShared);
            info.AddValue("IsHidden", IsHidden);
        }
        
    }
    
    [Serializable, XmlRoot("PlayerAchievments")]
    public class PlayerDataAchievmentsXml : ISerializable
    {
        [XmlArray("Achievments"), XmlArrayItem("Achievment")]
        public PlayerDataAchievmentXml[] Achievments;

        public PlayerDataAchievmentsXml()
        {}
        
        public PlayerDataAchievmentsXml(SerializationInfo info, StreamingContext ctxt)
        {
            Achievments = (PlayerDataAchievmentXml[])info.GetValue("Achievments", typeof(PlayerDataAchievmentXml[]));
        }
        
        /// <summary>
        /// Returns the first achievement whose Id equals the argument, or null if there is none. If
        /// Achievments is null, FirstOrDefault throws ArgumentNullException.
        /// </summary>
        public PlayerDataAchievmentXml this[string achievmentId]
        {
            get
            {
                return Achievments.FirstOrDefault(s => s.Id == achievmentId);
            }
        }
        
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {   
            info.AddValue("Achievments", Achievments); 
        }
    }
    
    /// <summary>
    /// Dictionary does not support XmlSerializer by itself, so this class writes each entry as an
    /// item element that holds a key element and a value element. Each key and value is serialized
    /// with an XmlSerializer for its own type.
    /// </summary>
    [XmlRoot("Dictionary")]
    public class SerializableDictionary<TKey,TValue>
    : Dictionary<TKey,TValue>, IXmlSerializable
    {
        public SerializableDictionary() {}
        public System.Xml.Schema.XmlSchema GetSchema() { return null; }

        public void ReadXml(System.Xml.XmlReader reader) 
        {
            XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
            XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));

            // IsEmptyElement must be read before Read moves past the start tag. An empty
            // <Dictionary/> has no end tag to consume, so the method returns right away.
            bool wasEmpty = reader.IsEmptyElement;
            reader.Read();

            if (wasEmpty)
                return;

            // Each pass reads one item. The loop stops at the end tag of the wrapper element.
            while (reader.NodeType != System.Xml.XmlNodeType.EndElement)
            {
                reader.ReadStartElement("item");

                reader.ReadStartElement("key");
                TKey key = (TKey)keySerializer.Deserialize(reader);
                reader.ReadEndElement();

                reader.ReadStartElement("value");
                TValue value = (TValue)valueSerializer.Deserialize(reader);
                reader.ReadEndElement();

                // Add throws if the XML repeats a key.
                this.Add(key, value);

                reader.ReadEndElement();
                // Skips whitespace so that the loop test sees either the next item or the closing
                // tag.
                reader.MoveToContent();
            }
            // Consumes the wrapper's end tag so the reader is left after this element.
            reader.ReadEndElement();
        }

        /// <summary>
        /// Writes only the items. The enclosing element is written by the caller, as XmlSerializer
        /// does for IXmlSerializable types.
        /// </summary>
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
            XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));

            foreach (TKey key in this.Keys)
            {
                writer.WriteStartElement("item");

                writer.WriteStartElement("key");
                keySerializer.Serialize(writer, key);
                writer.WriteEndElement();

                writer.WriteStartElement("value");
                TValue value = this[key];
                valueSerializer.Serialize(writer, value);
                writer.WriteEndElement();

                writer.WriteEndElement();
            }
        }
    }
