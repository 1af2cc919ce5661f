// Stand-in for the Unity engine: PlayerPrefs, kept in memory and saved to GAME_DATA_DIR/prefs/playerprefs.xml on Save and on quit.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Preferences load from the XML file on first use and stay in memory; Save writes nothing if
    /// none were read or set since start or Reset.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;
        static string FilePath { get { return Path.Combine(Application.DataDir, "prefs", "playerprefs.xml"); } }
        internal static void Reset() { prefs = null; }

        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs != null) return prefs;
                prefs = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (XElement e in XDocument.Load(FilePath).Root.Elements("pref"))
                    {
                        string key = (string)e.Attribute("key"), type = (string)e.Attribute("type");
                        prefs[key] = type == "int" ? int.Parse(e.Value, CultureInfo.InvariantCulture)
                            : type == "float" ? float.Parse(e.Value, CultureInfo.InvariantCulture) : (object)e.Value;
                    }
                return prefs;
            }
        }

        public static void Save()
        {
            if (prefs == null) return;
            var root = new XElement("PlayerPrefs");
            foreach (var kv in prefs)
                root.Add(new XElement("pref", new XAttribute("key", kv.Key),
                    new XAttribute("type", kv.Value is int ? "int" : kv.Value is float ? "float" : "string"),
                    kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : kv.Value.ToString()));
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            new XDocument(root).Save(FilePath);
        }

        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
        public static void DeleteKey(string key) { Prefs.Remove(key); }
        public static void DeleteAll() { Prefs.Clear(); }
        public static void SetInt(string key, int value) { Prefs[key] = value; }
        public static void SetString(string key, string value) { Prefs[key] = value ?? ""; }
        public static int GetInt(string key) { return Prefs.TryGetValue(key, out object v) && v is int i ? i : 0; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
    }
}
