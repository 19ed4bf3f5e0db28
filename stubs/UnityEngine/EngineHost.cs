// Stand-in for the Unity engine (not Unity): the host side that steps frames, presses input and delivers contacts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static int frame;
        public static Action<string> SceneLoader;
        public static string[] JoystickNames = new string[0];
        public static bool Echo = true;
        public static bool QuitRequested { get; internal set; }
        public static List<string> Log { get; } = new List<string>();

        public static string PersistentDataPath
        {
            get { return Application.persistentDataPath; }
            set { Application.persistentPath = value; }
        }

        public static void Reset()
        {
            foreach (GameObject g in GameObject.scene.ToArray())
                if (g.transform.parent == null) Object.Destroy(g);
            GameObject.scene.Clear();
            Coroutines.Clear();
            Input.held.Clear();
            Input.down.Clear();
            Input.up.Clear();
            Input.axes.Clear();
            JoystickNames = new string[0];
            Log.Clear();
            Time.clock = Time.levelStart = 0;
            Time.deltaTime = 0.02f;
            Application.loadedLevelName = "";
            QuitRequested = false;
            SceneLoader = null;
        }

        static IEnumerable<Component> Live()
        {
            foreach (GameObject g in GameObject.scene.ToArray())
                foreach (Component c in g.components.ToArray())
                    if (g.Live && !c.destroyed) yield return c;
        }

        static void Phase(string message)
        {
            foreach (Component c in Live())
            {
                if (!c.started) { c.started = true; Messages.Send(c, "Start"); }
                if (message != null && c.go.Live && !c.destroyed) Messages.Send(c, message);
            }
        }

        public static void Step(float dt = 0.02f)
        {
            frame++;
            Time.deltaTime = dt;
            Phase(null);
            // FixedUpdate runs exactly once per frame here, using the frame's dt, whereas Unity
            // runs it zero or more times per frame on its own fixed timestep.
            Phase("FixedUpdate");
            // Bodies move only by velocity times dt, with no gravity, drag or collision response,
            // unlike Unity's physics step, which also applies gravity to bodies that use it.
            foreach (Component c in Live())
                if (c is Rigidbody rb) rb.transform.position = rb.transform.position + rb.velocity * dt;
            Phase("Update");
            Coroutines.Run(false);
            Phase("LateUpdate");
            Coroutines.Run(true);
            Input.down.Clear();
            Input.up.Clear();
            Time.clock += dt;
        }

        public static void Run(int frames, float dt = 0.02f)
        {
            for (int i = 0; i < frames && !QuitRequested; i++) Step(dt);
        }

        public static void Press(string name)
        {
            if (Input.held.Add(name)) Input.down.Add(name);
        }

        public static void Release(string name)
        {
            if (Input.held.Remove(name)) Input.up.Add(name);
        }

        public static void Tap(string name)
        {
            Press(name);
            Step();
            Release(name);
            Step();
        }

        public static void SetAxis(string name, float value) { Input.axes[name] = value; }

        static void Deliver(GameObject receiver, string message, object arg)
        {
            foreach (Component c in receiver.components.ToArray())
                if (!c.destroyed) Messages.Send(c, message, arg);
        }

        public static void Collide(GameObject receiver, GameObject other)
        {
            var contact = new ContactPoint { point = other.transform.position, normal = (receiver.transform.position - other.transform.position).normalized };
            Deliver(receiver, "OnCollisionEnter", new Collision { gameObject = other, collider = other.GetComponent<Collider>(), contacts = new[] { contact } });
        }

        public static void Trigger(GameObject receiver, GameObject other, string message = "OnTriggerEnter")
        {
            Deliver(receiver, message, other.GetComponent<Collider>());
        }

        public static void ControllerHit(GameObject receiver, GameObject other, Vector3 point, Vector3 normal, Vector3 moveDirection)
        {
            Deliver(receiver, "OnControllerColliderHit", new ControllerColliderHit { collider = other.GetComponent<Collider>(), point = point, normal = normal, moveDirection = moveDirection });
        }
    }
}
