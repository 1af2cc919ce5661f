/*
 * One currency transaction; State 0 means not yet sent to the server.
 */
using System;
using System.Xml.Serialization;

/// <summary>
/// XmlSerializer needs the public parameterless constructor below to rebuild the object on load. A
/// null string field is left out of the element, while State, being an int, is always written, with
/// a value of 0 if it was never set.
/// </summary>
[Serializable]
[XmlType(TypeName = "Transaction")]
public class TransactionXML
{
    [XmlAttribute("Type")] public string Type;
    [XmlAttribute("Value")] public string Value;
    [XmlAttribute("Time")] public string Time;
    [XmlAttribute("OrderID")] public string OrderID;
    [XmlAttribute("Store")] public string Store;
    [XmlAttribute("Signature")] public string Signature;
    [XmlAttribute("IP")] public string IP;
    [XmlAttribute("MMC")] public string MMC;
    [XmlAttribute("MNC")] public string MNC;
    [XmlAttribute("ID")] public string ID;
    /// <summary>
    /// State is parsed as an int on load, so a State attribute that is not a number makes
    /// deserialization of the whole list fail.
    /// </summary>
    [XmlAttribute("State")] public int State;
    [XmlAttribute("OS")] public string OS;
    [XmlAttribute("MODEL")] public string MODEL;
    [XmlAttribute("BRAND")] public string BRAND;

    public TransactionXML() { }

    /// <summary>
    /// This constructor never sets OS, MODEL or BRAND, so they stay null, and are left out of the
    /// XML, until assigned separately.
    /// </summary>
    public TransactionXML(string type, string value, string time, string orderID, string store, string signature,
        string IP, string MMC, string MNC, string ID, int state)
    {
        Type = type;
        Value = value;
        Time = time;
        OrderID = orderID;
        Store = store;
        Signature = signature;
        // These parameters share the fields' names, so this. is what makes each assignment reach
        // the field instead of the parameter itself.
        this.IP = IP;
        this.MMC = MMC;
        this.MNC = MNC;
        this.ID = ID;
        State = state;
    }
}
