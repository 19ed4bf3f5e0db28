// Stand-in for the Unity engine (not Unity): built-in components that hold their values; nothing is drawn or heard.
namespace UnityEngine
{
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    /// <summary>
    /// Holds a velocity only; nothing here moves the body, unlike Unity's physics, which integrates
    /// it each physics step.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool freezeRotation;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class CharacterController : Collider
    {
        public float stepOffset = 0.3f;
        public float slopeLimit = 45f;

        // Moving down stops on the top of the highest collider box (position, world scale) that the foot passed through.
        public CollisionFlags Move(Vector3 motion)
        {
            // Only downward landing on boxes is checked; sides, ceilings, slopeLimit and
            // stepOffset are ignored, where Unity's Move sweeps the capsule against every
            // collider.
            Vector3 p = transform.position + motion;
            float half = transform.lossyScale.y / 2, foot = transform.position.y - half, top = float.NegativeInfinity;
            Collider floor = null;
            if (motion.y < 0)
                foreach (GameObject g in GameObject.scene.ToArray())
                {
                    Vector3 c = g.transform.position, s = g.transform.lossyScale;
                    float boxTop = c.y + Mathf.Abs(s.y) / 2;
                    if (g.activeInHierarchy && !Mine(g.transform) && boxTop > top && boxTop <= foot + 0.001f && boxTop >= foot + motion.y
                        && Mathf.Abs(p.x - c.x) <= Mathf.Abs(s.x) / 2 && Mathf.Abs(p.z - c.z) <= Mathf.Abs(s.z) / 2)
                        foreach (Component k in g.components)
                            if (k is Collider col && col.enabled && !col.isTrigger) { top = boxTop; floor = col; }
                }
            if (floor == null)
            {
                transform.position = p;
                return CollisionFlags.None;
            }
            transform.position = new Vector3(p.x, top + half, p.z);
            EngineHost.ControllerHit(gameObject, floor.gameObject, new Vector3(p.x, top, p.z), Vector3.up, motion.normalized);
            return CollisionFlags.Below;
        }

        bool Mine(Transform t)
        {
            for (; t != null; t = t.parent) if (t == transform) return true;
            return false;
        }
    }

    public class Material : Object
    {
        internal Material() { }
        public Color color;
        public Vector2 mainTextureOffset;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }

    public class AudioClip : Object
    {
        internal AudioClip() { }
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float pitch = 1f, volume = 1f, panLevel = 1f;
        public bool mute;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until Stop, since nothing plays; in Unity it turns false when the
        /// clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { }
    }

    public class Light : Component
    {
        public float range = 10f;
    }

    public class Camera : Component
    {
        public Color backgroundColor;

        /// <summary>
        /// With no camera tagged MainCamera this gives the first active camera; Unity's Camera.main
        /// gives null then.
        /// </summary>
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (GameObject g in GameObject.scene)
                {
                    Camera c = g.activeInHierarchy ? g.GetComponent<Camera>() : null;
                    if (c == null) continue;
                    if (g.tag == "MainCamera") return c;
                    if (first == null) first = c;
                }
                return first;
            }
        }
    }

    public class ParticleEmitter : Component
    {
        public bool emit = true;
        public int particleCount { get; private set; }
        public void Emit() { particleCount++; }
    }

    public class ParticleSystem : Component
    {
        public int particleCount { get; private set; }
        public void Clear() { particleCount = 0; }
        public void Emit(int count) { particleCount += count; }
    }

    public class GUIText : Component
    {
        public string text = "";
        public Color color;
    }

    public class GUITexture : Component
    {
        public Rect pixelInset;
        public Color color;
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public struct ContactPoint
    {
        public Vector3 point, normal;
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject;
        public ContactPoint[] contacts;
    }

    public class ControllerColliderHit
    {
        public Collider collider;
        public Vector3 point, normal, moveDirection;
    }
}
