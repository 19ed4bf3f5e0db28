// Stand-in for the Unity engine (not Unity): position, rotation and scale in a parent/child hierarchy.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal List<Transform> children = new List<Transform>();
        Transform par;

        internal Transform() { }

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get { return par; }
            set
            {
                Vector3 p = position, s = lossyScale;
                Quaternion r = rotation;
                bool was = go.activeInHierarchy;
                SetParentRaw(value);
                position = p;
                rotation = r;
                localScale = par == null ? s : Div(s, par.lossyScale);
                if (!was && go.Live) go.Activate();
            }
        }

        internal void SetParentRaw(Transform p)
        {
            if (par != null) par.children.Remove(this);
            par = p;
            if (p != null) p.children.Add(this);
        }

        static Vector3 Div(Vector3 a, Vector3 b) { return new Vector3(a.x / b.x, a.y / b.y, a.z / b.z); }

        internal Vector3 TransformPoint(Vector3 p)
        {
            p = localPosition + localRotation * Vector3.Scale(localScale, p);
            return par == null ? p : par.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (par != null) p = par.InverseTransformPoint(p);
            return Div(Quaternion.Inverse(localRotation) * (p - localPosition), localScale);
        }

        public Vector3 position
        {
            get { return par == null ? localPosition : par.TransformPoint(localPosition); }
            set { localPosition = par == null ? value : par.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return par == null ? localRotation : Quaternion.Mul(par.rotation, localRotation); }
            set { localRotation = par == null ? value : Quaternion.Mul(Quaternion.Inverse(par.rotation), value); }
        }

        /// <summary>
        /// Internal here, while Unity's lossyScale is a public read-only property.
        /// </summary>
        internal Vector3 lossyScale { get { return par == null ? localScale : Vector3.Scale(par.lossyScale, localScale); } }

        public Vector3 eulerAngles
        {
            get { return rotation.ToEuler(); }
            set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.ToEuler(); }
            set { localRotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        public Transform root { get { return par == null ? this : par.root; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 right { get { return rotation * Vector3.right; } }

        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
                if ((t = t.children.Find(c => c.name == part)) == null) return null;
            return t;
        }

        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
        public void Rotate(Vector3 eulers) { localRotation = Quaternion.Mul(localRotation, Quaternion.Euler(eulers.x, eulers.y, eulers.z)); }
        public void Rotate(Vector3 axis, float angle) { localRotation = Quaternion.Mul(localRotation, Quaternion.AngleAxis(angle, axis)); }

        public void LookAt(Transform target) { LookAt(target.position); }
        public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude > 0) rotation = Quaternion.LookRotation(d, worldUp);
        }

        public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
        public Vector3 InverseTransformDirection(Vector3 direction) { return Quaternion.Inverse(rotation) * direction; }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
    }
}
