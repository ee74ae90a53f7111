// Stand-in for the Unity engine API: Gizmos, Graphics and GUI (editor/immediate drawing: nothing is drawn here). Plain .NET code, not Unity.

namespace UnityEngine
{
    public sealed class Gizmos
    {
        static Color current = new Color(1f, 1f, 1f, 1f);

        public static Color color
        {
            get { return current; }
            set { current = value; }
        }

        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }

        internal static void Reset() { current = new Color(1f, 1f, 1f, 1f); }
    }

    public class Graphics
    {
        // No shaders run here: the source's pixels are copied (nearest pixel, scaled) into the destination texture;
        // a null destination is the screen, which is not drawn.
        public static void Blit(Texture source, RenderTexture dest, Material mat)
        {
            if (dest == null || source == null) return;
            dest.CopyScaledFrom(source);
        }

        public static void Blit(Texture source, RenderTexture dest) { Blit(source, dest, null); }
    }

    public class GUI
    {
        public static void Label(Rect position, string text) { }
    }
}
