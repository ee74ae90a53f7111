/*
 * Supplies the sign sprite and a float offset for an animal ability.
 */
using UnityEngine;

namespace Game.Animal
{
    public interface AnimalAbility
    {
		float signOffset();
		Sprite abilitySignSprite();
    }
}
