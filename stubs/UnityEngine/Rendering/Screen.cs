// Stand-in for the Unity engine API: Screen (size set by the host through Engine.SetScreenSize). Plain .NET code, not Unity.

namespace UnityEngine
{
    public sealed class Screen
    {
        internal static int w = 1280, h = 720;

        public static int width { get { return w; } }
        public static int height { get { return h; } }
        public static float dpi { get { return 96f; } }
    }
}
