// Stand-in for the Unity engine API: PhysicsMaterial2D (friction and bounciness of a collider or body). Plain .NET code, not Unity.
namespace UnityEngine
{
    public sealed class PhysicsMaterial2D : Object
    {
        public float friction = 0.4f;
        public float bounciness = 0f;

        public PhysicsMaterial2D() { }

        public PhysicsMaterial2D(string name)
        {
            this.name = name;
        }
    }
}
