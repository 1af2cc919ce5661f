// Stand-in for SmartLocalization: reads a language from Resources "Localization/Language.<code>" (<root><data name="KEY"><value>text</value></data>...</root>).
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;

namespace SmartLocalization
{
    public class LanguageManager
    {
        static LanguageManager instance;
        readonly Dictionary<string, string> texts = new Dictionary<string, string>();

        public static LanguageManager Instance { get { return instance ?? (instance = new LanguageManager()); } }

        public string LoadedLanguage { get; private set; }

        // Null for a language that has no file.
        public SmartCultureInfo GetCultureInfo(string languageCode)
        {
            return Load(languageCode) != null ? new SmartCultureInfo() : null;
        }

        // A missing file gives an empty language.
        public void ChangeLanguage(string languageCode)
        {
            texts.Clear();
            TextAsset file = Load(languageCode);
            if (file != null)
                foreach (XElement data in XDocument.Parse(file.text).Root.Elements("data"))
                    texts[(string)data.Attribute("name")] = (string)data.Element("value");
            // No language-change event is raised here, unlike the library's ChangeLanguage.
            LoadedLanguage = languageCode;
            Debug.Log("SmartLocalization: language " + languageCode + " with " + texts.Count + " keys");
        }

        public bool HasKey(string key) { return texts.ContainsKey(key); }

        // Null for a missing key.
        public string GetTextValue(string key)
        {
            string value;
            return texts.TryGetValue(key, out value) ? value : null;
        }

        static TextAsset Load(string languageCode) { return Resources.Load<TextAsset>("Localization/Language." + languageCode); }
    }

    /// <summary>
    /// SmartCultureInfo here carries no fields, while the library's holds the language code and
    /// names.
    /// </summary>
    public class SmartCultureInfo
    {
    }
}
