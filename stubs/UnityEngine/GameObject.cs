// Stand-in for the Unity engine (not Unity): scene objects with components, active state and tags.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static List<GameObject> scene = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        internal bool asset, keep;
        Transform tr;

        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; internal set; } = true;

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            this.asset = asset;
            tr = (Transform)Attach(typeof(Transform));
            if (!asset) scene.Add(this);
        }

        public Transform transform { get { return tr; } }
        public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

        public bool activeInHierarchy
        {
            get { return activeSelf && (tr.parent == null || tr.parent.go.activeInHierarchy); }
        }

        internal bool Live { get { return !destroyed && !asset && activeInHierarchy; } }

        public void SetActive(bool value)
        {
            // Deactivating sends no OnDisable here, unlike Unity, which calls OnDisable on the
            // object's enabled scripts when it becomes inactive.
            if (activeSelf == value) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (!was && Live) Activate();
        }

        internal void Activate()
        {
            foreach (Component c in components.ToArray())
                if (Live && !c.destroyed) Wake(c);
            foreach (Transform t in tr.children.ToArray())
                if (t.go.activeSelf) t.go.Activate();
        }

        static void Wake(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                Messages.Send(c, "Awake");
            }
            if (c.go.Live && !c.destroyed) Messages.Send(c, "OnEnable");
        }

        internal Component Attach(Type t)
        {
            var c = (Component)Activator.CreateInstance(t, true);
            c.go = this;
            components.Add(c);
            return c;
        }

        public Component AddComponent(Type t)
        {
            foreach (CustomAttributeData a in t.GetCustomAttributesData())
                if (a.AttributeType.Name == "RequireComponent")
                    foreach (CustomAttributeTypedArgument arg in a.ConstructorArguments)
                        if (arg.Value is Type need && Get(need) == null) AddComponent(need);
            Component c = Attach(t);
            if (Live) Wake(c);
            return c;
        }

        internal Component Get(Type t)
        {
            foreach (Component c in components)
                if (t.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponent<T>() where T : Component { return (T)Get(typeof(T)); }

        public Component GetComponent(string type)
        {
            foreach (Component c in components)
                if (c.GetType().Name == type) return c;
            return null;
        }

        internal void SendMessage(string method, object arg, SendMessageOptions options)
        {
            bool any = false;
            foreach (Component c in components.ToArray())
                any |= Messages.Send(c, method, arg);
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + method + " has no receiver!");
        }

        internal void Kill()
        {
            if (destroyed) return;
            destroyed = true;
            foreach (Transform t in tr.children.ToArray()) t.go.Kill();
            foreach (Component c in components.ToArray()) c.Kill();
            tr.SetParentRaw(null);
            scene.Remove(this);
        }

        /// <summary>
        /// Only the object's own name is compared, so a path such as "Parent/Child" finds nothing
        /// here, while Unity's Find follows such paths through the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject g in scene)
                if (g.name == name && g.activeInHierarchy) return g;
            return null;
        }
    }
}
