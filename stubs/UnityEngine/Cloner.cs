// Stand-in for the Unity engine: Instantiate's copy of an object tree (public and [SerializeField] fields, references inside the tree re-pointed to the copies).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly engine = typeof(Object).Assembly;
        static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                // A non-scene object is copied shallowly here, so its lists and arrays stay shared
                // with the original, whereas Unity copies its serialized data.
                var copy = (Object)memberwiseClone.Invoke(original, null);
                copy.id = ++Object.nextId;
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            GameObject root;
            EngineLoop.suspendWake++;
            try
            {
                root = CopyTree(src, null, map);
                foreach (var kv in map)
                    if (kv.Key is Component c && !(c is Transform)) CopyFields(c, kv.Value, map);
            }
            finally { EngineLoop.suspendWake--; }
            root.name = src.name + "(Clone)";
            root.transform.lp = position ?? src.transform.position;
            root.transform.lr = rotation ?? src.transform.rotation;
            if (root.activeInHierarchy) EngineLoop.ActiveChanged(root, false);
            return original is Component oc ? map[oc] : root;
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            go.m_active = src.m_active;
            map[src] = go;
            map[src.transform] = go.transform;
            Transform t = go.transform, st = src.transform;
            if (parent != null) { t.m_parent = parent; parent.children.Add(t); }
            t.lp = st.lp; t.lr = st.lr; t.ls = st.ls;
            foreach (Component c in src.components.Skip(1).Where(c => !c.destroyed).ToArray())
                map[c] = go.AddComponent(c.GetType());
            foreach (Transform child in st.children.ToArray()) CopyTree(child.gameObject, t, map);
            return go;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth = 0)
        {
            for (Type k = from.GetType(); k != null && k != typeof(Component) && k != typeof(object); k = k.BaseType)
                foreach (FieldInfo f in k == typeof(MonoBehaviour) ? new FieldInfo[0] : k.GetFields(Declared))
                    if (k.Assembly == engine ? !f.IsInitOnly && !f.IsNotSerialized : Serialized(f))
                        f.SetValue(to, Copy(f.GetValue(from), map, depth));
            if (to is Component c) FillLists(c);
        }

        static object Copy(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (v is Array a)
            {
                Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Copy(a.GetValue(i), map, depth), i);
                return n;
            }
            if (v is IDictionary d) return Activator.CreateInstance(v.GetType(), d);
            if (v is IList l)
            {
                var n = (IList)Activator.CreateInstance(v.GetType());
                foreach (object x in l) n.Add(Copy(x, map, depth));
                return n;
            }
            // Plain objects nested more than seven levels below a component come out null here,
            // whereas Unity's serializer stops at ten levels.
            if (depth >= 7 || v is Delegate) return null;
            Type type = v.GetType();
            object copy = type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : RuntimeHelpers.GetUninitializedObject(type);
            CopyFields(v, copy, map, depth + 1);
            return copy;
        }

        static bool Serialized(FieldInfo f)
        {
            return !f.IsStatic && !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && SerializableType(f.FieldType, true);
        }

        static bool SerializableType(Type t, bool allowCollection)
        {
            if (t.IsArray) return allowCollection && t.GetArrayRank() == 1 && SerializableType(t.GetElementType(), false);
            if (t.IsGenericType) return allowCollection && t.GetGenericTypeDefinition() == typeof(List<>) && SerializableType(t.GetGenericArguments()[0], false);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || (t.IsSerializable && t.Assembly != typeof(object).Assembly && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t));
        }

        /// <summary>Unity's serializer never leaves a serialized list or array field null.</summary>
        internal static void FillLists(Component c)
        {
            for (Type k = c.GetType(); k.Assembly != engine; k = k.BaseType)
                foreach (FieldInfo f in k.GetFields(Declared))
                    if (Serialized(f) && f.GetValue(c) == null)
                    {
                        if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                        else if (f.FieldType.IsGenericType) f.SetValue(c, Activator.CreateInstance(f.FieldType));
                    }
        }
    }
}
