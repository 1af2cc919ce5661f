/*
 * Describes one level in a shape that XmlSerializer maps onto a Level root element, with nested
 * elements, wrapped arrays and one attribute. The same fields can also travel through
 * ISerializable: GetObjectData stores values under string keys, and the matching constructor reads
 * them back and casts them. Disposal only sets a flag, because no resources are held.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.Serialization;

[Serializable()]
[XmlRoot("Level")]
public class LevelDataXML : ISerializable, IDisposable
{
	#region ISerializable Methods
	public void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		// Each key must match the one the constructor below reads, or GetValue throws when the
		// object is restored.
		info.AddValue("LevelInfo", LevelInfo);
		info.AddValue("Score", Score);
		info.AddValue("GameModes", GameModes);
		info.AddValue("Goals", Goals);
		info.AddValue("BalanceMax", BalanceMax);
		info.AddValue("NumDropdownOnScreen", NumDropdownOnScreen);
		info.AddValue("Balance", Balance);
		info.AddValue("Tools", Tools);
		info.AddValue("Animals", Animals);
		info.AddValue("Board", Board);
		info.AddValue("Generator", Generator);
		info.AddValue("TutorialId", TutorialId);
	}
	
	/// <summary>
	/// XmlSerializer needs this parameterless constructor, and field initializers such as the
	/// Generator default run through it.
	/// </summary>
	public LevelDataXML() {}

	public LevelDataXML (SerializationInfo info, StreamingContext ctxt)
    {
		// Each cast assumes the stored object has exactly the requested type.
		LevelInfo = (LevelDataLevelInfoXML)info.GetValue("LevelInfo", typeof(LevelDataLevelInfoXML));
		Score = (LevelDataScoreXML)info.GetValue("Score", typeof(LevelDataScoreXML));
		GameModes = (LevelDataGameModeXML[])info.GetValue("GameModes", typeof(LevelDataGameModeXML[]));
		Goals = (LevelDataGoalXML[])info.GetValue("Goals", typeof(LevelDataGoalXML[]));
		BalanceMax = (int)info.GetValue("BalanceMax", typeof(int));
		NumDropdownOnScreen = (int)info.GetValue("NumDropdownOnScreen", typeof(int));
		Balance = (LevelDataAnimalXML[])info.GetValue("Balance", typeof(LevelDataAnimalXML[]));
		Tools = (LevelDataToolXML[])info.GetValue("Tools", typeof(LevelDataToolXML[]));
		Animals = (LevelDataAnimalXML[])info.GetValue("Animals", typeof(LevelDataAnimalXML[]));
		Board = (LevelDataRowXML[])info.GetValue("Board", typeof(LevelDataRowXML[]));
		Generator = (AnimalsGeneratorXML)info.GetValue("Generator", typeof(AnimalsGeneratorXML));
		TutorialId = (string)info.GetValue("TutorialId", typeof(string));
	}
	#endregion

	[XmlElement("LevelInfo")]
	public LevelDataLevelInfoXML LevelInfo;
	
	[XmlElement("Score")]
	public LevelDataScoreXML Score;
	
	/// <summary>
	/// XmlArray wraps the items, so a GameModes element holds one GameMode element per entry.
	/// </summary>
	[XmlArray("GameModes")]
	[XmlArrayItem("GameMode")]
	public LevelDataGameModeXML[] GameModes;
	
	[XmlArray("Goals")]
	[XmlArrayItem("Goal")]
	public LevelDataGoalXML[] Goals;
	
	[XmlElement("BalanceMax")]
	public int BalanceMax;
	
	[XmlElement("NumDropdownOnScreen")]
	public int NumDropdownOnScreen;
	
	[XmlArray("Balance")]
	[XmlArrayItem("Animal")]
	public LevelDataAnimalXML[] Balance;
	
	[XmlArray("Tools")]
	[XmlArrayItem("Tool")]
	public LevelDataToolXML[] Tools;
	
	[XmlArray("Animals")]
	[XmlArrayItem("Animal")]
	public LevelDataAnimalXML[] Animals;
	
	[XmlArray("Board")]
	[XmlArrayItem("Row")]
	public LevelDataRowXML[] Board;
	
	/// <summary>
	/// Defaults to a generator whose Id is Random, so a level file without a Generator element
	/// keeps this value.
	/// </summary>
	[XmlElement("Generator")]
	public AnimalsGeneratorXML Generator = new AnimalsGeneratorXML()
	{
	 	Id = "Random"
	};
	
	/// <summary>
	/// Read from an attribute on the Level root element, and stays null when that attribute is
	/// absent.
	/// </summary>
	[XmlAttribute("TutorialId")]
	public string TutorialId = null;

	#region IDisposable pattern
	private bool disposed;
	
	public void Dispose()
	{
	    Dispose(true);
	    // Tells the runtime to skip the finalizer, since disposal has already run.
	    GC.SuppressFinalize(this);
	}
	
	protected virtual void Dispose(bool disposing)
	{
	    // This guard makes repeated calls do nothing.
	    if(disposed)
	        return;
	
	    if(disposing) {}
	
	    disposed = true;
	}
	
	~LevelDataXML()
	{
	    Dispose(false);
	}
	#endregion
}
