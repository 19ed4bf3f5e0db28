// Stand-in for the Unity engine (not Unity): Resources.Load gives a blank placeholder of the asked type (the art is not here).
namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path, System.Type systemTypeInstance)
        {
            if (systemTypeInstance == typeof(GameObject)) return new GameObject(path, true);
            var o = (Object)System.Activator.CreateInstance(systemTypeInstance, true);
            o.name = path;
            return o;
        }
    }
}
