// Stand-in for the Unity engine (not Unity): buttons, keys and axes as the host presses and sets them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        internal static readonly HashSet<string> held = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        internal static readonly HashSet<string> down = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        internal static readonly HashSet<string> up = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        /// <summary>
        /// An axis never set gives 0 here, where Unity throws for axes missing from its input
        /// settings, and a set value comes back unsmoothed.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            axes.TryGetValue(axisName, out float v);
            return v;
        }

        public static bool GetButton(string buttonName) { return held.Contains(buttonName); }
        public static bool GetButtonDown(string buttonName) { return down.Contains(buttonName); }
        public static bool GetButtonUp(string buttonName) { return up.Contains(buttonName); }
        public static bool GetKey(string name) { return held.Contains(name); }
        public static bool GetKey(KeyCode key) { return held.Contains(key.ToString()); }
        public static bool GetKeyDown(string name) { return down.Contains(name); }
        public static bool GetKeyUp(string name) { return up.Contains(name); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key.ToString()); }
        public static string[] GetJoystickNames() { return EngineHost.JoystickNames; }
    }
}
