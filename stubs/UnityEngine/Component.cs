// Stand-in for the Unity engine (not Unity): a part attached to a GameObject, with Unity 4's shortcut properties.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, started;

        public override string name { get { return go.name; } set { go.name = value; } }
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        /// <summary>
        /// Read-only here; Unity's Component.tag can also be set.
        /// </summary>
        public string tag { get { return go.tag; } }

        public Rigidbody rigidbody { get { return go.GetComponent<Rigidbody>(); } }
        public Renderer renderer { get { return go.GetComponent<Renderer>(); } }
        public Collider collider { get { return go.GetComponent<Collider>(); } }
        public AudioSource audio { get { return go.GetComponent<AudioSource>(); } }
        public Light light { get { return go.GetComponent<Light>(); } }
        public Camera camera { get { return go.GetComponent<Camera>(); } }
        public ParticleEmitter particleEmitter { get { return go.GetComponent<ParticleEmitter>(); } }
        public ParticleSystem particleSystem { get { return go.GetComponent<ParticleSystem>(); } }
        public GUIText guiText { get { return go.GetComponent<GUIText>(); } }
        public GUITexture guiTexture { get { return go.GetComponent<GUITexture>(); } }

        public Component GetComponent(Type type) { return go.Get(type); }
        public Component GetComponent(string type) { return go.GetComponent(type); }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            go.SendMessage(methodName, null, options);
        }

        internal void Kill()
        {
            if (destroyed) return;
            destroyed = true;
            if (awoken) Messages.Send(this, "OnDestroy");
        }
    }
}
