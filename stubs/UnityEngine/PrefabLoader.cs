// Stand-in for the Unity engine: reads a prefab (an object tree kept as plain XML data under Resources) into an inactive template.
//
// Format (one file <path>.prefab, root element GameObject):
//   <GameObject name="X" tag="Untagged" layer="LevelBoard|8" active="true" position="x,y,z" scale="x,y,z" rotation="x,y,z">
//     <Component type="SpriteRenderer">            type: short or full type name in any loaded assembly ("Transform" sets the object's own)
//       <sprite asset="Sprites/x" />               asset="path": Resources.Load(path) of the member's type
//       <sortingOrder>3</sortingOrder>             field or property by name: primitives, strings, enums ("A, B" for flags),
//     </Component>                                 Vector2/3 and Color "a,b[,c[,d]]", Rect "x,y,w,h", Quaternion as Euler "x,y,z"
//     <Component type="ItemBase">
//       <target ref="Child/Sub" />                 ref="path": the object at that child path from the root ("" or "." = the root);
//       <list><item>1</item><item>2</item></list>      for a Component-typed member, its component of that type
//       <settings><speed>2</speed></settings>      a plain serializable class: its members as child elements
//     </Component>                                 lists and arrays: one <item> per element (each may carry ref/asset or members)
//     <GameObject name="Child">...</GameObject>    children, in order
//   </GameObject>
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace UnityEngine
{
    internal static class PrefabLoader
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal static GameObject Load(string file)
        {
            var pending = new List<KeyValuePair<object, XElement>>();
            bool was = EngineLoop.buildingTemplate;
            EngineLoop.buildingTemplate = true;
            try
            {
                GameObject root = Build(XDocument.Load(file).Root, null, pending);
                foreach (var p in pending)
                    foreach (XElement member in p.Value.Elements()) Set(p.Key, member, root);
                return root;
            }
            finally { EngineLoop.buildingTemplate = was; }
        }

        static GameObject Build(XElement e, Transform parent, List<KeyValuePair<object, XElement>> pending)
        {
            var go = new GameObject((string)e.Attribute("name") ?? "GameObject");
            go.tag = (string)e.Attribute("tag") ?? "Untagged";
            string layer = (string)e.Attribute("layer");
            if (layer != null) go.layer = int.TryParse(layer, out int n) ? n : LayerMask.NameToLayer(layer);
            go.m_active = (string)e.Attribute("active") != "false";
            Transform t = go.transform;
            if (parent != null) { t.m_parent = parent; parent.children.Add(t); }
            if (e.Attribute("position") != null) t.lp = (Vector3)Parse(typeof(Vector3), (string)e.Attribute("position"));
            if (e.Attribute("scale") != null) t.ls = (Vector3)Parse(typeof(Vector3), (string)e.Attribute("scale"));
            if (e.Attribute("rotation") != null) t.localEulerAngles = (Vector3)Parse(typeof(Vector3), (string)e.Attribute("rotation"));
            foreach (XElement c in e.Elements("Component"))
            {
                Type type = FindType((string)c.Attribute("type"));
                if (type == null) { Debug.LogError("Prefab: unknown component type " + (string)c.Attribute("type")); continue; }
                pending.Add(new KeyValuePair<object, XElement>(type == typeof(Transform) ? t : go.AddComponent(type), c));
            }
            foreach (XElement child in e.Elements("GameObject")) Build(child, t, pending);
            return go;
        }

        internal static Type FindType(string name)
        {
            if (types.TryGetValue(name, out Type found)) return found;
            if (types.Count == 0) LoadReferences(Assembly.GetEntryAssembly(), new HashSet<string>());
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] all;
                try { all = a.GetTypes(); } catch (ReflectionTypeLoadException ex) { all = ex.Types.Where(x => x != null).ToArray(); }
                found = all.FirstOrDefault(x => x.FullName == name) ?? all.FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x));
                if (found != null) break;
            }
            return types[name] = found;
        }

        // Loads every assembly the start references, directly or not, so that types not yet used are found too.
        static void LoadReferences(Assembly a, HashSet<string> seen)
        {
            if (a == null) return;
            foreach (AssemblyName r in a.GetReferencedAssemblies())
                if (seen.Add(r.Name))
                    try { LoadReferences(Assembly.Load(r), seen); } catch (Exception) { }
        }

        static void Set(object target, XElement e, GameObject root)
        {
            string name = e.Name.LocalName;
            for (Type k = target.GetType(); k != null; k = k.BaseType)
            {
                FieldInfo f = k.GetField(name, All | BindingFlags.DeclaredOnly);
                if (f != null) { f.SetValue(target, Value(e, f.FieldType, root)); return; }
                PropertyInfo p = k.GetProperty(name, All | BindingFlags.DeclaredOnly);
                if (p != null && p.CanWrite) { p.SetValue(target, Value(e, p.PropertyType, root)); return; }
            }
            Debug.LogError("Prefab: " + target.GetType().Name + " has no member " + name);
        }

        static object Value(XElement e, Type type, GameObject root)
        {
            string r = (string)e.Attribute("ref"), asset = (string)e.Attribute("asset");
            if (r != null)
            {
                Transform t = r == "" || r == "." ? root.transform : root.transform.Find(r);
                if (t == null) { Debug.LogError("Prefab: no object at " + r); return null; }
                if (type == typeof(GameObject) || type == typeof(Object)) return t.gameObject;
                return t.gameObject.GetComponent(type);
            }
            if (asset != null) return Resources.Load(asset, type);
            if (type.IsArray)
            {
                XElement[] items = e.Elements("item").ToArray();
                Array a = Array.CreateInstance(type.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++) a.SetValue(Value(items[i], type.GetElementType(), root), i);
                return a;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (XElement item in e.Elements("item")) list.Add(Value(item, type.GetGenericArguments()[0], root));
                return list;
            }
            if (e.HasElements && !type.IsPrimitive && type != typeof(string))
            {
                object o = Activator.CreateInstance(type, true);
                foreach (XElement member in e.Elements()) Set(o, member, root);
                return o;
            }
            return Parse(type, e.Value.Trim());
        }

        internal static object Parse(Type type, string s)
        {
            if (type == typeof(string)) return s;
            if (type.IsEnum) return Enum.Parse(type, s);
            float[] v = type.Assembly == typeof(Object).Assembly && type.IsValueType
                ? s.Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).Concat(new float[4]).ToArray() : null;
            if (type == typeof(Vector2)) return new Vector2(v[0], v[1]);
            if (type == typeof(Vector3)) return new Vector3(v[0], v[1], v[2]);
            if (type == typeof(Color)) return new Color(v[0], v[1], v[2], s.Split(',').Length > 3 ? v[3] : 1f);
            if (type == typeof(Rect)) return new Rect(v[0], v[1], v[2], v[3]);
            if (type == typeof(Quaternion)) return Quaternion.Euler(v[0], v[1], v[2]);
            return Convert.ChangeType(s, Nullable.GetUnderlyingType(type) ?? type, CultureInfo.InvariantCulture);
        }
    }
}
