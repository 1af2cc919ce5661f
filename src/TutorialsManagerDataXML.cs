/*
 * Holds the names of tutorials already played. It can be written by XmlSerializer, using the
 * PlayedTutorials and Tutorial element names, or by binary serialization through ISerializable.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Xml.Schema;


[Serializable]
/// <summary>
/// Zawiera listę Tutoriali, które zostały już zagrane.
/// </summary>
public class TutorialsManagerDataXML : ISerializable
{
	// TutorialsManagerData Fields
	[XmlArray ("PlayedTutorials") ]
	[XmlArrayItem ("Tutorial") ]
	public List<string> PlayedTutorials = new List<string>();

	/// <summary>
	/// XmlSerializer needs this parameterless constructor.
	/// </summary>
	public TutorialsManagerDataXML ()
	{
	}

	// Constructor
	public TutorialsManagerDataXML(SerializationInfo info, StreamingContext ctxt)
	{
		// The "PlayedTutorials" key must match the one written in GetObjectData.
		PlayedTutorials = (List<string>)info.GetValue("PlayedTutorials", typeof(List<string>));
	}
	
	public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("PlayedTutorials", PlayedTutorials);
		}
}
