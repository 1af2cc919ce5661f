/*
 * Static helpers that parse an XML string and evaluate XPath against it: a single boolean test,
 * the text of every matching node, or filtering ids by parallel condition expressions.
 */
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

    public static bool CheckCondition(string conditionsXMLString, string xPathCondition)
    {
        XmlReader reader = XmlReader.Create(new System.IO.StringReader(conditionsXMLString));
        XPathDocument document = new XPathDocument(reader);
        XPathNavigator nav = document.CreateNavigator();
        // The cast assumes a boolean expression; one that returns a number, such as count(//a),
        // throws InvalidCastException.
        return (bool)nav.Evaluate(xPathCondition);
    }

    public static string[] GetStringValues(string xmlString, string path)
    {
        XmlDocument document = new XmlDocument();
        // With no resolver, external DTDs and entities are not fetched; InnerText joins all
        // descendant text, and no match yields an empty array.
        document.XmlResolver = null;
        document.LoadXml(xmlString);
        XmlNodeList nodes = document.SelectNodes(path);

        string[] values = new string[nodes.Count];

        for (int i = 0; i < values.Length; ++i)
        {
            values[i] = nodes.Item(i).InnerText;
        }

        return values;
    }

    public static List<string> ReturnTrueIds(string conditionsXMLString, List<string> ids, List<string> conditions)
    {
        List<string> trueIds = new List<string>();

        XmlReader reader = XmlReader.Create(new System.IO.StringReader(conditionsXMLString));
        XPathDocument document = new XPathDocument(reader);
        XPathNavigator nav = document.CreateNavigator();

        // conditions[i] decides ids[i]; a failing or missing condition is logged and its id
        // skipped, while malformed XML throws before this loop.
        for (int i = 0; i < ids.Count; i++ )
        {
            try
            {
                if ((bool)nav.Evaluate(conditions[i]))
                {
                    trueIds.Add(ids[i]);
                }
            }
            catch
            {
                UnityEngine.Debug.LogError("Offer " + ids[i] + " has incorrect condition!");
            }
        }

        return trueIds;
    }
}
