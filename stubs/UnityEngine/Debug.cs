// Stand-in for the Unity engine (not Unity): the log, kept in EngineHost.Log and echoed to standard output.
namespace UnityEngine
{
    public static class Debug
    {
        static void Write(string line)
        {
            EngineHost.Log.Add(line);
            if (EngineHost.Echo) System.Console.WriteLine(line);
        }

        public static void Log(object message) { Write(message == null ? "Null" : message.ToString()); }
        public static void LogWarning(object message) { Write("Warning: " + message); }
        public static void LogError(object message) { Write("Error: " + message); }
        public static void LogError(object message, Object context) { LogError(message); }
    }
}
