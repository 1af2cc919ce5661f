/*
 * Holds a calendar date and time of day as six integer attributes of a Time element, with matching
 * SerializationInfo keys, so a moment can be stored without using DateTime's own format.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.Serialization;


[Serializable()]
[XmlType(TypeName="Time")]
public class PlayerDataTimeXml : ISerializable {

	#region ISerializable implementation

	/// <summary>
	/// No field is range-checked here. A value such as Month 13 saves without error and only fails
	/// when it is turned into a DateTime, as test_xml.ConvertTime does.
	/// </summary>
	[XmlAttribute("Day")]
	public int Day;
	[XmlAttribute("Month")]
	public int Month;
	[XmlAttribute("Year")]
	public int Year;
	[XmlAttribute("Hour")]
	public int Hour;
	[XmlAttribute("Minutes")]
	public int Minutes;
	[XmlAttribute("Seconds")]
	public int Seconds;

	public PlayerDataTimeXml() {}

	public PlayerDataTimeXml ( SerializationInfo info, StreamingContext ctxt  ) {

		Day = (int) info.GetValue ("Day",typeof(int));
		Month = (int) info.GetValue("Month", typeof(int));
		Year = (int) info.GetValue("Year", typeof(int));
		Hour = (int) info.GetValue ("Hour", typeof(int));
		Minutes = (int) info.GetValue("Minutes", typeof(int));
		Seconds = (int) info.GetValue("Seconds", typeof(int));
	}

	/// <summary>
	/// All six fields are always written, so data produced here always satisfies the constructor
	/// above.
	/// </summary>
	public void GetObjectData ( SerializationInfo info, StreamingContext context ) {
		info.AddValue ( "Day",Day );
		info.AddValue("Month", Month );
		info.AddValue("Year", Year );
		info.AddValue("Hour", Hour );
		info.AddValue("Minutes", Minutes);
		info.AddValue("Seconds", Seconds);
	}
	#endregion
}
