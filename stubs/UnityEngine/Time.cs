// Stand-in for the Unity engine (not Unity): frame time, advanced by EngineHost.Step.
namespace UnityEngine
{
    public static class Time
    {
        internal static double clock, levelStart;
        public static float deltaTime { get; internal set; } = 0.02f;
        public static float time { get { return (float)clock; } }
        public static float timeSinceLevelLoad { get { return (float)(clock - levelStart); } }
    }
}
