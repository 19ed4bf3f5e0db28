// Stand-in for the Unity engine (not Unity): scene loading, quitting and the data folders on this machine.
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        internal static string persistentPath;

        public static string loadedLevelName { get; internal set; } = "";

        public static string persistentDataPath
        {
            get
            {
                if (persistentPath == null)
                {
                    persistentPath = System.Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                    if (string.IsNullOrEmpty(persistentPath))
                        persistentPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "unity-standin");
                }
                Directory.CreateDirectory(persistentPath);
                return persistentPath;
            }
        }

        /// <summary>
        /// Here a Data folder under persistentDataPath, created on use; Unity's dataPath is the
        /// game's own installed data folder.
        /// </summary>
        public static string dataPath
        {
            get { return Directory.CreateDirectory(persistentDataPath + "/Data").FullName; }
        }

        public static void LoadLevel(string name)
        {
            loadedLevelName = name;
            Time.levelStart = Time.clock;
            foreach (GameObject g in GameObject.scene.ToArray())
                if (g.transform.parent == null && !g.keep) Object.Destroy(g);
            EngineHost.SceneLoader?.Invoke(name);
        }

        public static void Quit()
        {
            EngineHost.QuitRequested = true;
            foreach (GameObject g in GameObject.scene.ToArray())
                foreach (Component c in g.components.ToArray())
                    if (g.Live && c.awoken && !c.destroyed) Messages.Send(c, "OnApplicationQuit");
        }
    }
}
