// Stand-in for the Unity engine API: the physics part of the stand-in's frame loop (Engine hooks for 2D physics and mouse messages).
// Plain .NET code, not Unity.
namespace UnityEngine
{
    public static partial class Engine
    {
        static partial void PhysicsStep(float dt)
        {
            Physics2DWorld.Step(dt);
        }

        static partial void ResetPhysics()
        {
            Physics2DWorld.Reset();
        }

        static partial void MouseMessages()
        {
            Physics2DWorld.MouseMessages();
        }
    }
}
