/*
 * Defines the data classes that XmlSerializer maps a level definition onto (level info, field
 * rows, score, tools, animals, goals, game modes), plus a player's saved progress for one level
 * and overall game statistics. Fields and properties bind to XML through attributes, while most
 * classes also implement ISerializable with a serialization constructor that reads back, by the
 * same key names, what GetObjectData adds. Several members derive typed values from raw stored
 * ones: Animal and Goal cast an int Id to en_ItemsTypes, GameMode parses a name string, and
 * LevelInfo turns a stored string into a tutorial through QScripts. GameStatisticsXML can save
 * itself through Serializer unless ProgressManager is in debug mode.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Runtime.Serialization;

#region LevelData.xml
//<LevelData> - корневой обьект
[System.Serializable]
[XmlType("LevelInfo")]
public class LevelDataLevelInfoXML : ISerializable
{
    /// <summary>
    /// The level's name is parsed as an int, so Name="12" gives 12 and non-numeric text makes XML
    /// reading fail.
    /// </summary>
    [XmlAttribute("Name")]
    public int Name;

    [XmlAttribute("Island")]
    public string Island;

    /// <summary>
    /// When the attribute is absent, the field keeps its default of 0.
    /// </summary>
    [XmlAttribute("Time")]//необязательно
    public int Time;

    /// <summary>
    /// When absent, Robber stays null.
    /// </summary>
    [XmlAttribute("Robber")]//необязательно
    public string Robber;

    /// <summary>
    /// When absent, Moves stays 0.
    /// </summary>
    [XmlAttribute("Moves")]//необязательно
    public int Moves;

    /// <summary>
    /// Raw text bound to the Tutorial attribute; it is only stored here and is interpreted solely
    /// by the Tutorial getter below.
    /// </summary>
    [XmlAttribute("Tutorial")]
    public string TutorialQS{
        get;
        set;
    }
    /// <summary>
    /// Kept as the raw attribute string; nothing in this class interprets it.
    /// </summary>
    [XmlAttribute("BlockFreqMode")]
    public string BlockFreqMode { get; set; }
    /// <summary>
    /// XmlIgnore keeps the computed tutorial out of the XML, so only TutorialQS is read or written.
    /// </summary>
    [XmlIgnore]
    public TutorialBase Tutorial
    {
        // QScripts.Invoke runs again on every read with the current TutorialQS, so callers that
        // need the result several times should hold on to it.
        get { return QScripts.Invoke<TutorialBase>(TutorialQS); }
    }
    

    /// <summary>
    /// Конструктор по умолчанию
    /// </summary>
    public LevelDataLevelInfoXML()
    { }

    /// <summary>
    /// Конструктор сериализации
    /// </summary>
    /// <param name="info"></param>
    /// <param name="ctxt"></param>
    public LevelDataLevelInfoXML(SerializationInfo info, StreamingContext ctxt)
    {
        //получить значения
        this.Name = (int)info.GetValue("Name", typeof(int));
        // SerializationInfo looks values up by name, so the read order need not match the order in
        // GetObjectData, but each name must match exactly.
        this.Time = (int)info.GetValue("Time", typeof(int));
        this.Island = (string)info.GetValue("Island", typeof(string));
        this.Moves = (int)info.GetValue("Moves", typeof(int));
        this.TutorialQS = (string)info.GetValue("Tutorial", typeof(string));
        this.BlockFreqMode = (string)info.GetValue("BlockFreqMode", typeof(string));
        this.Robber = (string)info.GetValue("Robber", typeof(string));
    }

    #region ISerializable interface

    /// <summary>
    /// Вызывается при сериализации
    /// </summary>
    /// <param name="info">Информация</param>
    /// <param name="context">Контекст</param>
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        // Every key added here must be read back by the serialization constructor under the same
        // name; if the names differ, reading fails with a SerializationException.
        info.AddValue("Name", this.Name);
        info.AddValue("Time", this.Time);
        info.AddValue("Island", this.Island);
        info.AddValue("Moves", this.Moves);
        info.AddValue("Tutorial", this.TutorialQS);
        info.AddValue("BlockFreqMode", this.BlockFreqMode);
        info.AddValue("Robber", this.Robber);
    }

    #endregion
}
#endregion

#region Row.xml - строка поля
[System.Serializable]
[XmlType("Row")]
public class LevelDataRowXML : ISerializable
{
    /// <summary>
    /// XmlText binds the element's inner text, so &lt;Row&gt;abc&lt;/Row&gt; gives Row = "abc".
    /// </summary>
    [XmlText]
    public string Row;

    /// <summary>
    /// Конструктор по умолчанию
    /// </summary>
    public LevelDataRowXML()
    { }

    /// <summary>
    /// Конструктор сериализации
    /// </summary>
    /// <param name="info"></param>
    /// <param name="ctxt"></param>
    public LevelDataRowXML(SerializationInfo info, StreamingContext ctxt)
    {
        //получить значения
        this.Row = (string)info.GetValue("Row", typeof(string));
    }

    #region ISerializable interface

    /// <summary>
    /// Вызывается при сериализации
    /// </summary>
    /// <param name="info">Информация</param>
    /// <param name="context">Контекст</param>
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("Row", this.Row);
    }

    #endregion
}
#endregion

#region Score.xml - очки
[System.Serializable]
[XmlType("Score")]
public class LevelDataScoreXML : ISerializable
{
    /// <summary>
    /// Both values are plain ints; either attribute that is absent leaves 0.
    /// </summary>
    [XmlAttribute("Limit")]
    public int Limit;

    [XmlAttribute("Multiplier")]
    public int Multiplier;

    /// <summary>
    /// Конструктор по умолчанию
    /// </summary>
    public LevelDataScoreXML()
    { }

    /// <summary>
    /// Конструктор сериализации
    /// </summary>
    /// <param name="info"></param>
    /// <param name="ctxt"></param>
    public LevelDataScoreXML(SerializationInfo info, StreamingContext ctxt)
    {
        //получить значения
        this.Limit = (int)info.GetValue("Limit", typeof(int));
        // Read by name, so this must match the "Multiplier" key added in GetObjectData.
        this.Multiplier = (int)info.GetValue("Multiplier", typeof(int));
    }

    #region ISerializable interface

    /// <summary>
    /// Вызывается при сериализации
    /// </summary>
    /// <param name="info">Информация</param>
    /// <param name="context">Контекст</param>
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("Limit", this.Limit);
        info.AddValue("Multiplier", this.Multiplier);
    }

    #endregion
}
#endregion

#region Tool.xml - инструмент уровня
[System.Serializable]
[XmlType("Tool")]
public class LevelDataToolXML : ISerializable
{
    /// <summary>
    /// Tool type held as an int, the same form that GameplayModeInfoXml.ToolIsInfinity(int)
    /// compares against.
    /// </summary>
    [XmlAttribute("Type")]
    public int Type;

    /// <summary>
    /// Конструктор по умолчанию
    /// </summary>
    public LevelDataToolXML()
    { }

    /// <summary>
    /// Конструктор сериализации
    /// </summary>
    /// <param name="info"></param>
    /// <param name="ctxt"></param>
    public LevelDataToolXML(SerializationInfo info, StreamingContext ctxt)
    {
        //получить значения
        this.Type = (int)info.GetValue("Type", typeof(int));
    }

    #region ISerializable interface

    /// <summary>
    /// Вызывается при сериализации
    /// </summary>
    /// <param name="info">Информация</param>
    /// <param name="context">Контекст</param>
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        // Single key; it must match the "Type" read in the serialization constructor.
        info.AddValue("Type", this.Type);
    }

    #endregion
}
#endregion

#region LocalProgressLevelXML.xml
/// <summary>
/// XML-описание одного уровня в сохраненных результатах
/// </summary>
[System.Serializable]
[XmlType("Level")]
public class LocalProgressLevelXML : ISerializable
{
    /// <summary>
    /// Id together with WorldId picks the level definition: GameElementsXml passes Id.ToString()
    /// and WorldId to LevelsManager.GetLevel.
    /// </summary>
    [XmlAttribute("Id")]
    public int Id;

    /// <summary>
    /// A raw int state code; this class does not define what the values mean.
    /// </summary>
    [XmlAttribute("State")]
    public int State;

    [XmlAttribute("Points")]
    public int Points;

    [XmlAttribute("Stars")]
    public int Stars;

    /// <summary>
    /// Timestamps are stored as doubles; the value constructor starts both at 0.
    /// </summary>
    [XmlAttribute("FirstAttempTimestamp")]
    public double FirstAttempTimestamp;

    [XmlAttribute("LastWonTimestamp")]
    public double LastWonTimestamp;

    [XmlAttribute("GamesCount")]
    public int GamesCount;

    [XmlAttribute("WonCount")]
    public int WonCount;

    [XmlAttribute("LostCount")]
    public int LostCount;

    /// <summary>
    /// The initializer makes a saved Level element without a WorldId attribute load with WorldId
    /// "Default".
    /// </summary>
    [XmlAttribute("WorldId")]
    public string WorldId = "Default";
    /// <summary>
    /// Needed by XmlSerializer; leaves WorldId at "Default" and every counter and timestamp at 0.
    /// </summary>
    public LocalProgressLevelXML() { }

    /// <summary>
    /// Creates a fresh progress entry, so the play counters and timestamps start at zero whatever
    /// the given points and stars are.
    /// </summary>
    public LocalProgressLevelXML(int id, int state, int points, int stars, string worldId = "Default")
    {
        Id = id;
        State = state;
        Points = points;
        Stars = stars;
        WorldId = worldId;

        GamesCount = 0;
        WonCount = 0;
        LostCount = 0;

        FirstAttempTimestamp = 0d;
        LastWonTimestamp = 0d;
    }

    /// <summary>
    /// Reads back each of the ten keys that GetObjectData adds, so a field added to the class must
    /// be added in both places.
    /// </summary>
    public LocalProgressLevelXML(SerializationInfo info, StreamingContext ctxt)
    {
        Id = (int)info.GetValue("Id", typeof(int));
        State = (int)info.GetValue("State", typeof(int));
        Points = (int)info.GetValue("Points", typeof(int));
        Stars = (int)info.GetValue("Stars", typeof(int));
        WorldId = (string)info.GetValue("WorldId", typeof(string));
        GamesCount = (int)info.GetValue("GamesCount", typeof(int));
        WonCount = (int)info.GetValue("WonCount", typeof(int));
        LostCount = (int)info.GetValue("LostCount", typeof(int));
        FirstAttempTimestamp = (double)info.GetValue("FirstAttempTimestamp", typeof(double));
        LastWonTimestamp = (double)info.GetValue("LastWonTimestamp", typeof(double));
    }

    /// <summary>
    /// Builds the copy field by field: first the five constructor values, then the counters and
    /// timestamps the constructor reset. All fields are ints, doubles or a string, so changing
    /// clone.GamesCount leaves the source unchanged. A new field must also be copied here, or the
    /// clone will silently keep its default.
    /// </summary>
    public LocalProgressLevelXML ForceClone()
    {
        LocalProgressLevelXML clone = new LocalProgressLevelXML(Id, State, Points, Stars, WorldId);
        clone.GamesCount = GamesCount;
        clone.WonCount = WonCount;
        clone.LostCount = LostCount;
        clone.FirstAttempTimestamp = FirstAttempTimestamp;
        clone.LastWonTimestamp = LastWonTimestamp;

        return clone;
    }

    #region ISerializable interface
    /// <summary>
    /// Вызывается при сериализации
    /// </summary>
    /// <param name="info">Информация</param>
    /// <param name="context">Контекст</param>
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        // The names must match those read in the serialization constructor, including the spelling
        // "FirstAttempTimestamp".
        info.AddValue("Id", this.Id);
        info.AddValue("State", this.State);
        info.AddValue("Points", this.Points);
        info.AddValue("Stars", this.Stars);
        info.AddValue("WorldId", this.WorldId);
        info.AddValue("GamesCount", this.GamesCount);
        info.AddValue("WonCount", this.WonCount);
        info.AddValue("LostCount", this.LostCount);
        info.AddValue("FirstAttempTimestamp", this.FirstAttempTimestamp);
        info.AddValue("LastWonTimestamp", this.LastWonTimestamp);
    }
    #endregion
}
#endregion

#region Animal.xml - Animal with levels data
[System.Serializable]
[XmlType("Animal")]
public class LevelDataAnimalXML : ISerializable
{
    /// <summary>
    /// The item id as written in XML; Type below gives the same number as an enum.
    /// </summary>
    [XmlAttribute("Id")]
    public int Id;
    /// <summary>
    /// The cast does not validate: an Id with no matching en_ItemsTypes member gives an unnamed
    /// enum value instead of an error.
    /// </summary>
    [XmlIgnore]
    public en_ItemsTypes Type { get { return (en_ItemsTypes)Id; } }

    /// <summary>
    /// Конструктор по умолчанию
    /// </summary>
    public LevelDataAnimalXML()
    { }

    /// <summary>
    /// Конструктор сериализации
    /// </summary>
    /// <param name="info"></param>
    /// <param name="ctxt"></param>
    public LevelDataAnimalXML(SerializationInfo info, StreamingContext ctxt)
    {
        //получить значения
        this.Id = (int)info.GetValue("Id", typeof(int));
    }

    #region ISerializable interface

    /// <summary>
    /// Вызывается при сериализации
    /// </summary>
    /// <param name="info">Информация</param>
    /// <param name="context">Контекст</param>
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("Id", this.Id);
    }

    #endregion
}
#endregion

#region Goal.xml - Goal with limit
[System.Serializable]
[XmlType("Goal")]
public class LevelDataGoalXML : ISerializable
{
    /// <summary>
    /// A property rather than a field; XmlSerializer binds it the same way because it has a public
    /// getter and setter.
    /// </summary>
    [XmlAttribute("Id")]
    public int Id { get; set; }

    /// <summary>
    /// Limit is a plain int; an absent attribute leaves 0.
    /// </summary>
    [XmlAttribute("Limit")]
    public int Limit;
    /// <summary>
    /// Same unchecked int-to-enum cast as in LevelDataAnimalXML.
    /// </summary>
    [XmlIgnore]
    public en_ItemsTypes Type { get { return (en_ItemsTypes)Id; } }

    /// <summary>
    /// Конструктор по умолчанию
    /// </summary>
    public LevelDataGoalXML()
    { }
    /// <summary>
    /// For building goals in code; the parameters share the member names, so this. is needed to
    /// assign the members.
    /// </summary>
    public LevelDataGoalXML(int Id, int Limit)
    { 
        this.Id = Id;
        this.Limit = Limit; 
    }
    /// <summary>
    /// Конструктор сериализации
    /// </summary>
    /// <param name="info"></param>
    /// <param name="ctxt"></param>
    public LevelDataGoalXML(SerializationInfo info, StreamingContext ctxt)
    {
        //получить значения
        this.Id = (int)info.GetValue("Id", typeof(int));
        this.Limit = (int)info.GetValue("Limit", typeof(int));
    }

    #region ISerializable interface

    /// <summary>
    /// Вызывается при сериализации
    /// </summary>
    /// <param name="info">Информация</param>
    /// <param name="context">Контекст</param>
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("Id", this.Id);
        info.AddValue("Limit", this.Limit);
    }

    #endregion
}
#endregion

#region GameModes.xml
[System.Serializable]
[XmlType(TypeName = "GameMode")]
public class LevelDataGameModeXML
{
    [XmlAttribute("Name")]
    public string Name
    {
        get;
        set;
    }
    /// <summary>
    /// GameMode parses Name case-insensitively on every read: "collect" gives Collect and a null
    /// Name falls back to Collect. An empty or unknown name throws ArgumentException, and a numeric
    /// string such as "2" gives the enum value 2.
    /// </summary>
    [XmlIgnore]
    public en_GameModes GameMode { get { return (en_GameModes)System.Enum.Parse(typeof(en_GameModes), Name ?? en_GameModes.Collect.ToString(), true); } }
    public LevelDataGameModeXML()
    { }
    /// <summary>
    /// This constructor and GetObjectData share the key "Name"; the class does not declare
    /// ISerializable, so runtime formatters do not call them and only direct calls use them.
    /// </summary>
    public LevelDataGameModeXML(SerializationInfo info, StreamingContext ctxt)
    {
        //получить значения
        this.Name = (string)info.GetValue("Name", typeof(string));
    }
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("Name", this.Name);
    }
}
#endregion


#region GameStatistics.xml
/// <summary>
/// Локальный XML game
/// </summary>
[System.Serializable]
[XmlRoot("GameStatistics")]
public class GameStatisticsXML : ISerializable
{
    /// <summary>
    /// Общее кол-во проигранных игр
    /// </summary>
    [XmlElement("LostGames")]
    public int LostGames;

    /// <summary>
    /// Кол-во проигранных игр в ряду
    /// </summary>
    [XmlElement("LostGamesInRow")]
    public int LostGamesInRow;

    /// <summary>
    /// Кол-во выигранных игр
    /// </summary>
    [XmlElement("WonGames")]
    public int WonGames;

    /// <summary>
    /// Кол-во выигранных игр в ряду
    /// </summary>
    [XmlElement("WonGamesInRow")]
    public int WonGamesInRow;

    /// <summary>
    /// Кол-во выигранных уровней в ряду
    /// </summary>
    [XmlElement("WonLevelsInRow")]
    public int WonLevelsInRow;

    /// <summary>
    /// Кол-во выигранных игр без заклинаний
    /// </summary>
    [XmlElement("WonLevelsWithoutTools")]
    public int WonLevelsWithoutTools;

    /// <summary>
    /// Уровни без заклинаний подряд
    /// </summary>
    [XmlElement("WonLevelsWithoutToolsInRow")]
    public int WonLevelsWithoutToolsInRow;

    /// <summary>
    /// Кол-во игр с помощью сфейсбука
    /// </summary>
    [XmlElement("LoggedGamesAmount")]
    public int LoggedGamesAmount;

    /// <summary>
    /// Кол-во игр без помощи сфейсбука
    /// </summary>
    [XmlElement("UnloggedGamesAmount")]
    public int UnloggedGamesAmount;

    /// <summary>
    /// количство игр без 3 м звездочек
    /// </summary>
    [XmlElement("GamesWithoutBreak")]
    public int GamesWithoutBreak;

    /// <summary>
    /// Общее кол-во звезд собранных по игре
    /// </summary>
    [XmlElement("TotalStarsCount")]
    public int TotalStarsCount;

    /// <summary>
    /// Конструктор по умолчанию
    /// </summary>
    public GameStatisticsXML()
    { }

    /// <summary>
    /// Конструктор сериализации
    /// </summary>
    /// <param name="info"></param>
    /// <param name="ctxt"></param>
    public GameStatisticsXML(SerializationInfo info, StreamingContext ctxt)
    {
        //получить значения
        this.LostGames = (int)info.GetValue("LostGames", typeof(int));
        // Every name read here must match a key added in GetObjectData; a missing key makes
        // deserialization fail.
        this.LostGamesInRow = (int)info.GetValue("LostGamesInRow", typeof(int));
        this.WonGames = (int)info.GetValue("WonGames", typeof(int));
        this.WonGamesInRow = (int)info.GetValue("WonGamesInRow", typeof(int));
        this.WonLevelsInRow = (int)info.GetValue("WonLevelsInRow", typeof(int));
        this.WonLevelsWithoutTools = (int)info.GetValue("WonLevelsWithoutTools", typeof(int));
        this.WonLevelsWithoutToolsInRow = (int)info.GetValue("WonLevelsWithoutToolsInRow", typeof(int));
        this.LoggedGamesAmount = (int)info.GetValue("LoggedGamesAmount", typeof(int));
        this.UnloggedGamesAmount = (int)info.GetValue("UnloggedGamesAmount", typeof(int));
        this.GamesWithoutBreak = (int)info.GetValue("GamesWithoutBreak", typeof(int));
        this.TotalStarsCount = (int)info.GetValue("TotalStarsCount", typeof(int));
    }

    /// <summary>
    /// Сохранение локального XML
    /// </summary>
    public void Save()
    {
        // The log line is written before the debug check, so it also appears when nothing is
        // saved.
        LORLEZADebug.Log("========================Save GameStatistics - SAVE========================");

        // ProgressManager.Instance must already exist when Save is called; in debug mode the
        // statistics are not written.
        if (!ProgressManager.Instance.DebugMode)
        {
            // Hands this object to Serializer.Crypto2SerializeXML together with the string
            // "GameStatistics".
            Serializer.Crypto2SerializeXML("GameStatistics", this);
        }
    }

    #region ISerializable interface

    /// <summary>
    /// Вызывается при сериализации
    /// </summary>
    /// <param name="info">Информация</param>
    /// <param name="context">Контекст</param>
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        // These eleven keys pair one-to-one with the names read in the serialization constructor;
        // a new statistic needs an entry in both.
        info.AddValue("LostGames", this.LostGames);
        info.AddValue("LostGamesInRow", this.LostGamesInRow);
        info.AddValue("WonGames", this.WonGames);
        info.AddValue("WonGamesInRow", this.WonGamesInRow);
        info.AddValue("WonLevelsInRow", this.WonLevelsInRow);
        info.AddValue("WonLevelsWithoutTools", this.WonLevelsWithoutTools);
        info.AddValue("WonLevelsWithoutToolsInRow", this.WonLevelsWithoutToolsInRow);
        info.AddValue("LoggedGamesAmount", this.LoggedGamesAmount);
        info.AddValue("UnloggedGamesAmount", this.UnloggedGamesAmount);
        info.AddValue("GamesWithoutBreak", this.GamesWithoutBreak);
        info.AddValue("TotalStarsCount", this.TotalStarsCount);
    }

    #endregion
}
#endregion
