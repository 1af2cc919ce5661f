/*
 * The level's <Generator> element: how refill pieces are chosen, as timed per-type values (AnimalsGenerator_Timeline) counted in moves or coins.
 */
using System.Xml.Serialization;

[System.Serializable]
public class AnimalsGeneratorXML
{
	[XmlAttribute("Id")]		public string Id;
	[XmlAttribute("TimeBase")]	public en_AnimalsGeneratorTimeBase TimeBase;
	[XmlElement("Timeline")]	public AnimalsGenerator_Timeline[] Timeline;

	/// <summary>
	/// Readies the generator for a level: each change gets the item type named by its Id.
	/// </summary>
	public AnimalsGeneratorXML Create()
	{
		if(Timeline == null)
			Timeline = new AnimalsGenerator_Timeline[0];
		foreach(AnimalsGenerator_Timeline timelineEvent in Timeline)
		{
			foreach(AnimalsGenerator_Changer change in timelineEvent.Changers)
				change.Type = (en_ItemsTypes)change.Id;
		}
		return this;
	}
}
