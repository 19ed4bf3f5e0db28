// Stand-in for the Unity engine (not Unity): base of engine objects; destroy, keep across loads, copy.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool Same(Object a, Object b)
        {
            if ((object)a == null) return (object)b == null || b.destroyed;
            if ((object)b == null) return a.destroyed;
            return ReferenceEquals(a, b);
        }

        public static bool operator ==(Object a, Object b) { return Same(a, b); }
        public static bool operator !=(Object a, Object b) { return !Same(a, b); }
        public static implicit operator bool(Object o) { return !Same(o, null); }
        public override bool Equals(object o) { return (o == null || o is Object) && Same(this, o as Object); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static void Destroy(Object o)
        {
            if (!o) return;
            // Destruction happens at once here, whereas Unity defers Destroy to the end of the
            // current frame, so the object stays usable until then; destroying a Transform does
            // nothing here, where Unity logs an error.
            if (o is GameObject g) g.Kill();
            else if (o is Component c && !(c is Transform))
            {
                c.go.components.Remove(c);
                c.Kill();
            }
            else if (!(o is Component)) o.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object o)
        {
            GameObject g = o as GameObject ?? (o as Component)?.go;
            if (g != null) g.transform.root.go.keep = true;
        }

        // Active objects only, as Unity: the GameObjects or components of the given type.
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject g in GameObject.scene)
                if (g.Live)
                {
                    if (type.IsInstanceOfType(g)) found.Add(g);
                    foreach (Component c in g.components)
                        if (type.IsInstanceOfType(c) && !c.destroyed) found.Add(c);
                }
            return found.ToArray();
        }

        public static Object Instantiate(Object original)
        {
            if (original is Component c) return (Component)Copy(c.go)[c];
            if (original is GameObject g) return (GameObject)Copy(g)[g];
            Object o = (Object)original.MemberwiseClone();
            o.name = original.name + "(Clone)";
            return o;
        }

        static Dictionary<Object, Object> Copy(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            var pairs = new List<Component>();
            GameObject root = CopyTree(original, null, map, pairs);
            root.name = original.name + "(Clone)";
            root.transform.localPosition = original.transform.position;
            root.transform.localRotation = original.transform.rotation;
            foreach (Component src in pairs)
            {
                Component dst = (Component)map[src];
                // Every instance field of the script's own classes is copied, private or not,
                // while Unity copies only serialized fields; references into the copied tree are
                // remapped to their clones.
                for (Type t = src.GetType(); t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object v = f.GetValue(src);
                        if (v is Object ov && map.TryGetValue(ov, out Object nv)) v = nv;
                        f.SetValue(dst, v);
                    }
            }
            if (root.activeInHierarchy) root.Activate();
            return map;
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> pairs)
        {
            var g = new GameObject(src.name, false);
            g.tag = src.tag;
            g.layer = src.layer;
            g.activeSelf = src.activeSelf;
            Transform t = g.transform, st = src.transform;
            t.SetParentRaw(parent);
            t.localPosition = st.localPosition;
            t.localRotation = st.localRotation;
            t.localScale = st.localScale;
            map[src] = g;
            map[st] = t;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                Component n = g.Attach(c.GetType());
                map[c] = n;
                pairs.Add(c);
            }
            foreach (Transform child in st.children) CopyTree(child.go, t, map, pairs);
            return g;
        }
    }
}
