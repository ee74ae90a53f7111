// Stand-in for the Unity engine API: the rendering/audio part of Engine.Reset (our own host class, not Unity).

namespace UnityEngine
{
    public static partial class Engine
    {
        static partial void ResetRendering()
        {
            Camera.ResetAll();
            Screen.w = 1280;
            Screen.h = 720;
            RenderTexture.active = null;
            Gizmos.Reset();
            Shader.ResetGlobals();
            AudioListener.Reset();
            AudioSource.ResetAll();
        }
    }
}
