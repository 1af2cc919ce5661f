using UnityEngine;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Linq;

#region Items.xml
//<GameElements> - корневой обьект
[System.Serializable]
[XmlRoot("GameElements")]
public class GameElementsXml : ISerializable
{
    //<Tools>
    [XmlArray("Tools"), XmlArrayItem("Tool")]
    public GameElementsToolXml[] Tools;

    //<Others>
    [XmlArray("Others"), XmlArrayItem("Other")]
    public GameElementsOtherXml[] Others;

    //<Items>
    [XmlArray("Items"), XmlArrayItem("Item")]
    public GameElementsItemXml[] Items;
    // Задачи
    [XmlArray("GameplayModesInfo"), XmlArrayItem("GameplayMode")]
    public GameplayModeInfoXml[] GameplayModesInfo;

    /// <summary>
    /// Конструктор по умолчанию
    /// </summary>
    public GameElementsXml()
    { }

    /// <summary>
    /// Конструктор сериализации
    /// </summary>
    /// <param name="info"></param>
    /// <param name="ctxt"></param>
    public GameElementsXml(SerializationInfo info, StreamingContext ctxt)
    {
        //получить значения
        this.Tools = (GameElementsToolXml[])info.GetValue("Tools", typeof(GameElementsToolXml[]));
        this.Others = (GameElementsOtherXml[])info.GetValue("Others", typeof(GameElementsOtherXml[]));
        this.Items = (GameElementsItemXml[])info.GetValue("Items", typeof(GameElementsItemXml[]));
    }

    #region ISerializable interface

    /// <summary>
    /// Вызывается при сериализации
    /// </summary>
    /// <param name="info">Информация</param>
    /// <param name="context">Контекст</param>
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("Tools", this.Tools);
        info.AddValue("Others", this.Others);
        info.AddValue("Items", this.Items);
    }

    #endregion

    internal GameplayModeInfoXml ReturnGameMode(LocalProgressLevelXML level)
    {
        LevelDataXML levelData = LevelsManager.GetLevel(level.Id.ToString(), level.WorldId);
        return GameplayModesInfo.FirstOrDefault(s => s.Mode == levelData.GameModes.First().GameMode);
    }
    internal GameplayModeInfoXml ReturnGameModeStart(LocalProgressLevelXML level)
    {
        LevelDataXML levelData = LevelsManager.GetLevel(level.Id.ToString(), level.WorldId);
        if (levelData.GameModes.Length > 1)
        {
            return GameplayModesInfo.FirstOrDefault(s => s.Mode == en_GameModes.Mixed);
        }
        return GameplayModesInfo.FirstOrDefault(s => s.Mode == levelData.GameModes.First().GameMode);
    }

    /// <summary>
    /// Возвращает данные по котенку/подарку
    /// </summary>
    /// <param name="type">Тип элемента</param>
    /// <returns>Данные по котенку/подарку</returns>
    public GameElementsItemXml ReturnItem(en_ItemsTypes type)
    {
        return Items.FirstOrDefault(s => s.Type == type);
    }

    /// <summary>
    /// Возвращает данные по котенку/подарку
    /// </summary>
    /// <param name="itemBase">Элемент</param>
    /// <returns>Данные по котенку/подарку</returns>
    public GameElementsItemXml ReturnItem(ItemBase itemBase)
    {
        foreach (var item in this.Items)
            if (itemBase.name.Replace("(Clone)", string.Empty).Equals(item.Path.Substring(item.Path.LastIndexOf('/') + 1), System.StringComparison.OrdinalIgnoreCase))
                return item;

        Debug.LogError("GameElementsXml : Not found item : " + itemBase.name);
        return null;
    }
    
    /// <summary>
    /// Возвращает данные по инструменту
    /// </summary>
    /// <param name="id">Id инструмента</param>
    /// <returns>Данные по инструменту</returns>
    public GameElementsToolXml ReturnTool(int id)
    {
        for (int i = 0; i < this.Tools.Length ; i++)
        {
            if (this.Tools[i].Id == id)
                return this.Tools[i];
        }

        return null;
    }

    /// <summary>
    /// Возвращает данные по Other
    /// </summary>
    /// <param name="id">Id Other</param>
    /// <returns>Данные по Other</returns>
    public GameElementsOtherXml ReturnOther(int id)
    {
        for (int i = 0; i < this.Others.Length; i++)
        {
            if (this.Others[i].Id == id)
                return this.Others[i];
        }

        return null;
    }
}
#endregion

#region GameElementsTool.xml

//<Tool> - инструмент
[System.Serializable]
[XmlType("Tool")]
public class GameElementsToolXml : ISerializable
{
    //<Id - тип инструмента>
    [XmlAttribute("Id")]
    public int Id;

    //<Name - имя инструмента>
    [XmlAttribute("Name")]
    public string Name;

    //<LocalizationName - ключ локализации имени>
    [XmlAttribute("LocalizationName")]
    public string LocalizationName;

    //<Path - путь к префабу инструмента>
    [XmlAttribute("Path")]
    public string Path;

    /// <summary>
    /// Конструктор по умолчанию
    /// </summary>
    public GameElementsToolXml()
    { }

    /// <summary>
    /// Конструктор сериализации
    /// </summary>
    /// <param name="info"></param>
    /// <param name="ctxt"></param>
    public GameElementsToolXml(SerializationInfo info, StreamingContext ctxt)
    {
        //получить значения
        this.Id = (int)info.GetValue("Id", typeof(int));
        this.Name = (string)info.GetValue("Name", typeof(string));
        this.LocalizationName = (string)info.GetValue("LocalizationName", typeof(string));
        this.Path = (string)info.GetValue("Path", typeof(string));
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
        info.AddValue("Name", this.Name);
        info.AddValue("LocalizationName", this.LocalizationName);
        info.AddValue("Path", this.Path);
    }

    #endregion
}
#endregion

#region GameElementsOthers.xml
//<Other> - внешность
[System.Serializable]
[XmlType("Other")]
public class GameElementsOtherXml : ISerializable
{
    //<Type - тип инструмента>
    [XmlAttribute("Id")]
    public int Id;

    //<Name - имя инструмента>
    [XmlAttribute("Name")]
    public string Name;

    //<LocalizationName - ключ локализации имени>
    [XmlAttribute("LocalizationName")]
    public string LocalizationName;

    //<Path - путь к префабу инструмента>
    [XmlAttribute("Path")]
    public string Path;

    /// <summary>
    /// Конструктор по умолчанию
    /// </summary>
    public GameElementsOtherXml()
    { }

    /// <summary>
    /// Конструктор сериализации
    /// </summary>
    /// <param name="info"></param>
    /// <param name="ctxt"></param>
    public GameElementsOtherXml(SerializationInfo info, StreamingContext ctxt)
    {
        //получить значения
        this.Id = (int)info.GetValue("Id", typeof(int));
        this.Name = (string)info.GetValue("Name", typeof(string));
        this.LocalizationName = (string)info.GetValue("LocalizationName", typeof(string));
        this.Path = (string)info.GetValue("Path", typeof(string));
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
        info.AddValue("Name", this.Name);
        info.AddValue("LocalizationName", this.LocalizationName);
        info.AddValue("Path", this.Path);
    }

    #endregion
}
#endregion
