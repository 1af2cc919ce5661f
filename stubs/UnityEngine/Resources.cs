// Stand-in for the Unity engine: Resources and TextAsset, read from the Resources folder (GAME_RESOURCES_DIR, else the nearest src/Resources above the program or the current directory).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] m_bytes;
        public TextAsset() : this(new byte[0]) { }
        internal TextAsset(byte[] bytes) { m_bytes = bytes; }
        public string text { get { using (var r = new StreamReader(new MemoryStream(m_bytes), Encoding.UTF8, true)) return r.ReadToEnd(); } }
        public override string ToString() { return text; }
    }

    public static class Resources
    {
        static string folder;
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly string[] textExtensions = { ".xml", ".txt", ".bytes", ".json" };
        // An untyped Load of a path with no prefab or text file gives a placeholder of the type its folder holds.
        static readonly Dictionary<string, Type> untypedFolders = new Dictionary<string, Type>
        {
            { "Sounds", typeof(AudioClip) }, { "Music", typeof(AudioClip) }, { "Material", typeof(Material) }
        };

        internal static void Reset() { cache.Clear(); folder = null; }

        internal static string Folder
        {
            get
            {
                if (folder != null) return folder;
                string env = Environment.GetEnvironmentVariable("GAME_RESOURCES_DIR");
                if (!string.IsNullOrEmpty(env)) return folder = Path.GetFullPath(env);
                foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
                    for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
                        if (Directory.Exists(Path.Combine(d.FullName, "src", "Resources")))
                            return folder = Path.Combine(d.FullName, "src", "Resources");
                return folder = Path.GetFullPath("Resources");
            }
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type type)
        {
            bool component = typeof(Component).IsAssignableFrom(type);
            if (!cache.TryGetValue(path, out Object asset) || asset == null || !(type.IsInstanceOfType(asset) || component && asset is GameObject))
            {
                asset = Find(path, type, component);
                if (asset == null) return null;
                asset.name = Path.GetFileName(path);
                cache[path] = asset;
            }
            return component ? ((GameObject)asset).GetComponent(type) : asset;
        }

        static Object Find(string path, Type type, bool component)
        {
            string file = Path.Combine(Folder, path);
            if ((type == typeof(Object) || type == typeof(GameObject) || component) && File.Exists(file + ".prefab")) return PrefabLoader.Load(file + ".prefab");
            // Only these four extensions are read as text in this stub; Unity also imports other
            // text files, such as .csv, as TextAsset.
            if (type == typeof(Object) || type == typeof(TextAsset))
                foreach (string ext in textExtensions)
                    if (File.Exists(file + ext)) return new TextAsset(File.ReadAllBytes(file + ext));
            if (type == typeof(Object)) untypedFolders.TryGetValue(path.Split('/')[0], out type);
            if (type == null || type == typeof(Object) || type == typeof(GameObject) || type == typeof(TextAsset) || component) return null;
            // Any other type, such as AudioClip or Material, gets a new empty instance even when
            // no file exists for the path, whereas Unity's Load returns null for a path with no
            // asset.
            return (Object)Activator.CreateInstance(type, true);
        }
    }
}
