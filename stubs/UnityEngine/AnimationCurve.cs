// Stand-in for the Unity engine (not Unity): a curve through (time, value) keys, linear between them; no keys evaluates to 1.
namespace UnityEngine
{
    public class AnimationCurve
    {
        readonly float[] keys;

        public AnimationCurve(params float[] timeValuePairs) { keys = timeValuePairs; }

        public float Evaluate(float time)
        {
            int n = keys.Length / 2;
            if (n == 0) return 1;
            if (time <= keys[0]) return keys[1];
            for (int i = 1; i < n; i++)
                if (time <= keys[2 * i])
                {
                    float t0 = keys[2 * i - 2], t1 = keys[2 * i];
                    return Mathf.Lerp(keys[2 * i - 1], keys[2 * i + 1], t1 > t0 ? (time - t0) / (t1 - t0) : 1);
                }
            return keys[2 * n - 1];
        }
    }
}
