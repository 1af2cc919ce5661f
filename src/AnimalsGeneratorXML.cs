/*
 * The level's <Generator> element: how refill pieces are chosen, as timed per-type values
 * (AnimalsGenerator_Timeline) counted in moves or coins.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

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

	/// <summary>
	/// A refill piece: each piece is weighted by its timeline value at the time (1 where the timeline names no value).
	/// </summary>
	public GameObject Next(List<GameObject> items, float time)
	{
		float[] weights = new float[items.Count];
		float total = 0;
		for(int i = 0; i < items.Count; i++)
		{
			float value = AnimalsGenerator_Timeline.ActualValue(Timeline, time, items[i].GetComponent<ItemBase>().Type);
			weights[i] = value < 0 ? 1 : value;
			total += weights[i];
		}
		float pick = Random.Range(0f, total);
		for(int i = 0; i < items.Count - 1; i++)
		{
			pick -= weights[i];
			if(pick < 0)
				return items[i];
		}
		return items[items.Count - 1];
	}
}
