// Stand-in for the Unity engine API: Light and WindZone (settings holders). Plain .NET code, not Unity.

namespace UnityEngine
{
    public sealed class Light : Behaviour
    {
        public Color color = new Color(1f, 1f, 1f, 1f);
        public float intensity = 1f;
        public float range = 10f;
    }

    public sealed class WindZone : Component
    {
        public float windMain = 1f;
        public float windTurbulence = 1f;
        public float windPulseMagnitude = 0.5f;
        public float windPulseFrequency = 0.01f;
    }
}
