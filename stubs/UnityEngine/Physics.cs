// Stand-in for the Unity engine (not Unity): rays tested against each enabled collider's box (object position, world scale).
using System;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Collider collider;
        public Transform transform;
        public float distance;
        public Vector3 point;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, distance, -5);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            if (direction.sqrMagnitude == 0) return false;
            Vector3 d = direction.normalized;
            float best = distance;
            foreach (GameObject g in GameObject.scene.ToArray())
            {
                if (!g.activeInHierarchy || ((1 << g.layer) & layerMask) == 0) continue;
                foreach (Component c in g.components)
                    if (c is Collider col && col.enabled && Hit(origin, d, g.transform, out float t) && (t < best || t == best && hitInfo.collider == null))
                    {
                        best = t;
                        hitInfo = new RaycastHit { collider = col, transform = g.transform, distance = t, point = origin + d * t };
                    }
            }
            return hitInfo.collider != null;
        }

        /// <summary>
        /// Each collider is treated as an axis-aligned box centred on its object's position, sized
        /// by world scale, ignoring rotation and the collider's own shape and size, unlike Unity,
        /// which tests the real collider geometry.
        /// </summary>
        static bool Hit(Vector3 origin, Vector3 d, Transform box, out float t)
        {
            Vector3 c = box.position, s = box.lossyScale;
            float[] o = { origin.x, origin.y, origin.z }, dir = { d.x, d.y, d.z }, mid = { c.x, c.y, c.z }, half = { Math.Abs(s.x) / 2, Math.Abs(s.y) / 2, Math.Abs(s.z) / 2 };
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float lo = mid[i] - half[i] - o[i], hi = mid[i] + half[i] - o[i];
                if (dir[i] == 0)
                {
                    if (lo > 0 || hi < 0) { t = 0; return false; }
                    continue;
                }
                float a = lo / dir[i], b = hi / dir[i];
                near = Math.Max(near, Math.Min(a, b));
                far = Math.Min(far, Math.Max(a, b));
            }
            t = near;
            return near <= far && near >= 0;
        }
    }
}
