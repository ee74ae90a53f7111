// Stand-in for the Unity engine API: GUIUtility. Plain .NET code, not Unity: the system clipboard is kept in memory.
namespace UnityEngine {
    public class GUIUtility {
        public static string systemCopyBuffer { get; set; } = "";
    }
}
