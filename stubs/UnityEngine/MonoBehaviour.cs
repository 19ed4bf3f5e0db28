// Stand-in for the Unity engine (not Unity): script base class and the by-name message dispatch.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class MonoBehaviour : Component
    {
        /// <summary>
        /// Unlike Unity, which returns a Coroutine handle usable with StopCoroutine or in a yield,
        /// this overload returns nothing.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) { Coroutines.Start(this, routine); }

        public void StartCoroutine(string methodName)
        {
            MethodInfo m = Messages.Find(GetType(), methodName);
            if (m == null) Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
            else StartCoroutine((IEnumerator)Messages.Call(this, m, null));
        }

        public static void print(object message) { Debug.Log(message); }
    }

    static class Messages
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Find(Type type, string name)
        {
            if (cache.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(Component); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(All))
                    if (m.Name == name && m.GetParameters().Length <= 1) { found = m; break; }
            return cache[(type, name)] = found;
        }

        internal static object Call(object target, MethodInfo m, object arg)
        {
            object[] args = m.GetParameters().Length == 0 ? null : new[] { arg };
            return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        internal static bool Send(Component c, string name, object arg = null)
        {
            MethodInfo m = Find(c.GetType(), name);
            if (m == null) return false;
            Call(c, m, arg);
            return true;
        }
    }
}
