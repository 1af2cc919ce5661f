/*
 * The stored list of currency transactions (secure key "Transactions").
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

[Serializable]
[XmlRoot("Transactions")]
public class TransactionsXML
{
    [XmlArray("Transactions"), XmlArrayItem("Transaction")]
    public List<TransactionXML> Transactions = new List<TransactionXML>();
}
