/*
 * Maps the ad-settings XML tree Root/AdsSettings/Placement/Configs/config, with provider and id
 * child elements, onto plain classes. Each class serves two serializers: XmlSerializer uses the
 * XML attributes and the public parameterless constructors, and binary-style serialization uses
 * ISerializable through GetObjectData and the (SerializationInfo, StreamingContext) constructor.
 * The keys written in GetObjectData must match the keys read in the constructor, because the
 * constructor looks values up by name. A missing key makes GetValue throw a
 * SerializationException. Write order does not matter.
 */
using UnityEngine;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;

[System.Serializable]
[XmlRoot("Root")]
public class AdsSettingsXML:ISerializable {
	/// <summary>
	/// Wraps the Placement elements in a single AdsSettings element, so an empty list still yields
	/// an empty array rather than a missing node.
	/// </summary>
	[XmlArray("AdsSettings"),XmlArrayItem("Placement")]
	public AdsSettingsPlacementXML[] Placements;
	public AdsSettingsXML() {}
	public AdsSettingsXML(SerializationInfo info,StreamingContext ctxt){
		Placements = (AdsSettingsPlacementXML[])info.GetValue("AdsSettings",typeof(AdsSettingsPlacementXML[]));
	}
	public void GetObjectData(SerializationInfo info, StreamingContext context) {
		info.AddValue("AdsSettings",this.Placements); 
	}
}

[System.Serializable]
[XmlType(TypeName="Placement")]
public class AdsSettingsPlacementXML:ISerializable {
	[XmlAttribute("name")]	public string Name;
	/// <summary>
	/// Each placement holds its own config list, one per targeting rule.
	/// </summary>
	[XmlArray("Configs"),XmlArrayItem("config")] public AdsSettingsConfigXML[] Configs;

	public AdsSettingsPlacementXML() {}
	public AdsSettingsPlacementXML(SerializationInfo info, StreamingContext context) {
		Name = (string)info.GetValue("name",typeof(string)); 
		Configs = (AdsSettingsConfigXML[])info.GetValue("Configs",typeof(AdsSettingsConfigXML[])); 
	}

	void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context) {
		info.AddValue("name",this.Name); 
		info.AddValue("Configs",this.Configs); 
	}
}

[System.Serializable]
[XmlType(TypeName="config")]
public class AdsSettingsConfigXML:ISerializable {
	/// <summary>
	/// All filter attributes stay strings, including the version bounds, so any numeric comparison
	/// has to parse them elsewhere.
	/// </summary>
	[XmlAttribute("game-name")] public string GameName;
	[XmlAttribute("device-brand")] public string DeviceBrand;
	[XmlAttribute("device-model")] public string DeviceModel;
	[XmlAttribute("device-manufacturer")] public string DeviceManufacturer;
	[XmlAttribute("device-os")] public string DeviceOS;
	[XmlAttribute("customer-paying")] public string CustomerPaying;
	[XmlAttribute("game-version-min")] public string GameVersionMin;
	[XmlAttribute("game-version-max")] public string GameVersionMax;
	[XmlAttribute("place")] public string Place;
	/// <summary>
	/// XmlSerializer accepts only xs:boolean forms here (true, false, 1, 0); other text makes
	/// deserialization fail.
	/// </summary>
	[XmlAttribute("incentivized")] public bool Incentivized;
	[XmlElement("provider")] public AdsSettingsConfigProviderXML Provider;
	[XmlElement("id")] public AdsSettingsConfigIDXML ID;

	public AdsSettingsConfigXML() {}
	public AdsSettingsConfigXML(SerializationInfo info, StreamingContext ctxt) {
		GameName = (string)info.GetValue("game-name",typeof(string)); 
		DeviceBrand = (string)info.GetValue("device-brand",typeof(string)); 
		DeviceModel = (string)info.GetValue("device-model",typeof(string)); 
		DeviceManufacturer = (string)info.GetValue("device-manufacturer",typeof(string)); 
		DeviceOS = (string)info.GetValue("device-os",typeof(string)); 
		GameVersionMin = (string)info.GetValue("game-version-min",typeof(string)); 
		GameVersionMax = (string)info.GetValue("game-version-max",typeof(string)); 
		CustomerPaying = (string)info.GetValue("customer-paying",typeof(string)); 
		Place = (string)info.GetValue("place",typeof(string)); 
		Incentivized = (bool)info.GetValue("incentivized",typeof(bool)); 
		Provider = (AdsSettingsConfigProviderXML)info.GetValue("provider",typeof(AdsSettingsConfigProviderXML)); 
		ID = (AdsSettingsConfigIDXML)info.GetValue("id",typeof(AdsSettingsConfigIDXML)); 
	}
	
	void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context) {
		info.AddValue("game-name",this.GameName);  info.AddValue("device-brand",this.DeviceBrand);  info.AddValue("device-model",this.DeviceModel);  info.AddValue("device-manufacturer",this.DeviceManufacturer);  info.AddValue("device-os",this.DeviceOS);  info.AddValue("game-version-min",this.GameVersionMin);  info.AddValue("game-version-max",this.GameVersionMax);  info.AddValue("customer-paying",this.CustomerPaying);  info.AddValue("provider",this.Provider);  info.AddValue("id",this.ID);  info.AddValue("place",this.Place);  info.AddValue("incentivized",this.Incentivized);  
	}
}

[System.Serializable]
[XmlType(TypeName="provider")]
public class AdsSettingsConfigProviderXML:ISerializable {
	/// <summary>
	/// XmlText takes the element's inner text, so &lt;provider&gt;x&lt;/provider&gt; becomes "x".
	/// </summary>
	[XmlText]  public string provider;
	public AdsSettingsConfigProviderXML() {}
	public AdsSettingsConfigProviderXML(SerializationInfo info, StreamingContext ctxt) {
		provider = (string)info.GetValue("provider",typeof(string)); 
	}
	public void GetObjectData(SerializationInfo info, StreamingContext context) {
		info.AddValue("provider",this.provider); 
	}
}
[System.Serializable]
[XmlType(TypeName="id")]
public class AdsSettingsConfigIDXML:ISerializable {
	/// <summary>
	/// Same inner-text mapping as the provider element.
	/// </summary>
	[XmlText]  public string id;
	public AdsSettingsConfigIDXML() {}
	public AdsSettingsConfigIDXML(SerializationInfo info, StreamingContext ctxt) {
		id = (string)info.GetValue("id",typeof(string)); 
	}
	public void GetObjectData(SerializationInfo info, StreamingContext context) {
		info.AddValue("id",this.id); 
	}
}
