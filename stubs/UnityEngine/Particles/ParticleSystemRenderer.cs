// Stand-in for the Unity engine API: ParticleSystemRenderer (material holders). Plain .NET code, not Unity.

namespace UnityEngine
{
    public sealed class ParticleSystemRenderer : Renderer
    {
        public Material trailMaterial;

        internal override string DefaultMaterialName { get { return "Default-Particle"; } }
    }
}
