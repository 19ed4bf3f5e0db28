// Stand-in for the engine maker's script runtime (not Unity): UnityScript's Array and late-bound calls via Boo.Lang.
using System;
using System.Collections.Generic;
using Boo.Lang.Runtime;

namespace UnityScript.Lang
{
    public class Array
    {
        readonly List<object> items = new List<object>();

        public void Add(object value) { items.Add(value); }
        public int length { get { return items.Count; } }
        public object this[int index] { get { return items[index]; } set { items[index] = value; } }
    }

    public static class UnityRuntimeServices
    {
        public static object Invoke(object target, string name, object[] args, Type scriptBase)
        {
            return RuntimeServices.Invoke(target, name, args);
        }
    }
}
