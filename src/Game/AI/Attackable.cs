using UnityEngine;

namespace Game.AI
{
    /// <summary>
    /// Anything an arrow or sword can hurt: amount of damage and the push direction.
    /// </summary>
    public interface Attackable
    {
        void Damage(float amount, Vector2 attackVector);
    }
}
