/*
 * Looks up a spawn value for one item type at a given time from an ordered list of timed change
 * events loaded from XML. Each event fires at its Trigger time and lists per-type values; the
 * latest event that has fired wins.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

[System.Serializable]
public class AnimalsGenerator_Timeline {
	[XmlAttribute("Trigger")]	public float Trigger;
	[XmlElement("Change")]		public List<AnimalsGenerator_Changer> Changers { get; set; }
	
	public AnimalsGenerator_Timeline()
	{
	
	}
	
	/// <summary>
	/// Stops at the first event whose Trigger is after the time, so the array must be sorted by
	/// Trigger. E.g. triggers 0 and 30 at time 45 return the value set at 30, and at time 10 the
	/// one set at 0. Returns -1 when no fired event mentions the type.
	/// </summary>
	public static float ActualValue(AnimalsGenerator_Timeline[] timeline, float time, en_ItemsTypes type)
	{
		float ret = -1;
		foreach(AnimalsGenerator_Timeline timelineEvent in timeline)
		{
			if(timelineEvent.Trigger > time)
				break;
			
			foreach(AnimalsGenerator_Changer change in timelineEvent.Changers)
			{
				if(change.Type == type)
					ret = change.Value;
			}
		}
		
		return ret;
	}
}

[System.Serializable]
public class AnimalsGenerator_Changer {
	[XmlAttribute("Id")]	public int Id;
	/// <summary>
	/// Not read from XML, so it must be assigned before ActualValue can match it.
	/// </summary>
	[XmlIgnore]				public en_ItemsTypes Type;
	[XmlAttribute("Value")]	public float Value;
}
