// Stand-in for the Unity engine: finds a behaviour's message methods (Awake, Update, ...) by name, whatever their access, and calls them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> cache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

        static MethodInfo Find(Type type, string name, int argCount)
        {
            if (!cache.TryGetValue(type, out var byName)) cache[type] = byName = new Dictionary<string, MethodInfo[]>();
            if (!byName.TryGetValue(name, out MethodInfo[] found))
            {
                found = new MethodInfo[0];
                for (Type k = type; k != null && k.Assembly != typeof(Object).Assembly && found.Length == 0; k = k.BaseType)
                    found = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1).ToArray();
                byName[name] = found;
            }
            return found.FirstOrDefault(m => m.GetParameters().Length == argCount) ?? found.FirstOrDefault(m => m.GetParameters().Length == 0);
        }

        /// <summary>Calls the method; an IEnumerator result is started as a coroutine unless returnResult. Exceptions are logged.</summary>
        internal static object Invoke(MonoBehaviour mb, string name, object[] args, bool returnResult = false)
        {
            MethodInfo m = Find(mb.GetType(), name, args.Length);
            if (m == null)
            {
                if (returnResult) Debug.LogError("Coroutine '" + name + "' couldn't be started!");
                return null;
            }
            try
            {
                object r = m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : args, null);
                if (returnResult) return r;
                if (r is IEnumerator e) EngineLoop.StartCoroutine(mb, e, null);
            }
            catch (Exception e) { Debug.LogException(e); }
            return null;
        }

        internal static void Send(MonoBehaviour mb, string name, params object[] args) { Invoke(mb, name, args); }
    }
}
