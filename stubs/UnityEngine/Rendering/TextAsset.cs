// Stand-in for the Unity engine API: TextAsset and Font (asset holders). Plain .NET code, not Unity.

namespace UnityEngine
{
    public class TextAsset : Object
    {
        string content;

        // Placeholder for Resources: empty text.
        public TextAsset() : this(string.Empty) { }

        public TextAsset(string text)
        {
            content = text ?? string.Empty;
        }

        public string text { get { return content; } }

        public override string ToString() { return content; }
    }

    public sealed class Font : Object
    {
        // Placeholder for Resources.
        public Font() { }

        public Font(string name)
        {
            this.name = name;
        }
    }
}
