using System;
using System.Xml;
using System.Xml.XPath;
using System.Collections.Generic;

public class ExpressionEngine 
{
    static ExpressionEngine instance = null;
    public static ExpressionEngine Instance
    {
        get
        {
            return instance;
        }
    }

    public static System.Boolean CheckCondition(System.String conditionsXMLString, System.String xPathCondition)
    {
        XmlReader reader = XmlReader.Create(new System.IO.StringReader(conditionsXMLString));
        XPathDocument myXPathDoc = new XPathDocument(reader);
        XPathNavigator nav = myXPathDoc.CreateNavigator();
        System.Boolean result = (Boolean)nav.Evaluate(xPathCondition);
        return result;
    }

    public static string[] GetStringValues(string xmlString, string path)
    {
        XmlDocument myXML = new XmlDocument();
        myXML.XmlResolver = null;
        myXML.LoadXml(xmlString);
        XmlNodeList nodes = myXML.SelectNodes(path);

        string[] values = new string[nodes.Count];

        for (int i = 0; i < values.Length; ++i)
        {
            values[i] = nodes.Item(i).InnerText;
        }

        return values;
    }

    public static List<string> ReturnTrueIndexes(System.String conditionsXMLString, List<string> ids, List<string> conditions)
    {
        List<string> res = new List<string>();

        XmlReader reader = XmlReader.Create(new System.IO.StringReader(conditionsXMLString));
        XPathDocument myXPathDoc = new XPathDocument(reader);
        XPathNavigator nav = myXPathDoc.CreateNavigator();

        for (int i = 0; i < ids.Count; i++ )
        {
            try
            {
                if ((Boolean)nav.Evaluate(conditions[i]) == true)
                {
                    res.Add(ids[i]);
                }
            }
            catch
            {
                UnityEngine.Debug.LogError("Offer " + ids[i] + " has incorrect condition!");
            }
        }

        return res;
    }
}
