// Stand-in for the Unity engine API: namespaces that src imports with `using` but takes nothing from. Plain .NET code,
// not Unity; each holds one real Unity type of that namespace so that the namespace exists.
namespace UnityEngine.Serialization {
    [System.AttributeUsage(System.AttributeTargets.Field, AllowMultiple = true)]
    public class FormerlySerializedAsAttribute : System.Attribute {
        public FormerlySerializedAsAttribute(string oldName) { this.oldName = oldName; }
        public string oldName { get; private set; }
    }
}

namespace UnityEngine.Rendering {
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}

namespace UnityEngine.Audio {
    public class AudioMixer : Object { }
}

namespace UnityEngine.Tilemaps {
    public abstract class TileBase : ScriptableObject { }
}

namespace UnityEngine.SocialPlatforms {
    public enum TimeScope { Today, Week, AllTime }
}
