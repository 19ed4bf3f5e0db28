// Stand-in for the Unity engine (not Unity): quality, render and screen settings; values are only held.
namespace UnityEngine
{
    public static class QualitySettings
    {
        public static int antiAliasing { get; set; }
        public static int vSyncCount { get; set; } = 1;
    }

    public static class RenderSettings
    {
        public static Color ambientLight { get; set; }
        public static bool fog { get; set; }
        public static Color fogColor { get; set; }
        public static float fogDensity { get; set; }
    }

    public struct Resolution
    {
        public int width, height;
        public Resolution(int width, int height) { this.width = width; this.height = height; }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static bool fullScreen { get; set; }
        public static bool lockCursor { get; set; }
        public static bool showCursor { get; set; } = true;

        /// <summary>
        /// A fixed three sizes here; Unity lists the display's supported modes.
        /// </summary>
        public static Resolution[] resolutions { get { return new[] { new Resolution(800, 600), new Resolution(1280, 720), new Resolution(1920, 1080) }; } }
        public static Resolution currentResolution { get { return new Resolution(width, height); } }

        /// <summary>
        /// Applies at once here; Unity applies it when the frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }
}
