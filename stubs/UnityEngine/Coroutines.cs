// Stand-in for the Unity engine (not Unity): yield instructions and the coroutine runner stepped by EngineHost.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame { }

    static class Coroutines
    {
        sealed class Routine
        {
            public MonoBehaviour owner;
            public Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public object wait;
            public int frame;
            public double until;
        }

        static readonly List<Routine> waiting = new List<Routine>();

        internal static void Clear() { waiting.Clear(); }

        /// <summary>
        /// This runs the routine at once, up to its first yield, whatever the owner's state,
        /// whereas Unity refuses to start a coroutine on an inactive object and logs an error
        /// instead.
        /// </summary>
        internal static void Start(MonoBehaviour owner, IEnumerator e)
        {
            var r = new Routine { owner = owner };
            r.stack.Push(e);
            Advance(r);
        }

        static void Advance(Routine r)
        {
            while (r.stack.Count > 0)
            {
                IEnumerator e = r.stack.Peek();
                if (!e.MoveNext()) { r.stack.Pop(); continue; }
                object y = e.Current;
                if (y is IEnumerator nested) { r.stack.Push(nested); continue; }
                r.wait = y;
                r.frame = EngineHost.frame;
                if (y is WaitForSeconds w) r.until = Time.clock + w.seconds;
                waiting.Add(r);
                return;
            }
        }

        internal static void Run(bool endOfFrame)
        {
            foreach (Routine r in waiting.ToArray())
            {
                if (r.owner.destroyed || !r.owner.go.activeInHierarchy) { waiting.Remove(r); continue; }
                bool ready = endOfFrame
                    ? r.wait is WaitForEndOfFrame
                    : !(r.wait is WaitForEndOfFrame) && r.frame < EngineHost.frame
                      && (!(r.wait is WaitForSeconds) || Time.clock >= r.until - 1e-5)
                      && (!(r.wait is WWW www) || www.isDone);
                if (!ready) continue;
                waiting.Remove(r);
                Advance(r);
            }
        }
    }
}
