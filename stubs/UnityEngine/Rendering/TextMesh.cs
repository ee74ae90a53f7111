// Stand-in for the Unity engine API: TextMesh (3D text component; keeps its settings). Plain .NET code, not Unity.

namespace UnityEngine
{
    public sealed class TextMesh : Component
    {
        public string text = "Hello World";
        public Color color = new Color(1f, 1f, 1f, 1f);
        public int fontSize;
        public float characterSize = 1f;
        public TextAnchor anchor = TextAnchor.UpperLeft;
        public Font font;
    }
}
